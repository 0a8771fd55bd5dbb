using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays its active children out in cells, in name order, and lays them out again on Reposition.
/// </summary>
public class UIGridEx : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical
	};

	public Arrangement	arrangement	= Arrangement.Vertical;
	public int			maxPerLine	= 0;
	public float		cellWidth	= 200f;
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

		int x = 0, y = 0;
		foreach (Transform child in listChild)
		{
			child.localPosition = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, -cellHeight * y, child.localPosition.z) :
				new Vector3(cellWidth * y, -cellHeight * x, child.localPosition.z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
