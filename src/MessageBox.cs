/*
 * A single popup box that shows one of many dialog layouts, chosen by an MBStyle value, and
 * records which GameObject and method name should be called back. The SetMessage variants and
 * SetImage switch on the panel for the style, fill its labels and pick a button layout through
 * SetButton. SetMessageOption and SetMessageObject call SetMessage first and then add price icons,
 * price text or upgrade and reward details on top. Wait styles arm a 90-second countdown that
 * Update runs down. When it expires, Update deactivates the box and asks MessageBoxManager for an
 * Error or Warning box. Reward thumbnails arrive later through DownloadManager, which is given
 * this GameObject and the method name CompleteThumbnail.
 */
using UnityEngine;

/// <summary>
/// Content for a Reward popup; SetMessageObject casts its object argument to this type when the
/// style is Reward.
/// </summary>
public class RewardData
{
	/// <summary>
	/// The numeric values matter: SetMessageObject adds them to 30 to choose the title sprite, so
	/// Mission gives 30, Event 32 and Tutorial 35.
	/// </summary>
	public enum RewardType
	{
		Mission =0,
		Intimate,
		Event,
		Raking,
		Last,
		Tutorial
	}
	public RewardType rewardType;
	public string szTitle;
	public string szRewardContent;
	public string szRewardThumb;
	/// <summary>
	/// Passed through SetMessage to become the box's callback target and method name.
	/// </summary>
	public GameObject goTarget;
	public string szMethod;
}

/// <summary>
/// Content for an Upgrade popup. An nPossible of 1 selects szMethod and a white price, and any
/// other value selects szFailedMethod and a red price. An nPriceType of 1 shows the gold icon, 2
/// shows the cash icon, and other values leave both icons as they were.
/// </summary>
public class UpgradeData
{
	public string szTitle;
	public string szLvBefore;
	public string szLvAfter;

	public string szAttrTitle1;
	public string szAttrBefore1;
	public string szAttrAfter1;
	public string szAttrTitle2;
	public string szAttrBefore2;
	public string szAttrAfter2;
	public GameObject goTarget;
	public string szMethod;
	public string szFailedMethod;
	public int nPossible;
	public int nPriceType;
	public int nPrice;
}

/// <summary>
/// Every panel and button is a child object that the setters switch on or off; the fields below are
/// the scene references they use, and most are null-checked before use.
/// </summary>
public class MessageBox : MonoBehaviour 
{
	//배경레이어
	public GameObject goBGLayer;
	public GameObject goBGImageLayer;

	public GameObject goOK;
	public GameObject goOKCancel_OK;
	public GameObject goOKCancel_Cancel;
	public GameObject goYesNo_Yes;
	public GameObject goYesNo_No;

	public GameObject goImageButtonOK;

	public GameObject goCommon;
	public GameObject goImageCommon;

	//에러, 경고용
	public GameObject goSimple;
	public UILabel labelSimleMessage;

	//대기용
	public GameObject goWait;
	public UILabel labelWaitMessage;

	//공지용1(이벤트공지, 서버공지등에 사용)
	public GameObject goNotice;
	public UILabel labelNoticeTitle;
	public UILabel labelNoticeMessage;
	public UIButtonMessage noticeImageButtonMessage;
	[HideInInspector]
	public string cbMessage;

	//이미지 공지용(타이틀 전면에 보여주는 이미지 공지)
	public GameObject goNoticeImage;
	public UILabel labelNoticeImageTitle;
	public UICheckbox checkboxNotice;
	public UILabel disableDays; /*	만료일 */

	[HideInInspector]
	public string cbImage;
	public UITexture noticeImage;

	//돈없음 표시용
	public GameObject goNoMoney;
	public UISprite spriteNoMoneyGold;
	public UISprite spriteNoMoneyCash;
	public UILabel labelNoMoneyTitle;
	public UILabel labelNoMoneyMessage;

