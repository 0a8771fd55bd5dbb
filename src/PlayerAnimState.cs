/*
 * Plays a character's sprite animations and makes it blink. InsertIndex builds each
 * XAnimationType's clip name from the character's resource type and stores it in m_htAction, and
 * it caches the animation and MovePlayer references. Play, IsPlay and the attack-speed setters
 * need InsertIndex to have run first. Update drives the timed fade blink while b_mAlphaMode is on.
 * OnAlphaFlash starts a separate iTween chain that flashes the sprite a set number of times.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;

public class PlayerAnimState : MonoBehaviour
{
    private exSpriteAnimation spriteAnim;
    private exSprite sprite;
    private MovePlayer movePlayer;
    private string playerType;

    /// <summary>
    /// GetAnimationName indexes this array by (int)XAnimationType, so the order must follow the
    /// enum. For resource type "A", Jump1 gives "Char_A_Ani_Jump1".
    /// </summary>
    readonly string[] STR_ACTION = {"Run", "Jump1", "Jump2","Attack1", "Fury", "Death", "Glide", "BeHit", "Skill"};
    readonly string STR_HEAD = "Char_";
    readonly string STR_ANI = "_Ani_";

    private bool b_mFadeIn = false;
    private bool b_mFadeOut = false;
    private bool b_mAlphaMode = false;
    /// <summary>
    /// Flash cycles still to run. IncreaseAlphaComplete lowers it after each dark-to-light cycle.
    /// </summary>
    private int nAlphaCount = 8;
    private float m_fCurrentFadeTime = 0f;
    private float m_fFadeTime = 0.4f;
    private float m_fDummyAlphaValue = 1;

    /// <summary>
    /// GetAnimationName reuses this one builder on every call, and ToString hands back the finished
    /// name.
    /// </summary>
    System.Text.StringBuilder sbActionName = new System.Text.StringBuilder();
    /// <summary>
    /// Maps each XAnimationType key to its clip name string.
    /// </summary>
    System.Collections.Hashtable m_htAction = new System.Collections.Hashtable();

	// Use this for initialization
	void Start ()
    {
        for (int i = 0; i < 9; i++ )
        {
            // The Hashtable indexer gives null for a missing key, so names InsertIndex already
            // stored stay. Add alone would throw on a duplicate key.
            if (m_htAction[(XAnimationType)i] == null)
            {
                m_htAction.Add((XAnimationType)i, string.Empty);
            }
        }
        sprite = GetComponent<exSprite>();
	}

    public void Init()
    {
    }

    /// <summary>
    /// Turns the blink in Update on or off. Setting b_mFadeOut makes the first cycle ramp alpha
    /// downward.
    /// </summary>
    public void FadeInOut(bool p_bOn)
    {
        b_mAlphaMode = p_bOn;
		b_mFadeOut = true;
        b_mFadeIn = false;
        if (sprite)
        {
            // Starts fully transparent when turned on, after which Update sets alpha from elapsed
            // time; turning off restores full alpha.
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, p_bOn ? 0f : 1f);
        }
	}

	/// <summary>
	/// Only has an effect while b_mAlphaMode is set, because Update animates alpha only in that
	/// mode.
	/// </summary>
	public void FadeIn (float p_fFadeTime)
	{
		b_mFadeIn = true;
		b_mFadeOut = false;
		m_fFadeTime = p_fFadeTime;
		m_fCurrentFadeTime = 0f;
	}

	public void FadeOut (float p_fFadeTime)
	{
		b_mFadeOut = true;
		b_mFadeIn = false;
		m_fFadeTime = p_fFadeTime;
		m_fCurrentFadeTime = 0f;
	}

	// Update is called once per frame
	void Update ()
    {
        // While the game is paused, dead or waiting, the fade timer doesn't advance, so alpha
        // stays where it is.
        if (GameManager.GetInstance.ePlayerState == PlayerState.Pause || GameManager.GetInstance.ePlayerState == PlayerState.Die || GameManager.GetInstance.ePlayerState == PlayerState.Wait)
        {
            return;
        }

        if (b_mAlphaMode)
        {
            m_fCurrentFadeTime += Time.deltaTime;
            if (m_fCurrentFadeTime > m_fFadeTime)
            {
                // Flipping both flags at the end of each period makes alpha rise and fall in turn.
                // With a period of 0.4, alpha is 0.25 at 0.1 s into a fade-in and 0.75 at 0.1 s
                // into the next fade-out.
                b_mFadeIn = !b_mFadeIn;
                b_mFadeOut = !b_mFadeOut;
                m_fCurrentFadeTime = 0f;
            }

            if (b_mFadeIn)
            {
                m_fDummyAlphaValue = m_fCurrentFadeTime / m_fFadeTime;            
            }
            else
            {
                m_fDummyAlphaValue = (m_fFadeTime - m_fCurrentFadeTime) / m_fFadeTime;
            }
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, m_fDummyAlphaValue);
        }
	}

    /// <summary>
    /// Must run before any Play call. Until it does, spriteAnim is null and Play, IsPlay and the
    /// speed setters do nothing.
    /// </summary>
    public void InsertIndex(string characterIndex)
    {
        playerType = CharacterManager.GetInstance.GetIndexMatchResDef(characterIndex);
        spriteAnim = GetComponent<exSpriteAnimation>();
        // Looks up the MovePlayer component on the scene object named "MovePlayer".
        movePlayer = GameObject.Find("MovePlayer").GetComponent<MovePlayer>();

        for (int i = 0; i < 9; i++)
        {
            m_htAction[(XAnimationType)i] = GetAnimationName((XAnimationType)i);
        }
    }

    /// <summary>
    /// Goes back to the Fury clip during any dash state and to Run otherwise, then tells MovePlayer
    /// the attack has ended.
    /// </summary>
    void OnAttackEnd()
    {
        if (spriteAnim && movePlayer)
        {
            if (GameManager.GetInstance.ePlayerState == PlayerState.Dash ||
                GameManager.GetInstance.ePlayerState == PlayerState.LastDash ||
                GameManager.GetInstance.ePlayerState == PlayerState.StartDash)
            {
				movePlayer.PlayAnimation(XAnimationType.Fury);                
            }
            else
            {
                movePlayer.PlayAnimation(XAnimationType.Run);
            }
			
            movePlayer.OnAttackEnd();
        }        
    }
    public void Jump()
    {
        if (spriteAnim && movePlayer)
        {
            movePlayer.PlayAnimation(XAnimationType.Run);
        }        
    }
    public void OnDash()
    {
        if (spriteAnim && movePlayer)
        {
            movePlayer.PlayAnimation(XAnimationType.Run);
        }        
    }
    public void OnEndBeHit()
    {
        if (spriteAnim && movePlayer)
        {
            movePlayer.PlayAnimation(XAnimationType.Run);
        }        
    }

    public void OnSkill()
    {
    }

    public void CheckAttackDist()
    {
    }

    /// <summary>
    /// Stop comes before Play, so the clip restarts from its start even if it is already playing.
    /// </summary>
    public void Play(XAnimationType animAction)
    {
        if (spriteAnim)
        {
            if (animAction == XAnimationType.Glide)
            {
                // GetAnimation gives null when the clip is missing, and Glide then falls back to
                // Fury.
                if (spriteAnim.GetAnimation(m_htAction[animAction].ToString()) == null)
                {
                    // geneal 타입이 글라이드가 없을시에 퓨리모션으로 매치
                    animAction = XAnimationType.Fury;
                }
            }

            if (animAction == XAnimationType.Skill)
            {
                if (spriteAnim.GetAnimation(m_htAction[animAction].ToString()) == null)
                {
                    // ranger 타입이 스킬이 없을시에 어텍1 모션으로 매치
                    animAction = XAnimationType.Attack1;
                }
            }

            spriteAnim.Stop();
            spriteAnim.Play(m_htAction[animAction].ToString());
        }
    }

    /// <summary>
    /// Checks the clip name of the requested action, not a fallback that Play may have chosen
    /// instead.
    /// </summary>
    public bool IsPlay(XAnimationType animAction)
    {        
        if (spriteAnim)
        {
            return spriteAnim.IsPlaying(m_htAction[animAction].ToString());
        }
        return false;
    }

    public void SetAttackSpeed(float fAttackRate)
    {
        if (spriteAnim)
        {
            // Sets the speed on the Attack1 clip, with its name rebuilt through GetAnimationName.
            spriteAnim.GetAnimation(GetAnimationName(XAnimationType.Attack1)).speed = fAttackRate;
        }
    }
    public void SetAttackSpeed()
    {
        if (spriteAnim)
        {
            // Speed is the clip length times the global attack speed. A 0.5 s clip with
            // AttackSpeed 2 plays at speed 1.
            spriteAnim.GetAnimation(GetAnimationName(XAnimationType.Attack1)).speed = spriteAnim.GetAnimation(GetAnimationName(XAnimationType.Attack1)).length * GlobalValue.AttackSpeed;
        }
    }

    public string GetAnimationName(XAnimationType animAction)
    {
        sbActionName.Remove(0, sbActionName.Length);
        sbActionName.Append(STR_HEAD);
        sbActionName.Append(playerType);
        sbActionName.Append(STR_ANI);
        sbActionName.Append(STR_ACTION[(int)animAction]);
        return sbActionName.ToString();
    }

    /// <summary>
    /// Stops any running iTween on the object and its children, then starts the chain
    /// DecreaseAlpha, DecreaseAlphaComplete, IncreaseAlpha, IncreaseAlphaComplete. The chain
    /// repeats nCount dark-to-light cycles and ends opaque.
    /// </summary>
    public void OnAlphaFlash(int nCount)
    {
        iTween.Stop(gameObject, true);
        nAlphaCount = nCount;
        if (nAlphaCount > 0)
        {
            DecreaseAlpha(true);
        }
    }

    public void SetSpeed()
    {
        if (spriteAnim)
        {
            spriteAnim.GetAnimation(GetAnimationName(XAnimationType.Run)).speed = 1f;
        }
    }

    public void SetGamePause()
    {
        Debug.Log("Call SetGamePause");
        if (spriteAnim)
        {
            spriteAnim.Pause();
        }
    }
//-----handling alpha--------------------------------------------
    void IncreaseAlpha()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", Convert.ToSingle(0), "to", Convert.ToSingle(1), "time", GlobalValue.ItemFlashAlhpaCycleTime / 2, "onupdate", "UpdateAlpha", "oncomplete", "IncreaseAlphaComplete"));
    }

    void IncreaseAlphaComplete()
    {
        nAlphaCount--;
        if (nAlphaCount > 0)
        {
            DecreaseAlpha();    
        }
    }

    void DecreaseAlpha(bool bFirst = false)
    {
        if (bFirst == false)
        {
            iTween.ValueTo(gameObject, iTween.Hash("from", Convert.ToSingle(1), "to", Convert.ToSingle(0), "time", GlobalValue.ItemFlashAlhpaCycleTime / 2, "onupdate", "UpdateAlpha", "oncomplete", "DecreaseAlphaComplete"));
        }
        else
        {
            // The delay makes the flashing end about 0.1 s before NormalHideTime. With
            // NormalHideTime 5, a cycle time of 0.5 and 4 cycles, the delay is 2.9 s and the
            // flashing ends at 4.9 s.
            iTween.ValueTo(gameObject, iTween.Hash("from", Convert.ToSingle(1), "to", Convert.ToSingle(0), "delay", GlobalValue.NormalHideTime - (nAlphaCount * GlobalValue.ItemFlashAlhpaCycleTime) - 0.1f, "time", GlobalValue.ItemFlashAlhpaCycleTime / 2, "onupdate", "UpdateAlpha", "oncomplete", "DecreaseAlphaComplete"));
        }
    }

    void DecreaseAlphaComplete()
    {
        IncreaseAlpha();
    }

    void UpdateAlpha(float val)
    {
        // Called by name from iTween's onupdate. It also sets RGB to white.
        spriteAnim.GetComponent<exSprite>().color = new Color(1f, 1f, 1f, val);
    }

}
