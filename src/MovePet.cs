/*
 * Drives a companion that follows the player each frame and, on timers, fires bullets, throws orbs
 * and items, and turns on a shared magnet flag. Update does nothing while the game state is Pause,
 * Wait or Die. Otherwise it refreshes the super-pet glow, moves the pet and runs each timer. A
 * flying pet eases toward petTargetPos. A ground pet steers a CharacterController relative to the
 * player, jumps at platform edges, and switches to a catch-up mode without a collider when it
 * falls far behind. SetData loads rates, cycles and movement type from the first UserInfo entry.
 * InitPet must run before any movement because it caches the controller, the player and the
 * manager.
 */
using UnityEngine;

public class MovePet : MonoBehaviour {
	
	/// <summary>
	/// Scales applied by CheckPetType: 1 on every axis for normal pets and 1.2 on every axis for
	/// super pets.
	/// </summary>
	public static readonly Vector3 vNormalPetScale = new Vector3(1,1,1);
	public static readonly Vector3 vSuperPetScale = new Vector3(1.2f,1.2f,1.2f);
	public static readonly int nMinOrbScore = 10;
	public static readonly int nMaxOrbScore = 201;
	// 스피드
	private readonly float m_fAccel = 20.0f;	// 달리는 스피드
	// 타겟
	public GameObject petTargetPos;
	public GameObject goDashEffect;
	// 방향
	private Vector3 vMoveDirection = Vector3.zero;
	private Vector3 m_vDirection;
	// 스무딩
	public readonly float fRunSmoothTime = 0.02f;
	public readonly float fDashSmoothTime = 0.04f;
	private Vector3 vVelocity = Vector3.zero;
	private Vector3 vUpdatePosition = Vector3.zero;
	
	// 주인
	public MovePlayer movePlayer;
	public GameManager gameManager;
	// 캐릭터 컨트롤러
	private CharacterController characterController;
	
	// 점프
	private readonly float m_fJumpRate = 0.8f;
	/// <summary>
	/// Distance from the far end of the ground box within which a level pet may jump toward a safe
	/// block. It is compared with m_fCalcJumpPosX.
	/// </summary>
	private readonly float m_fJumpPosX = 125.0f; 
	private float m_fCalcJumpPosX;
	/// <summary>
	/// Pet position at the end of the previous ground update. If the current position equals it,
	/// the pet did not move, and that triggers a jump.
	/// </summary>
	private Vector3 m_vPrevPos = Vector3.zero;
	private Vector3 m_vJumpPos = Vector3.zero;
	
	// 발 연기
	private readonly Vector3 m_vFootSmokePos = new Vector3(0,0,-1);
	private readonly float m_fFootSmokeDelay = 0.1f;
	
	// 애니메이션
	public exSpriteAnimation esaAnimation;
	private float m_fFootSmokeCurrentTick;
	
	// 펫의 등급 (인벤에서 장착하는 펫), 초기값 : 1등급
	private PetType petType = PetType.Normal;
	
	// 슈퍼펫 라이트 (스프라이트)
	private GameObject m_goSuperPetLight;
	// 슈퍼펫 오라 (스프라이트)
	private GameObject m_goSuperPetAura;
	
	// 탄환을 발사하는지 체크
	private bool bAttackable = false; 
	private float fCurrentFireTime = 0;
	private float fFireCycleTime = 2;
	private float fFireProbability = 1;
	// 펫의 움직임 타입 (펫의 종류 -> 펫 정보테이블에서 분류)
	private PetMoveType petMoveType;
	
	// 아이템을 던질 수 있는 지 체크
	private bool bThrowableItem = false;
	private float fCurrentThrowItemTime = 0;
	private float fCurrentCoolDown = 0;
	private bool bCoolDown = false;
	private float fThrowItemCycleTime = 2;
	private float fItemCoolDown = 10000;
	private float fThrowItemProbability = 1;
	