	//거래소 구매용에서 사용
	public GameObject goTrade;
	public UISprite spriteTradeGold;
	public UISprite spriteTradeCash;
	public UILabel labelTradeMessage;
	public UILabel labelTradePrice;
	public UILabel labelTip;

	//업그레이드 정보 표시용
	public GameObject goUpgrade;
	public UISprite spriteUpgradeGold;
	public UISprite spriteUpgradeCash;
	public UILabel labelUpgradePrice;
	public UILabel labelUpgradeTitle;
	public UILabel labelUpgradeBeforeLv;
	public UILabel labelUpgradeAfterLv;
	
	public UILabel labelUpgradeAttrTitle1;
	public UILabel labelUpgradeAttrBefore1;
	public UILabel labelUpgradeAttrAfter1;
	
	public UILabel labelUpgradeAttrTitle2;
	public UILabel labelUpgradeAttrBefore2;
	public UILabel labelUpgradeAttrAfter2;

	//초대, 쪽지, 미션용
	public GameObject goPost;
	public UILabel labelPostMessage;
	public UISprite spriteMessage;
	public UILabel labelPostTitle;

	//보상용
	public GameObject goReward;
	public UISprite spriteRewardTitle;
	public UILabel labelRewardText;
	public UILabel labelRewardComment;
	public UITexture textureRewardThumb;
		
	
	public UIScrollBar scrollNotice;
	/// <summary>
	/// Set true by each setter; Update only counts down while it is true, and the timeout clears
	/// it.
	/// </summary>
	public bool	 bActive;
	public string szMsgBoxName;
	/// <summary>
	/// OpenLinkURL does nothing while this is empty.
	/// </summary>
	public string linkURL = string.Empty;
	/// <summary>
	/// Stays -1 until SetID is called.
	/// </summary>
	public int nMessaeBoxID = -1;

	public GameObject goCallbackTarget;
	public string szCallbackMethod;
	[HideInInspector]
	public MBStyle	 eMBStyle;

	/// <summary>
	/// Seconds left before a wait box turns into an error box; a negative value means no countdown.
	/// The setters reset it to -1, and only the wait styles set it to 90.
	/// </summary>
	private float fAccumTime = -1f;

	//-------------------------------------------------
	void Awake()
	{
		bActive = false;
		
		// Routes the notice image button's message to the NetInfo object when both exist; Find
		// runs once to test and again to assign.
		if( GameObject.Find( "NetInfo" ) && noticeImageButtonMessage )
			noticeImageButtonMessage.target = GameObject.Find( "NetInfo" ).gameObject;
	}

	//-------------------------------------------------
	void Start () 
	{
		
	}
	
	//-------------------------------------------------
	void Update () 
	{
		if( bActive == false )
			return;

		if( eMBStyle != MBStyle.Wait && eMBStyle != MBStyle.SubWait )
			return;

		// No countdown is armed, for example after a setter was called with a non-wait style.
		if( fAccumTime < 0.0f )		
			return;

		// Time.deltaTime is the frame time in seconds, so 90 seconds at 60 fps takes about 5400
		// frames.
		fAccumTime -= Time.deltaTime;

		// Timeout: the box is deactivated and moved aside to local x 1000. A Wait box is then
		// replaced by an Error box and a SubWait box by a Warning box, each with an empty message.
		if( fAccumTime <= 0.0f )
		{
			bActive = false;
			transform.localPosition = new Vector3( 1000, 0f, -1f );
			//에러메시지 창으로 바꿔줌
			if( eMBStyle == MBStyle.Wait )
				MessageBoxManager.GetInstance.AddMessageBox( MBStyle.Error, string.Empty );
			else if( eMBStyle == MBStyle.SubWait )
				MessageBoxManager.GetInstance.AddMessageBox( MBStyle.Warning, string.Empty );
		}
	}

	void QuitGame()
	{
		// Application.Quit has no effect when running inside the Unity editor.
		Application.Quit();
	}

