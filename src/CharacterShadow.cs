/*
 * Keeps a shadow sprite on the first surface straight below its owner each frame, shrinking and
 * fading it with the height, and deactivates itself once the owner is gone.
 */
using UnityEngine;

public class CharacterShadow : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{	
		m_sprite = GetComponent<exSprite>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		if( !shadowOwnerObject )
		{
			gameObject.SetActive(false);
			return;
		}
		
		RaycastHit rayCast;
		if( !Physics.Raycast( shadowOwnerObject.transform.position, -Vector3.up, out rayCast ) )
		{
			// With nothing below, the shadow is parked at y -3000.
			transform.position = new Vector3( transform.position.x, -3000.0f, -0.5f );
			return;
		}
		
		// Scale and alpha are 1 minus distance/400, floored at 0.5: distance 100 gives 0.75, and
		// 200 or more gives 0.5.
		float scale = rayCast.distance / 400.0f;
		
		scale = Mathf.Min( 1 - scale, 1.0f );
		scale = Mathf.Max( scale, 0.5f );
		
		float a = scale;
		
		transform.localScale = new Vector3( scale, scale, 1.0f );
		
		Vector3 rayCastPoint = rayCast.point;
		
		transform.position = new Vector3( rayCastPoint.x + fTartgetAddPosX, rayCastPoint.y, -0.5f );
		
		if( m_sprite )
		{				
			Color cTemp = m_sprite.color;
			cTemp.a = a;
			m_sprite.color = cTemp;
		}
	}

	public GameObject shadowOwnerObject;
	
	private exSprite m_sprite;
	
	public float fTartgetAddPosX;
}
