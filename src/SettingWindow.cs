using UnityEngine;
using System.Collections;

public class SettingWindow : MonoBehaviour {
	
	public AgreementWindow agreementWindow;	
	public CouponWindow couponWindow;	
	public UILabel labelAppID;	
	public UILabel labelCurVer;	
	public UILabel labelNewVer;	
	public UILabel labelHelp;	
	public UICheckbox checkboxBG;	
	public UICheckbox checkboxFX;	
	public UICheckbox checkboxIC;	
	public UICheckbox checkboxPA;
    public UICheckbox checkboxLQ;
	public GameObject buttonCoupon;	
	SettingInfo info = new SettingInfo();

	// Use this for initialization
	void Awake () {

	}

	// Use this for initialization
	void Start () {

        if (labelAppID)
        {
            labelAppID.text = GlobalText.GetInstance.GetTitleText(127) + " : " + UserInfoManager.GetInstance.kakaoLocalUser.szUserID;
        }
        if (labelHelp)
        {
            labelHelp.text = GlobalText.GetInstance.GetTitleText(128) + " : help@support.example";
        }

        if (labelCurVer)
        {
			if(UserInfoManager.GetInstance.nCurVer < 10)
				labelCurVer.text = GlobalText.GetInstance.GetTitleText(129) + " : 1.0" + UserInfoManager.GetInstance.nCurVer;
			else if(UserInfoManager.GetInstance.nCurVer < 100)
				labelCurVer.text = GlobalText.GetInstance.GetTitleText(129) + " : 1." + UserInfoManager.GetInstance.nCurVer;
        }
	}

    void OnEnable()
    {
        gameObject.SetActive(true);
		buttonCoupon.SetActive(false);
        info.bUseBGSound = UserInfoManager.GetInstance.settingInfo.bUseBGSound;
        info.bUseFXSound = UserInfoManager.GetInstance.settingInfo.bUseFXSound;
        info.bInverseControl = UserInfoManager.GetInstance.settingInfo.bInverseControl;
        info.bUsePush = UserInfoManager.GetInstance.settingInfo.bUsePush;
        info.bLowQuality = UserInfoManager.GetInstance.settingInfo.bLowQuality;

        if (checkboxBG)
        {
            checkboxBG.isChecked = info.bUseBGSound;            
        }

        if (checkboxFX)
        {
            checkboxFX.isChecked = info.bUseFXSound;
        }

        if (checkboxIC)
        {
            checkboxIC.isChecked = info.bInverseControl;
        }

        if (checkboxPA)
        {
            checkboxPA.isChecked = info.bUsePush;
        }

        if (checkboxLQ)
        {
            checkboxLQ.isChecked = info.bLowQuality;
        }
    }