	//-------------------------------------------------
	void OnDisabled()
	{
		
	}

	//-------------------------------------------------
	public void SetName( string szName )
	{
		szMsgBoxName = szName;
	}

	//-------------------------------------------------
	public void SetID( int nID )
	{
		nMessaeBoxID = nID;		
	}

	//-------------------------------------------------
	public void SetImage( MBStyle eStyle, int checkboxEnable, int days, string szTitle, Texture szTexture, GameObject goTarget, string szMethod )
	{
		eMBStyle = eStyle;

		if( goBGImageLayer )
			goBGImageLayer.SetActive( true );

		if( goImageCommon )
			goImageCommon.SetActive( true );

		if( disableDays )
			disableDays.text = days.ToString() + GlobalText.GetInstance.GetLocalMessage( 87 );
		
		if( eStyle == MBStyle.Notice_Image )
		{
			if( goNoticeImage )
			{
				goCommon.SetActive( false );
				goNoticeImage.SetActive( true );
			}

			// Only 0 hides the checkbox; any other value leaves it in its current state.
			if( checkboxEnable == 0 )
			{
                checkboxNotice.gameObject.SetActive( false );
			}

			SetButton( 5 );

			cbImage = szTitle;

			if( noticeImage )
			{
				noticeImage.mainTexture = szTexture;

				// The width scale set in the scene is kept and the height is rescaled to keep the
				// texture's aspect. MakePixelPerfect sets the scale to the texture's pixel size,
				// so a 400x200 texture with scale x 300 ends at 300 by 300/400*200 = 150.
				float localScaleX = noticeImage.transform.localScale.x;
				noticeImage.MakePixelPerfect();
				noticeImage.transform.localScale = new Vector3( localScaleX, localScaleX / noticeImage.transform.localScale.x * noticeImage.transform.localScale.y, 1f );
			}
		}

		bActive = true;
	
		goCallbackTarget = goTarget;
		szCallbackMethod = szMethod;

		// This is the same timer reset as in SetMessage; the countdown only starts if a wait style
		// is passed here.
		fAccumTime = -1f;
		if( eMBStyle == MBStyle.Wait || eMBStyle == MBStyle.SubWait )
			fAccumTime = 90.0f;
	}

	public void OpenLinkURL( )
	{
		// Application.OpenURL hands the address to the platform, usually the default browser.
		if( linkURL != string.Empty )
		{
			Application.OpenURL( linkURL );
		}
	}


