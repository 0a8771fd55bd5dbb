using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Keeps the account's state across scene loads: the security keys, the login, the Kakao user and
/// friends, every server reply, and the settings and notice records kept in files.
/// </summary>
public class UserInfoManager
{
	private static UserInfoManager s_instance = null;
	private static object s_lock = new object();

	public static float					fArrowAccumTime = -1.0f;				// 화살표 충전 누적시간

	public string[]						Seckeys;								// Aidx, key, iv
	public string						szUid				= string.Empty;
	public string						szServerToken		= string.Empty;
	public string						szAppFriendsList	= string.Empty;
	public string						szFriendsList		= string.Empty;
	public int							nCurVer;
	public bool							bIsPastRank;
	public bool							bIsUpgradePet;

	public KakaoLocalUser				kakaoLocalUser		= new KakaoLocalUser();
	public List<KakaoFreindInfo>		listKakaoFriend		= new List<KakaoFreindInfo>();
	public List<KakaoFreindInfo>		listAppKakaoFriend	= new List<KakaoFreindInfo>();
	public List<string>					listPackNames		= new List<string>();
	public SettingInfo					settingInfo			= new SettingInfo();
	public NoticeDisableInfo			noticeInfo			= new NoticeDisableInfo();
	public MissionInfo					missionInfo			= new MissionInfo();
	public PlayerStatus					playerStatus		= new PlayerStatus();

	public BuildInfoCollection			buildinfoCollection;
	public LoginCheckCollection			loginCollection;
	public UserCheckCollection			userCheckCollection;
	public UserInfoCollection			userinfoCollection;
	public RankInfoCollection			rankinfoCollection;
	public RankInfoCollection			pastRankinfoCollection;
	public MessageInfoCollection		messageinfoCollection;
	public DailyAttRewardCollection		dailyAttRewardCollection;
	public RewardItemCollection			rewarditemCollection;
	public WholeItemInfoCollection		wholeiteminfoCollection;
	public StoreItemCollection			storeCharCollection;
	public StoreItemCollection			storeWeaponCollection;
	public StoreItemCollection			storePetCollection;
	public StoreItemCollection			storeHelperCollection;
	public StoreItemCollection			storeConsumeCollection;
	public StoreItemCollection			storeExchangeCollection;
	public StoreItemCollection			storePayCollection;
	public GameDataCollection			gameDataCollection;
	public PopupInfoCollection			eventPopupCollection;
	public NoticeInfoCollection			noticeinfoCollection;
	public ReviewRewardCollection		reviewRewardCollection;
	public ReviewCollection				reviewCollection;
	public InviteInfoCollection			inviteInfoCollection;
	public GameStartCollection			gamestartCollection;
	public PlayCountGachaCollection		playCountGachaCollection;
	public PlayCountPermInfoCollection	playCountPermInfoCollection;
	public SchoolRivalsCollection		schoolRivalsCollection;

	public static UserInfoManager GetInstance
	{
		get
		{
			lock (s_lock)
			{
				if (s_instance == null)
					s_instance = new UserInfoManager();
				return s_instance;
			}
		}
	}

	public SystemLanguage GetLocale()
	{
		return Application.systemLanguage;
	}

	/// <summary>
	/// Looks an item up in the store list of its kind; null when the list or the item is missing.
	/// </summary>
	public StoreItem GetStoreItem(PopStyle eStyle, string szIndex)
	{
		StoreItemCollection collection = null;
		switch (eStyle)
		{
		case PopStyle.Ruby:			collection = storePayCollection;		break;
		case PopStyle.Gold:
		case PopStyle.PlayCount:	collection = storeExchangeCollection;	break;
		case PopStyle.GameItem:		collection = storeConsumeCollection;	break;
		case PopStyle.Character:	collection = storeCharCollection;		break;
		case PopStyle.Weapon:		collection = storeWeaponCollection;		break;
		case PopStyle.Pet:			collection = storePetCollection;		break;
		case PopStyle.Helper1:
		case PopStyle.Helper2:		collection = storeHelperCollection;		break;
		}
		if (collection == null || collection.StoreItem == null)
			return null;

		foreach (StoreItem item in collection.StoreItem)
		{
			string szItemIndex = null;
			switch (eStyle)
			{
			case PopStyle.Ruby:			szItemIndex = item.PayIndex;		break;
			case PopStyle.Gold:
			case PopStyle.PlayCount:	szItemIndex = item.ExchangeIndex;	break;
			case PopStyle.GameItem:		szItemIndex = item.ConsumeIndex;	break;
			case PopStyle.Character:	szItemIndex = item.ClassIndex;		break;
			case PopStyle.Weapon:		szItemIndex = item.WeaponIndex;		break;
			case PopStyle.Pet:			szItemIndex = item.PetIndex;		break;
			default:					szItemIndex = item.HelperIndex;		break;
			}
			if (szItemIndex == szIndex)
				return item;
		}
		return null;
	}

	/// <summary>
	/// True when the player holds the price: price type 1 is gold, 2 is ruby.
	/// </summary>
	public bool IsCheckBuy(int nPrice, int nPriceType)
	{
		UserInfo info = userinfoCollection.UserInfo[0];
		if (nPriceType == 1)
			return info.Gold >= nPrice;
		if (nPriceType == 2)
			return info.Ruby >= nPrice;
		return true;
	}

