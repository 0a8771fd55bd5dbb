/*
 * A pooled magic circle that tracks the player and, each frame, opens a nearby treasure and kills
 * monsters within m_fAttackRange. It returns itself to the pool when its life runs out, when the
 * player enters or exits fury, or when it drifts 800 units from the player. PlayCharSkill resets
 * its state and starts it. RollMagicCircle switches it into moving mode, which changes both how it
 * moves and which monsters it kills. charSkillType chooses between a shield that stays on the
 * player and one that moves off along x.
 */
using UnityEngine;

public class CharlotteSkillMagicCircle : MonoBehaviour, IPool 
{
	enum CharSkillType
	{
		Shield,
		ShieldnAttack,			
	}
	
	private readonly string SkillAniName = "skill_hao_ani";
	
	private CharSkillType charSkillType;
	
	private MovePlayer   movePlayer;
	private GameManager  gameManager;
	
	private SpriteEffect spriteEffect;
	private exSprite 	 sprite;
	
	private float m_fAttackRange = 250.0f;
	
	private readonly float fLifeTime = 10.0f;
	/// <summary>
	/// Seconds the circle stays active; Init restores 3.5 on each reuse.
	/// </summary>
	private float m_fLifeTime = 3.5f;
	private float m_fCurLifeTime = 0.0f;

	private readonly Vector3 vScale = new Vector3( 2.5f, 2.5f, 1.0f );
	
	private Vector3 vNextPosition = Vector3.zero;
	private static readonly float fMovingTime = 0.5f;
	private static readonly float vTargetPosX = 400.0f;
	/// <summary>
	/// 400 * (1 / 0.5) gives 800.
	/// </summary>
	private readonly float vRealTargetPosX = vTargetPosX * (1.0f/fMovingTime);
	
	/// <summary>
	/// Compared with fMoveLength, the horizontal gap to the player; only the ShieldnAttack mode
	/// updates that gap.
	/// </summary>
	private readonly float MaxDestroyLength = 800.0f;
	private float fMoveLength = 0.0f;
	
	private bool bPlay = false;
	
	private bool bMoving = false;
	
	private bool bExplosion = false;
	
	void Awake()
	{
		// Needs a scene object named MovePlayer that carries a MovePlayer component.
		movePlayer  = GameObject.Find("MovePlayer").GetComponent<MovePlayer>();
		gameManager = GameManager.GetInstance;
		
		spriteEffect = GetComponent<SpriteEffect>();
		sprite = GetComponent<exSprite>();
	}
	
	// Update is called once per frame
	void Update () 
	{	
		if( bPlay )
		{
			// While the player is dead or waiting, the circle freezes: it does not move, hit or
			// age.
			if( gameManager.ePlayerState == PlayerState.Die || gameManager.ePlayerState == PlayerState.Wait )
				return;
			else if( gameManager.ePlayerState == PlayerState.ExitFury || gameManager.ePlayerState == PlayerState.EnterFury )
			{
				// Clearing bPlay stops later frames, but the rest of this frame still runs after
				// the object is handed back.
				bPlay = false;
				RemoveObject();
			}
			
			if( charSkillType == CharSkillType.ShieldnAttack )
			{
				// Until the circle is rolled it is pinned to the player and vNextPosition stays
				// zero, so the Translate below does nothing.
				if( !bMoving )
					transform.position = new Vector3( movePlayer.transform.position.x, movePlayer.transform.position.y, -2.0f );
				else
				{
					// Once rolled, each frame moves it by the player's x direction times 3.5 times
					// deltaTime, applied in local space by Translate.
					vNextPosition.x = movePlayer.vMoveDirection.x * Time.deltaTime * 3.5f;
				}
				
				transform.Translate( vNextPosition );

				
				fMoveLength = transform.position.x - movePlayer.transform.position.x;
				fMoveLength = Mathf.Abs( fMoveLength );
			}
			else
			{
				transform.position = new Vector3( movePlayer.transform.position.x, movePlayer.transform.position.y, -2.0f );
				if( bMoving )
				{	
					// Spin speed grows with age: -160 degrees per second at 1 s, -480 at 3 s.
					transform.Rotate( Vector3.forward, -80.0f * m_fCurLifeTime * 2.0f * Time.deltaTime );	
				}
				
			}
	
			if( MaxDestroyLength <= fMoveLength )
			{
				RemoveObject();	
			}
			m_fCurLifeTime += Time.deltaTime;
			
			// When its life ends, a Shield circle makes one last hit check and a ripple at the
			// player before returning to the pool.
			if( m_fCurLifeTime > m_fLifeTime )
			{
				if( charSkillType == CharSkillType.Shield  )
				{
					CheckDistance();
					EffectManager.GetInstance.CreateSpriteEffect( SpriteEffectType.FuryRipple, movePlayer.transform.position, 0 );				
				}
				
				bPlay = false;
				RemoveObject();
				return;
			}
			
			// The hit check runs on every active frame that did not expire.
			CheckDistance();
		}
	}
	
	/// <summary>
	/// Puts all per-use state back to its start values, so a reused pooled circle behaves like a
	/// new one.
	/// </summary>
	void Init()
	{
		fMoveLength = 0.0f;
		
		bPlay = false;
		
		bMoving = false;
		
		bExplosion = false;
		
		m_fLifeTime = 3.5f;
		m_fCurLifeTime = 0.0f;
		
		m_fAttackRange = 250.0f;
		
		vNextPosition = Vector3.zero;
	}
	