	// 오브 던지는 타임
	private float m_fThrowOrbCycleTime = 2;
	private float m_fThrowOrbProbability = 1;
	private float m_fCurrentThrowOrbTime = 0;
	
	// 자석 모드	
	private float m_fPetMagnetProbability = 0;		// 1.0에 가까울수록 발동되는 확률이 높아짐 (빈도 x)
	private float m_fCurrentPetMagnetTime = 0;
	private float m_fPetMagnetTime = 2;				// 지속되는 시간
	
	
	
	/// <summary>
	/// Rolls m_fPetMagnetProbability once per call and sets the shared bPetMagnet flag.
	/// UpdateMagnetMode clears the flag after m_fPetMagnetTime seconds, and while it is set further
	/// calls return at once.
	/// </summary>
	public void OnMagnetMode()
	{
		// 지속시간 중일 경우 
		if(gameManager.bPetMagnet) return;
		// An inactive pet never starts magnet mode, even when the roll would succeed.
		if(!gameObject.activeSelf) return;
		
		if(CalcSuccessProbability(m_fPetMagnetProbability))
		{
			gameManager.bPetMagnet = true;
		}
	}
	
	/// <summary>
	/// Catch-up threshold base. The ground pet enters catch-up when it is farther than four times
	/// this value (600 units) from the player.
	/// </summary>
	private readonly float m_fMaxDistance = 150;
	private Vector3 m_vGap = Vector3.zero;
	/// <summary>
	/// Offsets subtracted from the player's position to get the ground pet's goal. Normally the
	/// goal is 110 to the left of the player and 29 below. In magnet mode x is negated, so the goal
	/// is 110 to the right.
	/// </summary>
	private Vector3 m_vGroundTargetPos = new Vector3(110,29,0);
	private Vector3 m_vMagnetGroundTargetPos = new Vector3(-110,29,0);
	private Vector3 m_vFlyingTartgetPos = Vector3.zero;
	private Vector3 m_vMagnetFlyingTartgetPos = Vector3.zero;
	private float m_fDistance = 0;
	private PetAnimState m_eState = PetAnimState.Idle;
	private float m_fSpeed = 0;
	private Vector3 m_vPetDirection = Vector3.zero;
	/// <summary>
	/// True while the ground pet is in catch-up mode, moving straight toward the player with its
	/// collider disabled.
	/// </summary>
	private bool bLeaver = false;
	
	void Start () {
		InitPet();
		
		// 목표 지점 수정.
		if(Screen.width < 800 )
		{
			// Example: a 480-pixel-wide screen gives a factor of 0.6, so the ground pet trails by
			// 66 units instead of 110. The y offset and the magnet offset stay unscaled.
			float factor = Screen.width / 800.0f;
			
			m_vGroundTargetPos = new Vector3( m_vGroundTargetPos.x * factor, m_vGroundTargetPos.y, 0);
		}
	}
	void Update () {
		// Pause and Wait fall through to Die, so the pet is frozen in all three states.
		switch(GameManager.GetInstance.ePlayerState)
		{
		case PlayerState.Pause:
		case PlayerState.Wait:
			// 오브가 다 안들어온 상태에서 다이를 할 경우 다이 상태로 못넘어가서 셋팅
		case PlayerState.Die:
			return;	
		}
		
		UpdateSuperPetGlow();
		
		UpdataPos();

		UpdateShootBullet();
		UpdateThrowItem();
		UpdateThrowOrb();
		UpdateMagnetMode();
		

	}
	
	private void UpdateSuperPetGlow()
	{
		// Only super pets emit a glow. The foot-smoke tick and delay pace it, so a glow sprite
		// spawns about every 0.1 seconds, 20 units down and to the left, drawn at z -5.
		if(petType == PetType.Normal) return;
		
		m_fFootSmokeCurrentTick += Time.deltaTime;
		
		if(m_fFootSmokeCurrentTick > m_fFootSmokeDelay)
		{
			m_fFootSmokeCurrentTick = 0;
			
			EffectManager.GetInstance.CreateSpriteEffect(  SpriteEffectType.PetGlow , new Vector3(this.transform.position.x - 20.0f, this.transform.position.y - 20.0f, -5));	
		}
	}
		
