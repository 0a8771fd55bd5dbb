using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamePopWindow : MonoBehaviour {
	
	public NewRecordWindow newRecordWindow;
	public RewardWindow rewardWindow;
	public ChangeRankWindow changeRankWindow;
	public GameContinueWindow gameContinueWindow;
	public IntimacyWindow intimacyWindow;
	public FriendStatusWindow friendStatusWindow;
	public InvenWindow invenWindow;
	private bool bShowNewRecord;
	private bool bShowReward;
	private bool bShowChangeRank;
	private bool bIsReviewPopup;
	
	public int nPostScore;
	
	private RankInfo myOldRank;
	private RankInfo upNewRank;
	private RankInfo downRank;
	private int nMsgNum = -1;
	private string szKakaoFriends = string.Empty;
	// Use this for initialization
	void Awake () {
		bShowNewRecord = false;
		bShowReward = false;
		bShowChangeRank = false;
		
		if(newRecordWindow){
			newRecordWindow.gameObject.SetActive(false);
		}
		
		if(rewardWindow){
			rewardWindow.gameObject.SetActive(false);
		}
		
		if(changeRankWindow){
			changeRankWindow.gameObject.SetActive(false);
		}
		
		if(gameContinueWindow){
			gameContinueWindow.gameObject.SetActive(false);
		}
		
		if(friendStatusWindow){
			friendStatusWindow.gameObject.SetActive(false);
		}
	}
	
	void Start () {
		
	}
	
	public void Show(RankInfo info){
		if(GlobalValue.IsLog){
			Debug.Log("게임팝업창 띄우기");
		}
		
		myOldRank = info;
		
		CheckChangeRank();
		CheckReward();
	}
	
	
	private void CheckNewRecord(){
		bShowNewRecord = false;
	}
	
	
	private void CheckChangeRank(){
		if(myOldRank == null){
			return;
		}
		
		if(UserInfoManager.GetInstance.userinfoCollection.UserInfo == null){
			if(GlobalValue.IsLog){
				Debug.LogError("정보를 갱신받지 못함");
			}
			return;
		}
		
		int newRank = -1;
		
		foreach(RankInfo rank in UserInfoManager.GetInstance.rankinfoCollection.RankInfo){
			if(UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].BestScore >= rank.BestScore){
				newRank = rank.Rank;
				break;
			}
		}
		
		upNewRank = null;
		
		foreach(RankInfo rank in UserInfoManager.GetInstance.rankinfoCollection.RankInfo){
			if(UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Uid.Equals(rank.Uid)){
				upNewRank = rank;
				upNewRank.Rank = newRank;
				upNewRank.BestScore = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].BestScore;
				upNewRank.BestScoreClassIndex = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].BestScoreClassIndex;
				upNewRank.WeaponIndex = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].WeaponIndex;
				break;
			}
		}
		
		if(upNewRank != null && upNewRank.Rank < myOldRank.Rank && myOldRank.BestScore <= UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].BestScore){
			if(GlobalValue.IsLog){
				Debug.Log("랭크가 갱신되었습니다");
			}
			bShowChangeRank = true;
			int nCount = 0;
			foreach(RankInfo rank in UserInfoManager.GetInstance.rankinfoCollection.RankInfo){
				if(rank.Rank == upNewRank.Rank && !UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Uid.Equals(rank.Uid)){
					downRank = rank;
					downRank.Rank = upNewRank.Rank + 1;
				}
				else if(rank.Rank >= newRank && rank.Rank < myOldRank.Rank && !UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Uid.Equals(rank.Uid)){
					rank.Rank++;
				}
				
				if(rank.Rank > myOldRank.Rank){
					break;
				}
				
				nCount++;
			}

		}
		
	}
	
	private void CheckReward(){
		bShowReward = GameManager.GetInstance.bMissionComplete;
	}
	
	public void ProcessGamePopWindow(){
		if(bShowChangeRank){
			if(changeRankWindow){
				changeRankWindow.gameObject.SetActive(true);
				if(downRank != null && upNewRank != null){
					changeRankWindow.PlayEvent(downRank, upNewRank);
					bShowChangeRank = false;
				}
				
			}
		}
		else{
			if(GameManager.GetInstance.bMissionComplete){
				OnOKChangeRank();	
			}
		}
	}
	
	public void PopupClose(){
		if(newRecordWindow){
			newRecordWindow.gameObject.SetActive(false);	
		}
		
		if(intimacyWindow){
			intimacyWindow.gameObject.SetActive(false);
		}
		
		if(friendStatusWindow){
			friendStatusWindow.gameObject.SetActive(false);
		}
		
		if(rewardWindow){
			rewardWindow.gameObject.SetActive(false);
		}
	}
	
	void OnOKNewRecord(){
		if(newRecordWindow){
			newRecordWindow.gameObject.SetActive(false);
			ProcessGamePopWindow();
		}
	}
	
	void OnOKIntimacy(){
		if(intimacyWindow){
			intimacyWindow.gameObject.SetActive(false);
		}
	}
	
	void OnOKFriendStatus(){
		if(friendStatusWindow && friendStatusWindow.bLoadingChar && friendStatusWindow.bLoadingPet){
			friendStatusWindow.gameObject.SetActive(false);
		}
	}
	
	void OnOKChangeRank(){
		
		if(changeRankWindow){
			changeRankWindow.Reset();
			changeRankWindow.gameObject.SetActive(false);
		}
		
		if(GameManager.GetInstance.bMissionComplete){
			if(rewardWindow){
				rewardWindow.gameObject.SetActive(true);
				rewardWindow.SetInfo(1);
			}

		}
	}
	
	void OnPostChangeRank(){
		if(downRank != null){
			foreach(KakaoFreindInfo freind in UserInfoManager.GetInstance.listAppKakaoFriend){
				if(downRank.Uid.Equals(freind.szUserID)){
					szKakaoFriends = freind.szNickname;
				}
			}
			if(!string.IsNullOrEmpty(szKakaoFriends)){
				string szMessage = UserInfoManager.GetInstance.buildinfoCollection.BuildInfo[0].PostMyWord;
				szMessage = szMessage.Replace("{FromName}", UserInfoManager.GetInstance.kakaoLocalUser.szNickname);
				szMessage = szMessage.Replace("{ToName}", szKakaoFriends);
	#if UNITY_EDITOR
				MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK_Cancel, string.Empty, szMessage, gameObject, "ConfirmPost");
	#elif UNITY_IPHONE || UNITY_ANDROID
				MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK_Cancel, string.Empty, szMessage, gameObject, "ConfirmPost");
	#endif
			}

		}
	}
	
	void ConfirmPost(bool bOK)
	{
		OnOKChangeRank();
		
		if(bOK && !string.IsNullOrEmpty(szKakaoFriends)){
			string szMessage = UserInfoManager.GetInstance.buildinfoCollection.BuildInfo[0].PostFriendWord;
			szMessage = szMessage.Replace("{FromName}", UserInfoManager.GetInstance.kakaoLocalUser.szNickname);
			szMessage = szMessage.Replace("{ToName}", szKakaoFriends);
			szMessage = szMessage.Replace("{Score}", string.Format("{0:#,###}", nPostScore));
			
			GlobalValue.nIsInviteOrSendMessage = 1;
			NativeManager.sendInviteMessage(downRank.Uid, 2, szMessage);
		}
		
	}
	
	void OnOKReward(){
		if(rewardWindow){
			rewardWindow.gameObject.SetActive(false);
		}
	}
	
	void OnShowInmacy(){
		nMsgNum = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty);
		
		DownloadManager.GetInstance.ReqData(DownloadType.Texture, UserInfoManager.GetInstance.buildinfoCollection.BuildInfo[0].IntimateImageURL, -2, gameObject, "IntimacyImageDownloadComplete");
	}
	
	void IntimacyImageDownloadComplete(Texture tex){
		MessageBoxManager.GetInstance.RemoveMessageBox(nMsgNum);
		intimacyWindow.gameObject.SetActive(true);
		intimacyWindow.SetTexture(tex);
		intimacyWindow.UpdateIntimacy();
	}
	
	void ButtonClickedReviewPopup(bool bOK) {
		if(bOK) {
			int nMsg = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty);
			StartCoroutine(ReqReview(nMsg));
			
		}
		else {
			GlobalValue.DidReview = 1;
			UserInfoManager.GetInstance.loginCollection.LoginCheck[0].DidReview = 1;
		}
		
		
	}
	
	private IEnumerator ReqReview(int nMsg) {
		int result = -1;
		WWWForm wForm = new WWWForm();
		
		wForm.AddField ("Uid", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szUid));
		wForm.AddField ("AuthToken", UserInfoManager.GetInstance.szServerToken);
		wForm.AddField ("Aidx", UserInfoManager.GetInstance.Seckeys[0]);
		
		string szGet = GlobalValue.szWebURL + "userInfo/setReviewXml";
		WWW www = new WWW(szGet, wForm);
		
		yield return www;
		
		if(GlobalValue.IsLog){
			Debug.Log(www.text);
		}
		
		if(www.error == null){
			UserInfoManager.GetInstance.reviewCollection = WWWUtil.ReqConvertXML<ReviewCollection>(www.bytes);
			
			if(UserInfoManager.GetInstance.reviewCollection.ResultCode[0].code.Equals(GlobalValue.ResultCode)){
				result = 1;
			}
			
			if(UserInfoManager.GetInstance.reviewCollection.ResultCode[0].code.Equals("0001")){
				result = 0;
			}	
		}
		
		www.Dispose();
		www = null;
		
		MessageBoxManager.GetInstance.RemoveMessageBox(nMsg);
		
		if(result == 1) {
			bIsReviewPopup = true;
			UserInfoManager.GetInstance.loginCollection.LoginCheck[0].DidReview = 1;
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
	            Application.OpenURL(UserInfoManager.GetInstance.buildinfoCollection.BuildInfo[0].AppStoreURL);
	
			}
			else if(Application.platform == RuntimePlatform.Android)
			{
	             Application.OpenURL(UserInfoManager.GetInstance.buildinfoCollection.BuildInfo[0].GoogleStoreURL);
	        }
			
			RewardInfoCall();
		}
		
		yield return true;
	}
	
	void RewardInfoCall() {
		if(bIsReviewPopup) {
			StartCoroutine(ReqReviewRewardInfo());
			bIsReviewPopup = false;
		}
	}
	
	private IEnumerator ReqReviewRewardInfo() {
		WWWForm wForm = new WWWForm();
		
		wForm.AddField ("Uid", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szUid));
		wForm.AddField ("AuthToken", UserInfoManager.GetInstance.szServerToken);
		wForm.AddField ("Aidx", UserInfoManager.GetInstance.Seckeys[0]);
		
		string szGet = GlobalValue.szWebURL + "userInfo/setRewardXml";
		WWW www = new WWW(szGet, wForm);
		
		yield return www;
		
		if(GlobalValue.IsLog){
			Debug.Log(www.text);
		}
		
		
		if(www.error == null){
			UserInfoManager.GetInstance.reviewRewardCollection = WWWUtil.ReqConvertXML<ReviewRewardCollection>(www.bytes);
			
			if(UserInfoManager.GetInstance.reviewRewardCollection.ResultCode[0].code.Equals("9999")){
				StopAllCoroutines();
				www.Dispose();
				www = null;
				MessageBoxManager.GetInstance.AddMessageBox(MBStyle.LogInError, string.Empty);
				yield break;
			}
			else {
				if(UserInfoManager.GetInstance.reviewRewardCollection.ResultCode[0].code == GlobalValue.ResultCode){
					RewardData rewardData = new RewardData();
					rewardData.szTitle = GlobalText.GetInstance.GetTitleText(136);
					rewardData.goTarget = null;
					rewardData.szMethod = string.Empty;
					rewardData.rewardType = RewardData.RewardType.Event;
					rewardData.szRewardContent = "X 5";
					rewardData.szRewardThumb = "ui_ruby_img.png";
					MessageBoxManager.GetInstance.AddMessageBoxData(MBStyle.Reward, rewardData);
					
					GlobalValue.DidReview = 1;
					GlobalValue.DidReward = 1;
					UserInfoManager.GetInstance.loginCollection.LoginCheck[0].DidReview = 1;
					UserInfoManager.GetInstance.loginCollection.LoginCheck[0].DidReward = 1;				
					if(GameObject.Find("ShopWindow").GetComponent<ShopWindow>() && GameObject.Find("ShopWindow").GetComponent<ShopWindow>().labelCash)
						GameObject.Find("ShopWindow").GetComponent<ShopWindow>().labelCash.text = string.Format("{0:#,###}", (UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Ruby + 5));	
				}
				if(UserInfoManager.GetInstance.reviewRewardCollection.ResultCode[0].code == "0001"){
					GlobalValue.DidReview = 0;
					GlobalValue.DidReward = 0;
					UserInfoManager.GetInstance.loginCollection.LoginCheck[0].DidReview = 0;
					UserInfoManager.GetInstance.loginCollection.LoginCheck[0].DidReward = 0;				
				}
				if(UserInfoManager.GetInstance.reviewRewardCollection.ResultCode[0].code == "0002"){
					UserInfoManager.GetInstance.loginCollection.LoginCheck[0].DidReview = 1;
					UserInfoManager.GetInstance.loginCollection.LoginCheck[0].DidReward = 1;
					GlobalValue.DidReview = 1;
					GlobalValue.DidReward = 1;
				}
			}
		
		}
		
		www.Dispose();
		www = null;
		
		yield return true;
	}
}
