/*
 * Bobs the object up and down in local space, ignoring time scale, while enabled, and stops the
 * motion when disabled.
 */
using UnityEngine;

public class TutorialHelpCursor : MonoBehaviour
{
	public Camera uiCamera;

	void OnEnable ()
	{
		iTween.MoveBy(this.gameObject, iTween.Hash("y", -0.08333334, "isLocal", true, "easeType", "easeInOutQuad", "loopType", "pingpong", "delay", 0, "Time", 0.5f, "ignoreTimeScale", true));
	}

	void OnDisable()
	{
		iTween.Stop(this.gameObject);
	}
}
