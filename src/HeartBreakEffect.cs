using UnityEngine;

/// <summary>
/// The heart that breaks when the player is hit: it bursts up from where it was made.
/// </summary>
public class HeartBreakEffect : MonoBehaviour
{
	public void Create()
	{
		transform.localScale = Vector3.one;
		iTween.ScaleFrom(gameObject, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.3f, "easeType", "easeOutQuad"));
	}
}
