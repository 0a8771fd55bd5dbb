/*
 * Drives the weapon sprite: animation names are built from player and weapon indices into a table
 * keyed by XAnimationType, and Play looks them up with fallbacks for Glide and Skill. Two alpha
 * effects share the sprite colour. One is an Update-driven cycle toggled by FadeInOut and paused
 * in the Pause, Die and Wait states. The other is an iTween flash started by OnAlphaFlash that
 * alternates fading out and in a given number of times. InsertIndex must run before Play, IsPlay
 * or SetAttackSpeed, because it fetches the exSpriteAnimation and fills in the names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class WeaponAnimState : MonoBehaviour
{
	private exSprite sprite;
	private exSpriteAnimation spriteAnim;
	private MovePlayer movePlayer;
	
	private string playerType;
    private string weaponType;
    
    private bool b_mFadeIn;
    private bool b_mFadeOut;
    private bool b_mAlphaMode;
    private float m_fCurrentFadeTime;
    
    /// <summary>
    /// Maps each XAnimationType, cast from an index into STR_ACTION, to its full animation name;
    /// the entries are empty strings until InsertIndex runs.
    /// </summary>
    private Hashtable m_htAction = new Hashtable();
    private StringBuilder sbActionName = new StringBuilder();
	
	/// <summary>
	/// The order must match the XAnimationType values, because both GetAnimationName and the table
	/// use the cast index.
	/// </summary>
	private readonly string[] STR_ACTION = new string[] { "Run", "Jump1", "Jump2", "Attack1", "Fury", "Death", "Glide", "BeHit", "Skill" };
	private readonly string STR_HEAD = "Weapon_";
	private readonly string STR_ANI = "_Ani_";
	
	void Start()
	{
		// Dictionary 체크
		for(int i = 0; i < STR_ACTION.Length; i++)
		{	
			// The Hashtable indexer returns null for a missing key, so Add runs only for missing
			// entries and never meets a duplicate.
			if(m_htAction[(XAnimationType)i] == null)
			{
			    m_htAction.Add((XAnimationType)i, string.Empty);
			}
		}
		
		sprite = GetComponent<exSprite>();
	}
	
	/// <summary>
	/// Turns alpha cycling on or off. On, the sprite starts transparent and cycling begins by
	/// fading in from zero after the first interval; off restores full alpha.
	/// </summary>
	public void FadeInOut(bool p_bOn)
	{
		b_mAlphaMode = p_bOn;
		b_mFadeOut = true;
		b_mFadeIn = false;
		
		if(sprite)
		{
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, p_bOn ? 0.0f : 1.0f);
		}
	}
	
	public void FadeIn(float p_fFadeTime)
	{
		b_mFadeIn = true;
		b_mFadeOut = false;
		// Sets direction and duration but not alpha mode, so it only has an effect while FadeInOut
		// has switched the cycle on.
		m_fFadeTime = p_fFadeTime;
		m_fCurrentFadeTime = 0.0f;
	}
	
	public void FadeOut(float p_fFadeTime)
	{
		b_mFadeOut = true;
		b_mFadeIn = false;
		m_fFadeTime = p_fFadeTime;
		m_fCurrentFadeTime = 0.0f;
	}
	
	void Update()
	{
		// Fade In/Out
		if(GameManager.GetInstance.ePlayerState == PlayerState.Pause ||
				GameManager.GetInstance.ePlayerState == PlayerState.Die ||
				GameManager.GetInstance.ePlayerState == PlayerState.Wait)
		{
			return;
		}
		
		if(b_mAlphaMode)
		{
			m_fCurrentFadeTime += Time.deltaTime;
			// Example with a fade time of 1: fading in at 0.25 s gives alpha 0.25. After 1 s
			// passes, the flags flip and the time resets, so 0.25 s into the fade out gives alpha
			// 0.75.
			if(m_fCurrentFadeTime > m_fFadeTime)
			{
				b_mFadeIn = !b_mFadeIn;
				b_mFadeOut = !b_mFadeOut;
				m_fCurrentFadeTime = 0.0f;
			}
			
			if(b_mFadeIn)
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
	
	public void Init()
    {
    	playerType = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].ClassIndex;
        weaponType = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].WeaponIndex;
    
    	// An index of "0" or an empty index falls back to the default ids.
    	if(playerType == "0" || playerType == string.Empty)
    	{
        	playerType = "11201001";
        }
        
        if(weaponType == "0" || weaponType == string.Empty)
        {
    	    weaponType = "21202111";
        }
    }
	
	public void InsertIndex(string characterIndex, string strWeaponIndex)
	{
		// Replaces Init's values with the indices mapped by CharacterManager.
		playerType = CharacterManager.GetInstance.GetIndexMatchResDef(characterIndex);
    	weaponType = CharacterManager.GetInstance.GetIndexMatchResDef(strWeaponIndex);
        
        spriteAnim = GetComponent<exSpriteAnimation>();
        movePlayer = GameObject.Find("MovePlayer").GetComponent<MovePlayer>();
		
        for(int i = 0; i < STR_ACTION.Length; i++)
        {
            // Uses the indexer, so an existing key is overwritten, for example when Start has
            // filled the table or when InsertIndex is called a second time.
            m_htAction[(XAnimationType)i] = GetAnimationName((XAnimationType)i);
		}
	}
	
	public void Play(XAnimationType CharacterAnimType)
	{
		if(spriteAnim)
		{
			// A clip missing for this character and weapon pair falls back: Glide to Fury and
			// Skill to Attack1.
			if(CharacterAnimType == XAnimationType.Glide &&
				spriteAnim.GetAnimation(m_htAction[(XAnimationType)CharacterAnimType].ToString()) == null)
			{
				CharacterAnimType = XAnimationType.Fury;
			}
			
			if(CharacterAnimType == XAnimationType.Skill &&
				spriteAnim.GetAnimation(m_htAction[(XAnimationType)CharacterAnimType].ToString()) == null)
			{
				CharacterAnimType = XAnimationType.Attack1;
			}

			spriteAnim.Stop();
			spriteAnim.Play(m_htAction[(XAnimationType)CharacterAnimType].ToString());
		}
	}
	
	public bool IsPlay(XAnimationType CharacterAnimType)
	{
		return spriteAnim.IsPlaying(m_htAction[(XAnimationType)CharacterAnimType].ToString());
	}
	
	public void SetAttackSpeed(float fAttackRate)
	{
		if(spriteAnim)
		{
			// The name is rebuilt rather than read from the table; it matches the table while the
			// indices are unchanged.
			spriteAnim.GetAnimation(GetAnimationName(XAnimationType.Attack1)).speed = fAttackRate;
		}
	}
    
    public string GetAnimationName(XAnimationType CharacterAnimType)
	{
		// The shared builder is cleared on each call; for example, the default indices with Run
		// give "Weapon_11201001_21202111_Ani_Run".
		sbActionName.Remove(0, sbActionName.Length);
		sbActionName.Append(STR_HEAD);
		sbActionName.Append(playerType);
		sbActionName.Append("_");
		sbActionName.Append(weaponType);
		sbActionName.Append(STR_ANI);
		sbActionName.Append(STR_ACTION[(int)CharacterAnimType]);
		return sbActionName.ToString();		
	}
	
	/// <summary>
	/// Counts the remaining fade-out and fade-in cycles, decremented after each fade-in.
	/// </summary>
	private int nAlphaCount = 8;
	private float m_fFadeTime = 1.0f;
	private float m_fDummyAlphaValue = 1.0f;
	
	public void OnAlphaFlash(int nCount)
	{
		// Stops running tweens on this object and its children, so a new flash replaces an old
		// one.
		iTween.Stop(gameObject, true);
		
        nAlphaCount = nCount;
		if( nAlphaCount > 0 )
		{
			DecreaseAlpha(true);
		}
	}
	
	private void IncreaseAlpha()
	{      
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", GlobalValue.ItemFlashAlhpaCycleTime/2.0f, "onupdate", "UpdateAlpha", "oncomplete", "IncreaseAlphaComplete"));	
	}
	
	void IncreaseAlphaComplete()
	{
		nAlphaCount--;
		if(nAlphaCount > 0)
		{
			DecreaseAlpha();
		}
	}
	
	void DecreaseAlpha(bool bFirst = false )
	{
		if( bFirst == false )
		{
			iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", GlobalValue.ItemFlashAlhpaCycleTime/2.0f, "onupdate", "UpdateAlpha", "oncomplete", "DecreaseAlphaComplete"));
		}
		else
		{
			// The first fade-out is delayed so the flashing ends 0.1 s before NormalHideTime.
			// Example: a hide time of 5, a cycle of 0.5 and a count of 4 give a delay of 2.9,
			// after which 4 cycles take 2.0 and end at 4.9.
			iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "delay", GlobalValue.NormalHideTime - (nAlphaCount * GlobalValue.ItemFlashAlhpaCycleTime)-0.1f, "time", GlobalValue.ItemFlashAlhpaCycleTime/2.0f, "onupdate", "UpdateAlpha", "oncomplete", "DecreaseAlphaComplete"));			
		}
    }

    void DecreaseAlphaComplete()
    {
        IncreaseAlpha();
    }
	
	void UpdateAlpha(float val)
	{
		// Writes white with the given alpha, which replaces any tint, and fetches the component on
		// each call.
		GetComponent<exSprite>().color = new Color(1.0f,1.0f,1.0f,val);
	}
}
