/*
 * Drives a pulsing, spinning shield while the player is active. Play enables per-frame updates and
 * starts an endless iTween rotation on this object, and Stop halts both. Update skips all work
 * while the player is paused, waiting or dead. Otherwise it advances a timer that wraps back to
 * fInitTime after fLifeTime, spins the child sprite, and rescales this object from that timer.
 */
using UnityEngine;

public class CharacterMarbleShield : MonoBehaviour {

	public GameObject marbleShield;
	public GameObject marbleSheildLight;
	exSprite exsMarbleShield = null;
	exSprite exsMarbleSheildLight = null;

	bool m_bPlay = false;
	

	public float fLifeTime = 3f;
	readonly float fInitTime = 0.001f;
	float m_fCurrentime = 0.001f;
	
	void Start()
	{
		if(marbleShield)
		{
			exsMarbleShield = marbleShield.GetComponent<exSprite>();
			// Draws the shield sprite at 80% opacity.
			exsMarbleShield.color = new Color(1f,1f,1f,0.8f);		
		}

		if(marbleSheildLight)
		{
			exsMarbleSheildLight = marbleSheildLight.GetComponent<exSprite>();
		}
	}
	
	public void Play(ShiledMode shieldMode)
	{
		m_bPlay = true;

		iTween.Stop(this.gameObject);
		iTween.RotateTo(this.gameObject, iTween.Hash("z",1,"time",10,"loopType", iTween.LoopType.loop));
	}
	
	public void Stop()
	{
		iTween.Stop(this.gameObject);

		m_bPlay = false;
	}

	// Update is called once per frame
	void Update () {
		
		if(GameManager.GetInstance.ePlayerState == PlayerState.Pause || GameManager.GetInstance.ePlayerState == PlayerState.Wait
		   || GameManager.GetInstance.ePlayerState == PlayerState.Die || m_bPlay == false)
			return;
		
		m_fCurrentime += Time.deltaTime;
		// The timer restarts at fInitTime rather than zero, so the scale cycle begins slightly
		// above 0.8.
		if(m_fCurrentime > fLifeTime)
			m_fCurrentime = fInitTime;
		
		UpdateRotate();
		UpateScale();
	}
	
	void UpdateRotate()
	{
		if(m_bPlay)
			exsMarbleShield.gameObject.transform.Rotate(new Vector3(0f, 0f, 1), 0.1f);
	}
	
	void UpateScale()
	{
		// Scale grows linearly from 0.8 to 1.2 over each cycle and then snaps back; with fLifeTime
		// 3 and the timer at 1.5, the scale is 0.8 + 0.5 * 0.4 = 1.0.
		float fScale = 0.8f + (m_fCurrentime / fLifeTime) * 0.4f;

		transform.localScale = new Vector3(fScale,fScale,1f);
	}
}
