using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class GameManager : MonoBehaviour
{
	public CutScene[] cutScene = new CutScene[3];
	[NonSerialized]
	public int nGameOrb = 0;

	[NonSerialized]
	public string szGoldBonus = null;
	[NonSerialized]
	public string szRubyBonus = null;

	[NonSerialized]
	public int nKillCount = 0;

	[NonSerialized]
	public string szScore = null;
	[NonSerialized]
	public string szAddScore = null;

	[NonSerialized]
	public float fFuryScore = 0;
	[NonSerialized]
	public float fFuryGainUpScore = 0;

	[NonSerialized]
	public int nPetExp = 0;

	[NonSerialized]
	public float fStamina = 30f;

	[NonSerialized]
	public PlayerState ePlayerState;
	private PlayerState eSavePlayerState = PlayerState.Last;
	private PlayerState m_ePlayerSaveState;

	static private GameManager sInstance = null;
	static public GameManager GetInstance
	{
		get
		{
			if (sInstance == null)
			{
				sInstance = FindObjectOfType(typeof(GameManager)) as GameManager;
			}
			if (sInstance == null)
			{
				GameObject go = new GameObject("GameManager");
				sInstance = go.AddComponent<GameManager>();
			}

			return sInstance;
		}
	}

	void OnApplicationQuit()
	{
		sInstance = null;
	}

	[NonSerialized]
	public bool bMissionComplete = false;

	private float fMoveSpeed = GlobalValue.DefaultSpeed;	// 이동속도.
	private float m_fFurySpeed;
	public float GetMoveSpeed
	{
		get
		{
			if (ePlayerState == PlayerState.Fury ||
				ePlayerState == PlayerState.ExitFury ||
				ePlayerState == PlayerState.EnterFury)
			{
				return m_fFurySpeed;
			}

			return fMoveSpeed;
		}
		set
		{
			if (ePlayerState == PlayerState.Fury ||
				ePlayerState == PlayerState.ExitFury ||
				ePlayerState == PlayerState.EnterFury)
			{
				m_fFurySpeed = value;
			}
			else
			{
				fMoveSpeed = value;
			}
		}
	}
	public float GetAttackRange
	{
		get
		{
			float AttackRange_ = GlobalValue.AttackRange;
			if (GlobalValue.bAttackAddRangeHit)
				AttackRange_ += GlobalValue.AttackAddtionRangeHit;

			if (GlobalValue.bAttackAddRangeItem)
				AttackRange_ += GlobalValue.AttackAddtionRangeHit;

			return AttackRange_;
		}
	}

	[NonSerialized]
	public string szAccumDistance = null;	// 총 달린거리.
	private float fTickDistance = 0;

	public bool bIncreaseRng;	// 사거리 증가 유무
	public bool bMagnet;		// 자석 사용 유무
	public bool bPetMagnet;		// 팻 자석효과 유무

	private string m_szGoodKillCombo = null;
	public int goodKillCombo {
		get { return GlobalUtil.GetSecureInteger(m_szGoodKillCombo); }
	}
	[NonSerialized]
	public int nMaxComboCount = 0;
	public float fComboCheckTick;

	private int m_nComboBonus;
	public int comboBonus {
		get { return m_nComboBonus; }
		set {
			m_nComboBonus = value;
		}
	}

	private List<MyConsumeInfo> m_selectItemInfo;
	public List<MyConsumeInfo> selectItemInfo {
		get { return m_selectItemInfo; }
		set {
			m_selectItemInfo = value;
		}
	}

	private int[] arrWeaponKeys;

	public bool bGlidable;		// 글라이드 유무
	public bool bGlide = false;	// 글라이드 상태
	public bool bUsingGlide = false;

	public bool bFuryStart;		// 설정된 초기 스킬 소지 유무

	public bool bAutoAttack;	// 무기 자동
	public bool bHide;		// 은신
	public bool bDoubleScore;	// 점수 2배
	public bool bShield;		// 방어막
	public bool bDoublePetExp;	// 팻 경험치 2배

	public bool bWing;

	public bool bTutorial = false;
	public bool bNewbieMode = false;

	public bool bDirectScene = false;	// 연출 유무

	public bool bAgritainment;  //특정 npc와 어울림

	public bool bHelper;

	public int nTotalBounsPerDist {
        get { return m_nTotalBounsPerDist; }
    }
	private int m_nTotalBounsPerDist = 0;
	private int m_nTotalBounsPerDistCount = 0;

	public float furyMultipler {
		get { return m_fFuryMultiplier; }
		set {
			m_fFuryMultiplier = value;
		}
	}
	private float m_fFuryMultiplier = 1.0f;
	private float m_fSaveFuryMultiplier = 1.0f;

	public int nJumpMaxCount = 2;		        	// 설정 Max 점프.
	public readonly int nDefaultJumpCount = 2;		// 기본 Max 점프.

	public bool bInputLock;

	public float fMaxGlideTime;		// 설정된 최대 글라이드 시간
	public float fCurrentGlideTime; // 현재 글라이드 시간

	public bool bCurCharMan = true;		// 현재 플레이어의 성별

	public bool bFlyMode = false;	// 약 1000m당 한번씩 한방향으로 Up 또는 Down 반복

	public float fNewbieMaxDistance = 200f;				// 초보자 모드 최대 이동거리
	public float fNewbieCurDistance = 0;			// 초보자 모드 현재 이동거리	

	public string szHeartCount = "0";

	public GameObject LeftButtonPos;
	public GameObject RightButtonPos;

	public bool bRelayState;		// 변신 상태 인지, 변신은 한 게임에 한번만 사용 가능

	public GameFrame gameFrame;
	public HeartPanel heartPanel;
	public HelperPanel helperPanel;

	public UILabelCustom labelDistance;
	public UILabelCustom labelScore;

	public ComboText comboText;
	public CutSceneText[] cutsceneText;
	public ComboEffect comboEffect;

	public UILabel labelSpeed;
	public UILabel labelKillCount;
	public UILabel labelFPS;

	public UILabel labelJumpDuration;
	public UILabel labelGameOrb;

	public MovePlayer movePlayer;
	public MoveCamera moveCamera;
	public MovePet movePet;
	public GameObject characterShadow;

	public GameShopItemViewer gameShopItemViewer;

	private BGDarkenLayer m_darkenLayer;

	private float fAccum = 0;
	private int nFrames = 0;

	// 2011.09.23 - Input KeyEscape 버튼을 두번 입력하면 MsgBox 가 Duplicate 되는 문제로 인해 막는 코드 추가.
	bool bDuplicateQuit;

	private bool bPause = false; // 일시정지 구분용.
	float fSaveSpeed = 0.0f;		// Boost시 원래 속도
	float fPauseSaveSpeed = 0.0f;	// Pause시 원래 속도

	void Start()
	{
		if (sInstance == null)
			sInstance = this;

		if (labelFPS)
		{
			if (GlobalValue.IsGameNet)
				labelFPS.gameObject.SetActive(true);
		}

		StartCoroutine(ReqFPS());

		bDuplicateQuit = false;

		GameObject darkenBG = GameObject.Find("BGDarkenLayer");
		if (darkenBG) {
			m_darkenLayer = darkenBG.GetComponent<BGDarkenLayer>();
		}
	}

	IEnumerator ReqFPS()
	{

		while (true)
		{
			float fps = fAccum / nFrames;
			if (labelFPS)
				labelFPS.text = fps.ToString("F2");
			fAccum = 0.0f;
			nFrames = 0;

			yield return new WaitForSeconds(0.5f);
		}
	}

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape) &&
				!bDuplicateQuit &&
				!LoadManager.GetInstance.loading) {
			bDuplicateQuit = true;

			if (((ePlayerState != PlayerState.Wait) || (ePlayerState != PlayerState.Pause)))
			{
				SetPause(PlayerState.Pause);
			}

			MessageBoxManager.GetInstance.AddMessageBox(
					MBStyle.OK_Cancel,
					"Notice",
					GlobalText.GetInstance.GetLocalMessage(14),
					"mbExit",
					gameObject,
					"ConfirmExit");
		}

		UpdateGlide();

		if (GlobalValue.DevMode == 0 || GlobalValue.DevMode == 10)
		{
			if (labelSpeed)
				labelSpeed.text = "SPEED : " + GetMoveSpeed;
		}

		if (labelDistance && movePlayer && fTickDistance >= 50f) {
			UpdateDistanceText();
			fTickDistance = 0;

			UpdateScoreText();

			RivalManager.GetInstance.UpdateRivalDistance();
		}

		bool bCanRun = ePlayerState != PlayerState.Die &&
				ePlayerState != PlayerState.Pause &&
				ePlayerState != PlayerState.Wait;

		if (bCanRun) {
			float deltaMove = GetMoveSpeed * Time.deltaTime;
			float accumDistance = GlobalUtil.GetSecureFloat(szAccumDistance);
			accumDistance += deltaMove;
			GlobalUtil.SetSecureFloat(out szAccumDistance, accumDistance);

			fTickDistance += deltaMove;

			if (bNewbieMode && !bTutorial) {
				fNewbieCurDistance += deltaMove; // 초보자 모드 달린 거리 갱신
			}
		}

		fAccum += Time.timeScale / Time.deltaTime;
		nFrames++;
	}

	void UpdateGlide () {
		if (bGlide) {
			fCurrentGlideTime += Time.deltaTime;

			if (fMaxGlideTime < fCurrentGlideTime)
			{ // 글라이드가 켜져있는 시간
				OffGlide();
			}
		}
	}

	void ConfirmExit(bool bOK)
	{
		if (bOK)
		{
			Application.Quit();
		}
		else
		{
			if (gameFrame.gamePauseWindow.transform.localPosition.y != 0) {
				SetPause(PlayerState.Play);
			}
		}

		bDuplicateQuit = false;
	}

	public void Reset()
	{
		if (characterShadow) {
			characterShadow.SetActive(!UserInfoManager.GetInstance.settingInfo.bLowQuality);
		}

		if (comboEffect) {
			comboEffect.gameObject.SetActive(!UserInfoManager.GetInstance.settingInfo.bLowQuality);
		}

		if (bTutorial)
		{
			GlobalValue.DefaultSpeed = 500;
			GetMoveSpeed = 500;
		}
		else
		{
			GlobalValue.DefaultSpeed = UserInfoManager.GetInstance.gameDataCollection.GameData[0].NormalSpeed;
			GetMoveSpeed = UserInfoManager.GetInstance.gameDataCollection.GameData[0].NormalSpeed;
		}

		m_fFurySpeed = 600;

		GlobalUtil.SetSecureFloat(out szAccumDistance, 0f);
		fTickDistance = 0;

		Time.timeScale = 1;

		ePlayerState = PlayerState.Play;

		nGameOrb = 0;

		nKillCount = 0;

		GlobalUtil.SetSecureInteger(out szScore, 0);
		GlobalUtil.SetSecureFloat(out m_szFinalScore, 0);
		if (labelScore) {
			labelScore.text = GlobalUtil.GetSecureInteger(szScore).ToString();
		}

		GlobalUtil.SetSecureInteger(out szAddScore, 0);

		fFuryScore = 0f;
		gameFrame.UpdateFury();

		fFuryGainUpScore = 0f;

		fComboCheckTick = 0f;
		GlobalUtil.SetSecureInteger(out m_szGoodKillCombo, 0);

		nMaxComboCount = 0;

		if (movePlayer)
		{
			movePlayer.SetFury(false);
		}

		StopAllCoroutines();

		GlobalValue.AttackRange = GlobalValue.DefaultAttackRange;
		bIncreaseRng = false;
		bMagnet = false;
		bAutoAttack = false;
		bHide = false;
		bDoubleScore = false;
		bDoublePetExp = false;
		bWing = false;
		bMissionComplete = false;
		bRelayState = false;
		bUsingGlide = false;

		InitGlide();

		GlobalValue.bAttackAddRangeHit = false;
		GlobalValue.bAttackAddRangeItem = false;

		movePlayer.SetIncreaseRange(false);

		fSaveSpeed = GetMoveSpeed;	// 원래 속도 초기화.

		gameShopItemViewer.Init();

		IncreaseItemTime(0);

		if (GlobalValue.bGuest || bTutorial) {
			SetDataGuest();
		} else {
			SetData();
			helperPanel.SetData();
		}

		ResetGoodCombo();

		if (labelDistance) {
			labelDistance.text = "0 m";
		}

		m_fFuryMultiplier = 1f;
		m_nTotalBounsPerDist = 0;
		m_nTotalBounsPerDistCount = 0;

		// Add Score 관련 데이터
		m_fAddScoreRate = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].AddScoreRate;

		GlobalUtil.SetSecureInteger(out szGoldBonus, 0);
		GlobalUtil.SetSecureInteger(out szRubyBonus, 0);

		SwapControl(UserInfoManager.GetInstance.settingInfo.bInverseControl);

		if (m_darkenLayer) {
			m_darkenLayer.ResetColor();
		}
	}

	private float m_fAddScoreRate = 0f;
	private string m_szFinalScore = null;

	public void InitGlide () {
		bGlide = false;
		gameFrame.InitGlide();
	}

	public void OnGlide () {
		if (bGlidable) {
			bGlide = true;

			fCurrentGlideTime = 0.0f;	// 글라이드 시간 체크.

			movePlayer.vMoveDirection.y = 0;
			movePlayer.PlayAnimation(XAnimationType.Glide);

			bUsingGlide = true;
		}
	}

	public void OffGlide () {
		InitGlide();
		fCurrentGlideTime = 0.0f;

		if (ePlayerState != PlayerState.Die) {
			movePlayer.PlayAnimation(XAnimationType.Run);
		}
	}

	private void SetDataGuest()
	{
		nJumpMaxCount = 2;        //점프 2회
		GlobalValue.OriginAttackRange = 200;
		GlobalValue.DefaultAttackRange = 200;
		GlobalValue.AttackRange = 200;
		bGlidable = false;
		bGlide = false;

		fMaxGlideTime = 1;		// 최대 글라이드 유지시간 (바로 잠광)
		fCurrentGlideTime = 0;  // 현재 글라이드 시간
		bCurCharMan = true;		// 캐릭터 현재 성별

		GlobalValue.PerfectKillRate = 0.5f;  // 초보자 강제 설정값 - 전투 시퀀스에 따라 확률 체크
		GlobalUtil.SetSecureInteger(out szAddScore, 0);
		fFuryGainUpScore = 0;

		bNewbieMode = true;           //초보자 모드 강제 설정

		// Heart 설정
		GlobalUtil.SetSecureInteger(out szHeartCount, 1);

		heartPanel.Reset();                 //하트 패널 갱신 및 하트 개수 조절
		heartPanel.Create();

		if (movePet.gameObject.activeSelf) {
			movePet.gameObject.SetActive(false);
		}

		GlobalValue.bActiveMonScore = true;
		// 1.0f 일때 100% 의 골드 획득
		GlobalValue.RewardScorePerGold = 0.01f;
		// 7.0f 초간 돌진스피드 Fever
		GlobalValue.DefaultStartDashTime = 7.0f;
		// 15.0f 초간 Fury 필 발동
		GlobalValue.DefaultFuryDashTime = 15.0f;
		// 4.0f 초간 Last Dash 발동
		GlobalValue.DefaultLastDashTime = 4.0f;
		// 3.0f 초간 돌진스피드 발동
		GlobalValue.DefaultDashTime = 3.0f;
		// 4.0f 초간 무적 - 코인먹을 때
		GlobalValue.DefaultHideTime = 4.0f;
		// 4.0f 초간 공격범위 증가
		GlobalValue.DefaultIncreaseRngTime = 4.0f;
		// 몬스터 Kill 때마다 추가되는 Score
		GlobalValue.DistScoreBonus = 2;

		bFuryStart = false;			// Fury 아이템 기본 소지 해제
	}

	private void SetData()
	{
		UserInfo userInfo = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0];
		GameStart gameStart = UserInfoManager.GetInstance.gamestartCollection.GameStart[0];

		int ClassJump = userInfo.ClassJump;

		if (ClassJump < 2)
			ClassJump = 2;

		nJumpMaxCount = ClassJump;

		float AttackRadius = userInfo.AttackRadius;
		float AttackDelay = userInfo.AttackDelay;
		if (float.IsNaN(AttackDelay) || AttackDelay < 0.0f) AttackDelay = 0.0f;

		if (GlobalValue.IsLog)
			Debug.Log("AttackDelay " + AttackDelay.ToString());

		GlobalValue.AttackDelay = (AttackDelay == 0.0f) ? 0.0f : AttackDelay / 1000f;
		movePlayer.attackCoolDownTime = GlobalValue.AttackDelay;

		if (float.IsNaN(AttackRadius))
			AttackRadius = 150.0f;
		else if (AttackRadius <= 0.0f)
			AttackRadius = 150.0f;

		GlobalValue.OriginAttackRange = AttackRadius;
		GlobalValue.DefaultAttackRange = AttackRadius;
		GlobalValue.AttackRange = AttackRadius;

		if (movePet)
		{
			IncreaseItemTime(0.0f);
			movePet.SetData();
		}

		int ClassGender = userInfo.ClassGender;
		if (float.IsNaN(ClassGender) || ClassGender <= 0)
			ClassGender = 1;
		bCurCharMan = (ClassGender == 1) ? true : false;

		float fWeaponPerfectRate = userInfo.WeaponPerfectRate;

		if (fWeaponPerfectRate == 0 || float.IsNaN(fWeaponPerfectRate)) {
			fWeaponPerfectRate = 0.5f;
			Debug.Log("FirstCharacter WeaponePerfectRate Data Error - Inject Default Value 0.5");
		}

		GlobalValue.PerfectKillRate = fWeaponPerfectRate;

		if (gameShopItemViewer) {
			gameShopItemViewer.SetData(selectItemInfo);
			gameShopItemViewer.Create();
		}

		if (!bTutorial) {
			fFuryGainUpScore = userInfo.FuryGainUP;
			GlobalUtil.SetSecureInteger(out szAddScore, userInfo.AddScore);
		}

