/*
 * Plain data: a four-slot player stat array and per-run distance, kill, combo and score counters.
 */
using UnityEngine;

public class PlayerStatus
{
	// 0: 체력 1: 공격력 2: 연사력 3: 이동속도
	public float[]			aStatus			= new float[4];
}

public class RecordInfo
{
	public float			fDistance			= 0.0f;
	public int				nKillCount			= 0;
	public int				nComboCount			= 0;
	public int				nScore				= 0;
}
