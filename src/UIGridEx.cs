using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays its active children out in a column, in name order, and lays them out again on Reposition.
/// </summary>
public class UIGridEx : MonoBehaviour
{
	public float		cellHeight	= 100f;

	void Start()
	{
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> listChild = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf)
				listChild.Add(child);
		}
		listChild.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		for (int i = 0; i < listChild.Count; i++)
			listChild[i].localPosition = new Vector3(0f, -cellHeight * i, listChild[i].localPosition.z);
	}
}
