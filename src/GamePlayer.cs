/*
 * Moves an object's local position smoothly toward a target with SmoothDamp, timing each move from
 * its distance so speed stays roughly constant.
 */
using UnityEngine;

public class GamePlayer : MonoBehaviour {
	
	Vector3		vStart;
	Vector3		vCurrent;
	Vector3		vEnd 			= Vector3.zero;
	float 		fVelocity 		= 400.0f;
	float		fSmoothTime		= 1.0f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		transform.localPosition = Vector3.SmoothDamp(transform.localPosition, vEnd, ref vCurrent, fSmoothTime, fVelocity);
	}
	
	public void SmoothMove(Vector3 vTarget) {
		vStart = transform.localPosition;
		vEnd = vTarget;
		
		float fdistance = Vector3.Distance(vStart, vEnd);
		// For example, 200 units at velocity 400 gives a smooth time of 0.5 s.
		fSmoothTime = fdistance / fVelocity;
	}
	
	void EventEffect() {
		
	}
}
