/*
 * Fills a school ranking popup from the school rivals data held by UserInfoManager, then opens it.
 * SetInfo shows a wait message box, fills the labels, removes the box and calls ShowFromLobby.
 * ShowFromLobby either plays the TweenPosition forward or, when GlobalValue.IsSchoolOK is false,
 * asks the LobbyWindow to run SetSchool instead. Show relies on the tween cached by SetInfo, so
 * calling it before SetInfo does nothing.
 */
using UnityEngine;

/// <summary>
/// 학교 순위 리스트 Window
/// </summary>
public class SchoolRankingWindow : MonoBehaviour
{
	/// <summary> twPosition </summary>
	private TweenPosition twPosition;

	/// <summary> 소속학교 Label </summary>
	public UILabel labelMySchool;

	public UILabel labelMyName;
	public UILabel labelPopScore;               // 인기도점수
	public UILabel labelPopPointScore;          // 인기포인트점수
	public UILabel[] labelFriend;               // 추천친구
	public UILabel[] labelRank;                 // 학교순위
	public UILabel labelRealtime;				// 인기도 기준시간

	private string getGiftUrl;
	private string recommendFriendUrl;

	// Use this for initialization
	void Start()
	{

	}

	/// <summary>
	/// 학교 순위 정보 표시
	/// </summary>
	public void SetInfo()
	{
		// The returned index identifies this wait box so the same one is removed once the labels
		// are filled.
		int nIndex = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty);

		// Cached for Show and OnQuit.
		twPosition = GetComponent<TweenPosition>();

		// 학교 라벨
		if(labelMySchool)
		{
			labelMySchool.text = UserInfoManager.GetInstance.schoolRivalsCollection.BasicInfo.SchoolName;
		}

		if (labelMyName)
		{
			labelMyName.text = UserInfoManager.GetInstance.schoolRivalsCollection.BasicInfo.NickName;
		}

		if (labelPopScore)
		{
			// The "#,###" format turns 0 into an empty string, so zero needs its own branch.
			if (UserInfoManager.GetInstance.schoolRivalsCollection.BasicInfo.PopularRate == 0)
			{
				labelPopScore.text = "0";
			}
			else
			{
				// For example, 1234567 becomes "1,234,567".
				labelPopScore.text = string.Format("{0:#,###}", UserInfoManager.GetInstance.schoolRivalsCollection.BasicInfo.PopularRate);
			}
		}

		if (labelPopPointScore)
		{
			if (UserInfoManager.GetInstance.schoolRivalsCollection.BasicInfo.PopularPoint == 0)
			{
				labelPopPointScore.text = "0";
			}
			else
			{
				labelPopPointScore.text = string.Format("{0:#,###}", UserInfoManager.GetInstance.schoolRivalsCollection.BasicInfo.PopularPoint);
			}
		}

		//추천친구 인기도기준시간
		if (labelRealtime)
		{
			labelRealtime.text = UserInfoManager.GetInstance.schoolRivalsCollection.BasicInfo.RankTime + " 기준";			
		}

		getGiftUrl = UserInfoManager.GetInstance.schoolRivalsCollection.BasicInfo.GetGiftUrl;
		recommendFriendUrl = UserInfoManager.GetInstance.schoolRivalsCollection.BasicInfo.RecommendFriendUrl;

		// 추천친구
		foreach (UILabel label in labelFriend)
		{
			label.text = string.Empty;
		}
		// Friends fill the labels in order from index 0. Friends beyond the label count are
		// dropped, and labels beyond the friend count stay empty from the clearing loop.
		for (int i = 0; i < UserInfoManager.GetInstance.schoolRivalsCollection.RecommendFriend.Length; i++)
		{
			if (labelFriend.Length <= i) break;
			if(labelFriend[i])
			{
				labelFriend[i].text = UserInfoManager.GetInstance.schoolRivalsCollection.RecommendFriend[i].NickName;
			}
		}
	
		// 학교순위
		foreach (UILabel label in labelRank)
		{
			label.text = string.Empty;
		}
		for (int i = 0; i < UserInfoManager.GetInstance.schoolRivalsCollection.SchoolRankInfo.Length; i++)
		{
			// Rank is 1-based, so rank 1 goes to labelRank[0]. Each Rank must lie within
			// 1..labelRank.Length.
			labelRank[UserInfoManager.GetInstance.schoolRivalsCollection.SchoolRankInfo[i].Rank - 1].text = UserInfoManager.GetInstance.schoolRivalsCollection.SchoolRankInfo[i].SchoolName;
		}

		MessageBoxManager.GetInstance.RemoveMessageBox(nIndex);

		ShowFromLobby();
	}

	/// <summary>
	/// 종료
	/// </summary>
	private void OnQuit()
	{
		Show(false);
	}

	// 로비에서 팝업표시
	public void ShowFromLobby()
	{
		// 학교정보가 유효하다면, 팝업오픈
		if (GlobalValue.IsSchoolOK)
		{
			if (GetComponent<TweenPosition>())
			{
				GetComponent<TweenPosition>().Play(true);
			}
		}
		// 학교정보가 유효하지 않다면 학교선택화면 오픈
		else
		{
			// SendMessage calls a method named SetSchool on the components of the LobbyWindow
			// object.
			LobbyWindow lobbyWindow = GameObject.Find("LobbyWindow").GetComponent<LobbyWindow>();
			if (null != lobbyWindow)
			{
				lobbyWindow.SendMessage("SetSchool");
			}
		}
	}

	/// <summary>
	/// 팝업 표시 여부
	/// </summary>
	public void Show(bool bShow)
	{
		if (twPosition)
		{
			twPosition.Play(bShow);
		}
	}

	private void OpenRecommendFriendUrl()
	{
		OpenLinkURL(UserInfoManager.GetInstance.schoolRivalsCollection.BasicInfo.RecommendFriendUrl);
	}

	// GetGiftUrls
	private void OpenGetGiftUrls()
	{
		OpenLinkURL(UserInfoManager.GetInstance.schoolRivalsCollection.BasicInfo.GetGiftUrl);
	}

	public void OpenLinkURL(string linkURL)
	{
		// An empty URL opens nothing.
		if (linkURL != string.Empty)
		{
			Application.OpenURL(linkURL);
		}
	}

}