	//-------------------------------------------------
	public void SetMessage( MBStyle eStyle, string szTitle, string szMsg, GameObject goTarget, string szMethod )
	{
		eMBStyle = eStyle;

		if( goBGLayer )
			goBGLayer.SetActive( true );

		if( goCommon )
			goCommon.SetActive( true );

		if( eStyle == MBStyle.OK )
		{
			if( goSimple )
				goSimple.SetActive( true );

			SetButton( 0 );

			if( labelSimleMessage )
				labelSimleMessage.text = szMsg;
		}
		else if( eStyle == MBStyle.OK_Cancel )
		{
			if( goSimple )
				goSimple.SetActive( true );

			SetButton( 1 );

			if( labelSimleMessage )
				labelSimleMessage.text = szMsg;
		}
		else if( eStyle == MBStyle.Yes_No )
		{
			if( goSimple )
				goSimple.SetActive( true );

			SetButton( 4 );

			if( labelSimleMessage )
				labelSimleMessage.text = szMsg;
		}
		else if( eStyle == MBStyle.Wait )
		{
			// Wait styles hide the background again and show no buttons (layout 3); the 90-second
			// countdown set at the end applies to them.
			if( goBGLayer )
				goBGLayer.SetActive( false );

			if( goWait )
				goWait.SetActive( true );

			SetButton( 3 );

			if( labelWaitMessage )
				labelWaitMessage.text = szMsg;
		}
		else if( eStyle == MBStyle.SubWait )
		{
			if( goBGLayer )
				goBGLayer.SetActive( false );

			if( goWait )
				goWait.SetActive( true );

			SetButton( 3 );

			if( labelWaitMessage )
				labelWaitMessage.text = szMsg;
		}
		else if( eStyle == MBStyle.Notice )
		{
			if( goNotice )
				goNotice.SetActive( true );

			SetButton( 1 );

			if( labelNoticeTitle )
				labelNoticeTitle.text = szTitle;

			if( labelNoticeMessage )
				labelNoticeMessage.text = szMsg;
		}
		else if( eStyle == MBStyle.Notice_OK_Cancel )
		{
			if( goNotice )
				goNotice.SetActive( true );
			
			SetButton( 1 );

			// The title is kept in cbMessage, and the label shows fixed title text 124 only when a
			// non-empty title was passed; otherwise the label keeps its old text.
			cbMessage = szTitle;

			if( labelNoticeTitle && !string.IsNullOrEmpty( szTitle ) )
				labelNoticeTitle.text = GlobalText.GetInstance.GetTitleText(124);

			if( labelNoticeMessage )
				labelNoticeMessage.text = szMsg;
		}
		else if( eStyle == MBStyle.Trade )
		{
			if( goTrade )
				goTrade.SetActive( true );

			SetButton( 4 );

			if( labelTradeMessage )
				labelTradeMessage.text = szMsg;

			if( labelTip )
				labelTip.text = string.Empty;
		}
		else if( eStyle == MBStyle.Upgrade )
		{
			if( goUpgrade )
				goUpgrade.SetActive( true );

			// Upgrade hides the PopWindow and fills no labels here; the price and level details
			// come afterwards from SetMessageOption or SetMessageObject.
			if( GameObject.Find( "PopWindow" ).GetComponent<PopWindow>() )
			{
				GameObject.Find( "PopWindow" ).GetComponent<PopWindow>().HideWindowAtGameStart();
			}

			SetButton( 1 );
		}
		else if( eStyle == MBStyle.NoMoney )
		{
			if( goNoMoney )
				goNoMoney.SetActive( true );

			SetButton( 4 );

			if( labelNoMoneyTitle )
				labelNoMoneyTitle.text = szTitle;

			if( labelNoMoneyMessage )
				labelNoMoneyMessage.text = szMsg;
		}
		else if( eStyle == MBStyle.Error )
		{
			if( goSimple )
				goSimple.SetActive( true );

			SetButton( 0 );

			if( labelSimleMessage )
			{
				// With logging on, szTitle is added as detail below the message, for example
				// "Failed :\n 500".
				if( GlobalValue.IsLog )
					labelSimleMessage.text = szMsg + " :\n " + szTitle;
				else
					labelSimleMessage.text = szMsg;
			}
		}
		else if( eStyle == MBStyle.Warning )
		{
			if( goSimple )
				goSimple.SetActive( true );
			
			SetButton( 0 );
			
			if( labelSimleMessage )
			{
				if( GlobalValue.IsLog )
					labelSimleMessage.text = szMsg + " :\n " + szTitle;
				else
					labelSimleMessage.text = szMsg;
			}
		}
		else if( eStyle == MBStyle.BlockNotice )
		{
			if( goNotice )
				goNotice.SetActive( true );

			// BlockNotice shows only an OK button and the fixed title 124, ignoring szTitle.
			SetButton( 0 );

			if( labelNoticeTitle )
				labelNoticeTitle.text = GlobalText.GetInstance.GetTitleText(124);

			if( labelNoticeMessage )
				labelNoticeMessage.text = szMsg;
		}
		else if( eStyle == MBStyle.ReSign )
		{
			if( goNotice )
				goNotice.SetActive( true );

			SetButton( 1 );

			if( labelNoticeTitle )
				labelNoticeTitle.text = GlobalText.GetInstance.GetTitleText(124);

			if( labelNoticeMessage )
				labelNoticeMessage.text = szMsg;
		}
		else if( eStyle == MBStyle.Post )
		{
			// Post, Invite and Message share the post panel. They differ only in sprite 21, 22 or
			// 23 and in title text 121, 122 or 123.
			if( goPost )
				goPost.SetActive( true );

			if( labelPostMessage )
				labelPostMessage.text = szMsg;

			if( spriteMessage )
			{
				spriteMessage.spriteName = GlobalText.GetInstance.GetSpriteName(21);
				spriteMessage.MakePixelPerfect();
			}

			if( labelPostTitle )
				labelPostTitle.text = GlobalText.GetInstance.GetTitleText(121);

			SetButton( 4 );
		}
		else if( eStyle == MBStyle.Invite )
		{
			if( goPost )
				goPost.SetActive( true );

			if( labelPostMessage )
				labelPostMessage.text = szMsg;

			if( spriteMessage )
			{
				spriteMessage.spriteName = GlobalText.GetInstance.GetSpriteName(22);
				spriteMessage.MakePixelPerfect();
			}

			if( labelPostTitle )
				labelPostTitle.text = GlobalText.GetInstance.GetTitleText(122);

			SetButton( 4 );
		}
		else if( eStyle == MBStyle.Message )
		{
			if( goPost )
				goPost.SetActive( true );

			if( labelPostMessage )
				labelPostMessage.text = szMsg;

			if( spriteMessage )
			{
				spriteMessage.spriteName = GlobalText.GetInstance.GetSpriteName(23);
				spriteMessage.MakePixelPerfect();
			}

			if( labelPostTitle )
				labelPostTitle.text = GlobalText.GetInstance.GetTitleText(123);

			SetButton( 4 );
		}
		else if( eStyle == MBStyle.Reward )
		{
			if( goReward )
				goReward.SetActive( true );

			if( labelRewardText )
				labelRewardText.text = szTitle;

			if( labelRewardComment )
				labelRewardComment.text = szMsg;
			
			SetButton( 0 );		
		}

		// Every style records the callback here; the countdown is 90 seconds for the two wait
		// styles and disabled (-1) for the rest.
		bActive = true;
	
		goCallbackTarget = goTarget;
		szCallbackMethod = szMethod;

		fAccumTime = -1f;
		if( eStyle == MBStyle.Wait || eStyle == MBStyle.SubWait )
			fAccumTime = 90.0f;
	}