	private void UpdataPos()
	{
		if(petMoveType == PetMoveType.Flying)
		{
			// On leaving fury, the flying pet follows the target's x exactly but is parked at y
			// 1000 until the state changes.
			if(GameManager.GetInstance.ePlayerState == PlayerState.ExitFury)
			{
				vUpdatePosition.x = petTargetPos.transform.position.x;	// x좌표는 스무스 자연스럽게 안함.
			
				vUpdatePosition.y = 1000;
			
				this.transform.position = vUpdatePosition;		
				
				return;
			}
				
			if(GameManager.GetInstance.ePlayerState == PlayerState.Dash ||
				GameManager.GetInstance.ePlayerState == PlayerState.LastDash ||
				GameManager.GetInstance.ePlayerState == PlayerState.StartDash)
			{
				// SmoothDamp keeps the per-axis velocity in vVelocity across frames, so the pet
				// eases toward the target instead of snapping to it.
				vUpdatePosition.x = (float)Mathf.SmoothDamp(this.transform.position.x, petTargetPos.transform.position.x, ref vVelocity.x, fDashSmoothTime);
			}
			else
			{
				vUpdatePosition.x = (float)Mathf.SmoothDamp(this.transform.position.x, petTargetPos.transform.position.x , ref vVelocity.x, fRunSmoothTime);
			}
		
			vUpdatePosition.y = (float)Mathf.SmoothDamp(this.transform.position.y, petTargetPos.transform.position.y , ref vVelocity.y, 0.3f);
			
		
			vUpdatePosition.z = -3;
			
			// If smoothing yields NaN, the pet snaps to the target, or to the origin when no
			// target is assigned, instead of writing NaN into the transform.
			if(float.IsNaN(vUpdatePosition.x) || float.IsNaN(vUpdatePosition.y) || float.IsNaN(vUpdatePosition.z)) 
			{
				if(petTargetPos)
				{		
					this.transform.position = petTargetPos.transform.position;
				}
				else
				{
					this.transform.position = Vector3.zero;
				}
			}
			else
			{
				this.transform.position = vUpdatePosition;
			}	
		}
		else if(petMoveType == PetMoveType.Ground)
		{
			// During fury transitions the ground pet bypasses the controller. The SmoothDamp
			// return value is discarded, and only the velocity written into vMoveDirection moves
			// the transform, with z fixed at -3.
			if(gameManager.ePlayerState == PlayerState.EnterFury || gameManager.ePlayerState == PlayerState.ExitFury)
			{
				Mathf.SmoothDamp(this.transform.position.x, (movePlayer.transform.position.x - m_vGroundTargetPos.x), ref vMoveDirection.x, 0.1f);
				Mathf.SmoothDamp(this.transform.position.y, (movePlayer.transform.position.y - m_vGroundTargetPos.y), ref vMoveDirection.y, 0.1f);
				
				this.transform.position = new Vector3(this.transform.position.x + vMoveDirection.x * Time.deltaTime,
													  this.transform.position.y + vMoveDirection.y * Time.deltaTime,
													  -3);
				
				return;	
			}
				
			if(gameManager.ePlayerState == PlayerState.Pause)
				return;
			
			if(!bLeaver)
			{
				// The squared distance is compared against (m_fMaxDistance*4)^2 = 360000, so
				// catch-up starts beyond 600 units. Disabling the collider lets the pet pass
				// through blocks while it catches up.
				m_vGap = movePlayer.transform.position - this.transform.position;

				m_fDistance = m_vGap.sqrMagnitude;

				if(m_fDistance > Mathf.Pow(m_fMaxDistance * 4,2))
				{

					bLeaver = true;
					
					characterController.collider.enabled = false;
				}
			}
			else
			{
				// As in the fury case, only the SmoothDamp velocity written into vMoveDirection is
				// used. Here the smoothing is a slower 0.5 seconds, toward the normal goal or the
				// magnet goal.
				if(gameManager.bPetMagnet)
				{
					
					Mathf.SmoothDamp(this.transform.position.x, (movePlayer.transform.position.x - m_vMagnetGroundTargetPos.x), ref vMoveDirection.x, 0.5f);
					Mathf.SmoothDamp(this.transform.position.y, (movePlayer.transform.position.y - m_vMagnetGroundTargetPos.y), ref vMoveDirection.y, 0.5f);
					
				}
				else
				{
					Mathf.SmoothDamp(this.transform.position.x, (movePlayer.transform.position.x - m_vGroundTargetPos.x), ref vMoveDirection.x, 0.5f);
					Mathf.SmoothDamp(this.transform.position.y, (movePlayer.transform.position.y - m_vGroundTargetPos.y), ref vMoveDirection.y, 0.5f);

				}

				// In catch-up mode the smoothed velocity is scaled by Time.deltaTime, so it
				// moves by that amount per second.
				this.transform.position = new Vector3(this.transform.position.x + vMoveDirection.x * Time.deltaTime,
														  this.transform.position.y + vMoveDirection.y * Time.deltaTime,
														  -3);
				
				m_vGap = movePlayer.transform.position - transform.position;

				m_fDistance = m_vGap.sqrMagnitude;
				



				
				// 25600 is 160 squared. Once the pet is within 160 units it leaves catch-up and
				// its collider is re-enabled. The return skips normal movement for this frame.
				if(m_fDistance < 25600)
				{
			
					bLeaver = false;

					characterController.collider.enabled = true;
				}		
				return;
			}
			
			
			
				
			// Normal ground steering sets the x velocity to the player's velocity plus the error
			// to the goal, used as a per-second correction. Example: player at 500, offset 110 and
			// pet at 380 give an error of 10, so the pet moves 10 units per second faster than the
			// player. Magnet mode multiplies the error by 1.4.
			if(!gameManager.bDirectScene)
			{
				if(gameManager.bPetMagnet)
				{
					vMoveDirection.x = movePlayer.vMoveDirection.x + (movePlayer.transform.position.x - m_vMagnetGroundTargetPos.x - this.transform.position.x) * 1.4f ;	
				}
				else
				{
					vMoveDirection.x = movePlayer.vMoveDirection.x + (movePlayer.transform.position.x - m_vGroundTargetPos.x - this.transform.position.x) ;
				}
			}
			else
			{
				// In a direct scene the goal is half the normal trailing offset (55 units), and
				// only the velocity from a very short 0.01-second SmoothDamp is kept.
				Mathf.SmoothDamp(this.transform.position.x, (movePlayer.transform.position.x - m_vGroundTargetPos.x / 2) , ref vMoveDirection.x, 0.01f);	
			}
			
			// 중력 효과 한번 더 받는다.
			vMoveDirection.y -= GlobalValue.Gravity * Time.deltaTime;
		
			// Move applies this frame's displacement and returns which sides touched something.
			CollisionFlags cf =  characterController.Move(vMoveDirection * Time.deltaTime);
		
			// Vertical speed is zeroed only when the result is exactly Below, so touching a side
			// at the same time counts as airborne. Any other result detaches the pet from the
			// block registered in OnControllerColliderHit.
			if(cf == CollisionFlags.Below)
			{
				vMoveDirection.y = 0;
			}
			else
			{
				if(m_curBlock)
				{
					m_curBlock.movePet = null;
					m_curBlock = null;
				}
			}
			

			
			// 만일 방향벡터에 변화가 없을 경우
			if(m_vPrevPos == this.transform.position)
			{
				// Unity compares vectors approximately. A pet that has not moved since the last
				// frame is treated as stuck and jumps.
				OnJump();	
			}
			
			// Normalized displacement since the last frame. A y near -1 means the pet is mostly
			// falling, and a y of exactly 0 means level movement.
			Vector3 vNextPos = this.transform.position - m_vPrevPos;
			vNextPos.Normalize();
			
			RaycastHit hit;
			// Looks up to 2000 units straight down for the platform under the pet.
			if(Physics.Raycast(transform.position, Vector3.down, out hit, 2000.0f))
			{
				BoxCollider box = hit.collider.GetComponent<BoxCollider>();
				if(box)
				{
					// Distance left to the end of the box, taking the parent's position as its
					// start. Example: a box width of 400 with the pet 300 past the parent gives
					// 100. That is within 125, so a level pet jumps if the parent has a SafeBlock
					// child.
					m_fCalcJumpPosX = box.size.x - (transform.position.x - hit.collider.gameObject.transform.parent.position.x);
					
					if((m_fCalcJumpPosX <= m_fJumpPosX && vNextPos.y == 0) )
					{
						// 안전판일 경우 점프.
						Transform goChild = box.gameObject.transform.parent.transform.FindChild("SafeBlock");
						if(goChild)
						{
							OnJump();
						}
					}
					else
					{
						// 결국 부모가 움직이는 플랫폼이므로 부모의 무브블럭로직을 참조해
						Transform parent = hit.collider.gameObject.transform.parent;
						if(parent)
						{
							MoveBlockLogic logic = parent.gameObject.GetComponent<MoveBlockLogic>();
							if(logic)
							{
								// 움직이는 플랫폼 종류가 Safe일경우
								if(logic.blockType == BlockType.Safe && m_eState == PetAnimState.Jump)
								{
									// While the pet is already jumping over a Safe-type moving
									// block, mostly downward motion (y below -0.8) triggers
									// another jump.
									if(vNextPos.y < -0.8f)
									{
										OnJump();
									}
								}
							}
						}
					}
				}
			}
			else
			{
				
				// 가까운 경우 콜리전이 없어도 가장 가까운 블락이 무엇인지 가려낼수 있으므로 떨어지는 시점에선 무조건 점프입니다!
				if(m_eState == PetAnimState.Jump)
				{
					// With no ground found, a jumping pet that is mostly falling jumps again.
					if(vNextPos.y < -0.8f)
					{
						OnJump();
					}	
				}	
			}
			
			// Stored last, so next frame's stuck test and displacement compare against this
			// frame's result.
			m_vPrevPos = this.transform.position;
		
		}
	}
	
