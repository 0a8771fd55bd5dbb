using UnityEngine;
using System.Collections;
using System;

public class TrapItem : MonoBehaviour
{
	public float activationDelay;						// Sert à activer l'item au bout d'un temps donné (dans la coroutine, déclenchée via un trigger)
	public TrapActionType trapActionType  = 0;			// Pour choisir le type d'animation (ex : eau, trappe, fleche, bloc qui tombe, etc...)
	
	public exSpriteAnimation sprite;					// sprite de la trappe
	
	public float popPower = 0;							// puissance du jet d'eau
	public float shootAngle = 0;
	public float trapGravityRatio = 1f;
	
	Vector3 vecStartPosition = new Vector3(0, 0, 0);	// position initiale de la trappe
	Vector3 vecShootVelocity = new Vector3(0, 0, 0);	// vecteur du jet d'eau
	
	void OnEnable()
	{
		// NORMAL traps with a default clip are stopped when enabled, so nothing plays before
		// activation.
		if (trapActionType == TrapActionType.NORMAL && sprite != null && sprite.defaultAnimation != null)
		{
			sprite.Stop();
		}
	}

	void OnDisable()
    {
        // A POP item disabled while shown returns to its start, hides its sprite and resets its
        // velocity, ready for the next launch.
        if (trapActionType == TrapActionType.POP && sprite.gameObject.activeSelf)
        {
            transform.localPosition = vecStartPosition;
			sprite.Stop();
			sprite.gameObject.SetActive(false);
			ResetVelocity();
			this.enabled = false;
        }
	}
	
	void Start()
    {
        if (trapActionType == TrapActionType.POP)
        {
			((exSprite)sprite.GetComponent<exSprite>()).anchor = exPlane.Anchor.MC;
			sprite.transform.localPosition = Vector3.zero;
			// This start position is restored each time the item lands or is disabled.
			vecStartPosition = transform.localPosition;
        }
		ResetVelocity();   
	}
	
	void Update()
    {
        // POP items move only while their sprite is shown; the activation coroutine shows it after
        // the delay.
        if (trapActionType == TrapActionType.POP && sprite.gameObject.activeSelf)
        {
            transform.Translate(vecShootVelocity * Time.deltaTime);
            // Lands when it falls back below its start height, or when it drifts more than 3000
            // units sideways.
            if( (transform.localPosition.y < vecStartPosition.y && vecShootVelocity.y < 0) || Mathf.Abs(vecStartPosition.x - transform.localPosition.x) > 3000)
            {
                transform.localPosition = vecStartPosition;

                sprite.Stop();
                sprite.gameObject.SetActive(false);

                ResetVelocity();
                this.enabled = false;
            }
            
            float prevVelocityY = vecShootVelocity.y;
            // Gravity is scaled per item; a ratio of 0 gives a straight-line shot that never
            // flips.
            vecShootVelocity.y -= GlobalValue.Gravity * trapGravityRatio * Time.deltaTime;

			// if shootVelocity.y sign changed flip upside
			if (trapGravityRatio != 0 && prevVelocityY * vecShootVelocity.y <= 0 && sprite)
			{
				sprite.GetComponent<exSprite>().VFlip();
			}
        }
	}

	public void Activate ()
	{
		// Activation GameObject
		if (gameObject.activeSelf == false)
		{
			gameObject.SetActive(true);
		}
		
		// Warning variant; ActivateWithoutWarning starts the same coroutine without the warning.
		StartCoroutine("ActivateTrapItem", true);
	}
	public void ActivateWithoutWarning ()
	{
		// Activation GameObject
		if (gameObject.activeSelf == false)
		{
			gameObject.SetActive(true);
		}
		
		StartCoroutine("ActivateTrapItem", false);
	}
	
	
	/////////////
	/// METHODE
	/////////////
	
	IEnumerator ActivateTrapItem (bool i_bWarning)
	{		
		yield return new WaitForSeconds(activationDelay);
		
		if (trapActionType == TrapActionType.NORMAL)
		{
			sprite.PlayDefault();
		}
        else if (trapActionType == TrapActionType.POP)
        {
            sprite.PlayDefault();
            sprite.gameObject.SetActive(true);
			
			// Only straight-line POP shots warn, and only when started through Activate.
			if (trapGravityRatio == 0 && i_bWarning == true)
			{
				EffectManager.GetInstance.CreateWarningEffect(transform.position);
				SoundManager.GetInstance.PlaySound(SoundType.Warning);
			}
        }
		
		yield return true;
	}
	
	void ResetVelocity()
	{
		Quaternion rotation = Quaternion.AngleAxis(shootAngle, Vector3.back);
		
		// Angle 0 shoots straight up; after normalising, speed equals popPower, so popPower 800 at
		// angle 0 gives (0, 800, 0).
		vecShootVelocity = rotation * Vector3.up;
		vecShootVelocity.Normalize();
		vecShootVelocity *= popPower;

		// localScale x y z flip
        if (trapActionType == TrapActionType.POP && trapGravityRatio != 0)
		{
			Vector3 vecScale = transform.localScale;
			// Upward shots start flipped; the flip at the apex in Update turns the sprite back as
			// it falls.
			if (vecShootVelocity.y > 0 && sprite)
			{
				sprite.GetComponent<exSprite>().VFlip();
			}
			
			transform.localScale = vecScale;
		}
	}
}