	//-------------------------------------------------
	private void SetButton( int nStyle )
	{
		if( nStyle == 0 )
		{
			if( goOK )
				goOK.SetActive( true );

			if( goOKCancel_OK )
				goOKCancel_OK.SetActive( false );

			if( goOKCancel_Cancel )
				goOKCancel_Cancel.SetActive( false );

			if( goYesNo_Yes )
				goYesNo_Yes.SetActive( false );

			if( goYesNo_No )
				goYesNo_No.SetActive( false );

			if( goImageButtonOK )
				goImageButtonOK.SetActive( false );
		}
		else if( nStyle == 1 )
		{
			if( goOK )
				goOK.SetActive( false );

			if( goOKCancel_OK )
				goOKCancel_OK.SetActive( true );

			if( goOKCancel_Cancel )
				goOKCancel_Cancel.SetActive( true );
			
			if( goYesNo_Yes )
				goYesNo_Yes.SetActive( false );
			
			if( goYesNo_No )
				goYesNo_No.SetActive( false );

			if( goImageButtonOK )
				goImageButtonOK.SetActive( false );
		}
		else if( nStyle == 3 )
		{
			if( goOK )
				goOK.SetActive( false );

			if( goOKCancel_OK )
				goOKCancel_OK.SetActive( false );

			if( goOKCancel_Cancel )
				goOKCancel_Cancel.SetActive( false );
			
			if( goYesNo_Yes )
				goYesNo_Yes.SetActive( false );
			
			if( goYesNo_No )
				goYesNo_No.SetActive( false );

			if( goImageButtonOK )
				goImageButtonOK.SetActive( false );
		}
		else if( nStyle == 4 )
		{
			if( goOK )
				goOK.SetActive( false );

			if( goOKCancel_OK )
				goOKCancel_OK.SetActive( false );

			if( goOKCancel_Cancel )
				goOKCancel_Cancel.SetActive( false );
			
			if( goYesNo_Yes )
				goYesNo_Yes.SetActive( true );
			
			if( goYesNo_No )
				goYesNo_No.SetActive( true );

			if( goImageButtonOK )
				goImageButtonOK.SetActive( false );
		}
		else if( nStyle == 5 )
		{
			if( goOK )
				goOK.SetActive( false );
			
			if( goOKCancel_OK )
				goOKCancel_OK.SetActive( false );
			
			if( goOKCancel_Cancel )
				goOKCancel_Cancel.SetActive( false );
			
			if( goYesNo_Yes )
				goYesNo_Yes.SetActive( false );
			
			if( goYesNo_No )
				goYesNo_No.SetActive( false );

			if( goImageButtonOK )
				goImageButtonOK.SetActive( true );
		}
	}