	// 탄환 발사 주기 체크
	private void UpdateShootBullet()
	{
		// One fire roll is made every fFireCycleTime seconds. The timer resets whether or not the
		// roll succeeds.
		if(!bAttackable || GameManager.GetInstance.ePlayerState == PlayerState.Die) return;
		
		fCurrentFireTime += Time.deltaTime;
		
		if(fCurrentFireTime >= fFireCycleTime)
		{
			Ready();
			fCurrentFireTime = 0;
		}
	}
	
	// 오브 던지기 주기 체크
	private void UpdateThrowOrb()
	{
		if(!bAttackable || GameManager.GetInstance.ePlayerState == PlayerState.Die) return;
		
		m_fCurrentThrowOrbTime += Time.deltaTime;
		
		if(m_fCurrentThrowOrbTime >= m_fThrowOrbCycleTime)
		{
			// Orbs use their own cycle but share the bAttackable gate with bullets. SetData starts
			// this timer halfway through its cycle.
			FireOrb();
			m_fCurrentThrowOrbTime = 0;
		}
	}
	
	// 아이템 던지기 주기 체크
	private void UpdateThrowItem()
	{
		if(!bAttackable) return;
		
		// Item throws also pause through the whole fury sequence.
		switch(GameManager.GetInstance.ePlayerState)
		{
		case PlayerState.Die:
		case PlayerState.Fury:
		case PlayerState.ExitFury:
		case PlayerState.EnterFury:
			return;
		}
		
		// After a successful throw, counting stops for fItemCoolDown seconds, and the cycle timer
		// restarts from 0 when the cooldown ends. A failed roll sets no cooldown, so the next roll
		// comes one cycle later.
		if(bCoolDown)
		{
			fCurrentCoolDown -= Time.deltaTime;
			
			if(fCurrentCoolDown <= 0)
			{
				bCoolDown = false;
				fCurrentThrowItemTime = 0;
			}
		}
		else
		{
			fCurrentThrowItemTime += Time.deltaTime;
			
			if(fCurrentThrowItemTime >= fThrowItemCycleTime)
			{
				ThrowItem();
				fCurrentThrowItemTime = 0;
			}
		}
	}
	
