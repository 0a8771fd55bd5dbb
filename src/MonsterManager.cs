using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the monsters of the blocks on the map and answers which of them are near a point. Distances
/// are measured in the x-y plane; monsters parked at y 2500 or above are left out.
/// </summary>
public class MonsterManager
{
	private static MonsterManager s_instance = null;
	private static readonly object s_lock = new object();
	private const float PARKED_Y = 2500f;

	private List<MonsterLogic> m_listMonster = new List<MonsterLogic>();

	public static MonsterManager GetInstance
	{
		get
		{
			lock (s_lock)
			{
				if (s_instance == null)
					s_instance = new MonsterManager();
				return s_instance;
			}
		}
	}

	public void Reset()
	{
		m_listMonster.Clear();
	}

	public void PushMonster(MonsterLogic monster)
	{
		if (!m_listMonster.Contains(monster))
			m_listMonster.Add(monster);
	}

	public void RemoveMonster(MonsterLogic monster)
	{
		m_listMonster.Remove(monster);
	}

	private static float SqrDistance(Vector3 a, Vector3 b)
	{
		float dx = a.x - b.x, dy = a.y - b.y;
		return dx * dx + dy * dy;
	}

	/// <summary>
	/// The live monsters within fRange of vPos.
	/// </summary>
	public List<MonsterLogic> CheckMonsterList(Vector3 vPos, float fRange)
	{
		List<MonsterLogic> list = new List<MonsterLogic>();
		m_listMonster.RemoveAll(m => m == null);
		foreach (MonsterLogic monster in m_listMonster)
		{
			if (!monster.gameObject.activeInHierarchy || monster.eMonsterState == MonsterState.Die)
				continue;
			Vector3 vMonster = monster.transform.position;
			if (vMonster.y >= PARKED_Y)
				continue;
			if (SqrDistance(vPos, vMonster) <= fRange * fRange)
				list.Add(monster);
		}
		return list;
	}

	/// <summary>
	/// The nearest live monster within fDist of vPos, or null.
	/// </summary>
	public MonsterLogic CheckMonster(Vector3 vPos, float fDist)
	{
		MonsterLogic nearest = null;
		float fBest = float.MaxValue;
		foreach (MonsterLogic monster in CheckMonsterList(vPos, fDist))
		{
			float fSqr = SqrDistance(vPos, monster.transform.position);
			if (fSqr < fBest)
			{
				fBest = fSqr;
				nearest = monster;
			}
		}
		return nearest;
	}

	/// <summary>
	/// Fills listInRange with the monsters within fAttackRange, and returns the one that touches the
	/// body (within fBodyRange), or null.
	/// </summary>
	public MonsterLogic CheckMonsters(Vector3 vPos, float fBodyRange, float fAttackRange, ref List<MonsterLogic> listInRange)
	{
		listInRange.Clear();
		listInRange.AddRange(CheckMonsterList(vPos, Mathf.Max(fBodyRange, fAttackRange)));
		MonsterLogic touching = null;
		for (int i = listInRange.Count - 1; i >= 0; --i)
		{
			float fSqr = SqrDistance(vPos, listInRange[i].transform.position);
			if (touching == null && fSqr <= fBodyRange * fBodyRange)
				touching = listInRange[i];
			if (fSqr > fAttackRange * fAttackRange)
				listInRange.RemoveAt(i);
		}
		return touching;
	}

	/// <summary>
	/// Kills every live monster within fRange of vPos.
	/// </summary>
	public void KillMonster(Vector3 vPos, float fRange)
	{
		foreach (MonsterLogic monster in CheckMonsterList(vPos, fRange))
			monster.Die();
	}
}
