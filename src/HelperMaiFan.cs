/*
 * A projectile spawned by HelperMai.OnAction that travels along x and kills what it passes. Play
 * places it, reads the bonus score for this helper, and starts StartSkill, which enables movement
 * and destroys the object after fLifeTime seconds. On each active Update the fan moves and is
 * destroyed if it strays too far from the player or outlives m_fLifeTime. Update then calls
 * CheckDistance, which opens unopened treasure and kills attackable monsters within
 * m_fAttackRange, granting combo, score, bonus and fury.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HelperMaiFan : MonoBehaviour
{
	public MoveHelper	moveHelper;
	
	private MovePlayer 		movePlayer;
	private GameManager		gameManager;
	private SpriteEffect	spriteEffect;
	
	// 이동 거리 측정
	private float			fMoveLength;
	
	// 플레이어가 움직일 수 있는지 확인
	private bool			bPlay;

	private readonly string	SkillAniName				= "skill_hao_ani";
	private readonly float	m_fAttackRange				= 65.0f;
	private readonly float	fLifeTime					= 2.0f;
	private float			m_fAttackSpeed				= 200.0f;
	private readonly float	MaxDestroyLength			= 600.0f;
	private float			m_fLifeTime					= 5.0f;
	private bool			bMoving						= false;
	
	private static readonly float fMovingTime			= 0.5f;
	private static readonly float vTargetPosX			= 400.0f;
	
	private Vector3			vNextPosition				= Vector3.zero;
	
	private float			m_fCurLifeTime				= 0.0f;
	
	private int				m_nHelperNumber				= 1;
	private int				m_nAddScore					= 0;
	#region Updator
	void Awake()
	{
		movePlayer		= GameObject.Find("MovePlayer").GetComponent<MovePlayer>();
		gameManager		= GameManager.GetInstance;
		spriteEffect	= GetComponent<SpriteEffect>();
	}
	
	void Update()
	{
		if(bPlay)
		{
			// During fury transitions, death and Wait, the fan freezes and its own lifetime timer
			// stops, while the StartSkill wait keeps counting.
			if(gameManager.ePlayerState == PlayerState.ExitFury ||
				gameManager.ePlayerState == PlayerState.EnterFury ||
				gameManager.ePlayerState == PlayerState.Die ||
				gameManager.ePlayerState == PlayerState.Wait)
			{
				return;
			}
			
			// Adds the player's movement for this frame to its own speed, so it advances
			// m_fAttackSpeed units per second relative to the player; at 200 it is about 400 units
			// ahead after 2 s.
			vNextPosition.x = movePlayer.vMoveDirection.x * Time.deltaTime + m_fAttackSpeed * Time.deltaTime;
			this.transform.Translate(vNextPosition);
			
			// Distance is measured only in x and made absolute, so a fan 600 units ahead of or
			// behind the player is removed either way.
			fMoveLength = transform.position.x - movePlayer.transform.position.x;
			fMoveLength	= Mathf.Abs(fMoveLength);
			
			if(this.MaxDestroyLength <= fMoveLength)
			{
				Remove();
			}
			
			m_fCurLifeTime += Time.deltaTime;
			if(m_fCurLifeTime > m_fLifeTime)
			{
				bPlay	= false;
				Remove();
			}
			
			CheckDistance();
		}
	}
	
	public void		Play(Vector3 p_vStartPos, int p_nHelperNumber, float p_fAttackSpeed)
	{
		GetComponent<exSpriteAnimation>().PlayDefault();
		this.transform.position		= new Vector3(p_vStartPos.x, p_vStartPos.y, p_vStartPos.z);
		this.transform.localScale	= new Vector3(1.0f, 1.0f, 1.0f);
		
		// StartCoroutine runs StartSkill up to its first yield at once, so bPlay is already true
		// when Play returns.
		StartCoroutine("StartSkill");
		
		m_nHelperNumber		= p_nHelperNumber;
		m_fAttackSpeed		= p_fAttackSpeed;
		
		UserInfo 			userInfo	= UserInfoManager.GetInstance.userinfoCollection.UserInfo[0];
		// The kill score comes from the first UserInfo entry: HelperAddScore1 for helper 1,
		// HelperAddScore2 otherwise.
		m_nAddScore						= (m_nHelperNumber == 1) ? userInfo.HelperAddScore1 : userInfo.HelperAddScore2;
	}
	#endregion
	
	#region Functions
	IEnumerator StartSkill()
	{
		bPlay	= true;
		
		yield return new WaitForSeconds(this.fLifeTime);
		Remove();
		yield return true;
	}
	
	public void	Remove()
	{
		Destroy(this.gameObject);
	}
	
	private void CheckDistance()
	{
		float fAngle = 0.0f;
		// Only one treasure is checked per frame, and it is opened only if it is not already open.
		Treasure treasure = TreasureManager.GetInstance.CheckTreasure(this.transform.position, this.m_fAttackRange);
		if(treasure && !treasure.bOpened)
		{
			Vector3 vMoveDir = (treasure.transform.position - this.transform.position);
			vMoveDir.z = 0.0f;
			vMoveDir.Normalize();
			// Angle from +x to the treasure, negated when the treasure is above; a treasure
			// straight above gives -90.
			float fTreasureAngle = Vector3.Angle(Vector3.right, vMoveDir);
			if(vMoveDir.y > 0.0f)
				fTreasureAngle *= -1.0f;
			fAngle += fTreasureAngle;
			// The NaN guard covers only the angle passed to the flash effect.
			if(float.IsNaN(fTreasureAngle))
				fTreasureAngle = 0.0f;
			
			EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.Hit, treasure.transform.position, 0);
			EffectManager.GetInstance.CreateAttackFlashEffect(treasure.transform.position, fTreasureAngle, 3.0f, 0.4f, false);
			
			treasure.OpenTreasure();
			SoundManager.GetInstance.PlaySound((SoundType.TreasureBox));
		}
		
		List<MonsterLogic> vecMonsterList = MonsterManager.GetInstance.CheckMonsterList(this.transform.position, this.m_fAttackRange);
		foreach(MonsterLogic monster in vecMonsterList)
		{
			// Missing, dead or non-attackable monsters in range are skipped.
			if(monster)
			if(monster.eMonsterState != MonsterState.Die)
			if(monster.Attackable)
			{
				SoundType sound = (m_nHelperNumber == 1) ? SoundType.Skill_AttackMai1Hit : SoundType.Skill_AttackMai2Hit;
				SoundManager.GetInstance.PlaySound(sound);
				
				// The PerfectKill effect is placed at the camera's x and current camera height,
				// not at the monster.
				Vector3 vEffectPos = new Vector3(movePlayer.moveCamera.transform.position.x, movePlayer.moveCamera.GetCurCamHeight(), -15.0f);
				EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.PerfectKill, vEffectPos, 0);
				gameManager.IncreaseGoodCombo(1);
				gameManager.SetDeltaScore(m_nAddScore, false);
				
				if(moveHelper)
				EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.RedScoreTextEffect, moveHelper.transform.position + new Vector3(0, 50.0f, -3.0f), m_nAddScore);
				Vector3 vEffectPos2 = new Vector3(monster.transform.position.x, monster.transform.position.y, monster.transform.position.z-2.0f);
				EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.EnemyDeath, monster.transform.position, 0);
				gameManager.GetBonus(BonusType.Perfect, true);
				
				// The fury gauge gains 10 per kill except during Fury, LastDash and StartDash, and
				// reaching GlobalValue.FuryScore triggers OnFury.
				if(gameManager.ePlayerState != PlayerState.Fury
					&& gameManager.ePlayerState != PlayerState.LastDash
					&& gameManager.ePlayerState != PlayerState.StartDash)
				{
					{
						gameManager.SetDeltaFuryScore((float)(10.0f));
						
						// 퓨리게이지가 가득찼을 때 퓨리 발동
						if(gameManager.fFuryScore >= GlobalValue.FuryScore)
						{
							gameManager.OnFury();
						}
					}
				}
				
				// Die comes last, after all rewards for this monster are applied.
				monster.Die();
			} 
		}
	}
	#endregion
}