	public void PlayCharSkill()
	{
		Init();
		
		GetComponent<exSpriteAnimation>().PlayDefault();
		
		// The 85-unit lift lasts only until the first active Update, which snaps the circle onto
		// the player unless it is a rolled ShieldnAttack circle.
		transform.position = new Vector3( movePlayer.transform.position.x, movePlayer.transform.position.y + 85.0f, movePlayer.transform.position.z );
		transform.localScale = vScale;
		bPlay = true;
		bMoving = false;
	}
	
	public void RollMagicCircle()
	{
		bMoving = true;
	}
	
	public void RemoveObject()
	{
		PoolManager.GetInstance.ReentranceObject( gameObject );
	}
	
	/// <summary>
	/// Opens the one treasure CheckTreasure returns if it is still closed, then kills monsters in
	/// range that are not already dying. A rolled ShieldnAttack circle kills only Attackable
	/// monsters. In the other cases every such monster is killed, and perfect bonus, combo and
	/// score are awarded only for Attackable ones.
	/// </summary>
	private void CheckDistance()
    {
        float fwBetween = 0;
        Treasure treasure = TreasureManager.GetInstance.CheckTreasure(transform.position, m_fAttackRange);
        if (treasure && !treasure.bOpened)
        {
            Vector3 v = treasure.transform.position - transform.position;
            v.z = 0.0f;
            v.Normalize();
            // The angle from +x is 0 to 180 and is negated when the treasure is above, so straight
            // up gives -90.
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
			
			EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.Hit, treasure.transform.position, 0);
            EffectManager.GetInstance.CreateAttackFlashEffect(treasure.transform.position, fAngle, 3.0f, 0.4f, false, null);
            treasure.OpenTreasure();
			
			SoundManager.GetInstance.PlaySound( SoundType.TreasureBox );
        }

        System.Collections.Generic.List<MonsterLogic> monsterList = MonsterManager.GetInstance.CheckMonsterList( transform.position, m_fAttackRange );
		
        foreach (MonsterLogic m in monsterList)
        {
            if (m)
            {
				if( m.eMonsterState == MonsterState.Die )
					continue;
				
				if( charSkillType == CharSkillType.ShieldnAttack  )
				{
					if( bMoving )
					{
						if( m.Attackable )
		                {
							Vector3 vEffectPos = new Vector3( movePlayer.moveCamera.transform.position.x, movePlayer.moveCamera.GetCurCamHeight(), -15.0f );
							
							EffectManager.GetInstance.CreateSpriteEffect( SpriteEffectType.Hit, m.transform.position, 0 );
							
							EffectManager.GetInstance.CreateSpriteEffect( SpriteEffectType.PerfectKill, vEffectPos, 0 );
							
							gameManager.IncreaseGoodCombo(1);
		                    gameManager.GetBonus(BonusType.Perfect);
							gameManager.SetDeltaScore(GlobalValue.PerfectKillBonusScore, false, false);
							
							// Fury score rises by 10 only outside Fury, LastDash and StartDash;
							// reaching GlobalValue.FuryScore triggers OnFury.
							if( gameManager.ePlayerState != PlayerState.Fury && gameManager.ePlayerState != PlayerState.LastDash && gameManager.ePlayerState != PlayerState.StartDash )
					        {
					            gameManager.SetDeltaFuryScore(10.0f);
					            if (gameManager.fFuryScore >= GlobalValue.FuryScore)
					            {
					                gameManager.OnFury();
					            }
					        }

		                    m.Die();
						}
					}
					else
					{						
						Vector3 vEffectPos = new Vector3( movePlayer.moveCamera.transform.position.x, movePlayer.moveCamera.GetCurCamHeight(), -15.0f );
						
						EffectManager.GetInstance.CreateSpriteEffect( SpriteEffectType.Hit, m.transform.position, 0 );
						
						m.Die();
						
						if( m.Attackable )
		                {						
							EffectManager.GetInstance.CreateSpriteEffect( SpriteEffectType.PerfectKill, vEffectPos, 0 );
							
							gameManager.IncreaseGoodCombo(1);
		                    gameManager.GetBonus(BonusType.Perfect);
							gameManager.SetDeltaScore(GlobalValue.PerfectKillBonusScore, false, true);
							
							if( gameManager.ePlayerState != PlayerState.Fury && gameManager.ePlayerState != PlayerState.LastDash && gameManager.ePlayerState != PlayerState.StartDash )
					        {
					            gameManager.SetDeltaFuryScore(10.0f);
					            if (gameManager.fFuryScore >= GlobalValue.FuryScore)
					            {
					                gameManager.OnFury();
					            }
					        }							
						}
					}
				}
				else
				{					
					Vector3 vEffectPos = new Vector3( movePlayer.moveCamera.transform.position.x, movePlayer.moveCamera.GetCurCamHeight(), -15.0f );
					
					EffectManager.GetInstance.CreateSpriteEffect( SpriteEffectType.Hit, m.transform.position, 0 );
					m.Die();
					
					if( m.Attackable )
	                {	
						EffectManager.GetInstance.CreateSpriteEffect( SpriteEffectType.PerfectKill, vEffectPos, 0 );
						
						gameManager.IncreaseGoodCombo(1);
	                    gameManager.GetBonus(BonusType.Perfect);
						gameManager.SetDeltaScore(GlobalValue.PerfectKillBonusScore, false, true);
						
						if( gameManager.ePlayerState != PlayerState.Fury && gameManager.ePlayerState != PlayerState.LastDash && gameManager.ePlayerState != PlayerState.StartDash )
				        {
				            gameManager.SetDeltaFuryScore(10.0f);
				            if (gameManager.fFuryScore >= GlobalValue.FuryScore)
				            {
				                gameManager.OnFury();
				            }
				        }											
					}
				}
				
            }
			
        }
	}
}