	//-------------------------------------------------
	private void SetPriceImage( MBStyle eStyle, int nPriceType )
	{
		UISprite cSpriteGold = null;
		UISprite cSpriteCash = null;
		
		if( eStyle == MBStyle.Trade )
		{
			cSpriteGold = spriteTradeGold;
			cSpriteCash = spriteTradeCash;
		}
		else if( eStyle == MBStyle.Upgrade )
		{
			cSpriteGold = spriteUpgradeGold;
			cSpriteCash = spriteUpgradeCash;
		}
		else if( eStyle == MBStyle.NoMoney )
		{
			cSpriteGold = spriteNoMoneyGold;
			cSpriteCash = spriteNoMoneyCash;
		}
		
		//골드
		if( nPriceType == 1 )
		{
			if( cSpriteGold )
				cSpriteGold.gameObject.SetActive( true );

			if( cSpriteCash )
				cSpriteCash.gameObject.SetActive( false );
		}
		//캐쉬
		else if( nPriceType == 2 )
		{
			if( cSpriteGold )
				cSpriteGold.gameObject.SetActive( false );
			
			if( cSpriteCash )
				cSpriteCash.gameObject.SetActive( true );
		}
	}

	//-------------------------------------------------
	public void SetMessage( MBStyle eStyle, int nPriceType, string szPrice, string szMsg, GameObject goTarget, string szMethod )
	{
		SetMessage( eStyle, szPrice, szMsg, goTarget, szMethod );

		SetPriceImage( MBStyle.Trade, nPriceType );
	}

	//-------------------------------------------------
	public void SetMessageOption( MBStyle eStyle, string szName, int nPriceType, string Price, string szComment, GameObject goTarget, string szMethod )
	{
		SetMessage( eStyle, szName, szComment, goTarget, szMethod );
		
		SetPriceImage( eStyle, nPriceType );

		if( eStyle == MBStyle.Trade )
		{
			if( labelTradePrice )
				labelTradePrice.text = string.Format( "{0:#,###}", int.Parse( Price ) );
		}
		else if( eStyle == MBStyle.Upgrade )
		{
			if( labelUpgradePrice )
				labelUpgradePrice.text = string.Format( "{0:#,###}", int.Parse( Price ) );
		}
	}

