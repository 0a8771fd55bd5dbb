/*
 * Animates a shield sprite by mode. In Stay mode a BubbleRotation shield wobbles by alternately
 * stretching its X and Y scale. In other modes it spawns a PlayerShieldEffect each time the cycle
 * timer wraps. Start hides Right-moving shields and overrides fLifeTime to 0.4, so cycles last 0.4
 * s whatever the inspector holds. Nothing advances until Play is called, and updates stop after
 * Stop or while the player is paused, waiting or dead.
 */
using UnityEngine;

public class CharacterShield : IgnoreTimeScale {
	
	exSprite m_exSprite = null;
	exSpriteAnimation m_exSpriteAnimation = null;
	
	public ShieldType 			eShieldType;
	public ShieldMoveType		eShieldMoveType = ShieldMoveType.Right;
	
	bool m_bPlay = false;
	
	bool m_bTypeBR_RotationRight = false;
	bool m_bTypeBR_Rotate = false;
	bool m_bTypeBR_ScaleX = false;
	
	public float fLifeTime = 3f;
	readonly float fInitTime = 0.001f;
	float m_fCurrentime = 0.001f;
	
	float m_fTypeBR_RotationTime = 0.2f;
	float m_fTypeBR_RotateTime = 2f;
	float m_fTypeBR_ScaleTime = 0.2f;

	ShiledMode m_eShieldMode = ShiledMode.None;
	
	void Start()
	{
		m_exSprite = GetComponent<exSprite>();
		m_exSpriteAnimation = GetComponent<exSpriteAnimation>();

		if(eShieldMoveType == ShieldMoveType.Right)
		{
			gameObject.SetActive(false);
		}
		
		if(m_exSprite)
		{
			m_exSprite.color = new Color(1f,1f,1f,0.8f);

		}

		transform.localScale = new Vector3(1,1,1);
		
		// This replaces the serialized 3-second lifetime; every cycle timing below assumes 0.4 s.
		fLifeTime = 0.4f;
	}
	
	public void Play(ShiledMode shieldMode)
	{

		m_eShieldMode = shieldMode;
		m_bPlay = true;



		if(m_eShieldMode == ShiledMode.Stay)
		{
			// Left shields start the cycle at its beginning and all others at its midpoint (0.2
			// s), so the two kinds run half a cycle apart.
			m_fCurrentime = eShieldMoveType == ShieldMoveType.Left ? 0.001f : fLifeTime / 2f;
		}
	}
	
	public void Stop()
	{
		m_bPlay = false;
	}

	// Update is called once per frame
	void Update () {
		
		if(GameManager.GetInstance.ePlayerState == PlayerState.Pause || GameManager.GetInstance.ePlayerState == PlayerState.Wait
		   || GameManager.GetInstance.ePlayerState == PlayerState.Die || m_bPlay == false)
			return;
		
		m_fCurrentime += Time.deltaTime;
		if(m_fCurrentime > fLifeTime)
			m_fCurrentime = fInitTime;
		
		if(m_eShieldMode == ShiledMode.Stay)
		{
			UpdateRotate();
			UpateScale();
		} else
		{
			// Exact float equality works because the wrap assigns fInitTime itself, so it holds
			// only on the frame right after a wrap and spawns one effect per cycle.
			if(m_fCurrentime == fInitTime)
			{
				EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.PlayerShieldEffect, Vector3.zero, 0);
			}
		}
	}
	
	void UpdateRotate()
	{
		if(eShieldType == ShieldType.BubbleRotation)
		{
			// On the wrap frame the rotate flag is set and the sprite's default animation is
			// replayed.
			if(m_fCurrentime == fInitTime)
			{	
				m_bTypeBR_Rotate = true;
				
				if(m_exSpriteAnimation)
				{
					m_exSpriteAnimation.PlayDefault();
				}
			} else
			{
				if(m_bTypeBR_Rotate)
				{
					if(m_fCurrentime > m_fTypeBR_RotateTime)
					{
						m_bTypeBR_Rotate = false;
					}
				} else
				{
					// While the rotate flag is off, a separate timer runs and flips the direction
					// flag every 2 seconds.
					m_fTypeBR_RotationTime += Time.deltaTime;
					if(m_fTypeBR_RotationTime > 2f)
					{
						m_bTypeBR_RotationRight = !m_bTypeBR_RotationRight;
						m_fTypeBR_RotationTime = fInitTime;
					}
				}
			}
			
		}
	}

	void UpateScale()
	{
		if(eShieldType == ShieldType.BubbleRotation)
		{
			m_fTypeBR_ScaleTime += Time.deltaTime;
			if(m_fTypeBR_ScaleTime > 1.2f)
			{
				m_bTypeBR_ScaleX = !m_bTypeBR_ScaleX;
				m_fTypeBR_ScaleTime = fInitTime;
			}
			
			// Over each 1.2 s phase fShort rises from 0.93 to 1.07 and fLong falls from 1.07 to
			// 0.93; at 0.6 s both equal 1.0. The axis that gets each value swaps every phase, so
			// the sprite squashes alternately along X and Y.
			float fShort = 0.93f + (m_fTypeBR_ScaleTime / 1.2f) * 0.14f;
			float fLong = 1.07f - (m_fTypeBR_ScaleTime / 1.2f) * 0.14f;
			
			if(m_bTypeBR_ScaleX)
			{
				transform.localScale = new Vector3(fShort,fLong,1f);
			} else
			{
				transform.localScale = new Vector3(fLong,fShort,1f);
			}
		}
	}
}
