/*
 * Drives one row of a ranking list. SetInfo fills rank, score and name from a RankInfo, picks the
 * texture names to load, and sets the message arrow state (0 off, 1 send, 2 request, 3 waiting
 * with a countdown). Each frame, Update refreshes the inherited bound check, starts texture
 * downloads once the row is inside the box, and counts down the waiting time. Clicking the arrow
 * opens a dialog; confirming it runs ReqMessageBlock, which posts either a status change for the
 * local user's row or a message to a friend. nState, nRestTime and rankInfo.IsPlayCountPerm carry
 * the arrow state across all of these steps.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class RankItem : ForceClippingByArea
{
	public UISprite spriteRank;
	public UILabel labelRank;
	public UILabel labelName;
	public UILabel labelScore;
	
	public UITexture textureChar;
	public UITexture textureProfile;
	public UITexture textureWeapon;
	
	public UILabel labelDate;
	public UISprite spriteArrow;
	public UISprite spriteMe;
	
	public FriendStatusWindow friendStatusWindow;
	
	private string szThumbnail = string.Empty;
	private string szProfileThumb = string.Empty;
	private string szThumbWeapon = string.Empty;
	private string szNickname = string.Empty;
	
    /// <summary>
    /// Indexed directly by nState and by rankInfo.IsPlayCountPerm, so both must stay within 0 to 3;
    /// index 3 is the waiting sprite shown while the countdown in labelDate runs.
    /// </summary>
    private string[] aArrowState = 
    {        
		"ui_lobby_ranking_arrow_off",   // 별도 멘트 없음    
		"ui_lobby_ranking_arrow",      // 보내기
        "ui_lobby_ranking_arrow_request",   // 요청하기
		"ui_lobby_ranking_arrow_wait"  // 대기 중
    };
	
	/// <summary>
	/// fStartTime and bFlags are set by MoveRank and read by OnMoveComplete, so the rank label
	/// changes only once, half a second into the tween.
	/// </summary>
	private float fStartTime = 0.0f;
	private bool bFlags = false;
	private bool bRankUp = false;
	private int nChangeRank = 0;
	
	[HideInInspector] public RankInfo rankInfo = null;
	
	private void Awake()
    {
        
    }

    private void Start() 
	{	
		
	}
	
	/// <summary>
	/// One flag each for the class, profile and weapon textures. A flag is raised when its download
	/// is requested and cleared by SetInfo, so each texture is requested once per SetInfo call.
	/// </summary>
	private bool bLoadingThumb1 = false;
	private bool bLoadingThumb2 = false;
	private bool bLoadingThumb3 = false;
	
    private void Update() 
	{
		// Update keeps calling CheckWithBound while any of the three flags is false. A flag whose
		// texture name is empty never becomes true, so for such a row the check runs every frame.
		UpdateBound();		
		if(!bLoadingThumb1 || !bLoadingThumb2 || !bLoadingThumb3)
		{
			CheckWithBound();
		}
		// The countdown runs only for other players' rows in the waiting state.
		if(!bMe && (nState == 3)) UpdateTime();			
    }
    
    private bool bMe = false;
	private int nState = 0;
	private float fElapsedTime = 0.0f;
    /// <summary>
    /// Remaining wait in seconds. It is a float, but it is only ever reduced by whole seconds, and
    /// SetTimeText treats a negative value as the end of the wait.
    /// </summary>
    private float nRestTime = 0;
    private float fTickTime;
    /// <summary>
    /// Subtracts whole seconds from nRestTime once per minute, or once per second when under a
    /// minute remains. For example, 60.02 s of accumulated frame time takes 3600 down to 3540,
    /// while with 45 left, 1.02 s takes it to 44. The fraction that is dropped is lost when
    /// fElapsedTime is reset.
    /// </summary>
    void UpdateTime()
    {
    	fElapsedTime+= Time.deltaTime;
		
    	if(fElapsedTime >= 60.0f)
    	{
    		nRestTime-= (int)fElapsedTime;
    		SetTimeText();
    		fElapsedTime = 0.0f;
    	}
    	else
    	{
	    	if(nRestTime < 60.0f && fElapsedTime > 1.0f)
	    	{
	    		nRestTime-= (int)fElapsedTime;
	    		SetTimeText();
	    		fElapsedTime = 0.0f;
	    	}
    	}
    }
	/// <summary>
	/// Tweens the row to local y 50 (up) or -30 (down) over one second, ignoring time scale.
	/// OnMoveComplete is wired as the onupdate callback, so it runs on every tween frame, not only
	/// at the end.
	/// </summary>
	public void MoveRank(bool bUp, int nRank)
	{
		bRankUp = bUp;
		nChangeRank = nRank;
		
		float fPos = 0.0f;
		if(bUp) fPos = 50.0f;
		else fPos = -30.0f;
		
		fStartTime = Time.realtimeSinceStartup;
		bFlags = true;
		iTween.MoveTo(gameObject, iTween.Hash("y", fPos, "time", 1, "islocal", true, "easeType", "easeInOutBack", "onupdate", "OnMoveComplete", "ignoretimescale", true));
	} 
	
	/// <summary>
	/// Because this runs every tween frame, bFlags makes the label swap happen only once, on the
	/// first frame more than 0.5 s of real time after MoveRank started.
	/// </summary>
	void OnMoveComplete()
	{
		if (bFlags)
		{
			if (Time.realtimeSinceStartup - fStartTime > 0.5f)
			{
				bFlags = false;
				
				if (labelRank)
					labelRank.text = nChangeRank.ToString();
			}
		}
	}	
	
	/// <summary>
	/// A negative rank blanks the label instead of showing a number; the rank sprite is always
	/// hidden here.
	/// </summary>
	public void ReadyInfo(int nRank)
	{
		if (spriteRank)
			spriteRank.gameObject.SetActive(false);

		if (labelRank)
		{
			if (nRank < 0)
				labelRank.text = string.Empty;
			else
				labelRank.text = nRank.ToString();
		}
	}
	
    private GridListStyle eGridStyle = GridListStyle.Last;
    /// <summary>
    /// Resets per-row state first because rows are refilled with new data. The texture names set
    /// here are picked up later by CheckWithBound through Update rather than being loaded now.
    /// </summary>
    public void SetInfo(RankInfo data, GridListStyle eStyle = GridListStyle.Last)
    {
    	bMe = false;
		rankInfo = data;
		eGridStyle = eStyle;
		szProfileThumb = string.Empty;
		szNickname = string.Empty;
		
		if (spriteRank)
		{
			spriteRank.gameObject.SetActive(false);
			
			// Ranks below 4 show a sprite named from the rank, e.g. rank 2 uses
			// "ui_lobby_ranking_2", and the numeric label is blanked.
			if(data.Rank < 4)
			{
				spriteRank.gameObject.SetActive(true);
				spriteRank.spriteName = "ui_lobby_ranking_" + data.Rank;
				spriteRank.MakePixelPerfect();
				
				if (labelRank)
					labelRank.text = string.Empty;
			}
			else if(labelRank)
			{
				labelRank.text = data.Rank.ToString();
			}
		}
		
		if (labelScore)
		{
			// Scores over 999 get group separators, e.g. 12345 becomes "12,345". Smaller scores
			// use plain ToString.
			if(data.BestScore > 999)
			{
				labelScore.text = string.Format("{0:#,###}", data.BestScore);
			}
			else
			{
				labelScore.text = data.BestScore.ToString();
			}
		}
		
		// The local user's row hides the countdown area and takes its name and picture from the
		// local user rather than from the friend lists.
		if(rankInfo.Uid.Equals(UserInfoManager.GetInstance.szUid))
		{
			bMe = true;
			
			if (labelDate && labelDate.transform.parent)
				labelDate.transform.parent.gameObject.SetActive(false);
			
			szProfileThumb = UserInfoManager.GetInstance.kakaoLocalUser.szThumbnail;
			szNickname = UserInfoManager.GetInstance.kakaoLocalUser.szNickname;
		}
		
		if (spriteMe)
			spriteMe.gameObject.SetActive(bMe);
		
		bool bBlockFriend = false;
		
		if(GlobalValue.IsGameNet)
		{
			// Both lists are searched; a match in the app friend list overrides one found in the
			// first list. The class and weapon texture names are only updated inside this block,
			// so otherwise they keep whatever values they had before.
			foreach(KakaoFreindInfo kakaoFreindInfo in UserInfoManager.GetInstance.listKakaoFriend)
			{
				if(kakaoFreindInfo.szUserID.Equals(data.Uid))
				{
					szProfileThumb = kakaoFreindInfo.szThumbnail;
					szNickname = kakaoFreindInfo.szNickname;
					bBlockFriend = kakaoFreindInfo.bBlocked;
					break;
				}
			}
			foreach(KakaoFreindInfo kakaoFreindInfo in UserInfoManager.GetInstance.listAppKakaoFriend)
			{
				if(kakaoFreindInfo.szUserID.Equals(data.Uid))
				{
					szProfileThumb = kakaoFreindInfo.szThumbnail;
					szNickname = kakaoFreindInfo.szNickname;
					bBlockFriend = kakaoFreindInfo.bBlocked;
					break;
				}
			}
			
			szThumbnail = data.ClassTexture;
			szThumbWeapon = data.WeaponTexture;
		}
		
		if(GlobalValue.IsLog)
			Debug.Log("썸네일 이름 : " + szThumbnail + " : 닉네임 :  " + szNickname + " : " + rankInfo.Uid + " : " + rankInfo.IsPlayCountPerm);
		
		if (labelName)
		{
			if(string.IsNullOrEmpty(szNickname))
			{
				szNickname = "No Name";
			}
			
			// The nickname is shortened to fit using the label's font with a limit of 5.0; "No
			// Name" is used when no nickname was found.
			labelName.text = GlobalUtil.ConvertEllipsisString(labelName.font, szNickname, 5.0f);
		}
		
		if (spriteArrow)
		{
			// Shows the sprite for the stored permission first, so the local user's row, which
			// skips the state logic below, still shows its permission sprite.
			spriteArrow.spriteName = aArrowState[rankInfo.IsPlayCountPerm];		
			
	    	if (!bMe)
	    	{
	    		// A blocked friend or permission 0 gives the off state. Permissions 1 and 2 stay
	    		// active once PeriodMessageTime has passed; otherwise they enter the waiting
	    		// state. For example, with a period of 3600 and an ElapsedTime of 1000, nRestTime
	    		// is 2600 and the label shows 43 minutes.
	    		if(bBlockFriend || rankInfo.IsPlayCountPerm == 0)
	    		{
	    			fElapsedTime = 0.0f;
	    			SetArrowState(0);
		 		}
	    		else if(rankInfo.IsPlayCountPerm == 1)
		 		{
		 			//스테이트 보내기 
		 			if(data.ElapsedTime > 0)
		 			{
		 				float _nElaTime = data.ElapsedTime;
		 				
		 				if(GlobalValue.IsLog)
		 				{
		 					Debug.Log("지난시간은 : " + data.ElapsedTime);
		 				}
		 				
		 				if(_nElaTime > GlobalValue.PeriodMessageTime)
		 				{
		 					SetArrowState(1);
		 				}
		 				else
		 				{
		 					if (labelDate)
		 					{
			 					nRestTime = (int)(GlobalValue.PeriodMessageTime - _nElaTime);
			 					SetTimeText();
		 					}

		 					fElapsedTime = 0.0f;
		 					SetArrowState(3);
		 				}
		 			}
		 			else if(data.ElapsedTime == 0)
		 			{
		 				if(rankInfo.IsPlayCountPerm == 2)
			 			{
			 				SetArrowState(2);
			 			}
			 			else 
			 			{
			 				SetArrowState(1);
			 			}
		 			}
		 		}
		 		else if(rankInfo.IsPlayCountPerm == 2)
		 		{
		 			if(data.ElapsedTime > 0)
		 			{
		 				float _nElaTime = data.ElapsedTime;
		 				
		 				if(GlobalValue.IsLog)
		 				{
		 					Debug.Log("지난시간은 : " + data.ElapsedTime);
		 				}
		 				
		 				if(_nElaTime > GlobalValue.PeriodMessageTime) 
		 				{
		 					SetArrowState(2);
		 				} 
		 				else 
		 				{
		 					if (labelDate)
		 					{
			 					nRestTime = (int)(GlobalValue.PeriodMessageTime - _nElaTime);
			 					SetTimeText();
		 					}

		 					fElapsedTime = 0.0f;
		 					SetArrowState(3);
		 				}
		 			}
		 			else if(data.ElapsedTime == 0)
		 			{
		 				if(rankInfo.IsPlayCountPerm == 2)
			 			{
			 				SetArrowState(2);
			 			}
			 			else 
			 			{
			 				SetArrowState(1);
			 			}
		 			}
		 		}
	    	}
	    	
	    	if(GlobalValue.IsLog)
				Debug.Log("Arrow State : " + nState + " : " + bMe);
		
			// In the Rank grid style the arrow is hidden whatever state was chosen.
			if (eStyle == GridListStyle.Rank && spriteArrow)
				spriteArrow.gameObject.SetActive(false);
			
			// Clearing the flags lets CheckWithBound request the new row's textures. This reset
			// only happens when spriteArrow is assigned.
			bLoadingThumb1 = false;
			bLoadingThumb2 = false;
			bLoadingThumb3 = false;
		}
    }
    
    /// <summary>
    /// State 3 is not written back to IsPlayCountPerm. That way SetTimeText can restore the
    /// previous send or request state when the countdown passes zero.
    /// </summary>
    void SetArrowState(int nArrowState)
    {
		nState = nArrowState;
		
		if (spriteArrow)
			spriteArrow.spriteName = aArrowState[nArrowState];
		
		bool bIsShow = nArrowState == 3 ? true : false;
		if (labelDate && labelDate.transform.parent)
			labelDate.transform.parent.gameObject.SetActive(bIsShow);
		
		if (nState != 3)
    	{	
    		rankInfo.IsPlayCountPerm = nState;
    	}
    }
    
    /// <summary>
    /// Starts a full waiting period without going through SetArrowState, so IsPlayCountPerm keeps
    /// the value the arrow returns to when the wait ends.
    /// </summary>
    public void CompleteRecieveAndSendMessage()
    {
    	nState = 3;
    	
		if (spriteArrow)
			spriteArrow.spriteName = aArrowState[3];
		
		bool bIsShow = nState == 3 ? true : false;
    	
    	nRestTime = GlobalValue.PeriodMessageTime;
    	
    	rankInfo.ElapsedTime = 0;
    	fElapsedTime = 0.0f;
    	
    	if (labelDate && labelDate.transform.parent)
    		labelDate.transform.parent.gameObject.SetActive(bIsShow);
		
		SetTimeText();
    }
    
    void SetTimeText()
    {
		if(GlobalValue.IsLog)
			Debug.Log("SetTimeText : " + nRestTime);
		
		// A negative remaining time ends the wait by switching back to the stored permission,
		// which also hides the countdown label.
		if(nRestTime < 0)
		{
			SetArrowState(rankInfo.IsPlayCountPerm);
			return;
		}
		
    	// Shows only the largest unit. For example, 3725 gives 1 hour, remainder 125, 2 minutes
    	// and 5 seconds, so "1" plus title text 132 is shown; 125 would show "2" plus text 133.
    	int nHour = (int)(nRestTime/(60.0f*60.0f));
    	int nMok = (int)(nRestTime % (60*60));
    	int nMin = nMok/60;
    	int nSec = nMok % 60;
		
    	if (labelDate)
    	{
	    	if(nHour > 0)
	    		labelDate.text = nHour + GlobalText.GetInstance.GetTitleText(132);
	    	else
	    	{
		    	if(nMin > 0)
		    		labelDate.text = nMin + GlobalText.GetInstance.GetTitleText(133);
		    	else
		    		labelDate.text = nSec + GlobalText.GetInstance.GetTitleText(137);
	    	}
    	}
    }
	
	/// <summary>
	/// Called by DownloadManager through the method name given in CheckWithBound, so renaming it
	/// breaks the callback. A new material is created on each call.
	/// </summary>
	void CompleteThumbTexture(object data)
	{
		Texture2D textureTempPic = (Texture2D)data; 
		
		if(textureChar)
		{
			textureChar.material = new Material(Shader.Find("Unlit/Transparent Colored"));
			textureChar.material.mainTexture = textureTempPic;
		}
	}
	
	void CompleteProfileTexture(object data)
	{
		Texture2D textureTempPic = (Texture2D)data; 
		
		if(textureProfile)
		{
			textureProfile.material = new Material(Shader.Find("Unlit/Transparent Colored"));
			textureProfile.material.mainTexture = textureTempPic;
		}
	}
	
	void CompleteWeaponTexture(object data)
	{
		Texture2D textureTempPic = (Texture2D)data;
		
		if(textureWeapon)
		{
			textureWeapon.material = new Material(Shader.Find("Unlit/Transparent Colored"));
			textureWeapon.material.mainTexture = textureTempPic;
		}
	}
	
    /// <summary>
    /// bInBox comes from the base class and is refreshed by UpdateBound. Each texture is requested
    /// at most once per SetInfo, and the completion methods are passed by name.
    /// </summary>
    public void CheckWithBound()
    {
		if(bInBox)
		{
			if(!string.IsNullOrEmpty(szThumbnail) && !bLoadingThumb1)
			{
				bLoadingThumb1 = true;
				DownloadManager.GetInstance.ReqData(DownloadType.Texture, szThumbnail, 1, gameObject, "CompleteThumbTexture");
			}
			
			if(!string.IsNullOrEmpty(szThumbWeapon) && !bLoadingThumb3)
			{
				bLoadingThumb3 = true;
				DownloadManager.GetInstance.ReqData(DownloadType.Texture, szThumbWeapon, 1, gameObject, "CompleteWeaponTexture");
			}
			
			if(!string.IsNullOrEmpty(szProfileThumb) && !bLoadingThumb2)
			{
				bLoadingThumb2 = true;
				DownloadManager.GetInstance.ReqData(DownloadType.Texture, szProfileThumb, -2, gameObject, "CompleteProfileTexture");
			}
		}
    }
    
    
    /// <summary>
    /// Other players' rows only. If no window is assigned it is looked up under "GamePopWindow" on
    /// first use and cached in the field.
    /// </summary>
    void OnClickStatus()
    {
    	if(!bMe)
    	{
    		if(GlobalValue.IsLog)
    			Debug.Log("RankInfo FriendStatus ::" + rankInfo);
    		if (friendStatusWindow)
    		{
		    	friendStatusWindow.gameObject.SetActive(true);
		    	friendStatusWindow.SetStatusWindow(rankInfo);
    		}
    		else
    		{
    			friendStatusWindow = GameObject.Find("GamePopWindow").transform.FindChild("FriendStatusWindow").GetComponent<FriendStatusWindow>();
    			friendStatusWindow.gameObject.SetActive(true);
    			friendStatusWindow.SetStatusWindow(rankInfo);
    		}
    	}
    }
    
    void OnClickMessage()
    {
		// The global popup flag is raised and cleared within this same call.
		if(!GlobalValue.bIsPop)
		{
			GlobalValue.bIsPop = true;
			
			if(GlobalValue.IsLog)
				Debug.Log("OnClick_" + rankInfo.Uid + " : " + rankInfo.IsPlayCountPerm + " : nState = " + nState);
			
			// On the local user's row the prompt text depends on the current permission;
			// confirming it changes that permission through ReqMessageBlock.
			if(bMe)
			{
				if(rankInfo.IsPlayCountPerm == 1) // 현재 상태가 메세지 보내기 일떄
		 		{
					MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Yes_No, string.Empty, GlobalText.GetInstance.GetLocalMessage(41), string.Empty, gameObject, "CompleteConfirmMsgBlock");
		 		}
		 		else if(rankInfo.IsPlayCountPerm == 2)
		 		{
					MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Yes_No, string.Empty, GlobalText.GetInstance.GetLocalMessage(10), string.Empty, gameObject, "CompleteConfirmMsgBlock");
		 		}
		 		else
		 		{
					MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Yes_No, string.Empty, GlobalText.GetInstance.GetLocalMessage(16), string.Empty, gameObject, "CompleteConfirmMsgBlock");
		 		}
			}
			else
			{
				// Other rows can only message in the send or request state. The template is picked
				// by grid style, with {ToName} filled from the local user and {FromName} from this
				// row's nickname.
				if(nState == 1 || nState == 2)
				{
					string szMessage = string.Empty;
					if(eGridStyle == default(GridListStyle))
					{
						szMessage = UserInfoManager.GetInstance.buildinfoCollection.BuildInfo[0].InviteMyWord;
						szMessage = szMessage.Replace("{ToName}", UserInfoManager.GetInstance.kakaoLocalUser.szNickname);
						szMessage = szMessage.Replace("{FromName}", szNickname);
					}
					else
					{
						szMessage = UserInfoManager.GetInstance.buildinfoCollection.BuildInfo[0].PlayMyWord;
						szMessage = szMessage.Replace("{ToName}", UserInfoManager.GetInstance.kakaoLocalUser.szNickname);
						szMessage = szMessage.Replace("{FromName}", szNickname);
					}
					
					MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Message, string.Empty, szMessage, string.Empty, gameObject, "CompleteConfirmMsgBlock");
				}
				else
				{
					if(GlobalValue.IsLog)
						Debug.Log("메세지 보낼수 없는 상태입니다!");
				}
			}
			GlobalValue.bIsPop = false;
		}
    }
    
    /// <summary>
    /// Opens a wait box whose id is handed to ReqMessageBlock, which removes it on each of its exit
    /// paths.
    /// </summary>
    void CompleteConfirmMsgBlock(bool bOK)
    {
		if (bOK)
		{
			int nMsgBox = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty); // 다운로드 완료될때까지는 대기 중임.	
			
			
			if(bMe)
			{
				StartCoroutine(ReqMessageBlock(rankInfo.IsPlayCountPerm, nMsgBox));
			}
			else
			{
				if(nState == 1)
				{
					StartCoroutine(ReqMessageBlock(1, nMsgBox));
				}
				else
				{
					StartCoroutine(ReqMessageBlock(1, nMsgBox));
				}
			}
		}
    	
    }
    
	/// <summary>
	/// Posts to one of two endpoints and maps the reply to nResult: -1 means failure, 0 means the
	/// status change succeeded, and 1 means the message was sent. The wait box is then removed.
	/// </summary>
	IEnumerator ReqMessageBlock(int nState, int nMsgBox)
	{
        int nResult = -1;
		WWWForm wForm = new WWWForm();
        wForm.AddField("Uid", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szUid));
        wForm.AddField("AuthToken", UserInfoManager.GetInstance.szServerToken); 
        wForm.AddField("Aidx", UserInfoManager.GetInstance.Seckeys[0]); 
        
        string szGet = string.Empty;

		if(bMe)
        {
        	// The requested status cycles through the permissions: 0 becomes 1, 1 becomes 2, and 2
        	// becomes 0. Any other value sends no Status field.
        	if(rankInfo.IsPlayCountPerm == 0)
        	{
        		wForm.AddField("Status", WWWUtil.GetEncrypy(((int)1).ToString()));
        	}
        	else if(rankInfo.IsPlayCountPerm == 1)
        	{
        		wForm.AddField("Status", WWWUtil.GetEncrypy(((int)2).ToString()));
        	}
        	else if(rankInfo.IsPlayCountPerm == 2)
        	{
        		wForm.AddField("Status", WWWUtil.GetEncrypy(((int)0).ToString()));
        	}
        	
        	szGet = GlobalValue.szWebURL + "rankInfo/changePlayCountStatusXml";
        }
        else
        {
        	wForm.AddField("Fuid", WWWUtil.GetEncrypy(rankInfo.Uid));
        	wForm.AddField("AppFriendArray", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szAppFriendsList));
			wForm.AddField("TrxAuth", WWWUtil.GetEncrypy(DateTime.UtcNow.Ticks.ToString()));
        	
        	szGet = GlobalValue.szWebURL + "messageInfo/sendMessage";
        }

        WWW www = new WWW(szGet, wForm);
        yield return www;

        if (www.error == null)
        {
        	if(!bMe)
			{
				UserInfoManager.GetInstance.messageinfoCollection = WWWUtil.ReqConvertXML<MessageInfoCollection>(www.bytes);
				// "9999" shows the login error and "0001" shows the server's own message; both
				// remove the wait box and end the coroutine early. A success code also copies the
				// returned intimacy rate into the user info.
				if(UserInfoManager.GetInstance.messageinfoCollection.ResultCode[0].code.Equals("9999"))
				{
					StopAllCoroutines();
					
					www.Dispose();
					www = null;
					
					MessageBoxManager.GetInstance.RemoveMessageBox(nMsgBox);	//대기 메세지 박스 삭제.

					MessageBoxManager.GetInstance.AddMessageBox(MBStyle.LogInError, string.Empty);
					
					yield break;
				}
				
				
				if(UserInfoManager.GetInstance.messageinfoCollection.ResultCode[0].code.Equals(GlobalValue.ResultCode))
				{
					if(GlobalValue.IsLog)
					{
						Debug.Log("정상적으로 보냄 : " + UserInfoManager.GetInstance.szUid + " -> " + rankInfo.Uid + " : " + UserInfoManager.GetInstance.szAppFriendsList);
						Debug.Log("갱신된 친밀도 : " + UserInfoManager.GetInstance.messageinfoCollection.IntimateRateInfo[0].IntimateRate);
					}
					
					nResult = 1;
					
					UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].IntimateRate = UserInfoManager.GetInstance.messageinfoCollection.IntimateRateInfo[0].IntimateRate;
		    		GlobalValue.bChangeIntimateRate = true;
				}
				

				if(UserInfoManager.GetInstance.messageinfoCollection.ResultCode[0].code.Equals("0001"))
				{
					StopAllCoroutines();
					
					www.Dispose();
					www = null;
					
					MessageBoxManager.GetInstance.RemoveMessageBox(nMsgBox);	//대기 메세지 박스 삭제.

					MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, UserInfoManager.GetInstance.messageinfoCollection.ResultCode[0].msg);
					
					yield break;
				}
			}
			else
			{
	        	UserInfoManager.GetInstance.playCountPermInfoCollection = 
					WWWUtil.ReqConvertXML<PlayCountPermInfoCollection>(www.bytes);
				
			
				if(UserInfoManager.GetInstance.playCountPermInfoCollection.ResultCode[0].code.Equals("9999"))
				{
					StopAllCoroutines();
					
					www.Dispose();
					www = null;
					
					MessageBoxManager.GetInstance.RemoveMessageBox(nMsgBox);	//대기 메세지 박스 삭제.

					MessageBoxManager.GetInstance.AddMessageBox(MBStyle.LogInError, string.Empty);
					
					yield break;
				}
				
				
				if(UserInfoManager.GetInstance.playCountPermInfoCollection.ResultCode[0].code.Equals(GlobalValue.ResultCode))
				{
					nResult = 0;
				}
					
			}
			
		}
		
		www.Dispose();
		www = null;
		
		// On a sent message, the friend's nickname is looked up and the template is chosen by the
		// first rank entry's permission. This row is registered in GlobalValue before the native
		// invite is sent; if the template is empty, nothing is sent.
		if(nResult > -1)
		{
			if(nResult == 1)
			{
				string szFriendName = string.Empty;
				
				foreach(KakaoFreindInfo kakaoInfo in UserInfoManager.GetInstance.listAppKakaoFriend)
				{
					if(kakaoInfo.szUserID.Equals(rankInfo.Uid))
					{
						szFriendName = kakaoInfo.szNickname;
						break;	
					}
				}
				
				string szMessage = string.Empty;
				if(UserInfoManager.GetInstance.rankinfoCollection.RankInfo[0].IsPlayCountPerm == 2)
				{
					szMessage = UserInfoManager.GetInstance.buildinfoCollection.BuildInfo[0].PlayCountRequestWord;
					if(!string.IsNullOrEmpty(szMessage))
					{
						szMessage = szMessage.Replace("{FromName}", UserInfoManager.GetInstance.kakaoLocalUser.szNickname);  
						szMessage = szMessage.Replace("{ToName}", szFriendName);
						
						if(GlobalValue.IsLog)
						{
							Debug.Log("카톡에 보낼 메세지 : " + szMessage + " : " + szNickname + " : " + szFriendName + " : " + UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].IntimateRate);
						}
						
						GlobalValue.nIsInviteOrSendMessage = 3;
						GlobalValue.rankItem = GetComponent<RankItem>();
						NativeManager.sendInviteMessage(rankInfo.Uid, 0, szMessage);
					}
				}
				else
				{
					szMessage = UserInfoManager.GetInstance.buildinfoCollection.BuildInfo[0].PlayFriendWord;
					if(!string.IsNullOrEmpty(szMessage))
					{
						szMessage = szMessage.Replace("{FromName}", UserInfoManager.GetInstance.kakaoLocalUser.szNickname);  
						szMessage = szMessage.Replace("{ToName}", szFriendName);
						
						if(GlobalValue.IsLog)
						{
							Debug.Log("카톡에 보낼 메세지 : " + szMessage + " : " + szNickname + " : " + szFriendName + " : " + UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].IntimateRate);
						}
						
						GlobalValue.nIsInviteOrSendMessage = 3;
						GlobalValue.rankItem = GetComponent<RankItem>();
						
						NativeManager.sendInviteMessage(rankInfo.Uid, 0, szMessage);
					}
				}
			}
			// Applies the permission returned by the server, which also updates
			// rankInfo.IsPlayCountPerm through SetArrowState.
			if(nResult == 0)
			{
				SetArrowState(UserInfoManager.GetInstance.playCountPermInfoCollection.PlayCountPermInfo[0].IsPlayCountPerm);
			}
		}
		else
		{	
			// Reached on a network error or an unrecognised result code.
			MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, "Error", GlobalText.GetInstance.GetLocalMessage(4) + UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Uid);
		}
		
		MessageBoxManager.GetInstance.RemoveMessageBox(nMsgBox);	//대기 메세지 박스 삭제.
		
		yield return true;
	}
    
	/// <summary>
	/// On success this starts a full waiting period the same way as CompleteRecieveAndSendMessage.
	/// On failure the arrow is turned off, and IsPlayCountPerm is set to 0.
	/// </summary>
	public void RefreshFriendRankItem(bool bSuccess)
	{
		if(bSuccess)
		{
			nRestTime = GlobalValue.PeriodMessageTime;
			rankInfo.ElapsedTime = 0;
			fElapsedTime = 0.0f;
			SetArrowState(3);
    		SetTimeText();
		}
		else
		{
			SetArrowState(0);
		}
	}
}