	public void SetInfo() {
		
		
	}
	void OnKakaoLogout() {
		AssetBundleManager.GetInstance.UnloadAssetBundles();
		NativeManager.Logout ();
        if (UserInfoManager.GetInstance.kakaoLocalUser.szNickname == "Guest")
        {
            UserInfoManager.GetInstance.listKakaoFriend.Clear();
            UserInfoManager.GetInstance.listAppKakaoFriend.Clear();

            MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, GlobalText.GetInstance.GetLocalMessage(6), "msgLogout", gameObject, "CompleteLogout");
        }
	}

    void CompleteLogout(bool bOK)
    {
        UserInfoManager.GetInstance.szAppFriendsList = string.Empty;
        NativeManager.bShowKakao = true;

        Application.LoadLevel(0);
    }

	void OnHideSettingWindow() {
        if (info.bUseBGSound != UserInfoManager.GetInstance.settingInfo.bUseBGSound || info.bUseFXSound != UserInfoManager.GetInstance.settingInfo.bUseFXSound || info.bInverseControl != UserInfoManager.GetInstance.settingInfo.bInverseControl || info.bUsePush != UserInfoManager.GetInstance.settingInfo.bUsePush || info.bLowQuality != UserInfoManager.GetInstance.settingInfo.bLowQuality)
        {
            UserInfoManager.GetInstance.WriteSettingFile();
        }



#if !USE_SIMPLE
        if (GetComponent<TweenPosition>())
        {
            TweenPosition tp = GetComponent<TweenPosition>();
            tp.Play(false);
        }
#endif
        StartCoroutine(ReqHide());
	}

    void OnCouponWindow()
    {
        if (info.bUseBGSound != UserInfoManager.GetInstance.settingInfo.bUseBGSound || info.bUseFXSound != UserInfoManager.GetInstance.settingInfo.bUseFXSound || info.bInverseControl != UserInfoManager.GetInstance.settingInfo.bInverseControl || info.bUsePush != UserInfoManager.GetInstance.settingInfo.bUsePush)
        {
            UserInfoManager.GetInstance.WriteSettingFile();
        }


#if !USE_SIMPLE
        if (GetComponent<TweenPosition>())
        {
            TweenPosition tp = GetComponent<TweenPosition>();
            tp.Play(false);
        }
#endif
        if (couponWindow)
        {
            couponWindow.gameObject.SetActive(true);
        }
        StartCoroutine(ReqHide());
    }

    void OnActivate(bool bActive)
    {
        if (checkboxBG)
        {
            if (UserInfoManager.GetInstance.settingInfo.bUseBGSound != checkboxBG.isChecked)
            {
                Debug.Log("bg : " + checkboxBG.isChecked);
                UserInfoManager.GetInstance.settingInfo.bUseBGSound = checkboxBG.isChecked;
                SoundManager.GetInstance.PlayLobbyBG(checkboxBG.isChecked);
            }
        }
        if (checkboxFX)
        {
            if (UserInfoManager.GetInstance.settingInfo.bUseFXSound != checkboxFX.isChecked)
            {
                Debug.Log("fx : " + checkboxFX.isChecked);
                UserInfoManager.GetInstance.settingInfo.bUseFXSound = checkboxFX.isChecked;
                SoundManager.GetInstance.MuteSound(UserInfoManager.GetInstance.settingInfo.bUseFXSound);
            }
        }
        if (checkboxIC)
        {
            if (UserInfoManager.GetInstance.settingInfo.bInverseControl != checkboxIC.isChecked)
            {
                Debug.Log("inverse : " + checkboxIC.isChecked);
                UserInfoManager.GetInstance.settingInfo.bInverseControl = checkboxIC.isChecked;
            }
        }
        if (checkboxPA)
        {
            if (UserInfoManager.GetInstance.settingInfo.bUsePush != checkboxPA.isChecked)
            {
                Debug.Log("push : " + checkboxPA.isChecked);
                UserInfoManager.GetInstance.settingInfo.bUsePush = checkboxPA.isChecked;
                NativeManager.togglePushAlert(UserInfoManager.GetInstance.settingInfo.bUsePush);
            }
        }
        if (checkboxLQ)
        {
            if (UserInfoManager.GetInstance.settingInfo.bLowQuality != checkboxLQ.isChecked)
            {
                Debug.Log("LowQuality : " + checkboxLQ.isChecked);
                UserInfoManager.GetInstance.settingInfo.bLowQuality = checkboxLQ.isChecked;
            }
        }
    }

	void OnUnregister() {
        MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK_Cancel, string.Empty, GlobalText.GetInstance.GetLocalMessage(23), string.Empty, gameObject, "ConfirmUnregister");
	}

	void ConfirmUnregister(bool bOK) {
		if(bOK) {
            GlobalValue.nUnregister = 1;
			NativeManager.Unregister ();
		}
	}

	void ConfirmExitGame() {
		Application.Quit();
	}

    void OnLinkHelpMail()
    {
        string szURL = "http://help.example/help/kal.jce?appId=";
        string szUid = "WELMEZA_" + UserInfoManager.GetInstance.kakaoLocalUser.szUserID;
        string szEncryptUid = WWWUtil.AES_encrypt(GlobalValue.KeyValue, GlobalValue.IvValue, szUid);

        Application.OpenURL(szURL + szEncryptUid);
        if(GlobalValue.IsLog)
			Debug.Log("Encrypt Uid ::: " + szEncryptUid);

    }

    void OnLinkHomepage()
    {
        string szURL = "http://homepage.example/gate/idcheck.jce?appId=";
        string szUid = "WELMEZA_" + UserInfoManager.GetInstance.kakaoLocalUser.szUserID;
        string szEncryptUid = WWWUtil.AES_encrypt(GlobalValue.KeyValue, GlobalValue.IvValue, szUid);
        
        Application.OpenURL(szURL + szEncryptUid);
        if(GlobalValue.IsLog)
			Debug.Log("Encrypt Uid ::: " + szEncryptUid);
        
    }

    private IEnumerator ReqHelp()
    {
        bool bComplete = false;
        WWWForm wForm = new WWWForm();
        wForm.AddField("uid", UserInfoManager.GetInstance.kakaoLocalUser.szUserID);
        string szGet = "http://help.example/help/kal.jce";
        WWW www = new WWW(szGet, wForm);
        yield return www;

        if (www.error == null)
        {
            bComplete = true;
        }
        yield return true;
    }

    public void ShowFromLobby()
    {
        if (GetComponent<TweenPosition>())
        {
            TweenPosition tp = GetComponent<TweenPosition>();
            tp.Play(true);
        }
    }

    private IEnumerator ReqHide()
    {
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
        yield return true;
    }
}
