/*
 * Spins its transform about Axis each frame by UpdateRealTimeDelta times speed times ten degrees.
 */
using UnityEngine;

public class EffectRotate : IgnoreTimeScale
{
	public Vector3 Axis = new Vector3(0f,0f,-1f);
	public float speed = 10f;
	
	void Update()
	{
		transform.Rotate( 
				Axis, 
				UpdateRealTimeDelta() * speed * 10f );
	}
}
