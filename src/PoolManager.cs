using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps inactive copies of the skill objects by key, hands out a free one and takes it back.
/// </summary>
public class PoolManager
{
	private class PoolEntry
	{
		public GameObject	goObject;
		public Transform	trParent;
		public bool			bUsing;
	}

	private static PoolManager s_instance = null;
	private static readonly object s_lock = new object();

	private Dictionary<string, List<PoolEntry>> m_dicPool = new Dictionary<string, List<PoolEntry>>();

	public static PoolManager GetInstance
	{
		get
		{
			lock (s_lock)
			{
				if (s_instance == null)
					s_instance = new PoolManager();
				return s_instance;
			}
		}
	}

	/// <summary>
	/// Copies the template nCount times beside it, inactive.
	/// </summary>
	public void AddPool(GameObject goTemplate, int nCount, string szKey)
	{
		List<PoolEntry> list;
		if (!m_dicPool.TryGetValue(szKey, out list))
		{
			list = new List<PoolEntry>();
			m_dicPool[szKey] = list;
		}
		for (int i = 0; i < nCount; ++i)
		{
			GameObject go = Object.Instantiate(goTemplate) as GameObject;
			go.name = goTemplate.name;
			go.transform.parent = goTemplate.transform.parent;
			go.transform.localPosition = goTemplate.transform.localPosition;
			go.transform.localScale = goTemplate.transform.localScale;
			go.SetActive(false);
			PoolEntry entry = new PoolEntry();
			entry.goObject = go;
			entry.trParent = go.transform.parent;
			list.Add(entry);
		}
	}

	/// <summary>
	/// A free copy, still inactive; null when all are in use.
	/// </summary>
	public GameObject GetObject(string szKey)
	{
		List<PoolEntry> list;
		if (!m_dicPool.TryGetValue(szKey, out list))
			return null;
		foreach (PoolEntry entry in list)
		{
			if (!entry.bUsing && entry.goObject != null)
			{
				entry.bUsing = true;
				return entry.goObject;
			}
		}
		return null;
	}

	/// <summary>
	/// Takes a copy back: inactive, under its first parent. Taking it back twice does nothing more.
	/// </summary>
	public void ReentranceObject(GameObject go)
	{
		foreach (List<PoolEntry> list in m_dicPool.Values)
		{
			foreach (PoolEntry entry in list)
			{
				if (entry.goObject != go)
					continue;
				if (entry.bUsing)
				{
					entry.bUsing = false;
					go.transform.parent = entry.trParent;
					go.SetActive(false);
				}
				return;
			}
		}
	}

	public void RemovePool(string szKey)
	{
		List<PoolEntry> list;
		if (!m_dicPool.TryGetValue(szKey, out list))
			return;
		foreach (PoolEntry entry in list)
		{
			if (entry.goObject != null)
				Object.Destroy(entry.goObject);
		}
		m_dicPool.Remove(szKey);
	}
}
