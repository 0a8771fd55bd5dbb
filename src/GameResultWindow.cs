/*
 * Drives the result popup in two cases: a finished run, shown through Show, and the stored best
 * records, shown through ShowFromLobby. Show(true) fills the labels from GameManager and the user
 * record, working out distance, gold with bonuses and events, best score and pet progress, and
 * EndTweenPostion then plays the new-record effects. OnResultWindow hides the window, and only for
 * a finished run does it switch the music, possibly queue a review prompt and hand over to
 * GamePopWindow. bRecord and bIsEndGame carry which case is shown between these calls.
 */
using UnityEngine;
using System.Collections;

public class GameResultWindow : IgnoreTimeScale 
{
	public GameFrame gameFrame;		
	public GamePopWindow gamePopWindow;

	public GameObject goBestRecord;		//최고 기록
	public UILabel labelText;
	public UISprite spriteText;
	public UISprite bestScoreSprite;	//신기록 스프라이트 
	public UILabel labelMaxScore;		//GamePlay - 최고 기록
	public UILabel labelGold;			//GamePlay - 획득한 골드
	public UILabel labelDistance;		//게임 플레이 시간
	public UILabel labelScore;
	public UILabel labelComboKill;
	public UISprite spriteEvent;

	public UILabel labelScoreTitle;
	public UILabel labelGoldTitle;
	public UILabel labelDistanceTitle;
	public UILabel labelComboTitle;

	public GameObject goPet;
	public UILabel labelPet;
	public UISlider sliderPet;
	public UISprite spriteLevelUp;

	private TweenPosition twPosition;
	/// <summary>
	/// Set only by ShowFromLobby; it marks the window as showing stored bests rather than a
	/// finished run, and OnResultWindow clears it.
	/// </summary>
	private bool bRecord = false;	
    /// <summary>
    /// Set by every Show call and cleared by Start and ShowFromLobby; EndTweenPostion plays its
    /// record effects only while it is true.
    /// </summary>
    private bool bIsEndGame = false;
    private bool bIsReviewPopup = false;

	void Start(){
		twPosition = GetComponent<TweenPosition>();

        // ReqHide deactivates the object half a second after start, so the window begins hidden.
        StartCoroutine(ReqHide());

		bRecord = false;
        bIsEndGame = false;

    }


	//GameResult 
	void OnResultWindow(){

		// Show(false) runs before bRecord is cleared, so hiding a window opened from the lobby
		// does not switch to lobby music.
		Show(false);
		
		// A window opened from the lobby stops here; the music change, review prompt and pop
		// window below belong only to finished runs.
		if(bRecord) {
			bRecord = false;
			return;
		}

		SoundManager.GetInstance.PlayBG(false);
		SoundManager.GetInstance.PlayFuryBG(false);

        // The review prompt comes on every third play, e.g. play counts 3, 6 and 9, only while the
        // first login record shows no review; a zero count is left out explicitly.
        if(bIsEndGame && UserInfoManager.GetInstance.loginCollection.LoginCheck[0].DidReview == 0 && GlobalValue.GamePlayCount % 3 == 0 && GlobalValue.GamePlayCount != 0) {
            MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Yes_No, "리뷰 보상", "리뷰에 참여하시면 5루비를 드립니다. 별점과 리뷰를 남기러 가시겠습니까?", gamePopWindow.gameObject, "ButtonClickedReviewPopup");
        }

        // Falls back to a scene search by object name when the field was not assigned.
        if(null == gamePopWindow) {
            gamePopWindow = GameObject.Find("GamePopWindow").GetComponent<GamePopWindow>();
        }

        if(gamePopWindow) {
            gamePopWindow.ProcessGamePopWindow();
        }

