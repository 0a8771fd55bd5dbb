/*
 * Drives a lobby window built from NGUI widgets that shows gold, ruby, play count as arrow icons,
 * intimacy, a countdown to the weekly ranking reset, and either the player's character, weapon and
 * pet or one of two helper slots. ShowInfo picks the view by number (0, 1 or 2) and fills the
 * labels from UserInfoManager's cached user info and store lists, requesting thumbnails from
 * DownloadManager with the name of a callback on this component. Refresh first fetches user info
 * from the server in a coroutine and then redraws. Preview models come in through SetCharacter,
 * SetHelper and SetPet, which destroy the models they replace. Update redraws the countdown about
 * once a minute.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class InvenWindow : MonoBehaviour
{
    public UILabel labelRefreshDate;
    public UILabel labelArrowTime;
    public UILabel labelPlayCount;
    
    /// <summary>
    /// Played forward by ShowInfo while GlobalValue.bChangeIntimateRate is set, and played
    /// backwards by TweenIntimateSliderEnd.
    /// </summary>
    public TweenScale tweenIntimateSlider;
    public UILabel labelGamePoint;
    public UILabel labelRuby;
    public UILabel labelIntimacy;
    public UISlider sliderIntimacy;
    public GameObject goSpriteArrow;
    public UILabel labelArrowCount;
    /// <summary>
    /// Placeholder put on both info thumbnails in the helper view until a matching store item's
    /// download replaces it.
    /// </summary>
    public Texture emptyTexture;
    
    // 캐릭터 설정 
    public UILabel labelInfo1;
    public UILabel labelInfo1Attr1;
    public UILabel labelInfo1Attr2;
    public UITexture textureThumbInfo1;
    
    // 무기 설정
    public UILabel labelInfo2Name;
    public UILabel labelInfo2Attr1;
    public UILabel labelInfo2Attr2;
    public UITexture textureThumbInfo2;
    
    // 펫 패널 
    public UILabel labelPet;
    public UILabel labelPetAttr1;
    public UILabel labelPetAttr2;
    public UILabel labelPetInfo;    
    public UITexture textureThumbPet;        
    public Material textureNoneMat;
    public UILabel labelMessageCount;
    public GameObject goPetPanel;
    
    /// <summary>
    /// SetUserInfo and SetHelperInfo rewrite the functionName these buttons send. In view 0 the two
    /// buttons buy a character and a weapon, and in views 1 and 2 they buy helpers.
    /// </summary>
    public UIButtonMessage buttonMessageInfo1;
    public UIButtonMessage buttonMessageInfo2;
    /// <summary>
    /// ShowInfo toggles this on every call, and it is active only while GameData[0].IsSupporter is
    /// 1.
    /// </summary>
    public GameObject supporterSet;
        
    public UILabel labelStart;
    public UILabel labelShop;
    public UILabel labelRank;
    
    /// <summary>
    /// Preview models currently on screen. Each Set method destroys the model it replaces, and
    /// RemoveCharacters clears all of them.
    /// </summary>
    private GameObject goInvenChar = null;
    private GameObject goInvenWeapon = null;
    private GameObject goInvenPet = null;
    private GameObject goInvenHelper = null;
    
    /// <summary>
    /// Local positions under this window. Pets fly at y 23 or run at y -75, and each weapon sits
    /// one z unit nearer than its character at the same x.
    /// </summary>
    private readonly Vector3 vInvenFlyingPetPos  = new Vector3(21, 23, -4);  
    private readonly Vector3 vInvenRunningPetPos = new Vector3(21, -75, -4); 
    private readonly Vector3 vInvenCharacterPos  = new Vector3(-41, -82, -2);
    private readonly Vector3 vInvenWeaponPos     = new Vector3(-41, -82, -3);
    private readonly Vector3 vInvenNakoPos       = new Vector3(-21, -82, -2);
    private readonly Vector3 vInvenNakoWeaponPos = new Vector3(-21, -82, -3);
    private readonly Vector3 vInvenHelperPos     = new Vector3(0, -82, -2);
    
    /// <summary>
    /// Seconds since the ranking countdown was last redrawn. Update redraws when this reaches 60,
    /// and ShowRankRefreshTime presets it to 60 minus the countdown's seconds.
    /// </summary>
    private float fRefreshAccum = 0;
    /// <summary>
    /// Which view ShowInfo last drew: 0 is the player's character, weapon and pet, and 1 or 2 is a
    /// helper slot.
    /// </summary>
    private int nIsNowShowing = 0;
    /// <summary>
    /// Arrow icons for the play count. After Start it holds the original icon plus four clones,
    /// five in all when goSpriteArrow is set.
    /// </summary>
    private List<GameObject> listArrowSprites = new List<GameObject>();
    /// <summary>
    /// Seconds a play count takes to recharge. Start replaces 480 with the server's
    /// PlayCountRefreshTime, and ShowArrowTime counts down from this value.
    /// </summary>
    private int nLimitTime = 480;
    
    public InvenWindow()
    {
        
    }

    /// <summary>
    /// Fills the three button captions from GlobalText messages 2, 3 and 4, skipping any label that
    /// is not assigned.
    /// </summary>
    void Awake()
    {
        if(null != labelRank)
        {
            labelRank.text = GlobalText.GetInstance.GetMessage(2);
        }
        
        if(null != labelStart)
        {
            labelStart.text = GlobalText.GetInstance.GetMessage(3);
        }
        
        if(null != labelShop)
        {
            labelShop.text = GlobalText.GetInstance.GetMessage(4);
        }
    }
    
    // Use this for initialization
    void Start()
    {
        // UserInfo[0] is read here without a null check, so user info must already be loaded when
        // this component starts.
        nLimitTime = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PlayCountRefreshTime;
        listArrowSprites.Add(goSpriteArrow);

        if (null != goSpriteArrow)
        {
            // Clones the arrow four times under the same parent, each 40 units further right. With
            // the original at x 0, the clones land at 40, 80, 120 and 160.
            for (int ii = 0; ii < 4; ii++)
            {
                GameObject goLoad = Instantiate(goSpriteArrow) as GameObject;

                goLoad.transform.parent        = goSpriteArrow.transform.parent;
                goLoad.transform.localScale    = goSpriteArrow.transform.localScale;
                goLoad.transform.localPosition = new Vector3(goSpriteArrow.transform.localPosition.x + (ii + 1) * 40,
                    goSpriteArrow.transform.localPosition.y,
                    goSpriteArrow.transform.localPosition.z);

                listArrowSprites.Add(goLoad);
            }
        }

        // Draws view 0 only after the arrows exist, because ShowInfo reaches SetArrowCount, which
        // indexes listArrowSprites.
        ShowInfo();
    }

    void Enable()
    {

    }

    public void Refresh()
    {   
       // Runs as a coroutine because the server request has to finish before the window is
       // redrawn.
       StartCoroutine(RefreshInvenWindow());
    }
    
    private IEnumerator RefreshInvenWindow()
    {
        // Draws the arrows from the cached play count first, so they show something while the
        // request is pending.
        SetArrowCount(UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PlayCount);
        // Passes -1 as the message box id, which ReqUserInfo removes when it finishes.
        yield return StartCoroutine(ReqUserInfo(-1));
        ShowInfo();
    }

    private IEnumerator ReqUserInfo(int nMsg)
    {
        WWWForm wForm = new WWWForm();
        // Uid, locale code and push token are wrapped by WWWUtil.GetEncrypy, while the auth token
        // and Seckeys[0] are sent as they are.
        wForm.AddField("Uid", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szUid));
        wForm.AddField("AuthToken", UserInfoManager.GetInstance.szServerToken);
        wForm.AddField("LocaleCode", WWWUtil.GetEncrypy(((int)UserInfoManager.GetInstance.GetLocale()).ToString()));
        wForm.AddField("RegistrationID", WWWUtil.GetEncrypy(NativeManager.GetPushDeviceToken()));
        wForm.AddField("Aidx", UserInfoManager.GetInstance.Seckeys[0]);   
               
        string szGet = GlobalValue.szWebURL + "userInfo/getUserInfoXml";
        WWW www = new WWW(szGet, wForm);
        yield return www;

        if (GlobalValue.IsLog)
        {
            Debug.Log(www.text);
        }

        if (null == www.error)
        {
            // The parsed reply replaces the shared user info before its result code is checked, so
            // later reads see the new data whatever the code is.
            UserInfoManager.GetInstance.userinfoCollection = WWWUtil.ReqConvertXML <UserInfoCollection>(www.bytes);
            // Code 9999 ends in the LogInError box. StopAllCoroutines also stops the
            // RefreshInvenWindow or RefreshAfterInvite that is waiting on this request, so nothing
            // after that wait runs.
            if (UserInfoManager.GetInstance.userinfoCollection.ResultCode[0].code.Equals("9999"))
            {
                StopAllCoroutines();
                www.Dispose();
                www = null;

                MessageBoxManager.GetInstance.RemoveMessageBox(nMsg);
                MessageBoxManager.GetInstance.AddMessageBox(MBStyle.LogInError, string.Empty);

                yield break;    //중복 로그인 등 이슈로 인한 강제 로그아웃 처리
            }
            else if (UserInfoManager.GetInstance.userinfoCollection.ResultCode[0].code.Equals(GlobalValue.ResultCode))
            {
                // ElapsedTime goes into the static UserInfoManager.fArrowAccumTime as seconds
                // spent toward the next play count. The countdown is shown only while PlayCount is
                // below the cap of 5.
                UserInfoManager.fArrowAccumTime = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].ElapsedTime;

                if (UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PlayCount < 5)
                {
                    ShowArrowTime(UserInfoManager.fArrowAccumTime);
                }
            }
        }

        // Reached on network errors and on every code other than 9999. It releases the request and
        // closes the waiting box.
        www.Dispose();
        www = null;

        MessageBoxManager.GetInstance.RemoveMessageBox(nMsg);
        yield return true;
    }
    
    /// <summary>
    /// nNum selects the view. With 0 it fills the character, weapon and pet and asks for their
    /// models. With 1 or 2 it removes the preview models and fills that helper slot. The ranking
    /// countdown is redrawn in every view.
    /// </summary>
    public void ShowInfo(int nNum = 0)
    {
        nIsNowShowing = nNum;
        
        if (UserInfoManager.GetInstance.gameDataCollection.GameData[0].IsSupporter == 1)
        {
            if (null != supporterSet)
            {
                supporterSet.SetActive(true);
            }
        }
        else
        {
            if (null != supporterSet)
            {
                supporterSet.SetActive(false);
            }
        }
        
    	if (nIsNowShowing == 0)
        {
            SetUserInfo();
            RequestCharacters(0);
        }
        else if (nIsNowShowing == 1)
        {
            RemoveCharacters();
            SetHelperInfo(1);
        }
        else
        {
            RemoveCharacters();
            SetHelperInfo(2);
        }
        
        ShowRankRefreshTime();
        
        // The flag stays set until TweenIntimateSliderEnd clears it, so every ShowInfo call until
        // then replays the tween.
        if(GlobalValue.bChangeIntimateRate)
        {
            tweenIntimateSlider.Play(true);
        }
    }
    
    /// <summary>
    /// Redraws the ranking countdown once at least 60 seconds have built up. The zero written after
    /// the call replaces the offset ShowRankRefreshTime just set, so redraws from Update follow a
    /// plain 60-second rhythm.
    /// </summary>
    void Update()
    {
        fRefreshAccum += Time.deltaTime;
        
        if(fRefreshAccum >= 60.0f)
        {
            ShowRankRefreshTime();
            fRefreshAccum = 0.0f;
        }
    }
    
    /// <summary>
    /// Plays the slider tween backwards and clears GlobalValue.bChangeIntimateRate, so ShowInfo
    /// stops replaying it.
    /// </summary>
    private void TweenIntimateSliderEnd()
    {
        tweenIntimateSlider.Play(false);
        GlobalValue.bChangeIntimateRate = false;
    }

    private void ShowRankRefreshTime()     // 랭킹집계시간 표시
    {
        // 매주 화요일 06시
        System.DateTime cuTime = System.DateTime.Now;
        // Uses local time. The span is computed against the exact current moment, seconds
        // included.
        int nowHour = cuTime.Hour;
        string strDayOfWeek = cuTime.DayOfWeek.ToString();

        int nCurDayOfWeek = 0;      // 0 == 일요일
        string strCurYearMon = string.Empty;
        string strTargetTime = string.Empty;
        string strTargetHour = "06:00:00";
        System.TimeSpan curTimeSpan = new System.TimeSpan();
        
        int nCheckDay = 0;
        
        // Maps the weekday name to 0 for Sunday through 6 for Saturday. DayOfWeek.ToString returns
        // these English enum names in any culture.
        switch (strDayOfWeek)
        {
        case "Sunday" :
            nCurDayOfWeek = 0;
            break;
        case "Monday" :
            nCurDayOfWeek = 1;
            break;
        case "Tuesday" :
            nCurDayOfWeek = 2;
            break;
        case "Wednesday" :
            nCurDayOfWeek = 3;
            break;
        case "Thursday" :
            nCurDayOfWeek = 4;
            break;
        case "Friday" :
            nCurDayOfWeek = 5;
            break;
        case "Saturday" :
            nCurDayOfWeek = 6;
            break;    
        }
        
        // On Sunday or Monday it steps one to seven days ahead and keeps the span to 06:00 on the
        // step that is a Tuesday. Monday 10:30 finds Tuesday on step one, a span of 19 h 30 min.
        if (2 > nCurDayOfWeek)
        {
            for (int ii = 0; ii < 7; ii++)
            {
                nCheckDay++;
                strCurYearMon = cuTime.AddDays(nCheckDay).ToString();
                // ToShortDateString keeps only the date, so 06:00:00 can be appended and the
                // result parsed back in the same culture.
                strTargetTime = System.DateTime.Parse(strCurYearMon).ToShortDateString() + " " + strTargetHour;
            
                if (System.DateTime.Parse(strCurYearMon).DayOfWeek.ToString() == "Tuesday")
                    curTimeSpan = System.DateTime.Parse(strTargetTime).Subtract(cuTime);
            }
        }
        else if (2 < nCurDayOfWeek)
        {
            // Wednesday to Saturday use the same search. Thursday 12:00 reaches Tuesday on step
            // five, which is 4 days 18 hours ahead.
            for (int ii = 0; ii < 7; ii++)
            {
                nCheckDay++;
                strCurYearMon = cuTime.AddDays(nCheckDay).ToString();
                strTargetTime = System.DateTime.Parse(strCurYearMon).ToShortDateString() + " " + strTargetHour;
            
                if (System.DateTime.Parse(strCurYearMon).DayOfWeek.ToString() == "Tuesday")
                    curTimeSpan = System.DateTime.Parse(strTargetTime).Subtract(cuTime);
            }
        }
        else
        {
            // On Tuesday before 06:00 the target is today, so 04:15 gives 1 h 45 min.
            if (nowHour < 6)
            {
                strCurYearMon = cuTime.ToString();
                strTargetTime = System.DateTime.Parse(strCurYearMon).ToShortDateString() + " " + strTargetHour;
                
                if (System.DateTime.Parse(strCurYearMon).DayOfWeek.ToString() == "Tuesday")
                    curTimeSpan = System.DateTime.Parse(strTargetTime).Subtract(cuTime);
            }
            else
            {
                // On Tuesday from 06:00 onward, the search lands on next Tuesday at step seven. At
                // 08:00 that is 6 days 22 hours.
                for (int ii = 0; ii < 7; ii++)
                {
                    nCheckDay++;
                    strCurYearMon = cuTime.AddDays(nCheckDay).ToString();
                    strTargetTime = System.DateTime.Parse(strCurYearMon).ToShortDateString() + " " + strTargetHour;
            
                    if (System.DateTime.Parse(strCurYearMon).DayOfWeek.ToString() == "Tuesday")
                        curTimeSpan = System.DateTime.Parse(strTargetTime).Subtract(cuTime);
                }
            }
        }

        // Presets the accumulator so the next 60-second threshold falls when the shown minute
        // changes. With 19:30:42 remaining it is set to 18, which triggers a redraw 42 seconds
        // later.
        fRefreshAccum = 60 - curTimeSpan.Seconds;
        
        if (GlobalValue.IsLog)
        {
            Debug.Log(fRefreshAccum + " : " + curTimeSpan);
        }
        
        // A zero day or hour part is left out, but minutes are always shown. A span of 0 days 3 h
        // 5 min prints as 3 and 5 with the suffixes from title texts 132 and 133.
        if (null != labelRefreshDate)
        {
            string strDay    = curTimeSpan.Days    + GlobalText.GetInstance.GetTitleText(131);
            if (0 == curTimeSpan.Days)
            {
                strDay = string.Empty;
            }
            string strHour   = curTimeSpan.Hours   + GlobalText.GetInstance.GetTitleText(132);
            if(0 == curTimeSpan.Hours)
            {
                strHour = string.Empty;
            }
            
            labelRefreshDate.text = strDay +strHour + curTimeSpan.Minutes + GlobalText.GetInstance.GetTitleText(133);
        }
    }

    /// <summary>
    /// fTime is the elapsed seconds toward the next play count, and what remains of nLimitTime is
    /// split into zero-padded minutes and seconds. With 480 and 125 elapsed, 355 remain and the
    /// label reads 05 : 55.
    /// </summary>
    public void ShowArrowTime(float fTime)      // 화살표 충전시간 표시
    {
        int nMinute = (nLimitTime - (int)fTime) / 60;
        int nSecond = (nLimitTime - (int)fTime) % 60;

        string strMinute = nMinute.ToString();
        string strSecond = nSecond.ToString();

        if (10 > nMinute)
        {
            strMinute = "0" + nMinute.ToString();
        }
        if (10 > nSecond)
        {
            strSecond = "0" + nSecond.ToString();
        }

        if (null != labelArrowTime)
        {
            // A negative time shows +N above the cap of 5 or MAX at exactly 5. Below 5 the label
            // keeps whatever text it had.
            if (0 > fTime) // 서버에서 아직 count 가 갱신 안됐음
            {
                UserInfo curInfo = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0];

                if (curInfo.PlayCount > 5)
                {
                    labelArrowTime.text = "+" + string.Format("{0:#,###}", (curInfo.PlayCount - 5));
                }
                else if (5 == curInfo.PlayCount)
                {
                    labelArrowTime.text = "MAX";
                }
            }
            else
            {
                if (nMinute > 0)
                {
                    labelArrowTime.text = strMinute + " : " + strSecond;

                }
                else
                {
                    labelArrowTime.text = "00 : " + strSecond;
                }
            }
        }
    }
    
    private IEnumerator ReqUpdatePlayCount()
    {
        yield return true;
    }

    /// <summary>
    /// Handlers for the three view buttons, which redraw the window in view 0, 1 and 2
    /// respectively.
    /// </summary>
    void OnCharacterButton()
    {
        ShowInfo();
    }

    void OnFirstButton()
    {
        ShowInfo(1);
    }

    void OnSecondButton()
    {
        ShowInfo(2);
    }
    
    /// <summary>
    /// Fills the shared labels for helper view nNum. Currency, play count and intimacy are drawn as
    /// in SetUserInfo, then both helper slots are filled from storeHelperCollection. Only slot nNum
    /// gets preview models. It returns early while user info is not loaded.
    /// </summary>
    public void SetHelperInfo(int nNum)
    {
        if(null == UserInfoManager.GetInstance.userinfoCollection)
        {
            return;
        }
        
        if(null == UserInfoManager.GetInstance.userinfoCollection.UserInfo)
        {
            return;
        }
        
        if (null != buttonMessageInfo1)
        {
            // Points both info buttons at the helper purchase handlers, and SetUserInfo points
            // them back.
            buttonMessageInfo1.functionName = "OnClickBuyHelper1";
        }

        if (null != buttonMessageInfo2)
        {
            buttonMessageInfo2.functionName = "OnClickBuyHelper2";
        }

        UserInfo curInfo = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0];
        
        // A rate of 100 or more is reduced by 100 on the shared UserInfo itself. A rate of 130 is
        // stored and shown as 30 %, with the slider at 0.3.
        if (curInfo.IntimateRate >= 100)
        {
            curInfo.IntimateRate = curInfo.IntimateRate - 100;
        }

        if (null != labelGamePoint)
        {
            // The #,### format prints nothing for 0 and groups thousands otherwise, so 12345
            // becomes 12,345 in a culture using commas. That is why 0 is written out explicitly.
            labelGamePoint.text = string.Format("{0:#,###}", curInfo.Gold);
            if (0 == curInfo.Gold)
            {
                labelGamePoint.text = "0";
            }
        }

        if (null != labelRuby)
        {
            labelRuby.text = string.Format("{0:#,###}", curInfo.Ruby);
            if (0 == curInfo.Ruby)
            {
                labelRuby.text = "0";
            }
        }

        if (null != labelPlayCount)
        {
            labelPlayCount.text = string.Format("{0:#,###}", curInfo.PlayCount);
            if (0 == curInfo.PlayCount)
            {
                labelPlayCount.text = "0";
            }
        }

        if (null != labelIntimacy)
        {
            labelIntimacy.text = curInfo.IntimateRate + " %";
        }
        
        if (null != sliderIntimacy)
        {
            sliderIntimacy.sliderValue = curInfo.IntimateRate / (float)100;
        }
        
        if ((null != labelInfo1))
        {
            // Placeholder texts 84 and 85 and the empty thumbnail stay in place when no store
            // helper matches HelperIndex1.
            labelInfo1.text = GlobalText.GetInstance.GetLocalMessage(84);

            if (null != textureThumbInfo1)
            {
                textureThumbInfo1.material = new Material(Shader.Find("Unlit/Transparent Colored"));
                textureThumbInfo1.material.mainTexture = emptyTexture;
            }
            if (null != labelInfo1Attr1)
            {
                labelInfo1Attr1.text = GlobalText.GetInstance.GetLocalMessage(85);
            }
            if (null != labelInfo1Attr2)
            {
                labelInfo1Attr2.gameObject.SetActive(false);
            }
  
            // The first helper whose HelperIndex equals HelperIndex1 fills the slot. Its models
            // are requested only when nNum is 1, so with no match view 1 has no preview. Its
            // thumbnail download, requested only while this GameObject is active, reports back to
            // CompleteThumbHelper1.
            foreach (StoreItem si in UserInfoManager.GetInstance.storeHelperCollection.StoreItem)
            {
                if (si.HelperIndex.Equals(curInfo.HelperIndex1))
                {
                    labelInfo1Attr1.text = si.HelperComment;
                    labelInfo1Attr2.gameObject.SetActive(false);

                    labelInfo1.text = "Lv." + curInfo.HelperLevel1 + " " + si.HelperName;

                    if(1 == nNum)
                    {
                        RequestCharacters(nNum);
                    }

                    if (gameObject.activeSelf)
                    {
                        DownloadManager.GetInstance.ReqData(DownloadType.Texture, si.Texture1, 1, gameObject, "CompleteThumbHelper1");
                    }

                    break;
                }
            }
        }

        // Slot 2 works like slot 1, using HelperIndex2, HelperLevel2 and CompleteThumbHelper2, and
        // requests models only when nNum is 2.
        if ((null != labelInfo2Name))
        {
            if (null != labelInfo2Name)
            {
                labelInfo2Name.text = string.Empty;
            }

            StoreItem info = new StoreItem();

            if (null != textureThumbInfo2)
            {
                textureThumbInfo2.material = new Material(Shader.Find("Unlit/Transparent Colored"));
                textureThumbInfo2.material.mainTexture = emptyTexture;
            }

            if (null != labelInfo2Name)
            {
                labelInfo2Name.text = GlobalText.GetInstance.GetLocalMessage(84);
            }
            if (null != labelInfo2Attr1)
            {
                labelInfo2Attr1.text = GlobalText.GetInstance.GetLocalMessage(85);
            }
            if (null != labelInfo2Attr2)
            {
                labelInfo2Attr2.gameObject.SetActive(false);
            }

            foreach (StoreItem si in UserInfoManager.GetInstance.storeHelperCollection.StoreItem)
            {
                if (si.HelperIndex == curInfo.HelperIndex2)
                {
                    labelInfo2Attr1.text = si.HelperComment;
                    labelInfo2Attr2.gameObject.SetActive(false);

                    labelInfo2Name.text = "Lv." + curInfo.HelperLevel2 + " " + si.HelperName;

                    if(2 == nNum)
                    {
                        RequestCharacters(nNum);
                    }

                    if (gameObject.activeSelf)
                    {
                        DownloadManager.GetInstance.ReqData(DownloadType.Texture, si.Texture1, 1, gameObject, "CompleteThumbHelper2");
                    }

                    break;
                }
            }
        }

        if (null != goPetPanel)
        {
            // The pet panel belongs to view 0 and is hidden for helpers.
            goPetPanel.SetActive(false);
        }

        // SetArrowCount lights up to five arrows and rewrites labelPlayCount. The time label then
        // gets text 55 at exactly 5 or +N above it (7 shows +2). Below 5 it is left for
        // ShowArrowTime.
        SetArrowCount(curInfo.PlayCount);
    
        if (5 == curInfo.PlayCount)
        {
            if (null != labelArrowTime)
            {
                labelArrowTime.text = GlobalText.GetInstance.GetLocalMessage(55);
            }
        }
        else if (curInfo.PlayCount > 5)
        {
            if (null != labelArrowTime)
            {
                labelArrowTime.text = "+" + string.Format("{0:#,###}", (curInfo.PlayCount - 5));
            }
        }

        // The message badge's parent is shown only for a positive MessageCount and is hidden at
        // zero or below.
        if (null != labelMessageCount)
        {
            labelMessageCount.transform.parent.gameObject.SetActive(true);

            int nCurMessageCount = curInfo.MessageCount;

            if (GlobalValue.IsLog)
            {
                Debug.Log("LabelMessageCount  : " + nCurMessageCount);
            }

            if (nCurMessageCount > 0)
            {
                labelMessageCount.text = nCurMessageCount.ToString();
            }
            else
            {
                labelMessageCount.transform.parent.gameObject.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Fills view 0 from the cached user info and the character, pet and weapon store lists. Each
    /// list is matched by index, the match's name is prefixed with the user's level (for example
    /// Lv.3 and the class name), and its thumbnail is requested. It returns early while user info
    /// is not loaded.
    /// </summary>
    public void SetUserInfo()
    {
        if(null == UserInfoManager.GetInstance.userinfoCollection)
        {
            return;
        }
        
        if(null == UserInfoManager.GetInstance.userinfoCollection.UserInfo)
        {
            return;
        }
        
        UserInfo curInfo = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0];
        
        if (null != buttonMessageInfo1)
        {
            // Points the info buttons at the character and weapon purchase handlers, replacing the
            // helper handlers SetHelperInfo set.
            buttonMessageInfo1.functionName = "OnClickBuyCharacter";
        }

        if (null != buttonMessageInfo2)
        {
            buttonMessageInfo2.functionName = "OnClickBuyWeapon";
        }

        // Same wrap as in SetHelperInfo. Whichever view draws first performs the single
        // subtraction on the shared value, so 130 becomes 30 and is not reduced again.
        if (curInfo.IntimateRate >= 100)
        {
            curInfo.IntimateRate = curInfo.IntimateRate - 100;
        }

        if (null != labelGamePoint)
        {
            labelGamePoint.text = string.Format("{0:#,###}", curInfo.Gold);
            if (0 == curInfo.Gold)
            {
                labelGamePoint.text = "0";
            }
        }

        if (null != labelRuby)
        {
            labelRuby.text = string.Format("{0:#,###}", curInfo.Ruby);
            if (0 == curInfo.Ruby)
            {
                labelRuby.text = "0";
            }
        }

        if (null != labelPlayCount)
        {
            labelPlayCount.text = string.Format("{0:#,###}", curInfo.PlayCount);
            if (0 == curInfo.PlayCount)
            {
                labelPlayCount.text = "0";
            }
        }

        if (null != labelIntimacy)
        {
            labelIntimacy.text = curInfo.IntimateRate + " %";
        }

        if (null != sliderIntimacy)
        {
            sliderIntimacy.sliderValue = curInfo.IntimateRate / (float)100;
        }

        // The character attributes show the user's AddGoldRate and AddScoreRate, not values from
        // the store item. If no class matches, the labels and thumbnail keep their earlier
        // content.
        if (null != labelInfo1)
        {
            foreach (StoreItem si in UserInfoManager.GetInstance.storeCharCollection.StoreItem)
            {
                if (si.ClassIndex.Equals(curInfo.ClassIndex))
                {
                    labelInfo1Attr1.text = GlobalText.GetInstance.GetTitleText(134) + " : +" + curInfo.AddGoldRate + "%";

                    labelInfo1Attr2.gameObject.SetActive(true);
                    labelInfo1Attr2.text = GlobalText.GetInstance.GetTitleText(135) + " : +" + curInfo.AddScoreRate + "%";

                    labelInfo1.text = "Lv." + curInfo.ClassLevel + " " + si.ClassName;

                    if (gameObject.activeSelf)
                    {
                        DownloadManager.GetInstance.ReqData(DownloadType.Texture, si.Texture1, 1, gameObject, "CompleteThumbChar");
                    }

                    break;
                }
            }
        }

        if (null != goPetPanel)
        {
            goPetPanel.SetActive(true);
        }

        // The pet labels start as placeholders 81 to 83 with both attribute lines visible. A
        // matching PetIndex hides those lines and shows the pet's comment, level and name.
        if (null != labelPet)
        {
            if (null != labelPet)
            {
                labelPet.text = GlobalText.GetInstance.GetLocalMessage(81);
            }
            if (null != labelPetAttr1)
            {
                labelPetAttr1.text = GlobalText.GetInstance.GetLocalMessage(82);
            }
            if (null != labelPetAttr2)
            {
                labelPetAttr2.text = GlobalText.GetInstance.GetLocalMessage(83);
            }
            if (null != labelPetInfo)
            {
                labelPetInfo.text = string.Empty;
            }

            labelPetAttr1.gameObject.SetActive(true);
            labelPetAttr2.gameObject.SetActive(true);

            foreach (StoreItem si in UserInfoManager.GetInstance.storePetCollection.StoreItem)
            {
                if (si.PetIndex == curInfo.PetIndex)
                {
                    labelPetAttr1.gameObject.SetActive(false);
                    labelPetAttr2.gameObject.SetActive(false);
                    labelPetInfo.text = si.PetComment;

                    labelPet.text = "Lv." + curInfo.PetLevel + " " + si.PetName;

                    if (gameObject.activeSelf)
                    {
                        DownloadManager.GetInstance.ReqData(DownloadType.Texture, si.Texture1, 1, gameObject, "CompleteThumbPet");
                    }

                    break;
                }
            }
        }

        if (null != labelInfo2Name)
        {
            if (null != labelInfo2Name)
            {
                labelInfo2Name.text = string.Empty;
            }
            if (null != labelInfo2Attr2)
            {
                labelInfo2Attr2.gameObject.SetActive(true);
            }

            StoreItem siChar = new StoreItem();

            foreach (StoreItem si in UserInfoManager.GetInstance.storeCharCollection.StoreItem)
            {
                if (si.ClassIndex == curInfo.ClassIndex)
                {
                    siChar = si;
                    break;
                }
            }

            // The weapon slot shows the user's AttackRadius and ShowAttackDelay after texts 49 and
            // 50. Without a match the name stays empty.
            foreach (StoreItem si in UserInfoManager.GetInstance.storeWeaponCollection.StoreItem)
            {
                if (si.WeaponIndex == curInfo.WeaponIndex)
                {
                    labelInfo2Attr1.text = GlobalText.GetInstance.GetLocalMessage(49) + " : " + curInfo.AttackRadius;
                    labelInfo2Attr2.text = GlobalText.GetInstance.GetLocalMessage(50) + " : " + curInfo.ShowAttackDelay;

                    labelInfo2Name.text = "Lv." + curInfo.WeaponLevel + " " + si.WeaponName;

                    if (gameObject.activeSelf)
                    {
                        DownloadManager.GetInstance.ReqData(DownloadType.Texture, si.Texture1, 1, gameObject, "CompleteThumbWeapon");
                    }
                    break;
                }
            }
        }

        // Applies the same arrow and time-label rules as SetHelperInfo.
        SetArrowCount(curInfo.PlayCount);
        if (curInfo.PlayCount == 5)
        {
            if (null != labelArrowTime)
            {
                labelArrowTime.text = GlobalText.GetInstance.GetLocalMessage(55);
            }
        }
        else if (curInfo.PlayCount > 5)
        {
            if (null != labelArrowTime)
            {
                labelArrowTime.text = "+" + string.Format("{0:#,###}", (curInfo.PlayCount - 5));
            }
        }

        if (null != labelMessageCount)
        {
            labelMessageCount.transform.parent.gameObject.SetActive(true);

            int nCurMessageCount = curInfo.MessageCount;

            if (GlobalValue.IsLog)
            {
                Debug.Log("LabelMessageCount  : " + nCurMessageCount);
            }

            if (nCurMessageCount > 0)
            {
                labelMessageCount.text = nCurMessageCount.ToString();
            }
            else
            {
                labelMessageCount.transform.parent.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Redraws only the play count, arrows, arrow-time label and gold from the cached user info,
    /// without a server request. A play count of 0 first formats as empty, but SetArrowCount then
    /// rewrites labelPlayCount as 0.
    /// </summary>
    public void SetInvenWindowAfterInvite()
    {
        UserInfo curInfo = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0];
        
        if (null != labelPlayCount)
        {
            labelPlayCount.text = string.Format("{0:#,###}", curInfo.PlayCount);
        }

        SetArrowCount(curInfo.PlayCount);
        if (curInfo.PlayCount == 5)
        {
            if (null != labelArrowTime)
            {
                labelArrowTime.text = GlobalText.GetInstance.GetLocalMessage(55);
            }
        }
        else if (curInfo.PlayCount > 5)
        {
            if (null != labelArrowTime)
            {
                labelArrowTime.text = "+" + string.Format("{0:#,###}", (curInfo.PlayCount - 5));
            }
        }

        if (null != labelGamePoint)
        {
            labelGamePoint.text = string.Format("{0:#,###}", curInfo.Gold);
            if (0 == curInfo.Gold)
            {
                labelGamePoint.text = "0";
            }
        }
    }

    /// <summary>
    /// Does the same redraw as SetInvenWindowAfterInvite, after ReqUserInfo has replaced the cached
    /// user info. If that request returns code 9999, this coroutine is stopped before it reaches
    /// the redraw.
    /// </summary>
    private IEnumerator RefreshAfterInvite()
    {
        yield return StartCoroutine(ReqUserInfo(-1));

        UserInfo curInfo = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0];
        
        if (null != labelPlayCount)
        {
            labelPlayCount.text = string.Format("{0:#,###}", curInfo.PlayCount);
        }

        SetArrowCount(curInfo.PlayCount);
        if (curInfo.PlayCount == 5)
        {
            if (null != labelArrowTime)
            {
                labelArrowTime.text = GlobalText.GetInstance.GetLocalMessage(55);
            }
        }
        else if (curInfo.PlayCount > 5)
        {
            if (null != labelArrowTime)
            {
                labelArrowTime.text = "+" + string.Format("{0:#,###}", (curInfo.PlayCount - 5));
            }
        }

        if (null != labelGamePoint)
        {
            labelGamePoint.text = string.Format("{0:#,###}", curInfo.Gold);
            if (0 == curInfo.Gold)
            {
                labelGamePoint.text = "0";
            }
        }
    }

    /// <summary>
    /// Asks the server to check the intimacy reward. On the success code it queues a Reward message
    /// box built from the first IntimateReward entry; otherwise it shows an OK box with local
    /// message 4 followed by the user's Uid. The waiting box nMsg is removed before either box is
    /// shown.
    /// </summary>
    private IEnumerator ReqIntimateReward(int nMsg)
    {
        bool bComplete = false;

        WWWForm wForm = new WWWForm();
        wForm.AddField("Uid", UserInfoManager.GetInstance.szUid);
        wForm.AddField("AuthToken", UserInfoManager.GetInstance.szServerToken);

        string szGet = GlobalValue.szWebURL + "userInfo/checkIntimateRateXml";
        WWW www = new WWW(szGet, wForm);
        yield return www;

        IntimateRewardCollection irc = new IntimateRewardCollection();

        if (null == www.error)
        {
            irc = WWWUtil.ReqConvertXML <IntimateRewardCollection>(www.bytes);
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

            // RewardType picks the thumbnail. Types 1 and 2 use sprite names 13 and 14. Types 3
            // and 5 look up a game item or a character by RewardItem, which also supplies the
            // content text. Any other type leaves both fields unset.
            if (1 == intimate.RewardType)
            {
                data.szRewardThumb = GlobalText.GetInstance.GetSpriteName(13);
            }
            else if (2 == intimate.RewardType)
            {
                data.szRewardThumb = GlobalText.GetInstance.GetSpriteName(14);
            }
            else if (3 == intimate.RewardType)
            {
                StoreItem si = UserInfoManager.GetInstance.GetStoreItem(PopStyle.GameItem, intimate.RewardItem);
                if (null != si)
                {
                    data.szRewardThumb = si.Texture1;
                    data.szRewardContent = si.ConsumeName;
                }
            }
            else if (5 == intimate.RewardType)
            {
                StoreItem si = UserInfoManager.GetInstance.GetStoreItem(PopStyle.Character, intimate.RewardItem);
                if (null != si)
                {
                    data.szRewardThumb = si.Texture1;
                    data.szRewardContent = si.ClassName;
                }
            }

            data.szTitle = GlobalText.GetInstance.GetLocalMessage(34);
            // No target object or callback method is attached to the box.
            data.goTarget = null;
            data.szMethod = string.Empty;
            data.rewardType = RewardData.RewardType.Intimate;

            MessageBoxManager.GetInstance.AddMessageBoxData(MBStyle.Reward, data);
        }
        else
        {
            MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, GlobalText.GetInstance.GetLocalMessage(4) + UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Uid);
        }

        yield return true;
    }

    /// <summary>
    /// Download callback for the character thumbnail. It casts data to Texture2D and shows it
    /// through a new material on the Unlit/Transparent Colored shader.
    /// </summary>
    private void CompleteThumbChar(object data)
    {
        Texture2D texture = (Texture2D)data;

        if (null != textureThumbInfo1)
        {
            textureThumbInfo1.material = new Material(Shader.Find("Unlit/Transparent Colored"));
            textureThumbInfo1.material.mainTexture = texture;
        }
    }

    /// <summary>
    /// Works like CompleteThumbChar but fills the pet thumbnail.
    /// </summary>
    private void CompleteThumbPet(object data)
    {
        Texture2D texture = (Texture2D)data;

        if (null != textureThumbPet)
        {
            textureThumbPet.material = new Material(Shader.Find("Unlit/Transparent Colored"));
            textureThumbPet.material.mainTexture = texture;
        }
    }

    /// <summary>
    /// Fills info slot 2 with the weapon thumbnail.
    /// </summary>
    private void CompleteThumbWeapon(object data)
    {
        Texture2D texture = (Texture2D)data;

        if (null != textureThumbInfo2)
        {
            textureThumbInfo2.material = new Material(Shader.Find("Unlit/Transparent Colored"));
            textureThumbInfo2.material.mainTexture = texture;
        }
    }

    /// <summary>
    /// Helper thumbnails reuse the character and weapon thumbnail widgets, because views 1 and 2
    /// draw helpers into info slots 1 and 2.
    /// </summary>
    private void CompleteThumbHelper1(object data)
    {
        Texture2D texture = (Texture2D)data;

        if (null != textureThumbInfo1)
        {
            textureThumbInfo1.material = new Material(Shader.Find("Unlit/Transparent Colored"));
            textureThumbInfo1.material.mainTexture = texture;
        }
    }

    private void CompleteThumbHelper2(object data)
    {
        Texture2D texture = (Texture2D)data;

        if (null != textureThumbInfo2)
        {
            textureThumbInfo2.material = new Material(Shader.Find("Unlit/Transparent Colored"));
            textureThumbInfo2.material.mainTexture = texture;
        }
    }

    /// <summary>
    /// Hides every arrow, writes the count label with the same zero rule as the other labels, then
    /// shows the first min(nCount, 5) arrows. A count of 8 shows all five, while 0 or a negative
    /// count shows none. Counts of 5 or more need listArrowSprites to hold five entries.
    /// </summary>
    public void SetArrowCount(int nCount)
    {
        foreach (GameObject go in listArrowSprites)
        {
            go.SetActive(false);
        }

        if (null != labelPlayCount)
        {
            labelPlayCount.text = string.Format("{0:#,###}", nCount);
            if (0 == nCount)
            {
                labelPlayCount.text = "0";
            }
        }
        
        if(nCount > 5)
        {
            nCount = 5;
        }

        for (int ii = 0; ii < nCount; ii++)
        {
            listArrowSprites[ii].SetActive(true);
        }
    }

    /// <summary>
    /// Destroys the character with its weapon, the helper and the pet.
    /// </summary>
    public void RemoveCharacters()
    {
        DestroyCharacter();
        DestroyHelper();
        DestroyPet();
    }

    /// <summary>
    /// Hands this window's GameObject and the view number (0 for character, 1 or 2 for a helper
    /// slot) to CharacterManager.AttachShop.
    /// </summary>
    public void RequestCharacters(int nNum)
    {
        CharacterManager.GetInstance.AttachShop(gameObject, nNum);
    }

    /// <summary>
    /// Replaces every preview model with goHelper at vInvenHelperPos. Unlike SetCharacter, it
    /// leaves the helper's parent and scale as given.
    /// </summary>
    public void SetHelper(GameObject goHelper)
    {
        DestroyCharacter();
        DestroyHelper();
        DestroyPet();

        goInvenHelper = goHelper;
        goInvenHelper.transform.localPosition = vInvenHelperPos;

        if (null != goInvenHelper)
        {
            goInvenHelper.SetActive(true);
        }
    }

    /// <summary>
    /// Replaces the character, weapon and helper but keeps any pet. Both models are parented to
    /// this window at unit scale and start their Run animation. isNako moves the pair 20 units
    /// right, to x -21 instead of -41.
    /// </summary>
    public void SetCharacter(GameObject goChar, GameObject goWeapon, bool isNako)
    {
        DestroyCharacter();
        DestroyHelper();

        goInvenChar   = goChar;
        goInvenWeapon = goWeapon;

        goInvenChar.transform.parent         = transform;
        goInvenChar.transform.localScale     = Vector3.one;
        goInvenWeapon.transform.parent       = transform;
        goInvenWeapon.transform.localScale   = Vector3.one;

        // In this case the weapon uses vInvenNakoWeaponPos, one step in front of the character.
        if (isNako)
        {
            goInvenChar.transform.localPosition     = vInvenNakoPos;
            goInvenWeapon.transform.localPosition   = vInvenNakoWeaponPos;
        }
        else
        {
            goInvenChar.transform.localPosition     = vInvenCharacterPos;
            goInvenWeapon.transform.localPosition   = vInvenWeaponPos;
        }

        if (null != goInvenChar)
        {
            goInvenChar.SetActive(true);

            PlayerAnimState playerAni = goInvenChar.GetComponent<PlayerAnimState>();
            if (null != playerAni)
            {
                playerAni.Play(XAnimationType.Run);
            }
        }

        if (null != goInvenWeapon)
        {
            goInvenWeapon.SetActive(true);

            WeaponAnimState weaponAni = goInvenWeapon.GetComponent<WeaponAnimState>();
            if (null != weaponAni)
            {
                weaponAni.Play(XAnimationType.Run);
            }
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, and the fields keep their references. Unity's
    /// null comparison treats those objects as null once they are destroyed.
    /// </summary>
    public void DestroyCharacter()
    {
        if (null != goInvenChar)
            Destroy(goInvenChar);

        if (null != goInvenWeapon)
            Destroy(goInvenWeapon);
    }

    public void DestroyHelper()
    {
        if (null != goInvenHelper)
            Destroy(goInvenHelper);
    }

    public void DestroyPet()
    {
        if (null != goInvenPet)
            Destroy(goInvenPet);
    }

    /// <summary>
    /// Replaces the pet model, parents it to this window and stops any iTween on it before placing
    /// it. The scale follows IsSuperPet: 0 gives the normal scale, any other value the super scale.
    /// </summary>
    public void SetPet(GameObject goPet)
    {
        if (null != goInvenPet)
            Destroy(goInvenPet);

        goInvenPet = goPet;

        if (null != goInvenPet)
        {
            goInvenPet.SetActive(true);
            goInvenPet.transform.parent = gameObject.transform;
            iTween.Stop(goInvenPet);

            if(0 == UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].IsSuperPet)
            {
                goInvenPet.transform.localScale = MovePet.vNormalPetScale;
            }
            else
            {
                goInvenPet.transform.localScale = MovePet.vSuperPetScale;
            }
            
            // MovementType 1 places the pet at the flying spot and bobs it with a looping 0.5 s
            // ping-pong tween toward its local y minus 25. From y 23 it swings to -2 and back. Any
            // other type stands at the running spot.
            if (1 == UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].MovementType)
            {
                goInvenPet.transform.localPosition = vInvenFlyingPetPos;

                iTween.MoveTo(goInvenPet, iTween.Hash("y", goPet.transform.localPosition.y - 25.0f,
                    "easeType", "easeInOutQuad", "loopType", "pingpong", "Time", 0.5f, "islocal", true));
            }
            else
            {
                goInvenPet.transform.localPosition = vInvenRunningPetPos;
            }
        }
    }
}
