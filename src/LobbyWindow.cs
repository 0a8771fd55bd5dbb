using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The lobby hub: shows the home (InvenWindow) or shop (ShopWindow) tab, refreshes the account's
/// values on them, builds the tiles of the consumables to take into a run, and starts a run or a trial.
/// </summary>
public class LobbyWindow : MonoBehaviour
{
	public InvenWindow			invenWindow;
	public ShopWindow			shopWindow;
	public GameFrame			gameFrame;
	public PopWindow			popWindow;
	public RankWindow			rankWindow;
	public GridListWindow		gridListWindow;
	public SettingWindow		settingWindow;
	public PlaycountGachaWindow	playcountGachaWindow;
	public SchoolRankingWindow	schoolRankingWindow;
	public SchoolSignUpPopup	schoolSignUpPopup;
	public UIGridEx				gridSelectItem;				// 게임에 가지고 갈 아이템
	public SelectItem			baseSelectItem;

	private LobbyTab			m_eTab = LobbyTab.Inven;

	public DailyRewardWindow	dailyRewardWindow;

	private MyConsumeInfo[]		m_aShownItem;

	/// <summary>
	/// Opens on the home tab, with today's attendance reward when this login asked for it and got it.
	/// </summary>
	void Start()
	{
		Show(true, LobbyTab.Inven, false);
		if (playcountGachaWindow)
			playcountGachaWindow.SetList();
		DailyAttRewardCollection daily = UserInfoManager.GetInstance.dailyAttRewardCollection;
		if (dailyRewardWindow && daily != null && UserInfoManager.GetInstance.loginCollection.LoginCheck[0].DailyLoginCount == 1 && daily.ResultCode[0].code.Equals(GlobalValue.ResultCode))
			dailyRewardWindow.gameObject.SetActive(true);
	}

	void Update()
	{
		// The tiles follow the account's consumables whenever a reply replaces them.
		if (UserInfoManager.GetInstance.userinfoCollection != null && UserInfoManager.GetInstance.userinfoCollection.ItemInfo != m_aShownItem)
			SetSelectItems();
	}

	/// <summary>
	/// Shows the lobby on a tab, or hides it with bShow false (LobbyTab.Last hides both tabs).
	/// </summary>
	public void Show(bool bShow, LobbyTab eTab, bool bAnimation)
	{
		if (bShow)
			m_eTab = eTab;
		if (invenWindow)
			invenWindow.gameObject.SetActive(bShow && eTab == LobbyTab.Inven);
		if (shopWindow)
			shopWindow.gameObject.SetActive(bShow && eTab == LobbyTab.Shop);
		if (rankWindow)
		{
			rankWindow.gameObject.SetActive(bShow && eTab == LobbyTab.Inven);
			if (bShow && eTab == LobbyTab.Inven)
				rankWindow.ShowRank(-1);
		}
	}

	void OnInvenTab()
	{
		Show(true, LobbyTab.Inven, false);
		invenWindow.Refresh();
	}

	void OnShopTab()
	{
		Show(true, LobbyTab.Shop, false);
	}

	/// <summary>
	/// The message, invite and last-week buttons open the list window in their style.
	/// </summary>
	void ShowGridList(GridListStyle eStyle)
	{
		gridListWindow.gameObject.SetActive(true);
		gridListWindow.SetType(eStyle);
		gridListWindow.ShowFromLobby(eStyle);
	}

	void OnMessageButton()
	{
		ShowGridList(GridListStyle.Message);
	}

	void OnInviteButton()
	{
		ShowGridList(GridListStyle.Invite);
	}

	void OnPastRankButton()
	{
		if (UserInfoManager.GetInstance.bIsPastRank)
			ShowGridList(GridListStyle.Rank);
	}

	void OnSettingButton()
	{
		settingWindow.gameObject.SetActive(true);
		settingWindow.ShowFromLobby();
	}

	/// <summary>
	/// Shows the account's gold, ruby, tickets and the rest on both tabs, then again as the server
	/// holds them, since rewards are credited there.
	/// </summary>
	public void RefreshUserInfo()
	{
		ShowUserInfo();
		if (gameObject.activeInHierarchy && UserInfoManager.GetInstance.userinfoCollection != null)
			StartCoroutine(ReqUserInfo());
	}

	private void ShowUserInfo()
	{
		if (UserInfoManager.GetInstance.userinfoCollection == null)
			return;
		// A tab that shows is drawn again as opening it does; a hidden one on its next opening.
		if (invenWindow && invenWindow.gameObject.activeSelf)
			invenWindow.ShowInfo();
		else if (invenWindow)
			invenWindow.SetUserInfo();
		if (shopWindow && shopWindow.gameObject.activeSelf)
			shopWindow.ShowInfo();
	}

	IEnumerator ReqUserInfo()
	{
		WWWForm wForm = new WWWForm();
		wForm.AddField("Uid", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szUid));
		wForm.AddField("AuthToken", UserInfoManager.GetInstance.szServerToken);
		wForm.AddField("LocaleCode", WWWUtil.GetEncrypy(((int)UserInfoManager.GetInstance.GetLocale()).ToString()));
		wForm.AddField("Aidx", UserInfoManager.GetInstance.Seckeys[0]);

		WWW www = new WWW(GlobalValue.szWebURL + "userInfo/getUserInfoXml", wForm);
		yield return www;

