/*
 * Runs Genjyuro's skill as a coroutine: the player flies with input locked while five pairs of
 * pooled cards are thrown with attack flashes. The player then gets hide time and a safe area, and
 * InitSkill resets everything. While bPlay is set, Update kills monsters and opens treasure within
 * 600 of the player every frame. A Dash state, StopSkill, or filling the fury meter during a hit
 * check ends the coroutine early. AddPool must register both child cards before PlaySkill, since
 * the coroutine takes its cards from those pools.
 */
using UnityEngine;
using System.Collections;

public class GenjyuroController : CharacterSkill {

	private MovePlayer movePlayer;
	private GameManager gameManager;
	
	private GenjyuroSkillCard m_gscTop;
	private GenjyuroSkillCard m_gscBottm;

	private Vector3 vCenter;
	
	private bool bPlay;
	private bool bSkillFloat;

	private readonly float m_fAttackRange = 600.0f;
	
	private readonly string m_ObjectCardTopName		= "genjyoro_skill_card_1";
	private readonly string m_ObjectCardBottomName	= "genjyoro_skill_card_2";

	private System.Collections.Generic.List<GenjyuroSkillCard> m_listGenCard = new System.Collections.Generic.List<GenjyuroSkillCard>();
	
	public bool isPlay
	{
		get { return bPlay; }	
	}
	
	// Use this for initialization
	void Awake() 
	{
		// Missing card children leave the fields null, which AddPool checks before registering.
		movePlayer = GameObject.Find("MovePlayer").GetComponent<MovePlayer>();
		gameManager = GameManager.GetInstance;
		
		Transform top = transform.FindChild( m_ObjectCardTopName );
		Transform bottom = transform.FindChild( m_ObjectCardBottomName );
		
		if( top )
		{
			m_gscTop = top.GetComponent<GenjyuroSkillCard>();
		}
		
		if( bottom )
		{
			m_gscBottm = bottom.GetComponent<GenjyuroSkillCard>();
		}
	}
	
	void Start()
	{
		bPlay = false;
	}
	
	// Update is called once per frame
	void Update () 
	{			
		if( bPlay )
		{	
			if( gameManager.ePlayerState == PlayerState.Dash )
			{
				// Stopping by name only matches a coroutine started with the same string, so all
				// three name strings must stay in step with the method.
				StopCoroutine("StartPlayerSkill");
				InitSkill();
			}
				
			if( movePlayer != null )
			{
				CheckDistance( movePlayer.transform.position, m_fAttackRange );
			}
		}
	}
	
	/// <summary>
	/// Common teardown for every exit path: run animation, trail off, flight off, input unlocked
	/// and bPlay cleared.
	/// </summary>
	public void InitSkill()
	{
		movePlayer.PlayAnimation( XAnimationType.Run );
		movePlayer.SetTrailEffect(false);
		
		bSkillFloat = false;
		bPlay = false;
		
		movePlayer.SetFly( false );
		
		gameManager.bInputLock = false;
	}
	
	public override void PlaySkill()
	{
		// Stopping first means a second PlaySkill restarts the sequence rather than running two at
		// once.
		StopCoroutine("StartPlayerSkill");
		InitSkill();
		
		StartCoroutine("StartPlayerSkill");		
	}
	
	public override void StopSkill()
	{
		StopCoroutine("StartPlayerSkill");
		InitSkill();
	}
	
	/// <summary>
	/// Timing: a 0.5 s windup, then five passes of three 0.1 s waits, about 2 s in total before the
	/// hide bonus.
	/// </summary>
	IEnumerator StartPlayerSkill()
	{	
		movePlayer.SetFly( true );
		movePlayer.SetTrailEffect(true);
		
		bPlay = true;		
		movePlayer.PlayAnimation( XAnimationType.Fury );
		
		gameManager.bInputLock = true;
		 
		yield return new WaitForSeconds(0.5f);

		
		// Each pass takes one top and one bottom card from the pools and gives ChangeCard the pass
		// index, 0 to 4.
		for( int i = 0; i < 5; ++i )
		{
			GameObject goTop = PoolManager.GetInstance.GetObject( m_ObjectCardTopName );
			GameObject goBottom = PoolManager.GetInstance.GetObject( m_ObjectCardBottomName );
			
			GenjyuroSkillCard gscT  = goTop.GetComponent<GenjyuroSkillCard>();
			GenjyuroSkillCard gscB  = goBottom.GetComponent<GenjyuroSkillCard>();
			
			gscT.gameObject.SetActive(true);
			gscB.gameObject.SetActive(true);
			
			gscT.transform.parent = EffectManager.GetInstance.transform;
			gscB.transform.parent = EffectManager.GetInstance.transform;
			
			gscT.ChangeCard(i);
			gscB.ChangeCard(i);
				
			// Both cards start 100 units ahead of the player, with the top one 28 units higher.
			gscT.transform.position = movePlayer.transform.position + new Vector3( 100.0f, 28.0f, 0.0f );
			gscB.transform.position = movePlayer.transform.position + new Vector3( 100.0f, 0.0f, 0.0f );
			
			yield return new WaitForSeconds(0.1f);
			
			movePlayer.PlayAnimation( XAnimationType.Attack1 );
			// Random vertical scale between 0.5 and 1.2 for this pass's flash.
			float fRandScaleY = Random.RandomRange( 0.5f, 1.2f );
			EffectManager.GetInstance.CreateAttackFlashEffect( movePlayer.transform.position + new Vector3( 100.0f, 0.0f, 0.0f ), -50.0f, 3.5f, fRandScaleY, false, null);
			SoundManager.GetInstance.PlaySoundWeapon( CharacterManager.GetInstance.selectCharacterIndex, false );
			yield return new WaitForSeconds(0.1f);

			// Low quality skips the tweens and the ripple, and the cards go straight back to the
			// pool below instead of fading.
			if( !UserInfoManager.GetInstance.settingInfo.bLowQuality )
			{
				iTween.RotateTo( gscT.gameObject, iTween.Hash( "time", 0.3f, "z", 50 ) );
				iTween.RotateTo( gscB.gameObject, iTween.Hash( "time", 0.3f, "z", -50 ) );
				iTween.MoveTo( gscT.gameObject, iTween.Hash( "time", 0.3f, "x", gscT.transform.position.x + 25.0f, "y", gscT.transform.position.y + 30.0f ) );
				iTween.MoveTo( gscB.gameObject, iTween.Hash( "time", 0.3f, "x", gscB.transform.position.x - 25.0f, "y", gscT.transform.position.y - 30.0f ) );
				
				Vector3 vEffectPos = new Vector3( movePlayer.transform.position.x + 200.0f, movePlayer.transform.position.y, -3.0f );
				EffectManager.GetInstance.CreateSpriteEffect( SpriteEffectType.FuryRipple, vEffectPos, 0 );
				
			}
			yield return new WaitForSeconds(0.1f);
			if( !UserInfoManager.GetInstance.settingInfo.bLowQuality )
			{
				iTween.MoveTo( gscT.gameObject, iTween.Hash( "time", 0.4f,"y", gscT.transform.position.y - 320.0f ) );
				iTween.MoveTo( gscB.gameObject, iTween.Hash( "time", 0.4f,"y", gscT.transform.position.y - 320.0f ) );
				
				gscT.FadeOut();
				gscB.FadeOut();
			}
			else
			{
				gscT.RemoveObject();
				gscB.RemoveObject();
			}
		}
		
		
		// Reached only if all five passes finish; Dash, StopSkill or PlaySkill stop the coroutine
		// before this point.
		gameManager.OnHide( GlobalValue.BonusHideTime );
		
		gameManager.bInputLock = false;
		
		BlockGroupManager.GetInstance.StartSafeArea();
		InitSkill();
		
		yield return true;
	}
	