	// 자석 모드 지속시간 체크
	private void UpdateMagnetMode()
	{
		if(!gameManager.bPetMagnet) return;
		
		m_fCurrentPetMagnetTime += Time.deltaTime;
		
		// Once the accumulated time exceeds m_fPetMagnetTime, the flag is cleared and the timer is
		// reset for the next activation.
		if(m_fCurrentPetMagnetTime > m_fPetMagnetTime)
		{
			m_fCurrentPetMagnetTime = 0;
			gameManager.bPetMagnet = false;
		}
	}
	
	/// <summary>
	/// Block the pet is riding, also registered as that block's movePet. It is cleared when the
	/// controller result is not exactly Below.
	/// </summary>
	MoveBlockLogic m_curBlock;
	/// <summary>
	/// Hits on the player are ignored. For other hits, the MoveBlockLogic on the hit object's
	/// parent is registered if it is new and has no vertical movement.
	/// </summary>
	void OnControllerColliderHit(ControllerColliderHit hit)
    {
		if(gameManager.ePlayerState == PlayerState.EnterFury || gameManager.ePlayerState == PlayerState.ExitFury)
			return;
		
		if(hit.gameObject.GetComponent<MovePlayer>()) return;
		
		Transform gpa = hit.gameObject.transform.parent;
		
		if(gpa == null) return;
	

		MoveBlockLogic ml = gpa.gameObject.GetComponent<MoveBlockLogic>();
		if(ml && ml != m_curBlock && ml.moveDirectionY == MoveBlock.MoveDirection.NONE)
		{
			ml.movePet = this;

			m_curBlock = ml;
		}
    }
	
