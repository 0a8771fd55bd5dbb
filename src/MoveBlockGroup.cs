using UnityEngine;

/// <summary>
/// The values of one segment root, set in the prefab: the gap to the next segment (150 to 700 gets a
/// safe bridge) and the speed change it gives.
/// </summary>
public class MoveBlockGroup : MonoBehaviour
{
	public float			nextGroupDistance;
	public float			speedIncrease;
}