	/// <summary>
	/// Casts data to the type that matches the style, so passing the wrong type throws
	/// InvalidCastException; styles other than Reward and Upgrade do nothing.
	/// </summary>
	public void SetMessageObject( MBStyle eStyle, object data )
	{
		if( eStyle == MBStyle.Reward )
		{
			RewardData rewardData = (RewardData)data;
			SetMessage( eStyle, rewardData.szTitle, rewardData.szRewardContent, 
				rewardData.goTarget, rewardData.szMethod );
			
			if( spriteRewardTitle )
			{
				spriteRewardTitle.spriteName = GlobalText.GetInstance.GetSpriteName( ( 30 + (int)rewardData.rewardType ) );
				spriteRewardTitle.MakePixelPerfect();
			}

			if( textureRewardThumb )
			{
				if( GlobalValue.IsLog )
				{
					Debug.Log( rewardData.szRewardThumb );
					Debug.Log( "보상 썸네일 다운로드" );
				}
				// The texture is requested asynchronously; the result is delivered to
				// CompleteThumbnail on this GameObject, so the thumbnail appears after the box is
				// already shown.
				DownloadManager.GetInstance.ReqData( DownloadType.Texture, rewardData.szRewardThumb, 1, gameObject, "CompleteThumbnail" );
			}

			// After a reward the lobby's user info is refreshed, presumably so that balances shown
			// there change.
			if( GameObject.Find( "LobbyWindow" ).GetComponent<LobbyWindow>() )
			{
				GameObject.Find( "LobbyWindow" ).GetComponent<LobbyWindow>().RefreshUserInfo();
			}
		}
		else if( eStyle == MBStyle.Upgrade )
		{
			UpgradeData upgradData = (UpgradeData)data;

			// The failure branch keeps the same layout but routes the callback to szFailedMethod
			// and colours the price red.
			if( upgradData.nPossible == 1 )
			{
				SetMessage( eStyle, upgradData.szTitle, string.Empty, upgradData.goTarget, upgradData.szMethod );

				labelUpgradePrice.color = Color.white;
			}
			else
			{
				SetMessage( eStyle, upgradData.szTitle, string.Empty, upgradData.goTarget, upgradData.szFailedMethod );

				labelUpgradePrice.color = Color.red;
			}
			
			SetPriceImage( eStyle, upgradData.nPriceType );
			
			// The price is formatted with "#,###", so an nPrice of 0 leaves the label empty.
			if( labelUpgradePrice )
				labelUpgradePrice.text = string.Format( "{0:#,###}", upgradData.nPrice );

			if( labelUpgradeBeforeLv )
				labelUpgradeBeforeLv.text =	upgradData.szLvBefore;
			
			if( labelUpgradeAfterLv )
				labelUpgradeAfterLv.text = upgradData.szLvAfter;

			if( labelUpgradeTitle )
				labelUpgradeTitle.text = upgradData.szTitle;

			if( labelUpgradeAttrTitle1 )
				labelUpgradeAttrTitle1.text = upgradData.szAttrTitle1;
			
			if( labelUpgradeAttrBefore1 )
				labelUpgradeAttrBefore1.text = upgradData.szAttrBefore1;
			
			if( labelUpgradeAttrAfter1 )
				labelUpgradeAttrAfter1.text = upgradData.szAttrAfter1;

			if( labelUpgradeAttrTitle2 )
				labelUpgradeAttrTitle2.text = upgradData.szAttrTitle2;
			
			if( labelUpgradeAttrBefore2 )
				labelUpgradeAttrBefore2.text = upgradData.szAttrBefore2;
			
			if( labelUpgradeAttrAfter2 )
				labelUpgradeAttrAfter2.text = upgradData.szAttrAfter2;
		}
	}

	/// <summary>
	/// Receives the downloaded texture, which must be a Texture2D or the cast throws. It then shows
	/// the thumbnail object and gives it a new material using the "ex2D/Alpha Blended" shader for
	/// each call.
	/// </summary>
	void CompleteThumbnail( object data )
	{
		Texture2D thumb = (Texture2D)data;
		
		if( textureRewardThumb )
		{
			textureRewardThumb.gameObject.SetActive( true );
			textureRewardThumb.material = new Material( Shader.Find( "ex2D/Alpha Blended" ) );
			textureRewardThumb.material.mainTexture = thumb;
		}
	}
}
