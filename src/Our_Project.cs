/*
 * Drives three kinds of pooled skill objects: a card sprite that fades and drifts, a wind slash
 * that sweeps forward from the player, and hawks that cross the screen from left of the camera.
 * Each CharacterSkill controller finds a child template by name in Awake, registers it with
 * PoolManager in AddPool, then fetches instances by that name in PlaySkill and starts them. The
 * wind and hawks move every frame, scan for a treasure and monsters in range, and open or kill
 * what they find while feeding GameManager's combo, score and fury values. Each object leaves
 * through RemoveObject, which hands its gameObject to PoolManager.ReentranceObject, whether by
 * timeout, distance or fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Card sprite with top and bottom art sets; ChangeCard must run on each reuse because it both
/// resets state and starts the 5-second lifetime.
/// </summary>
public class GenjyuroSkillCard : MonoBehaviour, IPool
{
	private exSprite	m_esSprite;

	/// <summary>
	/// ChangeCard's index picks one of these five names, so valid indexes are 0 to 4 and anything
	/// else throws IndexOutOfRangeException.
	/// </summary>
	private readonly string[] m_arrCardTop =
	{
		"card_1_1",
		"card_2_1",
		"card_3_1",
		"card_4_1",
		"card_5_1",
	};

	private readonly string[] m_arrCardBottom =
	{
		"card_1_2",
		"card_2_2",
		"card_3_2",
		"card_4_2",
		"card_5_2",
	};

	/// <summary>
	/// Top selects m_arrCardTop in ChangeCard; any other value selects m_arrCardBottom.
	/// </summary>
	public	GenjuyuroSkillCardType	genjuyuroSkillCardType;

	private bool			bPlay;
	public	bool			bMove;

	private float			m_fLifeTime		= 5.0f;
	private float			m_fCurLifeTime	= 0.0f;

	private MovePlayer		movePlayer;

	private void Start()
	{
		m_esSprite			= GetComponent<exSprite>();
		// Update reads this object's vMoveDirection every frame, so a scene object named
		// "MovePlayer" must exist before a card plays.
		movePlayer			= GameObject.Find("MovePlayer").GetComponent<MovePlayer>();
	}

	private void Init()
	{
		// Stops any fade left from a previous use, so its oncomplete can't remove the card
		// mid-play.
		iTween.Stop(gameObject);

		bPlay				= false;
		bMove				= false;
		m_fLifeTime			= 5.0f;
		m_fCurLifeTime		= 0.0f;
		gameObject.transform.rotation = new Quaternion();
	}

	private void Update()
	{
		if (bPlay == true)
		{
			// Shifts x by the player's move direction times frame time, e.g. vMoveDirection.x of
			// 300 at 60 fps adds 5 units per frame; y and z stay put.
			transform.position = new Vector3(transform.position.x + movePlayer.vMoveDirection.x * Time.deltaTime, transform.position.y, transform.position.z);
			m_fCurLifeTime += Time.deltaTime;
			// Removal after more than 5 seconds of active time, independent of any fade.
			if (m_fCurLifeTime > m_fLifeTime)
			{
				bPlay = false;
				RemoveObject();
			}
		}
	}

	public void ChangeCard(int index)
	{
		Init();

		bPlay				= true;
		// Fetched again because a freshly activated pooled card can get ChangeCard before its
		// Start has run.
		m_esSprite			= GetComponent<exSprite>();
		// Restores full opacity, which an earlier fade may have left at 0.
		m_esSprite.color	= new Color(1f, 1f, 1f);
		string[] arrstr		= genjuyuroSkillCardType == GenjuyuroSkillCardType.Top ? m_arrCardTop : m_arrCardBottom;
		m_esSprite.SetSprite(m_esSprite.atlas, m_esSprite.atlas.GetIndexByName(arrstr[index]), false);
	}

	/// <summary>
	/// Alpha goes 0 to 1 over fTime seconds after fDelay seconds; the card stays live afterward.
	/// </summary>
	public void FadeIn(float fTime, float fDelay)
	{
		IncreaseAlpha(fTime, fDelay);
	}

	/// <summary>
	/// Fixed 0.2-second fade to zero, after which DecreaseAlphaComplete removes the card.
	/// </summary>
	public void FadeOut()
	{
		DecreaseAlpha(0.2f, 0.0f);
	}

	private void IncreaseAlpha(float fTime, float fDelay)
	{
		// iTween calls UpdateAlpha by name with each interpolated value and then the oncomplete
		// method by name, so these method names must not change.
		iTween.ValueTo(gameObject,
			iTween.Hash("delay", fDelay, "from", 0.0f, "to", 1.0f, "time", fTime, "onupdate", "UpdateAlpha", "oncomplete", "IncreaseAlphaComplete"));
	}

	private void IncreaseAlphaComplete()
	{

	}

	private void DecreaseAlpha(float fTime, float fDelay)
	{
		iTween.ValueTo(gameObject,
			iTween.Hash("delay", fDelay, "from", 1.0f, "to", 0.0f, "time", fTime, "onupdate", "UpdateAlpha", "oncomplete", "DecreaseAlphaComplete"));
	}

	private void DecreaseAlphaComplete()
	{
		iTween.Stop(gameObject);

		RemoveObject();
	}

	private void UpdateAlpha(float val)
	{
		// Null-checked, so a tween on an object without exSprite changes nothing.
		exSprite esSprite	= GetComponent<exSprite>();
		if (esSprite)
		{
			esSprite.color	= new Color(1f, 1f, 1f, val);
		}
	}

	public void RemoveObject()
	{
		PoolManager.GetInstance.ReentranceObject(gameObject);
	}
}

/// <summary>
/// Keeps a child wind as pool template and spawns one wind per PlaySkill.
/// </summary>
public class HaohmaruSkillController : CharacterSkill
{
	public bool bPlay;

	private HaohmaruSkillWind m_hsw;
	private readonly string m_ObjectWindName	= "haohmaru_skill_wind";


	// Use this for initialization
	void Awake ()
	{
		// AddPool dereferences m_hsw, so a direct child named exactly m_ObjectWindName must be
		// present.
		Transform windTm	= transform.FindChild(m_ObjectWindName);
		if (windTm)
		{
			m_hsw = windTm.GetComponent<HaohmaruSkillWind>();
		}
	}

	void Start()
	{
		bPlay		= false;
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void InitSkill()
	{
		bPlay		= false;
	}

	public override void PlaySkill()
	{
		// Null-checked, so when PoolManager hands back nothing no wind plays; AddPool must have
		// registered the name first.
		GameObject obj	= PoolManager.GetInstance.GetObject(m_ObjectWindName);
		if (obj)
		{
			obj.SetActive(true);
			HaohmaruSkillWind	hsw = obj.GetComponent<HaohmaruSkillWind>();
			if (hsw)
			{
				hsw.PlayCharSkill();
			}
		}
	}
	
	public override void AddPool()
	{
		PoolManager.GetInstance.AddPool(m_hsw.gameObject, 2, m_ObjectWindName);
	}

	public override void RemovePool()
	{
		PoolManager.GetInstance.RemovePool(m_ObjectWindName);
	}
}

/// <summary>
/// Wind slash that starts above the player, rushes forward, then slows, killing monsters and
/// opening treasure it passes.
/// </summary>
public class HaohmaruSkillWind : MonoBehaviour, IPool
{
	private MovePlayer movePlayer;
	private GameManager gameManager;
	private SpriteEffect spriteEffect;

	private readonly string SkillAniName	= "skill_hao_ani";

	private readonly float m_fAttackRange	= 175.0f;

	private Vector3 vNextPosition			= Vector3.zero;

	private float fMoveLength;

	private bool bPlay;

	private readonly float fLifeTime		= 2.0f;
	private static readonly float fMovingTime	= 0.5f;
	private static readonly float vTargetPosX	= 400.0f;
	/// <summary>
	/// Burst speed: 400 * (1 / 0.5) = 800 units per second, so the 0.5-second burst gains 400 units
	/// beyond the player's own motion.
	/// </summary>
	private readonly float vRealTargetPosX		= vTargetPosX * (1 / fMovingTime);

	private readonly float MaxDestroyLength	= 800.0f;//화면이 넘어가는 만큼

	private bool bMoving;

	private float m_fLifeTime		= 5.0f;
	private float m_fCurLifeTime	= 0.0f;


	void Awake ()
	{
		movePlayer					= GameObject.Find("MovePlayer").GetComponent<MovePlayer>();
		gameManager					= GameManager.GetInstance;
		spriteEffect				= GetComponent<SpriteEffect>();
	}

	private void Init()
	{
		gameObject.GetComponent<exSpriteAnimation>().PlayDefault();
		// Starts 85 units above the player, stretched to 1.5 by 2 scale.
		transform.position			= new Vector3(movePlayer.transform.position.x, movePlayer.transform.position.y + 85.0f, movePlayer.transform.position.z);
		transform.localScale		= new Vector3(1.5f, 2.0f, 1.0f);
		fMoveLength					= 0.0f;

		bPlay						= false;
		bMoving						= false;
		m_fLifeTime					= 5.0f;
		m_fCurLifeTime				= 0.0f;
	}

	void Update ()
	{
		if (bPlay == true)
		{		
			// In these four states the wind freezes: no movement, lifetime count or hits, though
			// the StartSkill coroutine keeps timing.
			if (gameManager.ePlayerState == PlayerState.ExitFury
				|| gameManager.ePlayerState == PlayerState.EnterFury
				|| gameManager.ePlayerState == PlayerState.Die
				|| gameManager.ePlayerState == PlayerState.Wait)
				return;

			// Player's x motion plus 800 units/s while bMoving, otherwise plus 200; Translate
			// applies it in local space.
			if (bMoving == true)
				vNextPosition.x				= movePlayer.vMoveDirection.x * Time.deltaTime + vRealTargetPosX * Time.deltaTime;
			else
				vNextPosition.x				= movePlayer.vMoveDirection.x * Time.deltaTime + 200.0f * Time.deltaTime;

			transform.Translate(vNextPosition);

			// Distance from the player on x only; at 800 units or more the wind is removed.
			fMoveLength				= transform.position.x - movePlayer.transform.position.x;
			fMoveLength				= Mathf.Abs(fMoveLength);
			
			if (MaxDestroyLength <= fMoveLength)
			{
				RemoveObject();
			}

			// Backup 5-second timeout of unpaused time; StartSkill normally removes the wind at 2
			// seconds.
			m_fCurLifeTime += Time.deltaTime;
			if (m_fCurLifeTime > m_fLifeTime)
			{
				bPlay = false;
				RemoveObject();
			}
			CheckDistance();
		}
	}

	public void PlayCharSkill()
	{
		Init();

		// Stopping first keeps a reused wind from carrying an older timer that would remove it
		// early.
		StopCoroutine("StartSkill");
		StartCoroutine("StartSkill");
	}

	private IEnumerator StartSkill()
	{
		bPlay				= true;
		bMoving				= true;
		// 0.5 seconds of burst, then 2.0 - 0.5 = 1.5 seconds at slow speed before removal.
		yield return new WaitForSeconds(fMovingTime);
		bMoving				= false;

		yield return new WaitForSeconds(fLifeTime - fMovingTime);
		RemoveObject();

		yield return true;
	}

	/// <summary>
	/// Runs every active frame: opens at most one closed treasure and kills each attackable, living
	/// monster within 175 units.
	/// </summary>
	private void CheckDistance()
	{
		float fToAngle					= 0.0f;

		Treasure		target	= TreasureManager.GetInstance.CheckTreasure(transform.position, m_fAttackRange);
		if (target && target.bOpened == false)
		{
			Vector3 vToTargetDirection	= target.transform.position - transform.position;

			vToTargetDirection.z		= 0;
			vToTargetDirection.Normalize();
			
			// Vector3.Angle returns 0 to 180, so the sign is set by hand: a target straight above
			// gives 90 flipped to -90, straight right gives 0.
			float fAngle				= Vector3.Angle(Vector3.right, vToTargetDirection);
			if (vToTargetDirection.y > 0) 
			{
				fAngle			*= -1;
			}
			
			fToAngle			+= fAngle;
			
			if (float.IsNaN(fAngle))
			{
				fAngle				= 0.0f;
			}
			
			EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.Hit, target.transform.position, 0);
			
			EffectManager.GetInstance.CreateAttackFlashEffect(target.transform.position, fAngle, 3, 0.4f, false, null);
			
			target.OpenTreasure();
			
			SoundManager.GetInstance.PlaySound(SoundType.TreasureBox);
		}
		
		List<MonsterLogic> tempList	= MonsterManager.GetInstance.CheckMonsterList(transform.position, m_fAttackRange);
		
		foreach (MonsterLogic mlTarget in tempList)
		{
			if (mlTarget)
			{
				// Dead monsters are skipped so they grant no combo or score again.
				if (mlTarget.eMonsterState == MonsterState.Die)
					continue;
				
				if (mlTarget.Attackable)
				{
					// PerfectKill message sits at the camera's x and current height, not at the
					// monster.
					Vector3 vPerfectMessageWind	= new Vector3(movePlayer.moveCamera.transform.position.x, movePlayer.moveCamera.GetCurCamHeight(), -15.0f);
					
					EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.Hit, mlTarget.transform.position, 0);
					EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.PerfectKill, vPerfectMessageWind, 0);
					
					gameManager.IncreaseGoodCombo(1);
					gameManager.GetBonus(BonusType.Perfect, true);
					gameManager.SetDeltaScore(GlobalValue.PerfectKillBonusScore, false, false);
					
					// Fury gains 10 per kill outside Fury, LastDash and StartDash; reaching
					// GlobalValue.FuryScore calls OnFury immediately, inside the loop.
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
					mlTarget.Die();
				}
			}
		}
	}

	public void RemoveObject()
	{
		PoolManager.GetInstance.ReentranceObject(gameObject);
	}
}

/// <summary>
/// Spawns three hawks per PlaySkill from a pool of six built from its child template.
/// </summary>
public class NakoruruSkillController : CharacterSkill
{
	public bool bPlay;

	private NakoruruSkillHawk m_nsh;
	private readonly string m_ObjectHawkName	= "nakoruru_skill_hawk";

	// Use this for initialization
	void Awake ()
	{
		Transform hawkTm	= transform.FindChild(m_ObjectHawkName);
		if (hawkTm)
		{
			m_nsh = hawkTm.GetComponent<NakoruruSkillHawk>();
		}
	}

	void Start()
	{
		bPlay		= false;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void InitSkill()
	{
		bPlay		= false;
	}

	public override void PlaySkill()
	{
		if (m_nsh)
		{
			// i of 0, 1, 2 is cast to NakoruruHawkType, giving each hawk its own lane, or in bust
			// mode a delay of 0, 0.3 or 0.6 seconds.
			for (int i = 0; i < 3; i++)
			{
				GameObject obj	= PoolManager.GetInstance.GetObject(m_ObjectHawkName);
				if (obj)
				{
					obj.SetActive(true);
					NakoruruSkillHawk	nsh = obj.GetComponent<NakoruruSkillHawk>();
					if (nsh)
					{
						nsh.PlayCharSkill((NakoruruHawkType)i);
					}
				}
			}
		}
	}

	public override void StopSkill()
	{
	}
	
	public override void AddPool()
	{
		// AddPool and RemovePool do nothing when Awake found no template.
		if (!m_nsh)
			return;
		
		PoolManager.GetInstance.AddPool(m_nsh.gameObject, 6, m_ObjectHawkName);
	}

	public override void RemovePool()
	{
		if (!m_nsh)
			return;
		
		PoolManager.GetInstance.RemovePool(m_ObjectHawkName);
	}
}

/// <summary>
/// Hawk that enters left of the camera and crosses right, in straight lanes or, with bBust set, a
/// staggered sine-wave flight.
/// </summary>
public class NakoruruSkillHawk : MonoBehaviour, IPool
{
	private MovePlayer movePlayer;
	private GameManager gameManager;
	private MoveCamera moveCam;
	private SpriteEffect spriteEffect;
	
	private readonly string SkillAniName	= "hao_ani_skill";
	private readonly float m_fAttackRange	= 150.0f;

	private readonly Vector3 vBustStartPos			= new Vector3(-400.0f, 50.0f, -2.0f);
	private readonly Vector3 vFirstStartPos			= new Vector3(-400.0f, 120.0f, -2.0f);
	private readonly Vector3 vSecondStartPos		= new Vector3(-500.0f, 0.0f, -2.0f);
	private readonly Vector3 vThirdStartPos			= new Vector3(-600.0f, -120.0f, -2.0f);
	private readonly Vector3 vFirstTargetPos		= new Vector3(800.0f, 120.0f, -2.0f);
	private readonly Vector3 vSecondTargetPos		= new Vector3(800.0f, 0.0f, -2.0f);
	private readonly Vector3 vThirdTargetPos		= new Vector3(800.0f, -120.0f, -2.0f);

	private float fMoveLength;
	private readonly float MaxDestroyLength	= 800.0f;//화면이 넘어가는 만큼

	/// <summary>
	/// Public and never set in this class; PlayCharSkill and UpdatePos both branch on it.
	/// </summary>
	public bool bBust;

	private float statckTime;

	private float m_fPosRateX;

	private float m_fLifeTime		= 5.0f;
	private float m_fCurLifeTime	= 0.0f;

	private static readonly float fTimeOfArrival	= 1.2f;
	private static readonly float vTargetPosX		= 800.0f ;
	/// <summary>
	/// Flight speed: 800 * (1.0 * 1.2) = 960 units per second.
	/// </summary>
	private static readonly float vRealTargetPosX	= vTargetPosX * (1.0f * fTimeOfArrival);

	private bool bPlay;

	private NakoruruHawkType eNkoHawkType;

	public GameObject nakoskillEffect;

	void Awake ()
	{
		movePlayer					= GameObject.Find("MovePlayer").GetComponent<MovePlayer>();
		gameManager					= GameManager.GetInstance;
		spriteEffect				= GetComponent<SpriteEffect>();
		
		if (movePlayer)
		{
			moveCam					= movePlayer.moveCamera;
		}
	}
	
	private void Init()
	{
		fMoveLength					= 0.0f;
		statckTime					= 0.0f;
		m_fPosRateX					= 0.0f;


		m_fLifeTime					= 5.0f;
		m_fCurLifeTime				= 0.0f;
	
		bPlay						= false;
		eNkoHawkType				= NakoruruHawkType.First;
	}

	void Update ()
	{
		if (bPlay == true)
		{
			// Same four paused states as the wind: no movement, hits or lifetime count.
			if (GameManager.GetInstance.ePlayerState == PlayerState.ExitFury
				|| GameManager.GetInstance.ePlayerState == PlayerState.EnterFury
				|| GameManager.GetInstance.ePlayerState == PlayerState.Die
				|| GameManager.GetInstance.ePlayerState == PlayerState.Wait)
				return;

			UpdatePos();

			m_fCurLifeTime += Time.deltaTime;
			if (m_fCurLifeTime > m_fLifeTime)
			{
				bPlay = false;
				RemoveObject();
			}
		}
	}

	private void UpdatePos()
	{
		if (movePlayer)
		{
			if (bBust == true)
			{
				// Fraction of a 1600-unit span left before x reaches camera x + 1400; starting at
				// camera x - 400 gives 1800 / 1600 = 1.125.
				m_fPosRateX					= ((moveCam.transform.position.x + 1400.0f) - transform.position.x) / 1600.0f;


				// Height is camera y + 50 plus a 140-unit sine swing: rate 1.125 gives sin(2.25π)
				// ≈ 0.707, about +99, and at camera x + 600 the rate is 0.5 and the offset 0.
				transform.position			= new Vector3(movePlayer.vMoveDirection.x * Time.deltaTime + 
				                                          vRealTargetPosX * Time.deltaTime + transform.position.x,
				                                          moveCam.transform.position.y + vBustStartPos.y
				                                          + Mathf.Sin(2 * Mathf.PI * m_fPosRateX) * 140.0f, -2.0f);
			}
			else
			{
				// Lane mode: straight along local x at player speed plus 960 units/s.
				transform.Translate(movePlayer.vMoveDirection.x * Time.deltaTime + vRealTargetPosX * Time.deltaTime, 0.0f, 0.0f);
			}

			// Hits are checked after moving; then removal once 800 or more units from the player
			// on x.
			CheckDistance();

			fMoveLength				= transform.position.x - movePlayer.transform.position.x;
			fMoveLength				= Mathf.Abs(fMoveLength);
			
			if (MaxDestroyLength <= fMoveLength)
			{
				RemoveObject();
			}
		}
	}

	private void CheckDistance()
	{
		float fToAngle				= 0.0f;
		
		Treasure		target	= TreasureManager.GetInstance.CheckTreasure(transform.position, m_fAttackRange);
		if (target && target.bOpened == false)
		{
			Vector3 vToTargetDirection	= target.transform.position - transform.position;
			
			vToTargetDirection.z		= 0;
			vToTargetDirection.Normalize();
			
			float fAngle				= Vector3.Angle(Vector3.right, vToTargetDirection);
			if (vToTargetDirection.y > 0) 
			{
				fAngle			*= -1;
			}
			
			fToAngle			+= fAngle;
			
			if (float.IsNaN(fAngle))
			{
				fAngle				= 0.0f;
			}

			EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.Hit, target.transform.position, 0);
			
			EffectManager.GetInstance.CreateAttackFlashEffect(target.transform.position, fAngle, 3, 0.4f, false, null);
			
			target.OpenTreasure();
			
			SoundManager.GetInstance.PlaySound(SoundType.TreasureBox);
		}
		
		List<MonsterLogic> tempList	= MonsterManager.GetInstance.CheckMonsterList(transform.position, m_fAttackRange);
		
		foreach (MonsterLogic mlTarget in tempList)
		{
			if (mlTarget)
			{
				if (mlTarget.eMonsterState == MonsterState.Die)
					continue;
				
				if (mlTarget.Attackable)
				{
					Vector3 vPerfectMessageWind	= new Vector3(movePlayer.moveCamera.transform.position.x, movePlayer.moveCamera.GetCurCamHeight(), -15.0f);
					
					EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.Hit, mlTarget.transform.position, 0);
					EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.PerfectKill, vPerfectMessageWind, 0);
					
					gameManager.IncreaseGoodCombo(1);
					gameManager.GetBonus(BonusType.Perfect, true);
					gameManager.SetDeltaScore(GlobalValue.PerfectKillBonusScore, false, false);
					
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
					mlTarget.Die();
				}
			}
		}
	}

	public void RemoveObject()
	{
		PoolManager.GetInstance.ReentranceObject(gameObject);
	}

	public void PlayCharSkill(NakoruruHawkType eHawkType)
	{
		Init();

		// With the low-quality setting the trail is switched off.
		if (UserInfoManager.GetInstance.settingInfo.bLowQuality)
		{
			TrailRenderer tra	= GetComponent<TrailRenderer>();
			if (tra)
			{
				tra.enabled		= false;
			}
		}
		
		transform.parent		= EffectManager.GetInstance.transform;
		
		if (movePlayer)
		{
			if (bBust == true)
			{
				// Bust: all hawks start at one camera-relative point and StartWaitForSkillTime
				// sets bPlay later, so they leave one after another.
				transform.position	= moveCam.transform.position + vBustStartPos;
				
				StopCoroutine("StartWaitForSkillTime");
				StartCoroutine("StartWaitForSkillTime", 0.3f * (int)eHawkType);
			}
			else
			{
				// Lane mode: all start at once, each 100 units further back and 120 units lower
				// than the last.
				bPlay				= true;

				switch (eHawkType)
				{
				case NakoruruHawkType.First:
					transform.position	= moveCam.transform.position + vFirstStartPos;		break;
				case NakoruruHawkType.Second:
					transform.position	= moveCam.transform.position + vSecondStartPos;		break;
				case NakoruruHawkType.Third:
					transform.position	= moveCam.transform.position + vThirdStartPos;		break;
				}
			}
		}

		if (nakoskillEffect)
		{
			nakoskillEffect.SetActive(!UserInfoManager.GetInstance.settingInfo.bLowQuality);
		}

		// Forces z to -2; the x and y written here are world values assigned as local ones under
		// the EffectManager parent.
		transform.localPosition	= new Vector3(transform.position.x, transform.position.y, -2.0f);
	}

	/// <summary>
	/// Holds the hawk still for fTime seconds, then lets Update move it.
	/// </summary>
	private IEnumerator StartWaitForSkillTime(float fTime)
	{
		yield return new WaitForSeconds(fTime);
		
		bPlay					= true;

		yield return true;
	}
}