        StartCoroutine(ReqHide());
        
    }

	



	//게임결과창 보이게하기
	public void Show(bool bShow){
		if(twPosition)
			twPosition.Play(bShow);

        // Set for hide calls too, so after Start only ShowFromLobby leaves it false.
        bIsEndGame = true;

        if (!bShow && !bRecord) {
            SoundManager.GetInstance.PlayLobbyBG(true);
        }

		if(bShow == false) 
			return;
        if (goPet) goPet.SetActive(true);

        if(spriteText) {
            spriteText.spriteName = "ui_pop_title_result_text";
            spriteText.MakePixelPerfect();
        }
			
        if(labelText) labelText.text = GlobalText.GetInstance.GetTitleText(20);

        if(labelDistanceTitle) labelDistanceTitle.text = GlobalText.GetInstance.GetLocalMessage(28);
        if(labelGoldTitle) labelGoldTitle.text = GlobalText.GetInstance.GetLocalMessage(29);
        if(labelComboTitle) labelComboTitle.text = GlobalText.GetInstance.GetLocalMessage(30);
        if(labelScoreTitle) labelScoreTitle.text = "Score";

        //기록확인
        if (labelMaxScore) labelMaxScore.transform.parent.gameObject.SetActive(true);

		UserInfo userInfo = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0];
		if(GlobalValue.IsLog) Debug.Log("최고기록 : " + userInfo.BestScore);

		GameManager gm = GameManager.GetInstance;
		// Accumulated distance is kept as a secured string and divided by 50 for display, e.g.
		// 12,500 becomes 250 m.
		int nDistance = (int)(GlobalUtil.GetSecureFloat(gm.szAccumDistance)/50.0f);
		int nClassLevel = userInfo.ClassLevel;			//클래스 레벨
		float nAdditionalGoldRate  = userInfo.AddGoldRate;	//추가 골드 보상
		float nAdditionalScoreRate = userInfo.AddScoreRate;	//추가 스코어 비율
		// The score is read back from the in-game score label, so that label must hold a plain
		// integer or int.Parse throws.
		int nScore = int.Parse (gm.labelScore.text);

        float fGetGold = nScore * GlobalValue.RewardScorePerGold;
        gamePopWindow.nPostScore = nScore;
        if (fGetGold < 1.0f) {
            fGetGold = 1.0f;
        }
		// Gold is score times RewardScorePerGold, raised to at least 1, scaled by the AddGoldRate
		// percentage and truncated, then the secured gold bonus is added; e.g. score 1000 at 0.1
		// per point with AddGoldRate 20 gives 100 * 1.2 = 120 plus the bonus.
		int nGetGold = (int)(fGetGold * ((100.0f + nAdditionalGoldRate) / 100.0f) ) + GlobalUtil.GetSecureInteger(gm.szGoldBonus);
        // A gold event is applied once: type 1 adds RewardGold percent and rounds up any fraction
        // above 0.1 (125 at 10 percent adds 12.5 + 0.9, truncated to 13), type 2 adds RewardGold
        // as a flat amount, and all three event values are then reset to zero.
        if (GlobalValue.IsGoldEvent == 1) {
            if (GlobalValue.RewardType == 1) {
                nGetGold += (int)(nGetGold * ((float)GlobalValue.RewardGold * 0.01f) + 0.9f);
            } else if(GlobalValue.RewardType == 2) {
                nGetGold += GlobalValue.RewardGold;
            }
            spriteEvent.gameObject.SetActive(true);
            GlobalValue.IsGoldEvent = 0;
            GlobalValue.RewardType = 0;
            GlobalValue.RewardGold = 0;
        } else {
            spriteEvent.gameObject.SetActive(false);
        }

        //Score UI 설정
        if (labelComboKill) labelComboKill.text = string.Format("{0:#,###}", GameManager.GetInstance.nMaxComboCount);		//킬
		if (labelDistance) labelDistance.text = string.Format("{0:#,###}", nDistance) + "m";//얼마나 했는지 
        if (labelScore) labelScore.text = string.Format("{0:#,###}", nScore);			//Score
        if (bestScoreSprite) bestScoreSprite.gameObject.SetActive(false);//신기록 확인
		if(labelMaxScore){
			int nBestScore = userInfo.BestScore;		//배스트기록
			// Shows the larger of the stored best and this run's score.
			labelMaxScore.text = string.Format("{0:#,###}", Mathf.Max (nBestScore, nScore));		//중 최고 기록을 나타낸다
            if (GlobalValue.IsLog) {
                Debug.Log(userInfo.BestScore.ToString() + nScore.ToString());
            }

            if (GlobalValue.bBestScore) SoundManager.GetInstance.PlaySound(SoundType.Congratulation);
        }
        

		if(labelGold) labelGold.text = string.Format("{0:#,###}", nGetGold);	//획득한 골드
		
		// A PetIndex that is null, empty or "0" means no pet is equipped, and the pet panel is
		// hidden.
		if(!string.IsNullOrEmpty(userInfo.PetIndex) && !userInfo.PetIndex.Equals("0")){			//펫을 착용한 상황에서
			StoreItem storeItem = UserInfoManager.GetInstance.GetStoreItem(PopStyle.Pet, userInfo.PetIndex);
			if(labelPet) labelPet.text = storeItem.PetName + " Lv." + userInfo.PetLevel;
            if(spriteLevelUp) spriteLevelUp.gameObject.SetActive(UserInfoManager.GetInstance.bIsUpgradePet);

			if(sliderPet) {
				int nPetExp = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PetExp;
				// Level 3 and above show a full bar; otherwise the bar is PetExp over PetMaxExp,
				// e.g. 30 of 120 gives 0.25, with zero experience set straight to 0.
				if(userInfo.PetLevel >= 3) {
					sliderPet.sliderValue = 1;
				} else if(nPetExp == 0) {
					sliderPet.sliderValue = 0;
				} else {
					sliderPet.sliderValue = (float)nPetExp / UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PetMaxExp;
				}
			}

            // The super pet reward is queued only when the pet was upgraded, is at level 3 or
            // above, and PetInfo holds at least 12 entries.
            if (UserInfoManager.GetInstance.bIsUpgradePet && userInfo.PetLevel >= 3 &&
                UserInfoManager.GetInstance.userinfoCollection.PetInfo != null && UserInfoManager.GetInstance.userinfoCollection.PetInfo.Length >= 12) {
                RewardData rewardData = new RewardData();
                rewardData.szTitle = "슈퍼펫을 획득하셨습니다";
                rewardData.goTarget = null;
                rewardData.szMethod = string.Empty;
                rewardData.rewardType = RewardData.RewardType.Event;
                rewardData.szRewardContent = "슈퍼\n" + storeItem.PetName;
                rewardData.szRewardThumb = storeItem.Texture1;
                MessageBoxManager.GetInstance.AddMessageBoxData(MBStyle.Reward, rewardData);
            }
			
		} else {
			if(goPet) goPet.SetActive(false);
		}
        // Cleared after every shown result, so one upgrade affects only one result screen.
        UserInfoManager.GetInstance.bIsUpgradePet = false;

    }

    /// <summary>
    /// Waits 0.5 seconds of scaled time, then deactivates the window object.
    /// </summary>
    IEnumerator ReqHide() {
        yield return new WaitForSeconds(0.5f);
        this.gameObject.SetActive(false);
        yield return true;
    }
    #region 0513 수정
    void EndTweenPostion() {
        // For end-game results, pops goBestRecord from 0.1 scale back to 1 with a spring ease that
        // ignores time scale.
        if (goBestRecord && bIsEndGame)	{			//기록을 갱신했을 시 효과 재생
            iTween.ScaleFrom(goBestRecord, iTween.Hash("x", 0.1 ,"y", 0.1,"ignoretimescale", true));
            iTween.ScaleTo(goBestRecord, iTween.Hash("x", 1, "y", 1, "easeType", "spring", "time", 0.3f, "ignoretimescale", true));
            if (GlobalValue.IsLog) {
                Debug.Log("go best record");
            }
        }

        // The new-record tween is reset before it plays so it starts over each time; the flag is
        // then cleared so the effect plays once per record, and the rank list is marked for
        // refresh.
        if (GlobalValue.bBestScore && bIsEndGame) {		//신기록이면
            if (bestScoreSprite) {
                if (GlobalValue.IsLog) {
                    Debug.Log("EndTweenPosition in bestscoresprite");
                }
                bestScoreSprite.gameObject.SetActive(true);
                bestScoreSprite.GetComponent<TweenScale>().Reset();
                bestScoreSprite.GetComponent<TweenScale>().Play(true);
            }
            GlobalValue.bBestScore = false;


			// 랭크 리스트 갱신.
			GlobalValue.bRefreshRankList = true;
		}
        else if (bestScoreSprite) {
            bestScoreSprite.gameObject.SetActive(false);
        }
		
    }
    #endregion

    /// <summary>
    /// Reuses the window for stored bests from the lobby. It plays the tween itself instead of
    /// calling Show, so no run values, gold or pet data are computed, and bIsEndGame stays false so
    /// EndTweenPostion skips its record effects.
    /// </summary>
    public void ShowFromLobby() {

        bRecord = true;
        bIsEndGame = false;
        UserInfo userInfo = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0];
        if (userInfo == null)
            return;
        if (bestScoreSprite) bestScoreSprite.gameObject.SetActive(false);
        if (goPet) goPet.SetActive(false);

        if(spriteText) {
            spriteText.spriteName = "ui_pop_record_text";
            spriteText.MakePixelPerfect();
        }

        if (spriteEvent) spriteEvent.gameObject.SetActive(false);

        if (labelText) labelText.text = GlobalText.GetInstance.GetTitleText(21);

        // Titles get local message 31 in front of the usual distance and combo titles.
        if(labelDistanceTitle) labelDistanceTitle.text = GlobalText.GetInstance.GetLocalMessage(31) + GlobalText.GetInstance.GetLocalMessage(28);
        if(labelComboTitle) labelComboTitle.text = GlobalText.GetInstance.GetLocalMessage(31) + GlobalText.GetInstance.GetLocalMessage(30);
        if (labelComboKill) labelComboKill.text = string.Format("{0:#,###}", userInfo.BestComboCount);
        if (labelDistance) labelDistance.text = string.Format("{0:#,###}", userInfo.BestDistance);
        if(labelScoreTitle) labelScoreTitle.text = "Best Score";
        if (labelScore) labelScore.text = string.Format("{0:#,###}", userInfo.BestScore);

		// The max-score row and the gold fields are hidden or blanked, as they only apply to a
		// finished run.
		if(labelMaxScore) labelMaxScore.transform.parent.gameObject.SetActive(false);

		if(labelGoldTitle) labelGoldTitle.text = string.Empty;
		if(labelGold) labelGold.text = string.Empty;
        
        if(twPosition) twPosition.Play(true);
		
	}


}
