/*
 * Runs the title scene's startup. It picks the server addresses for the build mode, checks the
 * installed build against the server, loads the data tables, and then runs seventeen numbered
 * request coroutines that fill UserInfoManager with account, shop, rank, message, event and notice
 * data. Message boxes and downloads call back into this class by method name, and each
 * ProcessStepN passes its outcome to CheckResultState. CheckResultState either advances nCurStep
 * or retries, then starts the next step by name through ProcessNextStep. A watchdog countdown in
 * fCheckTime is armed around each request and polled in Update; when it expires it shows a delay
 * error before the chain starts, or stops and retries the current step. The chain waits at step 17
 * until ReadyGame has finished the intro, then walks the notices one by one before CompleteLoading
 * lets Update start the scene load.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.IO;

/// <summary>
/// Sits on the title scene object, so Unity calls Awake, then Start, then Update each frame. Every
/// request here is a WWW form post whose XML reply is parsed by WWWUtil.ReqConvertXML, and the
/// parsed results are kept on UserInfoManager rather than in this class.
/// </summary>
public class NetInfo : MonoBehaviour {

	/// <summary>
	/// Build mode chosen in the inspector. Awake copies its integer value into GlobalValue.DevMode,
	/// which then selects the server addresses, whether logging is on, and whether the lobby server
	/// is asked for addresses.
	/// </summary>
	public DevMode	DevMode;
	/// <summary>
	/// Logo texture that ReqReadyGame hides at the end of the intro; it may be left unassigned,
	/// because that case is checked.
	/// </summary>
	public UITexture textureLogo;
	public UITexture textureZENNEMEXLogo;
	/// <summary>
	/// Panel holding the title buttons; ReqReadyGame makes it visible by setting its alpha to 1.
	/// </summary>
	public UIPanel panelButtons;
	public TitleLogo titleLogo;
	/// <summary>
	/// Static and public so other code can read it; ReqServiceInfo replaces the initial value with
	/// the bundle version before posting it to the server.
	/// </summary>
	public static string ClientVersion = "18";
	private string szTempFriend="tester02|tester03|tester04|tester05|";
	/// <summary>
	/// Guest identifier. StartLoading replaces it with the first 16 characters of the device
	/// identifier when it is given no user id.
	/// </summary>
	private string szID = "tester11";
	/// <summary>
	/// Retries used so far by CheckResultState. It counts across the whole step chain and is reset
	/// only by StartProcessStep and ProcessError, so two failed attempts anywhere in steps 1 to 17
	/// use up the whole allowance.
	/// </summary>
	private int nRetryCount = 0;										// 데이타 로딩 재시도 횟수
	/// <summary>
	/// Holds 0 until the step chain starts, then the number of the ProcessStepN coroutine in
	/// progress (1 to 17). UpdateCheckTime uses 0 to tell a service-info or version timeout apart
	/// from a step timeout.
	/// </summary>
	private int nCurStep = 0;											// 접속 스텝
	/// <summary>
	/// Set by CompleteLoading; UpdateCheckNextScene clears it and starts the scene load once
	/// preloading reports Complete.
	/// </summary>
	private bool bNextScene = false;									// 다음 씬으로 넘어갈때
	/// <summary>
	/// Index into noticeinfoCollection.NoticeInfo of the next notice to handle. Once a notice box
	/// is open this is one past the shown entry, which is why NextNotice reads noticeCount - 1.
	/// </summary>
	private int noticeCount = 0;										//현재 공지사항이 어디까지 보여주었나?

	/// <summary>
	/// Target link of the notice most recently prepared; NoticeLinkURL opens it when it is not
	/// empty.
	/// </summary>
	private string noticeLinkURL = string.Empty;
	/// <summary>
	/// Seconds a request may run before UpdateCheckTime treats it as timed out.
	/// </summary>
	private float fDelayTime = 30;										// 서버와 통신 지연 딜타임
	/// <summary>
	/// Watchdog countdown, where a negative value means disarmed. Requests set it to fDelayTime
	/// before sending and back to -1 once their reply is handled.
	/// </summary>
	private float fCheckTime = -1;										// 딜레이 체크를 위한 타임
	/// <summary>
	/// Stays true until ReqReadyGame ends. While it is true, CheckResultState parks the chain at
	/// step 17 instead of starting the notice step.
	/// </summary>
	private bool bIntro = true;											// 인트로 끝날때까지 씬 넘어가지 않도록 하기 위함.
	private bool bStatusOk = false;
	private bool bNoticeComplete = false;									// 공지읽기가 모두 끝낫는지?
	private bool bNowNoticeCheckboxStatus = false;
	/// <summary>
	/// Id returned by AddMessageBox for the wait box shown while a notice image downloads;
	/// NoticeImageDownComplete removes that box.
	/// </summary>
	private int nNoticeWaitMsgNumber = -1;									// 공지이미지를 받는동안 띄우는 Wait 박스 넘버
	/// <summary>
	/// Account state set by step 1: -1 unset, 0 normal, 1 pending withdrawal, 2 blocked, 3
	/// withdrawn. CheckResultState stops the chain on 1, 2 and 3; any other value lets the step
	/// advance.
	/// </summary>
	private int nUserStatus = -1;
	/// <summary>
	/// Pipe-separated notice Idx values the user muted. It is kept parallel to szNoticeDisableDate,
	/// so the nth Idx pairs with the nth date.
	/// </summary>
	private StringBuilder szNoticeDisableIndex = new StringBuilder();							// 하지만 최근 일주일간... 에 선택된 idxg들을 기록
	private StringBuilder szNoticeDisableDate = new StringBuilder();							// 하지만 최근 일주일간... 에 선택된 idxg들중 실행된 날짜 기록

	/// <summary>
	/// Runs before Start. It resets the step state, reloads the saved settings and the muted-notice
	/// lists, and then either sets fixed server addresses and starts at once or, for the two store
	/// release modes, asks the lobby server for the addresses first.
	/// </summary>
	void Awake()
	{
		GlobalValue.DevMode = (int)DevMode;

		nCurStep = 0;
		bIntro = true;

		// Logging is switched on whenever the mode's integer value is 0.
		if (GlobalValue.DevMode == 0) {
			GlobalValue.IsLog = true;
		}

		// Clears the cached local user before StartLoading writes the new ids into it.
		UserInfoManager.GetInstance.kakaoLocalUser.Clear ();

		// 셋팅 체크
		UserInfoManager.GetInstance.ReadSettingFile ();
		// Loads the stored muted-notice lists into noticeInfo; ShowNotice reads them back when the
		// notice pass starts.
		UserInfoManager.GetInstance.ReadNoticeFile ();

		// 개발
		if (GlobalValue.DevMode == (int)DevMode.Development) {
			GlobalValue.szWebURL = "http://203.0.113.10:10101/";
			GlobalValue.szDownURL = "http://203.0.113.10:10102/";
			StartService();

		} else if(GlobalValue.DevMode == (int)DevMode.Development_SJ) {
			GlobalValue.szWebURL = "http://203.0.113.11:10101/";
			GlobalValue.szDownURL = "http://203.0.113.11:10102/";
			StartService();

		}else if(GlobalValue.DevMode == (int)DevMode.Development_KJ){
			GlobalValue.szWebURL = "http://203.0.113.12:10101/";
			GlobalValue.szDownURL = "http://203.0.113.12:10102/";
			StartService();

		}else if(GlobalValue.DevMode == (int)DevMode.Development_KY)
		{
			GlobalValue.szWebURL = "http://203.0.113.13:10101/";
			GlobalValue.szDownURL = "http://203.0.113.13:10102/";
			StartService();

			// 릴리즈
		} else if(GlobalValue.DevMode == (int)DevMode.Release_Google) {
			GlobalValue.szWebURL = string.Empty;
			GlobalValue.szDownURL = string.Empty;
			StartCoroutine( ReqServiceInfo() );
		} else if(GlobalValue.DevMode == (int)DevMode.Release_AppStore) {
			GlobalValue.szWebURL = string.Empty;
			GlobalValue.szDownURL = string.Empty;
			StartCoroutine( ReqServiceInfo() );
		}
		// QA 서버
		else if(GlobalValue.DevMode == (int)DevMode.SQA)
		{
			GlobalValue.szWebURL = "http://203.0.113.20/";
			GlobalValue.szDownURL = "http://qa-download.example/KALRES/";
			StartService();
		}
		else if(GlobalValue.DevMode == (int)DevMode.SQA_iOS)
		{
			GlobalValue.szWebURL = "http://203.0.113.21/";
			GlobalValue.szDownURL = "http://qa-download.example/KALRES/AOS_QA/";
			StartService();
		}
		else if(GlobalValue.DevMode == (int)DevMode.AWS)
		{
			GlobalValue.szWebURL = "http://game.example/";
			GlobalValue.szDownURL = "http://patch-download.example/";
			StartService();
		}
		else {
			GlobalValue.szWebURL = "http://203.0.113.10:10101/";
			GlobalValue.szDownURL = "http://203.0.113.10:10102/";
			StartService();
		}
	}

	/// <summary>
	/// Polled every frame, with the watchdog handled before the check that starts the scene load.
	/// </summary>
	void Update()
	{
		UpdateCheckTime ();
		UpdateCheckNextScene ();
	}

	/// <summary>
	/// Called from the notice box checkbox. NextNotice reads the value when the box closes and then
	/// clears it, so a tick applies only to the notice it was given for.
	/// </summary>
	public void SetNoticeCheckboxStatus(bool status)
	{
		bNowNoticeCheckboxStatus = status;
	}

	/// <summary>
	/// Starts the notice pass with NoticeInfo[0]. It reloads the stored muted lists into the
	/// builders and skips the notice if it was muted less than DisableDay days ago; otherwise it
	/// opens a text box, or downloads the image first. Every box it opens closes into NextNotice,
	/// which carries on from noticeCount.
	/// </summary>
	void ShowNotice()
	{
		szNoticeDisableIndex.Length = 0;																																									// 하지만 최근 일주일간... 에 선택된 idx들을 기록						
		szNoticeDisableDate.Length = 0;																																										// 하지만 최근 일주일간... 에 선택된 idxg들중 실행된 날짜 기록
		szNoticeDisableIndex.Append(UserInfoManager.GetInstance.noticeInfo.noticeIndex);																													// 기존 저장된 기록들을 불러옴.
		szNoticeDisableDate.Append(UserInfoManager.GetInstance.noticeInfo.disableTime);																														// 기존 저장된 기록들에대한 날짜 불러옴
		// String.Split returns at least one element, so an empty stored list gives a single empty
		// entry, and the loop below stops on that entry.
		string[] szNDI = szNoticeDisableIndex.ToString ().Split (new char[] { '|' });																														
		string[] szNDD = szNoticeDisableDate.ToString ().Split (new char[] { '|' });																														
		int comparison = 0;																																														// szNoticeDisableIndex에서 불러온 idx와 현재 공지중인 idx를 비교.
		int dateIndexCount = 0;																																													// 기록된 날짜를 확인하기 위함
		if (szNDI.Length > 0) {
			// dateIndexCount ends at the position of the matching Idx, so the same position in
			// szNDD holds that notice's mute date. Example: stored "12|15" with notice Idx 15
			// leaves dateIndexCount at 1.
			foreach (string stringIndex in szNDI) {
				if(stringIndex.Equals(string.Empty))																																							// 그전 기록된 idxg이 없다면 비교할 필요 없음. 탈출
					break;
				// Each stored entry must be a whole number, since int.Parse throws FormatException
				// on anything else.
				int arrayIndex = int.Parse(stringIndex);																																					// 기존  idx 저장된 idx를 integer값으로 분류
				if (arrayIndex == UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [0].Idx) {																								// 기존에 저장된 idx와 현재 idx와 같은지 일일이 비교							
					comparison = -1;																																												// 같은 idx가 있으면 comparison의 값을 변화시킴
					break;
				}
				dateIndexCount++;
			}
			if (comparison == -1) {																																													// 사용자가 이전에 오늘 하루 그만 보기에 체크했던 idx.
				// TimeSpan.Days counts whole days only, and dates saved by ToShortDateString parse
				// back as midnight. Example: muted at 15:00 yesterday and checked at 10:00 today
				// gives 1 day 10 hours, so Days is 1. A DisableDay of 1 then shows the notice
				// again, while 2 keeps it hidden. Both directions use the current culture's short
				// date format.
				if((System.DateTime.Now - Convert.ToDateTime(szNDD[dateIndexCount])).Days < UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [0].DisableDay)					// 날짜간격을 비교. disableDay해당하는 일수만큼 지나지않았나?
				{
					// Marks notice 0 as handled, so NextNotice goes on to examine entry 1.
					noticeCount++;																																													// 노티이미지 하나 넘어가겠다는 의미
					NextNotice();																																												// 다음 것 보여줌.
					return;																																														// 여기서 탈출. 다음 NextNotice에서 이어서 해줌
				}
			}
			// IsImage 0 means a text notice. It is shown at once, and noticeCount moves past it
			// before the box closes.
			if (UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [0].IsImage == 0) {																																	// 이미지가 첨부 되어 있지 않은 notice라면
				MessageBoxManager.GetInstance.AddMessageBox (MBStyle.Notice, UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [0].Title, UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [0].Content, gameObject, "NextNotice");	// notice를 띄우고 notice가 다 사라지면 다음엔 NextNotice 까지 실행됨.
				noticeCount++;																																													// noticeCount를 하나 높여줌.	
			} else {
				// An image notice waits for its texture. noticeCount stays on the current entry
				// because NoticeImageDownComplete still reads it and increments it there.
				nNoticeWaitMsgNumber = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty);	
				DownloadManager.GetInstance.ReqData (DownloadType.Texture, UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [0].ImgUrl, -2, gameObject, "NoticeImageDownComplete");	// 이미지노티를 받고 NoticeImageComplete 함수를수행
				noticeLinkURL = UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [0].TargetLink;																		// 사용자가 공지이미지를 터치했을때 열릴 웹페이지 주소
			}
		} 
		// 기록된 데이터가 없는 경우 실시
		else {
			if (UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [0].IsImage == 0) {																																	// 이미지가 첨부 되어 있지 않은 notice라면
				MessageBoxManager.GetInstance.AddMessageBox (MBStyle.Notice, UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [0].Title, UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [0].Content, gameObject, "NextNotice");	// 현재 공지사항 띄움
				noticeCount++;																																													// 공지사항 갯수 늘림
			} else {
				nNoticeWaitMsgNumber = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty);
				DownloadManager.GetInstance.ReqData (DownloadType.Texture, UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [0].ImgUrl, -2, gameObject, "NoticeImageDownComplete");	// 이미지노티를 받고 NoticeImageComplete 함수를수행
				noticeLinkURL = UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [0].TargetLink;																		// 사용자가 공지이미지를 터치했을때 열릴 웹페이지 주소
			}
		}
	}

	/// <summary>
	/// Counts the watchdog down by frame time and acts once when it reaches zero.
	/// </summary>
	void UpdateCheckTime()
	{
		if (fCheckTime < 0) return;

		fCheckTime-=Time.deltaTime;
		if (fCheckTime <= 0)
		{
			// Disarmed before anything else so that a single expiry is handled only once.
			fCheckTime = -1;

			// 최초 서비스 창을 못가져온 경우 에러메세지 창
			if (nCurStep == 0) {
				ProcessError (-2);
			}
			// 기타 타임 오버에 의한 재시도
			else {
				if (GlobalValue.IsLog) Debug.Log ("타임오버를 통한 재전송");

				// StopCoroutine with a string stops only coroutines started through the string
				// overload, which is why the steps and the two reward requests are started by
				// name. Stopping all three also covers a timeout inside step 2's nested reward
				// requests.
				StopCoroutine ("ProcessStep" + nCurStep);
				StopCoroutine ("ReqPastRankInfo");
				StopCoroutine ("ReqDailyAttReward");
				// Counts as one failed attempt: the same step is rerun, or after two retries it
				// becomes an error.
				CheckResultState (true);
			}
		}
	}

	/// <summary>
	/// Waits for two things: a finished step chain or offline load, which sets bNextScene, and a
	/// completed preload in DownloadManager.
	/// </summary>
	void UpdateCheckNextScene()
	{
		// 유저가 테이블을 모두 로딩한 상태에서 게임 시작 버튼까지 누른 상태 && 전체 로딩이 완료된 상태
		if (bNextScene && DownloadManager.GetInstance.preloadState == PreloadState.Complete ) {
			// Cleared before the load starts so that the scene load is requested only once.
			bNextScene = false;

			StartCoroutine (ReqLoadLevel ());
		}
	}

	/// <summary>
	/// Common entry once the server addresses are known. It checks connectivity in online mode,
	/// starts data loading and fades out the intro texture.
	/// </summary>
	void StartService()
	{
		// Clears the loading status with the same NetworkStatus.Show(0, empty) call used by
		// ProcessError and by offline Load.
		NetworkStatus.GetInstance.Show (0, string.Empty);

		// 온라인 테스트시 네트웍 사용 안됨.
		if (GlobalValue.IsGameNet) {
			// With no connection, ProcessError(-1) shows the network message, and the early return
			// leaves the intro texture in place.
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				ProcessError (-1);
				return;
			}
		}
		// Keeps the time scale at 1 so that the WaitForSeconds delays in ReqReadyGame and the
		// watchdog's frame time both advance.
		Time.timeScale = 1;
		LoadData ();

		// GameObject.Find returns null when nothing has that name, so the scene must contain a
		// TextureIntro object carrying a LogoImage.
		GameObject.Find("TextureIntro").GetComponent<LogoImage>().StartHide();
	}

	/// <summary>
	/// Public entry that starts the intro sequence. The step chain cannot run step 17 until this
	/// sequence has finished.
	/// </summary>
	public void ReadyGame()
	{
		StartCoroutine( ReqReadyGame() );
	}

	/// <summary>
	/// Asks the lobby server which web and download addresses to use for this platform and app
	/// version. It runs while nCurStep is 0, so a timeout here is shown as an error rather than
	/// retried.
	/// </summary>
	IEnumerator ReqServiceInfo()
	{
		fCheckTime = fDelayTime;
		int nState = 0;

		// Any platform other than iPhone is reported as Android.
		int nDeviceType = (int) DeviceType.Android;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			nDeviceType = (int) DeviceType.IOS;
		else if(Application.platform == RuntimePlatform.Android)
			nDeviceType = (int) DeviceType.Android;

		WWWForm wForm = new WWWForm ();
		wForm.AddField("DType", nDeviceType);
		// The shared static ClientVersion is replaced by the bundle version here, before it is
		// posted.
		ClientVersion = NativeManager.GetBundleVersion();
		wForm.AddField ("AppVersion", ClientVersion);

		string GameUrl = "http://game.example/basicInfo/getServiceUrlXml";
		// The Google release queries a different lobby host from the App Store release.
		if( GlobalValue.DevMode == (int)DevMode.Release_Google )	// 구글 리얼 스토어 버전
			GameUrl = "http://lobby.example/basicInfo/getServiceUrlXml";
		WWW	www = new WWW ( GameUrl, wForm );

		yield return www;
		string szState = string.Empty;

		if (www.error == null)
		{
			// ResultCode[0] is read without a length check, so the reply must contain at least one
			// result code.
			ServiceUrlCollection service	= WWWUtil.ReqConvertXML<ServiceUrlCollection>( www.bytes );
			// 중지
			if (service.ResultCode [0].code == "0001") {
				nState = 1;
				szState = service.ResultCode [0].msg;
			}
			// 만료
			else if (service.ResultCode [0].code == "0002") {
				nState = 2;
				szState = service.ResultCode [0].msg;
			}
			// 다음 단계로
			else if (service.ResultCode [0].code == GlobalValue.ResultCode) {
				// On success, the returned addresses replace the empty ones set in Awake, and
				// every later request is built from them.
				GlobalValue.szWebURL = service.ServiceUrl [0].szWebURL;
				GlobalValue.szDownURL = service.ServiceUrl [0].szDownURL;
				nState = 0;
			}
		}
		else {
			ProcessError (0, "ReqServiceInfo");
		}

		www.Dispose();
		www = null;
		// Disarmed before branching so that the watchdog does not fire behind the dialog or during
		// StartService.
		fCheckTime = -1;
		
		if (nState == 0) {
			StartService ();
		} 
		// 중지 또는 만료
		else if (nState == 1 || nState == 2) {
			// CompleteService quits the app when this box is confirmed.
			MessageBoxManager.GetInstance.AddMessageBox (MBStyle.OK, string.Empty, szState, gameObject, "CompleteService");
		}

		yield return true;
	}

	/// <summary>
	/// Callback for the stop, expiry and hack-tool boxes. OK quits the application; a false answer
	/// leaves the app where it is.
	/// </summary>
	void CompleteService(bool bOK)
	{
		if (bOK) {
			Application.Quit ();
		}
	}

	/// <summary>
	/// Plays the title logo, then waits three seconds in total while the loading status and buttons
	/// appear, and ends the intro. If the chain already parked at step 17 it is resumed here;
	/// otherwise CheckResultState starts step 17 directly, since bIntro is now false.
	/// </summary>
	IEnumerator ReqReadyGame()
	{
		titleLogo.TitleStart ();
		yield return new WaitForSeconds (2.0f);

		NetworkStatus.GetInstance.Showing ();

		// Setting alpha to 1 reveals the button panel at the same moment as the first loading
		// text.
		panelButtons.alpha = 1;
		NetworkStatus.GetInstance.Show (1, GlobalText.GetInstance.GetLoadingName(1));
		yield return new WaitForSeconds (1.0f);

		// A UnityEngine.Object converts to false when it is unassigned or destroyed, so a missing
		// logo is simply skipped.
		if ((bool)textureLogo) {
			textureLogo.gameObject.SetActive (false);
		}

		NetworkStatus.GetInstance.Showing ();

		bIntro = false;

		// nCurStep equals 17 here only if steps 1 to 16 finished before the intro ended.
		if (nCurStep == 17) {
			ProcessNextStep();
		}

		yield return true;
	}

	// 데이타 로딩
	void LoadData()
	{
		// Cleared first so that repeated calls do not add the names twice.
		UserInfoManager.GetInstance.listPackNames.Clear ();
		// Cydia, Substrate, Custom Rom, xxx 등등
		string[] szPackName = new string [] {	"com.cih.gamecih",
												"com.google.android.xyz", 
												"com.google.android.kkk", 
												"cn.luomao.gamekiller",
												"cn.maocai.gameki11er",
												"com.android.xxx",
												"cn.maocai.gameki",
												"cn.mc.sq",
												"org.aqua.gg",
												"com.cih.game_cih",
												"com.cih.gamecih2",
												"cc.cz.madkite.freedom",
												"com.cih.",
												"/Library/MobileSubstrate/DynamicLibraries/LocalIAPStore.dylib",
												"/Library/MobileSubstrate/DynamicLibraries/iap.dylib",
												"/Library/MobileSubstrate/DynamicLibraries/IAPFreeService.dylib"};

		foreach (string szName in szPackName) {
			UserInfoManager.GetInstance.listPackNames.Add (szName);
		}

		// Online mode checks the build version against the server, and both that path and the
		// offline path end in Load. Convert.ToInt32 throws unless the bundle version is a plain
		// integer string such as "18".
		if (GlobalValue.IsGameNet) {
			UserInfoManager.GetInstance.nCurVer = Convert.ToInt32(NativeManager.GetBundleVersion ());
			StartCoroutine( ReqCheckVersion() );
		} else {
			// Offline mode reads Resources/Tables/TableList and passes its text straight to Load,
			// with no server call.
			TextAsset data = Resources.Load("Tables/TableList", typeof(TextAsset)) as TextAsset;
			Load( data.text );
		}
	}

	/// <summary>
	/// 현재 버전체크 루틴
	/// </summary>
	IEnumerator ReqCheckVersion()
	{
		// Compares the installed build number with LastBuildVer from the server. An outdated build
		// on a device gets the update prompt and loses its cached character, helper and pet
		// bundles; otherwise the table list is preloaded and handed to Load.
		fCheckTime = fDelayTime;
		int nDeviceType = (int)DeviceType.Android;

		// 디바이스 체크
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			nDeviceType = (int)DeviceType.IOS;
		else if (Application.platform == RuntimePlatform.Android)
			nDeviceType = (int)DeviceType.Android;

		WWWForm wForm = new WWWForm ();
		wForm.AddField ("DType", nDeviceType);							// 디바이스 타입만 넘어감
		
		// 가져온 xml을 repository에 저장함.
		string szGet = GlobalValue.szWebURL + "basicInfo/checkBuildVersion";
		WWW www = new WWW (szGet, wForm); 
		yield return www;
		
		if (www.error == null) {
			// Kept on UserInfoManager so that ConfirmGotoStore can read the store links after the
			// user answers.
			UserInfoManager.GetInstance.buildinfoCollection = WWWUtil.ReqConvertXML<BuildInfoCollection> (www.bytes);

			if (UserInfoManager.GetInstance.buildinfoCollection.ResultCode [0].code.Equals (GlobalValue.ResultCode)) {
				if (GlobalValue.IsLog) Debug.Log ("현재버전 : " + UserInfoManager.GetInstance.nCurVer.ToString ());

				if (GlobalValue.IsLog) {
					if (UserInfoManager.GetInstance.buildinfoCollection.PkgInfo != null) {
						foreach (PkgInfo info in UserInfoManager.GetInstance.buildinfoCollection.PkgInfo)
							Debug.Log ("해킹툴 ::::::: " + info.PkgName.ToString ());
					}
				}

				// The version gate applies only on Android and iPhone; in the editor the table
				// list is always loaded.
				if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
				{
					// 최신버전이 아닐시
					if (UserInfoManager.GetInstance.nCurVer < UserInfoManager.GetInstance.buildinfoCollection.BuildInfo [0].LastBuildVer) {	// 최신버전이 아니므로 소스를 날림.
						MessageBoxManager.GetInstance.AddMessageBox (MBStyle.OK, string.Empty, GlobalText.GetInstance.GetLocalMessage (36), string.Empty, gameObject, "ConfirmGotoStore");	// 업데이트 하라는 메세지. 확인 누르면 store로 이동 (ConfirmGotoStore)
						// Runs as soon as the prompt is queued, before the user answers, so the
						// cached bundles are removed whether or not the user goes to the store.
						ClearDataFolder ();
					} else {
						// "Load" is the method name that DownloadManager calls back with the
						// downloaded table text.
						DownloadManager.GetInstance.PreloadData (DownloadType.String, "TableList.txt", -1, gameObject, "Load");	// 모든 이상 없으면 여기로 넘어가서 Load함수 실행
					}
				}
				else{
					DownloadManager.GetInstance.PreloadData (DownloadType.String, "TableList.txt", -1, gameObject, "Load");		// 에디터 상에서도 Load 함수 실행
				}
			} else {
				ProcessError (0, "ReqCheckVersion");
			}
		} else {
			ProcessError (0, "ReqCheckVersion");
		}
		
		fCheckTime = -1;	
		
		www.Dispose ();
		www = null;

		yield return true;
	}

	/// <summary>
	/// Opens the store page named in the version reply; other platforms do nothing. The loading
	/// flow does not continue after this prompt.
	/// </summary>
	void ConfirmGotoStore(bool bOK)
	{
		// 업데이트하라는 메세지 확인 눌렀을시
		if (bOK) {
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				Application.OpenURL (UserInfoManager.GetInstance.buildinfoCollection.BuildInfo[0].AppStoreURL);			// Application.OpenURL이 주소를 열어줌. 아이폰의 앱스토어나 구글 업데이트를 실행시킴.
			}

			else if (Application.platform == RuntimePlatform.Android) {
				Application.OpenURL (UserInfoManager.GetInstance.buildinfoCollection.BuildInfo[0].GoogleStoreURL);
			}
		}
	}

	/// <summary>
	/// 업데이트를 할 경우 3종류의 unity3d 파일을 삭제한다.
	/// </summary>
	void ClearDataFolder()
	{
		// 기존에 있던 Data폴더의 File List를 모두 가져와서 삭제함.
		string szPath = Application.dataPath + "/../" + "data/";
		
		// The cache folder depends on the platform: the persistent data path on Android,
		// Library/Caches beside the app on iPhone, and a data folder one level above the data path
		// elsewhere.
		if (Application.platform == RuntimePlatform.Android) {
			szPath = Application.persistentDataPath + "/" + "data/";
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			szPath = Application.dataPath + "/../" + "../Library/Caches/" + "data/";
		}
		
		// DirectoryInfo.GetFiles throws DirectoryNotFoundException if this folder does not exist.
		DirectoryInfo di = new DirectoryInfo (szPath);
		// Only .unity3d files directly inside the folder are considered; subfolders are not
		// searched.
		FileInfo[] files = di.GetFiles ("*.unity3d", SearchOption.TopDirectoryOnly);

		// 삭제 대상이 되는 case 만들어줌
		string szChar = "Char_Package";
		string szHelper = "Helper_Package";
		string szPet = "Pet_";

		// Each file is tested against all three prefixes. No name can start with two of them, so a
		// file is deleted at most once.
		foreach (FileInfo fi in files) {
			CheckDeleteFile(fi, szChar);
			CheckDeleteFile(fi, szHelper);
			CheckDeleteFile(fi, szPet);
		}
	}

	/// <summary>
	/// Deletes the file when its name starts with szCompareName, compared case-sensitively. The
	/// length guard keeps Substring in range. Example: "Pet.unity3d" is kept because its first four
	/// characters differ from "Pet_", while "Pet_01.unity3d" is deleted.
	/// </summary>
	void CheckDeleteFile(FileInfo fileInfo, string szCompareName)
	{
		if (fileInfo.Name.Length < szCompareName.Length) return;

		if ( fileInfo.Name.Substring (0, szCompareName.Length).Equals (szCompareName)) {
			File.Delete (fileInfo.FullName);
		}
	}
	
	/// <summary>
	/// Runs after Awake and before the first Update; it releases any loaded asset bundles through
	/// AssetBundleManager.
	/// </summary>
	void Start()
	{
		AssetBundleManager.GetInstance.UnloadAssetBundles ();
	}

	/// <summary>
	/// 데이타 로딩 : db 불러오기
	/// </summary>
	void Load(System.Object data)		// 실제 데이터 Text Data를 가져와서 TableManager로 넘김.
	{
		// 해킹툴 체크루틴
		bool bResultCheck = NativeManager.CheckHackTool (true );
		// A detected hack tool ends the flow here. The quit prompt is shown, every coroutine on
		// this component stops, and the watchdog is disarmed so it cannot fire behind the prompt.
		if (bResultCheck)
		{
			MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, "해킹툴이 존재하여서 종료합니다.", string.Empty, gameObject, "CompleteService");
			StopAllCoroutines();
			fCheckTime = -1;
			return;
		}
		else
		{
			if (GlobalValue.IsLog)	Debug.Log ("해킹툴이 존재하지 않음");
		}

		if (GlobalValue.IsLog)	Debug.Log ("데이타 로딩 완료 : " + data);

		// data is typed as object because DownloadManager also calls this method by name. The
		// tables are loaded before GlobalText.Init, and this class reads its loading and message
		// text through GlobalText.
		TableManager.GetInstance.Load( data );									// TableManager에서 데이터를 파싱하고 저장.
		GlobalText.GetInstance.Init ();

		// 온라인일 경우
		if (GlobalValue.IsGameNet) {
			// Online mode continues in NativeManager; nothing more happens in this class until
			// StartLoading is called.
			NativeManager.StartKakao ();														// 이제 카카오 로그인 사용이므로 StartKakao 실행시킴
		}
		// 오프라인 모드
		else {
			// Offline mode skips login and the step chain entirely, and closing this box calls
			// CompleteLoading.
			MessageBoxManager.GetInstance.AddMessageBox (MBStyle.Notice, "Notice", "Dev Ver", gameObject, "CompleteLoading");	// 테이블 싹다 받아서 로드한 다음에 다음단계로 넘어감 CompleteLoading
			NetworkStatus.GetInstance.Show (0, string.Empty);
		}
	}

	/// <summary>
	/// Start loading to load all tables and send login information to server
	/// </summary>
	public void StartLoading(string szUid)														// 로그인 성공해서 kakaoUId를 가져옴
	{
		NetworkStatus.GetInstance.Show (1, GlobalText.GetInstance.GetLoadingName(2));			// 현재 상황 창 업데이트! 데이타 패치 진행중.

		// A null or empty id means guest play: the id becomes the first 16 characters of the
		// device identifier, the nickname becomes Guest, and the friend data is emptied.
		// String.Remove(16) throws if the identifier is shorter than 16 characters.
		if (string.IsNullOrEmpty (szUid)) {
			szID = SystemInfo.deviceUniqueIdentifier.Remove(16);

			if ( GlobalValue.IsLog )	Debug.Log ("나의 Uid = " + szID );

			UserInfoManager.GetInstance.kakaoLocalUser.szUserID = szID;
			UserInfoManager.GetInstance.kakaoLocalUser.szNickname = "Guest";					// 카카오톡에서 받은 닉네임을 여기에 저장함
			UserInfoManager.GetInstance.kakaoLocalUser.szHashedTalkUserID = szID;				// 카카오톡로그인에서 받은 HashedTalk를 저장
			UserInfoManager.GetInstance.szAppFriendsList = string.Empty;
			UserInfoManager.GetInstance.szUid = szID;

			UserInfoManager.GetInstance.listKakaoFriend.Clear ();								// 카카오톡 친구였던 사람들에 대한 정보 저장에 대한 리스트
			UserInfoManager.GetInstance.listAppKakaoFriend.Clear ();							// 카카오톡 친구 리스트
		} else {
			// A real id sets only the user and account ids; the other profile fields are left as
			// they are.
			UserInfoManager.GetInstance.kakaoLocalUser.szUserID = szUid;
			UserInfoManager.GetInstance.szUid = szUid;
		}

		StartCoroutine( ReqEncrypt() );					// 암호화 키를 받은 뒤 단계 진행
	}

	/// <summary>
	/// Runs ReqSecKey to completion before StartProcessStep, because every step sends Seckeys[0].
	/// If the key request fails, ProcessError stops all coroutines on this component, including
	/// this one, so the steps never start.
	/// </summary>
	IEnumerator ReqEncrypt()
	{
		yield return StartCoroutine( ReqSecKey() );
		StartProcessStep();
	}

	IEnumerator ReqSecKey()
	{
		// Fetches the key list as comma-separated text and stores it in UserInfoManager.Seckeys,
		// and every later request sends element 0 as Aidx. Step 2 can call this again to refresh
		// the list.
		fCheckTime = fDelayTime;
		
		string szGet = GlobalValue.szWebURL + "basicInfo/rsaKey";
		
		WWWForm wForm = new WWWForm ();

		wForm.AddField ("sec", "SEC_PLACEHOLDER" );
		
		WWW www = new WWW( szGet, wForm ); 
		yield return www;

		if (GlobalValue.IsLog)	Debug.Log (www.text);
		if (www.error == null) {
			if (string.IsNullOrEmpty (www.text) == false) {																		// SecKey를 받아오는데 성공하였다면
				// Example: a reply of "a,b,c" gives three keys, of which requests send only the
				// first. An empty body with no network error leaves Seckeys unchanged.
				UserInfoManager.GetInstance.Seckeys = www.text.Split (new char[] { ',' });											// UserInfoManager에 SecKey값을 저장함.
		
				// 비교 소스
				if (GlobalValue.IsLog)
				{
					foreach( string sec in UserInfoManager.GetInstance.Seckeys )
					{
						if (GlobalValue.IsLog)	Debug.Log ("섹 : " + sec );
					}
				}
			}
		}
		else {
			if (GlobalValue.IsLog)	Debug.LogError ("섹이 없음");
			ProcessError (0,"SecError");
		}
		
		www.Dispose ();
		www = null;
		fCheckTime = -1;
		
		yield return true;
	}

	/// <summary>
	/// 본격적인 로딩 시작
	/// </summary>
	void StartProcessStep()
	{
		// Each start of the chain gets a fresh retry budget and begins at step 1.
		nRetryCount = 0;
		nCurStep = 1;																											// 스텝 1부터 시작
		ProcessNextStep ();
	}

	/// <summary>
	/// CheckResultState : 서버와 통신 결과에 대한 처리
	/// </summary>
	/// <param name="bError">error</param>
	void CheckResultState(bool bError)																							// 서버 통신을 수행한 결과 받아옴.
	{
		// On failure, nRetryCount is compared before it is incremented, so at 0 and at 1 the same
		// step is rerun, and the third failure becomes an error. Disarming the timer keeps an
		// older deadline from firing during the rerun.
		if (bError) {
			if (GlobalValue.IsLog)	Debug.Log ("재시도 - " + nCurStep + " : 횟수 - " + nRetryCount );

			if (nRetryCount++ < 2) {																							// 2회까지 반복함
				fCheckTime = -1;																								// 타이머 초기화
			} else {
				ProcessError (0, "\nCurStep : " + nCurStep );																		// 에러처리
				return;												
			}
		} else {

			// 탈퇴 예정
			if (nUserStatus == 1) {																								// 서버에서 가져온 UserStatus가 탈퇴 예정인 상태라면
				// A pending withdrawal stops the chain on a confirm box. If the user rejoins,
				// CompleteReSignNotice advances the step and resets nUserStatus.
				MessageBoxManager.GetInstance.AddMessageBox (MBStyle.OK_Cancel, string.Empty, GlobalText.GetInstance.GetLocalMessage (45), gameObject, "CompleteReSignNotice");			// 박스 팝업 재가입컨펌
				return;
			}

			// 운영자 정지
			else if (nUserStatus == 2) {
				// Blocked and withdrawn accounts stop here on a block box, and nothing in this
				// class resumes the chain afterwards.
				MessageBoxManager.GetInstance.AddMessageBoxForBlock (MBStyle.BlockNotice, UserInfoManager.GetInstance.szUid );														// 박스 팝업 서비스 이용 제한
				return;
			}

			// 탈퇴
			else if (nUserStatus == 3) {
				MessageBoxManager.GetInstance.AddMessageBoxForBlock (MBStyle.SignOut, UserInfoManager.GetInstance.szUid );															// 박스 팝업 탈퇴계정처리
				return;
			}

			// 정상
			else {
				// Only the success path advances. nUserStatus stays 0 after step 1, so later steps
				// pass straight through the checks above.
				nCurStep++;																										// 다음 스텝으로 넘어감
			}
		}
		// 인트로 중에 스텝 17에 도달한 경우 ReqReadyGame에서 이어서 진행함
		if (bIntro && nCurStep == 17) {
			// Step 17 shows the notices and leads to the scene load, so it waits for ReqReadyGame,
			// which calls ProcessNextStep when the intro ends.
			return;
		}
		// Reached both after a retry, which reruns the same step, and after a success, which runs
		// the next step.
		ProcessNextStep ();
	}

	/// <summary>
	/// ProcessNextStep :	각 게임 시작시 loading 에 필요한 작업들을 step 별로 진행한다. 
	///						각 Step 들은 Coroutine으로 작업을 진행한다.
	/// </summary>
	void ProcessNextStep()
	{
		// Steps outside 1 to 17 are reported as errors instead of being started. Adding a step
		// means raising this bound, providing a matching ProcessStepN coroutine, and updating the
		// step-17 checks in CheckResultState and ReqReadyGame.
		if (nCurStep < 1 || nCurStep > 17) {
			ProcessError (0, "\nCurStep : " + nCurStep );
			return;
		}

		if (GlobalValue.IsLog)	Debug.Log ("스텝 변화 : " + nCurStep);

		// The loading text index is the step number plus two: step 1 shows entry 3, because
		// entries 1 and 2 are used by ReadyGame and StartLoading.
		NetworkStatus.GetInstance.Show (1, GlobalText.GetInstance.GetLoadingName(nCurStep+2));			// 코루틴 수행시키면서 상단 Loading의 표시를 nCurStep을 바탕으로 바꿔줌.
		// Started by name so that UpdateCheckTime can stop this same coroutine with
		// StopCoroutine(string); the method must be named ProcessStep followed exactly by the
		// number.
		StartCoroutine ("ProcessStep" + nCurStep );																						// ProcessStepN 코루틴을 이름으로 실행
	}

	/// <summary>
	/// 사용자 상태 체크
	/// </summary>
	IEnumerator ProcessStep1()
	{
		// Step 1 posts the encrypted user id and maps the account status in the reply onto
		// nUserStatus. An empty body with no network error keeps bError false and leaves
		// nUserStatus unchanged, so the step still advances.
		bool bError = false;

		fCheckTime = fDelayTime;
		// Clears the global resigning flag at the start of every account check.
		GlobalValue.bResigning = false;
		
		string szGet = GlobalValue.szWebURL + "account/userCheck";
		
		WWWForm wForm = new WWWForm ();
		wForm.AddField ("Uid", WWWUtil.GetEncrypy (UserInfoManager.GetInstance.szUid));
		wForm.AddField ("Aidx", UserInfoManager.GetInstance.Seckeys[0] );					// SecKey 중에 0번째 사용
		
		WWW www = new WWW(szGet, wForm);
		yield return www;

		if (GlobalValue.IsLog)	Debug.Log (www.text);
		if (www.error == null) {
			if (string.IsNullOrEmpty (www.text) == false) {
				UserInfoManager.GetInstance.userCheckCollection = WWWUtil.ReqConvertXML<UserCheckCollection> (www.bytes);
				// Status fields are read only when the result code matches GlobalValue.ResultCode;
				// any other code counts as a failed attempt.
				if (UserInfoManager.GetInstance.userCheckCollection.ResultCode [0].code.Equals (GlobalValue.ResultCode)) {
					if (GlobalValue.IsLog)	Debug.Log ("유저 상태 정보" + UserInfoManager.GetInstance.userCheckCollection.UserCheck [0].Status.ToString ());

					// 운영자 정지
					if (UserInfoManager.GetInstance.userCheckCollection.UserCheck [0].Status == (int)UserStatus.BlockUser || UserInfoManager.GetInstance.userCheckCollection.UserCheck [0].Status == (int)UserStatus.WithdrawalUser) { 
						// 운영자 정지
						if (UserInfoManager.GetInstance.userCheckCollection.UserCheck [0].Status == (int)UserStatus.BlockUser) {
							// 서비스 이용중
							if (UserInfoManager.GetInstance.userCheckCollection.UserCheck [0].BlockStatus == 0 || UserInfoManager.GetInstance.userCheckCollection.UserCheck [0].BlockStatus == 1) {
								// A blocked account whose BlockStatus is 0 or 1 still plays
								// normally; any other BlockStatus marks it as blocked (2).
								nUserStatus = 0;
							} else {
								nUserStatus = 2;
							}
						}
						
						// 탈퇴
						if (UserInfoManager.GetInstance.userCheckCollection.UserCheck [0].Status == (int)UserStatus.WithdrawalUser) {
							// 서비스 이용중
							if (UserInfoManager.GetInstance.userCheckCollection.UserCheck [0].WithdrawalStatus == 0) {
								// For a withdrawal, WithdrawalStatus 0 is normal, 1 is withdrawn
								// (3) and 2 is pending (1). Any other value leaves nUserStatus as
								// it was.
								nUserStatus = 0;
							}
							// 탈퇴
							else if (UserInfoManager.GetInstance.userCheckCollection.UserCheck [0].WithdrawalStatus == 1) {
								nUserStatus = 3;
							}
							// 탈퇴 예정
							else if (UserInfoManager.GetInstance.userCheckCollection.UserCheck [0].WithdrawalStatus == 2) {
								nUserStatus = 1;
							}
						}
					} else {
						// Every other status counts as normal.
						nUserStatus = 0;
					}
				}
				else {
					bError = true;
				}
			}
		}
		else {
			if (GlobalValue.IsLog)	Debug.LogError ("유저상태정보 못받음" );
			bError = true;
		}
		
		www.Dispose ();
		www = null;
		fCheckTime = -1;

		CheckResultState (bError);			// 비정상의 경우 일단 재시도하고 2번 이상은 에러처리함. 성공시 다음 스텝으로 이동

		yield return true;
	}

	/// <summary>
	/// 사용자 인증 토큰을 받음
	/// </summary>
	IEnumerator ProcessStep2()
	{
		// Step 2 posts encrypted device details and user ids and stores the AuthToken that later
		// steps send. When the login reply asks for them, it then runs the past-rank and daily
		// reward requests.
		bool bError = false;									// 통신 결과에대한 에러유무
		fCheckTime = fDelayTime;								// 최대 딜레이 타임
		int nResult = 0;										// 환경설정 널값 처리
		int nDeviceType = (int) DeviceType.Android;

		// 디바이스 체크
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			nDeviceType = (int) DeviceType.IOS;
		else if (Application.platform == RuntimePlatform.Android)
			nDeviceType = (int) DeviceType.Android;

		WWWForm wForm = new WWWForm ();
		wForm.AddField ("Uid", WWWUtil.GetEncrypy (UserInfoManager.GetInstance.szUid) );									// UserInfoManager 에는 카카오톡으로부터 받은 Uid를 저장함.
		wForm.AddField ("DType", WWWUtil.GetEncrypy (nDeviceType.ToString ()));												// DeviceType을 보냄
		wForm.AddField ("DeviceID", WWWUtil.GetEncrypy (SystemInfo.deviceUniqueIdentifier));								// deviceUniqueIdentifier는 단말기에서 자동으로 만들어주는 고유한 ID
		wForm.AddField ("DeviceOS", WWWUtil.GetEncrypy (SystemInfo.operatingSystem));										// OS정보
		wForm.AddField ("DeviceModel", WWWUtil.GetEncrypy (SystemInfo.deviceModel));										// 단말기 model
		wForm.AddField ("DeviceCPU", WWWUtil.GetEncrypy (SystemInfo.processorType));										// CPU 종류

		int nRoot = (NativeManager.GetCheckRooting () == false) ? 0 : 1;													// 루팅 됬는지 확인
		wForm.AddField ("IsRooting", WWWUtil.GetEncrypy (nRoot.ToString ()));												
		wForm.AddField ("DeviceMan", WWWUtil.GetEncrypy (NativeManager.GetDeviceManufacturer()));
		wForm.AddField ("DeviceComm", WWWUtil.GetEncrypy (NativeManager.GetCarrierInfo()));
		wForm.AddField ("RegistrationID", WWWUtil.GetEncrypy (NativeManager.GetPushDeviceToken()));						// 푸시 알림을 보내기 위한 토큰
		// The hashed id is sent only when a user id has been set, which the guest path in
		// StartLoading also does.
		if (!string.IsNullOrEmpty (UserInfoManager.GetInstance.kakaoLocalUser.szUserID)) {								// 카카오톡 로그인에 성공해서 유저정보가 남아있는 경우
			wForm.AddField ("HashedUid", WWWUtil.GetEncrypy (UserInfoManager.GetInstance.kakaoLocalUser.szHashedTalkUserID));
		} else {
			wForm.AddField ("HashedUid", string.Empty);
		}
		wForm.AddField ("Aidx", UserInfoManager.GetInstance.Seckeys[0]);													// 0번째 SecKey. 해당
		
		// GameNet에 정보를 전달하고 다시 정보를 get함.
		string szGet = GlobalValue.szWebURL + "account/loginCheck";
		WWW www = new WWW (szGet, wForm);
		yield return www;
		
		if (GlobalValue.IsLog) {
			Debug.Log (www.text);
			Debug.Log (www.error);
		}
			
		if (www.error == null) {
			UserInfoManager.GetInstance.loginCollection = WWWUtil.ReqConvertXML<LoginCheckCollection> (www.bytes);
			if (UserInfoManager.GetInstance.loginCollection.ResultCode[0].code.Equals(GlobalValue.ResultCode)) {	// Xml의 결과값이 0000임 (정상처리)
				// Later steps and both reward requests send this token as AuthToken.
				UserInfoManager.GetInstance.szServerToken = UserInfoManager.GetInstance.loginCollection.LoginCheck [0].AuthToken;				// UserInfoManager에 ServerToken 정보 저장
				nResult = 1;
			} else {
				bError = true;
			}
		} else {
			if (GlobalValue.IsLog) {
				Debug.LogError ("ReqLogin : " + www.error);
				Debug.LogError ("Uid : " + UserInfoManager.GetInstance.szUid + " >>>> " + WWWUtil.GetEncrypy (UserInfoManager.GetInstance.szUid));
				Debug.LogError ("DType : " + nDeviceType.ToString () + " >>>> " + WWWUtil.GetEncrypy (nDeviceType.ToString ()));
				Debug.LogError ("DeviceID : " + SystemInfo.deviceUniqueIdentifier + " >>>> " + WWWUtil.GetEncrypy (SystemInfo.deviceUniqueIdentifier));
				Debug.LogError ("Aidx : " + UserInfoManager.GetInstance.Seckeys[0] + " >>>> " + UserInfoManager.GetInstance.Seckeys[0]);
			}

			bError = true;
		}

		www.Dispose ();
		www = null;
		fCheckTime = -1;

		// The saved push setting is applied whether or not login succeeded.
		NativeManager.togglePushAlert(UserInfoManager.GetInstance.settingInfo.bUsePush);

		if (nResult == 1) {
			// Snapshot of the retry count. The nested requests call CheckResultState(true)
			// themselves when they fail, which reruns step 2 and changes nRetryCount. A changed
			// count means a rerun is already under way, so this instance stops instead of
			// reporting a second result.
			int nRetry = nRetryCount;
			// 탈주닌자 기간만큼 플레이 한 경우
			if (UserInfoManager.GetInstance.loginCollection.LoginCheck [0].IsPastPlayCount == 1 && UserInfoManager.GetInstance.loginCollection.LoginCheck [0].LoginCount == 1) {				// LoginCount == 1... 같은 사용자에게 2번의 보상을 내림으로 방지하기 위한 조건 줌
				// 지난 기간에 대한 보상 받으러 가기
				yield return StartCoroutine ("ReqPastRankInfo");
				if (nRetryCount != nRetry) yield break;
				// When the past-rank reply carries reward info, the key list is fetched again
				// before the flow continues.
				if(UserInfoManager.GetInstance.pastRankinfoCollection.RewardInfo != null) {
					yield return StartCoroutine (ReqSecKey ());
				}
			}

			// 출석 보상
			if (UserInfoManager.GetInstance.loginCollection.LoginCheck [0].DailyLoginCount == 1) {															// logincheck에서 DailyLoginCount가 1일 경우 출첵보상을 줘야하므로 아래 코루틴이 실행되서 출첵전송을함.
				yield return StartCoroutine ("ReqDailyAttReward");
				if (nRetryCount != nRetry) yield break;
			}

			// Reached once both nested requests have succeeded or were not needed, so the step's
			// result is simply the login result.
			CheckResultState (bError);
		} else {
			CheckResultState (bError);
		}

		yield return true;
	}

	IEnumerator ReqPastRankInfo()
	{
		// Fetches the past period's ranking for the user and their friend list, and sets
		// bIsPastRank on success. It reports only failures to CheckResultState; success is
		// reported by ProcessStep2 when it resumes.
		bool bError = false;
		fCheckTime = fDelayTime;

		WWWForm wForm = new WWWForm ();
		wForm.AddField ("Uid", WWWUtil.GetEncrypy (UserInfoManager.GetInstance.szUid) );
		wForm.AddField ("AuthToken", UserInfoManager.GetInstance.szServerToken);
		wForm.AddField ("AppFriendArray", WWWUtil.GetEncrypy (UserInfoManager.GetInstance.szAppFriendsList) );
		
		// TrxAuth carries the current UTC tick count, encrypted, so each post sends a different
		// value.
		wForm.AddField ("TrxAuth", WWWUtil.GetEncrypy (DateTime.UtcNow.Ticks.ToString ()));
		wForm.AddField ("Aidx", UserInfoManager.GetInstance.Seckeys[0]);
		
		string szGet = GlobalValue.szWebURL + "rankInfo/getPastRankInfoXml";
		WWW www = new WWW (szGet, wForm); 
		yield return www;
		Debug.LogError (www.text);
		if (www.error == null) {
			// The reply is stored even when its code is an error, so the collection always
			// reflects the latest reply.
			UserInfoManager.GetInstance.pastRankinfoCollection = WWWUtil.ReqConvertXML<RankInfoCollection>( www.bytes );
			
			// 9999 is handled before the success check and ends the whole load, because
			// StopAllCoroutines also stops the waiting step 2.
			if (UserInfoManager.GetInstance.pastRankinfoCollection.ResultCode [0].code.Equals ("9999")) {
				StopAllCoroutines ();
				www.Dispose ();
				www = null;
				
				MessageBoxManager.GetInstance.AddMessageBox (MBStyle.LogInError, string.Empty);
				yield break;
			}
			
			if (UserInfoManager.GetInstance.pastRankinfoCollection.ResultCode [0].code.Equals (GlobalValue.ResultCode)) {
				if (GlobalValue.IsLog)	Debug.Log ("ReqPastRankInfo : " + UserInfoManager.GetInstance.pastRankinfoCollection.ResultCode [0].code);
				UserInfoManager.GetInstance.bIsPastRank = true;
			} else {
				bError = true;
			}
		} else {
			if (GlobalValue.IsLog)	Debug.LogError ("ReqPastRankInfo : " + www.error);
			bError = true;
		}
		
		www.Dispose ();
		www = null;
		fCheckTime = -1;
		
		if (bError) {
			CheckResultState (bError);
		}
		
		yield return true;
	}

	IEnumerator ReqDailyAttReward()
	{
		// Posts the daily attendance reward claim. Success and 0001 (already claimed) both count
		// as done; any other code, or a network error, counts as a failed attempt of step 2.
		bool bError = false;
		fCheckTime = fDelayTime;
		
		WWWForm wForm = new WWWForm ();
		wForm.AddField ("Uid", WWWUtil.GetEncrypy (UserInfoManager.GetInstance.szUid));						// Uid에 송신처리				
		wForm.AddField ("AuthToken", UserInfoManager.GetInstance.szServerToken);												// String인 토큰값도 전송	
		wForm.AddField ("Aidx", UserInfoManager.GetInstance.Seckeys[0]);
		
		string szGet = GlobalValue.szWebURL + "userInfo/giveDailyAttRewardXml";
		WWW www = new WWW (szGet, wForm);
		yield return www;

		if (GlobalValue.IsLog) Debug.Log ("ReqDailyAttReward : " + www.text);
		if (www.error == null) {
			UserInfoManager.GetInstance.dailyAttRewardCollection = WWWUtil.ReqConvertXML<DailyAttRewardCollection> ( www.bytes );
			if (UserInfoManager.GetInstance.dailyAttRewardCollection.ResultCode [0].code.Equals ("9999")) {
				StopAllCoroutines ();
				www.Dispose ();
				www = null;
				
				MessageBoxManager.GetInstance.AddMessageBox (MBStyle.LogInError, string.Empty);
				yield break;
			}
			
			if (UserInfoManager.GetInstance.dailyAttRewardCollection.ResultCode [0].code.Equals (GlobalValue.ResultCode)) {				// 출석 보상 처리가 정상적으로 끝났으면 로그 찍음
				if (GlobalValue.IsLog)	Debug.Log ("출첵보상 : " + UserInfoManager.GetInstance.dailyAttRewardCollection.ResultCode [0].code);
			}
			else if( UserInfoManager.GetInstance.dailyAttRewardCollection.ResultCode [0].code.Equals ("0001" ) )	{	// 이미 했어요로 넘어오면 .. 로그 찍음
				if (GlobalValue.IsLog)	Debug.Log ("출첵보상 : " + UserInfoManager.GetInstance.dailyAttRewardCollection.ResultCode [0].msg);
			}
			else {																														// 출첵보상은 걍 성공실패만 판단, 이것은 비정상
				if (GlobalValue.IsLog)	Debug.Log ("출첵보상 : " + UserInfoManager.GetInstance.dailyAttRewardCollection.ResultCode [0].code);
				bError = true;
			}
		} else {
			if (GlobalValue.IsLog)	Debug.LogError ("ReqDailyAttReward : " + www.error);
			bError = true;
		}
		
		www.Dispose ();
		www = null;
		fCheckTime = -1;
		
		if (bError) {
			CheckResultState (bError);
		}
		
		yield return true;
	}

	/// <summary>
	/// 사용자 정보를 받음
	/// </summary>
	IEnumerator ProcessStep3()
	{
		// Step 3 loads the user profile. On success, the server's elapsed time seeds
		// UserInfoManager.fArrowAccumTime and the server's Uid replaces the local one;
		// RefreshArrowCount runs only after both are set.
		bool bError = false;
		fCheckTime = fDelayTime;
		
		WWWForm wForm = new WWWForm ();
		wForm.AddField ("Uid", WWWUtil.GetEncrypy (UserInfoManager.GetInstance.szUid) );
		wForm.AddField ("AuthToken", UserInfoManager.GetInstance.szServerToken);
		wForm.AddField ("LocaleCode", WWWUtil.GetEncrypy (((int)UserInfoManager.GetInstance.GetLocale()).ToString()));
		wForm.AddField ("Aidx", UserInfoManager.GetInstance.Seckeys[0]);
		
		string szGet = GlobalValue.szWebURL + "userInfo/getUserInfoXml";
		WWW www = new WWW (szGet, wForm); 
		yield return www;

		if (GlobalValue.IsLog)	Debug.Log (www.text);
		if (www.error == null) {
			UserInfoManager.GetInstance.userinfoCollection = WWWUtil.ReqConvertXML<UserInfoCollection> ( www.bytes );
			if (UserInfoManager.GetInstance.userinfoCollection.ResultCode [0].code.Equals ("9999")) {
				StopAllCoroutines ();
				www.Dispose ();
				www = null;
				
				MessageBoxManager.GetInstance.AddMessageBox (MBStyle.LogInError, string.Empty);
				yield break;
			}
			
			if (UserInfoManager.GetInstance.userinfoCollection.ResultCode [0].code.Equals (GlobalValue.ResultCode)) {
				UserInfoManager.fArrowAccumTime = UserInfoManager.GetInstance.userinfoCollection.UserInfo [0].ElapsedTime;
				// From here on, later steps encrypt and send this server value, not the id that
				// was passed to StartLoading.
				UserInfoManager.GetInstance.szUid = UserInfoManager.GetInstance.userinfoCollection.UserInfo [0].Uid;

				UserInfoManager.GetInstance.RefreshArrowCount ();
			} else {
				bError = true;
			}

			if (GlobalValue.IsLog)	Debug.Log ("ReqUserInfo : " + UserInfoManager.GetInstance.userinfoCollection.ResultCode [0].code);
		} else {
			if (GlobalValue.IsLog)	Debug.LogError ("ReqUserInfo : " + www.error);
			bError = true;
		}
		
		www.Dispose ();
		www = null;
		fCheckTime = -1;
		
		CheckResultState (bError);

		yield return true;
	}
	/// <summary>
	/// 보상 아이템 정보 요청
	/// </summary>
	IEnumerator ProcessStep4()
	{
		// Step 4 loads reward item info into rewarditemCollection; only the result code is
		// checked.
		bool bError = false;
		fCheckTime = fDelayTime;
		
		WWWForm wForm = new WWWForm ();
		wForm.AddField ("Uid", WWWUtil.GetEncrypy (UserInfoManager.GetInstance.szUid) );
		wForm.AddField ("AuthToken", UserInfoManager.GetInstance.szServerToken);
		
		wForm.AddField ("Aidx", UserInfoManager.GetInstance.Seckeys[0]);
		
		string szGet = GlobalValue.szWebURL + "basicInfo/getRewardItemInfoXml";
		WWW www = new WWW (szGet, wForm); 
		yield return www;
		
		if (GlobalValue.IsLog) Debug.Log (www.text);
		if (www.error == null) {
			UserInfoManager.GetInstance.rewarditemCollection = WWWUtil.ReqConvertXML<RewardItemCollection> ( www.bytes );
			if (UserInfoManager.GetInstance.rewarditemCollection.ResultCode [0].code.Equals ("9999")) {
				StopAllCoroutines ();
				www.Dispose ();
				www = null;
				
				MessageBoxManager.GetInstance.AddMessageBox (MBStyle.LogInError, string.Empty);
				yield break;
			}

			if (UserInfoManager.GetInstance.rewarditemCollection.ResultCode [0].code.Equals (GlobalValue.ResultCode)) {
				if (GlobalValue.IsLog)	Debug.Log ("ReqRewardItemInfo : " + UserInfoManager.GetInstance.rewarditemCollection.ResultCode [0].code);
			} else {
				bError = true;
			}
		} else {
			if (GlobalValue.IsLog)	Debug.LogError ("ReqRewardItemInfo : " + www.error);
			bError = true;
		}
		
		www.Dispose ();
		www = null;
		fCheckTime = -1;
		
		CheckResultState (bError);

		yield return true;
	}

	/// <summary>
	/// 아이템 리스트 요청
	/// </summary>
	IEnumerator ProcessStep5()
	{
		// Step 5 loads the full item list by locale. The request carries no user id or token, and
		// a 9999 code is treated here as an ordinary failure and retried.
		bool bError = false;

		fCheckTime = fDelayTime;
		
		WWWForm wForm = new WWWForm ();
		wForm.AddField ("LocaleCode", WWWUtil.GetEncrypy (((int)UserInfoManager.GetInstance.GetLocale()).ToString()));
		wForm.AddField ("Aidx", UserInfoManager.GetInstance.Seckeys[0]);
		
		string szGet = GlobalValue.szWebURL + "itemInfo/getWholeItemInfoXml";
		WWW www = new WWW (szGet, wForm); 
		yield return www;
		
		if (www.error == null) {
			UserInfoManager.GetInstance.wholeiteminfoCollection = WWWUtil.ReqConvertXML<WholeItemInfoCollection> ( www.bytes );
			if (UserInfoManager.GetInstance.wholeiteminfoCollection.ResultCode [0].code.Equals (GlobalValue.ResultCode)) {
				if (GlobalValue.IsLog)	Debug.Log ("ReqWholeItemInfo : " + UserInfoManager.GetInstance.wholeiteminfoCollection.ResultCode [0].code);
			} else {
				bError = true;
			}			
		} else {
			if (GlobalValue.IsLog)	Debug.LogError ("ReqWholeItemInfo : " + www.error);
			bError = true;
		}
		
		www.Dispose ();
		www = null;
		fCheckTime = -1;
		
		CheckResultState (bError);


		yield return true;
	}

	 
	/// <summary>
	/// 친구 및 랭킹 정보 요청
	/// </summary>
	IEnumerator ProcessStep6()
	{
		// Step 6 loads ranking data for the user and their friend list. An empty body with no
		// network error counts as success.
		bool bError = false;
		fCheckTime = fDelayTime;

		WWWForm wForm = new WWWForm ();
		wForm.AddField ("Uid", WWWUtil.GetEncrypy (UserInfoManager.GetInstance.szUid) );
		wForm.AddField ("AuthToken", UserInfoManager.GetInstance.szServerToken);
		wForm.AddField ("AppFriendArray", WWWUtil.GetEncrypy (UserInfoManager.GetInstance.szAppFriendsList) );
		
		wForm.AddField ("Aidx", UserInfoManager.GetInstance.Seckeys[0]);
		
		string szGet = GlobalValue.szWebURL + "rankInfo/getRankInfoXml";
		WWW www = new WWW (szGet, wForm); 
		yield return www;
		
		if (www.error == null) {
			if ( string.IsNullOrEmpty( www.text ) == false  )
			{
				UserInfoManager.GetInstance.rankinfoCollection = WWWUtil.ReqConvertXML<RankInfoCollection> ( www.bytes );
				if (GlobalValue.IsLog)	Debug.Log (UserInfoManager.GetInstance.rankinfoCollection);
				if (UserInfoManager.GetInstance.rankinfoCollection.ResultCode [0].code.Equals ("9999")) {
					StopAllCoroutines ();
					www.Dispose ();
					www = null;
					
					MessageBoxManager.GetInstance.AddMessageBox (MBStyle.LogInError, string.Empty);
					yield break;
				}
				
				if (UserInfoManager.GetInstance.rankinfoCollection.ResultCode [0].code.Equals (GlobalValue.ResultCode)) {
					if (GlobalValue.IsLog)	
						Debug.Log ("ReqRankInfo : " + UserInfoManager.GetInstance.userinfoCollection.ResultCode [0].code + " : " + UserInfoManager.GetInstance.rankinfoCollection);
				} else {
					bError = true;
				}
			}
		} else {
			if (GlobalValue.IsLog)	Debug.LogError ("ReqRankInfo : " + www.error);
			bError = true;
		}
		
		www.Dispose ();
		www = null;
		fCheckTime = -1;
		
		CheckResultState (bError);

		yield return true;
	}

	/// <summary>
	/// 메시지 정보 요청
	/// </summary>
	IEnumerator ProcessStep7()
	{
		// Step 7 loads messages and copies their count into the profile from step 3, so it relies
		// on userinfoCollection already being set.
		bool bError = false;
		fCheckTime = fDelayTime;
		
		WWWForm wForm = new WWWForm ();
		wForm.AddField ("Uid", WWWUtil.GetEncrypy (UserInfoManager.GetInstance.szUid) );
		wForm.AddField ("AuthToken", UserInfoManager.GetInstance.szServerToken);
		wForm.AddField ("AppFriendArray", WWWUtil.GetEncrypy (UserInfoManager.GetInstance.szAppFriendsList) );

		wForm.AddField ("Aidx", UserInfoManager.GetInstance.Seckeys[0]);
		
		string szGet = GlobalValue.szWebURL + "messageInfo/getMessageInfoXml";
		WWW www = new WWW (szGet, wForm); 
		yield return www;
		
		if (GlobalValue.IsLog)	Debug.Log ("ReqMessageInfo : " + www.text);
		if (www.error == null) {
			if ( string.IsNullOrEmpty( www.text ) == false  )
			{
				UserInfoManager.GetInstance.messageinfoCollection = WWWUtil.ReqConvertXML<MessageInfoCollection> ( www.bytes );
				if (UserInfoManager.GetInstance.messageinfoCollection.ResultCode [0].code.Equals ("9999")) {
					StopAllCoroutines ();
					www.Dispose ();
					www = null;
					
					MessageBoxManager.GetInstance.AddMessageBox (MBStyle.LogInError, string.Empty);
					yield break;
				}
				
				if (UserInfoManager.GetInstance.messageinfoCollection.ResultCode [0].code.Equals (GlobalValue.ResultCode)) {
					// Example: a reply with four MessageInfo entries sets MessageCount to 4.
					UserInfoManager.GetInstance.userinfoCollection.UserInfo [0].MessageCount = UserInfoManager.GetInstance.messageinfoCollection.MessageInfo.Length;
					if (GlobalValue.IsLog)	Debug.Log ("ReqMessageInfo : " + UserInfoManager.GetInstance.userinfoCollection.ResultCode [0].code);
				} else {
					bError = true;
				}
			}
		} else {
			if (GlobalValue.IsLog)	Debug.LogError ("ReqMessageInfo : " + www.error + " : " + UserInfoManager.GetInstance.szAppFriendsList);
			bError = true;
		}
		
		www.Dispose ();
		www = null;
		fCheckTime = -1;
		
		CheckResultState (bError);

		yield return true;
	}

	/// <summary>
	/// 캐릭터 상점 아이템 데이타 불러오기
	/// </summary>
	IEnumerator ProcessStep8()
	{
		// Step 8 loads the character shop, and steps 9 to 14 follow the same pattern for other
		// shop categories. Code 9999 stops the load with a login error box, 0001 stops it with a
		// data loading error box, and success queues a texture download for each item's Texture1
		// with no callback.
		bool bError = false;
		fCheckTime = fDelayTime;
		
		WWWForm wForm = new WWWForm ();
		wForm.AddField ("Uid", WWWUtil.GetEncrypy (UserInfoManager.GetInstance.szUid) );
		wForm.AddField ("AuthToken", UserInfoManager.GetInstance.szServerToken);
		wForm.AddField ("LocaleCode", WWWUtil.GetEncrypy (((int)UserInfoManager.GetInstance.GetLocale()).ToString()));
		
		wForm.AddField ("Aidx", UserInfoManager.GetInstance.Seckeys[0]);
		
		string szGet = string.Empty;
		szGet = GlobalValue.szWebURL + "storeInfo/getStoreClassInfoXml";

		WWW www = new WWW (szGet, wForm); 
		yield return www;
		
		
		if (GlobalValue.IsLog) Debug.Log (www.text);
		if (www.error == null) {
			if ( string.IsNullOrEmpty( www.text ) == false  )
			{
				UserInfoManager.GetInstance.storeCharCollection = WWWUtil.ReqConvertXML<StoreItemCollection> ( www.bytes );

				if (UserInfoManager.GetInstance.storeCharCollection.ResultCode [0].code.Equals ("9999")) {
					StopAllCoroutines ();
					www.Dispose ();
					www = null;
					
					MessageBoxManager.GetInstance.AddMessageBox (MBStyle.LogInError, string.Empty);
					yield break;
				}

				if (UserInfoManager.GetInstance.storeCharCollection.ResultCode [0].code.Equals ("0001")) {
					StopAllCoroutines ();
					www.Dispose ();
					www = null;
					
					MessageBoxManager.GetInstance.AddMessageBox(MBStyle.DataLodingError, string.Empty);
					yield break;
				}
				
				if (UserInfoManager.GetInstance.storeCharCollection.ResultCode [0].code.Equals (GlobalValue.ResultCode)) 
				{
					foreach (StoreItem si in UserInfoManager.GetInstance.storeCharCollection.StoreItem)
					{
						// The downloads are only queued; the step reports success without waiting
						// for any of them.
						DownloadManager.GetInstance.ReqData (DownloadType.Texture, si.Texture1, 1, null, string.Empty);
					}
					if (GlobalValue.IsLog)	Debug.Log ("ReqShopItem : " + ShopItemType.Character + " : " + UserInfoManager.GetInstance.userinfoCollection.ResultCode [0].code);
				} else {
					bError = true;
				}
			} else {
				if (GlobalValue.IsLog)	Debug.LogError ("ReqShopItem : " + www.error);
				bError = true;
			}
		} else {
			if (GlobalValue.IsLog)	Debug.LogError ("ReqShopItem : " + www.error);
			bError = true;
		}
		
		www.Dispose ();
		www = null;
		fCheckTime = -1;
		
		CheckResultState (bError);

		yield return true;
	}


	/// <summary>
	/// 무기 상점 아이템 데이타 불러오기
	/// </summary>
	IEnumerator ProcessStep9()
	{
		// Step 9 loads the weapon shop, handled the same way as step 8.
		bool bError = false;
		
		fCheckTime = fDelayTime;
		
		WWWForm wForm = new WWWForm ();
		wForm.AddField ("Uid", WWWUtil.GetEncrypy (UserInfoManager.GetInstance.szUid) );
		wForm.AddField ("AuthToken", UserInfoManager.GetInstance.szServerToken);
		wForm.AddField ("LocaleCode", WWWUtil.GetEncrypy (((int)UserInfoManager.GetInstance.GetLocale()).ToString()));
		
		wForm.AddField ("Aidx", UserInfoManager.GetInstance.Seckeys[0]);
		
		string szGet = string.Empty;
		szGet = GlobalValue.szWebURL + "storeInfo/getStoreWeaponInfoXml";

		WWW www = new WWW (szGet, wForm); 
		yield return www;
		
		if (GlobalValue.IsLog)	Debug.Log (www.text);
		
		if (www.error == null) {
			if ( string.IsNullOrEmpty( www.text ) == false  )
			{
				UserInfoManager.GetInstance.storeWeaponCollection = WWWUtil.ReqConvertXML<StoreItemCollection> ( www.bytes );
				
				if (UserInfoManager.GetInstance.storeWeaponCollection.ResultCode [0].code.Equals ("9999")) {
					StopAllCoroutines ();
					www.Dispose ();
					www = null;
					
					MessageBoxManager.GetInstance.AddMessageBox (MBStyle.LogInError, string.Empty);
					yield break;
				}
				
				if (UserInfoManager.GetInstance.storeWeaponCollection.ResultCode [0].code.Equals ("0001")) {
					StopAllCoroutines ();
					www.Dispose ();
					www = null;
					
					MessageBoxManager.GetInstance.AddMessageBox(MBStyle.DataLodingError, string.Empty);
					yield break;
				}
				
				
				if (UserInfoManager.GetInstance.storeWeaponCollection.ResultCode [0].code.Equals (GlobalValue.ResultCode)) {
					foreach (StoreItem si in UserInfoManager.GetInstance.storeWeaponCollection.StoreItem)
					{
						DownloadManager.GetInstance.ReqData (DownloadType.Texture, si.Texture1, 1, null, string.Empty);
					}
				} else {
					bError = true;
				}
				
				if (GlobalValue.IsLog)	Debug.Log ("ReqShopItem - Weapon : " + UserInfoManager.GetInstance.userinfoCollection.ResultCode [0].code);
			} else {
				if (GlobalValue.IsLog)	Debug.LogError ("ReqShopItem - Weapon : " + www.error);
				bError = true;
			}
		} else {
			if (GlobalValue.IsLog)	Debug.LogError ("ReqShopItem - Weapon : " + www.error);
			bError = true;
		}

		www.Dispose ();
		www = null;
		fCheckTime = -1;
		
		CheckResultState (bError);

		yield return true;
	}

	/// <summary>
	/// 펫 상점 아이템 데이타 불러오기
	/// </summary>
	IEnumerator ProcessStep10()
	{
		// Step 10 loads the pet shop, handled the same way as step 8.
		bool bError = false;
		fCheckTime = fDelayTime;
		
		WWWForm wForm = new WWWForm ();
		wForm.AddField ("Uid", WWWUtil.GetEncrypy (UserInfoManager.GetInstance.szUid) );
		wForm.AddField ("AuthToken", UserInfoManager.GetInstance.szServerToken);
		wForm.AddField ("LocaleCode", WWWUtil.GetEncrypy (((int)UserInfoManager.GetInstance.GetLocale()).ToString()));
		
		wForm.AddField ("Aidx", UserInfoManager.GetInstance.Seckeys[0]);
		
		string szGet = string.Empty;
		szGet = GlobalValue.szWebURL + "storeInfo/getStorePetInfoXml";

		WWW www = new WWW (szGet, wForm); 
		yield return www;
		
		if (GlobalValue.IsLog)	Debug.Log (www.text);
		if (www.error == null) {
			if ( string.IsNullOrEmpty( www.text ) == false  )
			{
				UserInfoManager.GetInstance.storePetCollection = WWWUtil.ReqConvertXML<StoreItemCollection> ( www.bytes );
				
				if (UserInfoManager.GetInstance.storePetCollection.ResultCode [0].code.Equals ("9999")) {
					StopAllCoroutines ();
					www.Dispose ();
					www = null;
					
					MessageBoxManager.GetInstance.AddMessageBox (MBStyle.LogInError, string.Empty);
					yield break;
				}
				
				if (UserInfoManager.GetInstance.storePetCollection.ResultCode [0].code.Equals ("0001")) {
					StopAllCoroutines ();
					www.Dispose ();
					www = null;
					
					MessageBoxManager.GetInstance.AddMessageBox(MBStyle.DataLodingError, string.Empty);
					yield break;
				}
				
				
				if (UserInfoManager.GetInstance.storePetCollection.ResultCode [0].code.Equals (GlobalValue.ResultCode)) {
					foreach (StoreItem si in UserInfoManager.GetInstance.storePetCollection.StoreItem)
					{
						DownloadManager.GetInstance.ReqData (DownloadType.Texture, si.Texture1, 1, null, string.Empty);
					}
				} else {
					bError = true;
				}
				
				if (GlobalValue.IsLog)	Debug.Log ("ReqShopItem - Pet : " + UserInfoManager.GetInstance.userinfoCollection.ResultCode [0].code);
			} else {
				if (GlobalValue.IsLog)	Debug.LogError ("ReqShopItem - Pet : " + www.error);
				bError = true;
			}
		} else {
			if (GlobalValue.IsLog)	Debug.LogError ("ReqShopItem - Pet : " + www.error);
			bError = true;
		}

		www.Dispose ();
		www = null;
		fCheckTime = -1;
		
		CheckResultState (bError);

		yield return true;
	}

	/// <summary>
	/// 보조 도구 상점 아이템 데이타 불러오기
	/// </summary>
	IEnumerator ProcessStep11()
	{
		// Step 11 loads the helper shop, handled the same way as step 8.
		bool bError = false;
		fCheckTime = fDelayTime;
		
		WWWForm wForm = new WWWForm ();
		wForm.AddField ("Uid", WWWUtil.GetEncrypy (UserInfoManager.GetInstance.szUid) );
		wForm.AddField ("AuthToken", UserInfoManager.GetInstance.szServerToken);
		wForm.AddField ("LocaleCode", WWWUtil.GetEncrypy (((int)UserInfoManager.GetInstance.GetLocale()).ToString()));
		
		wForm.AddField ("Aidx", UserInfoManager.GetInstance.Seckeys[0]);
		
		string szGet = string.Empty;
		szGet = GlobalValue.szWebURL + "storeInfo/getStoreHelperInfoXml";

		WWW www = new WWW (szGet, wForm); 
		yield return www;
		
		if (GlobalValue.IsLog)	Debug.Log (www.text);
		if (www.error == null) {
			if ( string.IsNullOrEmpty( www.text ) == false  )
			{
				UserInfoManager.GetInstance.storeHelperCollection = WWWUtil.ReqConvertXML<StoreItemCollection> ( www.bytes );
				
				if (UserInfoManager.GetInstance.storeHelperCollection.ResultCode [0].code.Equals ("9999")) {
					StopAllCoroutines ();
					www.Dispose ();
					www = null;
					
					MessageBoxManager.GetInstance.AddMessageBox (MBStyle.LogInError, string.Empty);
					yield break;
				}
				
				if (UserInfoManager.GetInstance.storeHelperCollection.ResultCode [0].code.Equals ("0001")) {
					StopAllCoroutines ();
					www.Dispose ();
					www = null;
					
					MessageBoxManager.GetInstance.AddMessageBox(MBStyle.DataLodingError, string.Empty);
					yield break;
				}
				
				if (UserInfoManager.GetInstance.storeHelperCollection.ResultCode [0].code.Equals (GlobalValue.ResultCode)) {
					foreach (StoreItem si in UserInfoManager.GetInstance.storeHelperCollection.StoreItem)
					{
						DownloadManager.GetInstance.ReqData (DownloadType.Texture, si.Texture1, 1, null, string.Empty);
					}
				} else {
					bError = true;
				}
				
				if (GlobalValue.IsLog)	Debug.Log ("ReqShopItem - Helper : " + UserInfoManager.GetInstance.userinfoCollection.ResultCode [0].code);
			} else {
				if (GlobalValue.IsLog)	Debug.LogError ("ReqShopItem - Helper : " + www.error);
				bError = true;
			}
		} else {
			if (GlobalValue.IsLog)	Debug.LogError ("ReqShopItem - Helper : " + www.error);
			bError = true;
		}

		www.Dispose ();
		www = null;
		fCheckTime = -1;
		
		CheckResultState (bError);

		yield return true;
	}

	/// <summary>
	/// 소모품 상점 아이템 데이타 불러오기
	/// </summary>
	IEnumerator ProcessStep12()
	{
		// Step 12 loads the consumable shop, handled the same way as step 8.
		bool bError = false;
		fCheckTime = fDelayTime;

		WWWForm wForm = new WWWForm ();
		wForm.AddField ("Uid", WWWUtil.GetEncrypy (UserInfoManager.GetInstance.szUid) );
		wForm.AddField ("AuthToken", UserInfoManager.GetInstance.szServerToken);
		wForm.AddField ("LocaleCode", WWWUtil.GetEncrypy (((int)UserInfoManager.GetInstance.GetLocale()).ToString()));
		
		wForm.AddField ("Aidx", UserInfoManager.GetInstance.Seckeys[0]);

		string szGet = string.Empty;
		szGet = GlobalValue.szWebURL + "storeInfo/getStoreConsumeInfoXml";

		WWW www = new WWW (szGet, wForm); 
		yield return www;
		
		if (GlobalValue.IsLog)	Debug.Log (www.text);
		if (www.error == null) {
			if ( string.IsNullOrEmpty (www.text) == false  )
			{
				UserInfoManager.GetInstance.storeConsumeCollection = WWWUtil.ReqConvertXML<StoreItemCollection> ( www.bytes );
				
				if (UserInfoManager.GetInstance.storeConsumeCollection.ResultCode [0].code.Equals ("9999")) {
					StopAllCoroutines ();
					www.Dispose ();
					www = null;
					
					MessageBoxManager.GetInstance.AddMessageBox (MBStyle.LogInError, string.Empty);
					yield break;
				}
				
				if (UserInfoManager.GetInstance.storeConsumeCollection.ResultCode [0].code.Equals ("0001")) {
					StopAllCoroutines ();
					www.Dispose ();
					www = null;
					
					MessageBoxManager.GetInstance.AddMessageBox (MBStyle.DataLodingError, string.Empty);
					yield break;
				}
				
				if (UserInfoManager.GetInstance.storeConsumeCollection.ResultCode [0].code.Equals (GlobalValue.ResultCode)) {
					foreach (StoreItem si in UserInfoManager.GetInstance.storeConsumeCollection.StoreItem)
					{
						DownloadManager.GetInstance.ReqData (DownloadType.Texture, si.Texture1, 1, null, string.Empty);																	// 다운로드 매니져에 보냄 .ReqData 함수 수행!
					}
				} else {
					bError = true;
				}
				
				if (GlobalValue.IsLog)	Debug.Log ("ReqShopItem - Consume : " + UserInfoManager.GetInstance.userinfoCollection.ResultCode [0].code);
			} else {
				if (GlobalValue.IsLog)	Debug.LogError ("ReqShopItem - Consume : " + www.error);
				bError = true;
			}
		} else {
			if (GlobalValue.IsLog)	Debug.LogError ("ReqShopItem - Consume : " + www.error);
			bError = true;
		}

		www.Dispose ();
		www = null;
		fCheckTime = -1;
		
		CheckResultState (bError);

		yield return true;
	}

	/// <summary>
	/// 교환 상점 아이템 데이타 불러오기
	/// </summary>
	IEnumerator ProcessStep13()
	{
		// Step 13 loads the exchange shop, handled the same way as step 8.
		bool bError = false;
		
		fCheckTime = fDelayTime;
		
		WWWForm wForm = new WWWForm ();
		wForm.AddField ("Uid", WWWUtil.GetEncrypy (UserInfoManager.GetInstance.szUid) );
		wForm.AddField ("AuthToken", UserInfoManager.GetInstance.szServerToken);
		wForm.AddField ("LocaleCode", WWWUtil.GetEncrypy (((int)UserInfoManager.GetInstance.GetLocale()).ToString()));
		
		wForm.AddField ("Aidx", UserInfoManager.GetInstance.Seckeys[0]);

		string szGet = string.Empty;
		szGet = GlobalValue.szWebURL + "storeInfo/getStoreExchangeInfoXml";

		WWW www = new WWW (szGet, wForm); 
		yield return www;
		
		if (GlobalValue.IsLog)	Debug.Log (www.text);
		if (www.error == null) {
			if ( string.IsNullOrEmpty( www.text ) == false  )
			{
				UserInfoManager.GetInstance.storeExchangeCollection = WWWUtil.ReqConvertXML<StoreItemCollection> ( www.bytes );
				
				if (UserInfoManager.GetInstance.storeExchangeCollection.ResultCode [0].code.Equals ("9999")) {
					StopAllCoroutines ();
					www.Dispose ();
					www = null;
					
					MessageBoxManager.GetInstance.AddMessageBox (MBStyle.LogInError, string.Empty);
					yield break;
				}
				
				if (UserInfoManager.GetInstance.storeExchangeCollection.ResultCode [0].code.Equals ("0001")) {
					StopAllCoroutines ();
					www.Dispose ();
					www = null;
					
					MessageBoxManager.GetInstance.AddMessageBox (MBStyle.DataLodingError, string.Empty);
					yield break;
				}
				
				if (UserInfoManager.GetInstance.storeExchangeCollection.ResultCode [0].code.Equals (GlobalValue.ResultCode)) {
					foreach (StoreItem si in UserInfoManager.GetInstance.storeExchangeCollection.StoreItem)
					{
						DownloadManager.GetInstance.ReqData (DownloadType.Texture, si.Texture1, 1, null, string.Empty);
					}
				} else {
					bError = true;
				}
				
				if (GlobalValue.IsLog)	Debug.Log ("ReqShopItem - Exchange : " + UserInfoManager.GetInstance.userinfoCollection.ResultCode [0].code);
			} else {
				if (GlobalValue.IsLog)	Debug.LogError ("ReqShopItem - Exchange : " + www.error);
				bError = true;
			}
		} else {
			if (GlobalValue.IsLog)	Debug.LogError ("ReqShopItem - Exchange : " + www.error);
			bError = true;
		}
		
		www.Dispose ();
		www = null;
		fCheckTime = -1;
		
		CheckResultState (bError);

		yield return true;
	}

	/// <summary>
	/// 루비 상점 아이템 리스트
	/// </summary>
	IEnumerator ProcessStep14()
	{
		// Step 14 loads the paid shop the same way as step 8, and also sends the encrypted device
		// identifier.
		bool bError = false;
		fCheckTime = fDelayTime;
		
		WWWForm wForm = new WWWForm ();
		wForm.AddField ("Uid", WWWUtil.GetEncrypy (UserInfoManager.GetInstance.szUid) );
		wForm.AddField ("AuthToken", UserInfoManager.GetInstance.szServerToken);
		wForm.AddField ("LocaleCode", WWWUtil.GetEncrypy (((int)UserInfoManager.GetInstance.GetLocale()).ToString()));
		
		wForm.AddField ("Aidx", UserInfoManager.GetInstance.Seckeys[0]);
		wForm.AddField ("DeviceID", WWWUtil.GetEncrypy (SystemInfo.deviceUniqueIdentifier));
		
		string szGet = GlobalValue.szWebURL + "storeInfo/getStorePayInfoXml";

		WWW www = new WWW (szGet, wForm); 
		yield return www;

		if (GlobalValue.IsLog)	Debug.Log (www.text);
		
		if (www.error == null) {
			if ( string.IsNullOrEmpty( www.text ) == false  )
			{
				UserInfoManager.GetInstance.storePayCollection = WWWUtil.ReqConvertXML<StoreItemCollection> ( www.bytes );
				
				if (UserInfoManager.GetInstance.storePayCollection.ResultCode [0].code.Equals ("9999")) {
					StopAllCoroutines ();
					www.Dispose ();
					www = null;
					
					MessageBoxManager.GetInstance.AddMessageBox (MBStyle.LogInError, string.Empty);
					yield break;
				}
				
				if (UserInfoManager.GetInstance.storePayCollection.ResultCode [0].code.Equals ("0001")) {
					StopAllCoroutines ();
					www.Dispose ();
					www = null;
					
					MessageBoxManager.GetInstance.AddMessageBox (MBStyle.DataLodingError, string.Empty);
					yield break;
				}
				
				if (UserInfoManager.GetInstance.storePayCollection.ResultCode [0].code.Equals (GlobalValue.ResultCode)) {
					foreach (StoreItem si in UserInfoManager.GetInstance.storePayCollection.StoreItem) {
						DownloadManager.GetInstance.ReqData (DownloadType.Texture, si.Texture1, 1, null, string.Empty);
					}
				} else {
					bError = true;
				}
				
				if (GlobalValue.IsLog)	Debug.Log ("ReqShopItem - Pay : " + UserInfoManager.GetInstance.userinfoCollection.ResultCode [0].code);
			} else {
				if (GlobalValue.IsLog)	Debug.LogError ("ReqShopItem - Pay : " + www.error);
				bError = true;
			}
		} else {
			if (GlobalValue.IsLog)	Debug.LogError ("ReqShopItem - Pay : " + www.error);
			bError = true;
		}

		www.Dispose ();
		www = null;
		fCheckTime = -1;
		
		CheckResultState (bError);

		yield return true;
	}

	/// <summary>
	/// 게임 데이타 요청
	/// </summary>
	IEnumerator ProcessStep15()
	{
		// Step 15 loads shared game data. No result code is checked: any reply without a network
		// error is stored and counts as success.
		bool bError = false;
		fCheckTime = fDelayTime;
		
		WWWForm wForm = new WWWForm ();
		wForm.AddField ("dummy", string.Empty);

		string szGet = GlobalValue.szWebURL + "basicInfo/getGameDataXml";
		WWW www = new WWW (szGet, wForm); 
		yield return www;
		
		if (GlobalValue.IsLog)	Debug.Log (www.text);
		if (www.error == null) {
			UserInfoManager.GetInstance.gameDataCollection = WWWUtil.ReqConvertXML<GameDataCollection> ( www.bytes );
		} else {
			if (GlobalValue.IsLog)	Debug.LogError ("ReqGameData : " + www.error);
			bError = true;
		}

		www.Dispose ();
		www = null;
		fCheckTime = -1;
		
		CheckResultState (bError);

		yield return true;
	}

	/// <summary>
	/// 이벤트 팝업 요청 처리
	/// </summary>
	IEnumerator ProcessStep16()
	{
		// Step 16 loads event popups. Code 0001 means there is no event and the step still
		// advances; any other code except success is retried.
		bool bError = false;
		fCheckTime = fDelayTime;
		
		WWWForm wForm = new WWWForm ();
		wForm.AddField ("Uid", WWWUtil.GetEncrypy (UserInfoManager.GetInstance.szUid) );
		wForm.AddField ("AuthToken", UserInfoManager.GetInstance.szServerToken);
		wForm.AddField ("LocaleCode", WWWUtil.GetEncrypy (((int)UserInfoManager.GetInstance.GetLocale()).ToString()));
		
		wForm.AddField ("Aidx", UserInfoManager.GetInstance.Seckeys[0]);
		
		string szGet = GlobalValue.szWebURL + "eventInfo/getPopUpInfoXml";
		WWW www = new WWW (szGet, wForm);
		
		yield return www;
		
		if (GlobalValue.IsLog)	Debug.Log ("ReqEventInfo : " + www.text);
		if (www.error == null) {
			if ( string.IsNullOrEmpty( www.text ) == false  )
			{
				UserInfoManager.GetInstance.eventPopupCollection = WWWUtil.ReqConvertXML<PopupInfoCollection> ( www.bytes );

				if (UserInfoManager.GetInstance.eventPopupCollection.ResultCode [0].code.Equals (GlobalValue.ResultCode)) {
					if (GlobalValue.IsLog)	Debug.Log ("ReqEventInfo success : " + UserInfoManager.GetInstance.eventPopupCollection.ResultCode [0].code);
					if (GlobalValue.IsLog)	Debug.Log (www.text);
				}
				else if (UserInfoManager.GetInstance.eventPopupCollection.ResultCode [0].code.Equals ("0001")) {
					// 이벤트 없음
				}
				else {
					if (GlobalValue.IsLog)	Debug.Log ("ReqEventInfo code !0000 : " + UserInfoManager.GetInstance.eventPopupCollection.ResultCode [0].code);
					if (GlobalValue.IsLog)	Debug.Log (www.error);
					bError = true;
				}
			}
		} else {
			if (GlobalValue.IsLog)	Debug.LogError ("ReqEventInfo error : " + www.error);
			bError = true;
		}
		
		www.Dispose ();
		www = null;
		
		fCheckTime = -1;
		
		CheckResultState (bError);

		yield return true;
	}

	/// <summary>
	/// 공지사항 처리
	/// </summary>
	IEnumerator ProcessStep17()
	{
		// Step 17 fetches the notices and starts the notice pass when the result is success and at
		// least one notice exists; otherwise the code after the request calls
		// CompleteLoading(true). It never calls CheckResultState, so it has no retry.
		fCheckTime = fDelayTime;
		bool bComplete = false;
		
		WWWForm wForm = new WWWForm ();
		wForm.AddField ("Uid", WWWUtil.GetEncrypy (UserInfoManager.GetInstance.szUid) );
		wForm.AddField ("LocaleCode", WWWUtil.GetEncrypy (((int)UserInfoManager.GetInstance.GetLocale()).ToString()));
		
		wForm.AddField ("Aidx", UserInfoManager.GetInstance.Seckeys[0]);
		
		string szGet = GlobalValue.szWebURL + "noticeInfo/getNoticeInfoXml";
		WWW www = new WWW (szGet, wForm);

		yield return www;
		// The wait box opens after the reply arrives and is removed below, before any notice is
		// shown.
		int nMsg = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty);
		if (www.error == null) {
			if ( string.IsNullOrEmpty( www.text ) == false )
			{	
				UserInfoManager.GetInstance.noticeinfoCollection = WWWUtil.ReqConvertXML<NoticeInfoCollection> (www.bytes);
				if (GlobalValue.IsLog)	Debug.Log ("ReqNoticeInfo : " + UserInfoManager.GetInstance.noticeinfoCollection.ResultCode [0].code);
				// A success code with an empty NoticeInfo array also skips the notice pass.
				if (UserInfoManager.GetInstance.noticeinfoCollection.ResultCode [0].code.Equals (GlobalValue.ResultCode) && UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo.Length > 0) {
					bComplete = true;
				}
			} else {
				// An empty body shows a no-notice box whose close calls CompleteLoading.
				MessageBoxManager.GetInstance.AddMessageBox (MBStyle.Notice, "Notice", "공지내용이 없습니다", gameObject, "CompleteLoading");
			}
		} else {
			if (GlobalValue.IsLog)	Debug.LogError ("ReqNoticeInfo : " + www.error);
			ProcessError (0, "No Notice");
		}
		MessageBoxManager.GetInstance.RemoveMessageBox (nMsg);
		www.Dispose ();
		www = null;
		// When there are notices, ShowNotice takes over and ends in CompleteLoading after the last
		// one.
		if (bComplete) {
			ShowNotice();
		}
		else {
			CompleteLoading (true);
		}

		fCheckTime = -1;
		
		yield return true;
	}

	/// <summary>
	/// Download callback for an image notice. noticeCount still points at the notice being loaded,
	/// so the box is built from that entry; the wait box is removed, and only then does noticeCount
	/// move on. Closing the image box calls NextNotice.
	/// </summary>
	void NoticeImageDownComplete(Texture tex)
	{
		MessageBoxManager.GetInstance.AddImageBox(MBStyle.Notice_Image, UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo[noticeCount].CanDisable , UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo[noticeCount].DisableDay , UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [noticeCount].Title,tex,UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [noticeCount].Content, gameObject, "NextNotice");
		noticeLinkURL = UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [noticeCount].TargetLink;
		MessageBoxManager.GetInstance.RemoveMessageBox(nNoticeWaitMsgNumber);
		noticeCount++;
	}
	/// <summary>
	/// Runs each time a notice box closes. If the checkbox was ticked, it records or refreshes the
	/// mute entry for the notice just shown (noticeCount - 1) and saves the lists. It then shows
	/// the notice at noticeCount, skipping muted ones by calling itself, and calls CompleteLoading
	/// when none remain.
	/// </summary>
	void NextNotice()																																														// notice가 닫히면 이게 다시 실행됨.
	{
		// Split before any change below, so the skip check further down reads the lists as they
		// stood when this call began.
		string[] szNDI = szNoticeDisableIndex.ToString ().Split (new char[] { '|' });																															// 현재까지의 disableIndex 저장 된 거 가져옴
		string[] szNDD = szNoticeDisableDate.ToString ().Split (new char[] { '|' });																															// 현재까지의 disableDate 저장 된 거 가져옴.	
		if (bNowNoticeCheckboxStatus) {																																															// 현재 체크박스가 클릭되어있다면
			int comparison = 0;																																																	// 파일에 이전에 받아온 notice와 같은 타입의 notice가 없다는 의미
			int dateIndexCount = 0;																																																// 기존 저장된 notice들에 대한 날짜를 비교
			if(szNDI.Length > 0)																																																// noticeInfo.text 파일에 데이터가 적어도 하나 있다면
			{
				foreach (string stringIndex in szNDI) {
					if(stringIndex.Equals(string.Empty))																																										// 아무 내용도 없다면 탈출			
						break;
					int arrayIndex = int.Parse(stringIndex);																																									// 기존에 저장된 idx를 하나씩 정수형으로 가져옴
					if (arrayIndex == UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [noticeCount - 1].Idx) {																							// 기존에 저장되었던 것과 현재 보여준 notice의 Idx가 같은 경우
						comparison = -1;
						break;
					}
					dateIndexCount++;
				}
			}
			// A new Idx is appended, with a '|' separator only when the list is not empty.
			// Example: "12" plus Idx 15 becomes "12|15", and the date list grows in the same way.
			if (comparison == 0) {																																													// 기존에 노티하지 않도록 하겠다고 저장된 notice Idx가 없음.
				if (!szNoticeDisableIndex.ToString().Equals(string.Empty))																																						// 기존에 기록된 것이 없다면 구분자가 추가 되지 않도록 함.
				{
					szNoticeDisableIndex.Append('|');																																														// szNoticeDisableIndex에 구분선 '|' 추가
				}
				szNoticeDisableIndex.Append(UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [noticeCount - 1].Idx);																								// 새로 Idx 기록함.
				if (!szNoticeDisableDate.ToString().Equals(string.Empty))																																						// 마찬가지로 날짜도 기록함.
				{
					szNoticeDisableDate.Append('|');
				}
				// Stored in the short date format, which the skip checks read back with
				// Convert.ToDateTime.
				szNoticeDisableDate.Append(System.DateTime.Now.ToShortDateString());
				UserInfoManager.GetInstance.noticeInfo.noticeIndex = szNoticeDisableIndex.ToString();																									// UserInfoManager에 현재 Idx 리스트 저장
				UserInfoManager.GetInstance.noticeInfo.disableTime = szNoticeDisableDate.ToString();																									// UserInfoManager에 현재 날짜 리스트 저장
				UserInfoManager.GetInstance.WriteNoticeFile();																																							// UserInfoManager 내에 noticeInfo.text 파일에 해당 정보 저장
			} else { 																																																			// 최근 보여준 notice의 Idx와 기존에 저장된 Idx가 동일한 경우
				// An Idx already in the list has its date slot overwritten with today, and both
				// strings are rebuilt from the arrays. Example: "12|15" with dates "d1|d2", when
				// Idx 15 is ticked again, keeps "12|15" and becomes "d1|today".
				szNoticeDisableIndex.Length = 0;																																												// 깨끗히 비워주고
				szNoticeDisableDate.Length = 0;																																												// 깨끗히 비워주고
				szNDI [dateIndexCount] = UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [noticeCount - 1].Idx.ToString ();																				// 기존 index를 변경하여 저장.
				szNDD [dateIndexCount] = System.DateTime.Now.ToShortDateString ();																																					// 기존 Date 기록 변경
				int tempCount = 0;																																													// idx 이어붙이기위한 임시 변수
				foreach (string tempStr in szNDI) {
					if (tempCount != 0) {																																										// 첫 항목이 아니면 구분자 '|' 추가해줌.
						szNoticeDisableIndex.Append('|');
					}
					szNoticeDisableIndex.Append(tempStr);
					tempCount++;
				}
				tempCount = 0;																																														// 날짜를 이어붙이기 위한
				foreach (string tempStr in szNDD) {
					if (tempCount != 0) {
						szNoticeDisableDate.Append('|');
					}
					szNoticeDisableDate.Append(tempStr);
					tempCount++;
				}
				UserInfoManager.GetInstance.noticeInfo.noticeIndex = szNoticeDisableIndex.ToString ();																							// UserInfoManager의 Idx 기록 리스트를 수정시킴.	
				UserInfoManager.GetInstance.noticeInfo.disableTime = szNoticeDisableDate.ToString ();																							// UserInfoManager의 날짜 리스트도 수정시킴.
				UserInfoManager.GetInstance.WriteNoticeFile ();																																							// 저장된 file 내용 수정.
			}
		}
		// Reset so that the next box starts unticked unless the user ticks it.
		bNowNoticeCheckboxStatus = false;																																														// notice가 바뀔때마다 체크박스 값 reset
		// Looks up the next notice's Idx in the stored list, the same way ShowNotice does for the
		// first notice.
		if (szNDI.Length > 0 && UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo.Length > noticeCount) {																									// notice file 내용이 비어있지 않고 처리해야할 notice 개수가 남았다면 이하 내용 실행....
			int comparison = 0;
			int dateIndexCount = 0;
			foreach (string stringIndex in szNDI) {
				if(stringIndex.Equals(string.Empty))																																								// 기록이 비어있으면 탈출
					break;
				int arrayIndex = int.Parse(stringIndex);																																						// 기록된 idx를 integer 값으로 변환
				if (arrayIndex == UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [noticeCount].Idx) {																						// 기존에 저장된 Idx와 현재 받아온 Idx와 일치하는지?
					comparison = -1;
					break;
				}
				dateIndexCount++;
			}
			if (comparison == -1) {																																												// idx가 저장되어 있다면..
				// Same whole-day test as in ShowNotice. A muted notice still inside its DisableDay
				// span is skipped by advancing noticeCount and calling NextNotice again; the
				// checkbox is already cleared, so nothing is recorded for the skipped notice.
				if((System.DateTime.Now - Convert.ToDateTime(szNDD[dateIndexCount])).Days < UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [noticeCount].DisableDay)								// 보지 않기 설정을 한 notice의 경과된 날짜를 검증
				{
					if(UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo.Length > noticeCount)																				// 현재 보여줘야할 notice가 남았니?
					{
						noticeCount++;
						NextNotice();																																										// 다음것 보여줌
					} else {
						CompleteLoading(true);																																								// 더이상 보여주지 않아도 된다면 Loading Complete 시킴.
					}
					return;
				}
			}
			// A text notice opens at once and advances noticeCount, while an image notice waits
			// for NoticeImageDownComplete to advance it.
			if (UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [noticeCount].IsImage == 0) {																								// notice 받아오는게 이미지가 아니고 notice일 경우 이하 실행
				MessageBoxManager.GetInstance.AddMessageBox (MBStyle.Notice, UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [noticeCount].Title, UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [noticeCount].Content, gameObject, "NextNotice");
				noticeCount++;
			} else {
				nNoticeWaitMsgNumber = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty);
				DownloadManager.GetInstance.ReqData (DownloadType.Texture, UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [noticeCount].ImgUrl, -2, gameObject, "NoticeImageDownComplete");
				noticeLinkURL = UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [noticeCount].TargetLink;																				// 공지이미지를 터치했을때 연동될 웹페이지로 넘어가는 url 변경
			}
		}
		else if(UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo.Length > noticeCount){																												// 현재 보여줘야할 notice가 남았다면...
			if (UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [noticeCount].IsImage == 0) {																								// Notice를 가져왔고 그게 이미지가 아니라면
				MessageBoxManager.GetInstance.AddMessageBox (MBStyle.Notice, UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [noticeCount].Title, UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [noticeCount].Content, gameObject, "NextNotice");
				noticeCount++;
			} else {																																															// 이미지를 가져옴..
				nNoticeWaitMsgNumber = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty);
				DownloadManager.GetInstance.ReqData (DownloadType.Texture, UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [noticeCount].ImgUrl, -2, gameObject, "NoticeImageDownComplete");
				noticeLinkURL = UserInfoManager.GetInstance.noticeinfoCollection.NoticeInfo [noticeCount].TargetLink;																				// 공지이미지를 터치했을때 연동될 웹페이지로 넘어가는 url 변경
			}
		} else {																																															// 보여줄 notice가 더이상없다면..
			// No notices are left, so the pass ends and loading completes.
			CompleteLoading (true);
		}
	}

	/// <summary>
	/// Public handler for a tap on a notice image; it opens the link of the notice last prepared,
	/// if that notice has one.
	/// </summary>
	public void NoticeLinkURL()
	{
		if( noticeLinkURL != string.Empty )																																									// noticeLinkURL에 url이 존재할 경우
			Application.OpenURL( noticeLinkURL );																																							// 해당 url로 연결
	}

	/// <summary>
	/// 모든 정보를 다 받았을을 때.
	/// </summary>
	void CompleteLoading(bool bOK){
		// Leaves a wait box on screen while the scene load is pending; this method does not remove
		// it. When bOK is false, showing the box is all that happens.
		MessageBoxManager.GetInstance.AddMessageBox (MBStyle.Wait, string.Empty);
		if (bOK)
		{
			// UpdateCheckNextScene starts the scene load on the first frame where this flag is set
			// and DownloadManager.preloadState is Complete.
			bNextScene = true;

			if (GlobalValue.IsGameNet) {
				// Online mode starts the file preload here. Offline mode does not, so it proceeds
				// only once preloadState is already Complete.
				DownloadManager.GetInstance.PreloadFile();
			}
		}
	}

	IEnumerator ReqLoadLevel()
	{
		// Releases the asset bundles, waits 0.1 seconds, then starts the asynchronous load of
		// GameScene; the returned operation is not kept.
		AssetBundleManager.GetInstance.UnloadAssetBundles ();
		yield return new WaitForSeconds (0.1f);

		Application.LoadLevelAsync ("GameScene");

		yield return true;
	}

	/// <summary>
	/// 에러 발생시 처리
	/// </summary>
	void ProcessError(int nType = 0, string szError = "")
	{
		// Resets the retry budget and stops every coroutine on this component, which ends any
		// running step. It then shows an error box: -2 for a timeout before the step chain, -1 for
		// no connection, and otherwise a box carrying szError. It does not restart the flow.
		nRetryCount = 0;
		StopAllCoroutines ();

		NetworkStatus.GetInstance.Show (0, string.Empty);
		
		// 끊는다
		if (nType == -2) {
			MessageBoxManager.GetInstance.AddMessageBox (MBStyle.Error, string.Empty, "서버와 통신 상태가 지연되어 재시작합니다");
		}
		// 끊는다
		else if (nType == -1) {
			MessageBoxManager.GetInstance.AddMessageBox (MBStyle.Error, string.Empty, "네트워크 상태를 확인해 주세요!");
		} else
			
		{
			MessageBoxManager.GetInstance.AddMessageBox (MBStyle.Error, szError);
		}
	}

	/// <summary>
	/// 처음부터 다시 시작하기
	/// </summary>
	void CompleteRestart(bool bOK)
	{
		// Message-box callback that reloads scene 0, the first scene in the build, whatever bOK
		// is.
		Application.LoadLevel (0);
	}

	/// <summary>
	/// 리뷰보상 step 2 ... 
	/// </summary>
	IEnumerator ReqReview()
	{
		// Requests the review reward only when the login reply says a review was made (DidReview
		// 1) but not yet rewarded (DidReward 0).
		if (UserInfoManager.GetInstance.loginCollection.LoginCheck [0].DidReview == 1 &&
			UserInfoManager.GetInstance.loginCollection.LoginCheck [0].DidReward == 0) {
			yield return base.StartCoroutine(ReqReviewRewardInfo());
		}
		
		yield return true;
	}
	
	/// <summary>
	/// 리뷰보상 step
	/// </summary>
	IEnumerator ReqReviewRewardInfo()
	{
		// Posts the review reward claim and copies the outcome into both the login reply and
		// GlobalValue. Success shows the reward box and sets both flags to 1, 0001 clears both to
		// 0, and 0002 (already given) sets both to 1. 9999 stops all coroutines and shows the
		// login error box.
		WWWForm wForm = new WWWForm ();
		wForm.AddField ("Uid", WWWUtil.GetEncrypy (UserInfoManager.GetInstance.szUid) );
		wForm.AddField ("AuthToken", UserInfoManager.GetInstance.szServerToken);
		wForm.AddField ("Aidx", UserInfoManager.GetInstance.Seckeys[0]);
		
		//reward post
		string szGet = GlobalValue.szWebURL + "userInfo/setRewardXml";
		WWW www = new WWW (szGet, wForm);
		yield return www;
		
		if (GlobalValue.IsLog)	Debug.Log (www.text);
	
		if (www.error == null) {
			UserInfoManager.GetInstance.reviewRewardCollection = WWWUtil.ReqConvertXML<ReviewRewardCollection> ( www.bytes );
			
			if (UserInfoManager.GetInstance.reviewRewardCollection.ResultCode [0].code.Equals ("9999")) {
				StopAllCoroutines ();
				www.Dispose ();
				www = null;
				
				MessageBoxManager.GetInstance.AddMessageBox (MBStyle.LogInError, string.Empty);
				yield break;
			}

			// 정상 루비 지급
			if (UserInfoManager.GetInstance.reviewRewardCollection.ResultCode [0].code == GlobalValue.ResultCode) {
				RewardData data = new RewardData();
				data.szTitle = GlobalText.GetInstance.GetTitleText(136);
				data.goTarget = null;
				data.szMethod = string.Empty;
				data.rewardType = RewardData.RewardType.Event;
				// The reward box shows a fixed amount of 5 with the ruby image; the amount comes
				// from this string, not from the server reply.
				data.szRewardContent = "5";
				data.szRewardThumb = "ui_ruby_img.png";
				MessageBoxManager.GetInstance.AddMessageBoxData(MBStyle.Reward, data);
				UserInfoManager.GetInstance.loginCollection.LoginCheck [0].DidReview = 1;
				UserInfoManager.GetInstance.loginCollection.LoginCheck [0].DidReward = 1;

				GlobalValue.DidReview = 1;
				GlobalValue.DidReward = 1;
			}

			// 로직 처리 에러
			if (UserInfoManager.GetInstance.reviewRewardCollection.ResultCode [0].code == "0001") {
				GlobalValue.DidReview = 0;
				GlobalValue.DidReward = 0;
				UserInfoManager.GetInstance.loginCollection.LoginCheck [0].DidReview = 0;
				UserInfoManager.GetInstance.loginCollection.LoginCheck [0].DidReward = 0;
			}

			// 이미 지급한 후
			if (UserInfoManager.GetInstance.reviewRewardCollection.ResultCode [0].code == "0002") {
				UserInfoManager.GetInstance.loginCollection.LoginCheck [0].DidReview = 1;
				UserInfoManager.GetInstance.loginCollection.LoginCheck [0].DidReward = 1;

				GlobalValue.DidReview = 1;
				GlobalValue.DidReward = 1;
			}
		}
		
		www.Dispose ();
		www = null;
		
		yield return true;
	}

	/// <summary>
	/// 탈퇴 예정 계정(status 1) 다시 가입 확인
	/// </summary>
	void CompleteReSignNotice(bool bOk)
	{
		// Answer from the pending-withdrawal confirm box. OK moves past step 1 and resets
		// nUserStatus so that later results count as normal; cancel quits the application.
		if (bOk) {
			nCurStep++;
			nUserStatus = -1;															// nUserStatus 재가입 뒤에는 다시 초기화 시켜줌... 초기 값 -1
			ProcessNextStep ();
		} else {
			Application.Quit();
		}
	}
}