#if true
		// 초보자 모드
		bNewbieMode = (userInfo.NewbieMode == 1 || bTutorial) ? true : false;
		if (bNewbieMode) {
			bNewbieMode = true;
			fNewbieMaxDistance = userInfo.NewbieDistance;
			fNewbieCurDistance = 0f;

			if (GlobalValue.IsLog) {
				Debug.Log("초보자모드 쉴드 수 는 = " + userInfo.NewbieShieldCount);
				Debug.Log("초보자모드 이동거리는 = " + userInfo.NewbieDistance);
			}
		}
#endif
		movePlayer.CheckShieldShopItem();

		GlobalUtil.SetSecureInteger(out szHeartCount, gameStart.MyHeartCount);

		if (GlobalUtil.GetSecureInteger(szHeartCount) < 0)
			GlobalUtil.SetSecureInteger(out szHeartCount, 0);

		if (GlobalValue.IsLog)
			Debug.Log("남은 하트 수 : " + GlobalUtil.GetSecureInteger(szHeartCount));

		heartPanel.Reset();
		heartPanel.Create();

		bGlidable = (userInfo.ClassGlide == 0.0f) ? false : true;
		bGlide = false;

		fMaxGlideTime = userInfo.ClassGlide;
		fCurrentGlideTime = 0.0f;

		bFuryStart = (userInfo.ClassFuryStart == 0) ? false : true;

		if (bTutorial)
			bFuryStart = false;

		// 적 이펙트 보여줌 OR 안 보여줌
		GlobalValue.bActiveMonScore = (gameStart.ActiveMonsScore == 0) ? false : true;

		if (float.IsNaN(gameStart.GoldRate) || gameStart.GoldRate <= 0.0f)
			GlobalValue.RewardScorePerGold = 0.01f;
		else
			GlobalValue.RewardScorePerGold = gameStart.GoldRate;

		// Dash TIme
		if (float.IsNaN(gameStart.StartDashTime) || gameStart.StartDashTime <= 0.0f)
			GlobalValue.DefaultStartDashTime = 7.0f;
		else
			GlobalValue.DefaultStartDashTime = gameStart.StartDashTime;

		if (float.IsNaN(gameStart.FuryDashTime) || gameStart.FuryDashTime <= 0.0f)
			GlobalValue.DefaultFuryDashTime = 15.0f;
		else
			GlobalValue.DefaultFuryDashTime = gameStart.FuryDashTime;

		if (float.IsNaN(gameStart.LastDashTime) || gameStart.LastDashTime <= 0.0f)
			GlobalValue.DefaultLastDashTime = 4.0f;
		else
			GlobalValue.DefaultLastDashTime = gameStart.LastDashTime;

		if (float.IsNaN(gameStart.DashTime) || gameStart.DashTime <= 0.0f)
			GlobalValue.DefaultDashTime = 3.0f;
		else
			GlobalValue.DefaultDashTime = gameStart.DashTime;

		if (float.IsNaN(gameStart.HideTime) || gameStart.HideTime <= 0.0f)
			GlobalValue.DefaultHideTime = 4.0f;
		else
			GlobalValue.DefaultHideTime = gameStart.HideTime;

		if (float.IsNaN(gameStart.IncreaseRangeTime) || gameStart.IncreaseRangeTime <= 0.0f)
			GlobalValue.DefaultIncreaseRngTime = 4.0f;
		else
			GlobalValue.DefaultIncreaseRngTime = gameStart.IncreaseRangeTime;

		if (float.IsNaN(gameStart.DistScoreBonus) || gameStart.DistScoreBonus <= 0)
			GlobalValue.DistScoreBonus = 2;
		else
			GlobalValue.DistScoreBonus = gameStart.DistScoreBonus;

		float fIncreaseItemTime = userInfo.ItemConTime;
		if (float.IsNaN(fIncreaseItemTime))
			fIncreaseItemTime = 0.0f;

		IncreaseItemTime(fIncreaseItemTime); // 아이템 시간 증가 *100 %
	}

	public void IncreaseItemTime(float p_fIncreaceItemTime)
	{
		GlobalValue.ItemInDecreaseTime = p_fIncreaceItemTime;

		GlobalValue.StartDashTime = GlobalValue.DefaultStartDashTime + GlobalValue.ItemInDecreaseTime;
		GlobalValue.FuryDashTime = GlobalValue.DefaultFuryDashTime + GlobalValue.ItemInDecreaseTime;
		GlobalValue.LastDashTime = GlobalValue.DefaultLastDashTime + GlobalValue.ItemInDecreaseTime;
		GlobalValue.DashTime = GlobalValue.DefaultDashTime + GlobalValue.ItemInDecreaseTime;
		GlobalValue.NormalHideTime = GlobalValue.DefaultHideTime + GlobalValue.ItemInDecreaseTime;
		GlobalValue.IncreaseRngTime = GlobalValue.DefaultIncreaseRngTime + GlobalValue.ItemInDecreaseTime;
	}

	public void ToggleTutorial()
	{
		if (bTutorial)
		{
			bTutorial = false;

			TutorialManager.GetInstance.inputLock = false;
			TutorialManager.GetInstance.tutorialText.SetActive(false);
		}
		else
		{
			bTutorial = true;

			TutorialManager.GetInstance.inputLock = true;
			TutorialManager.GetInstance.tutorialText.SetActive(true);
		}
	}

	public void BeginGame()
	{
		if (gameFrame != null) {
			gameFrame.BeginGame();
		}
	}

	public bool SetPause(PlayerState eState)
	{
		if (GlobalValue.IsLog)
			Debug.Log(ePlayerState.ToString() + " : " + eState.ToString());

		if (ePlayerState == eState)
			return false;

		if (eState == PlayerState.Pause && !bDuplicateQuit)
		{
			UpdateScoreText();
			UpdateDistanceText();

			if (ePlayerState == PlayerState.Wait ||
					ePlayerState == PlayerState.Die ||
					ePlayerState == PlayerState.LastDash)
				return false;
		}

		if (eState == PlayerState.Pause || eState == PlayerState.Die)
		{
			fPauseSaveSpeed = GetMoveSpeed;

			Time.timeScale = 0;
			GetMoveSpeed = 0;

			m_ePlayerSaveState = ePlayerState;
			ePlayerState = eState;

			if (!bTutorial) {
				SoundManager.GetInstance.PlayBG(false);
				SoundManager.GetInstance.PlayFuryBG(false);
			}
		}
		else if (eState == PlayerState.Wait)
		{
			Time.timeScale = 1;
			GetMoveSpeed = GlobalValue.DefaultSpeed;

			fPauseSaveSpeed = GetMoveSpeed;

			ePlayerState = eState;

			SoundManager.GetInstance.PlayBG(false);
			SoundManager.GetInstance.PlayFuryBG(false);
		}
		else
		{
			Time.timeScale = 1;

			// Wait 상태였다가 Play 로 들어가는 경우 예외처리
			if (ePlayerState == PlayerState.Wait)
			{
				ePlayerState = eState;
				GetMoveSpeed = GlobalValue.DefaultSpeed;
			}
			else
			{
				ePlayerState = m_ePlayerSaveState;
				GetMoveSpeed = fPauseSaveSpeed;
			}

			if (ePlayerState == PlayerState.Pause ||
				ePlayerState == PlayerState.Wait ||
				ePlayerState == PlayerState.Die ||
				ePlayerState == PlayerState.LastDash)
				return false;

			if (ePlayerState == PlayerState.Fury ||
				ePlayerState == PlayerState.ExitFury ||
				ePlayerState == PlayerState.EnterFury) {
				SoundManager.GetInstance.PlayFuryBG(true);
			} else {
				SoundManager.GetInstance.PlayBG(true);
			}
		}

		return true;
	}

	private void OnPause() {
		SetPause(PlayerState.Pause);
	}

	public void	OnLastDash()
	{
		if (ePlayerState == PlayerState.Dash)
			return;

		if (movePlayer)
		{
			// 은신 때문에 Pausing 풀어줌

			ePlayerState = PlayerState.Pause;

			GlobalValue.AttackRange = GlobalValue.DefaultAttackRange;

			StartCoroutine("StartLastDash");
		}
	}

	IEnumerator StartLastDash()
	{
		movePlayer.StartLastDash();

		yield return new WaitForSeconds(0.4f);

		Vector3 vLastDashEffectPos = new Vector3(moveCamera.transform.position.x, moveCamera.GetCurCamHeight(), -15f);
		EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.LastDash, vLastDashEffectPos);

		yield return new WaitForSeconds(0.3f);

		bMagnet = true;

		movePlayer.WakeUpLastDash();

		ePlayerState = PlayerState.LastDash;

		movePlayer.SetShield(false, false);

		if (movePet)
		{
			movePet.SetDash(true);
		}

		fSaveSpeed = GetMoveSpeed;

		GetMoveSpeed = fSaveSpeed * 3f;

		movePlayer.SetLast(true);
		yield return new WaitForSeconds(GlobalValue.LastDashTime);

		bMagnet = false;

		GetMoveSpeed = fSaveSpeed;

		if (movePlayer)
		{
			movePlayer.SetLast(false);
		}

		if (movePet)
		{
			movePet.SetDash(false);
		}

		movePlayer.PlayAnimation(XAnimationType.Death);

		movePlayer.SetShield(bShield, false);

		movePlayer.goFuryEffect.SetActive(false);

		yield return true;
	}

	public void	OnDash()
	{
		if (ePlayerState != PlayerState.Play)
			return;

		if (movePlayer)
		{
			// 은신 때문에 Pausing 풀어줌

			ePlayerState = PlayerState.Pause;

			GlobalValue.AttackRange = GlobalValue.DefaultAttackRange;

			StartCoroutine("StartDash");
		}
	}

	public void OnReviveDash()
	{
		if (ePlayerState != PlayerState.Die)
			return;

		if (movePlayer)
		{
			SoundManager.GetInstance.PlayBG(true);
			SoundManager.GetInstance.PlaySound(SoundType.Dash);

			// 은신 때문에 Pausing 풀어줌

			ePlayerState = PlayerState.Pause;

			movePlayer.bCheckDown = false;
			StartCoroutine("StartReviveDash");
		}
	}

	IEnumerator StartReviveDash()
	{
		SoundManager.GetInstance.PlaySound(SoundType.Dash);

		ePlayerState = PlayerState.Dash;
		bMagnet = true;

		fSaveSpeed = GetMoveSpeed;
		GetMoveSpeed = GlobalValue.DefaultSpeed * 3f;

		if (movePlayer)
		{
			movePlayer.SetDash(true);
		}

		if (movePet)
		{
			movePet.SetDash(true);
		}

		// 실드사용시 실드중지
		movePlayer.SetShield(false, false);

		yield return new WaitForSeconds(GlobalValue.DashTime);

		OnHide(GlobalValue.BonusHideTime);

		bMagnet = false;

		GetMoveSpeed = fSaveSpeed;
		ePlayerState = PlayerState.Play;

		if (movePlayer)
		{
			movePlayer.SetDash(false);
		}

		if (movePet)
		{
			movePet.SetDash(false);
		}

		movePlayer.SetShield(bShield, false);
		BlockGroupManager.GetInstance.StartSafeArea();

		movePlayer.PlayAnimation(XAnimationType.Run);

		if (movePlayer.bReserveFuryTime) {
			OnFury();
			movePlayer.bReserveFuryTime = false;
		}

		yield return true;
	}

	public void	OnIncreaseRange()
	{
		if (movePlayer)
		{
			StopCoroutine("StartIncreaseRange");

			StartCoroutine("StartIncreaseRange");
		}
	}

	IEnumerator StartDash()
	{
		SoundManager.GetInstance.PlaySound(SoundType.Dash);
		EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.FuryRipple, movePlayer.transform.position);

		ePlayerState = PlayerState.Dash;
		bMagnet = true;

		fSaveSpeed = GetMoveSpeed;

		GetMoveSpeed = fSaveSpeed * 3f;

		if (movePlayer)
		{
			movePlayer.SetDash(true);
		}

		if (movePet)
		{
			movePet.SetDash(true);
		}

		// 실드사용시 실드중지
		movePlayer.SetShield(false, false);

		yield return new WaitForSeconds(GlobalValue.DashTime * 0.75f);

		// 아이템먹어서 속도 up
		float fFurySpdDelta = ((GetMoveSpeed - fSaveSpeed) / (GlobalValue.DashTime * 0.25f)) * 0.1f;

		while (GetMoveSpeed > fSaveSpeed)
		{
			GetMoveSpeed -= fFurySpdDelta;
			yield return new WaitForSeconds(0.1f);
		}

		bMagnet = false;
		GetMoveSpeed = fSaveSpeed;
		ePlayerState = PlayerState.Play;

		if (movePlayer)
		{
			movePlayer.SetDash(false);
		}

		if (movePet)
		{
			movePet.SetDash(false);
		}
		movePlayer.SetShield(bShield, false);

		movePlayer.PlayAnimation(XAnimationType.Run);

		BlockGroupManager.GetInstance.StartSafeArea();

		if (movePlayer.bReserveFuryTime) {
			OnFury();
			movePlayer.bReserveFuryTime = false;
		}

		yield return true;
	}

	IEnumerator StartIncreaseRange()
	{
		float fSaveRange = GlobalValue.DefaultAttackRange;
		bIncreaseRng = true;

		// 범위 증가 사거리 설정.
		GlobalValue.bAttackAddRangeItem = true;

		if (movePlayer)
		{
			movePlayer.SetIncreaseRange(true);
		}

		yield return new WaitForSeconds(GlobalValue.IncreaseRngTime);

		GlobalValue.AttackRange = fSaveRange;
		bIncreaseRng = false;

		if (movePlayer)
		{
			movePlayer.SetIncreaseRange(false);
		}

		yield return true;
	}

	public void	OnFury()
	{
		// Start Dash 시간 중간에 fury 들어가는 경우 체크
		if (GetInstance.ePlayerState == PlayerState.StartDash)
			OnEndStartDash();

		if (ePlayerState == PlayerState.Fury)
			return;

		if (ePlayerState == PlayerState.Dash) {
			movePlayer.bReserveFuryTime = true;
			return;
		}

		if (movePlayer)
		{
			// 은신 때문에 Pausing 풀어줌
			ePlayerState = PlayerState.Pause;

			StopCoroutine("StartIncreaseRange");
			StopCoroutine("StartDash");
			StopCoroutine("StartReviveDash");

			GlobalValue.AttackRange = GlobalValue.MaxAttackRange;
			GlobalValue.DefaultAttackRange = GlobalValue.MaxAttackRange;
			movePlayer.UpdateAttackRange();
			movePlayer.SetIncreaseRange(false);

			movePlayer.SetFury(true);

			SoundManager.GetInstance.PlaySound(SoundType.Fury);

			Vector3 vFuryEffectPos = new Vector3(moveCamera.transform.position.x, moveCamera.GetCurCamHeight(), -15f);

			EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.Fury, vFuryEffectPos);
			EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.FuryRipple, movePlayer.transform.position);

			StartCoroutine("StartFury");
			StartCoroutine("DecreaseFuryGauge");
		}
	}

	public void OnEndFury()
	{
		// 스크린 타입에 따라서 고정되는 각 무기 사거리
		GlobalValue.AttackRange = GlobalValue.OriginAttackRange;
		GlobalValue.DefaultAttackRange = GlobalValue.OriginAttackRange;
		movePlayer.UpdateAttackRange();

		if (ePlayerState != PlayerState.Fury && ePlayerState != PlayerState.ExitFury)
			return;

		if (movePlayer)
		{
			// Fury 가 종료 되고 원래 상태로
			ePlayerState = PlayerState.Play;

			if (movePlayer) {
				m_fFuryMultiplier = 1f;

				movePlayer.SetFury(false);

				Vector3 vPlayerPos = movePlayer.transform.position;
				Vector3 vMoveDirection = movePlayer.moveDirection;

				vPlayerPos.y = 600f;
				movePlayer.transform.position = vPlayerPos;

				vMoveDirection.y = 0;
				movePlayer.moveDirection = vMoveDirection;

				OffGlide();

				BlockGroupManager.GetInstance.StartSafeArea();
				gameFrame.HideFuryBlock();
				gameFrame.SetSafeBlockActive(true);

				StopCoroutine("DecreaseFuryGauge");

				if (fFuryScore > 0)
					fFuryScore = 0;
			}

		}

		if (movePet)
		{
			movePet.transform.localPosition = new Vector3(movePlayer.transform.localPosition.x - 100.0f,
														movePlayer.transform.localPosition.y + 200.0f,
														movePet.transform.localPosition.z);
		}

		BlockGroupManager.GetInstance.StartSafeArea();

		int stageDataLength = UserInfoManager.GetInstance.gameDataCollection.StageData.Length - 1;
		int stageDataIndex = (m_nTotalBounsPerDistCount > stageDataLength) ? stageDataLength : m_nTotalBounsPerDistCount;

		m_nTotalBounsPerDist += UserInfoManager.GetInstance.gameDataCollection.StageData[stageDataIndex].AddScore;
		m_nTotalBounsPerDistCount++;
	}


	IEnumerator StartFury()
	{
		ePlayerState = PlayerState.EnterFury;

		m_fFurySpeed = UserInfoManager.GetInstance.gameDataCollection.GameData[0].FuryTimeSpeed;

		movePlayer.PlayAnimation(XAnimationType.Fury);

		// Fury 하는 동안은 Max 공격범위
		GlobalValue.AttackRange = GlobalValue.MaxAttackRange;
		GlobalValue.DefaultAttackRange = GlobalValue.MaxAttackRange;
		movePlayer.UpdateAttackRange();

		yield return new WaitForSeconds(0.7f);

		movePlayer.PlayAnimation(XAnimationType.Fury);

		if (ePlayerState != PlayerState.EnterFury)
		{
			ePlayerState = PlayerState.EnterFury;
			movePlayer.SetFury(true);
		}

		Vector3 vCurPlayerPos = movePlayer.transform.position;
		Vector3 vMoveDirection = movePlayer.moveDirection;

		// 플레이어 좌측 하단 위치시킴
		vCurPlayerPos.x = -200f;
		vCurPlayerPos.y = -400f;

		movePlayer.transform.position = vCurPlayerPos;
		movePet.transform.position = movePlayer.transform.position - new Vector3(300f, 0f, 0f);

		m_fFurySpeed = UserInfoManager.GetInstance.gameDataCollection.GameData[0].FuryTimeSpeed;
		GetMoveSpeed = m_fFurySpeed;

		// Fury 상태일 때엔 MovePlayer = (0,0,0) 으로 고정.
		moveCamera.transform.position = new Vector3(0,
													moveCamera.transform.position.y,
													moveCamera.transform.position.z);

		// 강제로 설정
		vMoveDirection.x = GetMoveSpeed;
		vMoveDirection.y = GlobalValue.JumpSpeed1 * 1.1f; // 글라이드만 쓸수 있는 상태
		movePlayer.moveDirection = vMoveDirection;

		gameFrame.ShowFuryBlock();

		ChangeCamPosDirect(MoveCamera.HeightLevel.Lowest);

		GameObject goHelper1 = GameObject.Find("MoveHelper1");
		GameObject goHelper2 = GameObject.Find("MoveHelper2");

		if (goHelper1)
		{
			goHelper1.GetComponent<MoveHelper>().DirectIdle();
		}
		if (goHelper2)
		{
			goHelper2.GetComponent<MoveHelper>().DirectIdle();
		}

		if (m_darkenLayer) {
			m_darkenLayer.ResetColor();
		}

		yield return true;
	}

	IEnumerator DecreaseFuryGauge()
	{

		while (fFuryScore > 0)
		{
			fFuryScore -= GlobalValue.FuryScore * Time.deltaTime;

			gameFrame.UpdateFury();

			yield return new WaitForSeconds(Time.deltaTime);
		}

		yield return true;
	}

	/// <summary>
	/// 블록에 명시된 카메라 높이 레벨 변경.
	/// </summary>
	///
	public void ChangeCamPos(MoveCamera.HeightLevel i_eBlockCameraPos)
	{
		moveCamera.UpdateHeightLevel(i_eBlockCameraPos);
	}

	public void ChangeCamPosDirect(MoveCamera.HeightLevel i_eBlockCameraPos)
	{
		moveCamera.ChangeCamPosDirect(i_eBlockCameraPos);
	}

	public void ApplyAcceleration(float i_fAccel)
	{
		fSaveSpeed += i_fAccel;

		// 설정된 최대 스피드
		float NormalMaxSpeed = UserInfoManager.GetInstance.gameDataCollection.GameData[0].NormalMaxSpeed;

		if (fSaveSpeed > NormalMaxSpeed)
			fSaveSpeed = NormalMaxSpeed;

		if (fSaveSpeed < GlobalValue.DefaultSpeed)
			fSaveSpeed = GlobalValue.DefaultSpeed;

		if (ePlayerState == PlayerState.Dash || ePlayerState == PlayerState.LastDash)
			GetMoveSpeed = fSaveSpeed * 3f;
		else if (ePlayerState == PlayerState.StartDash)
			GetMoveSpeed = fSaveSpeed * 4.7f;
		else
		{
			GetMoveSpeed += i_fAccel;
			if (GetMoveSpeed >= NormalMaxSpeed)
				GetMoveSpeed = NormalMaxSpeed;
			else if (GetMoveSpeed < GlobalValue.DefaultSpeed)
				GetMoveSpeed = GlobalValue.DefaultSpeed;
		}
	}

	public void OnMagnet(bool bStoreItem)
	{
		StopCoroutine("StartMagnet");

		StartCoroutine("StartMagnet");
	}

	IEnumerator StartMagnet()
	{
		bMagnet = true;

		yield return new WaitForSeconds(10f);

		bMagnet = false;

		yield return true;
	}

	public void OnAutoAttack(bool bStoreItem)
	{
		StopCoroutine("StartAutoAttack");

		StartCoroutine("StartAutoAttack");
	}

	IEnumerator StartAutoAttack()
	{
		bAutoAttack = true;

		yield return new WaitForSeconds(10f);

		bAutoAttack = false;

		yield return true;
	}

	public void OnEndStartDash()
	{
		if (movePlayer)
		{
			StopCoroutine("StartStartDash");

			bMagnet = false;

			GetMoveSpeed = fSaveSpeed;
			ePlayerState = PlayerState.Play;

			if (movePlayer)
			{
				movePlayer.SetDash(false);
			}

			if (movePet)
			{
				movePet.SetDash(false);
			}

			movePlayer.SetShield(bShield, false);
		}
	}

	public void OnStartDash(float fDashTime)
	{
		if (movePlayer)
		{
			// 은신 때문에 Pausing 풀어줌
			ePlayerState = PlayerState.Pause;

			StopCoroutine("StartStartDash");

			GlobalValue.AttackRange = GlobalValue.DefaultAttackRange;

			StartCoroutine("StartStartDash", (object)fDashTime);
		}
	}

	IEnumerator StartStartDash(float fDashTime)
	{
		SoundManager.GetInstance.PlaySound(SoundType.Dash);

		ePlayerState = PlayerState.StartDash;
		bMagnet = true;

		fSaveSpeed = GetMoveSpeed;
		GetMoveSpeed = fSaveSpeed * 4.7f;

		if (movePlayer)
		{
			movePlayer.SetDash(true);
		}

		if (movePet)
		{
			movePet.SetDash(true);
		}

		// 실드사용시 실드중지
		movePlayer.SetShield(false, false);


		yield return new WaitForSeconds(fDashTime);

		bMagnet = false;

		GetMoveSpeed = fSaveSpeed;
		ePlayerState = PlayerState.Play;

		if (movePlayer)
		{
			movePlayer.SetDash(false);
		}

		if (movePet)
		{
			movePet.SetDash(false);
		}

		movePlayer.SetShield(bShield, false);

		ePlayerState = PlayerState.Play;

		if (movePlayer.bReserveFuryTime) {
			OnFury();
			movePlayer.bReserveFuryTime = false;
		}

		BlockGroupManager.GetInstance.StartSafeArea();
		yield return true;
	}

	public void OnHide(float i_fHideTime)
	{
		StopCoroutine("StartHide");

		StartCoroutine("StartHide", (object)i_fHideTime);
	}

	IEnumerator StartHide(float i_fHideTime)
	{
		// Perfect Hit Bonus
		bHide = true;

		if (i_fHideTime == GlobalValue.NormalHideTime)
		{
			movePlayer.SetItemHide(bHide);
		}
		else if (i_fHideTime == GlobalValue.BonusHideTime)
		{
			yield return new WaitForSeconds(0.15f);
			movePlayer.SetBonusHide(bHide);
		}

		yield return new WaitForSeconds(i_fHideTime);

		bHide = false;

		if (i_fHideTime == GlobalValue.NormalHideTime)
		{
			movePlayer.SetItemHide(bHide);
		}
		else if (i_fHideTime == GlobalValue.BonusHideTime)
		{
			movePlayer.SetBonusHide(bHide);
		}

		yield return true;
	}

	public void OnDoubleScore()
	{
		StopCoroutine("StartDoubleScore");

		StartCoroutine("StartDoubleScore");
	}

	IEnumerator StartDoubleScore()
	{
		bDoubleScore = true;

		yield return new WaitForSeconds(10f);

		bDoubleScore = false;

		yield return true;
	}

	public void OnShield()
	{
		StopCoroutine("StartShield");

		StartCoroutine("StartShield");
	}

	public void OffShield()
	{
		StopCoroutine("StartShield");

		movePlayer.SetShield(false, true);

		if (HaveShopItem (ShopItem.ConsumableItem.SHIELD)) {
			SetUseShopItem (ShopItem.ConsumableItem.SHIELD);
		}

		bShield = false;

		GetInstance.OnHide(GlobalValue.BonusHideTime);
	}

	IEnumerator StartShield()
	{
		movePlayer.SetShield(true, true);

		bShield = true;

		yield return true;
	}

	public void OnDoublePetExp()
	{
		StopCoroutine("StartDoublePetExp");

		StartCoroutine("StartDoublePetExp");
	}

	IEnumerator StartDoublePetExp()
	{
		bDoublePetExp = true;

		yield return true;
	}

	public void OnWing()
	{
		StopCoroutine("StartWing");

		if (movePlayer)
		{
			// 은신 때문에 Pausing 풀어줌
			ePlayerState = PlayerState.Pause;
			StopCoroutine("StartIncreaseRange");
			GlobalValue.AttackRange = GlobalValue.DefaultAttackRange;
			movePlayer.SetIncreaseRange(false);
			StartCoroutine("StartWing");
		}
	}

	IEnumerator StartWing()
	{
		movePlayer.StartWing();

		BlockGroupManager.GetInstance.StartSafeArea();

		yield return new WaitForSeconds(0.4f);

		OnHide(GlobalValue.BonusHideTime);

		movePlayer.HookWing();

		yield return new WaitForSeconds(0.5f);

		ePlayerState = PlayerState.Play;

		movePlayer.DropWing();

		yield return new WaitForSeconds(0.15f);

		movePlayer.EndDropWing();

		yield return true;
	}

	public void OnSkill(bool i_bPlaySound)
	{
		if (ePlayerState != PlayerState.EnterFury)
			movePlayer.OnSkill(i_bPlaySound);
	}

	public void CheckChangeCharacter()
	{
		UserInfo userInfo = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0];

		// 기본 변신 안하는 캐릭터
		if (userInfo == null)
		{
			return;
		}

		if (userInfo.IsRelayClass == 0)      // 비교용 더미
		{
			return;
		}
		OnChangeCharacter();
	}

	public void OnChangeCharacter()
	{
		bRelayState = true;

		movePlayer.OnChangeCharacter();

		CharacterManager.GetInstance.ChangeRelaySound();
		CharacterManager.GetInstance.ChangeRelaySkillEffect();
		CharacterManager.GetInstance.ChangeRelayCutScene();

		gameFrame.ShowRelayCharDescription();

		if (HaveShopItem (ShopItem.ConsumableItem.SHIELD)) {
			OnShield ();
		}
	}

	public bool HaveShopItem(ShopItem.ConsumableItem ci) {
		return gameShopItemViewer.HaveShopItem (ci);
	}

	public void SetUseShopItem(ShopItem.ConsumableItem ci, bool value = true) {
		gameShopItemViewer.SetUseShopItem (ci, value);
	}

	public bool UseShopItem(ShopItem.ConsumableItem ci) {
		return gameShopItemViewer.UseShopItem (ci);
	}

	public string GetUseItem() {
		return gameShopItemViewer.GetUseItem ();
	}

	public void DestroyAllGameItem() {
		gameShopItemViewer.DestroyAllGameItem ();
	}

	public void SetDeltaPetExp(int nDeltaExp)
	{
		if (bDoublePetExp == false)
		{
			nPetExp += nDeltaExp;
		}
		else
		{
			nPetExp += nDeltaExp * 2;
		}
	}

	public void SetDeltaScore(int nDeltaScore, bool bAddScore = false, bool bFuryMultiplier = true)
	{
		m_fSaveFuryMultiplier = m_fFuryMultiplier;

		if (bFuryMultiplier == false)
			m_fFuryMultiplier = 1f;

		if (bDoubleScore == false)
		{
			int i;

			if (bAddScore) {
				i = (int)(nDeltaScore * m_fFuryMultiplier) + GlobalUtil.GetSecureInteger(szAddScore);
			}
			else {
				i = (int)(nDeltaScore * m_fFuryMultiplier);
			}

			int current = GlobalUtil.GetSecureInteger(szScore);
			current += i;
			GlobalUtil.SetSecureInteger(out szScore, current);

			float currentFin = GlobalUtil.GetSecureFloat(m_szFinalScore);
			currentFin += i * ((100f + m_fAddScoreRate) / 100f);
			GlobalUtil.SetSecureFloat(out m_szFinalScore, currentFin);
			
			UpdateScoreText();

		}
		else
		{
			int i = GlobalUtil.GetSecureInteger(szScore);
			i += nDeltaScore * 2;
			GlobalUtil.SetSecureInteger(out szScore, i);

			float currentFin = GlobalUtil.GetSecureFloat(m_szFinalScore);
			currentFin += nDeltaScore * 2 * ((100f + m_fAddScoreRate) / 100f);
			GlobalUtil.SetSecureFloat(out m_szFinalScore, currentFin);

			UpdateScoreText();
		}

		m_fFuryMultiplier = m_fSaveFuryMultiplier;
	}

	public void UpdateScoreText()
	{
		if (labelScore) {
			int distScore = (int) (GlobalUtil.GetSecureFloat(szAccumDistance) / 50f);
			int totalScore = (int) (GlobalUtil.GetSecureFloat(m_szFinalScore) + (float)distScore * (float)(10 + m_nTotalBounsPerDist));
			labelScore.text = totalScore.ToString();
		}
	}

	public void UpdateDistanceText()
	{
		if (labelDistance) {
			int meters = (int) (GlobalUtil.GetSecureFloat(szAccumDistance) / 50f);
			labelDistance.text = meters.ToString() + " M";
		}
	}

	public void SetDeltaFuryScore(float fDeltaFuryScore)
	{
		if (bDoubleScore == false)
			fFuryScore += fDeltaFuryScore + fFuryGainUpScore;
		else
			fFuryScore += fDeltaFuryScore * 2;

		gameFrame.UpdateFury();
	}

	public void SetSafeBlockActive(bool i_bActive) {
		gameFrame.SetSafeBlockActive(i_bActive);
	}

	public void SwapControl(bool i_bInverse) {

		string strName = LeftButtonPos.transform.GetChild(0).gameObject.name;

		if( (i_bInverse && strName.Equals("ButtonAttack")) ||
				(!i_bInverse && strName.Equals("ButtonJump")) ) {

			float fWidthRatio = Screen.width / 800f;
			float fHeightRatio = Screen.height / 480f;

			float scaleX = (transform.localScale.x) * fWidthRatio;
			float scaleY = (transform.localScale.y) * fHeightRatio;

			GameObject go1 = LeftButtonPos.transform.GetChild(0).gameObject;
			GameObject go2 = RightButtonPos.transform.GetChild(0).gameObject;

			go1.transform.parent = RightButtonPos.transform;
			go1.transform.localPosition = Vector3.zero;
			go1.transform.localScale = Vector3.one * 0.75f;

			go2.transform.parent = LeftButtonPos.transform;
			go2.transform.localPosition = Vector3.zero;
			go2.transform.localScale = Vector3.one * 0.75f;

			RightButtonPos.transform.localScale = new Vector3 (scaleX, scaleY, 1f);
			LeftButtonPos.transform.localScale = new Vector3 (scaleX, scaleY, 1f);

			go2.SetActive (false);
			go2.SetActive (true);
			go1.SetActive (false);
			go1.SetActive (true);
		}
	}

	public void IncreaseGoodCombo(int i_nIncreaseValue = 1)
	{
		int intTemp = GlobalUtil.GetSecureInteger(m_szGoodKillCombo);

		if (i_nIncreaseValue > 3) {
			i_nIncreaseValue = 3;
		}

		intTemp += i_nIncreaseValue;
		GlobalUtil.SetSecureInteger(out m_szGoodKillCombo, intTemp);

		if( GlobalUtil.GetSecureInteger(m_szGoodKillCombo) > nMaxComboCount )
			nMaxComboCount = GlobalUtil.GetSecureInteger(m_szGoodKillCombo);

		if (comboText) {
			comboText.gameObject.SetActive(true);
			comboText.text = GlobalUtil.GetSecureInteger(m_szGoodKillCombo).ToString();
			comboText.StartBeat();
		}

		if (GlobalUtil.GetSecureInteger(m_szGoodKillCombo) == 10) {
			comboEffect.SetComboEffectLevel(1);
		}
		else if (GlobalUtil.GetSecureInteger(m_szGoodKillCombo) == 20) {
			comboEffect.SetComboEffectLevel(2);
		}
	}


	public void ResetGoodCombo()
	{
		int intTemp = 0;
		GlobalUtil.SetSecureInteger(out m_szGoodKillCombo, intTemp);

		if (comboText)
		{
			comboText.text = GlobalUtil.GetSecureInteger(m_szGoodKillCombo).ToString();
			comboText.gameObject.SetActive(false);
		}

		comboEffect.SetComboEffectLevel(0);
	}

	/// <summary>
	/// 컷씬 표시.
	/// </summary>
	void ShowCutScene(int i_nKalLevelIndex, int i_nBonusType, int i_nBonusValue)
	{
		if (i_nKalLevelIndex > 0 && i_nKalLevelIndex < 4)
		{
			if (cutScene[i_nKalLevelIndex - 1] != null)
			{
				cutScene[i_nKalLevelIndex - 1].StartMove();
				if (i_nBonusType == 0) {
					cutScene[i_nKalLevelIndex - 1].SetScore (i_nBonusValue);
				} else if (i_nBonusType == 1) {
					cutScene[i_nKalLevelIndex - 1].SetItem ((CutSceneIcon)i_nBonusValue);
				}
			}
		}
	}

	void ShowCutSceneText(int i_nKalLevelIndex)
	{
		if (!UserInfoManager.GetInstance.settingInfo.bLowQuality && i_nKalLevelIndex > 0 && i_nKalLevelIndex < 4)
		{
			if (cutsceneText[i_nKalLevelIndex - 1] != null)
			{
				if (!cutsceneText[i_nKalLevelIndex - 1].gameObject.activeSelf) {
					cutsceneText[i_nKalLevelIndex - 1].gameObject.SetActive(true);
				}

				cutsceneText[i_nKalLevelIndex - 1].StartMove();
			}
		}
	}

	public void GetBonus(BonusType i_eBonusType, bool bCheckMultyHit = true)
	{
		ComboBonusData[] arrCmd = UserInfoManager.GetInstance.gameDataCollection.ComboBonusData;

		if (arrCmd == null) {
			Debug.LogError("UserInfoManager.GetInstance.gameDataCollection.ComboBonusData is null!!");
			return;
		}
        SoundType SOUNDRANK = SoundType.hitCombo01;
        
        bool bValidCombo = false;
		for (int nLoop = 0; nLoop < arrCmd.Length; ++nLoop)
		{
			if (goodKillCombo == arrCmd[nLoop].Combo)
			{
				bValidCombo = true;
				// 컷씬 표시.
				if (nLoop < 3)
				{
					if (nLoop < 2)
					{
						ShowCutScene(1, arrCmd[nLoop].ComboType, arrCmd[nLoop].ComboBonus);
					}
					else
					{
						ShowCutScene(2, arrCmd[nLoop].ComboType, arrCmd[nLoop].ComboBonus);
					}

					ShowCutSceneText(nLoop + 1);

					SoundManager.GetInstance.PlaySound(SOUNDRANK + nLoop);
				}
				else
				{
					if (nLoop == 3)
					{
						ShowCutScene(2, arrCmd[nLoop].ComboType, arrCmd[nLoop].ComboBonus);
					}
					else
					{
						ShowCutScene(3, arrCmd[nLoop].ComboType, arrCmd[nLoop].ComboBonus);
					}

					ShowCutSceneText(3);

					if (nLoop < 6)
					{
						SoundManager.GetInstance.PlaySound(SOUNDRANK + nLoop);
					}
					else
					{
						SOUNDRANK = SoundType.hitCombo07;
						if (nLoop < 19){
							SoundManager.GetInstance.PlaySound(SOUNDRANK + nLoop - 6);
						}
						else{
							SoundManager.GetInstance.PlaySound(SOUNDRANK + 12);
						}
					}
				}

				if (arrCmd[nLoop].ComboType == 0)
				{
					GameManager.GetInstance.SetDeltaScore(arrCmd[nLoop].ComboBonus, false, false);
				}
				else if (arrCmd[nLoop].ComboBonus == 0)
				{
					GameManager.GetInstance.OnDash();
				}
				else if (arrCmd[nLoop].ComboBonus == 1)
				{
					GameManager.GetInstance.OnHide(GlobalValue.NormalHideTime);
				}
				else if (arrCmd[nLoop].ComboBonus == 2)
				{
					GameManager.GetInstance.OnIncreaseRange();
				}
				else if (arrCmd[nLoop].ComboBonus == 3)
				{
					GameManager.GetInstance.OnSkill(true);
				}

				break;
			}
		}

        if (!bValidCombo && bCheckMultyHit)
        {
            if (i_eBonusType == BonusType.Triple)
            {
                SoundManager.GetInstance.PlaySound(SoundType.TripleKill);
            }
            else if (i_eBonusType == BonusType.Double)
            {
                SoundManager.GetInstance.PlaySound(SoundType.DoubleKill);
            }
            else if (i_eBonusType == BonusType.Single)
            {
                SoundManager.GetInstance.PlaySound(SoundType.PerfectHit);
            }
        }
	}

	public void ShowDarkenBG (bool i_bShow, float i_fTime) {
		if (m_darkenLayer == null) {
			return;
		}

		if (i_bShow) {
			m_darkenLayer.ResetColor();
			m_darkenLayer.ShowLayer(i_fTime);
		} else {
			m_darkenLayer.HideLayer(i_fTime);
		}
	}
}
