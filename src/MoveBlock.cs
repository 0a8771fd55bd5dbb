using UnityEngine;

/// <summary>
/// The values of one block (MoveBlock_N) of a segment, set in the prefab: its length in road pieces,
/// the camera height and fury bonus it asks for, its vertical motion and the speed change it gives.
/// </summary>
public class MoveBlock : MonoBehaviour
{
	public enum MoveDirection
	{
		NONE,
		UP,
		DOWN
	};

	[SerializeField]
	private float			m_fRoadBlockCount	= 1f;
	public MoveCamera.HeightLevel	blockCameraPos;
	public float			furyScoreBonus		= 1f;
	public MoveDirection	moveDirectionY		= MoveDirection.NONE;
	public float			moveSpeed;
	public float			speedIncrease;

	public float RoadBlockCount
	{
		get { return m_fRoadBlockCount; }
		set { m_fRoadBlockCount = value; }
	}
}
