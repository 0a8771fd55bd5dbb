/*
 * Base behaviour for a helper character that follows the player object sideways under gravity,
 * jumps at block edges and drops, plays run, jump and attack sprite animations, and clears
 * monsters, obstacles and a treasure near the camera. SetData loads per-slot stats from the first
 * UserInfo record and builds the animation-name table, and Play then resets the movement state,
 * shows the shadow and starts the summon phase. Each frame, Update runs UpdatePos and then
 * UpdateAttack unless the game is paused, waiting or dead. UpdatePos moves Enter on to Stay and
 * calls CheckJump, which compares the position with the one stored on the previous frame.
 * Collision callbacks link the helper to the block it lands on, and UpdatePos breaks that link
 * when the helper is no longer only touching ground below.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class MoveHelper : MonoBehaviour
{
    protected MoveHelper()
    {
    }
    public void Play()
    {
        // Init puts the life state back to Idle and clears the movement vector before the summon
        // phase starts.
        Init();
        if (m_Shadow)
        {
            m_Shadow.gameObject.SetActive(true);
        }
        DirectSummon();
        gameManager.ShowDarkenBG(true, 0.4f);
    }

	/// <summary>
	/// Both objects are found by name, so a scene without "MovePlayer" or "Main Camera" makes
	/// GetComponent throw here.
	/// </summary>
	private void Awake()
	{
		gameManager = GameManager.GetInstance;
		movePlayer = GameObject.Find("MovePlayer").GetComponent<MovePlayer>();
		moveCam = GameObject.Find("Main Camera").GetComponent<MoveCamera>();
		characterController = GetComponent<CharacterController>();
	}

	public virtual void Init()
	{
		m_fCoolTime = 0.0f;
		m_fCurCoolTime = 0.0f;
		m_nLevel = 0;
		m_fAttackRange = 0.0f;
		m_eHelperLifeState = HelperLifeState.Idle;
		m_bLeaver = false;
		vMoveDirection = Vector3.zero;
		if (m_curBlock)
		{
			m_curBlock = null;
		}
	}

    /// <summary>
    /// SetData should run once per instance, because SetAnimationName adds to the Hashtable with
    /// Add, which throws when a key already exists.
    /// </summary>
    public virtual void SetData(int p_nHelperIndex)
    {
        Init();
        nHelperNumber = p_nHelperIndex;
        // A helper index of 1 selects every "1" field and any other value selects the "2" fields,
        // so 0 and 2 both read the second slot.
        UserInfo info = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0];

        m_fAttackCoolTime = nHelperNumber == 1 ? info.HelperAttackCooltime1 : info.HelperAttackCooltime2;
        m_fCurrentAttackCoolTime = 0.0f;
        m_fCoolTime = nHelperNumber == 1 ? info.HelperCooltime1 : info.HelperCooltime2;
        m_fCurCoolTime = 0.0f;
        m_nLevel = nHelperNumber == 1 ? info.HelperLevel1 : info.HelperLevel2;
        m_nAttackCount = nHelperNumber == 1 ? info.HelperAttackCount1 : info.HelperAttackCount2;
        m_fAttackRange = nHelperNumber == 1 ? info.HelperAttackRange1 : info.HelperAttackRange2;
        m_fAttackSpeed = nHelperNumber == 1 ? info.HelperAttackSpeed1 : info.HelperAttackSpeed2;
        m_fEtnerAttackTime = nHelperNumber == 1 ? info.HelperEnterAttackTime1 : info.HelperEnterAttackTime2;
        m_nAddScore = nHelperNumber == 1 ? info.HelperAddScore1 : info.HelperAddScore2;
        GameObject shadowsObj = GameObject.Find("Shadows");
        if (shadowsObj)
        {
            m_Shadow = nHelperNumber == 1 ? shadowsObj.GetComponent<Shadows>().HelperShadow1 : shadowsObj.GetComponent<Shadows>().HelperShadow2;
            if (m_Shadow)
            {
                m_Shadow.gameObject.SetActive(true);
                // Registers this object as the shadow's owner.
                m_Shadow.shadowOwnerObject = this.gameObject;
            }
        }
        szHelperName = CharacterManager.GetInstance.GetIndexMatchResDef(nHelperNumber == 1 ? info.HelperIndex1 : info.HelperIndex2);
        SetAnimationName();
    }

    /// <summary>
    /// Casts 0, 1 and 2 to HelperActionState and pairs each one with STR_ACTION at the same index,
    /// so the enum's first three values must be in Run, Jump, Attack order.
    /// </summary>
    private void SetAnimationName()
    {
        string aniName = string.Empty;
        for (int i = 0 ; i < 3 ; ++i)
        {
            aniName = GetAnimationName((HelperActionState)i);
            htAnimation.Add((HelperActionState)i, aniName);
        }
    }

	private void Update()
	{
		if (GameManager.GetInstance.ePlayerState == PlayerState.Pause ||
            GameManager.GetInstance.ePlayerState == PlayerState.Wait ||
            GameManager.GetInstance.ePlayerState == PlayerState.Die)
			return;

		UpdatePos();

		UpdateAttack();
	}

	/// <summary>
	/// In Enter and Stay the x velocity is the player's velocity plus a spring toward a point
	/// vTargetPos.x ahead of the player. With the player at x 0 moving at 300 and the helper at x
	/// 60, it is 300 + (0 + 100 − 60) × 5 = 500.
	/// </summary>
	protected virtual void UpdatePos()
	{
		if (gameManager.ePlayerState == PlayerState.Pause)
			return;

		if (characterController)
		{
			// A leaving helper is not moved at all, not even by gravity.
			if (m_bLeaver)
				return;

			if (m_eHelperLifeState == HelperLifeState.Enter)
			{
				vMoveDirection.x = movePlayer.vMoveDirection.x + (movePlayer.transform.position.x + vTargetPos.x - transform.position.x) * m_fSpeedWeight;

                // Enter becomes Stay once the helper is at least vTargetPos.x ahead of the player.
                // Other states such as Summon or Idle keep the current x velocity but still fall
                // and move.
                if (transform.position.x - movePlayer.transform.position.x >= vTargetPos.x)
				{
					m_eHelperLifeState = HelperLifeState.Stay;
				}
			}
			else if (m_eHelperLifeState == HelperLifeState.Stay)
			{
				vMoveDirection.x = movePlayer.vMoveDirection.x + (movePlayer.transform.position.x + vTargetPos.x - transform.position.x) * m_fSpeedWeight;
			}
			else if (m_eHelperLifeState == HelperLifeState.Leave)
			{
				return;
			}

			vMoveDirection.y -= GlobalValue.Gravity * Time.deltaTime;

            CollisionFlags collFlag = characterController.Move(vMoveDirection * Time.deltaTime);

            // The test is equality, so contact below combined with a side hit does not reset the
            // fall speed and goes to the unlinking branch.
            if (collFlag == CollisionFlags.Below)
            {
                vMoveDirection.y = 0;
            }
            else if (m_curBlock)
            {
                // Clears both sides of the link made in OnControllerColliderHit, so the block no
                // longer holds this helper.
                m_curBlock.moveHelper = null;
                m_curBlock = null;
            }

			CheckJump();

			// Stored after CheckJump so the next frame's CheckJump can compare against this
			// frame's position.
			vPrevPos = transform.position;
		}
	}


	protected virtual void UpdateAttack()
	{
		if (gameManager.ePlayerState == PlayerState.Pause)
			return;

		if (characterController)
		{
			if (m_eHelperLifeState == HelperLifeState.Stay)
			{
			}
		}
	}

	/// <summary>
	/// Jumps in three cases: no movement since the last frame; moving level within m_fJumpPosX of
	/// the edge of a block whose parent has a "SafeBlock" child; or falling steeply (normalized y
	/// below −0.8) while already jumping over a Safe block or with nothing below. When the position
	/// is unchanged, OnJump can fire twice in one call.
	/// </summary>
	protected virtual void CheckJump()
	{
		if (vPrevPos == transform.position)
		{
			OnJump();
		}

		//움직이는 방향이 아래여도 점프
		Vector3 vec = transform.position - vPrevPos;
		vec.Normalize();

		//아래에 블럭이 있는지 검사.
		RaycastHit hit;
		if (Physics.Raycast(transform.position, Vector3.down, out hit, 2000.0f))
		{
			BoxCollider boxCollider = hit.collider.GetComponent<BoxCollider>();
			if (boxCollider)
			{
				// Any collider hit below must have a parent transform, since its position is read
				// without a check. With size.x 500 and an offset from the parent of 400, the
				// result is 100, which is within 125, so a level-moving helper jumps.
				fCalcJumpPosX = boxCollider.size.x - ((transform.position.x - hit.collider.gameObject.transform.parent.position.x));
				if (fCalcJumpPosX <= m_fJumpPosX && vec.y == 0)
				{
					Transform safeObject = hit.collider.gameObject.transform.parent.FindChild("SafeBlock");
					if (safeObject)
					{
						OnJump();
					}
				}
				else
				{
					Transform stairsBlock = hit.collider.gameObject.transform.parent;
					if (stairsBlock)
					{
						MoveBlockLogic moveBlockLogic = stairsBlock.gameObject.GetComponent<MoveBlockLogic>();
						if (moveBlockLogic)
						{
							if (moveBlockLogic.blockType == BlockType.Safe)
							{
								if (m_eHlperActionState == HelperActionState.Jump)
								{
									if (vec.y < -0.8f)
									{
										OnJump();
									}
								}
							}
						}
					}
				}
			}
		}
		else
		{
			if (m_eHlperActionState == HelperActionState.Jump || m_eHlperActionState == HelperActionState.Run)
			{
				if (vec.y < -0.8f)
				{
					OnJump();
				}
			}
		}
	}

	/// <summary>
	/// The Hashtable indexer gives null for a missing key, which skips the animation but still
	/// applies the jump velocity.
	/// </summary>
	public virtual void OnJump()
	{
		if (m_esaAnimation)
		{
			m_eHlperActionState = HelperActionState.Jump;

            if (htAnimation[HelperActionState.Jump] != null)
            {
                m_esaAnimation.Stop();
                m_esaAnimation.Play(htAnimation[HelperActionState.Jump].ToString());
            }
		}

        if (gameManager.ePlayerState == PlayerState.Fury)
        {
			// The x boost applies to the current velocity, and in Enter or Stay it lasts only
			// until UpdatePos recomputes x on the next frame.
			vMoveDirection.x = vMoveDirection.x * 1.8f;
			vMoveDirection.y = GlobalValue.JumpSpeed1 * 1.3f;
		}
		else
		{
			vMoveDirection.x = vMoveDirection.x * 1.0f;
			vMoveDirection.y = GlobalValue.JumpSpeed1 * 0.9f;
		}
	}

	public virtual void OnAttack()
	{
		if (m_esaAnimation)
		{
			m_eHlperActionState = HelperActionState.Attack;

            if (htAnimation[HelperActionState.Attack] != null)
            {
                m_esaAnimation.Stop();
                m_esaAnimation.Play(htAnimation[HelperActionState.Attack].ToString());
            }
		}
	}

	public virtual void OnAction()
	{
	}

	public virtual void OnRun()
	{
		if (m_esaAnimation)
		{
			m_eHlperActionState = HelperActionState.Run;

            if (htAnimation[HelperActionState.Run] != null)
            {
                m_esaAnimation.Stop();
                m_esaAnimation.Play(htAnimation[HelperActionState.Run].ToString());
            }
		}
	}

	public virtual void OnAttackEnd()
	{
		OnRun();
	}

    /// <summary>
    /// Does nothing unless at least one destroy flag is set and the life state is not None. The
    /// camera-based window starts 400 units left of the camera with range 800, and the treasure and
    /// monster managers are queried with it.
    /// </summary>
    public virtual void DestroyMonster(bool p_bDestroyMonster, bool p_bDestroyObstacle, bool p_bObstaclePerfect = false, bool p_bMonsterAddScore = false, bool p_bObstacleAddScore = false)
	{
		if (p_bDestroyMonster == false && p_bDestroyObstacle == false)
			return;
        
		if (m_eHelperLifeState == HelperLifeState.None)
			return;

		float fdir = 0;
		Vector3 vCheckStartPos = new Vector3(moveCam.transform.position.x - 400.0f, moveCam.transform.position.y, moveCam.transform.position.z);
		float fCheckRange = 800.0f;

		Treasure cheasure = TreasureManager.GetInstance.CheckTreasure(vCheckStartPos, fCheckRange);
		if (cheasure && !cheasure.bOpened)
		{
			Vector3 vDir = cheasure.transform.position - this.transform.position;
			vDir.z = 0;
			vDir.Normalize();
			float Direct = Vector3.Angle(Vector3.right, vDir);
			// Angle alone is unsigned, so a treasure above the helper gets a negative angle for
			// the flash effect.
			if (vDir.y > 0)
			{
				Direct *= -1;
			}
			fdir += Direct;

			// A NaN angle would otherwise reach the flash effect, so it is replaced with 0.
			if (float.IsNaN(Direct))
			{
				Direct = 0;
			}

			EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.Hit, cheasure.transform.position, 0);
			EffectManager.GetInstance.CreateAttackFlashEffect(cheasure.transform.position, Direct, 3.0f, 0.4f, false, null);
            cheasure.OpenTreasure();

            SoundManager.GetInstance.PlaySound(SoundType.TreasureBox);
        }

		List<MonsterLogic> monsterList = MonsterManager.GetInstance.CheckMonsterList(vCheckStartPos, fCheckRange);
		foreach (MonsterLogic monsterLogic in monsterList)
		{
			if (monsterLogic == null)
				continue;

			if (monsterLogic.eMonsterState == MonsterState.Die)
				continue;
            
			// Attackable monsters are skipped entirely when p_bDestroyMonster is false, even if
			// the obstacle flag is set. Only non-attackable ones count as obstacles.
			if (monsterLogic.Attackable && p_bDestroyMonster)
			{
				Vector3 vPerfectPos = new Vector3(movePlayer.moveCamera.transform.position.x, movePlayer.moveCamera.GetCurCamHeight(), -15.0f);
				EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.PerfectKill, vPerfectPos, 0);

				gameManager.IncreaseGoodCombo(1);
				gameManager.GetBonus(BonusType.Perfect, true);

				// 광폭화 추가.
				if (gameManager.ePlayerState != PlayerState.Fury
					&& gameManager.ePlayerState != PlayerState.LastDash
					&& gameManager.ePlayerState != PlayerState.StartDash)
				{
					gameManager.SetDeltaFuryScore(10.0f);
					if (gameManager.fFuryScore >= GlobalValue.FuryScore)
					{
						gameManager.OnFury();
					}
				}

				if (p_bMonsterAddScore)
				{
					EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.RedScoreTextEffect, transform.position + new Vector3(0, 50, -3f), m_nAddScore);
					gameManager.SetDeltaScore(m_nAddScore, false, false);
				}

				Vector3 vEfPos = new Vector3(monsterLogic.transform.position.x,
												monsterLogic.transform.position.y,
												monsterLogic.transform.position.z - 1);
				EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.EnemyDeath, vEfPos, 0);

				monsterLogic.Die();
			}
			else if (p_bDestroyObstacle && (monsterLogic.Attackable == false))
			{
				if (p_bObstaclePerfect)
				{
					gameManager.IncreaseGoodCombo(1);
					gameManager.GetBonus(BonusType.Perfect, true);
					OnHitSound();
				}
					
				if (p_bObstacleAddScore)
				{
					EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.RedScoreTextEffect, transform.position + new Vector3(0, 50, -3f), m_nAddScore);

					gameManager.SetDeltaScore(m_nAddScore, false, false);
				}

				Vector3 vEfPos = new Vector3(monsterLogic.transform.position.x,
											monsterLogic.transform.position.y,
											monsterLogic.transform.position.z - 1);
				EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.EnemyDeath, vEfPos, 0);

				monsterLogic.Die();
			}
		}
	}

	public virtual void DirectSummon()
	{
		m_eHelperLifeState = HelperLifeState.Summon;
        SoundType sndType = SoundType.Helper_Summon_01;
        // Each helper's sounds sit four SoundType entries apart, so any helper number other than 1
        // plays the entry four after the _01 value. This depends on the enum's order.
        sndType += (nHelperNumber == 1 ? 0 : 4);
        SoundManager.GetInstance.PlaySound(sndType);
	}

	public virtual void DirectEnter()
	{
        m_eHelperLifeState = HelperLifeState.Enter;
        SoundType sndType = SoundType.Helper_Enter_01;
        sndType += (nHelperNumber == 1 ? 0 : 4);
        SoundManager.GetInstance.PlaySound(sndType);
	}

	public virtual void DirectLeave()
	{
		m_eHelperLifeState = HelperLifeState.Leave;
	}

	/// <summary>
	/// Parks the helper at x −1000 and deactivates it, which also stops Update until it is
	/// activated again.
	/// </summary>
	public virtual void DirectIdle()
	{
		m_eHelperLifeState = HelperLifeState.Idle;
        transform.position = new Vector3(-1000.0f, 0f, 0f);
		this.gameObject.SetActive(false);
	}

    public virtual void OnEnterSound()
    {
        SoundType sndType = SoundType.Helper_Enter_01;
        sndType += (nHelperNumber == 1 ? 0 : 4);
        SoundManager.GetInstance.PlaySound(sndType);
    }

    public virtual void OnAttackSound()
    {
        SoundType sndType = SoundType.Helper_Attack_01;
        sndType += (nHelperNumber == 1 ? 0 : 4);
        SoundManager.GetInstance.PlaySound(sndType);
    }

    public virtual void OnHitSound()
    {
        SoundType sndType = SoundType.Helper_Hit_01;
        sndType += (nHelperNumber == 1 ? 0 : 4);
        SoundManager.GetInstance.PlaySound(sndType);
    }

    public virtual void OnSummonSound()
    {
        SoundType sndType = SoundType.Helper_Summon_01;
        sndType += (nHelperNumber == 1 ? 0 : 4);
        SoundManager.GetInstance.PlaySound(sndType);
    }

	/** Animation Frame Logic Onetime*/
	protected Hashtable htAnimation = new Hashtable();
	private readonly string[] STR_ACTION = { "_Ani_Run" , "_Ani_Jump" , "_Ani_Attack" };
    protected int nHelperNumber = 1;
    protected string szHelperName = string.Empty;
	/** EasySprite Animation Frame Setting */
	public exSpriteAnimation m_esaAnimation;
	public exSprite m_esSprite;
	protected GameManager gameManager;
	protected MovePlayer movePlayer;
	protected MoveCamera moveCam;
	protected CharacterController characterController;
	protected HelperLifeState m_eHelperLifeState;
	protected HelperActionState m_eHlperActionState;
	/// <summary>
	/// Offset ahead of the player that the follow spring in UpdatePos aims for.
	/// </summary>
	protected Vector3 vTargetPos = new Vector3(100, 0, 0);
	protected float m_fAttackCoolTime = 1.5f;
	protected float m_fCurrentAttackCoolTime;
	protected float m_fCoolTime;
	protected float m_fCurCoolTime;
	protected int m_nLevel;
	protected int m_nAttackCount;
	protected int m_nCurrentAttackCount;
    protected int m_nAddScore;
	protected float m_fAttackRange;
	protected float m_fAttackSpeed;
	protected float m_fEnterCurAttackTime;
	protected float m_fEtnerAttackTime = 1.0f;
	protected bool m_bLeaver;
	/// <summary>
	/// Spring gain: each unit of distance from the target adds this much x velocity.
	/// </summary>
	protected float m_fSpeedWeight = 5.0f;
	protected Vector3 vMoveDirection = Vector3.zero;
	protected Vector3 vPreDirection = Vector3.zero;
	//Jump
	protected float m_fJumpRate = 0.8f;					// 점프 호율
	/// <summary>
	/// Remaining distance to a block's edge at or below which a level-moving helper jumps.
	/// </summary>
	protected float m_fJumpPosX = 125;
	protected float fCalcJumpPosX;
	protected Vector3 vPrevPos = Vector3.zero;
	/// <summary>
	/// Block the helper currently stands on. The block holds a reference back through its
	/// moveHelper field.
	/// </summary>
	protected MoveBlockLogic m_curBlock;
    protected CharacterShadow m_Shadow;
    protected RaycastHit m_rhCheckBlcok;

    /// <summary>
    /// Links only to a block whose parent carries MoveBlockLogic with no vertical movement.
    /// Contacts during the Fury transition states and with the player are ignored, and the same
    /// block is not linked twice.
    /// </summary>
    private void OnControllerColliderHit(ControllerColliderHit hit)
	{
        if (gameManager.ePlayerState == PlayerState.EnterFury
            || gameManager.ePlayerState == PlayerState.ExitFury)
            return;

		if (hit.gameObject.GetComponent<MovePlayer>())
			return;

		Transform movingBlock = hit.gameObject.transform.parent;
		if (!movingBlock)
			return;

		MoveBlockLogic moveBlockLogic = movingBlock.gameObject.GetComponent<MoveBlockLogic>();
		if (moveBlockLogic && moveBlockLogic != m_curBlock &&
			moveBlockLogic.moveDirectionY == MoveBlock.MoveDirection.NONE)
		{
			moveBlockLogic.moveHelper = this;
			m_curBlock = moveBlockLogic;
		}
	}

    /// <summary>
    /// Appends the action suffix to the helper's resource name, so a name "X" with Jump gives
    /// "X_Ani_Jump".
    /// </summary>
    protected string GetAnimationName(HelperActionState animAction)
    {
        return (szHelperName + STR_ACTION[(int)animAction]);
    }
}