	/// <summary>
	/// The treasure search always uses the player's position and m_fAttackRange, whatever arguments
	/// are passed, while the flash angle is measured from this controller's position. Monsters are
	/// searched with the arguments.
	/// </summary>
	private void CheckDistance(Vector3 vPos, float fAttackDistance)
	{
        float fwBetween = 0;
        Treasure treasure = TreasureManager.GetInstance.CheckTreasure(movePlayer.transform.position, m_fAttackRange);
        if (treasure && !treasure.bOpened)
        {
            Vector3 v = treasure.transform.position - transform.position;
            v.z = 0.0f;
            v.Normalize();
            float fAngle = Vector3.Angle(Vector3.right, v);

            if (v.y > 0.0f)
            {
                fAngle *= -1.0f;
            }
			
			fwBetween += fAngle;
            if (float.IsNaN(fAngle))
            {
                fAngle = 0.0f;
            }
			
			EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.Hit, treasure.transform.position, fAngle);
            EffectManager.GetInstance.CreateAttackFlashEffect(treasure.transform.position, fAngle, 3.0f, 0.4f, false, null);
            treasure.OpenTreasure();
			
			SoundManager.GetInstance.PlaySound( SoundType.TreasureBox );
        }

        System.Collections.Generic.List<MonsterLogic> monsterList = MonsterManager.GetInstance.CheckMonsterList(vPos, fAttackDistance);
        foreach (MonsterLogic m in monsterList)
        {
            if (m)
            {
				if( m.eMonsterState == MonsterState.Die )
					continue;
					
				// Only Attackable monsters are hit; each one gives combo, perfect bonus and score
				// before dying.
				if( m.Attackable )
	            {					
					Vector3 vEffectPos = new Vector3( movePlayer.moveCamera.transform.position.x, movePlayer.moveCamera.GetCurCamHeight(), -15.0f );
					
					EffectManager.GetInstance.CreateSpriteEffect( SpriteEffectType.Hit, m.transform.position, 0 );
					EffectManager.GetInstance.CreateSpriteEffect( SpriteEffectType.PerfectKill, vEffectPos, 0 );
					
					gameManager.IncreaseGoodCombo(1);
	                gameManager.GetBonus(BonusType.Perfect);
					gameManager.SetDeltaScore(GlobalValue.PerfectKillBonusScore, false, false);
					
					if( gameManager.ePlayerState != PlayerState.Fury && gameManager.ePlayerState != PlayerState.LastDash && gameManager.ePlayerState != PlayerState.StartDash )
			        {
			            gameManager.SetDeltaFuryScore(10.0f);
			            if (gameManager.fFuryScore >= GlobalValue.FuryScore)
			            {
							// Stopping first runs InitSkill and cancels the remaining card passes,
							// hide bonus and safe area before fury starts. The loop still kills
							// this monster and goes on through the list.
							StopSkill();
			                gameManager.OnFury();
			            }
			        }
					
	                m.Die();
				}
            }
        }
	}
	
	public override void AddPool ()
	{
		base.AddPool ();
		
		if( !m_gscTop || !m_gscBottm )
			return;
		
		// Passes 5 as the count for each card, the same number as the coroutine's passes.
		PoolManager.GetInstance.AddPool( m_gscTop.gameObject, 5, m_ObjectCardTopName );
		PoolManager.GetInstance.AddPool( m_gscBottm.gameObject, 5, m_ObjectCardBottomName );
	}
	
	public override void RemovePool ()
	{
		base.RemovePool ();
		
		PoolManager.GetInstance.RemovePool( m_ObjectCardTopName );
		PoolManager.GetInstance.RemovePool( m_ObjectCardBottomName );
	}	
}