	// Dash
	public void SetDash(bool bDash)
	{
		if(goDashEffect)
		{
			// Turns the dash effect and its children on or off. Nothing happens when no effect is
			// assigned.
			goDashEffect.SetActiveRecursively(bDash);
		}
	}
	
	// Jump
	public void OnJump()
	{
		// Sets the jump velocity. In fury the upward speed is 1.3 times JumpSpeed1 and x speed is
		// scaled by 1.8. Otherwise the upward speed is 0.9 times JumpSpeed1 and x is unchanged.
		m_eState = PetAnimState.Jump;
		
		if(m_eState != PetAnimState.Jump)
		{
			if(gameManager.ePlayerState == PlayerState.Fury)
			{
				vMoveDirection.x = vMoveDirection.x * 2.0f;
				vMoveDirection.y = GlobalValue.JumpSpeed1 * 1.3f;
			}
			else
			{
				vMoveDirection.x = vMoveDirection.x * 1.0f;
				vMoveDirection.y = GlobalValue.JumpSpeed1 * 0.9f;
			}
		}
		else
		{
			if(gameManager.ePlayerState == PlayerState.Fury)
			{
				vMoveDirection.x = vMoveDirection.x * 1.8f;
				vMoveDirection.y = GlobalValue.JumpSpeed1 * 1.3f;
			}
			else
			{
				vMoveDirection.x = vMoveDirection.x * 1.0f;
				vMoveDirection.y = GlobalValue.JumpSpeed1 * 0.9f;
			}
		}
		
		m_vJumpPos = this.transform.position;
	}

	//---------------------------------------------------------------------------------	
	public void Reset()
	{
		InitPet();
	}
	
