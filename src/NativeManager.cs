/*
 * Connects the game to the native Android activity and relays the replies. Static wrappers cache
 * the current activity in ppFacade and call named Java methods on it. The public did… methods,
 * each taking one string and named after a request, are the handlers for replies to the GameObject
 * registered through SetNativeGameObject. Login runs as a chain: didLogin requests localUser,
 * didLocalUser requests friends, and didFriends fills the UserInfoManager friend lists and starts
 * netInfo loading. Send and purchase requests store their context in static fields, such as the
 * wait box id, message type, invitee and item id. The matching callback reads that context back to
 * close the wait box and start a coroutine that posts a form to the game server.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;

public class NativeManager : MonoBehaviour
{	
	/// <summary>
	/// Cached Android current activity, fetched from UnityPlayer the first time StartKakao,
	/// GetBundleVersion, GetCarrierInfo, GetDeviceManufacturer or CheckHackTool needs it. While it
	/// is null, the Android-only wrappers skip their native call and only log.
	/// </summary>
	public static AndroidJavaObject ppFacade = null;
	/// <summary>
	/// Set true by CompleteLogout just before scene 0 is reloaded. Being static, it keeps its value
	/// across that reload.
	/// </summary>
	public static bool bShowKakao = false;
	
	/// <summary>
	/// Target of StartLoading from OnLoginKakaoGuest, didOldUser and didFriends. didOldUser calls
	/// it without the null check the other two use.
	/// </summary>
	public NetInfo		 netInfo;
	public GameObject	 goKakao;
	public GameObject	 goKakaoGuest;
	public UIPanel		 panelButtons;
	/// <summary>
	/// Id of the most recent wait box, opened by Unregister, sendInviteMessage or SendAllMessage. A
	/// newer request overwrites it, so the failure callbacks, CompleteInvite and CheckIntimateRate
	/// always remove whichever box was opened last.
	/// </summary>
	private static int	 nMsgBoxID = -1;
	/// <summary>
	/// Set by sendInviteMessage and SendAllMessage, and read by CompleteInvite and ReqInviteFriend.
	/// CompleteInvite acts only on 0, 1 and 2; any other value leaves the wait box open.
	/// </summary>
	private static int	 nMessageType = 0;
	/// <summary>
	/// Receiver of the last sendInviteMessage, sent as Fuid by ReqInviteFriend and ReqKakaoPost.
	/// SendAllMessage does not change it, so a later post uses the previous receiver, or the empty
	/// string set in Start.
	/// </summary>
	private static string szInviteID;
	/// <summary>
	/// Item id recorded by paymentGoogle and passed as PayIndex when didPaymentSuccess starts
	/// ReqStoreInfo. It is cleared on payment failure and by both payment-info callbacks.
	/// </summary>
	private static string szBuyItemID = string.Empty;
	/// <summary>
	/// Filled by didPushInfo and emptied by Awake and didPushInfoFailed; GetPushDeviceToken reads
	/// it.
	/// </summary>
	private static string szPushToken = string.Empty;
	
	/// <summary>
	/// Reset to 0 in Awake; nothing else in this class writes or reads it.
	/// </summary>
	public static int nCheckHackState = 0;
	
	//앱 로딩초기 시간
	private float fCurTime = 0.0f;
	
	
	/// <summary>
	/// Static fields outlive the scene reloads done by CompleteTimeOver and CompleteLogout, so
	/// Awake clears them each time the component starts up again.
	/// </summary>
	void Awake()
	{
		nCheckHackState = 0;
		NativeManager.szPushToken = string.Empty;
	}
	
	/// <summary>
	/// Start fixes the idle timer's baseline and keeps the login buttons hidden. They reappear only
	/// when a callback such as didLoginFailed or didAgreeLogin calls ShowButtons(true).
	/// </summary>
	void Start ()
	{
		ShowButtons(false);
		
		szInviteID = string.Empty;
		// Baseline for the idle check in Update, measured in unscaled seconds since startup, so
		// pausing timeScale has no effect.
		fCurTime = Time.realtimeSinceStartup;
		
		// Leaves the button panel fully transparent while staying active; this method never raises
		// the alpha again.
		if (panelButtons != null)
			panelButtons.alpha = 0.0f;
		
		if (goKakaoGuest)
			goKakaoGuest.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// The idle check runs only on a tap, so the timeout box appears at the first touch after a
	/// long gap, not while the player is away.
	/// </summary>
	void Update ()
	{
		//10분동안 터치하지 않았을때 게임종료.
		if(Input.GetMouseButtonDown(0))
		{
			// The same field briefly holds the elapsed time. For example, a baseline of 100 and a
			// tap at 750 give 650, which exceeds 600 and raises the timeout box.
			fCurTime = Time.realtimeSinceStartup - fCurTime;
			if(fCurTime > 600)
			{
				Debug.Log("플레이시간 : " + fCurTime);
				// Passes this gameObject and the name CompleteTimeOver as the callback, which
				// receives the OK result.
				MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, "장시간 플레이 하지 않아서 접속종료됩니다", gameObject, "CompleteTimeOver");
			}
			// Restores the field to a timestamp so that the next tap measures from this one,
			// whether or not the box was shown.
			fCurTime = Time.realtimeSinceStartup;	
		}
	}
	
	/// <summary>
	/// Reloads scene index 0 only when the box reports OK; any other answer keeps the current
	/// scene.
	/// </summary>
	void CompleteTimeOver(bool bOK)
	{
		if(bOK == true)
			Application.LoadLevel(0);
		
	}
	
	/// <summary>
	/// goKakao follows bShow. goKakaoGuest is first set to bShow and then deactivated
	/// unconditionally, so the guest button ends hidden whatever is passed.
	/// </summary>
	public void ShowButtons(bool bShow)
	{
		if (goKakao)
		{
			goKakao.SetActive(bShow);
		}
		if (goKakaoGuest)
		{
			goKakaoGuest.gameObject.SetActive(bShow);
		}
		if (goKakaoGuest)
			goKakaoGuest.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Marks the session as non-guest before anything else. The first call fetches the activity and
	/// registers "NativeManager" with logging off, then starts Login; later calls go straight to
	/// Login.
	/// </summary>
	public static void StartKakao()
	{
		GlobalValue.bGuest = false;
		if (ppFacade == null)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			ppFacade = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			
			// If currentActivity comes back null, nothing happens and ppFacade stays null, so the
			// next StartKakao fetches it again.
			if (ppFacade != null)
			{
				if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
					Debug.Log("유니티 : " + ppFacade);
				
				// Registration is done before Login, so the callback object name has already been
				// handed to the native side when login begins.
				SetNativeGameObject("NativeManager", false);
				
				NativeManager.Login();
			}
		}
		else
		{
			NativeManager.Login();
		}
	}
	
	/// <summary>
	/// Forwards the name and log flag only on Android with a cached activity. Elsewhere it only
	/// logs, and bLog defaults to true.
	/// </summary>
	public static void SetNativeGameObject(string szGameObject, bool bLog = true)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("유니티 오브젝트: " + szGameObject + ", 로그여부: " + bLog);
		
		if(Application.platform == RuntimePlatform.Android
			&& NativeManager.ppFacade != null)
			NativeManager.ppFacade.Call("SetNativeGameObject", szGameObject, bLog);
	}
	
	//Android BundleVersion 설정법
	//ProjectSettings -> Bundle Version Code 를 설정
	public static string GetBundleVersion()
	{
		string szVersion = "0";
		if (Application.platform == RuntimePlatform.Android)
		{
			if (NativeManager.ppFacade != null)
			{
				szVersion = NativeManager.ppFacade.Call<string>("GetBundleVersion");
			}
			else
			{
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				NativeManager.ppFacade = jc.GetStatic<AndroidJavaObject> ("currentActivity");
				
				SetNativeGameObject("NativeManager", false);
				
				szVersion = NativeManager.ppFacade.Call<string>("GetBundleVersion");
			}
		}
		
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("어플리케이션 버전정보 : " + szVersion);
		
		return szVersion;
	}
	
	//통신사 정보 확인
	public static string GetCarrierInfo()
	{
		string szInfo = string.Empty;
		
		Debug.Log("캐리어 정보 요청");
		if (Application.platform == RuntimePlatform.Android)
		{
			if (NativeManager.ppFacade != null)
			{
				szInfo = NativeManager.ppFacade.Call<string>("GetCarrierInfo");
			}
			else
			{
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				NativeManager.ppFacade = jc.GetStatic<AndroidJavaObject> ("currentActivity");
				
				SetNativeGameObject("NativeManager", false);
				
				szInfo = NativeManager.ppFacade.Call<string>("GetCarrierInfo");
			}
		}
		
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("디바이스 통신사 정보 : " + szInfo);
		
		return szInfo;
	}
	
	//해당 단말 제조사 정보 확인
	public static string GetDeviceManufacturer()
	{
		string szManufacturer = string.Empty;
		
		Debug.Log("디바이스 제조사 정보 요청");
		if (Application.platform == RuntimePlatform.Android)
		{
			if (NativeManager.ppFacade != null)
			{
				szManufacturer = NativeManager.ppFacade.Call<string>("GetDeviceManufacturer");
			}
			else
			{
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				NativeManager.ppFacade = jc.GetStatic<AndroidJavaObject> ("currentActivity");
				
				SetNativeGameObject("NativeManager", false);
				
				szManufacturer = NativeManager.ppFacade.Call<string>("GetDeviceManufacturer");
			}
		}
		
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("디바이스 제조사 정보 : " + szManufacturer);
		
		return szManufacturer;
	}
	
	/// <summary>
	/// 로그인 시작하기
	/// </summary>
	public static void Login()
	{
		// Unlike StartKakao, this does not fetch the activity itself; with ppFacade still null, it
		// only logs.
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 로그인하기");
		
		if(Application.platform == RuntimePlatform.Android
			&& NativeManager.ppFacade != null)
			NativeManager.ppFacade.Call("Login");
	}
	
	/// <summary>
	/// 동의하기 하는거임
	/// </summary>
	public static void AgreeLogin()
	{
		// Called by OnLoginKakao when the player presses the login button after didAgreeLogin has
		// shown it.
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 동의하기 시작");
		
		if(Application.platform == RuntimePlatform.Android
			&& NativeManager.ppFacade != null)
			NativeManager.ppFacade.Call("AgreeLogin");
	}
	
	/// <summary>
	/// 내 정보 가져오기
	/// </summary>
	public static void localUser()
	{
		// Called from didLogin as the second step of the login chain; its reply is handled by
		// didLocalUser or didLocalUserFailed.
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 내정보 가져오기");
		
		if(Application.platform == RuntimePlatform.Android
			&& NativeManager.ppFacade != null)
			NativeManager.ppFacade.Call("localUser");
	}
	
	/// <summary>
	/// 친구들 가져오기
	/// </summary>
	public static void friends()
	{
		// Called from didLocalUser even when the profile fails to parse, so the chain always
		// reaches the friends request.
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 친구들 정보 가져오기");
		
		if(Application.platform == RuntimePlatform.Android
			&& NativeManager.ppFacade != null)
			NativeManager.ppFacade.Call("friends");
	}
	
	/// <summary>
	/// 로그아웃
	/// </summary>
	public static void Logout()
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 로그아웃");
		
		if(Application.platform == RuntimePlatform.Android
			&& NativeManager.ppFacade != null)
			NativeManager.ppFacade.Call("Logout");
	}
	
	/// <summary>
	/// 탈퇴
	/// </summary>
	public static void Unregister()
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 계정과의 연동을 해제하기");
		
		// The wait box is opened only when the native call is actually made. Its id goes into
		// nMsgBoxID, where didUnregister hands it to ReqWithdrawal and didUnregisterFailed removes
		// it.
		if(Application.platform == RuntimePlatform.Android
			&& NativeManager.ppFacade != null)
		{
			nMsgBoxID = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait);
			NativeManager.ppFacade.Call("Unregister");
		}
	}
	
	/// <summary>
	/// 초대하기
	/// </summary>
	public static void sendInviteMessage(string receiverID, int nType, string message)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 친구에게 초대 메세지 전송 => 친구ID: " + receiverID + ", 내용: " + message);
		
		// Checks only that ppFacade is set, not the platform. nType is kept for CompleteInvite and
		// never sent to the native side; only receiverID and message are passed.
		if (NativeManager.ppFacade != null)
		{
			// Receiver and type are stored before the call so the reply handlers can read them
			// after the native side answers.
			szInviteID = receiverID;
			nMessageType = nType;
			nMsgBoxID = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait);
			NativeManager.ppFacade.Call("sendInviteMessage", receiverID, message);
		}
	}
	
	/// <summary>
	/// receiverIds is passed as one string unchanged. szInviteID is not updated, so follow-up
	/// requests still carry the last single invitee.
	/// </summary>
	public static void SendAllMessage(string receiverIds, int nType, string message)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 메세지  => 친구ID: " + receiverIds + ", 내용: " + message);
		
		if (NativeManager.ppFacade != null)
		{
			nMessageType = nType;
			nMsgBoxID = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait);
			NativeManager.ppFacade.Call("SendAllMessage", receiverIds, message);
		}
	}
	
	
	
	/// <summary>
	/// 알림 끄기/켜기
	/// </summary>
	/// <param name='pushAlert'>
	/// 1 : 끄기
	/// 0 : 켜기
	/// </param>
	public static void togglePushAlert(bool pushAlert)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 푸시 on/off");
			
		// The bool is passed through as-is to the native togglePushAlert.
		if(Application.platform == RuntimePlatform.Android
			&& NativeManager.ppFacade != null)
			NativeManager.ppFacade.Call("togglePushAlert", pushAlert);
	}
	
	/// <summary>
	/// 푸시 보내기 -> 현재 사용 안함
	/// </summary>
	/// <param name='message'>
	/// Message.
	/// </param>
	/// <param name='friendId'>
	/// Friend identifier.
	/// </param>
	public static void sendPush(string message, string friendId, string giftCount)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("친구에게 푸시 보내기 => 내용: " + message + ", 친구ID: " + friendId + ", 선물개수: " + giftCount);
		
		// All three values are forwarded as strings, including giftCount.
		if(Application.platform == RuntimePlatform.Android
			&& NativeManager.ppFacade != null)
			NativeManager.ppFacade.Call("sendPush", message, friendId, giftCount);
	}
	
	/// <summary>
	/// 구글 인앱 결제 하기
	/// </summary>
	/// <param name='itemID'>
	/// Item ID.
	/// </param>
	public static void paymentGoogle(string itemID, string publicKey)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("구글결제 => 아이템ID: " + itemID + ", 인증키: " + publicKey);
		
		// The item id is recorded before the platform check, so it is set even when no native
		// purchase starts.
		szBuyItemID = itemID;
		if(Application.platform == RuntimePlatform.Android
			&& NativeManager.ppFacade != null)
			NativeManager.ppFacade.Call("paymentGoogle", itemID, publicKey);
	}
	
	
	/// <summary>
	/// 카카오톡에 결제정보를 전송
	/// </summary>
	/// <param name='szPlatform'>
	/// Platform.
	/// </param>
	/// <param name='szPrice'>
	/// Price.
	/// </param>
	/// <param name='szCurrency'>
	/// Currency.
	/// </param>
	public static void sendPaymentInfo(string szPlatform, string szPrice, string szCurrency)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("결제정보 카톡전송 => 플랫폼: " + szPlatform + ", 가격: " + szPrice + ", 화폐: " + szCurrency);
		
		// Called from ReqStoreInfo after the server confirms a purchase, except in Local dev mode.
		if(Application.platform == RuntimePlatform.Android
			&& NativeManager.ppFacade != null)
			NativeManager.ppFacade.Call("sendPaymentInfo", szPlatform, szPrice, szCurrency);
	}
	
	/// <summary>
	/// 푸시 토큰값 리턴
	/// </summary>
	public static string GetPushDeviceToken()
	{
		// Null and empty tokens both come back as string.Empty, so callers never receive null.
		if (!string.IsNullOrEmpty(szPushToken))
			return szPushToken;
		else
			return string.Empty;
	}

	/// <summary>
	/// 로그인 초기화면에서 로그인시
	/// </summary>
	void OnLoginKakao()
	{
		// Marks a non-guest login and asks the native side for agreement login rather than calling
		// Login directly.
		GlobalValue.bGuest = false;
		AgreeLogin();
	}
	
	/// <summary>
	/// 로그인 초기화면에서 게스트 로그인시
	/// </summary>
	void OnLoginKakaoGuest()
	{
		// Guest login skips the native side entirely: it sets the flag, hides the buttons and
		// starts loading with an empty user id.
		GlobalValue.bGuest = true;
		ShowButtons(false);
		
		if (netInfo)
		{
			netInfo.StartLoading(string.Empty);
		}
	}
	
	/// <summary>
	/// 기존유저
	/// </summary>
	/// <param name='message'>
	/// Message.
	/// </param>
	public void didOldUser(string message)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 Guest 기존계정 확인 : " + message);
		
		// Clears the installed-friends string before loading, so no list from an earlier session
		// carries into the existing account.
		UserInfoManager.GetInstance.szAppFriendsList = string.Empty;
		
		netInfo.StartLoading(string.Empty);
	}
	
	/// <summary>
	/// 게스트 로그인 성공하면
	/// </summary>
	/// <param name='message'>
	/// Message.
	/// </param>
	public void didGuestLogin(string message)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 Guest 로그인 성공 : " + message);
		
		// Only shows the network status; unlike didLogin, it neither changes bGuest nor requests
		// the local user.
		NetworkStatus.GetInstance.Showing();
	}
	
	/// <summary>
	/// 게스트 로그인 실패하면
	/// </summary>
	/// <param name='message'>
	/// Message.
	/// </param>
	public void didGuestLoginFailed(string message)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 Guest 로그인 실패 : " + message);
		
		// Re-shows the login buttons so the player can choose again.
		ShowButtons(true);
	}
	
	/// <summary>
	/// 동의하기 필요하면
	/// </summary>
	/// <param name='message'>
	/// Message.
	/// </param>
	public void didAgreeLogin(string message)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 동의하기 필요 : " + message);
		
		// Shows the buttons so that OnLoginKakao can trigger AgreeLogin.
		ShowButtons(true);
	}
	
	/// <summary>
	/// 로그인 성공하면
	/// </summary>
	/// <param name='message'>
	/// Message.
	/// </param>
	public void didLogin(string message)
	{
		// Resets bGuest here too, because a success can arrive through the agreement path without
		// StartKakao having run.
		GlobalValue.bGuest = false;
		
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 로그인 성공 : " + message);
		
		ShowButtons(false);
		NetworkStatus.GetInstance.Showing();
		// Continues the chain: localUser leads to didLocalUser, then friends, then didFriends,
		// which finally starts netInfo loading.
		localUser();
	}
	
	/// <summary>
	/// 로그인 실패하면
	/// </summary>
	/// <param name='message'>
	/// Message.
	/// </param>
	public void didLoginFailed(string message)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 로그인 실패 : " + message);
		
		ShowButtons(true);
	}
	
	/// <summary>
	/// 내정보 가져오면
	/// </summary>
	/// <param name='message'>
	/// Message.
	/// </param>
	public void didLocalUser(string message)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 내정보 성공 : " + message);
		
		// Each field is optional, and a missing one leaves the previous value in kakaoLocalUser
		// untouched.
		JSONObject jsonChild = new JSONObject(message);
		if (jsonChild)
		{
			JSONObject json = jsonChild.GetField("user_id");
			if (json)
			{
				UserInfoManager.GetInstance.kakaoLocalUser.szUserID = json.str;
				// The numeric id is derived from the string id just stored, so both always
				// describe the same user.
				UserInfoManager.GetInstance.kakaoLocalUser.nUserID = GlobalUtil.To<long>(UserInfoManager.GetInstance.kakaoLocalUser.szUserID);
			}
			
			json = jsonChild.GetField("nickname");
			if (json)
			{
			    UserInfoManager.GetInstance.kakaoLocalUser.szNickname = GlobalUtil.JsonReplace(json.str);
			}
			
			json = jsonChild.GetField("profile_image_url");
			if (json)
			{
				UserInfoManager.GetInstance.kakaoLocalUser.szThumbnail = json.str;
				// Unescapes JSON slashes, so a value such as a\/b becomes a/b.
				UserInfoManager.GetInstance.kakaoLocalUser.szThumbnail = UserInfoManager.GetInstance.kakaoLocalUser.szThumbnail.Replace("\\/", "/");
			}
			
			json = jsonChild.GetField("hashed_talk_user_id");
			if(json)
			{
				UserInfoManager.GetInstance.kakaoLocalUser.szHashedTalkUserID = json.str;
			}
			
			json = jsonChild.GetField("message_blocked");
			if(json)
			{
				UserInfoManager.GetInstance.kakaoLocalUser.bBlocked = json.b;
			}
			
			// Releases the parsed tree once every field has been copied out.
			jsonChild.Clear();
			jsonChild = null;
			
			if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
				Debug.Log("나의 카카오정보 => user_id: " + UserInfoManager.GetInstance.kakaoLocalUser.szUserID
					+ ", nickname: " + UserInfoManager.GetInstance.kakaoLocalUser.szNickname
					+ ", profile_image_url: " + UserInfoManager.GetInstance.kakaoLocalUser.szThumbnail
					+ ", hashed_talk_user_id: " + UserInfoManager.GetInstance.kakaoLocalUser.szHashedTalkUserID
					+ ", message_blocked: " + UserInfoManager.GetInstance.kakaoLocalUser.bBlocked);
		}
		
		// Runs outside the parse check, so the friends request is sent even when message is not
		// valid JSON.
		friends();
	}
	
	/// <summary>
	/// 내정보 가져오기 실패하면
	/// </summary>
	/// <param name='message'>
	/// Message.
	/// </param>
	public void didLocalUserFailed(string message)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 내정보 실패 : " + message);
	}
	
	/// <summary>
	/// 친구정보 가져오면
	/// </summary>
	/// <param name='message'>
	/// Message.
	/// </param>
	public void didFriends(string message)
	{
		Debug.Log("카카오톡 친구정보 성공 : " + message);
		
		// Both lists are emptied first, so a reply that fails to parse leaves them empty rather
		// than holding stale friends.
		UserInfoManager.GetInstance.listKakaoFriend.Clear();
		UserInfoManager.GetInstance.listAppKakaoFriend.Clear();
		JSONObject jsonChild = new JSONObject(message);
		
		int nStatus = 0;
		int nFriendCount = 0;
		string szFriends = string.Empty;
		
		if (jsonChild)
		{
			JSONObject json = jsonChild.GetField("status");
			if (json)
			{
				nStatus = (int)json.n;
			}
			
			json = jsonChild.GetField("friends_count");
			if (json)
			{
				nFriendCount = (int)json.n;
			}
			
			json = jsonChild.GetField("app_friends_info");
			if (json)
			{
				// Each element with no fields is skipped; every other element becomes one
				// KakaoFreindInfo, even if some of its fields are missing.
				foreach(JSONObject j in json.list)
				{
					if(j.list.Count == 0) continue;
					
					KakaoFreindInfo info = new KakaoFreindInfo();
					
					JSONObject temp = j.GetField("user_id");
					if (temp)
					{
						info.szUserID = temp.str;
						info.nUserID = GlobalUtil.To<long>(info.szUserID);
					}
					
					temp = j.GetField("nickname");
					if (temp)
					{
					    info.szNickname = GlobalUtil.JsonReplace(temp.str);
					}
					
					temp = j.GetField("profile_image_url");
					if (temp)
					{
						info.szThumbnail = temp.str;
						info.szThumbnail = info.szThumbnail.Replace("\\/", "/");
					}
					
					temp = j.GetField("friend_nickname");
					if (temp)
					{
					    info.szFriendNickname = GlobalUtil.JsonReplace(temp.str);
					}
					
					temp = j.GetField("message_blocked");
					if (temp)
					{
						info.bBlocked = temp.b;
					}
					
					temp = j.GetField("hashed_talk_user_id");
					if (temp)
					{
						info.szHashedTalkUserID = temp.str;
					}
					
					if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
						Debug.Log("앱친구 => user_id: " + info.szUserID + ", nickname: " + info.szNickname + ", profile_image_url: " + info.szThumbnail + ", friend_nickname: " + info.szFriendNickname + ", message_blocked: " + info.bBlocked + ", hashed_talk_user_id: " + info.szHashedTalkUserID);
					
					// Friends from app_friends_info go into listAppKakaoFriend, and friends_info
					// entries go into listKakaoFriend further down.
					UserInfoManager.GetInstance.listAppKakaoFriend.Add(info);
				}
			}
			
			Debug.Log("설치된 친구들");
			// Rebuilt from scratch as ids, each followed by a pipe. For ids 11 and 22 the result
			// is "11|22|", trailing pipe included.
			UserInfoManager.GetInstance.szAppFriendsList = string.Empty;
			foreach(KakaoFreindInfo info in UserInfoManager.GetInstance.listAppKakaoFriend)
				UserInfoManager.GetInstance.szAppFriendsList += info.szUserID + "|";
			
			json = jsonChild.GetField("friends_info");
			if (json)
			{
				foreach(JSONObject j in json.list)
				{
					if(j.list.Count == 0) continue;
					
					KakaoFreindInfo info = new KakaoFreindInfo();
					
					JSONObject temp = j.GetField("user_id");
					if (temp)
					{
						info.szUserID = temp.str;
						info.nUserID = GlobalUtil.To<long>(info.szUserID);
					}
					
					temp = j.GetField("nickname");
					if (temp)
					{
					    info.szNickname = GlobalUtil.JsonReplace(temp.str);
					}
					
					temp = j.GetField("profile_image_url");
					if (temp)
					{
						info.szThumbnail = temp.str;
						info.szThumbnail = info.szThumbnail.Replace("\\/", "/");
					}
					
					temp = j.GetField("friend_nickname");
					if (temp)
					{
					    info.szFriendNickname = GlobalUtil.JsonReplace(temp.str);
					}
					
					temp = j.GetField("message_blocked");
					if (temp)
					{
						info.bBlocked = temp.b;
					}
					
					temp = j.GetField("hashed_talk_user_id");
					if (temp)
					{
						info.szHashedTalkUserID = temp.str;
					}
					
					// supported_device is read only for friends_info entries; app friends keep the
					// default value.
					temp = j.GetField("supported_device");
					if(temp)
					{
						info.bSupportedDeivce = temp.b;
					}
					
					if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
						Debug.Log("초대친구 => user_id: " + info.szUserID + ", nickname: " + info.szNickname + ", profile_image_url: " + info.szThumbnail + ", friend_nickname: " + info.szFriendNickname + ", message_blocked: " + info.bBlocked + ", hashed_talk_user_id: " + info.szHashedTalkUserID + ", supported_device: " + info.bSupportedDeivce);
					
					UserInfoManager.GetInstance.listKakaoFriend.Add(info);
				}
			}
			
			jsonChild.Clear();
			jsonChild = null;
			
			UserInfoManager.GetInstance.szFriendsList = string.Empty;
			// Same pipe format as szAppFriendsList, built from listKakaoFriend.
			foreach(KakaoFreindInfo info in UserInfoManager.GetInstance.listKakaoFriend)
				UserInfoManager.GetInstance.szFriendsList += info.szUserID + "|";

			if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
				Debug.Log("초대가능한 친구리스트 : " + UserInfoManager.GetInstance.szFriendsList);
			
			Debug.Log("설치 안된 친구들");
		}
		
		// Runs even when parsing failed, so loading starts with whatever user id didLocalUser last
		// stored.
		if (goKakao)
			goKakao.SetActive(false);
		
		if (netInfo != null)
		{
			netInfo.StartLoading(UserInfoManager.GetInstance.kakaoLocalUser.szUserID);
		}
	}
	
	/// <summary>
	/// 친구정보 가져오기 실해ㅐ하면
	/// </summary>
	/// <param name='message'>
	/// Message.
	/// </param>
	public void didFriendsFailed(string message)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 친구정보 실패 : " + message);
		
		// Removes the box whose id is in nMsgBoxID, which may belong to an earlier request, since
		// the friends request opens none.
		MessageBoxManager.GetInstance.RemoveMessageBox(nMsgBoxID);
	}
	
	/// <summary>
	/// 로그아웃 성공인데
	/// </summary>
	/// <param name='message'>
	/// Message.
	/// </param>
	public void didLogout(string message)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 로그아웃 성공 : " + message);
		
		// Friend lists are cleared for guests and non-guests alike; only non-guests go on to the
		// nUnregister choice.
		UserInfoManager.GetInstance.listKakaoFriend.Clear();
		UserInfoManager.GetInstance.listAppKakaoFriend.Clear();
		
		if (!GlobalValue.bGuest)
		{
			// nUnregister selects the follow-up: 0 shows a logout box, 1 continues to Unregister,
			// 2 quits. Any other value does nothing more.
			if(GlobalValue.nUnregister == 0)
				MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, GlobalText.GetInstance.GetLocalMessage(6), "msgLogout", gameObject, "CompleteLogout");
			else if(GlobalValue.nUnregister == 1)
				NativeManager.Unregister();
			else if(GlobalValue.nUnregister == 2)
				Application.Quit();
		}
	}
	
	//로그아웃 확인
	void CompleteLogout(bool bOK)
	{
		// Runs whatever the box answer is, clearing the installed-friends string and flagging
		// bShowKakao before reloading scene 0.
		UserInfoManager.GetInstance.szAppFriendsList = string.Empty;
		bShowKakao = true;

		Application.LoadLevel(0);
	}
	
	/// <summary>
	/// 로그아웃 실패하면
	/// </summary>
	public void didLogoutFailed(string message)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 로그아웃 실패 : " + message);
		
		MessageBoxManager.GetInstance.RemoveMessageBox(nMsgBoxID);
	}
	
	/// <summary>
	/// 계정연동해제 성공이면
	/// </summary>
	public void didUnregister(string message)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 계정연동 해제 성공 : " + message);
		
		// Passes the wait box opened by Unregister, so ReqWithdrawal removes it once the server
		// replies.
		StartCoroutine( ReqWithdrawal(nMsgBoxID) );
	}
	
	/// <summary>
	/// 계정연동해제 실패면
	/// </summary>
	public void didUnregisterFailed(string message)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 계정연동 해제 실패 : " + message);
		
		MessageBoxManager.GetInstance.RemoveMessageBox(nMsgBoxID);
	}
	
	/// <summary>
	/// 초대성공이면
	/// </summary>
	public void didInviteSendMessage(string message)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 메시지 전송 성공 : " + message + " : " + nMessageType);
		
		// Modes 1 and 3 go through CompleteInvite, and mode 2 hands the wait box id to the stored
		// inviteItem. Any other mode leaves the box open.
		if (GlobalValue.nIsInviteOrSendMessage == 1 || GlobalValue.nIsInviteOrSendMessage == 3)
			CompleteInvite();
		else if (GlobalValue.nIsInviteOrSendMessage == 2)
			GlobalValue.inviteItem.RecieveAndSend((nMsgBoxID));
	}
	
	/// <summary>
	/// 초대 실패이면
	/// </summary>
	public void didInviteSendMessageFailed(string message)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 메시지 전송 실패 : " + message);
		
		// The wait box is closed before any error message, so the two boxes never stack.
		MessageBoxManager.GetInstance.RemoveMessageBox(nMsgBoxID);
		
		// Each listed code shows its own OK box. Any other code shows nothing beyond closing the
		// wait box.
		if (message.Equals("-31"))
			MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, "초대한지 30일이 지나지 않은 친구입니다");
		else if (message.Equals("-32"))
			MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, "일일 초대 횟수를 초과하였습니다");
		else if (message.Equals("-17"))
			MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, "친구가 초대메세지를 거부 한 상태입니다.");
		else if (message.Equals("-16"))
		{
			MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, "친구가 메세지를 거부 한 상태입니다.");
			// For code -16 in mode 2, the invite item is refreshed before the reference is cleared
			// below.
			if (GlobalValue.nIsInviteOrSendMessage == 2)
				GlobalValue.inviteItem.RefreshInviteInfo(false);
		}
		// Cleared on every failure, so a later success callback in mode 2 needs SetInviteItem to
		// have been called again.
		GlobalValue.inviteItem = null;
	}
	
	/// <summary>
	/// 푸시 on/off 성공이면
	/// </summary>
	public void didTogglePushAlert(string message)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 push on/off 성공 : " + message);
	}
	
	/// <summary>
	/// 푸시 on/off 실패면
	/// </summary>
	public void didTogglePushAlertFailed(string message)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 push on/off 실패 : " + message);
	}
	
	/// <summary>
	/// 푸시보내기 성공이면
	/// </summary>
	public void didSendPush(string message)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 푸시 보내기 성공 : " + message);
	}
	
	/// <summary>
	/// 푸시보내기 실패면
	/// </summary>
	public void didSendPushFailed(string message)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 푸시 보내기 실패 : " + message);
	}
	
	/// <summary>
	/// 푸시정보 성공
	/// </summary>
	public void didPushInfo(string message)
	{
		// The whole message is stored as the token, with no parsing.
		szPushToken = message;
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 푸시 정보 성공 : " + message);
	}
	
	/// <summary>
	/// 푸시 정보 실패
	/// </summary>
	public void didPushInfoFailed(string message)
	{
		szPushToken = string.Empty;
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("카카오톡 푸시 정보 실패 : " + message);
	}
	
	/// <summary>
	/// 결제 성공
	/// </summary>
	/// <param name='message'>
	/// Message.
	/// </param>
	public void didPaymentSuccess(string message)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("결제 성공 : " + message);
		
		// Reads orderId, productId and purchaseTime. A missing field leaves its default of empty
		// or zero, and an unparsable message starts nothing, so szBuyItemID keeps its value.
		JSONObject json = new JSONObject(message);
		if (json)
		{
			string szOrderID = string.Empty;
			string szProductID = string.Empty;
			long nTime = 0;
			
			JSONObject child = json.GetField("orderId");
			if (child)
			{
				szOrderID = child.str;
			}
			
			child = json.GetField("productId");
			if (child)
			{
				szProductID = child.str;
			}
			
			child = json.GetField("purchaseTime");
			if (child)
			{
				nTime = (long)child.n;
			}
			
			DateTime baseDate = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			// purchaseTime is milliseconds since the Unix epoch in UTC, converted to local time.
			// For example, 86400000 lands one day after the epoch.
			DateTime finalDate = baseDate.AddMilliseconds(nTime).ToLocalTime();
			if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			{
				Debug.Log("주문ID : " + szOrderID);
				Debug.Log("상품ID : " + szProductID);
				Debug.Log("결제시간 : " + finalDate);
			}
			
			// The product is always sent as the Ruby store type, with szBuyItemID from
			// paymentGoogle as the pay index.
			StartCoroutine( ReqStoreInfo((int)PopStyle.Ruby, szBuyItemID, szProductID, szOrderID, finalDate) );
			
			json.Clear();
			json = null;
		}
	}
	
	/// <summary>
	/// 결제 실패
	/// </summary>
	/// <param name='message'>
	/// Message.
	/// </param>
	public void didPaymentFailed(string message)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("결제 실패 : " + message);
		
		// Clearing the id here means a late success reply would send an empty PayIndex.
		szBuyItemID = string.Empty;
		
		// The window is found by name, so payment failure reaches it only while an object called
		// PopWindow exists.
		if (GameObject.Find("PopWindow"))
		{
			PopWindow popWin = GameObject.Find("PopWindow").GetComponent<PopWindow>();
			if (popWin)
				popWin.CompletePayment(false);
		}
	}
	
	public void didGoogleInAppUseItem(string message)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("구글 결제 아이템 소비하기 성공 : " + message);
	}
	
	/// <summary>
	/// 결제정보 성공
	/// </summary>
	public void didKakaoPaymentInfo(string message)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("결제정보 카톡전송 성공 : " + message);
		
		// The pending id is released once the payment info has been reported, on success and on
		// failure alike.
		szBuyItemID = string.Empty;
	}
	
	/// <summary>
	/// 결제정보 실패
	/// </summary>
	public void didKakaoPaymentInfoFailed(string message)
	{
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("결제정보 카톡전송 실패 : " + message);
		
		szBuyItemID = string.Empty;
	}

	/// <summary>
	/// Posts the purchase to the server. On a matching result code it applies the server's
	/// balances, reports the price to the native side, tells PopWindow, and refreshes the security
	/// key with 0.
	/// </summary>
	IEnumerator ReqStoreInfo(int nDType, string nPayIndex, string szProductID, string szTransactionID, DateTime dtTime)
	{
		bool bComplete = false;
		
		WWWForm wForm = new WWWForm();
		// Every field except AuthToken and Aidx passes through WWWUtil.GetEncrypy.
		wForm.AddField("Uid", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szUid));
		wForm.AddField("AuthToken", UserInfoManager.GetInstance.szServerToken);
		wForm.AddField("DType", WWWUtil.GetEncrypy(nDType.ToString()));
		wForm.AddField("PayIndex", WWWUtil.GetEncrypy(nPayIndex.ToString()));
		wForm.AddField("ProductID", WWWUtil.GetEncrypy(szProductID));
		wForm.AddField("TransactionID", WWWUtil.GetEncrypy(szTransactionID));
		// Formatted in 24-hour time from the local-time value built in didPaymentSuccess.
		wForm.AddField("TransactionDate", WWWUtil.GetEncrypy(dtTime.ToString("yyyy-MM-dd HH:mm:ss")));
		// Current UTC ticks, so each request carries a different value.
		wForm.AddField("TrxAuth", WWWUtil.GetEncrypy(DateTime.UtcNow.Ticks.ToString()));
		wForm.AddField("Aidx", UserInfoManager.GetInstance.Seckeys[0]);
		
		string szGet = GlobalValue.szWebURL + "storeInfo/buyStorePayXml";
		WWW www = new WWW(szGet, wForm);
		// Suspends the coroutine until the request finishes or fails.
		yield return www;
		
		if (www.error == null)
		{
			PayInfoCollection info = WWWUtil.ReqConvertXML<PayInfoCollection>(www.bytes);
			
			// Code 9999 stops every coroutine on this component, including any invite or post in
			// progress, and shows the login error box before leaving.
			if (info.ResultCode[0].code.Equals("9999"))
			{
				StopAllCoroutines();
				www.Dispose();
				www = null;
				
				MessageBoxManager.GetInstance.AddMessageBox(MBStyle.LogInError);
				
				yield break;
			}
			
			if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
				Debug.Log("ReqStoreInfo : " + info.ResultCode[0].code);
			
			if (info.ResultCode[0].code.Equals(GlobalValue.ResultCode))
			{
				// Gold and Ruby are overwritten with the server's totals rather than increased
				// locally.
				UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Gold = info.PayInfo[0].Gold;
				UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Ruby = info.PayInfo[0].Ruby;
				UserInfoManager.GetInstance.RefreshArrowCount();
				bComplete = true;
			}
		}
		else if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.LogError("ReqStoreInfo : " + www.error);
		
		www.Dispose();
		www = null;
		
		if (bComplete)
		{
			// Falls back to 0.90 when the store item for this pay index is not found.
			float fPrice = 0.90f;
			StoreItem si = UserInfoManager.GetInstance.GetStoreItem(PopStyle.Ruby, nPayIndex);
			if (si != null)
			{
				fPrice = si.Price;
			}
			
			// Skipped in Local dev mode. Elsewhere the price goes out through float.ToString with
			// currency KRW.
			if(GlobalValue.DevMode != (int)GlobalValue.DevModeItem.Local)
				sendPaymentInfo("google", fPrice.ToString(), "KRW");
			
			if (GameObject.Find("PopWindow"))
			{
				PopWindow popWin = GameObject.Find("PopWindow").GetComponent<PopWindow>();
				if (popWin)
					popWin.CompletePayment(true);
			}
			
			GameSecurity.GetInstance.RefreshSecKey(0);
		}
		// Yields once more, so the coroutine ends one frame after the work is done.
		yield return true;
	}
	
	/// <summary>
	/// Registers the invitation with the server and, on success, applies the returned intimacy
	/// values and grants the local rewards.
	/// </summary>
	IEnumerator ReqInviteFriend(int nMsg)
	{
		bool bComplete = false;
		
		WWWForm wForm = new WWWForm();
		wForm.AddField("Uid", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szUid));
		wForm.AddField("Fuid", WWWUtil.GetEncrypy(szInviteID));
		wForm.AddField("AuthToken", UserInfoManager.GetInstance.szServerToken);
		
		string szFriendList = string.Empty;
		// FriendArray lists friends from listKakaoFriend, filled from friends_info, in the same
		// id-and-pipe format as szFriendsList.
		foreach(KakaoFreindInfo info in UserInfoManager.GetInstance.listKakaoFriend)
			szFriendList += info.szUserID + "|";
		wForm.AddField("FriendArray", WWWUtil.GetEncrypy(szFriendList));
		wForm.AddField("TrxAuth", WWWUtil.GetEncrypy(DateTime.UtcNow.Ticks.ToString()));
		wForm.AddField("Aidx", UserInfoManager.GetInstance.Seckeys[0]);
		
		string szGet = GlobalValue.szWebURL + "inviteInfo/sendInviteXml";
		WWW www = new WWW(szGet, wForm);
		yield return www;
		
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log(www.text);
		
		if (www.error == null && !string.IsNullOrEmpty(www.text))
		{
			// The parsed reply replaces UserInfoManager's inviteInfoCollection even when the
			// result code turns out to be an error.
			UserInfoManager.GetInstance.inviteInfoCollection = WWWUtil.ReqConvertXML<InviteInfoCollection>(www.bytes);
			
			if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
				Debug.Log(UserInfoManager.GetInstance.inviteInfoCollection.ResultCode[0].code);
			
			// The 9999 and 8000 branches both leave without removing the wait box. 8000 also shows
			// the server's message, with CompleteError on MessageBoxManager as the callback.
			if (UserInfoManager.GetInstance.inviteInfoCollection.ResultCode[0].code.Equals("9999"))
			{
				StopAllCoroutines();
				www.Dispose();
				www = null;
				
				yield break;
			}
			else if (UserInfoManager.GetInstance.inviteInfoCollection.ResultCode[0].code.Equals("8000"))
			{
				StopAllCoroutines();
				www.Dispose();
				www = null;
				
				MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Error, string.Empty, UserInfoManager.GetInstance.inviteInfoCollection.ResultCode[0].msg, string.Empty, MessageBoxManager.GetInstance.gameObject, "CompleteError");
				
				yield break;
			}
			else if (UserInfoManager.GetInstance.inviteInfoCollection.ResultCode[0].code.Equals(GlobalValue.ResultCode))
			{
				bComplete = true;
				if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
					Debug.Log("초대아이디 : " + szInviteID + " - " + www.text);
			}
			else if(UserInfoManager.GetInstance.inviteInfoCollection.ResultCode[0].code.Equals("0001"))
			{
				MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, UserInfoManager.GetInstance.inviteInfoCollection.ResultCode[0].msg);
			}
		}
		
		www.Dispose();
		www = null;
		
		// Reached for success, code 0001, other codes and network errors alike, so the wait box
		// closes on all of them.
		MessageBoxManager.GetInstance.RemoveMessageBox(nMsg);
		
		if (bComplete)
		{
			if(UserInfoManager.GetInstance.inviteInfoCollection != null)
			{
				if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
					Debug.Log("요청완료");
				
				MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, "요청이 완료되었습니다.");
				GameSecurity.GetInstance.bInviteReward = true;
				// Intimacy and invite count come from the server, while PlayCount and the 100 gold
				// are added locally on top.
				UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].IntimateRate = UserInfoManager.GetInstance.inviteInfoCollection.IntimateRateInfo[0].IntimateRate;
				UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].TotalInviteCount = UserInfoManager.GetInstance.inviteInfoCollection.IntimateRateInfo[0].InviteCount;
				UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PlayCount++;
				UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Gold += 100;
				// GridListWindow is updated only when an object with that name and component
				// exists.
				if(GameObject.Find("GridListWindow") && GameObject.Find("GridListWindow").GetComponent<GridListWindow>())
					GameObject.Find("GridListWindow").GetComponent<GridListWindow>().SetInviteCount();
				GlobalValue.bChangeIntimateRate = true;
			}
			
			// CompleteInvite starts this coroutine only for type 1, but the check reads
			// nMessageType again in case another send has changed it meanwhile.
			if (nMessageType == 1)
				CheckIntimateRate(UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].IntimateRate);
		}
			
		yield return true;
	}

	IEnumerator ReqKakaoPost(int nMsg)
	{
		bool bComplete = false;
		
		WWWForm wForm = new WWWForm();
		wForm.AddField("Uid", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szUid));
		wForm.AddField("Fuid", WWWUtil.GetEncrypy(szInviteID));
		wForm.AddField("AuthToken", UserInfoManager.GetInstance.szServerToken);
		wForm.AddField("TrxAuth", WWWUtil.GetEncrypy(DateTime.UtcNow.Ticks.ToString()));
		wForm.AddField("Aidx", UserInfoManager.GetInstance.Seckeys[0]);
		
		string szGet = GlobalValue.szWebURL + "userInfo/setBoastXml";
		WWW www = new WWW(szGet, wForm);
		yield return www;
		
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("KakaoPos : " + www.text);
		
		if (www.error == null && !string.IsNullOrEmpty(www.text))
		{
			BoastCollection boastCollection = new BoastCollection();
			// The freshly created collection is replaced at once by the parsed reply.
			boastCollection = WWWUtil.ReqConvertXML<BoastCollection>(www.bytes);
			
			if (boastCollection.ResultCode[0].code.Equals("9999"))
			{
				StopAllCoroutines();
				www.Dispose();
				www = null;
				
				yield break;
			}
			
			// On success only IntimateRate is taken from the reply, and the change flag is raised
			// for other screens.
			if (boastCollection.ResultCode[0].code.Equals(GlobalValue.ResultCode))
			{
				bComplete = true;
				UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].IntimateRate = boastCollection.IntimateRateInfo[0].IntimateRate;
				GlobalValue.bChangeIntimateRate = true;
			}
		}
		
		www.Dispose();
		www = null;
		
		MessageBoxManager.GetInstance.RemoveMessageBox(nMsg);
		
		// CheckIntimateRate then removes nMsgBoxID and refreshes the security key with the new
		// rate.
		if (bComplete)
			CheckIntimateRate(UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].IntimateRate);
		
		yield return true;
	}
	
	/// <summary>
	/// Asks the server to withdraw the account. On success it shows local message 24, with
	/// CompleteExit as the callback that quits.
	/// </summary>
	IEnumerator ReqWithdrawal(int nMsg)
	{
		bool bComplete = false;
		
		WWWForm wForm = new WWWForm();
		wForm.AddField("Uid", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szUid));
		wForm.AddField("AuthToken", UserInfoManager.GetInstance.szServerToken);
		
		string szGet = GlobalValue.szWebURL + "userInfo/setWithdrawalXml";
		// Form fields may be added after the URL is built; the form is read only when the WWW is
		// created.
		wForm.AddField("Aidx", UserInfoManager.GetInstance.Seckeys[0]);
		
		WWW www = new WWW(szGet, wForm);
		yield return www;
		
		if (www.error == null && !string.IsNullOrEmpty(www.text))
		{
			WithdrawalCollection result = WWWUtil.ReqConvertXML<WithdrawalCollection>(www.bytes);
			
			// Code 9999 leaves without removing the wait box, so it stays open.
			if (result.ResultCode[0].code.Equals("9999"))
			{
				StopAllCoroutines();
				www.Dispose();
				www = null;
				
				yield break;
			}
			
			if (result.ResultCode[0].code.Equals(GlobalValue.ResultCode))
			{
				bComplete = true;
			}
		}
		
		www.Dispose();
		www = null;
		
		MessageBoxManager.GetInstance.RemoveMessageBox(nMsg);
		
		if (bComplete)
		{
			MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, GlobalText.GetInstance.GetLocalMessage(24), string.Empty, gameObject, "CompleteExit");
		}

		yield return true;
	}
	
	void CompleteExit()
	{
		// Quits without reloading anything; the withdrawal has already been confirmed by the
		// server.
		Application.Quit();
	}
	
	// 친밀도 체크
	public void CheckIntimateRate(int nRate)
	{
		// Removes the box in nMsgBoxID, not a box passed in, then refreshes the security key with
		// the given rate.
		MessageBoxManager.GetInstance.RemoveMessageBox(nMsgBoxID);
		
		GameSecurity.GetInstance.RefreshSecKey(nRate);
	}
	
	/// <summary>
	/// Asks the server for the intimacy reward and shows it in a reward box. If the request or
	/// result code fails, it shows local message 4 followed by the user's Uid.
	/// </summary>
	IEnumerator ReqIntimateReward(int nMsg)
	{
		bool bComplete = false;
		
		WWWForm wForm = new WWWForm();
		wForm.AddField("Uid", UserInfoManager.GetInstance.szUid);
		wForm.AddField("AuthToken", UserInfoManager.GetInstance.szServerToken);
		
		string szGet = GlobalValue.szWebURL + "userInfo/checkIntimateRateXml";
		WWW www = new WWW(szGet, wForm);
		yield return www;
		
		IntimateRewardCollection irc = new IntimateRewardCollection();
		
		if (www.error == null)
		{
			irc = WWWUtil.ReqConvertXML<IntimateRewardCollection>(www.bytes);
			
			if (irc.ResultCode[0].code.Equals(GlobalValue.ResultCode))
			{
				bComplete = true;
			}
		}
		
		www.Dispose();
		www = null;
		
		MessageBoxManager.GetInstance.RemoveMessageBox(nMsg);
		
		if (bComplete)
		{
			IntimateReward intimate = irc.IntimateReward[0];
			RewardData data = new RewardData();
			
			// Types 1 and 2 use fixed sprites, 3 and 5 look up a store item, and any other type
			// leaves the thumbnail and content empty.
			if (intimate.RewardType == 1)
				data.szRewardThumb = GlobalText.GetInstance.GetSpriteName(13); // 초대장
			else if (intimate.RewardType == 2)
				data.szRewardThumb = GlobalText.GetInstance.GetSpriteName(14); // 친밀도
			else if (intimate.RewardType == 3) // 아이템
			{
				// If the store lookup misses, the reward box is still shown, with an empty
				// thumbnail and content.
				StoreItem si = UserInfoManager.GetInstance.GetStoreItem(PopStyle.GameItem, intimate.RewardItem);
				if (si != null)
				{
					data.szRewardThumb = si.Texture1;
					data.szRewardContent = si.ConsumeName;
				}
			}
			else if (intimate.RewardType == 5) // 캐릭터
			{
				StoreItem si = UserInfoManager.GetInstance.GetStoreItem(PopStyle.Character, intimate.RewardItem);
				if (si != null)
				{
					data.szRewardThumb = si.Texture1;
					data.szRewardContent = si.ClassName;
				}
			}
			
			data.szTitle = GlobalText.GetInstance.GetLocalMessage(34);
			// With no target object or method, closing the reward box triggers no callback.
			data.goTarget = null;
			data.szMethod = string.Empty;
			data.rewardType = RewardData.RewardType.Intimate;
			
			MessageBoxManager.GetInstance.AddMessageBoxData(MBStyle.Reward, data);
		}
		else
		{
			MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, GlobalText.GetInstance.GetLocalMessage(4) + 
				UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Uid);
		}
		
		yield return true;
	}
	
	public void SetInviteItem(InviteItem item)
	{
		// Stores the item that didInviteSendMessage, CompleteInvite and the failure callback act
		// on; every one of them reads it from GlobalValue.
		GlobalValue.inviteItem = item;
	}

	void CompleteInvite()
	{
		// Type 0 closes the wait box at once and refreshes the friend ranking before checking
		// intimacy with the current rate.
		if (nMessageType == 0) // 일반
		{
			MessageBoxManager.GetInstance.RemoveMessageBox(nMsgBoxID);
			
			// 메세지 발송일 경우 랭킹리프레시
			GlobalValue.rankItem.RefreshFriendRankItem(true);
			
			CheckIntimateRate(UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].IntimateRate);
		}
		else if (nMessageType == 1) // 초대장
		{
			// The invite item completes and is dropped right away, before the server reply.
			// ReqInviteFriend removes the wait box later through the id passed here.
			StartCoroutine( ReqInviteFriend(nMsgBoxID) );
			GlobalValue.inviteItem.CompleteInvite();
			GlobalValue.inviteItem = null;
		}
		else if (nMessageType == 2) // 포스팅
		{
			// The post request keeps the wait box open until ReqKakaoPost removes it.
			StartCoroutine(ReqKakaoPost(nMsgBoxID));
		}
	}
	
	//해킹툴 체크
	public static bool CheckHackTool(bool bCheckFirst)
	{
		// Returns true as soon as either native check answers exactly "YES". Off Android both
		// checks are skipped and the result is false.
		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("해킹툴 체크하기");
		
		string szCheck = string.Empty;
		string szPkgName = string.Empty;
		
		//패키지명 해킹툴 체크
		if (Application.platform == RuntimePlatform.Android && bCheckFirst
			&& UserInfoManager.GetInstance.buildinfoCollection.PkgInfo != null && UserInfoManager.GetInstance.buildinfoCollection.PkgInfo.Length > 0 
			&& UserInfoManager.GetInstance.buildinfoCollection.PkgInfo[0] != null)
		{
			// Joins the package names with commas and no spaces, so names a, b and c become
			// "a,b,c".
			bool bCheckComma = true;
			foreach(PkgInfo pkg in UserInfoManager.GetInstance.buildinfoCollection.PkgInfo)
			{
				if (bCheckComma)
				{
					szPkgName += pkg.PkgName;
					bCheckComma = false;
				}
				else
					szPkgName += "," + pkg.PkgName;
			}
			
			// The activity is fetched and registered here if needed, so the second check below
			// finds ppFacade already set on this path.
			if (NativeManager.ppFacade != null)
			{
				szCheck = NativeManager.ppFacade.Call<string>("GetCheckHackByName", szPkgName);
			}
			else
			{
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				NativeManager.ppFacade = jc.GetStatic<AndroidJavaObject> ("currentActivity");
				
				SetNativeGameObject("NativeManager", false);
				
				szCheck = NativeManager.ppFacade.Call<string>("GetCheckHackByName", szPkgName);
			}
		}

		if(GlobalValue.IsLog || GlobalValue.DevMode == (int)GlobalValue.DevModeItem.Log)
			Debug.Log("해킹툴 여부 : " + szCheck);
		
		if (szCheck.Equals("YES"))
			return true;
		
		
		//전부 체크
		if (Application.platform == RuntimePlatform.Android)
			szCheck = NativeManager.ppFacade.Call<string>("GetCheckHackTool");
		
		if (szCheck.Equals("YES"))
			return true;
		
		
		return false;
	}
	
	//루팅여부 체크
	public static bool GetCheckRooting()
	{
		// Reports false unconditionally, with no native call.
		return false;
	}
}
