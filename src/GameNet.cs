/*
 * Runs the server side of a round: one request before play starts, and after play an end request
 * followed by a key refresh. Each request is a coroutine that posts a WWWForm to the web server
 * and parses the XML reply. SendGameStartInfo saves the player's rank entry and pet level into
 * fields, then ReqStartGame sends the chosen consumables, stores the reply, builds the mission
 * reward display and calls GameFrame.OnStartGame. SendGameResultInfo opens a wait box and runs
 * ReqEndGame, then ReqSecKey, and then hands the saved rank entry to
 * GameFrame.ReceiveGameResultInfo. The pet level saved at start is read only at the end, so the
 * start path has to run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Game net.
/// </summary>
public class GameNet : MonoBehaviour {
	
	/// <summary>
	/// Found in Awake on the same GameObject. The start path and the rank path check it before use.
	/// </summary>
	private GameFrame gameFrame = null;
	
	/// <summary>
	/// The player's rank row as it stood before the round. It is passed unchanged to
	/// ReceiveGameResultInfo once the round's results are in. Uid stays empty when the player is
	/// not in the rank list.
	/// </summary>
	RankInfo myOldRank = new RankInfo();
	/// <summary>
	/// Thumbnail names stored in missionInfo.szRewardThumb by CheckRewadInfo, gold for RewardType 1
	/// and ruby for RewardType 2.
	/// </summary>
	string szGold = "ui_coin_img.png";
	string szRuby = "ui_ruby_img.png";
	
	/// <summary>
	/// Pet level at round start. ReqEndGame compares it with the level the server returns to decide
	/// whether the pet upgraded.
	/// </summary>
	int nOldPetLv = 0;
	/// <summary>
	/// Cleared when ReqEndGame begins and set true once the end request has finished, whether it
	/// succeeded or failed.
	/// </summary>
	bool bCompleteEndGame = false;

	void Awake() {
		// GetComponent returns null when the GameObject has no GameFrame.
		gameFrame = (GameFrame)GetComponent(typeof(GameFrame));
	}
	
	public void SendGameStartInfo(int nMsg) {
		// Uid is reset first, so a player missing from the rank list leaves it empty rather than
		// holding the previous round's value. The other fields keep their old values in that case.
		myOldRank.Uid = string.Empty;
		// Linear scan for the row whose Uid matches the first UserInfo entry. The scan stops at
		// the first match.
		foreach(RankInfo info in UserInfoManager.GetInstance.rankinfoCollection.RankInfo) {
			if(UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Uid.Equals(info.Uid)) {
				myOldRank.Uid					= info.Uid;
				myOldRank.BestScore				= info.BestScore;
				myOldRank.Rank					= info.Rank;
				myOldRank.BestScoreClassIndex	= info.BestScoreClassIndex;
				break;
			}
		}
		
		nOldPetLv = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PetLevel;
		
		// nMsg is the id of a message box the caller already opened. ReqStartGame removes it once
		// the reply is handled.
		StartCoroutine(ReqStartGame(nMsg));
	}
	
	/// <summary>
    /// 게임시작 정보 요청
    /// </summary>
    IEnumerator ReqStartGame(int nMSg) {
		// Tracks the outcome. -1 means no usable reply: a network error, an empty body, or an
		// unrecognised code. 0 means the server refused and its message was shown. 1 means
		// success.
		int nResult = -1;
		
		WWWForm wForm = new WWWForm();
		// Uid and locale are passed through WWWUtil.GetEncrypy. The token and Aidx are sent as
		// they are. Aidx is Seckeys[0], which ReqSecKey replaces after each round.
		wForm.AddField("Uid",WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szUid));
		wForm.AddField("AuthToken", UserInfoManager.GetInstance.szServerToken);
		wForm.AddField("LocaleCode",WWWUtil.GetEncrypy(((int)UserInfoManager.GetInstance.GetLocale ()).ToString()));
		wForm.AddField("Aidx", UserInfoManager.GetInstance.Seckeys[0]);
		if(!GameManager.GetInstance.bTutorial) {
			string szConsumeItems = string.Empty;
			List<MyConsumeInfo> listMyConsumeInfo = GameManager.GetInstance.selectItemInfo;
			if(listMyConsumeInfo != null) {
				// Builds a list of indexes, each followed by a pipe, keeping only items with
				// Amount > 0. For example, items 3 (amount 2), 5 (amount 0) and 7 (amount 1) give
				// "3|7|".
				for(int nIdx=0;nIdx<listMyConsumeInfo.Count;nIdx++) {
					if(listMyConsumeInfo[nIdx].Amount > 0) {
						szConsumeItems += listMyConsumeInfo[nIdx].ConsumeIndex;
						szConsumeItems += "|";
					}
				}
				
				wForm.AddField("ConsumeIndexs", WWWUtil.GetEncrypy(szConsumeItems));
				
				// IsExperience is sent as an encrypted "1" or "0", taken from
				// GameManager.bAgritainment.
				if(GameManager.GetInstance.bAgritainment) {
					wForm.AddField("IsExperience", WWWUtil.GetEncrypy("1"));
				} else {
					wForm.AddField("IsExperience", WWWUtil.GetEncrypy("0"));
				}
			}
			else {
				// With no selection list, ConsumeIndexs is sent unencrypted and empty, while
				// IsExperience still follows the flag.
				wForm.AddField("ConsumeIndexs", string.Empty);
				
				if(GameManager.GetInstance.bAgritainment) {
					wForm.AddField("IsExperience", WWWUtil.GetEncrypy("1"));
				} else {
					wForm.AddField("IsExperience", WWWUtil.GetEncrypy("0"));
				}
			}
		} else {
			// Tutorial rounds send no items and an IsExperience of "0", whatever the flag holds.
			wForm.AddField("ConsumeIndexs", string.Empty);
			wForm.AddField("IsExperience", WWWUtil.GetEncrypy("0"));
		}
		
		string szGet = GlobalValue.szWebURL+"roundInfo/getRoundStartInfoXml";
		WWW www = new WWW(szGet,wForm);
		yield return www;
		
		if(GlobalValue.IsLog) Debug.Log("게임시작 정보 : " + www.text);
		
		if(www.error == null) {
			if(!string.IsNullOrEmpty(www.text)) {
				// The reply replaces gamestartCollection. CheckRewadInfo falls back to that
				// collection for mission data.
				UserInfoManager.GetInstance.gamestartCollection = WWWUtil.ReqConvertXML<GameStartCollection>(www.bytes);
				if(UserInfoManager.GetInstance.gamestartCollection.ResultCode[0].code.Equals("9999")) {
					// StopAllCoroutines halts every coroutine on this component. The yield break
					// below ends this one without removing the nMSg box or starting the game.
					StopAllCoroutines();
					
					www.Dispose();
					www = null;
					
					MessageBoxManager.GetInstance.AddMessageBox(MBStyle.LogInError, string.Empty);
					
					yield break;
				} else if(UserInfoManager.GetInstance.gamestartCollection.ResultCode[0].code.Equals(GlobalValue.ResultCode)) {
					
					if(GlobalValue.IsLog || GlobalValue.DevMode == 40) Debug.Log("ReqStartGame - MissionIndex : " + UserInfoManager.GetInstance.gamestartCollection.GameStart[0].MissionIndex);
					
					// On the success code, only PlayCount is copied into the local user info here.
					UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PlayCount = UserInfoManager.GetInstance.gamestartCollection.GameStart[0].PlayCount;
					
					if(GlobalValue.IsLog || GlobalValue.DevMode == 40) Debug.Log("플레이시작-플레이카운트 : " + UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PlayCount);
					
					nResult = 1;
					
				} else {
					// Any other code shows the server's own message, and the result of 0 keeps the
					// generic error box from also appearing.
					nResult = 0;
					
					MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, UserInfoManager.GetInstance.gamestartCollection.ResultCode[0].msg);
				}
			}
		}
		
		// The error and body text are captured before Dispose, because www can no longer be read
		// after it.
		string szErrorLog = www.error + " : " + www.text;
		
		www.Dispose();
		www = null;
		
		// The caller's box is removed on every path that gets this far.
		MessageBoxManager.GetInstance.RemoveMessageBox(nMSg);
		
		if(nResult > 0) {
			// Has to follow the gamestartCollection update above, because CheckRewadInfo can read
			// the mission from that reply.
			CheckRewadInfo();
			
			// If an InvenWindow is open, its character and pet are destroyed before the game
			// starts.
			if(GameObject.Find("InvenWindow") != null && GameObject.Find("InvenWindow").GetComponent<InvenWindow>() != null) {
				GameObject.Find("InvenWindow").GetComponent<InvenWindow>().DestroyCharacter();
				GameObject.Find("InvenWindow").GetComponent<InvenWindow>().DestroyPet();
			}
			
			if(gameFrame) {
				gameFrame.OnStartGame();
			}
		} else if(nResult == 0) {
			
		} else {
			if(GlobalValue.IsLog || GlobalValue.DevMode == 40) Debug.Log("error : " + szErrorLog);
			
			// Reached for a network error, an empty body or an unmatched code. It shows an OK box.
			ProcessError(string.Empty);
		}
		yield return true;
    }
	
	/// <summary>
	/// Sends the game result info.
	/// </summary>
	public void SendGameResultInfo() {
		// The wait box id is carried through so the box closes only after both the end request and
		// the key request.
		int nMsg = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty);
		StartCoroutine(ReqGameResultInfo(nMsg));
	}
	
	/// <summary>
	/// Fills UserInfoManager.missionInfo from the first daily mission if one exists, otherwise from
	/// GameStart[0] of the start reply. nMissionType is set to 0 or 1 to record which source was
	/// used. ReqEndGame later sends back szMissionIndex and szConditionIndex. If neither source has
	/// entries, nothing is filled after Clear.
	/// </summary>
	void CheckRewadInfo() {
		
		UserInfoManager.GetInstance.missionInfo.Clear();
		
		if(UserInfoManager.GetInstance.userinfoCollection.MyDailyMission != null && UserInfoManager.GetInstance.userinfoCollection.MyDailyMission.Length > 0) {
			UserInfoManager.GetInstance.missionInfo.nMissionType = 0;
			UserInfoManager.GetInstance.missionInfo.szMissionIndex = UserInfoManager.GetInstance.userinfoCollection.MyDailyMission[0].MissionIndex;
			UserInfoManager.GetInstance.missionInfo.szConditionIndex = UserInfoManager.GetInstance.userinfoCollection.MyDailyMission[0].ConditionIndex;
			UserInfoManager.GetInstance.missionInfo.szMissionName = UserInfoManager.GetInstance.userinfoCollection.MyDailyMission[0].ConditionDesc;
			UserInfoManager.GetInstance.missionInfo.nConditionType = UserInfoManager.GetInstance.userinfoCollection.MyDailyMission[0].ConditionType;
			UserInfoManager.GetInstance.missionInfo.nTargetScore = UserInfoManager.GetInstance.userinfoCollection.MyDailyMission[0].TargetScore;
			UserInfoManager.GetInstance.missionInfo.nTargetDistance = UserInfoManager.GetInstance.userinfoCollection.MyDailyMission[0].TargetDistance;
			UserInfoManager.GetInstance.missionInfo.nTargetKill = UserInfoManager.GetInstance.userinfoCollection.MyDailyMission[0].TargetKill;
			
			// RewardType 1 shows the gold amount with the gold image, 2 the ruby amount with the
			// ruby image, and 3 a store item's name and texture. Any other type leaves both reward
			// fields unset.
			if(UserInfoManager.GetInstance.userinfoCollection.MyDailyMission[0].RewardType == 1){
				UserInfoManager.GetInstance.missionInfo.szRewardInfo = UserInfoManager.GetInstance.userinfoCollection.MyDailyMission[0].RewardGold;
				UserInfoManager.GetInstance.missionInfo.szRewardThumb = szGold;
			} else if(UserInfoManager.GetInstance.userinfoCollection.MyDailyMission[0].RewardType == 2){
				UserInfoManager.GetInstance.missionInfo.szRewardInfo = UserInfoManager.GetInstance.userinfoCollection.MyDailyMission[0].RewardRuby;
				UserInfoManager.GetInstance.missionInfo.szRewardThumb = szRuby;
			} else if(UserInfoManager.GetInstance.userinfoCollection.MyDailyMission[0].RewardType == 3) {
				// The item is looked up by ConsumeIndex among game items. A null result leaves the
				// reward text and thumbnail unset.
				StoreItem	myItem = UserInfoManager.GetInstance.GetStoreItem (PopStyle.GameItem, UserInfoManager.GetInstance.userinfoCollection.MyDailyMission[0].ConsumeIndex);
				if(myItem != null) {
					UserInfoManager.GetInstance.missionInfo.szRewardInfo = myItem.ConsumeName;
					UserInfoManager.GetInstance.missionInfo.szRewardThumb = myItem.Texture1;
				}
			}
		} else if(UserInfoManager.GetInstance.gamestartCollection.GameStart != null && UserInfoManager.GetInstance.gamestartCollection.GameStart.Length > 0) {
			UserInfoManager.GetInstance.missionInfo.nMissionType = 1;
			UserInfoManager.GetInstance.missionInfo.szMissionIndex = UserInfoManager.GetInstance.gamestartCollection.GameStart[0].MissionIndex;
			UserInfoManager.GetInstance.missionInfo.szConditionIndex = UserInfoManager.GetInstance.gamestartCollection.GameStart[0].ConditionIndex;
			UserInfoManager.GetInstance.missionInfo.szMissionName = UserInfoManager.GetInstance.gamestartCollection.GameStart[0].ConditionDesc;
			UserInfoManager.GetInstance.missionInfo.nConditionType = UserInfoManager.GetInstance.gamestartCollection.GameStart[0].ConditionType;
			UserInfoManager.GetInstance.missionInfo.nTargetScore = UserInfoManager.GetInstance.gamestartCollection.GameStart[0].TargetScore;
			UserInfoManager.GetInstance.missionInfo.nTargetDistance = UserInfoManager.GetInstance.gamestartCollection.GameStart[0].TargetDistance;
			UserInfoManager.GetInstance.missionInfo.nTargetKill = UserInfoManager.GetInstance.gamestartCollection.GameStart[0].TargetKill;
			if(UserInfoManager.GetInstance.gamestartCollection.GameStart[0].RewardType == 1){
				UserInfoManager.GetInstance.missionInfo.szRewardInfo = UserInfoManager.GetInstance.gamestartCollection.GameStart[0].RewardGold;
				UserInfoManager.GetInstance.missionInfo.szRewardThumb = szGold;
			} else if(UserInfoManager.GetInstance.gamestartCollection.GameStart[0].RewardType == 2){
				UserInfoManager.GetInstance.missionInfo.szRewardInfo = UserInfoManager.GetInstance.gamestartCollection.GameStart[0].RewardRuby;
				UserInfoManager.GetInstance.missionInfo.szRewardThumb = szRuby;
			} else if(UserInfoManager.GetInstance.gamestartCollection.GameStart[0].RewardType == 3) {
				StoreItem	myItem = UserInfoManager.GetInstance.GetStoreItem(PopStyle.GameItem, UserInfoManager.GetInstance.gamestartCollection.GameStart[0].ConsumeIndex);
				if(myItem != null) {
					UserInfoManager.GetInstance.missionInfo.szRewardInfo = myItem.ConsumeName;
					UserInfoManager.GetInstance.missionInfo.szRewardThumb = myItem.Texture1;
				}
			}
		}
		
		if(GlobalValue.IsLog || GlobalValue.DevMode == 40) Debug.Log("보상정보 = " + UserInfoManager.GetInstance.missionInfo.szMissionName + " : " + UserInfoManager.GetInstance.missionInfo.szRewardInfo + " : " + UserInfoManager.GetInstance.missionInfo.szRewardThumb);
	}
	
    /// <summary>
    /// The order matters. ReqEndGame sends Seckeys[0] as Aidx, and ReqSecKey then replaces Seckeys
    /// for later requests. If either inner coroutine calls StopAllCoroutines, this coroutine stops
    /// as well, so the results are not shown and the wait box stays open.
    /// </summary>
    IEnumerator ReqGameResultInfo(int nMsg){
		yield return StartCoroutine(ReqEndGame(nMsg));
		yield return StartCoroutine(ReqSecKey());
		gameFrame.ReceiveGameResultInfo(myOldRank);
		MessageBoxManager.GetInstance.RemoveMessageBox(nMsg);
    }
	
	
	IEnumerator ReqSecKey() {
		
		string szGet = GlobalValue.szWebURL + "basicInfo/rsaKey";
		
		WWWForm wForm = new WWWForm ();
		wForm.AddField ("sec","YOUR_SEC_VALUE");
		
		WWW www = new WWW (szGet,wForm);
		
		yield return www;
		
		if(GlobalValue.IsLog || GlobalValue.DevMode == 40) Debug.Log(www.text);
		
		if(www.error == null) {
			if(!string.IsNullOrEmpty(www.text)) {
				// The reply is split on commas and stored whole. The requests in this class send
				// only index 0, as Aidx.
				UserInfoManager.GetInstance.Seckeys = www.text.Split(",".ToCharArray());
				if(GlobalValue.IsLog || GlobalValue.DevMode == 40) {
					foreach(string sec in UserInfoManager.GetInstance.Seckeys) {
						if(GlobalValue.IsLog) Debug.Log ("섹 : "+sec);
					}
				}
			}
		} else {
			if(GlobalValue.IsLog) Debug.LogError("섹이 없음");
			// Stops every coroutine on this component, including ReqGameResultInfo. An empty body
			// with no error leaves Seckeys unchanged and raises no error.
			ProcessErrorNet("NetInfo");
		}
		www.Dispose();
		www = null;
		
		yield return true;
	}
	
	/// <summary>
	/// Hides network status through NetworkStatus.Show(0, ...) and opens an error box, passing
	/// szError as its second argument.
	/// </summary>
	private void ProcessErrorNet(string szError = "NetInfo") {
		StopAllCoroutines();
		
		NetworkStatus.GetInstance.Show (0, string.Empty);
		MessageBoxManager.GetInstance.AddMessageBox (MBStyle.Error, szError);
	}
	
	/// <summary>
	/// Posts the friend list and replaces rankinfoCollection with the reply. Code "9999" gives a
	/// login error. Code "8000" opens an error box that names "CompleteError" on the
	/// MessageBoxManager object. On success, and when gameFrame exists, the saved rank row goes to
	/// ReceiveGameResultInfo. Every other outcome shows an OK error box.
	/// </summary>
	IEnumerator ReqRankInfo(int nMsg) {
		
		bool bComplete = false;
	
		WWWForm wForm = new WWWForm ();
		wForm.AddField("Uid",WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szUid));
		wForm.AddField("AuthToken", UserInfoManager.GetInstance.szServerToken);
		wForm.AddField("AppFriendArray",WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szAppFriendsList));
		wForm.AddField("Aidx", UserInfoManager.GetInstance.Seckeys[0]);
		
		
		string szGet = GlobalValue.szWebURL+"rankInfo/getRankInfoXml";
		WWW www = new WWW (szGet,wForm);
		
		yield return www;
		
		if(www.error == null) {
			if(!string.IsNullOrEmpty(www.text)) {
				UserInfoManager.GetInstance.rankinfoCollection = WWWUtil.ReqConvertXML<RankInfoCollection>(www.bytes);
				if(UserInfoManager.GetInstance.rankinfoCollection.ResultCode[0].code.Equals("9999")) {
					StopAllCoroutines();
					
					www.Dispose();
					www = null;
					
					MessageBoxManager.GetInstance.AddMessageBox(MBStyle.LogInError, string.Empty);
					
					yield break;
				} else if(UserInfoManager.GetInstance.rankinfoCollection.ResultCode[0].code.Equals("8000")) {
					StopAllCoroutines();
					
					www.Dispose();
					www = null;
					
					MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Error, string.Empty, UserInfoManager.GetInstance.rankinfoCollection.ResultCode[0].msg, string.Empty, MessageBoxManager.GetInstance.gameObject, "CompleteError");
					yield break;
				} else if(UserInfoManager.GetInstance.rankinfoCollection.ResultCode[0].code.Equals(GlobalValue.ResultCode)) {
					bComplete = true;
					
					if(GlobalValue.IsLog || GlobalValue.DevMode == 40) Debug.Log("GameNet ReqRankInfo : " + UserInfoManager.GetInstance.rankinfoCollection.ResultCode[0]);
				}
			} else {
				bComplete = false;
			}
		} else {
			bComplete = false;
		}
		
		www.Dispose();
		www = null;
		
		MessageBoxManager.GetInstance.RemoveMessageBox(nMsg);
		
		// Success with no gameFrame also falls through to the error box.
		if(bComplete && gameFrame) {
			gameFrame.ReceiveGameResultInfo(myOldRank);
		} else {
			MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, "error", "랭크 정보를 받지 못하였습니다.");
		}
		yield return true;
	}
	
	/// <summary>
    /// 게임 종료시 정보 전송
    /// </summary>
    IEnumerator ReqEndGame(int nMsg) {
			
		// Reset each round, then set below if this score beats the stored best. The check uses the
		// stored best before the server reply overwrites it.
		GlobalValue.bBestScore = false;

		GameManager gameManager = GameManager.GetInstance;
		
		bool bComplete = false;
		bCompleteEndGame = false;
		
		// Sent as "1" or "0". A completed mission also clears MyDailyMission on success.
		int nCompleteMission = (GameManager.GetInstance.bMissionComplete) ? 1 : 0;
		
		MissionManager.GetInstance.HideMission();
		
		WWWForm wForm = new WWWForm();
		wForm.AddField("Uid",WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szUid));
		wForm.AddField("AuthToken", UserInfoManager.GetInstance.szServerToken);
		wForm.AddField("LocaleCode",WWWUtil.GetEncrypy(((int)UserInfoManager.GetInstance.GetLocale ()).ToString()));
		wForm.AddField("IsCompleteMission", WWWUtil.GetEncrypy(nCompleteMission.ToString()));
		wForm.AddField("MissionIndex", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.missionInfo.szMissionIndex));
		wForm.AddField("ConditionIndex", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.missionInfo.szConditionIndex));
		
		// Distance is the stored secure float divided by 50 and truncated. For example, 1234.0
		// becomes 24.
		int nFinalDistance = (int)(GlobalUtil.GetSecureFloat (gameManager.szAccumDistance) / 50f);
		int nCharacterLv = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].ClassLevel;
		float fAddGoldRate = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].AddGoldRate;
		float fAddScoreRate = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].AddScoreRate;
		
		// The score is read from the on-screen label. int.Parse throws a FormatException if the
		// text is anything but an integer.
		int nFinalScore = int.Parse (gameManager.labelScore.text);
		// Worked example: score 1000 with RewardScorePerGold 0.1 gives 100. AddGoldRate 20
		// multiplies that by 120/100 to give 120, and a gold bonus of 5 brings the total to 125.
		// The base is raised to at least 1, so a score of 0 still earns gold.
		float fBaseGold = (float)nFinalScore * GlobalValue.RewardScorePerGold;
		if(fBaseGold < 1) { fBaseGold = 1; }
		
		int nFinalGold = (int)((float)fBaseGold * ((100+fAddGoldRate)/100)) + GlobalUtil.GetSecureInteger(gameManager.szGoldBonus);
		
		if(nFinalScore > UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].BestScore) {
			GlobalValue.bBestScore =  true;	
		}
	
		wForm.AddField("ScoreResult",WWWUtil.GetEncrypy(nFinalScore.ToString()));
		wForm.AddField("GoldResult",WWWUtil.GetEncrypy(nFinalGold.ToString()));
		wForm.AddField("DistanceResult",WWWUtil.GetEncrypy(nFinalDistance.ToString()));
		wForm.AddField("MaxComboResult",WWWUtil.GetEncrypy(gameManager.nMaxComboCount.ToString()));
		wForm.AddField("RubyResult",WWWUtil.GetEncrypy(GlobalUtil.GetSecureInteger(gameManager.szRubyBonus).ToString()));
		if(!GameManager.GetInstance.bTutorial) {
			wForm.AddField("ConsumeIndexs",WWWUtil.GetEncrypy(GameManager.GetInstance.GetUseItem()));
		} else {
			wForm.AddField("ConsumeIndexs", string.Empty);
		}
		
		// The current UTC tick count is sent encrypted with each end request.
		wForm.AddField("TrxAuth", WWWUtil.GetEncrypy(System.DateTime.UtcNow.Ticks.ToString()));
		wForm.AddField("Aidx",  UserInfoManager.GetInstance.Seckeys[0]);
		
		string szGet = GlobalValue.szWebURL+"roundInfo/setRoundEndXml";
		WWW www = new WWW(szGet,wForm);
		yield return www;
		
		if(GlobalValue.IsLog || GlobalValue.DevMode == 40) Debug.Log("ReqEndGame : " + www.text);
		
		if(www.error == null) {
			if(!string.IsNullOrEmpty(www.text)) {
				
				RoundEndInfoCollection info = WWWUtil.ReqConvertXML<RoundEndInfoCollection>(www.bytes);
				
				if(info.ResultCode[0].code.Equals("9999")) {
					StopAllCoroutines();
					
					www.Dispose();
					www = null;
					
					MessageBoxManager.GetInstance.AddMessageBox(MBStyle.LogInError, string.Empty);
					yield break;
				} else if(info.ResultCode[0].code.Equals(GlobalValue.ResultCode)) {
					bComplete = true;
					
					// On success, the server's values replace the local currency, bests, play
					// counts, pet stats and movement settings.
					UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Ruby 					= info.RoundEndInfo[0].Ruby;
					UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Gold 					= info.RoundEndInfo[0].Gold;
					UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].BestScore 				= info.RoundEndInfo[0].BestScore;
					UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].BestScoreClassIndex 	= info.RoundEndInfo[0].BestScoreClassIndex;
					UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].BestDistance 			= info.RoundEndInfo[0].BestDistance;
					UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].BestComboCount 		= info.RoundEndInfo[0].BestComboCount;
					UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PlayCount 				= info.RoundEndInfo[0].PlayCount;
					UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PetPlayCount 			= info.RoundEndInfo[0].PetPlayCount;
					UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PetExp 				= info.RoundEndInfo[0].PetExp;
					UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PetIndex 				= info.RoundEndInfo[0].PetIndex;
					UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PetLevel				= info.RoundEndInfo[0].PetLevel;
					UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PetMaxExp				= info.RoundEndInfo[0].PetMaxExp;
					UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].MovementType			= info.RoundEndInfo[0].MovementType;
					UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].LaunchCheckFrequency	= info.RoundEndInfo[0].LaunchCheckFrequency;
					UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].LaunchExerRate			= info.RoundEndInfo[0].LaunchExerRate;
					UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].CheckFrequency			= info.RoundEndInfo[0].CheckFrequency;
					UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].CheckCooldown			= info.RoundEndInfo[0].CheckCooldown;
					UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].ExerRate				= info.RoundEndInfo[0].ExerRate;
					UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].IsSuperPet				= info.RoundEndInfo[0].IsSuperPet;
					
					GlobalValue.GamePlayCount		= info.RoundEndInfo[0].GamePlayCount;
					GlobalValue.IsGoldEvent			= info.RoundEndInfo[0].IsGoldEvent;

					GlobalValue.RewardType			= info.RoundEndInfo[0].RewardType;
					GlobalValue.RewardGold			= info.RoundEndInfo[0].RewardGold;

					// The consumable list is replaced with the server's copy after items were
					// used.
					UserInfoManager.GetInstance.userinfoCollection.ItemInfo = info.MyConsumeInfo;
					
					if(GameManager.GetInstance.bMissionComplete) {
						// Clearing the daily mission makes the next CheckRewadInfo use the mission
						// from the start reply.
						UserInfoManager.GetInstance.userinfoCollection.MyDailyMission = null;
					}

					// Arrow 갯수 갱신.
					UserInfoManager.GetInstance.RefreshArrowCount();
					
					if(GlobalValue.IsLog || GlobalValue.DevMode == 40) Debug.Log("ReqEndGame : " + info.ResultCode[0].code);
				}
			}
		}
		
		www.Dispose();
		www = null;
		
		// A failure shows the error box but still marks the request as finished, so
		// ReqGameResultInfo goes on to ReqSecKey and the results.
		if(bComplete) {
			bCompleteEndGame = true;
			// The upgrade flag is set only when the old level is below 3 and the new one is
			// higher. For example, 2→3 sets it, but 3→4 does not.
			if(nOldPetLv < 3 && nOldPetLv < UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PetLevel) {
				UserInfoManager.GetInstance.bIsUpgradePet = true;
			}
		} else {
			ProcessError(string.Empty);
			
			bCompleteEndGame = true;
		}
		
		yield return true;
    }
	
	private void ProcessError(string szError) {
		// The OK box text is localized message 4 with the player's Uid appended.
		MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, GlobalText.GetInstance.GetLocalMessage(4) + UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Uid);
	}
}