	//---------------------------------------------------------------------------------
	// 초기화
	private void InitPet()
	{
		// 초기 세팅 
		m_eState = PetAnimState.Idle;
		m_fSpeed = 0;
		m_vPetDirection = Vector3.zero;
		// Starts the pet 300 units left of its target at height 380, so petTargetPos must be
		// assigned first. The next lines cache the controller, the object named MovePlayer, and
		// the GameManager that every update uses.
		this.transform.position = new Vector3(petTargetPos.transform.position.x - 300, 380, petTargetPos.transform.position.z);
		
		// 각종 컴포넌트 가져오기
		characterController = GetComponent<CharacterController>();
		movePlayer = GameObject.Find("MovePlayer").GetComponent<MovePlayer>();
		gameManager = GameManager.GetInstance;
		
		// 대쉬 이펙트 끄기
		SetDash(false);
		
		// 탄환 관련 초기화
		// 기본 초기화.	
		fCurrentFireTime = 0;
		// Re-enables all timed actions and clears magnet mode on the shared manager, so a reset
		// also ends any active magnet period.
		bAttackable = true;
		// 아이템 던지기 관련 초기화
		bThrowableItem = true;
		fCurrentThrowItemTime = 0;
		
		// 방향 초기화
		vMoveDirection = Vector3.zero;
		
		// 자석모드 초기화
		gameManager.bPetMagnet = false;
		
		

		
		// The Aura and Light children under SuperPetAura are cached and hidden. Either one may be
		// absent.
		Transform skillEffect = this.gameObject.transform.FindChild("SuperPetAura");
		
		if(skillEffect)
		{
			Transform auraEffect = skillEffect.transform.FindChild("Aura");	
			Transform light = skillEffect.transform.FindChild("Light");	
			
			if(auraEffect)
			{
				m_goSuperPetAura = auraEffect.gameObject;		
				m_goSuperPetAura.SetActive(false);
			}
			
			if(light)
			{
				m_goSuperPetLight = light.gameObject;
				m_goSuperPetLight.SetActive(false);
			}			

		}
	}
	
	// 아이템 던지기
	private void ThrowItem()
	{
		// 성공 했을 경우
		if(CalcSuccessProbability(fThrowItemProbability))
		{
			// 각 펫등급 마다 획득한 아이템 던지기	
			if(petType == PetType.Normal)
			{
			}
			else if(petType == PetType.Super)
			{
				// Only super pets actually throw an item, but the cooldown below starts for any
				// pet whose roll succeeds.
				ItemManager.GetInstance.CreatePetRandomItem(this.gameObject.transform.position);
			}
			
			fCurrentCoolDown = fItemCoolDown;
			bCoolDown = true;
		}
	}
	
	/// <summary>
	/// Each successful roll spawns one orb at the pet's position.
	/// </summary>
	private void FireOrb()
	{
		// 성공 했을 경우
		if(CalcSuccessProbability(m_fThrowOrbProbability))
		{
			// 오브 던지기
			ItemManager.GetInstance.CreatePetOrb(this.gameObject.transform.position);	
		}
		
	}
	
	// 탄환 발사
	private void Ready()
	{
		// 성공했을 경우
		if(CalcSuccessProbability(fFireProbability))
		{
			// Spawns one PetBullet sprite effect when the fire roll succeeds.
			EffectManager.GetInstance.CreatePetBullet(SpriteEffectType.PetBullet);
		}
	}
	
	//---------------------------------------------------------------------------------
	// 펫의 속성 설정
	public void SetData()
	{
		// Reads the first UserInfo entry. Percentage rates become probabilities for
		// CalcSuccessProbability, so an ExerRate of 25 becomes 0.25. Orbs and items share
		// CheckFrequency and ExerRate.
		UserInfo userInfo = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0];
		
		// 펫의 탄환발사 관련 셋팅
		fFireCycleTime = userInfo.LaunchCheckFrequency;
		fFireProbability = userInfo.LaunchExerRate / 100f;
		
