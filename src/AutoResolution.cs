using UnityEngine;

/// <summary>
/// Keeps an object placed for a w x h screen where it belongs on the real screen.
/// </summary>
public class AutoResolution : MonoBehaviour
{
	public float	w	= 800f;
	public float	h	= 480f;

	public void UpdatePosition()
	{
		Vector3 vPos = transform.localPosition;
		transform.localPosition = new Vector3(vPos.x * Screen.width / w, vPos.y * Screen.height / h, vPos.z);
	}
}
