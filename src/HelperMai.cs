/*
 * Drives the helper Mai through a summon, enter, stay and leave cycle on top of MoveHelper.
 * DirectSummon spawns a summon effect, and that effect's SummonMai calls DirectEnter, which drops
 * Mai in above the camera. UpdatePos then steers her toward a point 250 units ahead of the player,
 * following m_eHelperLifeState. In Stay, UpdateAttack counts a cooldown and calls OnAttack. Each
 * OnAction spawns a HelperMaiFan and spends one attack, and when the count runs out DirectLeave
 * starts the exit, which UpdatePos ends by calling DirectIdle.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 요정 마이 클래스.
/// </summary>
public class HelperMai : MoveHelper
{
	public GameObject goMaiFan;
	public GameObject goMaiEnterEffect;
	
	private float m_fStartTime = 0.0f;
	private float m_fCurrentLeaveStayTime = 0.0f;
	private Vector3 m_vLeaveStartPos = Vector3.zero;
	/// <summary>
	/// Shared by StartLeave's opening wait and the Leave branch of UpdatePos, so Mai keeps
	/// following the player for this many seconds before the arc-shaped exit begins.
	/// </summary>
	private float m_fLeaveStayTime = 1.0f;
	#region Updator
	/// <summary>
	/// 실행초기화 메소드.
	/// </summary>
	void Awake()
	{
		gameManager		= GameManager.GetInstance;
		movePlayer		= GameObject.Find("MovePlayer").GetComponent<MovePlayer>();
		moveCam			= GameObject.Find("Main Camera").GetComponent<MoveCamera>();
		characterController = GetComponent<CharacterController>();
		// Only x is read: UpdatePos aims Mai 250 units along x from the player's position.
		vTargetPos = new Vector3(250.0f, 0.0f, 0.0f);
	}

	public override void DirectIdle()
	{
		m_eHelperLifeState = HelperLifeState.Idle;
		// Moves Mai out of the play area to x = -1000 before the object is deactivated.
		this.transform.position = new Vector3(-1000.0f, 0.0f, 0.0f);
		// Coroutines started by name are stopped by name; DirectLeave starts StartLeave this way.
		StopCoroutine("StartEnter");
		StopCoroutine("StartLeave");
		
		this.gameObject.SetActive(false);
	}
	
	public override void DirectSummon()
	{
		base.DirectSummon();
		if(goMaiFan)
		{
			GameObject		goInstance = Instantiate(goMaiEnterEffect) as GameObject;
			if(goInstance)
			{
				HelperMaiSummonEffect	effect		= goInstance.GetComponent<HelperMaiSummonEffect>();
				if(effect)
				{
					effect.gameObject.SetActive(true);
					// The summon effect sits at the camera's x and y, at the player's z minus 1.9,
					// next to Mai's enter depth of minus 2.0.
					effect.Play(new Vector3(moveCam.transform.position.x, moveCam.transform.position.y, movePlayer.transform.position.z - 1.9f));
				}
			}
		}
	}
	
	public override void DirectEnter()
	{
		base.DirectEnter();

		// Refills the attack budget that OnAction counts down, so each entry allows m_nAttackCount
		// fans.
		m_nCurrentAttackCount = m_nAttackCount;
		if(movePlayer)
		{
			// Starts 80 units above the camera height so that gravity in UpdatePos brings her down
			// into view.
			this.transform.position = new Vector3(moveCam.transform.position.x, moveCam.transform.position.y + 80.0f, movePlayer.transform.position.z - 2.0f);
		}
		
		OnJump();
		
		// Restarts the timer that the Enter branch of UpdatePos compares with m_fEtnerAttackTime.
		m_fEnterCurAttackTime = 0.0f;
	}
	
	IEnumerator StartEnter()
	{
		
		for(int i=0; i<3; i++)
		{
			m_esaAnimation.Stop();
			m_esaAnimation.Play(szHelperName + "_Ani_Jump2");
			yield return new WaitForSeconds(0.2f);
		}
		
		yield return true;
	}
	
	public override void DirectLeave()
	{
		base.DirectLeave();
		m_vLeaveStartPos = this.transform.position;
		m_fStartTime = 0.0f;
		
		m_fCurrentLeaveStayTime = 0.0f;
		
		StartCoroutine("StartLeave");
	}
	
	IEnumerator StartLeave()
	{
		gameManager.ShowDarkenBG(false, 0.1f);
		yield return new WaitForSeconds(m_fLeaveStayTime);
		
		if(m_Shadow)
			m_Shadow.gameObject.SetActive(false);
		
		for(int i=0; i<3; i++)
		{
			m_esaAnimation.Stop();
			m_esaAnimation.Play(szHelperName + "_Ani_Jump2");
			yield return new WaitForSeconds(0.2f);
		}
		
		yield return true;
	}
	
	protected override void UpdatePos()
	{
		if(gameManager.ePlayerState != PlayerState.Pause)
		if(characterController)
		{
			if(m_eHelperLifeState == HelperLifeState.Summon)
			{
				DestroyMonster(true, true, false, false, false);
			}
			else if(m_eHelperLifeState == HelperLifeState.Enter)
			{
				// Horizontal speed is the player's speed plus the gap to the target point, scaled
				// by m_fSpeedWeight, so Mai keeps pace and closes the gap; monsters in reach are
				// destroyed each frame of the entry.
				vMoveDirection.x = movePlayer.vMoveDirection.x + (movePlayer.transform.position.x + vTargetPos.x - this.transform.position.x) * m_fSpeedWeight;
				m_fEnterCurAttackTime += Time.deltaTime;
				DestroyMonster(true, true, false, false, false);
				if(m_fEtnerAttackTime <= m_fEnterCurAttackTime)
				{
					m_eHelperLifeState = HelperLifeState.Stay;
					// Pre-loading the cooldown makes the first attack fire 0.25 s after reaching
					// Stay; for example, with m_fAttackCoolTime 2.0 the cooldown starts at 1.75.
					m_fCurrentAttackCoolTime = m_fAttackCoolTime - 0.25f;
				}
			}
			else if(m_eHelperLifeState == HelperLifeState.Stay)
			{
				// Same pursuit as Enter but with a weight of 1: a 50-unit gap adds 50 units per
				// second to her speed.
				vMoveDirection.x = movePlayer.vMoveDirection.x + (movePlayer.transform.position.x + vTargetPos.x - this.transform.position.x);
			}
			else if(m_eHelperLifeState == HelperLifeState.Leave)
			{
				m_fCurrentLeaveStayTime += Time.deltaTime;
				if(m_fLeaveStayTime < m_fCurrentLeaveStayTime)
				{
					m_fStartTime += Time.deltaTime;
					// After the stay, Mai moves along x at the player's speed plus 200 per second,
					// and y follows a one-second sine wave of amplitude 200 about the leave start
					// height; at m_fStartTime 0.25 she is 200 above it.
					this.transform.position = new Vector3((movePlayer.vMoveDirection.x + 200.0f) * Time.deltaTime + this.transform.position.x, m_vLeaveStartPos.y + Mathf.Sin(Mathf.PI * 2.0f * m_fStartTime) * 200.0f, -2.0f);
					if(m_fStartTime > 0.7f)
					{
						DirectIdle();
					}
					// Returning here skips gravity and CharacterController.Move, so collisions do
					// not disturb the arc positions.
					return;
				}
				vMoveDirection.x = movePlayer.vMoveDirection.x + (movePlayer.transform.position.x + vTargetPos.x - this.transform.position.x);
			}
			
			// 중력 적용
			vMoveDirection.y -= GlobalValue.Gravity * Time.deltaTime;

			CollisionFlags collisionData = characterController.Move(vMoveDirection * Time.deltaTime);
			
			// 아래에서 충돌했을 때
			if(collisionData == CollisionFlags.Below)
			{
				vMoveDirection.y = 0.0f;
			}
			else
			{
				if(m_curBlock)
				{
					// Leaving the ground detaches Mai from the block she stood on and also clears
					// the block's reference back to her.
					m_curBlock.moveHelper	= null;
					m_curBlock			= null;
				}
			}
			
			CheckJump();
			vPrevPos = this.transform.position;
		}
	}
	
	protected override void UpdateAttack()
	{
		if(gameManager.ePlayerState != PlayerState.Pause)
		if(characterController)
		if(m_eHelperLifeState == HelperLifeState.Stay)
		if(m_eHlperActionState != HelperActionState.Attack)
		{
			// Cooldown only advances while in Stay and not attacking, so it cannot build up during
			// enter or an attack.
			m_fCurrentAttackCoolTime += Time.deltaTime;
			if(m_fCurrentAttackCoolTime >= m_fAttackCoolTime)
			{
				OnAttack();
				m_fCurrentAttackCoolTime = 0.0f;
			}
		}
	}
	
	public override void OnAttack()
	{
		base.OnAttack();
	}
	
	public override void OnAction()
	{
		if(goMaiFan)
		{
			GameObject		goInstance = Instantiate(goMaiFan) as GameObject;
			if(goInstance)
			{
				HelperMaiFan	fan		= goInstance.GetComponent<HelperMaiFan>();
				if(fan)
				{
					// Helper number 1 uses the first Mai sound; any other number uses the second.
					SoundType sound = (nHelperNumber == 1) ? SoundType.Skill_AttackMai1 : SoundType.Skill_AttackMai2;
					SoundManager.GetInstance.PlaySound(sound);
					fan.gameObject.SetActive(true);
					fan.Play(this.transform.position, nHelperNumber, m_fAttackSpeed);
					
					// Each fan spends one attack; with m_nAttackCount 3, the third fan brings the
					// count to 0 and calls DirectLeave.
					m_nCurrentAttackCount--;
					
					if(m_nCurrentAttackCount <= 0)
					{
						DirectLeave();
					}
				}
			}
		}
	}
	#endregion
}