	/// <summary>
	/// Shows the account's values again in the lobby.
	/// </summary>
	public void UpdateInfo()
	{
		GameObject goLobby = GameObject.Find("LobbyWindow");
		if (goLobby != null)
			goLobby.SendMessage("RefreshUserInfo", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Restarts or stops the ticket refill by the count, and shows the count in the lobby.
	/// </summary>
	public void RefreshArrowCount()
	{
		int nCount = userinfoCollection.UserInfo[0].PlayCount;
		if (nCount >= 5)
			fArrowAccumTime = -1.0f;
		else if (fArrowAccumTime < 0.0f)
			fArrowAccumTime = 0.0f;

		foreach (string szWindow in new string[] { "InvenWindow", "ShopWindow" })
		{
			GameObject go = GameObject.Find(szWindow);
			if (go != null)
				go.SendMessage("SetArrowCount", nCount, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Equips an owned item on the server, keeps the new user info, then calls szMethod on goTarget
	/// with the style.
	/// </summary>
	public IEnumerator ReqSelectItem(PopStyle eStyle, string szIndex, GameObject goTarget, string szMethod)
	{
		WWWForm form = new WWWForm();
		form.AddField("Uid", WWWUtil.GetEncrypy(szUid));
		form.AddField("AuthToken", szServerToken);
		form.AddField("ItemType", WWWUtil.GetEncrypy(((int)eStyle).ToString()));
		form.AddField("ItemIndex", WWWUtil.GetEncrypy(szIndex));
		form.AddField("Aidx", Seckeys[0]);

		WWW www = new WWW(GlobalValue.szWebURL + "storeInfo/mSelectStoreItemXml", form);
		yield return www;

		UserInfoCollection info = null;
		if (www.error == null)
			info = WWWUtil.ReqConvertXML<UserInfoCollection>(www.bytes);
		www.Dispose();

		if (info == null || info.ResultCode == null)
		{
			MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Error, "Select Error");
		}
		else if (info.ResultCode[0].code.Equals("9999"))
		{
			MessageBoxManager.GetInstance.AddMessageBox(MBStyle.LogInError, string.Empty);
		}
		else if (info.ResultCode[0].code.Equals(GlobalValue.ResultCode))
		{
			userinfoCollection.UserInfo = info.UserInfo;
			if (goTarget != null)
				goTarget.SendMessage(szMethod, eStyle);
		}
		else
		{
			MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, info.ResultCode[0].msg);
		}
	}

	/// <summary>
	/// Reports the finished tutorial, closes the wait box and brings the lobby back with the reward.
	/// </summary>
	public IEnumerator ReqCompleteTuto(int nMsgID)
	{
		WWWForm form = new WWWForm();
		form.AddField("Uid", WWWUtil.GetEncrypy(szUid));
		form.AddField("AuthToken", szServerToken);
		form.AddField("Aidx", Seckeys[0]);

		WWW www = new WWW(GlobalValue.szWebURL + "userInfo/setTutorialXml", form);
		yield return www;

		UserInfoCollection info = null;
		if (www.error == null)
			info = WWWUtil.ReqConvertXML<UserInfoCollection>(www.bytes);
		www.Dispose();

		MessageBoxManager.GetInstance.RemoveMessageBox(nMsgID);
		if (info != null && info.ResultCode != null && info.ResultCode[0].code.Equals(GlobalValue.ResultCode))
		{
			// The lobby shows the reward on top of the values it holds, then asks the server again.
			userinfoCollection.UserInfo[0].DidTutorial = 1;
			GameManager.GetInstance.gameFrame.ReceiveTutorialResultInfo(null);
		}
	}

	private string FilePath(string szName)
	{
		return Path.Combine(Application.persistentDataPath, szName);
	}

	private T ReadFile<T>(string szName) where T : new()
	{
		string szPath = FilePath(szName);
		if (!File.Exists(szPath))
			return default(T);
		try
		{
			using (FileStream fs = File.OpenRead(szPath))
				return (T)new XmlSerializer(typeof(T)).Deserialize(fs);
		}
		catch (System.Exception e)
		{
			if (GlobalValue.IsLog)	Debug.Log(szName + " : " + e.Message);
			return default(T);
		}
	}

	private void WriteFile<T>(string szName, T data)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		using (FileStream fs = File.Create(FilePath(szName)))
			new XmlSerializer(typeof(T)).Serialize(fs, data);
	}

	/// <summary>
	/// Reads settingInfo.xml; a first start turns sound, music and push on.
	/// </summary>
	public void ReadSettingFile()
	{
		settingInfo = ReadFile<SettingInfo>("settingInfo.xml");
		if (settingInfo == null)
		{
			settingInfo = new SettingInfo();
			settingInfo.bUseBGSound = true;
			settingInfo.bUseFXSound = true;
			settingInfo.bUsePush = true;
			WriteSettingFile();
		}
	}

	public void WriteSettingFile()
	{
		WriteFile("settingInfo.xml", settingInfo);
	}

	/// <summary>
	/// Reads noticeInfo.text: the hidden notice indexes and their dates, each joined by "|".
	/// </summary>
	public void ReadNoticeFile()
	{
		noticeInfo = ReadFile<NoticeDisableInfo>("noticeInfo.text");
		if (noticeInfo == null)
		{
			noticeInfo = new NoticeDisableInfo();
			noticeInfo.noticeIndex = string.Empty;
			noticeInfo.disableTime = string.Empty;
		}
	}

	public void WriteNoticeFile()
	{
		WriteFile("noticeInfo.text", noticeInfo);
	}
}
