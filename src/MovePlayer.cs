/*
 * Drives the player character of a side-scrolling runner. Each frame, Update branches on the
 * shared GameManager.ePlayerState. It moves the player with the CharacterController, or with
 * transform.Translate during dash, fly and fury arcs, and it keeps the player at a fixed offset
 * behind the camera. It then checks monster and treasure contact through the manager singletons
 * and detects falls. Attacks, kills, scoring, fury points, hearts and consumable shop items that
 * rescue the player from death all go through GameManager and the static GlobalValue settings,
 * which other classes also read. Start must run before Update, because Update reads gameManager
 * and charController without null checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MovePlayer : MonoBehaviour
{
	/// <summary>
	/// Shown while dashing or in last dash, and hidden by InitPlayer, EndGame and EndTutorial
	/// without a null check, so it must be assigned in the inspector.
	/// </summary>
	public GameObject 			goFuryEffect;
	/// <summary>
	/// UpdateAttackRange and InitPlayer use this without a null check; only SetIncreaseRange guards
	/// against it being unassigned.
	/// </summary>
	public exSprite 			rangeCircle;
	/// <summary>
	/// CheckDistance tints this white when no monster is in range and green when a live attackable
	/// one is; whenever GlobalValue.IsGameNet is false, every method that shows it hides it again.
	/// </summary>
	public AttackRangeCircle	attackRangeCircle;
	public GameFrame			gameFrame;
	public WhirlWind			whirlWind;
	public MoveCamera			moveCamera;
	public HelperButton			helperButton1;
	public HelperButton			helperButton2;
	public CharacterShield		playerShieldLeft;
	public CharacterShield playerShieldRight;
	public CharacterMarbleShield playerMarbleShield;
	
	public PlayerAnimState		playerAnimState;
	public WeaponAnimState		weaponAnimState;
	/// <summary>
	/// Visual objects for the relay (second) character. ChangeCharSwitchChar activates them and
	/// takes their animation states; InitPlayer destroys them.
	/// </summary>
	public GameObject			goRelayPlayer;
	public GameObject			goRelayWeapon;
	
	/// <summary>
	/// Hold the first character's detached visuals after ChangeCharFirstCharDeath, so the death
	/// animation stays on screen until StartChangeCharacter or InitPlayer destroys them.
	/// </summary>
	private GameObject goPrevPlayer;
	private GameObject goPrevWeapon;
	
	private GameManager	gameManager;
	private SwordEffect	swordEffect;
	
	/// <summary>
	/// Jumps made since the player last touched ground. Jump refuses new jumps once this reaches
	/// gameManager.nJumpMaxCount, and Update resets it when the controller is grounded.
	/// </summary>
	public int				nJumpCount					= 0;
	
	/// <summary>
	/// Velocity in units per second; every movement path multiplies it by Time.deltaTime before
	/// applying it.
	/// </summary>
	public Vector3			vMoveDirection				= Vector3.zero;
	private string characterIndex = string.Empty;
	private string weaponIndex = string.Empty;
	bool					bWhirlWind					= false;
	private exSprite		spritePlayer				= null;

	private string playerType;
	private string weaponType;

	private CharacterController	charController;
	private bool				bGrounded;
	/// <summary>
	/// Position from the previous normal-run frame, used to detect a controller that did not move
	/// at all and nudge it free.
	/// </summary>
	private Vector3				vPrevPos					= Vector3.zero;
	
	#region dash
	/// <summary>
	/// Target point for the dash and fly hover; only y is used for the float, and SetFlyPos
	/// recomputes it from the camera each time a dash, fly or last dash starts.
	/// </summary>
	private Vector3 			vCenter						= Vector3.zero;
	/// <summary>
	/// Set by Reset and consumed by the next EndGame, which then offers a retry instead of the
	/// result screen.
	/// </summary>
	private bool 				bContinue					= false;
	/// <summary>
	/// Latched after a fall has ended the game, so CheckDown returns false at once instead of
	/// calling EndGame again every frame; InitPlayer clears it.
	/// </summary>
	private bool				m_bCheckDown				= false;

	public bool bCheckDown
	{
		get 
		{
			return m_bCheckDown;
		}
		set 
		{
			m_bCheckDown = value;
		}
	}

	private bool				m_bReserveFuryTime			= false;
	public bool bReserveFuryTime
	{
		get 
		{
			return m_bReserveFuryTime;
		}
		set 
		{
			m_bReserveFuryTime = value;
		}
	}


	private float				fJumpStartTick				= 0f;
	private float				fJumpEndTick				= 0f;
	/// <summary>
	/// False while the player rises or falls toward vCenter.y; once that height is crossed it
	/// becomes true and the vertical motion switches to a sine bob.
	/// </summary>
	private bool				bDashFloat					= false;
	public bool					bFlyFloat					= false;
	
	/// <summary>
	/// Per-swing tallies: CheckAttackDist clears and fills them, and CheckMultiHit reads them to
	/// choose the kill bonus tier.
	/// </summary>
	private int					m_nOneAttackKillCount		= 0;
	private bool				m_bOneAttackGoodKill		= false;
	private bool				m_bOneAttackPerfectKill		= false;
	/// <summary>
	/// Offsets added to the player's world position when spawning foot and landing smoke sprites.
	/// </summary>
	private readonly Vector3	m_vFootSmokePos				= new Vector3(75f, -55f, -15f);
	private readonly Vector3	m_vLandingSmokePos			= new Vector3(50f, -60f, -15f);
	
	private float				m_fValidAttackStartTime		= 0f;
	public float				fValidAttackTime			= 0.33f;
	#endregion
	
	private MoveBlockLogic		m_curBlock					= null;
	/// <summary>
	/// Filled by MonsterManager.CheckMonsters through ref in CheckDistance. CheckAttackDist then
	/// reuses this list instead of querying again, so a swing hits the monsters found by the most
	/// recent distance check.
	/// </summary>
	private List<MonsterLogic>	m_listCheckMonser 			= new List<MonsterLogic>();
	private float							m_fFootSmokeCurrentTick				= 0f;
	/// <summary>
	/// Minimum seconds between foot-smoke puffs while running on ground; at 60 fps that is about
	/// one puff per 20 frames.
	/// </summary>
	private readonly float						m_fFootSmokeDelay				= 0.33f;
	
	// attack speed
	private float							m_fAttackCooldown 					= 0f;
	/// <summary>
	/// Seconds since the last attack. UpdateAttackCoolDown raises it and clamps it to
	/// GlobalValue.AttackDelay; OnAttack resets it to 0.
	/// </summary>
	public float attackCoolDownTime
	{
		get
		{
			return m_fAttackCooldown;
		}
		set
		{
			m_fAttackCooldown = value;
		}
	}

	/// <summary>
	/// Cooldown progress from 0 to 1. For example, with AttackDelay 0.5 and 0.25 s elapsed it
	/// returns 0.5. It returns 0 when either value is zero, which avoids dividing by a zero delay.
	/// </summary>
	public float attackCoolDownRate
	{
		get
		{
			if (m_fAttackCooldown == 0f || GlobalValue.AttackDelay == 0f)
			{
				return 0f;
			}
			else
			{
				return m_fAttackCooldown / GlobalValue.AttackDelay;
			}
		}
	}

	private bool							m_bAttackable 						= true;
	public bool attackable
	{
		get 
		{
			return m_bAttackable;
		}
	}

	/// pound attack check
	private float							fPoundAttackCheckTick				= 0f;
	private int								nPoundAttackCount					= 0;
	private bool							bPoundAttack						= false;

	#region Property
	
	/// 플레이어 방향벡터
	public Vector3 moveDirection
	{
		get
		{
			return vMoveDirection;
		}
		set
		{
			vMoveDirection = value;
		}
	}

	/// CharacterController 프로퍼티
	public CharacterController controller
	{
		get
		{
			if( charController ){ return charController; }
			return charController;
		}
	}

	/// 플레이어 캐릭터의 땅 유무
	public bool		grounded
	{
		get
		{
			return bGrounded;
		}
	}
	#endregion	
	
	#region MonoBehaviour_function


	void Awake()
	{
	}

	/// <summary>
	/// The GameManager singleton is fetched here rather than in Awake. Every later method
	/// dereferences it without a check, so it must exist when this runs.
	/// </summary>
	void Start() 
	{
		gameManager		= GameManager.GetInstance;
		if (!gameManager) 
		{
		}

		charController	= GetComponent<CharacterController>();

		// Hides the player shield at spawn; SetShield also hides the marble shield.
		SetShield(false);

		swordEffect = GetComponentInChildren<SwordEffect>();
	
		SetDash(false);
		SetTrailEffect(false);
		
		// Default hover target for the dash float, at the same x offset (-200) the movement code
		// keeps relative to the camera.
		vCenter = new Vector3((-200f), GlobalValue.DashHeight, 0);
	}

	/// <summary>
	/// EnterFury only moves the player, skipping fall checks and the jump reset. ExitFury moves the
	/// player and checks falls. Any other state except Pause also updates newbie mode and the
	/// attack cooldown, then runs the contact check (or dash collision while dashing), and then the
	/// fall check. Pause does nothing but the jump reset at the end.
	/// </summary>
	void Update()
	{
		if (gameManager.ePlayerState == PlayerState.EnterFury)
		{
			UpdatePos();
			return;
		}

		if (gameManager.ePlayerState == PlayerState.ExitFury)
		{
			UpdatePos();
			CheckDown();
		}
		else if (gameManager.ePlayerState != PlayerState.Pause)
		{
			UpdateNewbieMode();
			UpdateAttackCoolDown();
			UpdatePos();

			if (gameManager.ePlayerState != PlayerState.Dash &&
			    gameManager.ePlayerState != PlayerState.StartDash &&
			    gameManager.ePlayerState != PlayerState.LastDash)
			{
				CheckDistance();
			}
			else
			{
				CheckDashCollision();
			}

			// A true result means the player is dead, waiting, paused or dashing, or the game just
			// ended, so the frame stops before the jump counter is touched.
			if (CheckDown())
			{
				return;
			}
		}

		// isGrounded reflects the last CharacterController.Move, so the double-jump count is
		// restored only after a real landing.
		if (charController.isGrounded && nJumpCount > 0)
		{
			nJumpCount = 0;
		}
	}

	/// <summary>
	/// Turns newbie mode off for good once the run distance, divided by 50, passes the allowed
	/// maximum. For example, with fNewbieMaxDistance 100, a fNewbieCurDistance of 5050 gives 101
	/// and ends it. The check is skipped in the tutorial and during any dash.
	/// </summary>
	private void UpdateNewbieMode()
	{
		if (!gameManager.bNewbieMode || gameManager.bTutorial)
		{
			return;
		}

		if (gameManager.ePlayerState == PlayerState.Dash || gameManager.ePlayerState == PlayerState.LastDash || gameManager.ePlayerState == PlayerState.StartDash)
		{
			return;
		}

		if (gameManager.fNewbieMaxDistance < gameManager.fNewbieCurDistance / 50f)
		{
			gameManager.bNewbieMode = false;
		}
	}

	/// <summary>
	/// Runs only while an attack is pending. The timer grows by frame time and is clamped to
	/// AttackDelay when it arrives, so attackCoolDownRate tops out at exactly 1. For example, with
	/// AttackDelay 0.5 at 60 fps this takes about 30 frames.
	/// </summary>
	private void UpdateAttackCoolDown()
	{
		if (!m_bAttackable)
		{
			m_fAttackCooldown += Time.deltaTime;
			if (m_fAttackCooldown >= GlobalValue.AttackDelay)
			{
				m_bAttackable		= true;
				m_fAttackCooldown	= GlobalValue.AttackDelay;
			}
		}
	}

	/// 낙사 확인
	public bool CheckDown()
	{
		// Returns true when the caller should stop processing this frame. Below y -1000 in Fury or
		// ExitFury, the fury ends and the player is placed back 200 units behind the camera.
		// Otherwise the good combo is reset, and the wing, change-character and last-dash items
		// are tried in that order. The first that succeeds returns false; if none does, the game
		// ends and the latch is set.
		if (m_bCheckDown)
		{
			return false;
		}

		if (gameManager.ePlayerState == PlayerState.Die || gameManager.ePlayerState == PlayerState.Pause || gameManager.ePlayerState == PlayerState.Wait ||
		    gameManager.ePlayerState == PlayerState.Dash || gameManager.ePlayerState == PlayerState.LastDash || gameManager.ePlayerState == PlayerState.StartDash)
		{
			return true;
		}

		if (transform.localPosition.y < -1000f)
		{
			if (gameManager.ePlayerState == PlayerState.Fury || gameManager.ePlayerState == PlayerState.ExitFury)
			{
				gameManager.OnEndFury();

				Vector3 vPos = transform.position;
				vPos.z = -2f;
				// Puts the player back at the same camera offset the movement code enforces, so
				// play resumes on screen after falling out of fury.
				vPos.x = moveCamera.transform.position.x - 200f;
				transform.position = vPos;
				return false;
			}

			gameManager.ResetGoodCombo();

			if (CheckWingShopItem())
			{
				return false;
			}

			if (CheckChangeCharacter())
			{
				return false;
			}

			if (CheckLastDashShopItem())
			{
				return false;
			}

			SoundManager.GetInstance.PlayBG(false);
			// StopCoroutine with a string only stops coroutines started with the same string name.
			StopCoroutine("StartIncreaseRange");
			EndGame();
			m_bCheckDown = true;
			return true;
		}

		return false;
	}

	#region only called when for fever time
	/// 파이어 바디 스킬시 사용
	public void StartWing()
	{
		// Plays the fury animation as the wing rescue begins.
		PlayAnimation(XAnimationType.Fury);
	}
	
	/// require - goTreasureHook target
	public void HookWing()
	{
		// Tweens the player over 0.5 s to 50 units ahead and 180 units above the camera's height.
		iTween.MoveTo(gameObject, iTween.Hash("x", transform.position.x + 50f, "y", moveCamera.transform.position.y + 180f, "time", 0.5f));
	}
	
	public void DropWing()
	{
		SetTrailEffect(true);
		
		PlayAnimation(XAnimationType.Run);
		
		// Clears every monster within 800 units so the player does not land on one.
		MonsterManager.GetInstance.KillMonster(transform.position, 800.0f);
	}

	public void EndDropWing()
	{
		SetTrailEffect(false);
	}

	#endregion

	#region only called when for last dash time
	/// 파이어 바디 스킬시 사용
	public void StartLastDash()
	{
		SoundManager.GetInstance.PlayBG(false);
		SoundManager.GetInstance.PlaySound(SoundType.HaoDeath);
		
		PlayAnimation(XAnimationType.Death);
	}
	
	public void WakeUpLastDash()
	{
		SoundManager.GetInstance.PlaySound(SoundType.Dash);
		
		PlayAnimation(XAnimationType.Fury);
	}
	#endregion

	private void RequestDie()
	{
		// Ignored when already dead or waiting. Outside Fury the state switches to Die at once. In
		// Fury the state is left alone, so ReqDie takes its fury branch and turns the hit into a
		// fury exit instead of a death.
		if (gameManager.ePlayerState == PlayerState.Die)
			return;
		if (gameManager.ePlayerState == PlayerState.Wait)
			return;

		if (gameManager.ePlayerState != PlayerState.Fury)
		{
			SoundManager.GetInstance.PlayBG(false);
			
			gameManager.ePlayerState = PlayerState.Die;
		}
	
		StartCoroutine("ReqDie");
		StopCoroutine("StartIncreaseRange");
	}
	
	/// 파이어 모드에서 낙사 방지, 죽음 2가지 경우와 함께 애니매이션
	private IEnumerator ReqDie()
	{
		// Fury branch: plays the death animation and launches the player upward at 1000 into
		// ExitFury, then yields once; this happens only when an animation state exists. Other
		// states: hides the range circle, plays the death effect, waits 2 seconds and ends the
		// game.
		SoundManager.GetInstance.PlaySound(SoundType.HaoDeath);
		
		gameManager.UpdateDistanceText();
		gameManager.UpdateScoreText();
		
		if (gameManager.ePlayerState == PlayerState.Fury)
		{
			if (playerAnimState)
			{
				PlayAnimation(XAnimationType.Death);

				gameManager.ePlayerState = PlayerState.ExitFury;
				// ExitFury moves with Translate under 0.75× gravity and no collision, so the
				// player arcs up and falls through the level until CheckDown sees y below -1000
				// and ends the fury.
				vMoveDirection.y = 1000;
			}

			yield return true;
		}
		else
		{
			if (attackRangeCircle)
				attackRangeCircle.gameObject.SetActive(false);

			if (playerAnimState)
			{
				PlayAnimation(XAnimationType.Death);
			}
			
			EffectManager.GetInstance.CreateEffect(EffectList.Die, transform.localPosition);
			
			yield return new WaitForSeconds(2f);
			
			EndGame();
			
			yield return true;
		}
	}
	#endregion
	/// <summary>
	/// Guests are logged out and sent back to scene 0. Otherwise, when a game frame exists, the
	/// first end after a Reset (bContinue true, outside agritainment mode) opens the retry prompt
	/// and clears the flag; any later end destroys game items, pauses as Die and shows the result
	/// screen. Helper shadows are hidden in every case.
	/// </summary>
	public void EndGame()
	{
		if (GlobalValue.bGuest)
		{
			gameManager.StopAllCoroutines();
			GameManager.GetInstance.ePlayerState = PlayerState.Die;
			GameManager.GetInstance.SetPause(PlayerState.Pause);
			NativeManager.Logout();
			Application.LoadLevel(0);
		}
		else
		{
			if(gameFrame)
			{
				if (!playerAnimState.IsPlay(XAnimationType.Death))
				{
					playerAnimState.IsPlay(XAnimationType.Death);
				}
				
				if (bContinue && !gameManager.bAgritainment)
				{
					gameFrame.OnRetry();
					bContinue = false;
				}
				else
				{
					gameManager.DestroyAllGameItem();
					GameManager.GetInstance.ePlayerState = PlayerState.Die;
					GameManager.GetInstance.SetPause(PlayerState.Pause);
					gameFrame.OnGameResult();
				}
				
				gameManager.StopAllCoroutines();	
				goFuryEffect.SetActive(false);
			}
		}

		// Looks the shadows object up by name on each call; if it is missing, the helper shadows
		// are simply left as they are.
		var shadows = GameObject.Find("Shadows");
		if (shadows)
		{
			if (shadows.GetComponent<Shadows>().HelperShadow1)
			{
				shadows.GetComponent<Shadows>().HelperShadow1.gameObject.SetActive(false);
			}
			if (shadows.GetComponent<Shadows>().HelperShadow2)
			{
				shadows.GetComponent<Shadows>().HelperShadow2.gameObject.SetActive(false);
			}
		}
	}

	public void EndTutorial()
	{
		// Like EndGame's result path, but it opens the tutorial result screen and does not destroy
		// game items.
		if(gameFrame)
		{
			GameManager.GetInstance.ePlayerState = PlayerState.Die;
			GameManager.GetInstance.SetPause(PlayerState.Pause);
			gameFrame.OnTutorialResult();
			
			gameManager.StopAllCoroutines();	
			goFuryEffect.SetActive(false);
		}
	}

	public void Reset()
	{
		// InitPlayer runs first; bContinue is then armed so the next EndGame offers a retry.
		InitPlayer();
		
		bContinue			= true;

		if (!GlobalValue.IsGameNet && attackRangeCircle)
		{
			attackRangeCircle.gameObject.SetActive(false);
		}
	}

	/// Player를 초기화한다. 파이어 모드,  흡착 등 애니매이션 초기화 필요
	public void InitPlayer() 
	{
		// Destroys every character and weapon visual, including the relay and previous ones, then
		// returns the player to the start position in the Run animation. It clears jump,
		// whirlwind, vertical-speed and death state, restores the attack range globals to their
		// defaults, makes the attack ready with a full cooldown and turns the fury effect off. The
		// state fields are reset here; the animation state references are not reassigned.
		if (playerAnimState)
		{
			Destroy(playerAnimState.gameObject);
		}

		if (weaponAnimState)
		{
			Destroy(weaponAnimState.gameObject);
		}

		if (goRelayPlayer)
		{
			Destroy(goRelayPlayer);
		}

		if (goRelayWeapon)
		{
			Destroy(goRelayWeapon);
		}

		if (goPrevPlayer)
		{
			Destroy(goPrevPlayer);
		}

		if (goPrevWeapon)
		{
			Destroy(goPrevWeapon);
		}

		if (gameManager.bTutorial)
		{
			transform.position = new Vector3((-200), 42, -2f);
		}
		else
		{
			transform.position = new Vector3((-505), 150, -2f);
		}

		transform.position = new Vector3((-200), 150, -2f);
		
		PlayAnimation(XAnimationType.Run);
		
		nJumpCount		= 0;
		
		bWhirlWind		= false;
		
		if (spritePlayer)
		{
			spritePlayer.color = Color.white;
		}
		
		vMoveDirection.y = 0f;
		
		// Cancels a pending delayed EndGame from ReqDie, so a reset during the death wait does not
		// end the new run.
		StopCoroutine("ReqDie");
		
		if (!attackRangeCircle.gameObject.activeSelf)
		{
			attackRangeCircle.gameObject.SetActive(true);
		}

		// The range globals go back to the base radius with both bonus flags cleared before the
		// circle is rescaled, so a range item from the last run does not carry over.
		GlobalValue.AttackRange = GlobalValue.DefaultAttackRange;
		GlobalValue.bAttackAddRangeHit = false;
		GlobalValue.bAttackAddRangeItem = false;

		if (rangeCircle.gameObject.activeSelf)
		{
			UpdateAttackRange();
		}

		if (!GlobalValue.IsGameNet && attackRangeCircle)
		{
			attackRangeCircle.gameObject.SetActive(false);
		}

		m_bCheckDown						= false;
		m_bAttackable 						= true;
		// Cooldown is set to the full delay rather than 0, so attackCoolDownRate reads 1 and the
		// next attack is allowed at once.
		m_fAttackCooldown 					= GlobalValue.AttackDelay;

		goFuryEffect.SetActive(false);
		m_bReserveFuryTime			= false;
	}
	
	/// Player 키 입력에 따른 이동
	private void UpdatePos()
	{
		// Dash and fly float toward vCenter. EnterFury and ExitFury arc under reduced gravity with
		// Translate, ignoring collisions. Die falls with collisions. Normal play falls with
		// collisions, handles landing, and kills or rescues the player when they lag too far
		// behind the camera. In every branch that moves horizontally, x is held at camera.x - 200.
		if (gameManager.ePlayerState == PlayerState.Wait)
		{
			return;
		}
		
		// 캐릭터 컨트롤 할 수 있을 경우에만
		if (charController && charController.enabled == true)
		{
			// 대쉬 타임일 경우
			if (gameManager.ePlayerState == PlayerState.Dash || gameManager.ePlayerState == PlayerState.LastDash || gameManager.ePlayerState == PlayerState.StartDash || gameManager.bFlyMode)
			{
				/// 첫 땅에 떨어져 있을 때 도는 각도에 따라 
				///velocity.y 값을 변
				if (!bDashFloat)
				{
					// fSign and fSign2 are the distances to the hover height before and after this
					// frame's move. A product of zero or less means the player reached or crossed
					// it. For example, with vCenter.y 300 and y going from 100 to 310, the signs
					// are 200 and -10, so y is snapped to 300 and the bob begins.
					float fSign = vCenter.y - transform.localPosition.y;
					transform.Translate(vMoveDirection * Time.deltaTime);

					/// 전에 땅에서 본과 위치를 뺀 값과 부호가 다를 때
					/// 캐릭터를 동심원의 위치에 두고, 갈릴레오 게임 클래스에서 
					/// 타원 방정식을 
					float fSign2 = vCenter.y - transform.localPosition.y;
					if (fSign * fSign2 <= 0)
					{
						vMoveDirection.y = 0f;
						transform.position = new Vector3 ( transform.position.x, vCenter.y, transform.position.z);
						
						bDashFloat = true;
					}
				}
				/// 그  이  후  은  동 심 원  x , y  움 직 임
				else
				{
					// Vertical velocity follows sin(t*11)*100, a period of about 0.57 s. The
					// resulting displacement swings about 100/11, roughly 9 units, around the
					// hover height.
					vMoveDirection.y = Mathf.Sin(Time.realtimeSinceStartup * 11f) * 100f;
					transform.Translate(vMoveDirection * Time.deltaTime);

				}
				
				// 큰 경우
				if (transform.position.x > moveCamera.transform.position.x - 200f)
				{
					vMoveDirection.x = gameManager.GetMoveSpeed;
					transform.position = new Vector3(moveCamera.transform.position.x - 200f,
					                                 transform.position.y,
					                                 transform.position.z);
				}
				else if (transform.position.x < moveCamera.transform.position.x - 200f &&
				         (vMoveDirection.x < gameManager.GetMoveSpeed + 100f))
				{
					vMoveDirection.x += gameManager.GetMoveSpeed + 100f * Time.deltaTime;
				}
			}
			else if (gameManager.ePlayerState == PlayerState.EnterFury)
			{
				// Upward launch under half gravity; when the vertical velocity turns negative at
				// the apex, the state becomes Fury and running resumes at the current move speed.
				vMoveDirection.y -= GlobalValue.Gravity * 0.5f * Time.deltaTime;
				if (vMoveDirection.y < 0f)
				{
					gameManager.ePlayerState = PlayerState.Fury;
					
					vMoveDirection.x = GameManager.GetInstance.GetMoveSpeed;
					
					PlayAnimation(XAnimationType.Run);
				}
				
				transform.Translate(vMoveDirection * Time.deltaTime);
			}
			else if (gameManager.ePlayerState == PlayerState.ExitFury)
			{
				// Falls under 0.75× gravity with Translate, passing through level geometry; the
				// horizontal camera clamp below still applies.
				vMoveDirection.y -= GlobalValue.Gravity * 0.75f * Time.deltaTime;
				
				transform.Translate( vMoveDirection * Time.deltaTime );
				
				if (transform.position.x > moveCamera.transform.position.x - 200f)
				{
					vMoveDirection.x = gameManager.GetMoveSpeed;
					
					transform.position = new Vector3(moveCamera.transform.position.x - 200f,
					                                 transform.position.y,
					                                 transform.position.z);
				}
				else if (transform.position.x < moveCamera.transform.position.x - 200f &&
				         (vMoveDirection.x < gameManager.GetMoveSpeed + 100f))
				{
					vMoveDirection.x += 100f * Time.deltaTime;
				}
			}
			else if (gameManager.ePlayerState == PlayerState.Die)
			{
				// Horizontal motion stops; the body falls under full gravity with collisions. A
				// footstep sound plays on the frame it lands.
				vMoveDirection.x = 0f;
				vMoveDirection.y -= GlobalValue.Gravity * Time.deltaTime;
				
				bool prevGrounded = charController.isGrounded;
				CollisionFlags flag = charController.Move(vMoveDirection * Time.deltaTime);

				if (!prevGrounded && charController.isGrounded)
				{
					SoundManager.GetInstance.PlaySound(SoundType.FootStep);
				}

				// Vertical speed resets only when the flags equal Below exactly; a contact that is
				// also Sides or Above keeps accumulating fall speed.
				if (flag == CollisionFlags.Below)
				{
					vMoveDirection.y = 0f;
				}
			}
			else if (gameManager.ePlayerState != PlayerState.Pause)
			{
				/// 첫 땅에 떨어져 있을 때 도는 각도에 따라 velocity.y 값을 변경
				if(gameManager.bFlyMode)
				{
					if (!bFlyFloat)
					{
						float fSign = vCenter.y - transform.localPosition.y;
						transform.Translate(vMoveDirection * Time.deltaTime);
						
						/// 전에 땅에서 본과 위치를 뺀 값과 부호가 다를 때
						/// 캐릭터를 동심원의 위치에 두고, 갈릴레오 게임 클래스에서 
						/// 타원 방정식을 
						float fSign2 = vCenter.y - transform.localPosition.y;
						if (fSign * fSign2 <= 0)
						{
							vMoveDirection.y = 0f;
							transform.position = new Vector3 ( transform.position.x,
							                                  vCenter.y,
							                                  transform.position.z);
							bFlyFloat = true;
						}
					}
					/// 그  이  후  은  정  상  적  인  동 심 원  x , y  움 직 임
					else
					{
						vMoveDirection.y = Mathf.Sin(Time.realtimeSinceStartup * 11f) * 100f;
						transform.Translate(vMoveDirection * Time.deltaTime);
					}
					
					// 큰 경우
					if (transform.position.x > moveCamera.transform.position.x - 200f)
					{
						vMoveDirection.x = gameManager.GetMoveSpeed;
						transform.position = new Vector3(moveCamera.transform.position.x - 200f,
						                                 transform.position.y,
						                                 transform.position.z);
					}
					else if (transform.position.x < moveCamera.transform.position.x - 200f &&
					         (vMoveDirection.x < gameManager.GetMoveSpeed + 100f))
					{
						vMoveDirection.x += 100f * Time.deltaTime;
					}
				}
				else
				{
					// If neither x nor y changed by more than float.Epsilon since the last frame,
					// the controller is treated as stuck and lifted 3 units.
					if ((Mathf.Abs(transform.position.x - vPrevPos.x)) < float.Epsilon)
					{
						if ((Mathf.Abs(transform.position.y - vPrevPos.y)) < float.Epsilon)
						{
							transform.Translate(0f, 3f, 0f);
						}
					}
					
					vPrevPos = transform.position;
					
					// More than 400 units behind the camera (200 beyond the pinned position)
					// counts as knocked off screen, except during the direct-start scene. Fury
					// turns into an upward ExitFury arc; otherwise the change-character and
					// last-dash items may rescue the player, and if neither does the player dies.
					if (transform.position.x < moveCamera.transform.position.x - 400f && !gameManager.bDirectScene)
					{
						if (gameManager.ePlayerState == PlayerState.Fury)
						{
							if (playerAnimState)
							{
								PlayAnimation(XAnimationType.Death);
								
								gameManager.ePlayerState = PlayerState.ExitFury;
								vMoveDirection.y = 1000;
							}
							return;
						}
						else
						{
							// 상점 
							if (CheckChangeCharacter())
								return;

							// 라스트대쉬 상점
							if (CheckLastDashShopItem())
							{
								return;
							}

							RequestDie();
							SoundManager.GetInstance.PlaySound(SoundType.HaoDeath);
						}
					}
					else
					{
						// Gliding swaps in GlobalValue.GlideGravity for normal gravity, so the
						// fall is slower while the glide lasts.
						if (gameManager.bGlide)
						{
							vMoveDirection.y -= GlobalValue.GlideGravity * Time.deltaTime;
						}
						else
						{
							vMoveDirection.y -= GlobalValue.Gravity * Time.deltaTime;
						}

						// prevGrounded is read before Move, so the airborne-to-grounded edge can
						// be detected. On landing, smoke spawns unless low quality is set, the
						// glide ends and the foot-smoke timer restarts.
						bool prevGrounded = charController.isGrounded;
						vPrevPos = transform.position;
						CollisionFlags flag = charController.Move(vMoveDirection * Time.deltaTime);
						
						if (!prevGrounded && charController.isGrounded)
						{
							if (!UserInfoManager.GetInstance.settingInfo.bLowQuality)
							{
								EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.LandingSmoke,
								                                             transform.position + m_vLandingSmokePos , 0);
							}

							gameManager.OffGlide();
							gameManager.bUsingGlide = false;

							m_fFootSmokeCurrentTick = 0f;
						}
						
						// While standing on ground, a foot-smoke puff spawns once per
						// m_fFootSmokeDelay of accumulated ground time, skipped in low-quality
						// mode.
						if (flag == CollisionFlags.Below)
						{
							vMoveDirection.y = 0f;
							
							if (!UserInfoManager.GetInstance.settingInfo.bLowQuality)
							{
								m_fFootSmokeCurrentTick += Time.deltaTime;
								if (m_fFootSmokeDelay < m_fFootSmokeCurrentTick)
								{
									m_fFootSmokeCurrentTick = 0f;
									if (playerAnimState)
									{
										EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.FootSmoke,
										                                             transform.position + m_vFootSmokePos , 0);
									}
								}
							}
							
						}
						else if (m_curBlock)
						{
							m_curBlock.player = null;
							m_curBlock = null;
						}
					}

					if (transform.position.x > moveCamera.transform.position.x - 200f)
					{
						vMoveDirection.x = gameManager.GetMoveSpeed;
						
						transform.position = new Vector3(moveCamera.transform.position.x - 200f,
						                                 transform.position.y,
						                                 transform.position.z);
					}
					else if (transform.position.x < moveCamera.transform.position.x - 200f &&
					         (vMoveDirection.x < gameManager.GetMoveSpeed + 100f))
					{
						vMoveDirection.x += 100f * Time.deltaTime;
					}
				}
			}
		}
	}

	public void Jump()
	{
		// The jump cap comes from gameManager.nJumpMaxCount, which ChangeCharSwitchChar sets to at
		// least 2. The first jump uses JumpSpeed1; the second uses JumpSpeed2. A third or later
		// jump, only reachable when the cap is above 2, uses JumpSpeed3 with the second-jump
		// animation and sound.
		if (nJumpCount >= gameManager.nJumpMaxCount)
			return;

		nJumpCount++;

		if (nJumpCount == 1)
		{
			vMoveDirection.y = GlobalValue.JumpSpeed1;
			if (playerAnimState)
			{
				PlayAnimation(XAnimationType.Jump1);
			}
			SoundManager.GetInstance.PlaySound(SoundType.Jump);
		}
		else if (nJumpCount == 2)
		{
			vMoveDirection.y = GlobalValue.JumpSpeed2;
			if (playerAnimState)
			{
				PlayAnimation(XAnimationType.Jump2);
			}
			SoundManager.GetInstance.PlaySound(SoundType.Jump2);
		}
		else
		{
			vMoveDirection.y = GlobalValue.JumpSpeed3;
			if (playerAnimState)
			{
				PlayAnimation(XAnimationType.Jump2);
			}
			SoundManager.GetInstance.PlaySound(SoundType.Jump2);
		}
		
		bGrounded = false;
	}

	/// 점프 버튼 콜백
	public void OnJump()
	{
		// Jumps are accepted only in Play or Fury, and never while the direct-start scene is
		// running.
		if (gameManager.ePlayerState == PlayerState.Play || gameManager.ePlayerState == PlayerState.Fury)
		{
			if (!gameManager.bDirectScene)
			{
				Jump();
			}
		}
	}
	
	/// 앞으로 공격 버튼 역할 콜백
	public void OnAttack()
	{
		// An attack needs Play or Fury, a finished cooldown and no direct-start scene. It restarts
		// the cooldown from 0, resolves hits at once through CheckAttackDist, and cancels an
		// active glide.
		if (gameManager.ePlayerState == PlayerState.Play || gameManager.ePlayerState == PlayerState.Fury)
		{
			if (m_bAttackable && !gameManager.bDirectScene)
			{
				PlayAnimation(XAnimationType.Attack1);
				    
				m_bAttackable 						= false;
				m_fAttackCooldown 					= 0f;
				
				CheckAttackDist();

				// 글라이드 걸어놓았을 경우 해제 시킴
				if (gameManager.bGlide)
				{
					gameManager.OffGlide();
				}
			}
		}
	}

	public void OnSkill(bool i_bPlaySound)
	{
		// Plays the skill animation and the screen skill effects; the sound can be suppressed by
		// the caller.
		PlayAnimation(XAnimationType.Skill);

		EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.BodySkillEffect, Vector3.zero, 0);
		EffectManager.GetInstance.CreateSkillEffects();
		if (i_bPlaySound)
		{
			SoundManager.GetInstance.PlaySound(SoundType.HaoSkill);
		}
	}

	private void CheckEnemy()
	{
	}

	private void OnCollisionEnter(Collision collision)
	{
	}

	void OnTriggerEnter(Collider other)
	{
	}

	/// <summary>
	/// Used every dash frame in place of CheckDistance, with a fixed 600-unit reach. An unopened
	/// treasure in reach is opened. Each live monster in reach is killed and grants the
	/// perfect-kill bonus score. Only attackable monsters also add their own score, kill count,
	/// combo and a perfect bonus, and add fury points when not already in Fury or LastDash.
	/// </summary>
	private void CheckDashCollision()
	{
		// 트레져에 부딪혔는지 확인
		Treasure treasure = TreasureManager.GetInstance.CheckTreasure(transform.position, 600f);
		if (treasure && !treasure.bOpened)
		{
			Vector3 targetVector = treasure.transform.position - transform.position;
			targetVector.z = 0f;
			targetVector.Normalize();
			
			// Vector3.Angle is unsigned (0 to 180), so the sign is flipped for targets above the
			// player. For example, a target up and to the right along (1,1) gives 45, which
			// becomes -45 for the flash rotation.
			float swordEffectZ = Vector3.Angle(Vector3.right, targetVector);
			if (targetVector.y > 0f)
			{
				swordEffectZ *= -1f;
			}

			if (float.IsNaN(swordEffectZ))
			{
				swordEffectZ = 0f;
			}

			EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.Hit, treasure.transform.position, 0);
			
			EffectManager.GetInstance.CreateAttackFlashEffect(treasure.transform.position,
			                                                  swordEffectZ, 3f, 0.4f, false, null);
			
			
			treasure.OpenTreasure();

			SoundManager.GetInstance.PlaySound(SoundType.TreasureBox);
			
			PlayAnimation(XAnimationType.Attack1);
		}

		// 몬스터에 부딪혔는지 확인
		List<MonsterLogic> listMonster = MonsterManager.GetInstance.CheckMonsterList(transform.position, 600f);
		foreach (var item in listMonster)
		{
			if (!item || item.eMonsterState == MonsterState.Die)
			{
				continue;
			}

			// 각도 확인
			Vector3 targetVector = item.transform.position - transform.position;
			targetVector.z = 0f;
			targetVector.Normalize();
			
			float swordEffectZ = Vector3.Angle(Vector3.right, targetVector);
			if (targetVector.y > 0f)
			{
				swordEffectZ *= -1f;
			}

			EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.Hit, item.transform.position, 0);

			EffectManager.GetInstance.CreateAttackFlashEffect(item.transform.position,
			                                                  swordEffectZ, 3f, 0.4f, false, null);

			SoundManager.GetInstance.PlaySoundWeapon(CharacterManager.GetInstance.selectWeaponIndex, false);

			// This perfect-kill bonus is added for every monster hit while dashing, attackable or
			// not.
			int nTemp = GlobalValue.PerfectKillBonusScore;
			gameManager.SetDeltaScore(nTemp, false, false);
			
			Vector3 vTemp = new Vector3(moveCamera.transform.position.x, moveCamera.GetCurCamHeight(), -15f);
			EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.PerfectKill, vTemp , 0);

			if (item.Attackable)
			{
				// 실제 킬
				gameManager.SetDeltaScore(item.score, true, true);

				// Fury points accrue only outside Fury and LastDash; reaching
				// GlobalValue.FuryScore triggers fury at once.
				if (gameManager.ePlayerState != PlayerState.Fury && gameManager.ePlayerState != PlayerState.LastDash)
				{
					gameManager.SetDeltaFuryScore(10f);

					if (gameManager.fFuryScore >= GlobalValue.FuryScore)
					{
						gameManager.OnFury();
					}
				}
				
				gameManager.nKillCount++;
				gameManager.IncreaseGoodCombo(1);
				gameManager.GetBonus(BonusType.Perfect, true);
			}
			
			item.Die();
			
			PlayAnimation(XAnimationType.Attack1);
		}
	}
	
	/// 파이어모드에서 지형지물, 장애물들과 충돌 검사
	private void CheckDistance()
	{
		// 비행기 모드
		if (gameManager.bFlyMode) 
			return;
		
		if (gameManager.ePlayerState == PlayerState.ExitFury || gameManager.ePlayerState == PlayerState.EnterFury || gameManager.ePlayerState == PlayerState.Die || gameManager.ePlayerState == PlayerState.Wait)
		{
			return;
		}

		// 자동공격 모드
		if (gameManager.bAutoAttack)
		{
			CheckAutoAttackDist();
		}

		float fTreasureBoxRange = GlobalValue.PlayerBox;

		// 대쉬중에는 트레져 범위 600 으로 지정
		if (gameManager.ePlayerState == PlayerState.Dash || gameManager.ePlayerState == PlayerState.LastDash || gameManager.ePlayerState == PlayerState.StartDash)
		{
			fTreasureBoxRange = 600f;
		}

		// 상자 체크
		Treasure treasure = TreasureManager.GetInstance.CheckTreasure(transform.position, fTreasureBoxRange);
		if (treasure)
		{
			if ((GameManager.GetInstance.ePlayerState == PlayerState.Dash ||
			     GameManager.GetInstance.ePlayerState == PlayerState.LastDash || 
			     GameManager.GetInstance.ePlayerState == PlayerState.StartDash ) &&
			    !treasure.bOpened)
			{
				
				Vector3 targetVector = treasure.transform.position - transform.position;
				targetVector.z = 0f;
				targetVector.Normalize();
				
				float swordEffectZ = Vector3.Angle(Vector3.right, targetVector);

				if (targetVector.y > 0f)
				{
					swordEffectZ *= -1f;
				}

				if (float.IsNaN(swordEffectZ))
				{
					swordEffectZ = 0f;
				}

				EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.Hit, treasure.transform.position, 0);

				EffectManager.GetInstance.CreateAttackFlashEffect(treasure.transform.position,
				                                                  swordEffectZ, 3f, 0.4f, false, null);
				
				
				treasure.OpenTreasure();
				
				SoundManager.GetInstance.PlaySound(SoundType.TreasureBox);
			}
		}

		// 몬스터 체크
		MonsterLogic monLogic =  MonsterManager.GetInstance.CheckMonsters(transform.position, fTreasureBoxRange, gameManager.GetAttackRange, ref m_listCheckMonser);
		// An empty list turns the circle white. A list that holds no live attackable monster
		// leaves the previous colour unchanged.
		if (m_listCheckMonser.Count == 0)
		{
			attackRangeCircle.SetSpriteColor(new Color(1f, 1f, 1f));
		}
		else
		{
			foreach (var item in m_listCheckMonser)
			{
				if (item && item.Attackable && item.eMonsterState != MonsterState.Die)
				{
					attackRangeCircle.SetSpriteColor(new Color(0f, 1f, 0f));
					break;
				}
			}
		}

		if (monLogic)
		{
			if (monLogic.eMonsterState == MonsterState.Die)
				return;
			
			// An active shield, while not hidden, absorbs one contact. In Fury it turns into an
			// upward fury exit at 800. Outside any dash it kills the monster, spends the shield
			// and ends the check.
			if (!gameManager.bHide && gameManager.bShield)
			{
				if (gameManager.ePlayerState == PlayerState.Fury)
				{
					if (playerAnimState)
					{
						PlayAnimation(XAnimationType.Death);
						gameManager.ePlayerState = PlayerState.ExitFury;
						vMoveDirection.y = 800;
					}
					return;
				}

				if (GameManager.GetInstance.ePlayerState != PlayerState.Dash &&
				    GameManager.GetInstance.ePlayerState != PlayerState.LastDash &&
				    GameManager.GetInstance.ePlayerState != PlayerState.StartDash )
				{
					EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.Hit, monLogic.transform.position , 0);
					monLogic.Die();
					
					gameManager.OffShield();
					return;
				}
			}

			// 대쉬중에는 몬스터와 부딪혀도 아무 상관없이 파괴
			if (GameManager.GetInstance.ePlayerState == PlayerState.Dash ||
			    GameManager.GetInstance.ePlayerState == PlayerState.LastDash ||
			    GameManager.GetInstance.ePlayerState == PlayerState.StartDash )
			{
				// 각도 확인
				Vector3 targetVector = monLogic.transform.position - transform.position;
				targetVector.z = 0f;
				targetVector.Normalize();
				
				float swordEffectZ = Vector3.Angle(Vector3.right, targetVector);
				if (targetVector.y > 0f)
				{
					swordEffectZ *= -1f;
				}

				EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.Hit, monLogic.transform.position , 0);

				EffectManager.GetInstance.CreateAttackFlashEffect(monLogic.transform.position,
				                                                  swordEffectZ, 3f, 0.4f, false, null);
				monLogic.Die();
				gameManager.SetDeltaScore(monLogic.score, false, true);
				
				if (GameManager.GetInstance.ePlayerState != PlayerState.LastDash)
				{
					if (monLogic.Attackable)
					{
						gameManager.SetDeltaFuryScore(10f);
						
						if (gameManager.fFuryScore >= GlobalValue.FuryScore)
						{
							gameManager.OnFury();
						}
					}
				}
				
				gameManager.nKillCount++;

				SoundManager.GetInstance.PlaySoundWeapon(CharacterManager.GetInstance.selectWeaponIndex, false);
				gameManager.IncreaseGoodCombo(1);						
				
			}
			else if (gameManager.bHide || TutorialManager.GetInstance.inputLock)
			{
				return;
			}
			else
			{
				// In Fury a contact never costs a heart; it ends the fury with an upward launch
				// into ExitFury.
				if (gameManager.ePlayerState == PlayerState.Fury)
				{
					if (playerAnimState)
					{
						PlayAnimation(XAnimationType.Death);
						gameManager.ePlayerState = PlayerState.ExitFury;
						vMoveDirection.y = 1000f;
					}
				}
				else
				{
					// The heart count is read and written only through GlobalUtil's secure-integer
					// helpers. One heart is removed, the combo resets, the monster dies, and
					// OnHide grants GlobalValue.BonusHideTime of invulnerability so the player is
					// not hit again at once.
					if (GlobalUtil.GetSecureInteger(gameManager.szHeartCount) > 0)
					{
						int nHeartCount = GlobalUtil.GetSecureInteger(gameManager.szHeartCount);
						
						nHeartCount--;
						
						GlobalUtil.SetSecureInteger( out gameManager.szHeartCount, nHeartCount);

						gameManager.ResetGoodCombo();
						SoundManager.GetInstance.PlaySound(SoundType.HitByEnemy);
						EffectManager.GetInstance.CreateHeartBreakEffect();
						EffectManager.GetInstance.CreateFontTextEffect(this.gameObject, new Vector3(0, 33, -3), "-1");
						EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.ScreenBlood, Vector3.zero, 0);
						EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.Hit, monLogic.transform.position , 0);
						monLogic.Die();
						

						GameManager.GetInstance.OnHide(GlobalValue.BonusHideTime);

						gameManager.heartPanel.UpdateHeartCount();

						if (GlobalValue.IsLog)
						{
							Debug.Log("남은 하트 수 : " + GlobalUtil.GetSecureInteger(gameManager.szHeartCount));
						}
						PlayAnimation(XAnimationType.BeHit);	
					}
					else
					{
						// 상점 
						if (CheckChangeCharacter())
							return;

						
						// 라스트대쉬 상점
						if( CheckLastDashShopItem())
						{
							return;
						}
						
						EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.Hit, monLogic.transform.position , 0);
						monLogic.Die();
						RequestDie();
					}
				}
			}
		}
	}

	/// <summary>
	/// Resolves one swing; it does nothing during a dash. An unopened treasure within attack range
	/// is opened. Every live attackable monster in the list from the last CheckDistance is killed
	/// and counted. CheckMultiHit then awards the bonus tier, and a slash effect is drawn at the
	/// average angle.
	/// </summary>
	public void CheckAttackDist()
	{
		if (gameManager.ePlayerState == PlayerState.Dash ||
		    gameManager.ePlayerState == PlayerState.LastDash ||
		    gameManager.ePlayerState == PlayerState.StartDash)
		{
			return;
		}

		m_nOneAttackKillCount 		= 0;
		m_bOneAttackGoodKill 		= false;
		m_bOneAttackPerfectKill		= false;
		SoundManager.GetInstance.PlaySoundWeapon(CharacterManager.GetInstance.selectWeaponIndex, true);

		float fSwordEffectZ = 0f;

		// 상자 체크
		Vector3 vTarget;
		Treasure treasure = TreasureManager.GetInstance.CheckTreasure(transform.position, gameManager.GetAttackRange);
		if (treasure && !treasure.bOpened)
		{
			vTarget = treasure.transform.position - transform.position;
			vTarget.z = 0f;
			
			float angle = Vector3.Angle(Vector3.right, vTarget.normalized);
			if (vTarget.y > 0f)
			{
				angle *= -1f;
			}

			fSwordEffectZ += angle;

			if (float.IsNaN(angle))
			{
				angle = 0f;
			}
			
			EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.Hit, treasure.transform.position, 0);

			EffectManager.GetInstance.CreateSlashEffect(angle);
			EffectManager.GetInstance.CreateAttackFlashEffect(treasure.transform.position,
				                                                  angle, 3f, 0.4f, false, null);
			treasure.OpenTreasure();
			
			SoundManager.GetInstance.PlaySound(SoundType.TreasureBox);
		}

		// 몬스터 체크
		if (m_listCheckMonser == null)
		{
			if (!treasure)
			{
				EffectManager.GetInstance.CreateSlashEffect(0);
			}
			else
			{
				EffectManager.GetInstance.CreateSlashEffect(fSwordEffectZ);
			}
			return;
		}

		bool bFirstEffect = true;
		bool bExecuteAction = false;
		int nScore = 0;
		Vector3 vPos = Vector3.zero;
		for (int i = 0; i < m_listCheckMonser.Count; i++)
		{
			MonsterLogic item = m_listCheckMonser[i];
			
			if (!item || !item.Attackable || item.eMonsterState == MonsterState.Die)
			{
				continue;
			}

			if (!bExecuteAction)
			{
				bExecuteAction = true;
			}
			
			vTarget = item.transform.position - transform.position;
			
			// Squared distances avoid a square root. For example, with attack range 150 and
			// PerfectKillRate 0.5, a monster 70 away gives 4900 ≤ 5625, a perfect kill. Anything
			// past the perfect radius but within range × GoodKillRate is a good kill. z is still
			// part of the distance here, because it is zeroed only afterwards.
			if (vTarget.sqrMagnitude <= Mathf.Pow(gameManager.GetAttackRange * GlobalValue.PerfectKillRate, 2f))
			{
				m_bOneAttackPerfectKill = true;
			}
			else if (vTarget.sqrMagnitude <= Mathf.Pow(gameManager.GetAttackRange * GlobalValue.GoodKillRate, 2f))
			{
				m_bOneAttackGoodKill = true;
			}
			
			vTarget.z = 0f;
			
			float angle = Vector3.Angle(Vector3.right, vTarget.normalized);
			if (vTarget.y > 0f)
			{
				angle *= -1f;
			}

			// Angles from the treasure and all hit monsters are summed, and the sum is later
			// divided by the list's full Count, skipped entries included. For example, hits at -30
			// and 10 in a two-entry list give a slash at -10.
			fSwordEffectZ += angle;

			EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.Hit, item.transform.position, 0);

			// Only the first monster hit gets the flash effect, so a multi-kill draws one flash.
			if (bFirstEffect)
			{
				EffectManager.GetInstance.CreateAttackFlashEffect(item.transform.position,
				                                                  angle, 3f, 0.4f, false, null);
				bFirstEffect = false;
			}

			SoundManager.GetInstance.PlaySoundWeapon(CharacterManager.GetInstance.selectWeaponIndex, false);

			// 실제 킬
			item.Die();

			// Per-monster score is granted only when GlobalValue.bActiveMonScore is on; otherwise
			// only CheckMultiHit's bonus scores.
			if (GlobalValue.bActiveMonScore)
			{
				gameManager.SetDeltaScore(item.score, true, true);
			}
			nScore += item.score;
			
			m_nOneAttackKillCount++;

			if (gameManager.ePlayerState != PlayerState.Fury &&
			    gameManager.ePlayerState != PlayerState.LastDash &&
			    gameManager.ePlayerState != PlayerState.StartDash)
			{
				gameManager.SetDeltaFuryScore(10f);
				
				if (gameManager.fFuryScore >= GlobalValue.FuryScore)
				{
					gameManager.OnFury();
				}
			}

			vPos += item.transform.position;

			gameManager.nKillCount++;
		}
		
		// The bonus tier is evaluated only when at least one valid monster was hit.
		if (bExecuteAction && CheckMultiHit() && m_nOneAttackKillCount != 0)
		{
			vPos /= m_nOneAttackKillCount;
		}

		float fAngle = 0f;
		if (fSwordEffectZ != 0f && m_listCheckMonser.Count != 0)
		{
			fAngle = fSwordEffectZ/m_listCheckMonser.Count;
		}

		EffectManager.GetInstance.CreateSlashEffect(fAngle);
	}

	void CheckAutoAttackDist()
	{
		// Calls OnAttack once per valid monster in range; OnAttack's cooldown gate lets at most
		// the first call in a cooldown window actually swing.
		List<MonsterLogic> lstMon = MonsterManager.GetInstance.CheckMonsterList(transform.localPosition, gameManager.GetAttackRange);
		
		if (lstMon == null)
		{
			return;
		}
		
		foreach (var item in lstMon)
		{
			if (!item || !item.Attackable || item.eMonsterState == MonsterState.Die)
			{
				continue;
			}
			OnAttack();
		}
	}

	public void SetFly(bool bFly)
	{
		// Enabling resets the float so the player first travels to the hover height that SetFlyPos
		// computes. Disabling marks the float as done.
		if (bFly)
		{
			gameManager.bFlyMode = true;
			bFlyFloat = false;
			
			StartWing();
			SetFlyPos();
		}
		else
		{
			bFlyFloat = true;
			gameManager.bFlyMode = false;
		}
	}

	/// 파이어모드,  게임 오버 표현
	public void SetFury(bool bFury)
	{
		// Turning fury off resumes running at the current move speed. Turning it on clears
		// monsters within 800 units and launches the player at 1.6 × JumpSpeed1; UpdatePos's
		// EnterFury branch then waits for the apex before switching to Fury.
		if (!bFury)
		{
			PlayAnimation(XAnimationType.Run);
			vMoveDirection.x = GameManager.GetInstance.GetMoveSpeed;
		}
		else
		{
			MonsterManager.GetInstance.KillMonster(transform.localPosition, 800.0f);
			
			PlayAnimation(XAnimationType.Fury);
			vMoveDirection.y = GlobalValue.JumpSpeed1*1.6f;
		}
	}

	public void SetDash(bool bDash)
	{
		// Trail and fury effect follow the dash flag. The range circle is hidden during a dash,
		// and is hidden in all cases when IsGameNet is false.
		SetTrailEffect(bDash);
		
		if (goFuryEffect)
		{
			goFuryEffect.SetActive(bDash);
		}
		
		if (attackRangeCircle)
		{
			attackRangeCircle.gameObject.SetActive(!bDash);


			if (!GlobalValue.IsGameNet)
			{
				attackRangeCircle.gameObject.SetActive(false);
			}
		}

		// 대쉬에서 풀려날 경우

		if (!bDash)
		{
			// On leaving a dash, monsters within 800 units are cleared so the player does not land
			// in one; the Run animation is skipped if the game is paused.
			MonsterManager.GetInstance.KillMonster(transform.position, 800.0f);
			
			bDashFloat = false;
			
			if (gameManager.ePlayerState != PlayerState.Pause)
			{
				PlayAnimation(XAnimationType.Run);
			}
		}
		// 대쉬 상태
		else
		{
			bDashFloat = false;
			
			PlayAnimation(XAnimationType.Fury);
			SetFlyPos();
			
			// The player leaves any moving block, so the block stops carrying a dashing player.
			if (m_curBlock)
			{
				m_curBlock.player = null;
				m_curBlock = null;
			}
		}
	}
	
	/// 대쉬 on/off 함수들
	public void SetFlyPos()
	{
		// The hover target sits 200 units behind the camera at DashHeight above the current camera
		// height. The vertical speed is sized to close the gap in 0.33 s; for example, a 330-unit
		// gap gives 1000 units per second. UpdatePos then snaps the player to the target height
		// once it is crossed.
		vCenter = new Vector3(moveCamera.transform.position.x - 200f, GlobalValue.DashHeight + moveCamera.GetCurCamHeight() , 0);
		
		vMoveDirection.x 		= gameManager.GetMoveSpeed;
		
		/// 캐릭터가 동심원의 y 좌표와 멀수록 vMoveDirection.y가 크게 변화
		vMoveDirection.y 		= (vCenter.y - transform.position.y) * 1f / (0.33f);
		
		
		vMoveDirection.z 		= 0;
		
		bDashFloat 				= false;		
	}
	
	
	/// <summary>
	/// Picks one bonus tier by priority: three or more kills, then two kills, then a perfect-range
	/// kill, then a good-range kill. Triple and double add one combo and a quiet perfect bonus per
	/// kill, then their own announced bonus. A good kill resets the combo; no qualifying hit clears
	/// the tallies and resets the combo. The tier's bonus score (0 for none) is then added. Returns
	/// true only for triple, double or perfect.
	/// </summary>
	private bool CheckMultiHit()
	{
		bool bExecuteAction = false;
		Vector3 vTemp = new Vector3(moveCamera.transform.position.x, moveCamera.GetCurCamHeight(), -15f);
		int nBonusScore = 0;

		if (m_nOneAttackKillCount >= 3 )// skill Triple Kill
		{
			EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.TripleKill, vTemp , 0);
			for (int i = 0; i < 3; i++)
			{
				gameManager.IncreaseGoodCombo(1);
				gameManager.GetBonus(BonusType.Perfect, false);
			}
			gameManager.GetBonus(BonusType.Triple, true);
			nBonusScore = GlobalValue.TripleKillBonusScore;
			bExecuteAction = true;
		}
		else if (m_nOneAttackKillCount >= 2 )// skill Double Kill
		{
			EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.DoubleKill, vTemp , 0);
			for (int i = 0; i < 2; i++)
			{
				gameManager.IncreaseGoodCombo(1);
				gameManager.GetBonus(BonusType.Perfect, false);
			}
			gameManager.GetBonus(BonusType.Double, true);
			nBonusScore = GlobalValue.DoubleKillBonusScore;
			bExecuteAction = true;
		}
		else if (m_bOneAttackPerfectKill )
		{
			EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.PerfectKill, vTemp , 0);
			gameManager.IncreaseGoodCombo(1);
			gameManager.GetBonus(BonusType.Perfect, true);
			nBonusScore = GlobalValue.PerfectKillBonusScore;
			bExecuteAction = true;
		}
		else if (m_bOneAttackGoodKill )
		{
			EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.GoodKill, vTemp , 0);
			SoundManager.GetInstance.PlaySound(SoundType.GoodHit);
			gameManager.ResetGoodCombo();
			nBonusScore = GlobalValue.GoodKillBonusScore;
		}
		else
		{
			m_bOneAttackGoodKill 		= false;
			m_bOneAttackPerfectKill 	= false;
			m_nOneAttackKillCount 		= 0;
			gameManager.ResetGoodCombo();
		}

		gameManager.SetDeltaScore(nBonusScore, false, false);

		return bExecuteAction;
	}

	public void OnAttackEnd()
	{
		m_fValidAttackStartTime 				= 0f;
	}

	public bool CheckChangeCharacter()
	{
		 // Applies only when UserInfo[0] has a relay class, outside agritainment, when the item is
		 // owned, UseShopItem reports false and the player is not in ExitFury. Outside Fury it
		 // starts the character change, records the item through SetUseShopItem and returns true.
		 // In Fury it requests death and returns false, so callers go on to their next fallback.
		 if (UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].IsRelayClass == 0)
		 {
		 	return false;
		 }

		// agritainment 모드에서는 캐릭터 체인지 아이템 무시
		if (gameManager.bAgritainment)
		{
			return false;
		}

		#region consumable item : ChangeCharacter
		if (gameManager.HaveShopItem(ShopItem.ConsumableItem.CHANGECHAR) &&
		    (!gameManager.UseShopItem(ShopItem.ConsumableItem.CHANGECHAR)) &&
		    gameManager.ePlayerState != PlayerState.ExitFury
		    )
		{
			if (gameManager.ePlayerState != PlayerState.Fury)
			{
				gameManager.OnChangeCharacter();
				gameManager.SetUseShopItem(ShopItem.ConsumableItem.CHANGECHAR, true);
				if (GlobalValue.IsLog)
				{
					Debug.Log("소모성 아이템 : 체인지캐릭터 소모함");
				}
				return true;
			}
			else
			{
				RequestDie();
				return false;
			}
		}
		#endregion

		return false;
	}

	public bool CheckLastDashShopItem()
	{
		#region consumable item : lastdash
		// Same gating and Fury handling as CheckChangeCharacter, without the relay-class and
		// agritainment checks; it starts the last dash instead.
		if (gameManager.HaveShopItem(ShopItem.ConsumableItem.LASTDASH) &&
		    (!gameManager.UseShopItem(ShopItem.ConsumableItem.LASTDASH)) &&
		    gameManager.ePlayerState != PlayerState.ExitFury
		    )
		{
			if (GlobalValue.IsLog)
			{
				Debug.Log(gameManager.ePlayerState);
			}
			if (gameManager.ePlayerState != PlayerState.Fury)
			{
				gameManager.OnLastDash();
				gameManager.SetUseShopItem(ShopItem.ConsumableItem.LASTDASH, true);
				if (GlobalValue.IsLog)
				{
					Debug.Log("소모성 아이템 : 라스트대쉬 소모함");
				}
				return true;
			}
			else
			{
				RequestDie();
				return false;
			}
		}
		#endregion
		
		return false;
	}

	public bool CheckStartDashShopItem()
	{
		#region consumable item : startdash
		// Starts a dash lasting GlobalValue.FuryDashTime when the item is owned and UseShopItem
		// reports false, then records it through SetUseShopItem.
		if (gameManager.HaveShopItem(ShopItem.ConsumableItem.STARTDASH) &&
		    (!gameManager.UseShopItem(ShopItem.ConsumableItem.STARTDASH)))
		{
			gameManager.OnStartDash(GlobalValue.FuryDashTime);
			gameManager.SetUseShopItem(ShopItem.ConsumableItem.STARTDASH, true);
			if (GlobalValue.IsLog)
			{
				Debug.Log("소모성 아이템 : 스타트대쉬 소모함");
			}
			return true;			
		}
		#endregion
		
		return false;
	}

	public bool CheckShieldShopItem()
	{
		#region consumable : shield
		// When the shield item is owned and UseShopItem reports false, the shield turns on and
		// true is returned.
		if (gameManager.HaveShopItem(ShopItem.ConsumableItem.SHIELD) &&
		    (!gameManager.UseShopItem(ShopItem.ConsumableItem.SHIELD)))
		{
			gameManager.OnShield();
			return true;
		}
		#endregion
		
		return false;
	}

	public bool CheckWingShopItem()
	{
		#region consumable : wing
		// The fall rescue: CheckDown tries this first when the player drops below y -1000.
		if (gameManager.HaveShopItem(ShopItem.ConsumableItem.WING) &&
		    (!gameManager.UseShopItem(ShopItem.ConsumableItem.WING)))
		{
			gameManager.OnWing();
			gameManager.SetUseShopItem(ShopItem.ConsumableItem.WING, true);
			if (GlobalValue.IsLog)
			{
				Debug.Log("소모성 아이템 : 낙사방지 소모함");
			}
			return true;
		}
		#endregion
		
		return false;
	}
	
	public bool CheckDoublePetExpShopItem()
	{
		#region consumable : doublepetexp
		if (gameManager.HaveShopItem(ShopItem.ConsumableItem.DOUBLEPETEXP) &&
		    (!gameManager.UseShopItem(ShopItem.ConsumableItem.DOUBLEPETEXP)))
		{
			gameManager.OnDoublePetExp();
			gameManager.SetUseShopItem(ShopItem.ConsumableItem.DOUBLEPETEXP, true);
			if (GlobalValue.IsLog)
			{
				Debug.Log("소모성 아이템 : 펫더블경험치 소모함");
			}
			return true;
		}
		#endregion
		
		return false;
	}
	#region use item

	public void SetShield(bool bActive, bool bPlayAnim = true)
	{
		// Only the left shield is played, stopped and toggled. The marble shield is hidden on
		// every call. Turning the shield off spawns a burst effect unless bPlayAnim is false.
		if (playerShieldLeft)
		{
			if (bActive)
			{		
				playerShieldLeft.Play(ShiledMode.PlayerShield);
			}
			else
			{
				playerShieldLeft.Stop();
			}

			playerShieldLeft.gameObject.SetActive(bActive);

			if (!bActive && bPlayAnim)
			{
				EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.ProtectiveBurstEffect, transform.position, 0f);
			}
		}

		if (playerMarbleShield)
		{
			playerMarbleShield.gameObject.SetActive(false);
		}
	}
	
	public void SetIncreaseRange(bool bIncrease)
	{
		// Enabling flashes the range circle; disabling clears the range-item flag. Either way the
		// circle is rescaled from the current range globals.
		if (!rangeCircle)
		{
			return;
		}
		if (bIncrease)
		{
			rangeCircle.GetComponent<AttackRangeCircle>().OnAlphaFlash(GlobalValue.ItemFlashAlphaCount);
		}
		else
		{
			GlobalValue.bAttackAddRangeItem = false;
		}

		UpdateAttackRange();
	}
	
	public void SetLast(bool bLast)
	{
		// The effect and range-circle visibility mirror SetDash.
		if (goFuryEffect)
		{
			goFuryEffect.SetActive(bLast);
		}
		
		if (attackRangeCircle)
		{
			attackRangeCircle.gameObject.SetActive(!bLast);
		}
		
		// 라스트대쉬 상태에서 풀려날 경우
		if (!bLast)
		{
			// StartCoroutine runs ReqDie up to its first yield before Die is assigned, so it sees
			// the current state; unless that state is Fury, ReqDie takes the death branch and ends
			// the game 2 seconds later.
			StartCoroutine("ReqDie");
			
			gameManager.ePlayerState = PlayerState.Die;
			
			bDashFloat				= false;
		}
		// 라스트대쉬 상태
		else
		{
			bDashFloat				= false;
			
			PlayAnimation(XAnimationType.Fury);
			SetFlyPos();
		}
	}
	
	public void SetItemHide(bool bHide)
	{
		float fAlpha = 0f;
		
		// Hidden shows the player and weapon at half alpha, with a trail and an alpha flash;
		// unhidden restores full alpha.
		fAlpha = bHide ? 0.5f : 1f;
		
		SetTrailEffect(bHide);
		
		if (bHide)
		{
			if(playerAnimState)
			{
				playerAnimState.OnAlphaFlash(GlobalValue.ItemFlashAlphaCount);
			}
			if(weaponAnimState)
			{
				weaponAnimState.OnAlphaFlash(GlobalValue.ItemFlashAlphaCount);
			}
		}

		if (playerAnimState)
			playerAnimState.GetComponent<exSprite>().color = new Color(1f, 1f, 1f, fAlpha);
		if (weaponAnimState)
			weaponAnimState.GetComponent<exSprite>().color = new Color(1f, 1f, 1f, fAlpha);
	}

	public void SetBonusHide(bool bHide)
	{
		float fAlpha = 0f;
		
		fAlpha = bHide ? 0.5f : 1f;

		// Same alpha change as SetItemHide, without the trail or flash.
		if(playerAnimState)
			playerAnimState.GetComponent<exSprite>().color = new Color(1f, 1f, 1f, fAlpha);
		if(weaponAnimState)
			weaponAnimState.GetComponent<exSprite>().color = new Color(1f, 1f, 1f, fAlpha);
	}
	
	public void SetTrailEffect(bool bActive)
	{
		// Low-quality settings always switch the trail off, whatever is requested.
		bool active = bActive;
		
		if (UserInfoManager.GetInstance.settingInfo.bLowQuality)
		{
			active = false;
		}
		
		TrailRenderer trail = GetComponent<TrailRenderer>();
		if (trail)
		{
			trail.enabled = active;
		}
	}
	#endregion

	private void OnControllerColliderHit(ControllerColliderHit hit)
	{
		// The fury transition arcs ignore collisions here. Pets are skipped so small overlaps with
		// them do not push the player.
		if (gameManager.ePlayerState == PlayerState.EnterFury || gameManager.ePlayerState == PlayerState.ExitFury)
		{
			return;
		}

		// 펫과 미세하게 부딪혀서 끼이는거 방지.
		if (hit.gameObject.GetComponent<MovePet>())
		{
			return;
		}

		// Handles a surface between 0 and 90 degrees from up whose normal points backward (x < 0),
		// that is, one rising ahead of the player. If the slope is at most 45 degrees (|x| ≤ |y|),
		// the player steps forward one frame's run distance and up 3. Steeper, the player is
		// pushed back 3 units. For example, a normal of (-0.6, 0.8) is about 37 degrees, so it is
		// a step-up.
		float fComAngles = Vector3.Angle(Vector3.up, hit.normal);
		if (fComAngles > 0f && (fComAngles < 90f ))
		{
			if (hit.normal.x < 0f)
			{
				if (Mathf.Abs(hit.normal.x ) <= Mathf.Abs(hit.normal.y ) )
				{
					charController.Move( new Vector3(moveDirection.x * Time.deltaTime * 1f, 3f, 0f) );
					return;
				}
				else
				{
					charController.Move( new Vector3(-3, 0f, 0f)  );
					return;
				}
			}
		}
		
		Transform parent = hit.gameObject.transform.parent;
		if (!parent)
		{
			return;
		}

		// A moving block whose vertical motion is none or down becomes the carrier; the block
		// receives this player and the reference is kept so it can be released later.
		MoveBlockLogic logic = parent.gameObject.GetComponent<MoveBlockLogic>();
		if (logic && logic != m_curBlock)
		{
			if (logic.moveDirectionY == MoveBlock.MoveDirection.NONE ||
			    logic.moveDirectionY == MoveBlock.MoveDirection.DOWN)
			{
				logic.player = this;
				m_curBlock = logic;
			}
		}
	}
	
	/// 공격의 지연 시간을 설정한다.
	public void SetAttackSpeed()
	{
		if(playerAnimState)
		{
			playerAnimState.SetAttackSpeed(GlobalValue.AttackSpeed);
		}
		if(weaponAnimState)
		{
			weaponAnimState.SetAttackSpeed(GlobalValue.AttackSpeed);
		}
	}
	
	/// attackType 순환 열거형을 통해서 Attack 3가지 경우를 설정해 줌
	public void PlayAnimation(XAnimationType animationType)
	{
		// Both the player and weapon animation states are required. During a character change,
		// ChangeCharFirstCharDeath nulls them, so every animation call is ignored until
		// ChangeCharSwitchChar assigns the relay states. Leaving Attack1 for any other clip ends
		// the attack window through OnAttackEnd.
		if(playerAnimState == null)
			return;
		
		if(weaponAnimState == null)
			return;
		
		if (playerAnimState.IsPlay(XAnimationType.Attack1) && animationType != XAnimationType.Attack1)
		{
			OnAttackEnd();
		}


		
		if (playerAnimState)
		{
			playerAnimState.Play(animationType);
		}
		if (weaponAnimState)
		{
			weaponAnimState.Play(animationType);
		}
	}

	public void OnChangeCharacter()
	{
		StartCoroutine("StartChangeCharacter");
	}

	private IEnumerator StartChangeCharacter()
	{
		// Timeline: pause and detach the first character, wait 1.1 s, switch to the relay
		// character, and resume Play with invulnerability and a safe area. Next comes either a
		// start dash or three jump animations 0.3 s apart. After 1.4 s more, the old visuals are
		// destroyed and running resumes; 0.5 s later the trail stops. Without a fury start this
		// totals 3.9 s.
		gameManager.ePlayerState = PlayerState.Pause;

		ChangeCharFirstCharDeath();

		SetTrailEffect(true);

		yield return new WaitForSeconds(1.1f);
		ChangeCharSwitchChar();

		SoundManager.GetInstance.PlaySound(SoundType.ChangeCharacter);
		gameManager.OnHide(GlobalValue.BonusHideTime);
		gameManager.ePlayerState = PlayerState.Play;
		BlockGroupManager.GetInstance.StartSafeArea();

		if (gameManager.bFuryStart)
		{
			gameManager.OnStartDash(GlobalValue.StartDashTime);
		}
		else
		{
			for (int i = 0; i < 3; i++)
			{
				PlayAnimation(XAnimationType.Jump2);
				yield return new WaitForSeconds(0.3f);
			}
		}

		yield return new WaitForSeconds(1.4f);

		if (goPrevPlayer)
		{
			Destroy(goPrevPlayer);
		}

		if (goPrevWeapon)
		{
			Destroy(goPrevWeapon);
		}

		
		PlayAnimation(XAnimationType.Run);

		yield return new WaitForSeconds(0.5f);

		SetTrailEffect(false);
		yield return true;
	}

	public void ChangeCharFirstCharDeath()
	{
		PlayAnimation(XAnimationType.Death);
		SoundManager.GetInstance.PlaySound(SoundType.HaoDeath);
		
		// The detached visuals keep the world position where the player was, so the death
		// animation plays there while the player is moved. The references are cleared only when
		// the object had a parent.
		if (playerAnimState.gameObject.transform.parent)
		{
			goPrevPlayer = playerAnimState.gameObject;
			playerAnimState.gameObject.transform.parent = null;
			playerAnimState = null;
		}
		
		if (weaponAnimState.gameObject.transform.parent)
		{
			goPrevWeapon = weaponAnimState.gameObject;
			weaponAnimState.gameObject.transform.parent = null;
			weaponAnimState = null;
		}

		if (attackRangeCircle)
		{
			attackRangeCircle.gameObject.SetActive(false);
		}

		Vector3 v = transform.position;
		Vector3 moveDir = moveDirection;
		// Restarts the player 600 units up and 150 behind the camera with no vertical speed and
		// the jump count cleared, ready to drop into play.
		v.y = 600;
		v.x = moveCamera.transform.position.x - 150;
		transform.position = v;
		moveDir.y = 0f;
		moveDirection = moveDir;
		nJumpCount = 0;
	}

	public void ChangeCharSwitchChar()
	{
		// Activates the relay visuals, then copies the relay character's stats from UserInfo[0]
		// into GameManager and GlobalValue, with fallbacks for bad data. Jump count is at least 2;
		// attack delay is converted from milliseconds; gender 1 means the man flag; attack radius,
		// perfect rate and glide time have defaults. The attack speed and range circle are then
		// refreshed to match.
		if (GlobalValue.IsLog)
		{
			Debug.Log("AttackRange : 공격반경" + GlobalValue.AttackRange);
			Debug.Log("AttackDelay : 공격딜" + GlobalValue.AttackDelay);
		}
		gameManager.bGlidable = true;
		gameManager.bGlide = false;
		gameManager.fMaxGlideTime = 3f;
		if (goRelayPlayer)
		{
			goRelayPlayer.SetActive(true);
			playerAnimState = goRelayPlayer.GetComponent<PlayerAnimState>();
		}
		if (goRelayWeapon)
		{
			goRelayWeapon.SetActive(true);
			weaponAnimState = goRelayWeapon.GetComponent<WeaponAnimState>();
		}

		UserInfo userInfo = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0];
		int nJumpCount = userInfo.RelayClassJump;
		if (nJumpCount < 2)
		{
			nJumpCount = 2;
		}
		gameManager.nJumpMaxCount = nJumpCount;

		float fAttackSpeed = userInfo.RelayAttackSpeed;
		float fAttackRadius = userInfo.RelayAttackRadius;
		
		
		float fAttackDelay = userInfo.RelayAttackDelay;
		if (float.IsNaN(fAttackDelay) || fAttackDelay < 0f)
		{
			fAttackDelay = 0f;
		}
		// Delay is stored in milliseconds; for example, 500 becomes 0.5 s. Negative or NaN values
		// become 0, and the cooldown starts full so the new character can attack at once.
		GlobalValue.AttackDelay = fAttackDelay == 0f ? 0f : fAttackDelay/1000f;
		m_fAttackCooldown = GlobalValue.AttackDelay;

		int nCharGender = userInfo.RelayClassGender;
		if (float.IsNaN(nCharGender) || nCharGender <= 0)
		{
			nCharGender = 1;
		}
		if (nCharGender == 1)
		{
			gameManager.bCurCharMan = true;
		}
		else
		{
			gameManager.bCurCharMan = false;
		}
		
		// A missing or non-positive radius falls back to 150, which also becomes the default that
		// InitPlayer later restores.
		if (float.IsNaN(fAttackRadius))
		{
			fAttackRadius = 150f;
		}
		else if(fAttackRadius <= 0f)
		{
			fAttackRadius = 150f;
		}
		
		GlobalValue.DefaultAttackRange = fAttackRadius;
		
		GlobalValue.AttackRange = fAttackRadius;

		if (GlobalValue.IsLog)
		{
			Debug.Log("AttackRange : 공격반경" + GlobalValue.AttackRange);
			Debug.Log("AttackDelay : 공격딜" + GlobalValue.AttackDelay);
		}

		playerAnimState.SetAttackSpeed(GlobalValue.AttackSpeed);
		weaponAnimState.SetAttackSpeed(GlobalValue.AttackSpeed);

		CharacterManager.GetInstance.ChangeCharacter();
			
		attackRangeCircle.gameObject.SetActive(true);
		UpdateAttackRange();
		
		float fPerfectRate = userInfo.RelayWeaponPerfectRate;
		// A zero or NaN perfect rate falls back to 0.5, meaning perfect kills need a distance
		// within half the attack range.
		if (fPerfectRate == 0 || float.IsNaN(fPerfectRate))
		{
			fPerfectRate = 0.5f;
			Debug.Log("SecondCharacter WeaponePerfectRate Data Error - Inject Default Value 0.5");
		}
		GlobalValue.PerfectKillRate = fPerfectRate;
		
		Debug.Log("Second Character PerfectRate = " + GlobalValue.PerfectKillRate);
		
		float fGlideTime = userInfo.RelayClassGlide;
		// A glide time of 0 disables gliding; otherwise it becomes the maximum glide time with a
		// fresh timer.
		if (fGlideTime == 0f)
		{
			gameManager.bGlidable = false;
		}
		else
		{
			gameManager.bGlidable = true;
		}
		gameManager.bGlide = false;
		gameManager.fMaxGlideTime = userInfo.RelayClassGlide;
		gameManager.fCurrentGlideTime = 0f;

		int nFurySTart = userInfo.RelayClassFuryStart;
		gameManager.bFuryStart = (nFurySTart != 0) ? true : false;
	}

	public void UpdateAttackRange()
	{
		// Rescales the circle from the range globals whether or not it is visible. A hidden circle
		// is shown just for UpdateRange and hidden again, so its visibility is left unchanged.
		if (rangeCircle.gameObject.activeSelf)
		{
			if (rangeCircle.gameObject.GetComponent<AttackRangeCircle>())
			{
				rangeCircle.gameObject.GetComponent<AttackRangeCircle>().UpdateRange();
			}
		}
		else
		{
			rangeCircle.gameObject.SetActive(true);
			if (rangeCircle.gameObject.GetComponent<AttackRangeCircle>())
			{
				rangeCircle.gameObject.GetComponent<AttackRangeCircle>().UpdateRange();
			}
			rangeCircle.gameObject.SetActive(false);
		}
	}

	public void DirectReadyScene()
	{
		// Parks the player off screen to the left before the opening run-in.
		transform.position = new Vector3(-900, 0, -2f);

	}

	public void DirectStartScene()
	{
		// The named coroutine is stopped before being restarted, so at most one run-in sequence
		// runs at a time.
		StopCoroutine("StartDirectStartScene");
		StartCoroutine("StartDirectStartScene");
	}

	private IEnumerator StartDirectStartScene()
	{
		// The range circle is shown at zero scale, unless a start dash is active;
		// UpdateAttackRange later in this sequence rescales it.
		if (attackRangeCircle)
		{
			if (gameManager.ePlayerState != PlayerState.StartDash)
			{
				attackRangeCircle.gameObject.SetActive(true);
				if (rangeCircle)
				{
					rangeCircle.transform.localScale = new Vector3(0f, 0f, 1f);
				}
			}
		}
		
		gameManager.bDirectScene = true;
		gameManager.bInputLock = true;
		
		SetTrailEffect(true);
		// Run-in speed is three times the move speed, with a floor of 450; for example, a move
		// speed of 300 gives 1350. The upward launch uses JumpSpeed1.
		vMoveDirection.x = Mathf.Max(gameManager.GetMoveSpeed, 450f) * 3f;
		vMoveDirection.y = GlobalValue.JumpSpeed1* 1f;

		int nStartJumpCount = 0;
		XAnimationType eCurXAnimType = XAnimationType.Jump2;

		// With a start-dash item, this branch has no wait, so the scene and input locks below are
		// released in the same frame. Without one, three Jump2 animations play 0.3 s apart before
		// running resumes.
		if (gameManager.HaveShopItem(ShopItem.ConsumableItem.STARTDASH))
		{
			PlayAnimation(XAnimationType.Fury);
			nStartJumpCount = (int) (GlobalValue.StartDashTime/0.3f) + 2;
			eCurXAnimType = XAnimationType.Fury;
		}
		else
		{
			nStartJumpCount = 3;
			eCurXAnimType = XAnimationType.Jump2;

			for (int i = 0; i < nStartJumpCount; i++)
			{
				PlayAnimation(eCurXAnimType);
				yield return new WaitForSeconds(0.3f);
			}
			PlayAnimation(XAnimationType.Run);
		}
		
		// The double pet-exp item is recorded as used here only when a pet is selected, it is not
		// a super pet, and its level is below 3.
		if (gameManager.HaveShopItem(ShopItem.ConsumableItem.DOUBLEPETEXP) 
		    && CharacterManager.GetInstance.selectPetIndex != "0"
		    && UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].IsSuperPet == 0 
		    && UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PetLevel < 3
		    )
		{
			gameManager.SetUseShopItem(ShopItem.ConsumableItem.DOUBLEPETEXP, true);
		}

		gameManager.bDirectScene = false;
		gameManager.bInputLock = false;

		UpdateAttackRange();

		// The trail stays on for 0.6 s after control returns, then the normal run animation
		// resumes.
		yield return new WaitForSeconds(0.6f);
		SetTrailEffect(false);
		PlayAnimation(XAnimationType.Run);
		yield return true;
	}
}