		if (www.error == null)
		{
			UserInfoCollection info = WWWUtil.ReqConvertXML<UserInfoCollection>(www.bytes);
			if (info != null && info.ResultCode[0].code.Equals("9999"))
			{
				www.Dispose();
				MessageBoxManager.GetInstance.AddMessageBox(MBStyle.LogInError, string.Empty);
				yield break;
			}
			if (info != null && info.ResultCode[0].code.Equals(GlobalValue.ResultCode))
			{
				UserInfoManager.GetInstance.userinfoCollection = info;
				ShowUserInfo();
			}
		}
		www.Dispose();
	}

	/// <summary>
	/// One tile for each consumable of the account, with its count; a tile's name is its ConsumeIndex.
	/// A chosen tile stays chosen while its count lasts.
	/// </summary>
	private void SetSelectItems()
	{
		if (gridSelectItem == null || baseSelectItem == null || UserInfoManager.GetInstance.userinfoCollection == null)
			return;
		MyConsumeInfo[] aItem = m_aShownItem = UserInfoManager.GetInstance.userinfoCollection.ItemInfo;
		List<string> listSelected = new List<string>();
		for (int i = gridSelectItem.transform.childCount - 1; i >= 0; --i)
		{
			Transform tile = gridSelectItem.transform.GetChild(i);
			if (tile.GetComponent<SelectItem>().isSelect)
				listSelected.Add(tile.name);
			DestroyImmediate(tile.gameObject);
		}
		if (aItem == null)
			return;
		foreach (MyConsumeInfo consume in aItem)
		{
			SelectItem item = Instantiate(baseSelectItem) as SelectItem;
			item.gameObject.SetActive(true);
			item.name = consume.ConsumeIndex;
			item.transform.parent = gridSelectItem.transform;
			item.transform.localScale = Vector3.one;
			if (item.amount)
				item.amount.text = consume.Amount.ToString();
			item.SetStatus(consume.Amount > 0 && listSelected.Contains(consume.ConsumeIndex));
		}
		gridSelectItem.Reposition();
	}

	/// <summary>
	/// The Start button: the chosen consumables go with the start request.
	/// </summary>
	void OnStartButton()
	{
		if (UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PlayCount <= 0)
		{
			MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Yes_No, "Notice", GlobalText.GetInstance.GetLocalMessage(15), "msgBuyArrow", gameObject, "CompleteBuyArrow");
			return;
		}
		List<MyConsumeInfo> listSelect = new List<MyConsumeInfo>();
		if (gridSelectItem)
		{
			foreach (SelectItem item in gridSelectItem.GetComponentsInChildren<SelectItem>())
			{
				if (!item.isSelect)
					continue;
				MyConsumeInfo info = new MyConsumeInfo();
				info.ConsumeIndex = item.name;
				info.Amount = 1;
				listSelect.Add(info);
			}
		}
		GameManager.GetInstance.selectItemInfo = listSelect;
		StartGame(MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty));
	}

	/// <summary>
	/// Starts the trial run PopWindow asked for, with no consumables.
	/// </summary>
	public void StartAgritainment(int nMsg)
	{
		GameManager.GetInstance.selectItemInfo = new List<MyConsumeInfo>();
		StartGame(nMsg);
	}

	private void StartGame(int nMsg)
	{
		gameFrame.GetComponent<GameNet>().SendGameStartInfo(nMsg);
	}

	/// <summary>
	/// A message was accepted: the list is drawn again from the reply that came with it.
	/// </summary>
	public void ReceiveMessage()
	{
		RefreshUserInfo();
		gridListWindow.SetType(GridListStyle.NotRefreshMessage);
	}

	public void ReceiveSendMessage()
	{
		ReceiveMessage();
	}

	/// <summary>
	/// The school button: fetches my school's standing and shows it, or the sign-up pop-up when I
	/// belong to no school.
	/// </summary>
	void OnSchoolButton()
	{
		StartCoroutine(ReqSchoolRivals(MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty)));
	}

	IEnumerator ReqSchoolRivals(int nMsg)
	{
		WWWForm wForm = new WWWForm();
		wForm.AddField("Uid", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szUid));
		wForm.AddField("AuthToken", UserInfoManager.GetInstance.szServerToken);
		wForm.AddField("Aidx", UserInfoManager.GetInstance.Seckeys[0]);

		WWW www = new WWW(GlobalValue.szWebURL + "schoolInfo/getSchoolRivalsXml", wForm);
		yield return www;

		SchoolRivalsCollection school = www.error == null ? WWWUtil.ReqConvertXML<SchoolRivalsCollection>(www.bytes) : null;
		www.Dispose();
		MessageBoxManager.GetInstance.RemoveMessageBox(nMsg);
		if (school != null && school.ResultCode[0].code.Equals("9999"))
		{
			MessageBoxManager.GetInstance.AddMessageBox(MBStyle.LogInError, string.Empty);
			yield break;
		}
		if (school == null || !school.ResultCode[0].code.Equals(GlobalValue.ResultCode))
		{
			MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Error, string.Empty);
			yield break;
		}
		UserInfoManager.GetInstance.schoolRivalsCollection = school;
		GlobalValue.IsSchoolOK = !string.IsNullOrEmpty(school.BasicInfo.SchoolName);
		schoolRankingWindow.SetInfo();
	}

	/// <summary>
	/// No school yet: the pop-up links to the page where one joins, the school page the server names.
	/// </summary>
	void SetSchool()
	{
		if (schoolSignUpPopup)
		{
			schoolSignUpPopup.SetLink(UserInfoManager.GetInstance.schoolRivalsCollection.BasicInfo.RecommendFriendUrl);
			schoolSignUpPopup.Show(true);
		}
	}

	void OnShowPopWindowbyCash()
	{
		popWindow.OnClickBuyRuby();
	}

	void CompleteBuyArrow(bool bOK)
	{
		if (bOK)
			popWindow.OnClickBuyArrow();
	}
}
