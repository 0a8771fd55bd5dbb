/*
 * Drives one friend row. SetInfo stores a friend entry, derives its nState, picks the button
 * sprite and resets the thumbnail flag that Update watches. The thumbnail then loads lazily once
 * the row's bound check passes. A click routes by friend type to an invitation confirm box, a
 * play-request confirm box, or a receive-message web request. Confirm callbacks record this
 * component in GlobalValue and hand templated text to NativeManager, while server replies replace
 * UserInfoManager's shared message collection and update the user's counters and the lobby or rank
 * windows.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using System;

public class InviteItem : ForceClippingByArea {
    public UILabel labelName;

    public UITexture textureThumb;

    public UISprite spriteButton;

    [HideInInspector]
    public RankWindow rankWindow;

    int nType = 0;

    int nSendType = 0;

    KakaoFreindInfo kakaoInfo = null;

    /// <summary>
    /// Stays false until a thumbnail request is made. SetInfo resets it, so Update keeps calling
    /// CheckWithBound every frame until the download is requested.
    /// </summary>
    bool bLoadThumb = false;

    string szThumbnail = string.Empty;

    int nMsgBoxID = -1;

    InviteInfoCollection invitationCollection = new InviteInfoCollection();

    // Use this for initialization
    void Start () {
    
    }
	
	// Update is called once per frame
	void Update () {
        // UpdateBound and bInBox come from ForceClippingByArea, and no thumbnail download starts
        // while bInBox is false.
        UpdateBound();
        if (!bLoadThumb)
            CheckWithBound();
	}

    /// <summary>
    /// When bSuccess is false, the friend goes to state 0 and every entry in listAppKakaoFriend
    /// with the same user id is marked blocked, so a later SetInfo shows the no-invite sprite for
    /// it. On both paths the grid list is reset to the Message style.
    /// </summary>
    public void RefreshInviteInfo(bool bSuccess)
    {
        if (bSuccess)
        {

        }
        else
        {
            kakaoInfo.nState = 0;
            int n = 0;
            foreach (KakaoFreindInfo info in UserInfoManager.GetInstance.listAppKakaoFriend)
            {
                if (info.szUserID.Equals(kakaoInfo.szUserID))
                {
                    // The entry is written through the list index as well as the loop variable; n
                    // tracks the position because foreach gives no index.
                    UserInfoManager.GetInstance.listAppKakaoFriend[n].nState = 0;
                    UserInfoManager.GetInstance.listAppKakaoFriend[n].bBlocked = true;
                    info.nState = 0;
                }
                n++;
            }
        }

        GameObject.Find("GridListWindow").GetComponent<GridListWindow>().SetType(GridListStyle.Message);
    }

    /// <summary>
    /// The entry starts in state 2, the only state OnInviteFriend acts on. For nType 0, a matching
    /// InviteInfo overrides this with CanInvite + 1: CanInvite 0 gives state 1 and CanInvite 1
    /// gives state 2. The entry is a class instance held by reference, so these writes also change
    /// the object stored in UserInfoManager's lists.
    /// </summary>
    public void SetInfo(KakaoFreindInfo info)
    {
        kakaoInfo = info;
        kakaoInfo.nState = 2;
        if (GlobalValue.IsLog)
            Debug.Log("리스트 받음 : " + info.szUserID);

        if (info.nType == 0)
        {
            foreach (InviteInfo invinfo in UserInfoManager.GetInstance.inviteInfoCollection.InviteInfo)

            {
                if (invinfo.Uid.Equals(info.szUserID))
                {
                    kakaoInfo.nState = invinfo.CanInvite + 1;
                    break;
                }
            }
        }
        
        if (labelName)
        {
            labelName.text = GlobalUtil.ConvertEllipsisString(labelName.font, info.szNickname, 5.0f);
        }
        
        if (spriteButton)
        {
            // For nType 1, the give_take arrow is shown only when the matching message has
            // IsElapsedTime 1, IsPlayCountPerm 1 or 2, and the friend is not blocked. This is the
            // same test OnInviteFriend uses to offer a play request. nSendType records which
            // sprite was chosen (0 or 1).
            if (info.nType == 1)
            {
                foreach (MessageInfo mInfo in UserInfoManager.GetInstance.messageinfoCollection.MessageInfo)
                {
                    if (mInfo.Uid.Equals(info.szUserID))
                    {
                        if (GlobalValue.IsLog)
                            Debug.Log("받고보내기 :: isElapsedTime :" + mInfo.IsElapsedTime + " :: " + (mInfo.IsPlayCountPerm == 1 || mInfo.IsPlayCountPerm == 2));
                        if (mInfo.IsElapsedTime == 1 && (mInfo.IsPlayCountPerm == 1 || mInfo.IsPlayCountPerm == 2) && !kakaoInfo.bBlocked)
                        {
                            spriteButton.spriteName = "ui_lobby_ranking_arrow_give_take";
                            nSendType = 0;
                        }
                        else
                        {
                            spriteButton.spriteName = "ui_lobby_ranking_arrow";
                            nSendType = 1;
                        }
                        spriteButton.MakePixelPerfect();
                    }
                }
            }
            else
            {
                if (info.nType == 0)
                {
                    if (GlobalValue.IsLog)
                        Debug.Log("초대할 친구의 상태 - " + kakaoInfo.szNickname + " : " + kakaoInfo.szUserID + " : " + kakaoInfo.nState);
                    // A blocked friend always ends in state 0, whatever InviteInfo said. Sprite by
                    // state: 0 gives no_img, 1 gives delay_img, anything else gives invite_img.
                    if (kakaoInfo.bBlocked)
                        kakaoInfo.nState = 0;
                    if (kakaoInfo.nState == 0)
                    {
                        spriteButton.spriteName = "ui_pop_invite_no_img";
                    }
                    else if (kakaoInfo.nState == 1)
                    {
                        spriteButton.spriteName = "ui_pop_invite_delay_img";
                    }
                    else
                    {
                        spriteButton.spriteName = "ui_pop_invite_img";
                    }
                }
            }
            spriteButton.MakePixelPerfect();
        }
        
        bLoadThumb = false;
    }

    /// <summary>
    /// Requests the friend's thumbnail once bInBox is set and the path is non-empty. An empty path
    /// leaves bLoadThumb false, so the check repeats every frame. It reads kakaoInfo, which SetInfo
    /// supplies.
    /// </summary>
    public void CheckWithBound()
    {
        if (bInBox && !string.IsNullOrEmpty(kakaoInfo.szThumbnail))
        {
            bLoadThumb = true;
            DownloadManager.GetInstance.ReqData(DownloadType.Texture, kakaoInfo.szThumbnail, -2, gameObject, "CompleteThumb");
        }
    }

    /// <summary>
    /// Download callback named in the ReqData call. Each call activates the thumbnail object and
    /// creates a new material with the downloaded texture as its main texture.
    /// </summary>
    void CompleteThumb(object data)
    {
        Texture2D pTexture = (Texture2D)data;
        if (textureThumb)
        {
            textureThumb.gameObject.SetActive(true);
            textureThumb.material = new Material(Shader.Find("Unlit/Transparent Colored"));
            textureThumb.material.mainTexture = pTexture;
        }
        
    }

    /// <summary>
    /// Click handler. Only state 2 proceeds; states 0 and 1 log and return.
    /// </summary>
    void OnInviteFriend()
    {
        if (GlobalValue.IsLog)
            Debug.Log("OnInviteFriend : " + kakaoInfo.nType);

        if (kakaoInfo.nState != 2)
        {            
            if (GlobalValue.IsLog)
                Debug.Log("초대상태 : " + kakaoInfo.nState);            
            return;
        }

        if (kakaoInfo.nType == 0)
        {
            // The confirm box fills InviteMyWord's {FromName} and {ToName} with the local and
            // friend nicknames. CompleteConfirmInvite later sends a different template,
            // InviteFriendWord.
            string szMessage = UserInfoManager.GetInstance.buildinfoCollection.BuildInfo[0].InviteMyWord;
            szMessage = szMessage.Replace("{FromName}", UserInfoManager.GetInstance.kakaoLocalUser.szNickname);
            szMessage = szMessage.Replace("{ToName}", kakaoInfo.szNickname);
            MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Invite, string.Empty, szMessage, "msgCCI", gameObject, "CompleteConfirmInvite");
        }
        else if (kakaoInfo.nType == 1)
        {
            foreach (MessageInfo mInfo in UserInfoManager.GetInstance.messageinfoCollection.MessageInfo)
            {
                if (mInfo.Uid.Equals(kakaoInfo.szUserID))
                {
                    // When the play-request conditions hold, an OK/Cancel box opens with
                    // ReturnMessage as its callback, and the break skips the receive request.
                    // Otherwise a wait box opens for the first matching message and its id goes to
                    // ReqReceiveMessage so that it can be removed.
                    if (mInfo.IsElapsedTime == 1)
                    {
                        if (mInfo.IsPlayCountPerm == 1 || mInfo.IsPlayCountPerm == 2)
                        {
                            if (!kakaoInfo.bBlocked)
                            {                                
                                
                                MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK_Cancel, string.Empty, GlobalText.GetInstance.GetLocalMessage(79), string.Empty, gameObject, "ReturnMessage");
                                break;
                            }
                        }
                    }
                    int nMsgBox = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty);
                    StartCoroutine(ReqReceiveMessage(nMsgBox));
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Posts the message id, friend id and local credentials, then replaces UserInfoManager's
    /// message collection with the parsed reply. Code 9999 stops this component's coroutines and
    /// shows a login error. Code 0001 shows the server's message, and both 0001 and
    /// GlobalValue.ResultCode count as complete. A network error, an empty body or any other code
    /// ends in an error box showing local message 4 and the user's uid.
    /// </summary>
    private IEnumerator ReqReceiveMessage(int nMsgBox)
    {
        bool bComplete = false;

        WWWForm wForm = new WWWForm();
        wForm.AddField("Idx", kakaoInfo.nMsgID);
        wForm.AddField("Uid", kakaoInfo.szUserID);
        wForm.AddField("AuthToken", UserInfoManager.GetInstance.szServerToken);
        wForm.AddField("Fuid", UserInfoManager.GetInstance.szUid);
        wForm.AddField("AppFriendArray", UserInfoManager.GetInstance.szAppFriendsList);

        string szGet = GlobalValue.szWebURL + "messageInfo/recieveMessage";
        WWW www = new WWW(szGet, wForm);
        yield return www;

        if (www.error == null && !string.IsNullOrEmpty(www.text))
        {
            UserInfoManager.GetInstance.messageinfoCollection = WWWUtil.ReqConvertXML<MessageInfoCollection>(www.bytes);

            if (UserInfoManager.GetInstance.messageinfoCollection.ResultCode[0].code.Equals("9999"))
            {
                StopAllCoroutines();
                www.Dispose();
                www = null;
                MessageBoxManager.GetInstance.AddMessageBox(MBStyle.LogInError, string.Empty);
                yield break;
            }

            if (UserInfoManager.GetInstance.messageinfoCollection.ResultCode[0].code.Equals("0001"))
            {
                MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, UserInfoManager.GetInstance.messageinfoCollection.ResultCode[0].msg);
                bComplete = true;
            }
            else if (UserInfoManager.GetInstance.messageinfoCollection.ResultCode[0].code.Equals(GlobalValue.ResultCode))
            {
                bComplete = true;
                if (GlobalValue.IsLog)
                {
                    Debug.Log("다시 받은 메세지 정보 : " + www.text);
                    Debug.Log("다시 받은 메세지 정보 : " + UserInfoManager.GetInstance.messageinfoCollection.MessageInfo.Length);
                }
            }
        }
        www.Dispose();
        www = null;
        MessageBoxManager.GetInstance.RemoveMessageBox(nMsgBox);
        // On completion, MessageCount becomes the length of the new message array and PlayCount
        // rises by one. The GetComponent call needs an object named LobbyWindow to be found.
        if (bComplete)
        {
            // UI 갱신
            UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].MessageCount = UserInfoManager.GetInstance.messageinfoCollection.MessageInfo.Length;
            UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PlayCount++;
            LobbyWindow lw = GameObject.Find("LobbyWindow").GetComponent<LobbyWindow>();
            if (lw)
            {
                lw.ReceiveMessage();
            }
        }
        else
        {
            MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, "Error", GlobalText.GetInstance.GetLocalMessage(4) + UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Uid);
        }

        yield return true;
    }

    /// <summary>
    /// OK callback of the play-request box; nothing is sent when PlayFriendWord is empty. Otherwise
    /// it fills the template, records send kind 2 and this component in GlobalValue, and calls
    /// NativeManager with 0 as the second argument, where CompleteConfirmInvite passes 1.
    /// </summary>
    void ReturnMessage(bool bOK)
    {
        if (bOK)
        {
            string szGuestNickname = string.Empty;
            szGuestNickname = kakaoInfo.szNickname;
            string szMessage = UserInfoManager.GetInstance.buildinfoCollection.BuildInfo[0].PlayFriendWord;
            if (!string.IsNullOrEmpty(szMessage))
            {
                szMessage = szMessage.Replace("{FromName}", UserInfoManager.GetInstance.kakaoLocalUser.szNickname);
                szMessage = szMessage.Replace("{ToName}", szGuestNickname);
                if (GlobalValue.IsLog)
                    Debug.Log("카톡에 보낼 메세지 : " + szMessage + " : " + UserInfoManager.GetInstance.kakaoLocalUser.szNickname + " : " + szGuestNickname + " : " + UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].IntimateRate);

                GlobalValue.nIsInviteOrSendMessage = 2;
                GlobalValue.inviteItem = GetComponent<InviteItem>();
                NativeManager.sendInviteMessage(kakaoInfo.szUserID, 0, szMessage);
            }            
        }
    }

    /// <summary>
    /// Public entry point. The caller passes the id of a wait box it opened, and the coroutine
    /// removes that box.
    /// </summary>
    public void RecieveAndSend(int nMsgBox)
    {
        StartCoroutine(ReqRecieveAndSendMessage(nMsgBox));
    }

    /// <summary>
    /// Works like ReqReceiveMessage, except that every field other than AuthToken and Aidx goes
    /// through WWWUtil.GetEncrypy, and TrxAuth carries the current UTC tick count. nResult stays -1
    /// on a network error or any code other than GlobalValue.ResultCode, which leads to the error
    /// box. Code 9999 removes the wait box and exits with no message.
    /// </summary>
    private IEnumerator ReqRecieveAndSendMessage(int nMsgBox)
    {

        int nResult = -1;
        WWWForm wForm = new WWWForm();
        wForm.AddField("Idx", WWWUtil.GetEncrypy(kakaoInfo.nMsgID.ToString()));
        wForm.AddField("Uid", WWWUtil.GetEncrypy(kakaoInfo.szUserID));
        wForm.AddField("Fuid", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szUid));
        wForm.AddField("AppFriendArray", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szAppFriendsList));
        wForm.AddField("AuthToken", UserInfoManager.GetInstance.szServerToken);
        wForm.AddField("TrxAuth", WWWUtil.GetEncrypy(DateTime.UtcNow.Ticks.ToString()));
        wForm.AddField("Aidx", UserInfoManager.GetInstance.Seckeys[0]);

        string szGet = string.Empty;
        
        szGet = GlobalValue.szWebURL + "messageInfo/recieveAndSendMessage";
        WWW www = new WWW(szGet, wForm);
        yield return www;
        if (GlobalValue.IsLog)
            Debug.Log(www.text);
        if (www.error == null)
        {
            UserInfoManager.GetInstance.messageinfoCollection = WWWUtil.ReqConvertXML<MessageInfoCollection>(www.bytes);

            if (UserInfoManager.GetInstance.messageinfoCollection.ResultCode[0].code.Equals("9999"))
            {
                StopAllCoroutines();
                www.Dispose();
                www = null;
                MessageBoxManager.GetInstance.RemoveMessageBox(nMsgBox);
                yield break;
            }
            if (GlobalValue.IsLog)
                Debug.Log("정상적으로 보냄 : " + UserInfoManager.GetInstance.szUid + " -> " + kakaoInfo.szNickname + " : " + UserInfoManager.GetInstance.szAppFriendsList);
            if (UserInfoManager.GetInstance.messageinfoCollection.ResultCode[0].code.Equals(GlobalValue.ResultCode))
            {
                GlobalValue.bChangeIntimateRate = true;
                nResult = 1;
            }
        }
        
        www.Dispose ();
        www = null;
        MessageBoxManager.GetInstance.RemoveMessageBox (nMsgBox);
        
        // nResult only ever becomes 1. This branch copies PlayCount, IntimateRate and MessageCount
        // from the reply, notifies LobbyWindow and, if a RankWindow exists, this friend's rank
        // item, and then applies the new rate.
        if(nResult > -1) {			
            if(nResult == 1) {					
                UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PlayCount ++;                
                UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].IntimateRate = UserInfoManager.GetInstance.messageinfoCollection.IntimateRateInfo[0].IntimateRate;
                UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].MessageCount = UserInfoManager.GetInstance.messageinfoCollection.MessageInfo.Length;
                if (GameObject.Find("LobbyWindow").GetComponent<LobbyWindow>())
                {
                    LobbyWindow lw = GameObject.Find("LobbyWindow").GetComponent<LobbyWindow>();
                    if (lw)
                    {
                        lw.ReceiveSendMessage();
                    }
                }
                if (GameObject.Find("RankWindow"))
                {
                    rankWindow = GameObject.Find("RankWindow").GetComponent<RankWindow>();
                    RankItem rankItem = rankWindow.GetRankItemOfUid(kakaoInfo.szUserID);
                    rankItem.CompleteRecieveAndSendMessage();
                }
                CheckIntimateRate(UserInfoManager.GetInstance.messageinfoCollection.IntimateRateInfo[0].IntimateRate);
            }
        }
        else {
            MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK,"Error", GlobalText.GetInstance.GetLocalMessage(4) );
        }
        
        yield return true;
    }

    /// <summary>
    /// Passes the rate to GameSecurity's key refresh first, then has UserInfoManager update its
    /// info.
    /// </summary>
    public void CheckIntimateRate(int nRate)
    {
        GameSecurity.GetInstance.RefreshSecKey(nRate);
        UserInfoManager.GetInstance.UpdateInfo();
    }

    /// <summary>
    /// OK callback of the invitation box. It builds the InviteFriendWord text, records send kind 1
    /// and this component in GlobalValue, and calls NativeManager with 1 as the second argument.
    /// </summary>
    void CompleteConfirmInvite(bool bOK)
    {
        if (bOK)
        {
            if (GlobalValue.IsLog)
                Debug.Log("카카오메세지전송 : " + kakaoInfo);
            string szMessage = UserInfoManager.GetInstance.buildinfoCollection.BuildInfo[0].InviteFriendWord;
            szMessage = szMessage.Replace("{FromName}", UserInfoManager.GetInstance.kakaoLocalUser.szNickname);
            szMessage = szMessage.Replace("{ToName}", kakaoInfo.szNickname);

            GlobalValue.nIsInviteOrSendMessage = 1;
            GlobalValue.inviteItem = GetComponent<InviteItem>();

            NativeManager.sendInviteMessage(kakaoInfo.szUserID, 1, szMessage);
        }
    }

    /// <summary>
    /// Moves the friend to state 1 and shows the delay sprite. Because OnInviteFriend requires
    /// state 2, later clicks on this row do nothing.
    /// </summary>
    public void CompleteInvite()
    {
        kakaoInfo.nState = 1;
        spriteButton.spriteName = "ui_pop_invite_delay_img";
    }
}
