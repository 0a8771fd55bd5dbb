/*
 * Runs one round of the runner game and the lobby around it. Reset and OnStartGame prepare a
 * round. BeginCount or BeginGame start play, and Update drives the ticket refill timer and the
 * glide timer. Two MoveBlockGroupLogic slots hold the terrain, and each slot is linked to the
 * other as its tail. CreateNextBlock, ShowFuryBlock and HideFuryBlock swap new groups into those
 * slots. A round ends through OnRetry, the continue handlers and OnGameResult. Those paths send
 * the result to the server or go straight to ReceiveGameResultInfo, which reopens the lobby.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System;

public class GameFrame : IgnoreTimeScale
{
    
    public MovePlayer movePlayer;
    public MoveCamera moveCamera;
    public MovePet movePet;
	public GamePauseWindow	gamePauseWindow;
	public GameResultWindow	gameResultWindow;
	public GamePopWindow	gamePopWindow;
	public GameContinueWindow	gameContinueWindow;
	public LobbyWindow		lobbyWindow;
	public MessageBoxManager	messageBoxManager;
	
    public MoveBlock[] aMoveBlock;
    public MoveBlockGroupLogic[] moveBlockGroups;   // moveBlockGroup 2개를 이용하여 이동할 것임.
    public BGManager	backGroundManager;
   	public BGManager2	backGroundManager2;
	public UISlider sliderFury;
	public BGParticle backGroundParticle;   

    public GameObject goReadyImage;
    public CountDown countDown;
    public UILabel labelCount;

    /// <summary>
    /// Only 0 or 1 is stored here, and slot 1 - nNextBlockGroupIdx always names the other group.
    /// The fury swap methods use that pair to decide which slot goes in front.
    /// </summary>
    int nNextBlockGroupIdx = 1;             // 다음 BlockGroup이 bind 될 인덱스
    int nLoopStartBlockID;                  // 무한단계 시작 블록아이디
    float fAccumTime;                       // 아케이드 정산시간
    float fAccumTimeStamina;                // 스테미나 정산시간
    bool bCreateNextFuryBlock;              // 다음 FuryBlockGroup을 생성시킬 것인지에 대한 Flag값
    
    /// <summary>
    /// Seconds the glide press has been held. It is armed by OnJump, advanced by UpdateGlideMode
    /// and cleared by InitGlide.
    /// </summary>
    float		m_fGlideModeTime = 0;
    bool		m_bGlideModeStart = false;
    readonly float m_fGlideModeCheckTime = 0.02f;
    
    GameNet gameNet;
	RankInfo	myOldRank;								// 게임 시작전 가지고 있던 랭킹
	TreasureManager	m_treasureManager;
	CharDescription m_charDescription;
	
	float		fArrowTickCount;						// 화살 충전시간 알림 단위(1초)
	int			nArrowLimitTime = 480;					// 화살 충전시간(8분)
	/// <summary>
	/// Move speed captured in OnRetry before the pause, so that OnGameContinueOK can restore it
	/// after a revive.
	/// </summary>
	float		m_fSaveSpeed;
    
    /// <summary>
    /// Write-only switch for the fury-block flag. SetupStartBlockGroups clears the flag again at
    /// the start of each run.
    /// </summary>
    public bool createNextFuryBlock 
    {
        set 
        {
            this.bCreateNextFuryBlock = value;
        }
    }

    void Awake()
    {
		NetworkStatus.GetInstance.Show(0, string.Empty);
        // The seed comes from the current millisecond, so it is one of only 1000 values (0 to
        // 999).
        UnityEngine.Random.seed = System.DateTime.Now.Millisecond;
        gameNet = GetComponent<GameNet>();
        
		if (moveCamera)
		{
			Camera cam = moveCamera.GetComponent<Camera>();
			if (cam)
			{
				// The screen aspect is scaled by 3, and the orthographic size becomes (5 / ratio)
				// * 240, truncated to an integer. At 16:9 the ratio is 5.33 and the size is 225.
				// At 4:3 the ratio is 4 and the size is 300, so narrower screens see more height.
				float fRatio = ((float)Screen.width / (float)Screen.height) * 3.0f;
				cam.orthographicSize = (int)((5.0f / fRatio) * 240.0f);
			}
		}
    }

	GameManager	gameManager;
    // Use this for initialization
    void Start()
    {
		// An object named CharDescriptionContent must exist in the scene. Otherwise Find returns
		// null and the GetComponent call throws.
		m_charDescription = GameObject.Find ("CharDescriptionContent").GetComponent<CharDescription>();
		gameManager = GameManager.GetInstance;
		// The default refill time of 480 is replaced by the server value before any refill tick
		// runs.
		nArrowLimitTime = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PlayCountRefreshTime;
		gameManager.SetPause(PlayerState.Wait);
        if (goReadyImage != null )
            goReadyImage.SetActive(false);
            
        // A fresh pair of empty slots, so the destroy loop in SetupStartBlockGroups finds nothing
        // to destroy on the first run.
        moveBlockGroups = new MoveBlockGroupLogic[2];
		m_treasureManager = TreasureManager.GetInstance;
		
		// Keeps Update, and with it the ticket refill timer, running while the application is not
		// focused.
		Application.runInBackground = true;
    }
    
    public void UpdateFury()
    {
        if( sliderFury )
        {
            // Fill fraction of the fury gauge. For example, a fury score of half of
            // GlobalValue.FuryScore shows 0.5. No clamping is done here.
            sliderFury.sliderValue = gameManager.fFuryScore / GlobalValue.FuryScore;
        }
    }
    
	void Update() 
	{
		// Delta from the base class's real-time helper, used instead of Time.deltaTime for the
		// ticket timer.
		float fUI_DT = UpdateRealTimeDelta();
		// Tickets do not refill while a round waits to start or during boost mode; in the lobby they do.
		if (gameManager.ePlayerState != PlayerState.Wait || lobbyWindow.invenWindow.gameObject.activeSelf || lobbyWindow.shopWindow.gameObject.activeSelf)
		{
			if (gameManager.ePlayerState != PlayerState.Fury)
				UpdateArrowCount(fUI_DT);
		}

        UpdateGlideMode();
	}
	
	/// <summary>
	/// Glide starts once the jump that used the last allowed jump (set in OnJump) has been held for
	/// m_fGlideModeCheckTime, and only in the Play or Fury states.
	/// </summary>
	void UpdateGlideMode()
	{
		if (gameManager.bGlidable == false) return;
        if (gameManager.ePlayerState != PlayerState.Play && gameManager.ePlayerState != PlayerState.Fury) return;
        if (m_bGlideModeStart == false) return;
        if (gameManager.bGlide == true) return;
		if (gameManager.bUsingGlide) return;
		
		// Uses scaled Time.deltaTime, so the hold timer does not advance while timeScale is 0.
		m_fGlideModeTime += Time.deltaTime;
		if (m_fGlideModeTime >= m_fGlideModeCheckTime)
		{
			gameManager.OnGlide();
		}
	}
    
    void UpdateArrowCount(float fTime)
    {
        // A negative accumulator means refilling is stopped. The full-count branch below sets it
        // to -1.
        if (UserInfoManager.fArrowAccumTime < 0.0f) return;
        UserInfoManager.fArrowAccumTime += fTime;
		fArrowTickCount += fTime;
		
		// At five or more tickets the timer is parked at -1 and the inventory shows that value. It
		// only restarts once other code sets the accumulator back to zero or above.
		if( UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PlayCount >= 5 )
        {
            UserInfoManager.fArrowAccumTime = -1.0f;
            
            if(lobbyWindow)
            	if(lobbyWindow.invenWindow)
            		lobbyWindow.invenWindow.ShowArrowTime(UserInfoManager.fArrowAccumTime);
        }
        else if (UserInfoManager.fArrowAccumTime >= nArrowLimitTime)
		{
			UserInfoManager.fArrowAccumTime = 0.0f;
            UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PlayCount++;
			if(lobbyWindow)
				if(lobbyWindow.invenWindow)
					lobbyWindow.invenWindow.SetArrowCount( UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PlayCount);
			if(lobbyWindow)
				if(lobbyWindow.shopWindow)
					lobbyWindow.shopWindow.SetArrowCount( UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PlayCount);
		}
		else
		{
			// The countdown label is refreshed at most once per second. The tick counter is reset
			// only in this branch.
			if (fArrowTickCount >= 1.0f)
			{
				fArrowTickCount = 0.0f;
				if(lobbyWindow)
					if(lobbyWindow.invenWindow)
						lobbyWindow.invenWindow.ShowArrowTime(UserInfoManager.fArrowAccumTime);
			}
		}
    }

    public void OnStartGame()
    {
		if(lobbyWindow)
            lobbyWindow.Show ( false, LobbyTab.Last, false );
        
        SoundManager.GetInstance.PlayLobbyBG(false);
		// Reset loads the map and places the player. The state is then forced back to Wait, so no
		// input or timers run until a start routine switches to Play.
		Reset();
		gameManager.SetPause(PlayerState.Wait);
    }

    public void BeginGame()
    {
        if( UserInfoManager.GetInstance.settingInfo.bLowQuality && backGroundParticle != null )
        {
            backGroundParticle.gameObject.SetActive(false);
        }

   		StartCoroutine(BeginGameCoroutine());
    }
    
    IEnumerator BeginGameCoroutine()
    {
   		if (m_charDescription)
			m_charDescription.StartMove();

		// WaitForSeconds counts scaled time, so this 1.5 second delay stalls if timeScale is 0.
		yield return new WaitForSeconds(1.5f);
		
        if(countDown)
        {
            countDown.HideCountDown();
        }
        
        if (goReadyImage != null)
            goReadyImage.SetActive(false);

        gameManager.SetPause(PlayerState.Play);
        
        // If a start-dash shop item was used, nothing more is done here. Otherwise a fury start
        // triggers the start dash, and a plain start gives the player the base speed along x.
        if(movePlayer.CheckStartDashShopItem())
        {
     	}
        else if (gameManager.bFuryStart )
        {
            gameManager.OnStartDash(GlobalValue.StartDashTime);
        }
        else
        {
			movePlayer.moveDirection = new Vector3(gameManager.GetMoveSpeed, 0, 0);
        }
        
        movePlayer.DirectStartScene();
        SoundManager.GetInstance.ReplayBG();
        SoundManager.GetInstance.PlaySound(SoundType.Go);
        
        // 튜토리얼일 때는 나타나지 않는다!
        if( !gameManager.bTutorial )
        {
			RivalManager.GetInstance.ShowRivalThumb();
		}
		
		MissionManager.GetInstance.SetMissionInfo();
    }
    
    public void BeginCount()
    {
        StartCoroutine(ReqBeginCount());
    }
    
    IEnumerator ReqBeginCount()
    {
        // Shows 3, 2 and 1, each for 0.5 seconds of real time, about 1.5 seconds in total. Real
        // time is used so the count still advances while timeScale is 0.
        int nIdx = 3;
        while(nIdx >0)
        {
            if( countDown )
            {
                countDown.SetCount(nIdx);
            }
            
            float fStartTick = Time.realtimeSinceStartup;
            float fCurTick = Time.realtimeSinceStartup;
            while( fCurTick-fStartTick < 0.5f )
            {
                fCurTick = Time.realtimeSinceStartup;
                yield return true;
            }
            
            nIdx--;
        }
        
        if(countDown)
        {
            countDown.HideCountDown();
        }
        
        // Play resumes only after the count: the time scale returns to 1 and the state switches to
        // Play.
        Time.timeScale = 1;
        gameManager.SetPause(PlayerState.Play);
    }

    public void OnPause()
    {
		// Guests never pause, and neither do tutorial rounds or direct scenes. The pause window
		// opens only when SetPause accepts the change.
		if(GlobalValue.bGuest == false)
        {
	        if (gameManager.bTutorial)
	        	return;
			if (gameManager.bDirectScene)
				return;
	        if (gameManager.SetPause(PlayerState.Pause))
			{
	            if (gamePauseWindow)
				{
					gamePauseWindow.Show(true);
				}
			}
		}
    }
    
    public void OnGameResult()
    {
        if (gameManager.bCurCharMan)
            SoundManager.GetInstance.PlaySound(SoundType.GameOverMan);
        else
            SoundManager.GetInstance.PlaySound(SoundType.GameOverWoman);
			
        // 다음 목표 지점 닫기
        RivalManager.GetInstance.HideNextRivalDistance();
        // The result goes to the server only with networking on, outside agritainment mode, and
        // with a GameNet component present. In every other case the lobby is reopened at once with
        // a null rank.
        if (GlobalValue.IsGameNet && !gameManager.bAgritainment && gameNet)
        {
            #region 서버에 전송
            gameNet.SendGameResultInfo();
            #endregion
        }
        else
        {
			ReceiveGameResultInfo(null);
        }
    }

    /// <summary>
    /// 튜토리얼
    /// </summary>
    public void OnTutorialResult()
    {
        // 다음 목표 지점 닫기
		RivalManager.GetInstance.HideNextRivalDistance();
		
		#region 서버에 전송
            TutorialManager.GetInstance.SendTutorialInfo();
        #endregion
    }

    public void ReceiveGameResultInfo(RankInfo info)
    {
		// In agritainment mode the rank popup and the result window are skipped. The lobby instead
		// refreshes user info and opens on the inventory tab.
		if (gameManager.bAgritainment == false)
		{
        	if (gamePopWindow)
        	    gamePopWindow.Show(info);
		}

        if (lobbyWindow)
        {
            lobbyWindow.gameObject.SetActive(true);
        
            if (gameManager.bAgritainment == false)
			{
				lobbyWindow.Show(true, LobbyTab.Shop, false);
			}
			else
				StartCoroutine( RefreshUserinfo() );
			
        }
        
		if (gameManager.bAgritainment == false)
		{
	        if (gameResultWindow)
	        {
	            gameResultWindow.gameObject.SetActive(true);
	            gameResultWindow.Show(true);
	        }
		}
    }
    
    IEnumerator RefreshUserinfo()
    {
		if(GameObject.Find("LobbyWindow").GetComponent<LobbyWindow>())
		{
			// Waits for the lobby's ReqUserInfo coroutine, started by name, to finish before the
			// inventory tab is shown.
			yield return GameObject.Find("LobbyWindow").GetComponent<LobbyWindow>().StartCoroutine("ReqUserInfo");

			lobbyWindow.Show(true, LobbyTab.Inven, false);
			GameObject.Find("LobbyWindow").GetComponent<LobbyWindow>().invenWindow.RequestCharacters(0);
			
			// The flag is cleared only after the refresh, so the next result takes the normal
			// popup path.
			gameManager.bAgritainment = false;
		}
    }

    public void ReceiveTutorialResultInfo(RankInfo info)
    {
        SoundManager.GetInstance.PlayBG(false);
		SoundManager.GetInstance.PlayLobbyBG(true);
        if (lobbyWindow)
        {
            lobbyWindow.gameObject.SetActive(true);
            lobbyWindow.RefreshUserInfo();
            lobbyWindow.Show(true, LobbyTab.Shop, false);
            
            if(GameObject.Find("ShopWindow").GetComponent<ShopWindow>())
            	GameObject.Find("ShopWindow").GetComponent<ShopWindow>().labelGamePoint.text = string.Format("{0:#,###}", UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Gold + 1500);
            
            RewardData	rwData = new RewardData();
            
            rwData.szRewardThumb = "ui_coin_img.png";
            rwData.szRewardContent = "1,500";
            
            rwData.szTitle = "튜토리얼 완료 보상!";
            rwData.goTarget = null;
            rwData.szMethod = string.Empty;
            rwData.rewardType = RewardData.RewardType.Tutorial;
            // The tutorial reward is queued as a reward message box. goTarget is null and the
            // method name is empty, so no callback target is passed.
            MessageBoxManager.GetInstance.AddMessageBoxData(MBStyle.Reward, rwData);
        }
    }

    public void OnRetry()
    {
		gameManager.ePlayerState = PlayerState.Die;
		gameManager.SetPause(PlayerState.Pause);
        // The accumulated distance is divided by 50. A continue is offered only when retries
        // remain and the result is at least 1500, which needs a raw distance of 75000 or more.
        // Otherwise all items are removed and the result flow runs.
        float fDistance = GlobalUtil.GetSecureFloat(gameManager.szAccumDistance) / 50.0f;
		// The speed is saved here while the round is paused, so OnGameContinueOK can put it back.
		m_fSaveSpeed = gameManager.GetMoveSpeed;
		if (UserInfoManager.GetInstance.gamestartCollection.GameStart[0].RemainedRetryCount <= 0 || fDistance < 1500.0f)
        {
			gameManager.DestroyAllGameItem();
			OnGameResult();
			return;
        }
        else
        {
            if(gameContinueWindow)
                gameContinueWindow.gameObject.SetActive(true);
        }
    }

    void OnGameContinueOK()
    {
        GameStart gameStart = UserInfoManager.GetInstance.gamestartCollection.GameStart[0];
        if (gameStart == null)
        {
            return;
        }

        // The retry price is checked against the player's funds. Without enough, a no-money
        // message for that currency is shown and the continue window stays open.
        if (UserInfoManager.GetInstance.IsCheckBuy(gameStart.RetryPrice, gameStart.RetryPriceType))
        {
            if(gameContinueWindow)
                gameContinueWindow.gameObject.SetActive(false);
            // The server request runs in the background while play resumes at once.
            StartCoroutine(ReqDecreaseRetryCount());
            gameManager.SetPause( PlayerState.Play );
            // The state is set to Die after SetPause has switched to Play. OnReviveDash is
            // therefore entered in the Die state, with the saved speed restored.
            gameManager.ePlayerState = PlayerState.Die;
			gameManager.GetMoveSpeed = m_fSaveSpeed;
            gameManager.OnReviveDash();
            
        }
        else
        {
            MessageBoxManager.GetInstance.AddMessageBoxNoMoney ( gameStart.RetryPriceType );
        }
    }
    
    IEnumerator ReqDecreaseRetryCount()
    {
        WWWForm wForm = new WWWForm();
        wForm.AddField("Uid", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szUid));
		wForm.AddField("AuthToken", UserInfoManager.GetInstance.szServerToken);
		wForm.AddField("Aidx", UserInfoManager.GetInstance.Seckeys[0]);
        string szGet = GlobalValue.szWebURL + "roundInfo/chkRetryInfoXml";
        WWW www = new WWW(szGet, wForm);
        yield return www;
        if (www.error == null)
        {
			if (GlobalValue.IsLog)
				Debug.Log("ReqDecreaseRetryCount : " + www.text);
            // The local retry count drops only when the request returned without error. On failure
            // it keeps its value.
            UserInfoManager.GetInstance.gamestartCollection.GameStart[0].RemainedRetryCount--;
        }
        
        // The request is disposed on both the success and the error path.
        www.Dispose();
        www = null;
        
        yield return true;
    }

    void OnGameContinueCancel()
    {
        if(gameContinueWindow)
            gameContinueWindow.gameObject.SetActive(false);
        
        OnGameResult();
    }
    
    public void Reset()
    {
        if(movePlayer)
            movePlayer.Reset();
        if(moveCamera)
            moveCamera.Reset();
        if(movePet)
            movePet.Reset();
        // Players who have not done the tutorial are switched into tutorial mode, unless they are
        // guests.
        if(UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].DidTutorial == 0 && !GlobalValue.bGuest)
            gameManager.ToggleTutorial();
        
		gameManager.Reset();
        MonsterManager.GetInstance.Reset();
        ItemManager.GetInstance.Reset();
        
        LoadManager.GetInstance.StartLoad();
		LoadManager.GetInstance.StartLoadCharacter();
		SoundManager.GetInstance.Reset();
		
		// Tutorial players always get the tutorial map. Everyone else also resets treasures and
		// rivals, then gets a random numbered map.
		if (UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].DidTutorial == 0)
		{
	        LoadManager.GetInstance.StartLoadMap("MapData_Tutorial");
	        nNextBlockGroupIdx = 1;	        
	        
		}
		else
		{
	        TreasureManager.GetInstance.Reset();
			RivalManager.GetInstance.Reset();
	        // Unity's integer Range excludes its upper bound, so the index runs from 0 to
	        // nMapDataQuantity - 2. The name uses index + 1, zero-padded below 10: index 4 gives
	        // "MapData05" and index 11 gives "MapData12".
	        int tempMapDataNumber = UnityEngine.Random.Range(0, TableManager.GetInstance.nMapDataQuantity-1);
	        string mapDataName = "";
	        if(tempMapDataNumber+1 < 10)
	            mapDataName = "MapData0" + (tempMapDataNumber+1);
	        else
	            mapDataName = "MapData" + (tempMapDataNumber+1);
	        LoadManager.GetInstance.StartLoadMap(mapDataName);
			nNextBlockGroupIdx = 1;
		}

        fAccumTime = 0;
        // The stamina timer starts full at GlobalValue.StaminaTime, while the arcade timer starts
        // at zero.
        fAccumTimeStamina = GlobalValue.StaminaTime;
        
        if (goReadyImage != null)
            goReadyImage.SetActive(true);
            
        // 시작 위치를 지정한다.
        movePlayer.DirectReadyScene();
        
        ItemManager.GetInstance.ResetMoveItem();
        
        if(m_charDescription)
        	m_charDescription.Reset();
    }

    /// <summary>
    /// 시작지점 블록 그룹들을 세팅한다
    /// </summary>
    public void SetupStartBlockGroups()
    {
        if (moveBlockGroups != null)
        {
			// Both previous groups are destroyed before new ones are fetched. This keeps two runs
			// from leaving extra terrain in the scene.
			for (int i=0; i<2; ++i)
			{
				if(moveBlockGroups[i])
					moveBlockGroups[i].Destroy();
			}

            moveBlockGroups = null;
        }
        moveBlockGroups = new MoveBlockGroupLogic[2];
        
        bCreateNextFuryBlock = false;
        // 시작 지점에 해당하는 지형을 가져온다.
        GameObject obj = BlockGroupManager.GetInstance.GetNextBlockGroup( null);//백그라운드 BG 그룹 준비
        obj.name = "BlockGroup_0";
        moveBlockGroups[0] = obj.GetComponent<MoveBlockGroupLogic>();
        moveBlockGroups[0].transform.localPosition = Vector3.zero;

        obj = BlockGroupManager.GetInstance.GetNextBlockGroup( null);//앞에 있은 BG 준비
        obj.name = "BlockGroup_1";
        moveBlockGroups[1] = obj.GetComponent<MoveBlockGroupLogic>();

        // The two groups are linked as each other's tail, forming a two-element ring. Each group's
        // placement and later replacement work from this link.
        moveBlockGroups[0].tailMoveBlockGroup = moveBlockGroups[1];
        moveBlockGroups[1].tailMoveBlockGroup = moveBlockGroups[0];
        
        moveBlockGroups[0].gameObject.SetActive(true);
        moveBlockGroups[1].gameObject.SetActive(true);
        
        // Group 0 sits at the origin, and group 1 is moved to follow it.
        moveBlockGroups[1].MoveToNextBlockGroup();
        
        TreasureManager.GetInstance.CreateTreasure(moveBlockGroups[0]);
        TreasureManager.GetInstance.CreateTreasure(moveBlockGroups[1]);
        
        if (backGroundManager2 != null)
        {
            backGroundManager2.ShowStageBG();
        }
    }

	/// <summary>
	/// 앞으로 움직일 배경을 정함
	/// </summary>
	/// <param name="blockGroupName"></param>
	public void CreateNextBlock( string blockGroupName )
	{
		// The slot is chosen from the group name. For example, "BlockGroup_0" replaces slot 0, and
		// the new group is placed after its tail in slot 1. An unrecognised name keeps the
		// previous index.
		if( blockGroupName.Equals( "BlockGroup_0" ) )
		{
			nNextBlockGroupIdx = 0;
		}
		else if( blockGroupName.Equals( "BlockGroup_1" ) )
		{
			nNextBlockGroupIdx = 1;
		}
		
		GameObject obj = BlockGroupManager.GetInstance.GetNextBlockGroup( moveBlockGroups[nNextBlockGroupIdx].gameObject );

		if ( obj == null )//BG가 없을떄는 현제의 BG와 바꿔줌
		{
			// When no new group is returned, the index is flipped and neither slot changes.
			nNextBlockGroupIdx = 1 - nNextBlockGroupIdx;
			return;
		}

		obj.name = blockGroupName;
		moveBlockGroups[nNextBlockGroupIdx] = obj.GetComponent<MoveBlockGroupLogic>();
		// The tail links are rebuilt in both directions, so the ring holds after the swap.
		moveBlockGroups[nNextBlockGroupIdx].tailMoveBlockGroup = moveBlockGroups[1 - nNextBlockGroupIdx];
		moveBlockGroups[1 - nNextBlockGroupIdx].tailMoveBlockGroup = moveBlockGroups[nNextBlockGroupIdx];

		moveBlockGroups[nNextBlockGroupIdx].gameObject.SetActive(true);
		moveBlockGroups[nNextBlockGroupIdx].MoveToNextBlockGroup();
		moveBlockGroups[nNextBlockGroupIdx].ReBuildBlocks();  //BG 블럭으로 만들어줌
		TreasureManager.GetInstance.CreateTreasure(moveBlockGroups[nNextBlockGroupIdx]);
	}

    /// <summary>
    /// 퓨리블록을 가져온다.
    /// </summary>    
    public void ShowFuryBlock()
    {
        // The fury groups replace both slots. objArr[0] takes over the name of slot 1 -
        // nNextBlockGroupIdx and objArr[1] takes the name of slot nNextBlockGroupIdx, so
        // CreateNextBlock still recognises them.
        GameObject[] objArr = BlockGroupManager.GetInstance.GetNextFuryBlockGroup(moveBlockGroups);

        objArr[0].name = moveBlockGroups[1 - nNextBlockGroupIdx].gameObject.name;
        objArr[1].name = moveBlockGroups[nNextBlockGroupIdx].gameObject.name;

        foreach (GameObject pBlockGroup in objArr)
        {
            // Both fury groups start at the player's current x. The group in slot
            // nNextBlockGroupIdx is then moved behind the other.
            pBlockGroup.transform.localPosition = new Vector3(movePlayer.transform.position.x, 0, 0);
        }

        moveBlockGroups[1 - nNextBlockGroupIdx] = objArr[0].GetComponent<MoveBlockGroupLogic>();
        moveBlockGroups[nNextBlockGroupIdx] = objArr[1].GetComponent<MoveBlockGroupLogic>();

        moveBlockGroups[1 - nNextBlockGroupIdx].tailMoveBlockGroup = moveBlockGroups[nNextBlockGroupIdx];
        moveBlockGroups[nNextBlockGroupIdx].tailMoveBlockGroup = moveBlockGroups[1 - nNextBlockGroupIdx];

        moveBlockGroups[1 - nNextBlockGroupIdx].gameObject.SetActive(true);
        moveBlockGroups[nNextBlockGroupIdx].MoveToNextBlockGroup();
        moveBlockGroups[1 - nNextBlockGroupIdx].ReBuildBlocks();
        moveBlockGroups[nNextBlockGroupIdx].ReBuildBlocks();
        
		// Treasure placement is based on the distance run so far, so treasures in the fury groups
		// continue from the current position.
		m_treasureManager.blockPosInitDistance = GlobalUtil.GetSecureFloat(gameManager.szAccumDistance);
        m_treasureManager.CreateTreasure(moveBlockGroups[0]);
        m_treasureManager.CreateTreasure(moveBlockGroups[1]);

        // BGManager2 is used when it is assigned. Otherwise BGManager is used.
        if (backGroundManager2 != null)
        {
            backGroundManager2.ChangeBG(BGType.BG_FURY);
        }
        else
        {
            backGroundManager.ChangeBG(BGType.BG_FURY);
        }
        
        ItemManager.GetInstance.ResetMoveItem();
        
        SoundManager.GetInstance.ToggleBG(true);
        
		EffectManager.GetInstance.ResetWarningEffects();
		
        if( backGroundParticle != null )
        {
            backGroundParticle.particleEmitter.gameObject.SetActive(false);
        }
    }

    public void HideFuryBlock()
    {
        // The safe group goes into slot 1 - nNextBlockGroupIdx and the normal group into slot
        // nNextBlockGroupIdx.
        GameObject objLower = BlockGroupManager.GetInstance.GetNextSafeBlockGroup(moveBlockGroups[1 - nNextBlockGroupIdx].gameObject);//퓨리 시작시세이프 지역
        GameObject objUpper = BlockGroupManager.GetInstance.GetNextBlockGroup(moveBlockGroups[nNextBlockGroupIdx].gameObject);//평범한 지역

        // The names are rebuilt from the slot index so they match the checks in CreateNextBlock.
        objLower.name = "BlockGroup_" + (1 - nNextBlockGroupIdx).ToString();
        objLower.transform.localPosition = new Vector3(movePlayer.transform.position.x, 0, 0);

        objUpper.name = "BlockGroup_" + nNextBlockGroupIdx.ToString();
        objUpper.transform.localPosition = new Vector3(movePlayer.transform.position.x, 0, 0);

        moveBlockGroups[1 - nNextBlockGroupIdx] = objLower.GetComponent<MoveBlockGroupLogic>();
        moveBlockGroups[nNextBlockGroupIdx] = objUpper.GetComponent<MoveBlockGroupLogic>();

        moveBlockGroups[1 - nNextBlockGroupIdx].tailMoveBlockGroup = moveBlockGroups[nNextBlockGroupIdx];
        moveBlockGroups[nNextBlockGroupIdx].tailMoveBlockGroup = moveBlockGroups[1 - nNextBlockGroupIdx];
        
        moveBlockGroups[nNextBlockGroupIdx].MoveToNextBlockGroup();

        m_treasureManager.CreateTreasure(moveBlockGroups[0]);
        m_treasureManager.CreateTreasure(moveBlockGroups[1]);

        if (backGroundManager2 != null)
        {
            backGroundManager2.ChangeBG(BGType.BG_NORMAL);
            backGroundManager2.ShowStageBG();
        }
		else
        {
            backGroundManager.ChangeBG(BGType.BG_NORMAL);
        }
        
        if( backGroundParticle != null )
        {
            backGroundParticle.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
        }
        
        ItemManager.GetInstance.ResetMoveItem();
        
        SoundManager.GetInstance.ToggleBG(false);

		EffectManager.GetInstance.ResetWarningEffects();
		
		// The background particles return only when low quality is off, which matches the setting
		// checked in BeginGame.
		if (UserInfoManager.GetInstance.settingInfo.bLowQuality == false && backGroundParticle != null )
        {
            backGroundParticle.particleEmitter.gameObject.SetActive(true);
            
        }
    }

    public void SetSafeBlockActive( bool i_bActive )
    {
        // Both slots must hold a group, as they do after SetupStartBlockGroups.
        moveBlockGroups[0].SetActiveSafeArea( i_bActive );
        moveBlockGroups[1].SetActiveSafeArea( i_bActive );
    }

    void OnApplicationQuit()
    {
        Application.CancelQuit();
    }
    
    void OnApplicationPause()
    {
		// Outside the tutorial, all game music stops. OnPause then applies its own guest, tutorial
		// and direct-scene checks.
		if(GlobalValue.bGuest == false)
        {
	        if (!gameManager.bTutorial)
			{
				SoundManager.GetInstance.PlayBG(false);
	        	SoundManager.GetInstance.PlayFuryBG(false);
			}
	        OnPause();
		}
    }
    
    public void OnAttack()
    {
        if(movePlayer)
        {
			// Presses are ignored while the game or the tutorial locks input.
			if (gameManager.bInputLock || TutorialManager.GetInstance.inputLock)
				return;
            movePlayer.OnAttack();
        }
    }

    public void OnJump()
    {
		if (movePlayer)
        {
			if (TutorialManager.GetInstance.inputLock || gameManager.bInputLock)
			{
				return;
			}
			// nJumpCount is read before movePlayer.OnJump runs. When it equals the maximum, the
			// glide hold timer is armed; UpdateGlideMode counts it and calls OnGlide.
			if (gameManager.bGlidable && gameManager.nJumpMaxCount == movePlayer.nJumpCount)
			{
				m_fGlideModeTime = 0; m_bGlideModeStart = true;				
			}			
			movePlayer.OnJump();			
        }
    }

    public void OnJumpClick()
    {
        if (movePlayer)
        {
			if (TutorialManager.GetInstance.inputLock || gameManager.bInputLock)
			{
				return;
			}
			// This press never jumps. It only ends a glide that is already active.
			if (gameManager.bGlidable)
			{
				if (gameManager.bGlide)
				{
					gameManager.OffGlide();
				}
			}
        }
    }

	public void InitGlide()
	{
		// Clears both the hold timer and the active glide, so the next glide must be armed again
		// by OnJump.
		m_fGlideModeTime = 0;
		m_bGlideModeStart = false;
		gameManager.bGlide = false;
	}
		
	public void ShowRelayCharDescription()
	{
		// Switches the description to the relay character, then replays its movement the same way
		// BeginGameCoroutine does.
		m_charDescription.SetRelayCharDescription();
		m_charDescription.StartMove();
	}    
}
