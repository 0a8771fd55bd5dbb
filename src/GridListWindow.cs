/*
 * Drives one popup that reuses a single grid for three kinds of list: friends to invite (shown
 * with invite-reward tiers), past rankings, and pending friend messages. SetType is the entry
 * point. It records the style, empties the grid and sets the buttons, then draws rows either from
 * data UserInfoManager already holds or from parsed XML after posting a form to the web server.
 * Each path opens a wait message box and passes its id along, so that the drawing or failure step
 * can close it. OK and Cancel reset the clipping panel, play the position tween backwards and
 * deactivate the window after 0.2 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GridListWindow : MonoBehaviour {

    public UISprite spriteNameTag;
    public UILabel labelTagName;
	public UIGridEx gridList;

    public GameObject goButtonInvite;
    public GameObject goButtonMessage;

    /// <summary>
    /// Prefab components loaded once in Awake and cloned for every row the list shows.
    /// </summary>
    InviteItem			baseInviteItem = null;
    RankItem			baseRankItem = null;

	public UILabel labelInviteCount;

    /// <summary>
    /// These arrays are indexed by reward tier. ShowEvent writes index 3 directly and index i for
    /// each EventData entry, so they need at least four slots and at least as many slots as there
    /// are event entries.
    /// </summary>
    public UILabel[] aLabelCount;
    public UILabel[] aLabelReward;
    public UITexture[] aEventThumb;
    public GameObject goEvent;

    /// <summary>
    /// Holds -1 until a value is read from the user's total invite count or from the first event
    /// tier.
    /// </summary>
    int inviteCount = -1;
    GridListStyle eGridListStyle;
    /// <summary>
    /// The lists are cleared before each redraw. The row GameObjects themselves are destroyed by
    /// the child loop in SetType.
    /// </summary>
    List<InviteItem> listInviteItem = new List<InviteItem>();
    List<RankItem> listRankItem = new List<RankItem>();
    List<InviteItem> listMessageItem = new List<InviteItem>();

	void Awake ()
	{
        // Loads the row templates from Resources by path. If a prefab is not found, its template
        // field stays null.
        GameObject go = Resources.Load("Prefabs/InviteItem") as GameObject;
        if (go)
        {
            baseInviteItem = go.GetComponent<InviteItem>();
        }

        go = Resources.Load("Prefabs/RankItem") as GameObject;
        if (go)
        {
            baseRankItem = go.GetComponent<RankItem>();
        }

		if (labelInviteCount) {
			// The label stays empty until ShowEvent or SetInviteCount fills it.
			labelInviteCount.text = string.Empty;
		}
	}

	void OnEnable()
	{

	}

    /// <summary>
    /// Callers choose the list through this method. Every call wipes the previous rows and buttons
    /// before the chosen style draws its own content.
    /// </summary>
    public void SetType(GridListStyle eStyle)
    {
        eGridListStyle = eStyle;
        listInviteItem.Clear();

        // Resets the window to x 0, z -5. The Invite path later moves it to x -100 and the Rank
        // path moves it to z -10.
        gameObject.transform.localPosition = new Vector3(0, 0, -5);

		if (goButtonInvite) {
			goButtonInvite.SetActive (false);
		}

		if (goButtonMessage) {
			goButtonMessage.SetActive (false);
		}

        if (goEvent)
        {
            goEvent.SetActive(false);
        }

        if (gridList)
        {
			// Walks the children from the last index down. DestroyImmediate removes each child at
			// once, and counting down keeps the remaining indices valid.
			for(int i=gridList.transform.childCount-1;i>=0;i--)
			{
				Transform t = gridList.transform.GetChild (i);
				DestroyImmediate(t.gameObject);
			}
        }

        if (spriteNameTag)
        {
            // The sprite and title ids are 10 plus the style's enum value, so a style whose value
            // is 1 reads entry 11.
            spriteNameTag.spriteName = GlobalText.GetInstance.GetSpriteName(10 + (int)eStyle);
            spriteNameTag.MakePixelPerfect();
        }
        if (labelTagName)
        {
            labelTagName.text = GlobalText.GetInstance.GetTitleText(10 + (int)eStyle);
        }

        // 초대
        if (eStyle == GridListStyle.Invite)
        {
            // Returns early because the invite rows only exist after the request finishes.
            // ShowInviteList repositions the grid itself at that point.
            int nMsg = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty);

            StartCoroutine(ReqInviteInfo(nMsg));

            if (goButtonInvite)
            {
                goButtonInvite.SetActive(true);
            }
            ShowEvent();
            return;
        }
        else if (eStyle == GridListStyle.Rank)
        {
            // Rank rows are built in this same call from the cached past rankings. The Reposition
            // at the end of this method lays them out.
            ShowRankList();
			if (goButtonInvite) {
				goButtonInvite.SetActive (true);
			}
			transform.localPosition = new Vector3(
				transform.localPosition.x,
				transform.localPosition.y,
				-10
			);
        }
        else if (eStyle == GridListStyle.Message)
        {
            // Message style always fetches a fresh message list from the server before drawing.
            int nMsg = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty);

            StartCoroutine(ReqMessageInfo(nMsg));

            if (goButtonMessage)
            {
                goButtonMessage.SetActive(true);
            }
        }
        else if (eStyle == GridListStyle.NotRefreshMessage)
        {
            // This style draws from the message collection already cached, with no request. The
            // wait box opens and closes within this call.
            int nMsg = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty);

            ShowMessageList(nMsg);

            if (goButtonMessage)
            {
                goButtonMessage.SetActive(true);
            }
        }

        gridList.Reposition();
    }

	/// <summary>
	/// Shown as the count followed by title text 126, so a total of 5 reads "5" plus that suffix.
	/// The user info is only read when the label exists.
	/// </summary>
	public void SetInviteCount()
	{
		if (labelInviteCount) {
			inviteCount =  UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].TotalInviteCount;
			labelInviteCount.text = inviteCount + GlobalText.GetInstance.GetTitleText (126);
		}
	}

    /// <summary>
    /// Shifts the window to x -100, the same x that ShowFromLobby uses for the Invite style.
    /// </summary>
    void ShowEvent()
    {
        if (goEvent)
        {
            goEvent.SetActive(true);
        }
        if (labelInviteCount)
        {
            inviteCount = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].TotalInviteCount;
            labelInviteCount.text = inviteCount + GlobalText.GetInstance.GetTitleText(126);
        }
        gameObject.transform.localPosition = new Vector3(-100, 0, -5);

        GameDataCollection gameData = UserInfoManager.GetInstance.gameDataCollection;

		// Tier slot 3 is filled with fixed text before the loop. The loop overwrites it only if
		// EventData has a fourth entry.
		aLabelCount [3].text = "1" + GlobalText.GetInstance.GetTitleText (126);
		aLabelReward [3].text = "100";

        // 이미지 로딩
        if (gameData != null)
        {
            for (int i = 0; i < gameData.EventData.Length; i++)
            {
                // 1-캐쉬 2-루비 3-아템 4-무기 5-캐릭
                switch (gameData.EventData[i].RewardType)
                {
                    case 1:
                        aLabelCount[i].text = gameData.EventData[i].InviteCount.ToString() + GlobalText.GetInstance.GetTitleText(126);
                        aLabelReward[i].text = gameData.EventData[i].RewardGold.ToString();
                        // The callback name "CompleteThumb" + i matches the CompleteThumb0 to
                        // CompleteThumb3 methods below, which ties each download to its tier slot.
                        DownloadManager.GetInstance.ReqData(DownloadType.Texture, "ui_coin_img.png", 1, gameObject, "CompleteThumb" + i);
                        break;
                    case 2:
                        aLabelCount [i].text = gameData.EventData[i].InviteCount.ToString() + GlobalText.GetInstance.GetTitleText (126);
                        aLabelReward[i].text = "x" + gameData.EventData[i].RewardRuby.ToString();
                        DownloadManager.GetInstance.ReqData(DownloadType.Texture, "ui_ruby_img.png", 1, gameObject, "CompleteThumb" + i);
                        break;
                    case 3:
                        aLabelCount [i].text = gameData.EventData[i].InviteCount.ToString() + GlobalText.GetInstance.GetTitleText (126);
                        // Cases 3 to 5 look up the reward in the store by kind and index. When no
                        // store item is found, that slot's reward label and thumbnail are left
                        // unchanged.
                        StoreItem itemData = UserInfoManager.GetInstance.GetStoreItem(PopStyle.GameItem, gameData.EventData[i].ConsumeIndex);
                        if (itemData != null)
                        {
							aLabelReward [i].text = itemData.ConsumeName;
                            DownloadManager.GetInstance.ReqData(DownloadType.Texture, itemData.Texture1, 1, gameObject, "CompleteThumb" + i);
                        }
                        break;
                    case 4:
                        aLabelCount [i].text = gameData.EventData[i].InviteCount.ToString() + GlobalText.GetInstance.GetTitleText (126);
                        StoreItem itemWeapon = UserInfoManager.GetInstance.GetStoreItem(PopStyle.Weapon, gameData.EventData[i].WeaponIndex);
                        if (itemWeapon != null)
                        {
							aLabelReward [i].text = itemWeapon.WeaponName;
                            DownloadManager.GetInstance.ReqData(DownloadType.Texture, itemWeapon.Texture1, 1, gameObject, "CompleteThumb" + i);
                        }
                        break;
                    case 5:
                        aLabelCount [i].text = gameData.EventData[i].InviteCount.ToString() + GlobalText.GetInstance.GetTitleText (126);
                        StoreItem itemChar = UserInfoManager.GetInstance.GetStoreItem(PopStyle.Character, gameData.EventData[i].ClassIndex);
                        if (itemChar != null)
                        {
							aLabelReward [i].text = itemChar.ClassName;
                            DownloadManager.GetInstance.ReqData(DownloadType.Texture, itemChar.Texture1, 1, gameObject, "CompleteThumb" + i);
                        }
                        break;
                }
            }
        }
    }

    void CompleteThumb0(System.Object data)
    {
        // Casts the download result to Texture2D and gives the widget a new unlit transparent
        // material on each call. MakePixelPerfect then sizes the widget to the texture.
        // CompleteThumb1 and CompleteThumb2 do the same for slots 1 and 2.
        Texture2D tex = (Texture2D)data;
        if (aEventThumb[0])
        {
            aEventThumb[0].material = new Material(Shader.Find("Unlit/Transparent Colored"));
            aEventThumb[0].material.mainTexture = tex;
            aEventThumb[0].MakePixelPerfect();
        }
    }
    void CompleteThumb1(System.Object data)
    {
        Texture2D tex = (Texture2D)data;
        if (aEventThumb[1])
        {
            aEventThumb[1].material = new Material(Shader.Find("Unlit/Transparent Colored"));
            aEventThumb[1].material.mainTexture = tex;
            aEventThumb[1].MakePixelPerfect();
        }
    }
    void CompleteThumb2(System.Object data)
    {
        Texture2D tex = (Texture2D)data;
        if (aEventThumb[2])
        {
            aEventThumb[2].material = new Material(Shader.Find("Unlit/Transparent Colored"));
            aEventThumb[2].material.mainTexture = tex;
            aEventThumb[2].MakePixelPerfect();
        }
    }
    void CompleteThumb3(System.Object data)
    {
        Texture2D tex = (Texture2D)data;
    }

    /// <summary>
    /// Posts the user id, token and app friend list. On success it replaces the cached message
    /// collection and draws it.
    /// </summary>
    IEnumerator ReqMessageInfo(int nMsg)
    {
        // Set only when there is no network error, the body is non-empty and the result code is
        // not "9999". Every other outcome just closes the wait box.
        bool bComplete = false;
        WWWForm wForm = new WWWForm();
        wForm.AddField("Uid", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szUid));
        wForm.AddField("AuthToken", UserInfoManager.GetInstance.szServerToken);
        wForm.AddField("AppFriendArray", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szAppFriendsList));
        wForm.AddField("Aidx", UserInfoManager.GetInstance.Seckeys[0]);

        string szGet = GlobalValue.szWebURL + "messageInfo/getMessageInfoXml";
        WWW www = new WWW(szGet, wForm);
        yield return www;

        if (GlobalValue.IsLog) Debug.Log("ReqMessageInfo : " + www.text);
        if (www.error == null)
        {
            if (!string.IsNullOrEmpty(www.text))
            {
                if (GlobalValue.IsLog) Debug.Log(www.text);

                UserInfoManager.GetInstance.messageinfoCollection = WWWUtil.ReqConvertXML<MessageInfoCollection>(www.bytes);
                // A "9999" code stops every coroutine on this component, disposes the request and
                // shows the login-error box, then exits without drawing.
                if (UserInfoManager.GetInstance.messageinfoCollection.ResultCode[0].code.Equals("9999"))
                {
                    StopAllCoroutines();
                    www.Dispose();
                    www = null;
                    MessageBoxManager.GetInstance.AddMessageBox(MBStyle.LogInError, string.Empty);
                    yield break;
                }
                else
                {
                    if (GlobalValue.IsLog) Debug.Log("ReqMessageInfo : " + UserInfoManager.GetInstance.messageinfoCollection.ResultCode[0].code);
                    bComplete = true;
                }
            }
        }
        else
        {
            if (GlobalValue.IsLog) Debug.LogError("ReqMessageInfo : " + www.error + " : " + UserInfoManager.GetInstance.szAppFriendsList);
        }
        www.Dispose();
        www = null;

        if (bComplete)
        {
            // The user's message count is updated to the number of fetched messages before the
            // rows are drawn.
            UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].MessageCount = UserInfoManager.GetInstance.messageinfoCollection.MessageInfo.Length;

            ShowMessageList(nMsg);
        }
        else
        {
            MessageBoxManager.GetInstance.RemoveMessageBox(nMsg);
        }
        yield return true;
    }

    /// <summary>
    /// Unlike the message request, this one has no empty-body check. Success requires the result
    /// code to equal GlobalValue.ResultCode, and any other code is handled as a failure.
    /// </summary>
    IEnumerator ReqInviteInfo(int nMsg)
    {
        bool bComplete = false;
        WWWForm wForm = new WWWForm();
        wForm.AddField("Uid", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szUid));
        wForm.AddField("FriendArray", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szFriendsList));
        wForm.AddField("AuthToken", UserInfoManager.GetInstance.szServerToken);
        wForm.AddField("Aidx", UserInfoManager.GetInstance.Seckeys[0]);

        string szGet = GlobalValue.szWebURL + "inviteInfo/getInviteInfoXml";
        WWW www = new WWW(szGet, wForm);
        yield return www;
        if (www.error == null)
        {
            UserInfoManager.GetInstance.inviteInfoCollection = WWWUtil.ReqConvertXML<InviteInfoCollection>(www.bytes);
            if (UserInfoManager.GetInstance.inviteInfoCollection.ResultCode[0].code.Equals("9999"))
            {
                StopAllCoroutines();
                www.Dispose();
                www = null;
                MessageBoxManager.GetInstance.AddMessageBox(MBStyle.LogInError, string.Empty);
                yield break;
            }
            else if (UserInfoManager.GetInstance.inviteInfoCollection.ResultCode[0].code.Equals(GlobalValue.ResultCode))
            {
                bComplete = true;
            }
        }
        else
        {
            if (GlobalValue.IsLog) Debug.LogError("ReqInviteInfo : " + www.error);
        }
        www.Dispose();
        www = null;

        if (bComplete)
        {
            // The invite count is taken from the first event tier, not from the user's total.
            inviteCount = UserInfoManager.GetInstance.gameDataCollection.EventData[0].InviteCount;

            ShowInviteList(nMsg);
        }
        else
        {
            MessageBoxManager.GetInstance.RemoveMessageBox(nMsg);
        }
        yield return true;
    }

    void ShowInviteList(int nMsg)
    {
        // Creates one row per friend in the friend list. Setting nType to 0 marks an entry as an
        // invite row, and ShowMessageList uses 1 for message rows.
        listInviteItem.Clear();

        int i = 0;
        foreach(KakaoFreindInfo kakaifrindInfo in UserInfoManager.GetInstance.listKakaoFriend)
        {
            kakaifrindInfo.nType = 0;

            InviteItem item = Instantiate(baseInviteItem) as InviteItem;
            item.transform.parent = gridList.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = new Vector3(0, 0, -1);
            item.name = "InviteItem_" + i++;
            item.SetInfo(kakaifrindInfo);

            listInviteItem.Add(item);
        }

        gridList.Reposition();

        MessageBoxManager.GetInstance.RemoveMessageBox(nMsg);
    }

    void ShowMessageList(int nMsg)
    {
        // Matches each message's Uid against the app friends. A message from an id with no
        // matching friend gets no row. A friend with two messages gets two rows, and that friend's
        // shared nMsgID ends with the later message's Idx.
        listMessageItem.Clear();

        int i = 0;
        foreach (MessageInfo messageinfo in UserInfoManager.GetInstance.messageinfoCollection.MessageInfo)
        {
            foreach (KakaoFreindInfo kakaifrindInfo in UserInfoManager.GetInstance.listAppKakaoFriend)
            {
                if (messageinfo.Uid.Equals(kakaifrindInfo.szUserID))
                {
                    kakaifrindInfo.nType = 1;
                    kakaifrindInfo.nMsgID = messageinfo.Idx;              

                    InviteItem item = Instantiate(baseInviteItem) as InviteItem;
                    item.transform.parent = gridList.transform;
                    item.transform.localScale = Vector3.one;
                    item.transform.localPosition = new Vector3(0, 0, -1);
                    item.name = "InviteItem_" + i++;
                    item.SetInfo(kakaifrindInfo);
                    listMessageItem.Add(item);
                }
            }
        }

        gridList.Reposition();

        MessageBoxManager.GetInstance.RemoveMessageBox(nMsg);        
    }

    void ShowRankList()
    {
        // The wait box opens and closes in this one call, because the rank data is already cached.
        int nMsg = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty);

        listRankItem.Clear();

        int i = 0;
        foreach (RankInfo rankinfo in UserInfoManager.GetInstance.pastRankinfoCollection.RankInfo)
        {
            RankItem item = Instantiate(baseRankItem) as RankItem;
            item.transform.parent = gridList.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = new Vector3(0, 0, -2);
            // Rank rows are named by rank instead of by counter, and they sit at z -2, in front of
            // the invite rows at z -1.
            item.name = "InviteItem_" + rankinfo.Rank;
            item.SetInfo(rankinfo, GridListStyle.Rank);

            listRankItem.Add(item);
            i++;
        }

        MessageBoxManager.GetInstance.RemoveMessageBox(nMsg);
    }

    public void ShowFromLobby(GridListStyle type)
    {                  
        // Keeps the tween's y and z and sets only x: -100 for Invite (matching ShowEvent),
        // otherwise 0. The tween then plays forward.
        float posX =  type == GridListStyle.Invite  ? -100 : 0;

        if(this.gameObject.GetComponent<TweenPosition>() != null)
        {      
            TweenPosition tp = this.gameObject.GetComponent<TweenPosition>();

            tp.from = new Vector3(posX, tp.from.y, tp.from.z);
            tp.to = new Vector3(posX, tp.to.y, tp.to.z);
        
            tp.Play(true);
        }                           
    }

    /// <summary>
    /// In Message style, and the message list drawn again after an accept, OK accepts all messages
    /// only when at least one exists, and otherwise does nothing. Every other style treats OK as
    /// closing the window.
    /// </summary>
    void OnGridWindowOK()
    {
        if (eGridListStyle == GridListStyle.Message || eGridListStyle == GridListStyle.NotRefreshMessage)
        {
            if (UserInfoManager.GetInstance.messageinfoCollection.MessageInfo.Length > 0)
            {
                ReceiveMessage();
            }
        }
		else
        {
			if (this.gameObject != null) {
				ClearGrid ();
			
				if (this.gameObject.GetComponent<TweenPosition> () != null) {      
					TweenPosition tp = this.gameObject.GetComponent<TweenPosition> ();    	
					tp.Play (false);
				}
			
				// Deactivation runs in a coroutine so the reverse tween started above gets 0.2
				// seconds to play first.
				StartCoroutine (ReqHide ());
			}
        }
    }

    void OnGridWindowCancel()
    {
		// Cancel closes the window the same way in every style, with no server request.
		if (this.gameObject != null) {
					
			ClearGrid ();
		
			if (this.gameObject.GetComponent<TweenPosition> () != null) {      
				TweenPosition tp = this.gameObject.GetComponent<TweenPosition> ();    	
				tp.Play (false);
			}
		
			StartCoroutine (ReqHide ());
		}
    }

    IEnumerator ReqHide()
    {
        yield return new WaitForSeconds(0.2f);

        gameObject.SetActive(false);

        yield return true;
    }

    void ClearGrid()
    {
        // Moves the parent clipping panel to y -50 and zeroes its clip center while keeping the
        // clip width and height (z, w). This puts the scroll position back at its start for the
        // next open.
        UIPanel uip = NGUITools.FindInParents<UIPanel>(gridList.gameObject);
        if (uip != null)
        {
            uip.transform.localPosition = new Vector3(0, -50, 0);
            uip.clipRange = new Vector4(0, 0, uip.clipRange.z, uip.clipRange.w);
        }
    }

    void ReceiveMessage()
    {
        int nMsgBox = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty);

        StartCoroutine(ReqReceiveAllMessage(nMsgBox));
    }

    /// <summary>
    /// Posts the same fields as ReqMessageInfo to the accept-all endpoint. On success the window
    /// closes at once, without the tween.
    /// </summary>
    IEnumerator ReqReceiveAllMessage(int nMsgBox)
    {
        bool bComplete = false;
        WWWForm wForm = new WWWForm();
        wForm.AddField("Uid", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szUid));
        wForm.AddField("AuthToken", UserInfoManager.GetInstance.szServerToken);
        wForm.AddField("AppFriendArray", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szAppFriendsList));
        wForm.AddField("Aidx", UserInfoManager.GetInstance.Seckeys[0]);

        string szGet = GlobalValue.szWebURL + "messageInfo/recieveAllMessage";

        if (GlobalValue.IsLog) Debug.Log("메세지 수령 시작  " + UserInfoManager.GetInstance.szUid + " : " + UserInfoManager.GetInstance.szAppFriendsList);

        WWW www = new WWW(szGet, wForm);
        yield return www;
        if (www.error == null)
        {
            if (GlobalValue.IsLog) Debug.Log(www.text);

            if (!string.IsNullOrEmpty(www.text))
            {
                // The count is read before the collection is replaced, so the play count grows by
                // the number of messages just accepted. For example, 3 pending messages add 3.
                int nCount = UserInfoManager.GetInstance.messageinfoCollection.MessageInfo.Length;
                UserInfoManager.GetInstance.messageinfoCollection = WWWUtil.ReqConvertXML<MessageInfoCollection>(www.bytes);
                if (UserInfoManager.GetInstance.messageinfoCollection.ResultCode[0].code.Equals("9999"))
                {
                    StopAllCoroutines();
                    www.Dispose();
                    www = null;
                    MessageBoxManager.GetInstance.AddMessageBox(MBStyle.LogInError, string.Empty);
                    yield break;
                }
                else
                {
                    bComplete = true;
                    UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PlayCount += nCount;
                }
            }
        }
        else
        {
            bComplete = false;
        }
        www.Dispose();
        www = null;
        // The wait box is closed before either the confirmation box or the error box is opened.
        MessageBoxManager.GetInstance.RemoveMessageBox(nMsgBox);

        if (bComplete)
        {
            // The message count takes the length of the collection returned by the accept request.
            UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].MessageCount = UserInfoManager.GetInstance.messageinfoCollection.MessageInfo.Length;

            // GameObject.Find returns null when no active InvenWindow exists, and then inven stays
            // null so the check below skips it.
            GameObject goInven = GameObject.Find("InvenWindow");
            InvenWindow inven = goInven ? goInven.GetComponent<InvenWindow>() : null;
            if (inven)
            {
                inven.ShowInfo(0);
            }
                        
            MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, "모두 수락되었습니다");

            // Skips the reverse tween and the ReqHide delay and deactivates the window in this
            // frame.
            if (this.gameObject != null)
            {
                ClearGrid();
                gameObject.SetActive(false);
            }
        }
        else
        {
            // The error box shows local message 4 followed by the user's Uid.
            MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, "Error", GlobalText.GetInstance.GetLocalMessage(4) + UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Uid);
        }

        yield return true;
    }
}