		// 펫의 아이템 관련 셋팅
		fThrowItemCycleTime = userInfo.CheckFrequency;
		fItemCoolDown = userInfo.CheckCooldown;
		fThrowItemProbability = userInfo.ExerRate / 100f;
		
		// 펫의 오브관련 셋팅
		m_fThrowOrbCycleTime = userInfo.CheckFrequency;
		m_fThrowOrbProbability = userInfo.ExerRate / 100f;
		
		// 탄환 쿨타임 초기화
		fCurrentFireTime = 0;
		
		fCurrentCoolDown = 0;
		
		// 사용가능 설정
		bAttackable = true;
		bThrowableItem = true;
		
		
		// Starts the orb timer halfway through its cycle. With a 2-second cycle, the first orb
		// roll comes after 1 second and the first item roll after 2.
		m_fCurrentThrowOrbTime = fThrowItemCycleTime / 2;

		// 펫 등급타입 셋팅
		CheckPetType(userInfo.IsSuperPet);
		
		// 펫의 움직이는 타입 셋팅
		CheckMovementType(userInfo.MovementType);
	
		// 펫의 자석모드 확률 셋팅
		m_fPetMagnetProbability = userInfo.MagExerRate / 100f;
		
		// 펫의 자석모드 지속시간 셋팅
		m_fPetMagnetTime = (float)userInfo.MagConTime;
		
		// 펫의 자석모드 현재 지속시간 셋팅
		m_fCurrentPetMagnetTime = 0;
		
		// 아이템 셋팅
		float fItemTime = userInfo.ItemConTime;
		
		// A NaN item time is treated as 0 before it is added to the manager's item time.
		if(float.IsNaN(fItemTime))
		{
			fItemTime = 0.0f; 
		}
		
		gameManager.IncreaseItemTime(fItemTime);
	}
		
	// 애니메이션 플레이 (Curve)
	public void PlayPetAnimation(PetAnimState ePetAnimationState)
	{
		m_eState = ePetAnimationState;	
		
		// Idle and Last only update m_eState. Every other state plays the animation whose index
		// equals the enum value.
		if(ePetAnimationState == PetAnimState.Idle || ePetAnimationState == PetAnimState.Last || !esaAnimation) return;
	
		esaAnimation.Play(esaAnimation.animations[(int)ePetAnimationState].name);
	}
	
	// 성공 확률 계산
	private bool CalcSuccessProbability(float fSuccessRate)
	{
		// Random.Range over floats includes both ends. A rate of 1 therefore always succeeds, and
		// a rate of 0 succeeds only on an exact 0 draw.
		float fProbability = Random.Range(0.0f, 1.0f);
		
		if(fProbability <= fSuccessRate)
		{
			return true;
		}
		
		return false;
	}
	
	//---------------------------------------------------------------------------------
	// 각종 체크 함수
	
	// 펫의 타입에 따른 셋팅
	public void CheckPetType(int nResult)
	{
		// 1일 경우 슈퍼 펫으로 셋팅
		if(nResult == 1)
		{
			// A super pet is drawn at 1.2 scale and gets the glow from UpdateSuperPetGlow. Any
			// value other than 1 makes the pet normal.
			petType = PetType.Super;
			transform.localScale = vSuperPetScale;
			
			if(m_goSuperPetAura)
			{
			}
			
			if(m_goSuperPetLight)
			{
			}
		}
		else
		{
			petType = PetType.Normal;	
			transform.localScale = vNormalPetScale;
		}
	}
	
	// 펫의 무브먼트 타입에 따른 셋팅
	public void CheckMovementType(int nResult)
	{
		// 1 selects flying and 2 selects ground. Any other value leaves the current movement type
		// unchanged.
		if(nResult == 1)
		{
			petMoveType = PetMoveType.Flying;
		}
		else if(nResult == 2)
		{
			petMoveType = PetMoveType.Ground;
		}
	}
}
