using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The hearts of the run: one icon for each heart in GameManager.szHeartCount.
/// </summary>
public class HeartPanel : MonoBehaviour
{
	public GameObject			goHeart;				// 하트 하나
	public float				fHeartGap	= 40f;
	private List<GameObject>	m_listHeart	= new List<GameObject>();

	public void Reset()
	{
		foreach (GameObject go in m_listHeart)
			Destroy(go);
		m_listHeart.Clear();
	}

	public void Create()
	{
		Reset();
		int nCount = GlobalUtil.GetSecureInteger(GameManager.GetInstance.szHeartCount);
		for (int i = 0; i < nCount; ++i)
		{
			GameObject go = Instantiate(goHeart) as GameObject;
			go.name = "Heart" + i;
			go.transform.parent = transform;
			go.transform.localPosition = new Vector3(fHeartGap * i, 0f, 0f);
			go.SetActive(true);
			m_listHeart.Add(go);
		}
		UpdateHeartCount();
	}

	/// <summary>
	/// Lights as many hearts as the player has left.
	/// </summary>
	public void UpdateHeartCount()
	{
		int nCount = GlobalUtil.GetSecureInteger(GameManager.GetInstance.szHeartCount);
		for (int i = 0; i < m_listHeart.Count; ++i)
			m_listHeart[i].SetActive(i < nCount);
	}
}
