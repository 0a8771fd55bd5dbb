/*
 * Runs a sliding store popup for characters, weapons, two helper slots, gold, play-count exchanges
 * and ruby packs. The player picks one entry, and the popup then buys it, equips it, relays it or
 * starts a trial through web requests. Tab handlers either fetch a store list (ReqPlayerInfo) or
 * call Show directly; Show rebuilds the grid via ShowItem and highlights an entry via Select. OK
 * or relay calls Show with -2 or -3, which passes the page still open to SelectItem or RelayItem,
 * and these start the purchase, equip, relay or trial coroutines. These steps share nMsgBoxID,
 * curPopStyle, curSelectPopStyle, szSelectItemCode and mSelectStoreItem, and the global bIsPop
 * flag blocks a second item-page request.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Slides in and out with a TweenPosition on the same object; if there is none, the content still
/// changes but the window does not move.
/// </summary>
public class PopWindow : MonoBehaviour 
{
	/////////////////////////////////////////////////////////////////////////////////
	////                      인스펙터에 입력할 내용                              ////
	/////////////////////////////////////////////////////////////////////////////////
	public CouponWindow couponWindow;

	/// <summary>
	/// Currency tabs: each OnClickBuy currency handler turns on one of these three and turns off
	/// the other two, to mark the open gold, ruby or arrow page.
	/// </summary>
	public UISprite spriteLayerBuyRuby;
	public UISprite spriteLayerBuyGold;
	public UISprite spriteLayerBuyArrow;
	
	/// <summary>
	/// Three title/value label pairs that Select fills per style; a Character entry, for example,
	/// uses the first two for AddScoreRate and AddGoldRate and leaves the third empty.
	/// </summary>
	public UILabel labelAttr1Title;
	public UILabel labelAttr1;
	
	public UILabel labelAttr2Title;
	public UILabel labelAttr2;
	
	public UILabel labelAttr3Title;
	public UILabel labelAttr3;
	
	public UILabel labelComment;

	/// <summary>
	/// Player's Gold and Ruby balances, written with thousands separators in ShowItem.
	/// </summary>
	public UILabel lableGamePoint;
	public UILabel lableCash;

	/// <summary>
	/// labelButtonText is set per page type in ShowItem; labelButton is set per entry in Select
	/// from the owned, in-use and trial flags.
	/// </summary>
	public UILabel labelButtonText;
	public UILabel labelButton;

	/// <summary>
	/// Relay button and its backdrop. ShowItem hides both, and Select shows them only for an owned,
	/// not-in-use, non-trial character when ClassInfo has more than two entries.
	/// </summary>
	public GameObject buttonRelay;
	public GameObject buttonBackgroundRelay;
	/// <summary>
	/// Third attribute row; Select turns it on and then off again for character and helper pages,
	/// so it stays visible only for weapons.
	/// </summary>
	public GameObject SpriteAttr3;

	public UISprite spriteSelect;
	public UISprite spriteTitle;
	public UILabel labelTitle;

	public UISprite spriteIsHave;
	public UISprite spriteIsUse;
	public UILabel labelSelectItemName;


	/// <summary>
	/// goExplain is shown for the character, weapon and helper pages, and goPays for the ruby, gold
	/// and play-count pages.
	/// </summary>
	public GameObject goExplain;
	public GameObject goPays;

	public UIGridEx gridItem;

	/// <summary>
	/// Page currently open; PopStyle.Last means closed. Show overwrites it only after handing off
	/// to SelectItem or RelayItem, so those still receive the page the player was on.
	/// </summary>
	private PopStyle curPopStyle = PopStyle.Last;
	/// <summary>
	/// Style of the purchase, equip or relay in progress. ConfirmBuy, CompleteConfirmBuy and
	/// ReqBuyItem read it after the confirm box returns, and ReqBuyItem and ReqRelayCharacter reset
	/// it to Last.
	/// </summary>
	private PopStyle curSelectPopStyle = PopStyle.Last;

	/// <summary>
	/// Template cloned once per grid entry; loaded in Start.
	/// </summary>
	private PopItem basePopItem;

	private TweenPosition twPosition;

	private bool bDrag;
	private bool bSelect;

	/// <summary>
	/// Id of the wait box opened by the current flow. Each new wait box overwrites it, and
	/// whichever step ends the flow (Show, ReqShopItem, ReqBuyItem, CompletePayment or an error
	/// branch) removes the box with this id.
	/// </summary>
	private int nMsgBoxID = -1;

	/// <summary>
	/// Copied from the selected PopItem. It is sent encrypted as the class, weapon, helper or
	/// exchange index, or passed as the product code to the ruby payment.
	/// </summary>
	private string szSelectItemCode;

	/// <summary>
	/// Store entry behind the highlighted PopItem. It is null when nothing is selected, and each
	/// request coroutine that reads it removes the wait box and stops early in that case.
	/// </summary>
	private StoreItem mSelectStoreItem = null;

	/// <summary>
	/// Entries built by network-mode ShowItem; Select un-highlights every entry in this list before
	/// marking the chosen one.
	/// </summary>
	System.Collections.Generic.List<PopItem> listPopItem = new System.Collections.Generic.List<PopItem>();
	private void Start()
	{
		// If Resources/Prefabs/PopItem cannot be loaded, basePopItem stays null.
		twPosition = GetComponent<TweenPosition>();
		GameObject goPopItem = Resources.Load("Prefabs/PopItem") as GameObject;
		if (goPopItem)
			basePopItem = goPopItem.GetComponent<PopItem>();
		
		// The owned and in-use badges start hidden.
		if (spriteIsHave)
			spriteIsHave.gameObject.SetActive(false);

		if (spriteIsUse)
			spriteIsUse.gameObject.SetActive(false);
	}

	private void Update()
	{
	}

	public void OnClickBuyCharacter()
	{
		// bIsPop is a guard: while an item-page fetch is pending, further clicks are ignored. It
		// is raised here and cleared by Show once the list is on screen.
		if (!GlobalValue.bIsPop)
		{
			GlobalValue.bIsPop = true;
			nMsgBoxID = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, "Wait", "Waiting...");
			curPopStyle = PopStyle.Character;
			StartCoroutine(ReqPlayerInfo(curPopStyle));
		}
	}

	public void OnClickBuyWeapon()
	{
		// Same guarded flow as the character tab, fetching the weapon store list.
		if (!GlobalValue.bIsPop)
		{
			GlobalValue.bIsPop = true;
			nMsgBoxID = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, "Wait", "Waiting...");
			curPopStyle = PopStyle.Weapon;
			StartCoroutine(ReqPlayerInfo(curPopStyle));
		}
	}

	public void OnClickBuyHelper1()
	{
		// Helper pages fetch the shared helper list; the slot (1 or 2) only affects filtering in
		// ShowItem and Select.
		if (!GlobalValue.bIsPop)
		{
			GlobalValue.bIsPop = true;
			nMsgBoxID = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, "Wait", "Waiting...");
			curPopStyle = PopStyle.Helper1;
			StartCoroutine(ReqPlayerInfo(curPopStyle));
		}
	}

	public void OnClickBuyHelper2()
	{
		if (!GlobalValue.bIsPop)
		{
			GlobalValue.bIsPop = true;
			nMsgBoxID = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, "Wait", "Waiting...");
			curPopStyle = PopStyle.Helper2;
			StartCoroutine(ReqPlayerInfo(curPopStyle));
		}
	}

	public void OnClickBuyGold()
	{
		// Currency pages raise bIsPop without checking it and fetch nothing: Show builds the page
		// from the cached exchange collection. Clicking the tab already open returns before the
		// tabs or the content change.
		GlobalValue.bIsPop = true;
		if (curPopStyle == PopStyle.Gold)
			return;

		if (spriteLayerBuyArrow)
			spriteLayerBuyArrow.gameObject.SetActive(false);

		if (spriteLayerBuyGold)
			spriteLayerBuyGold.gameObject.SetActive(true);

		if (spriteLayerBuyRuby)
			spriteLayerBuyRuby.gameObject.SetActive(false);
		
		// This wait box is passed to Show as nMsgID and removed there in the same call.
		int nMsg = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty);
		Show(true, PopStyle.Gold, nMsg);
	}

	public void OnClickBuyRuby()
	{
		// The ruby page reads the cached storePayCollection.
		GlobalValue.bIsPop = true;
		if (curPopStyle == PopStyle.Ruby)
			return;

		if (spriteLayerBuyArrow)
			spriteLayerBuyArrow.gameObject.SetActive(false);
		
		if (spriteLayerBuyGold)  
			spriteLayerBuyGold.gameObject.SetActive(false);

		if (spriteLayerBuyRuby)  
			spriteLayerBuyRuby.gameObject.SetActive(true);

		int nMsg = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty);
		Show(true, PopStyle.Ruby, nMsg);
	}

	public void OnClickBuyArrow()
	{
		// The arrow tab maps to PopStyle.PlayCount and reuses storeExchangeCollection; ShowItem
		// filters that list by ItemType.
		GlobalValue.bIsPop = true;
		if (curPopStyle == PopStyle.PlayCount)
			return;

		if (spriteLayerBuyArrow)
			spriteLayerBuyArrow.gameObject.SetActive(true);
		
		if (spriteLayerBuyGold)  
			spriteLayerBuyGold.gameObject.SetActive(false);

		if (spriteLayerBuyRuby)  
			spriteLayerBuyRuby.gameObject.SetActive(false);

		int nMsg = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty);
		Show(true, PopStyle.PlayCount, nMsg);
	}

	public void OnPopWindowRelay()
	{
		// Show reads negative ids as actions: -3 relays the open entry, -2 confirms it through
		// SelectItem, and -1 only closes.
		Show(false, PopStyle.Last, -3);
	}

	public void OnPopWindowOK()
	{
		// Weapons have a BuyLevel; when the player's ClassLevel is lower (for example 3 against
		// 5), an OK box appears and the window stays open with no purchase.
		if (curPopStyle == PopStyle.Weapon && mSelectStoreItem != null && UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].ClassLevel < mSelectStoreItem.BuyLevel)
		{
			MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, GlobalText.GetInstance.GetLocalMessage(35));
			return;
		}

		Show(false, PopStyle.Last, -2);
	}

	public void OnPopWindowCancel()
	{
		// Cancel on a currency page also opens the coupon window before the popup slides out.
		if (curPopStyle == PopStyle.Ruby || curPopStyle == PopStyle.Gold || curPopStyle == PopStyle.PlayCount)
		{
			if (GlobalValue.IsLog)
				Debug.Log("쿠폰등록창을 띄우자");

			if (couponWindow)
				couponWindow.gameObject.SetActive(true);
		}
		Show(false, PopStyle.Last, -1);
	}

	/// <summary>
	/// Closes like cancel, but does not open the coupon window.
	/// </summary>
	private void OnPopWindowExit()
	{
		Show(false, PopStyle.Last, -1);
	}

	public void Show(bool bShow, PopStyle eStyle, int nMsgID)
	{
		// Clearing bIsPop first re-enables the tab buttons, however Show was reached.
		GlobalValue.bIsPop = false;
		
		if (gridItem.transform.parent)
		{
			// The scroll panel returns to the origin with a zero clip offset. Its SpringPanel is
			// disabled so a spring still moving from the last page cannot pull the new list away
			// from the start.
			UIPanel panel = gridItem.transform.parent.GetComponent<UIPanel>();
			if (panel)
			{
				panel.transform.localPosition = Vector3.zero;
				panel.clipRange = new Vector4(0.0f, 0.0f, panel.clipRange.z, panel.clipRange.w);
			}
			
			SpringPanel sp = panel.GetComponent<SpringPanel>();
			if (sp)
				sp.enabled = false;
		}

		//선택상점창아이템선택
		if (bShow)
			mSelectStoreItem = null;

		// Opening clears the previous selection so Select starts fresh. Closing keeps it, because
		// SelectItem and RelayItem read mSelectStoreItem.
		if (bShow)
		{
			ShowItem(eStyle);
		}
		else
		{
			// curPopStyle still holds the page the player was on here. It is replaced by eStyle
			// (Last when closing) only after this dispatch.
			if (nMsgID == -2)
			{
				SelectItem(curPopStyle);
			}
			else if(nMsgID == -3)
			{
				RelayItem(curPopStyle);
			}
		}
		
		// Example: OK on the Weapon page runs SelectItem(Weapon), and only then does curPopStyle
		// become Last.
		curPopStyle = eStyle;
		
		// Play(true) runs the tween forward to slide in; Play(false) runs it in reverse to slide
		// out.
		if (twPosition)
			twPosition.Play(bShow);
		
		// Closes the wait box whose id the caller passed, such as the one opened by a tab click or
		// by ShowPopWindow.
		MessageBoxManager.GetInstance.RemoveMessageBox(nMsgID);
		MessageBoxManager.GetInstance.RemoveMessageBox(nMsgID);
	}	

	public void HideWindowAtGameStart()
	{
		// Closes the popup without starting a purchase or a relay.
		Show(false, PopStyle.Last, -1);
	}

	private void OnHideWindow()
	{
		// Does nothing while bDrag is set; otherwise slides out and clears the selection, the item
		// code and the page style.
		if (bDrag)
			return;
		
		if (twPosition)
			twPosition.Play(false);

		nMsgBoxID = -1;
		szSelectItemCode = string.Empty;

		mSelectStoreItem = null;

		curPopStyle = PopStyle.Last;

		bDrag = false;
	}

	private void ShowItem(PopStyle eStyle)
	{
		// Clears the guard again for callers that reach ShowItem directly.
		GlobalValue.bIsPop = false;
		
		if (goExplain)
		{
			// The explanation panel is off by default and on only for the character, weapon and
			// helper pages.
			goExplain.SetActive(false);
			if (eStyle == PopStyle.Character
			    || eStyle == PopStyle.Weapon
			    || eStyle == PopStyle.Helper1 || eStyle == PopStyle.Helper2)
				goExplain.SetActive(true);
		}
		
		// Currency pages swap in their own button caption and show the payment panel; item pages
		// keep the default caption with the panel hidden.
		if (labelButtonText)
			labelButtonText.text = GlobalText.GetInstance.GetLocalMessage(72);
		
		//결제
		if (goPays)
			goPays.SetActive(false);
		if (eStyle == PopStyle.Ruby || eStyle == PopStyle.Gold || eStyle == PopStyle.PlayCount)
		{
			if (goPays)
				goPays.SetActive(true);
			if (labelButtonText)
				labelButtonText.text = GlobalText.GetInstance.GetLocalMessage(71);
		}
		
		
		// Without the game network, the grid gets five sample entries built from placeholder
		// strings. They are not added to listPopItem and nothing is selected, so the attribute
		// labels keep their old text.
		if (!GlobalValue.IsGameNet)
		{
			if (gridItem)
			{
				// Children are destroyed from the last index down. DestroyImmediate removes a
				// child at once and shrinks childCount, so counting up would skip every other
				// child.
				for (int i = gridItem.transform.childCount - 1; i >= 0; --i)
				{
					Transform tr = gridItem.transform.GetChild(i);
					DestroyImmediate(tr.gameObject);
				}
				
				gridItem.Reposition();
			}

			for (int i = 0; i < 5; ++i)
			{
				PopItem popItem = Instantiate(basePopItem) as PopItem;
				popItem.transform.parent = gridItem.transform;
				popItem.transform.localScale = Vector3.one;
				popItem.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
				popItem.name = "PopItem_" + i;
				StoreItem storeItem = new StoreItem();
				storeItem.ClassName = "캐릭터이름" + i;
				storeItem.ClassComment = "캐릭터설명 " + i;
				storeItem.WeaponName = "무기이름" + i;
				storeItem.WeaponComment = "무기설명 " + i;
				storeItem.PetName = "펫이름" + i;
				storeItem.PetComment = "펫설명 " + i;
				storeItem.ExchangeName = "골드" + i;
				storeItem.ExchangeComment = "골드설명 " + i;
				
				storeItem.PayName = "보석" + i;
				storeItem.PayComment = "보석설명" + i;
				
				popItem.SetInfo(storeItem, string.Empty, eStyle);
			}
			
			gridItem.Reposition();
			
			return;
		}

		if (spriteSelect)
			spriteSelect.gameObject.SetActive(false);

		if (labelComment)
			labelComment.text = "Loading...";
		
		// The format "{0:#,###}" turns 12345 into "12,345" but gives an empty string for 0, which
		// is why 0 is written as "0" explicitly.
		if (lableGamePoint)
		{
			lableGamePoint.text = string.Format("{0:#,###}", UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Gold);
			if (UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Gold == 0)
				lableGamePoint.text = "0";
		}

		if (lableCash)
		{
			lableCash.text = string.Format("{0:#,###}", UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Ruby);
			if (UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Ruby == 0)
				lableCash.text = "0";
		}
			
		if (spriteTitle)
		{
			// The title sprite and text are looked up by the style's integer value;
			// MakePixelPerfect resizes the sprite to its native size.
			spriteTitle.spriteName = GlobalText.GetInstance.GetSpriteName((int)eStyle);
			spriteTitle.MakePixelPerfect();
		}

		if (labelTitle)
			labelTitle.text = GlobalText.GetInstance.GetTitleText((int)eStyle);

		//이곳부터 구매처리
		if (labelAttr1Title)
			labelAttr1Title.text = string.Empty;
		
		if (labelAttr1)
			labelAttr1.text = string.Empty;

		if (labelAttr2Title)
			labelAttr2Title.text = string.Empty;
		
		if (labelAttr2)
			labelAttr2.text = string.Empty;

		//컨테이너비우고 시작하자
		if (gridItem)
		{
			for (int i = gridItem.transform.childCount - 1; i >= 0; --i)
			{
				Transform tr = gridItem.transform.GetChild(i);
				DestroyImmediate(tr.gameObject);
			}
			
			gridItem.Reposition();
		}
		
		// Each style reads the collection last cached by ReqPlayerInfo or ReqShopItem; Gold and
		// PlayCount share storeExchangeCollection.
		StoreItem[] storeItemList = null;
		
		//재롱이버튼은 기본적으로 사용하지 않는 것으로 변경
		buttonRelay.SetActive(false);
		buttonBackgroundRelay.SetActive(false);
		
		if (eStyle == PopStyle.Character)
		{
			storeItemList = UserInfoManager.GetInstance.storeCharCollection.StoreItem;
			if (UserInfoManager.GetInstance.userinfoCollection.ClassInfo.Length > 2)
			{
				buttonRelay.SetActive(false);
				buttonBackgroundRelay.SetActive(false);
			}
			SpriteAttr3.SetActive(false);	//목숨갯수 포함
		}
		else if (eStyle == PopStyle.Weapon)
		{
			storeItemList = UserInfoManager.GetInstance.storeWeaponCollection.StoreItem;
		}
		else if (eStyle == PopStyle.Helper1 || eStyle == PopStyle.Helper2)
		{
			storeItemList = UserInfoManager.GetInstance.storeHelperCollection.StoreItem;
		}
		else if (eStyle == PopStyle.Ruby)
		{
			storeItemList = UserInfoManager.GetInstance.storePayCollection.StoreItem;
		}
		else if (eStyle == PopStyle.Gold)
		{
			storeItemList = UserInfoManager.GetInstance.storeExchangeCollection.StoreItem;
		}
		else if (eStyle == PopStyle.PlayCount)
		{
			storeItemList = UserInfoManager.GetInstance.storeExchangeCollection.StoreItem;
		}
		
		// listPopItem is rebuilt together with the grid, so Select only sees entries from this
		// page.
		listPopItem.Clear();
		
		PopItem selectItem = null;
		// nIndex starts at 1 and is pre-incremented, so entries are named PopItem_2, PopItem_3 and
		// so on. The first kept entry (nIndex 2) is the default selection.
		int nIndex = 1;
		foreach (StoreItem storeItem in storeItemList)
		{
			// Gold and PlayCount share one exchange list: the Gold page skips ItemType 2 and the
			// PlayCount page skips ItemType 1.
			if (eStyle == PopStyle.Gold)
			{
				if (storeItem.ItemType == 2) // PlayCount
					continue;
			}
			else if (eStyle == PopStyle.PlayCount)
			{
				if (storeItem.ItemType == 1) // Gold
					continue;
			}
				
			PopItem popItem = Instantiate(basePopItem) as PopItem;
			popItem.transform.parent = gridItem.transform;
			popItem.transform.localScale = Vector3.one;
			popItem.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
			popItem.name = "PopItem_" + (++nIndex);
			popItem.SetInfo(storeItem, string.Empty, eStyle);
			listPopItem.Add(popItem);

			if (nIndex == 2)
				selectItem = popItem;

			// An entry marked as in use replaces the default selection. For helpers the mark must
			// match the slot (IsSelect 1 for Helper1, 2 for Helper2), and if several entries are
			// marked, the last one wins.
			if (eStyle == PopStyle.Helper1 || eStyle == PopStyle.Helper2)
			{
				if (eStyle == PopStyle.Helper1)
				{
					if (storeItem.IsSelect == 1)
						selectItem = popItem;
				}
				else // Helper2
				{
					if (storeItem.IsSelect == 2)
						selectItem = popItem;
				}
			}
			else
			{
				if (storeItem.IsSelect == 1)
					selectItem = popItem;
			}
		}

		gridItem.Reposition();
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gridItem.gameObject);
		if (panel)
		{
			// The offset grows by 50 per entry, up to 200. Three entries give 150, so the panel
			// moves to x = -150 and the clip range shifts by +150 to keep the same area visible;
			// six entries would give 300, clamped to 200.
			int nPos = listPopItem.Count * 50;
			if (nPos > 200) nPos = 200;
			panel.transform.localPosition = new Vector3(-nPos, panel.transform.localPosition.y, panel.transform.localPosition.z);
			Vector4 origClipRange = panel.clipRange;
			panel.clipRange = new Vector4(nPos, origClipRange.y, origClipRange.z, origClipRange.w);
		}
		// selectItem is null only when the list was empty or fully filtered, and Select ignores
		// null.
		Select(selectItem);
	}

	private void DragStarted()
	{
	}

	private void DragCenterFinish()
	{
	}

	public void Select(PopItem popItem)
	{
		if (null == popItem)
			return;
		
		// Every entry is un-highlighted before the chosen one is marked, so only the chosen one
		// stays highlighted.
		foreach(PopItem item in listPopItem)
		{
			item.Select(false);
		}

		SpriteAttr3.SetActive(true);		
		popItem.Select(true);
		
		// This selection is shared state that OnPopWindowOK, SelectItem, ConfirmBuy and the
		// request coroutines read later.
		mSelectStoreItem = popItem.storeItem;
		szSelectItemCode = popItem.selctItemCode;
		string szState = string.Empty;

		// An entry in use gets the in-use suffix. An owned entry not in use gets the owned suffix,
		// and a trial entry (IsExperience 1) replaces it with the trial suffix and caption.
		if (mSelectStoreItem.IsSelect == 1)
		{
			szState = " - " + GlobalText.GetInstance.GetLocalMessage(70);
			if (labelButton)
				labelButton.text = GlobalText.GetInstance.GetLocalMessage(68);
		}
		else if (mSelectStoreItem.IsHaveItem == 1)
		{
			szState = " - " + GlobalText.GetInstance.GetLocalMessage(69);
			if (labelButton)
				labelButton.text = GlobalText.GetInstance.GetLocalMessage(68);

			if (mSelectStoreItem.IsExperience == 1)
			{
				szState = " - " + GlobalText.GetInstance.GetLocalMessage(66);
				if (labelButton)
					labelButton.text = GlobalText.GetInstance.GetLocalMessage(66);
			}
		}

		// This block runs apart from the chain above, so an unowned entry gets the unowned caption
		// even when it is marked in use, unless it is a trial entry.
		if (mSelectStoreItem.IsHaveItem == 0 && labelButton)
		{
			labelButton.text = GlobalText.GetInstance.GetLocalMessage(67);

			if (mSelectStoreItem.IsExperience == 1)
			{
				szState = " - " + GlobalText.GetInstance.GetLocalMessage(66);
				if (labelButton)
					labelButton.text = GlobalText.GetInstance.GetLocalMessage(66);
			}
		}
		
		//캐릭터
		if (curPopStyle == PopStyle.Character)
		{
			// Characters show AddScoreRate and AddGoldRate as percentages (10 becomes "10 %"),
			// with the third row hidden.
			SpriteAttr3.SetActive(false);	//목숨갯수 포함

			if (labelAttr1Title)
				labelAttr1Title.text = GlobalText.GetInstance.GetLocalMessage(63);
			
			if (labelAttr1)
				labelAttr1.text = popItem.storeItem.AddScoreRate.ToString() + " %";

			if (labelAttr2Title)
				labelAttr2Title.text = GlobalText.GetInstance.GetLocalMessage(65);

			if (labelAttr2)
				labelAttr2.text = popItem.storeItem.AddGoldRate.ToString() + " %";

			if (labelAttr3Title)
				labelAttr3Title.text = string.Empty;

			if (labelAttr3)
				labelAttr3.text = string.Empty;

			//구매한 상태일때만 버튼 활성화 처리!

			if (mSelectStoreItem.IsHaveItem == 1  && mSelectStoreItem.IsSelect != 1  && mSelectStoreItem.IsExperience == 0)
			{
				// Relay is offered only when the player has more than two ClassInfo entries; in
				// every other case both relay objects are hidden.
				if (UserInfoManager.GetInstance.userinfoCollection.ClassInfo.Length > 2)
				{
					buttonRelay.SetActive(true);
					buttonBackgroundRelay.SetActive(true);
				}
			}
			else
			{
				buttonRelay.SetActive(false);
				buttonBackgroundRelay.SetActive(false);
			}
		}
		else if (curPopStyle == PopStyle.Weapon)
		{
			// Weapon rows show attack delay and attack radius as "min ~ max" ranges, plus AddScore
			// with a localized suffix in the third row.
			StoreItem characterStoreItem = new StoreItem();

			foreach (StoreItem charStoreItem in UserInfoManager.GetInstance.storeCharCollection.StoreItem)
			{
				if (charStoreItem.ClassIndex == UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].ClassIndex)
				{
					characterStoreItem = charStoreItem;
				}
			}
			
			if (labelAttr1Title)
				labelAttr1Title.text = GlobalText.GetInstance.GetLocalMessage(50);

			if (labelAttr1)
			{
				labelAttr1.text = popItem.storeItem.MinAttackDelay + " ~ " + popItem.storeItem.MaxAttackDelay;
			}
			if (labelAttr2Title)
				labelAttr2Title.text = GlobalText.GetInstance.GetLocalMessage(49);
			
			if (labelAttr2)
			{
				labelAttr2.text = popItem.storeItem.MinAttackRadius + " ~ " + popItem.storeItem.MaxAttackRadius;
			}

			if (labelAttr3Title)
				labelAttr3Title.text = GlobalText.GetInstance.GetLocalMessage(63);
			
			if (labelAttr3)
				labelAttr3.text = popItem.storeItem.AddScore.ToString() + GlobalText.GetInstance.GetLocalMessage(64);
		}
		else if (curPopStyle == PopStyle.Helper1)
		{
			// Helper rows show the attack count and cooldown ranges with unit suffixes; the
			// Helper2 branch below fills the labels the same way.
			SpriteAttr3.SetActive(false); // 목숨갯수 포함

			if (labelAttr1Title)
				labelAttr1Title.text = GlobalText.GetInstance.GetLocalMessage(51);
			
			if (labelAttr1)
				labelAttr1.text = popItem.storeItem.MinAttackCount + " ~ " + popItem.storeItem.MaxAttackCount + GlobalText.GetInstance.GetLocalMessage(53);

			if (labelAttr2Title)
				labelAttr2Title.text = GlobalText.GetInstance.GetLocalMessage(52);
			
			if (labelAttr2)
				labelAttr2.text = popItem.storeItem.MinCooltime + " ~ " + popItem.storeItem.MaxCooltime + GlobalText.GetInstance.GetLocalMessage(54);

			if (labelAttr3Title)
				labelAttr3Title.text = string.Empty;
			
			if (labelAttr3)
				labelAttr3.text = string.Empty;
		}
		else if (curPopStyle == PopStyle.Helper2)
		{
			SpriteAttr3.SetActive(false); // 목숨갯수 포함

			if (labelAttr1Title)
				labelAttr1Title.text = GlobalText.GetInstance.GetLocalMessage(51);
			
			if (labelAttr1)
				labelAttr1.text = popItem.storeItem.MinAttackCount + " ~ " + popItem.storeItem.MaxAttackCount + GlobalText.GetInstance.GetLocalMessage(53);
			
			if (labelAttr2Title)
				labelAttr2Title.text = GlobalText.GetInstance.GetLocalMessage(52);
			
			if (labelAttr2)
				labelAttr2.text = popItem.storeItem.MinCooltime + " ~ " + popItem.storeItem.MaxCooltime + GlobalText.GetInstance.GetLocalMessage(54);
			
			if (labelAttr3Title)
				labelAttr3Title.text = string.Empty;
			
			if (labelAttr3)
				labelAttr3.text = string.Empty;
		}

		// The comment and name come from the PopItem; szState adds the owned, in-use or trial
		// suffix worked out above.
		if (labelComment)
			labelComment.text = popItem.selectItemComment;

		//이름은 서버에서 받되 문구 처리를 해서 표시한다.'펫' 등
		if (labelSelectItemName)
			labelSelectItemName.text = popItem.szItemName + szState;

		//구매완료 했는지....
		if (spriteIsHave)
		{
			spriteIsHave.gameObject.SetActive(mSelectStoreItem.IsHaveItem == 1 ? true : false);
			spriteIsHave.gameObject.SetActive(false);
		}

		//사용중인지..
		if (spriteIsUse)
		{
			spriteIsUse.gameObject.SetActive(mSelectStoreItem.IsSelect == 1 ? true : false);
			spriteIsUse.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Only the Character page sends a relay request; other styles only set curSelectPopStyle and
	/// return.
	/// </summary>
	private void RelayItem(PopStyle eStyle)
	{
		if (mSelectStoreItem == null)
			return;

		curSelectPopStyle = eStyle; 
		if (eStyle == PopStyle.Character)
		{
			nMsgBoxID = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty, "Waiting");
			StartCoroutine(ReqRelayCharacter(eStyle));
		}

	}
	/// <summary>
	/// Posts the selected class index to relayStoreClassXml and replaces userinfoCollection with
	/// the reply; RefreshArrowCount runs before the result code is checked. On success the weapon
	/// store is fetched again, and ReqShopItem closes the wait box.
	/// </summary>
	IEnumerator ReqRelayCharacter(PopStyle eStyle)
	{
		if (mSelectStoreItem == null)
		{
			MessageBoxManager.GetInstance.RemoveMessageBox(nMsgBoxID);
			yield break;
		}
		
		WWWForm form = new WWWForm();
		
		form.AddField("Uid",  WWWUtil.GetEncrypy( UserInfoManager.GetInstance.szUid));
		form.AddField("AuthToken",  UserInfoManager.GetInstance.szServerToken);
		form.AddField("ClassIndex",  WWWUtil.GetEncrypy(szSelectItemCode));
		form.AddField("Aidx",  UserInfoManager.GetInstance.Seckeys[0]);
		string szGet = string.Format(GlobalValue.szWebURL + "storeInfo/relayStoreClassXml");
		WWW www = new WWW(szGet, form);
		yield return www;
		if (www.error == null)
		{
			if (eStyle ==  PopStyle.Character)
			{
				UserInfoManager.GetInstance.userinfoCollection = WWWUtil.ReqConvertXML<UserInfoCollection> (www.bytes);
				UserInfoManager.GetInstance.RefreshArrowCount();
				if (UserInfoManager.GetInstance.userinfoCollection.ResultCode[0].code.Equals(GlobalValue.ResultCode))
				{
					if (UserInfoManager.GetInstance.userinfoCollection.ResultCode[0].code.Equals("9999"))
					{
					    // StopAllCoroutines stops every coroutine on this component, so other
					    // requests pending here end too, before the login error box is shown.
					    StopAllCoroutines ();
						
						www.Dispose ();
						www = null;
						
						MessageBoxManager.GetInstance.AddMessageBox(MBStyle.LogInError, string.Empty);
						yield break;
					}

					if (GlobalValue.IsLog)
						Debug.Log("릴레이 지정완료");
					if (UserInfoManager.GetInstance.userinfoCollection.ResultCode[0].code.Equals(GlobalValue.ResultCode))
						StartCoroutine(ReqShopItem(PopStyle.Weapon));
				}
				else
				{
					// On an error result the wait box opened in RelayItem is closed and the error
					// box is added.
					MessageBoxManager.GetInstance.RemoveMessageBox(nMsgBoxID);
					MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, "Error", GlobalText.GetInstance.GetLocalMessage(46));
				}
			}
		}
		else
		{
			if (GlobalValue.IsLog)
				Debug.LogError("ReqBuyItem : " + www.error + " :" + eStyle + " : " + szSelectItemCode + " : " + szGet);
			
			MessageBoxManager.GetInstance.RemoveMessageBox(nMsgBoxID);
			MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, "Error", GlobalText.GetInstance.GetLocalMessage(46));
		}
		
		// Runs after both success and error, and ends the relay by clearing curSelectPopStyle.
		www.Dispose();
		www = null;
		
		curSelectPopStyle = PopStyle.Last;
		
		yield return true;
	}
	/// <summary>
	/// Requests a trial of the selected entry's ExperienceIndex. On success it sets bAgritainment,
	/// marks the tutorial as done (DidTutorial = 1, bTutorial false) and asks LobbyWindow to start
	/// the trial with a new wait box. A bad result code or a network error shows a fixed error
	/// message.
	/// </summary>
	IEnumerator ReqExperience()
	{
		if (mSelectStoreItem == null)
		{
			MessageBoxManager.GetInstance.RemoveMessageBox(nMsgBoxID);
			yield break;
		}
		
		WWWForm form = new WWWForm();
		form.AddField("Uid", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szUid));
		form.AddField("AuthToken", UserInfoManager.GetInstance.szServerToken);
		form.AddField("LocaleCode", WWWUtil.GetEncrypy(((int)UserInfoManager.GetInstance.GetLocale()).ToString()));
		form.AddField("ExperienceIndex", WWWUtil.GetEncrypy(mSelectStoreItem.ExperienceIndex.ToString()));
		form.AddField("Aidx", UserInfoManager.GetInstance.Seckeys[0]);

		string szGet = string.Format(GlobalValue.szWebURL + "userInfo/getExperienceUserInfoXml");
		WWW www = new WWW(szGet, form);
		yield return www;
		
		if (www.error == null)
		{
			UserInfoManager.GetInstance.userinfoCollection = WWWUtil.ReqConvertXML<UserInfoCollection> (www.bytes);

			if (UserInfoManager.GetInstance.userinfoCollection.ResultCode[0].code.Equals("9999"))
			{
			    StopAllCoroutines ();
				
				www.Dispose ();
				www = null;
				
				MessageBoxManager.GetInstance.AddMessageBox(MBStyle.LogInError, string.Empty);
				yield break;
			}

			if (UserInfoManager.GetInstance.userinfoCollection.ResultCode[0].code.Equals(GlobalValue.ResultCode))
			{
				if (GlobalValue.IsLog)
					Debug.Log("체험하기");

				//정상적으로 처리되면 튜토리얼 상태가 끝난걸로 간주하자!
				GameManager.GetInstance.bAgritainment = true;

				GameObject goLobby = GameObject.Find("LobbyWindow");
				if (goLobby)
				{
					LobbyWindow lobby = goLobby.GetComponent<LobbyWindow>();
					if (lobby)
					{
						int nMsg = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty);
						UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].DidTutorial = 1;
						GameManager.GetInstance.bTutorial = false;
						lobby.StartAgritainment(nMsg);
					}
				}

			}
			else
			{
				MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, "Error", "네트워크 오류가 발생하여 체험하기가 실패하였습니다.");
			}
		}
		else
		{	
			MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, "Error", "네트워크 오류가 발생하여 체험하기가 실패하였습니다.");
		}
		www.Dispose();
		www = null;
		
		yield return true;
	}

	/// <summary>
	/// Runs on OK with the page style. Trial entries go to ReqExperience. An entry already in use
	/// only updates the ShopWindow helper index (helper pages) and clears the selection. Owned
	/// entries are equipped through ReqSelectItem, and unowned ones go to the price check.
	/// </summary>
	private void SelectItem(PopStyle eStyle)
	{
		if (mSelectStoreItem == null)
			return;

		if (GlobalValue.IsLog)
			Debug.Log("선택한 아이템인덱스 : " + szSelectItemCode);

		//체험할경우			
		if (mSelectStoreItem.IsExperience == 1)
		{
			StartCoroutine(ReqExperience());
			return;
		}

		// Helpers compare IsSelect with the slot number, so a helper in slot 1 counts as already
		// selected on the Helper1 page but not on the Helper2 page.
		if (eStyle == PopStyle.Helper1)
		{
			if (mSelectStoreItem.IsSelect == 1)
			{
				GameObject shopWindow = GameObject.Find("ShopWindow");
				if (shopWindow)
				{
                    ShopWindow shop = shopWindow.GetComponent<ShopWindow>();
					if (shop)
					{
						shop.SetLastHelperIndex(szSelectItemCode);
					}
				}

                szSelectItemCode = string.Empty;
                mSelectStoreItem = null;
				return;
			}
		}
		else if (eStyle == PopStyle.Helper2)
		{
			if (mSelectStoreItem.IsSelect == 2)
			{
				GameObject shopWindow = GameObject.Find("ShopWindow");
				if (shopWindow)
				{
					ShopWindow shop = shopWindow.GetComponent<ShopWindow>();
					if (shop)
					{
						shop.SetLastHelperIndex(szSelectItemCode);
					}
				}

                szSelectItemCode = string.Empty;
                mSelectStoreItem = null;
				return;
			}
		}
		else
		{
			//이미 선택한 아이템이면!
			if (mSelectStoreItem.IsSelect == 1)
			{
				szSelectItemCode = string.Empty;
				mSelectStoreItem = null;
				return;
			}
		}
		
		// From here on, curSelectPopStyle holds the page for ConfirmBuy, CompleteConfirmBuy and
		// ReqBuyItem, which run after the confirm box returns.
		curSelectPopStyle = eStyle;
		
		if (eStyle == PopStyle.Character || eStyle == PopStyle.Weapon || eStyle == PopStyle.Helper1 || eStyle == PopStyle.Helper2)
		{
			if (GlobalValue.IsLog)
				Debug.Log("선택한 아이템 : " + szSelectItemCode + " : " + mSelectStoreItem.IsHaveItem);
			
			if (mSelectStoreItem.IsHaveItem == 1)  //구매여부
			{
				if (!string.IsNullOrEmpty(szSelectItemCode))
				{
					nMsgBoxID = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty, "Waiting");

					// ReqSelectItem reports back through CompleteChange on this gameObject; the
					// wait box stays open until CompleteChange or the weapon list fetch removes
					// it.
					StartCoroutine(UserInfoManager.GetInstance.ReqSelectItem(eStyle, szSelectItemCode, gameObject, "CompleteChange"));
				}
				else
				{
					if (GlobalValue.IsLog)
						Debug.LogError("선택한 아이템이 없다");
				}
			}
			else
			{
				// Discounted entries cost DiscPrice and others cost Price truncated to int.
				// IsCheckBuy checks that amount against the PriceType currency; if the balance is
				// short, the no-money box replaces the confirm box.
				if (mSelectStoreItem.IsDisc == 1)
				{
					if (UserInfoManager.GetInstance.IsCheckBuy(mSelectStoreItem.DiscPrice, mSelectStoreItem.PriceType))
						ConfirmBuy();
					else
						MessageBoxManager.GetInstance.AddMessageBoxNoMoney(mSelectStoreItem.PriceType);
				}
				else
				{
					if (UserInfoManager.GetInstance.IsCheckBuy((int)mSelectStoreItem.Price, mSelectStoreItem.PriceType))
						ConfirmBuy();
					else
						MessageBoxManager.GetInstance.AddMessageBoxNoMoney(mSelectStoreItem.PriceType);
				}
			}
		}
		else if (eStyle == PopStyle.Gold || eStyle == PopStyle.PlayCount)
		{
			if (mSelectStoreItem.IsDisc == 1)
			{
				if (UserInfoManager.GetInstance.IsCheckBuy(mSelectStoreItem.DiscPrice, mSelectStoreItem.PriceType))
					ConfirmBuy();
				else
					MessageBoxManager.GetInstance.AddMessageBoxNoMoney(mSelectStoreItem.PriceType);
			}
			else
			{
				if (UserInfoManager.GetInstance.IsCheckBuy((int)mSelectStoreItem.Price, mSelectStoreItem.PriceType))
					ConfirmBuy();
				else
					MessageBoxManager.GetInstance.AddMessageBoxNoMoney(mSelectStoreItem.PriceType);
			}
		}
		else if (eStyle == PopStyle.Ruby)
		{
			// Ruby packs skip the confirm box and go straight to the platform payment;
			// CompletePayment closes this wait box.
			nMsgBoxID = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty, "Waiting");
			CompleteConfirmBuy(true);
		}
	}

	/// <summary>
	/// Called after an equip succeeds. A character change fetches the weapon store again, and that
	/// fetch closes the wait box; other styles close it here. The selection is cleared either way.
	/// </summary>
	private void CompleteChange(PopStyle eSyle)
	{
		if (GlobalValue.IsLog)
			Debug.Log("정상적으로 변경되었습니다 : " + eSyle);

		UserInfoManager.GetInstance.UpdateInfo();
		if (eSyle == PopStyle.Character)
		{
			StartCoroutine(ReqShopItem(PopStyle.Weapon));
		}
		else
		{
			MessageBoxManager.GetInstance.RemoveMessageBox(nMsgBoxID);
		}

		szSelectItemCode = string.Empty;
		mSelectStoreItem = null;
	}

	/// <summary>
	/// Builds the confirm text: the item name in brackets, with character names wrapped in an NGUI
	/// color tag that [-] closes, followed by a localized message. It then opens a Trade box that
	/// calls CompleteConfirmBuy with the player's answer.
	/// </summary>
	private void ConfirmBuy()
	{
		string szMsg = string.Empty;
		string szItem = string.Empty;

		if (curSelectPopStyle == PopStyle.Character)
		{
			szItem = "[ [FFFF00]" + mSelectStoreItem.ClassName + "[-] ]";
			szMsg = szItem + GlobalText.GetInstance.GetLocalMessage(74);
		}
		else if (curSelectPopStyle == PopStyle.Weapon)
		{
			szItem = "[ " + mSelectStoreItem.WeaponName + " ]";
			szMsg = szItem + GlobalText.GetInstance.GetLocalMessage(74);
		}
		else if (curSelectPopStyle == PopStyle.Helper1)
		{
			szItem = "[ " + mSelectStoreItem.HelperName + " ]";
			szMsg = szItem + GlobalText.GetInstance.GetLocalMessage(74);
		}
		else if (curSelectPopStyle == PopStyle.Helper2)
		{
			szItem = "[ " + mSelectStoreItem.HelperName + " ]";
			szMsg = szItem + GlobalText.GetInstance.GetLocalMessage(74);
		}
		else if (curSelectPopStyle == PopStyle.Gold || curSelectPopStyle == PopStyle.PlayCount)
		{
			szItem = "[ " + mSelectStoreItem.ExchangeName + " ]";
			szMsg = szItem + GlobalText.GetInstance.GetLocalMessage(74);
		}
		else if (curSelectPopStyle == PopStyle.Ruby)
		{
			// Ruby never reaches a confirm box; SelectItem calls CompleteConfirmBuy directly for
			// it.
			return;
		}

		// The price shown is the same amount SelectItem checked: DiscPrice when discounted,
		// otherwise Price truncated to int.
		if (mSelectStoreItem.IsDisc == 1)
			MessageBoxManager.GetInstance.AddMessageOption(MBStyle.Trade, string.Empty, szMsg, mSelectStoreItem.PriceType, mSelectStoreItem.DiscPrice.ToString(), gameObject, "CompleteConfirmBuy");
		else
			MessageBoxManager.GetInstance.AddMessageOption(MBStyle.Trade, string.Empty, szMsg, mSelectStoreItem.PriceType, ((int)mSelectStoreItem.Price).ToString(), gameObject, "CompleteConfirmBuy");
	}

	/// <summary>
	/// A false answer does nothing. For Ruby, the product code and AppPublicKey go to
	/// NativeManager.paymentGoogle, and the result later arrives in CompletePayment. Other styles
	/// open a wait box and run ReqBuyItem.
	/// </summary>
	public void CompleteConfirmBuy(bool bOK)
	{
		if (bOK)
		{
			if (curSelectPopStyle == PopStyle.Ruby)
			{
				NativeManager.paymentGoogle(this.szSelectItemCode, UserInfoManager.GetInstance.buildinfoCollection.BuildInfo[0].AppPublicKey);

				bool isSandbox = false;
				if(UserInfoManager.GetInstance.buildinfoCollection.BuildInfo[0] != null)
				isSandbox = UserInfoManager.GetInstance.buildinfoCollection.BuildInfo[0].IsSandbox == 1 ? true : false;
			}
			else
			{
				nMsgBoxID = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty, "Waiting");
				StartCoroutine(ReqBuyItem(curSelectPopStyle));
			}
		}
	}

	/// <summary>
	/// Ends a ruby payment. It removes the wait box opened in SelectItem; on success it plays the
	/// purchase sound, refreshes user info and shows a success box, and otherwise shows a failure
	/// box.
	/// </summary>
	public void CompletePayment(bool bOK)
	{	
		MessageBoxManager.GetInstance.RemoveMessageBox(nMsgBoxID);

		if (bOK)
		{
			SoundManager.GetInstance.PlaySound(SoundType.BuyItem);
			UserInfoManager.GetInstance.UpdateInfo();
			MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, GlobalText.GetInstance.GetLocalMessage(61));
		}
		else
		{
			MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, GlobalText.GetInstance.GetLocalMessage(62));
		}
	}

	/// <summary>
	/// nResult records the outcome: -1 failure, 1 character bought (the weapon list must be fetched
	/// again), 0 any other success.
	/// </summary>
	IEnumerator ReqBuyItem(PopStyle eStyle)
	{
		if (mSelectStoreItem == null)
		{
			MessageBoxManager.GetInstance.RemoveMessageBox(nMsgBoxID);
			yield break;
		}
		
		int nResult = -1;
		
		WWWForm form = new WWWForm();
		form.AddField("Uid", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szUid));
		form.AddField("AuthToken", UserInfoManager.GetInstance.szServerToken);
		form.AddField("LocaleCode", WWWUtil.GetEncrypy(((int)UserInfoManager.GetInstance.GetLocale()).ToString()));
		form.AddField("Aidx", UserInfoManager.GetInstance.Seckeys[0]);

		// Each style picks its endpoint and index field, and helpers also send their slot as
		// IsSelect "1" or "2". Styles with no branch keep this default URL.
		string szGet = GlobalValue.szWebURL + "storeInfo/mSelectStoreItemXml";
		if (eStyle == PopStyle.Character)
		{
			form.AddField("ClassIndex", WWWUtil.GetEncrypy(szSelectItemCode));
			szGet = string.Format(GlobalValue.szWebURL + "storeInfo/buyStoreClassXml");
		}
		else if (eStyle == PopStyle.Weapon)
		{
			form.AddField("WeaponIndex", WWWUtil.GetEncrypy(szSelectItemCode));
			szGet = string.Format(GlobalValue.szWebURL + "storeInfo/buyStoreWeaponXml");
		}
		else if (eStyle == PopStyle.Helper1)
		{
			form.AddField("HelperIndex", WWWUtil.GetEncrypy(szSelectItemCode));
			form.AddField("IsSelect", WWWUtil.GetEncrypy("1"));
			szGet = string.Format(GlobalValue.szWebURL + "storeInfo/buyStoreHelperXml");
		}
		else if (eStyle == PopStyle.Helper2)
		{
			form.AddField("HelperIndex", WWWUtil.GetEncrypy(szSelectItemCode));
			form.AddField("IsSelect", WWWUtil.GetEncrypy("2"));
			szGet = string.Format(GlobalValue.szWebURL + "storeInfo/buyStoreHelperXml");
		}
		else if (eStyle == PopStyle.Pet)
		{
			form.AddField("PetIndex", WWWUtil.GetEncrypy(szSelectItemCode));
			szGet = string.Format(GlobalValue.szWebURL + "storeInfo/buyStorePetXml");
		}
		else if (eStyle == PopStyle.Gold || eStyle == PopStyle.PlayCount)
		{
			form.AddField("ExchangeIndex", WWWUtil.GetEncrypy(szSelectItemCode));
			szGet = string.Format(GlobalValue.szWebURL + "storeInfo/buyStoreExchangeXml");
		}
	
		WWW www = new WWW(szGet, form);
		yield return www;

		
		if (www.error == null)
		{
			// Item purchases return a full UserInfoCollection that replaces the cached one;
			// exchange and pay replies carry only new balances, which are copied into UserInfo[0].
			if (eStyle == PopStyle.Character ||
				eStyle == PopStyle.Weapon ||
				eStyle == PopStyle.Pet || eStyle == PopStyle.Helper1 || eStyle == PopStyle.Helper2)
			{
				UserInfoManager.GetInstance.userinfoCollection = WWWUtil.ReqConvertXML<UserInfoCollection> (www.bytes);
				UserInfoManager.GetInstance.RefreshArrowCount();
				
				if (UserInfoManager.GetInstance.userinfoCollection.ResultCode[0].code.Equals(GlobalValue.ResultCode))
				{

					if (UserInfoManager.GetInstance.userinfoCollection.ResultCode[0].code.Equals("9999"))
					{
					    StopAllCoroutines ();
						
						www.Dispose ();
						www = null;
						
						MessageBoxManager.GetInstance.AddMessageBox(MBStyle.LogInError, string.Empty);
						
						yield break;
					}

					if (GlobalValue.IsLog)
						Debug.Log("아이템 구매완료");
					
					if (UserInfoManager.GetInstance.userinfoCollection.ResultCode[0].code.Equals(GlobalValue.ResultCode))
					{
						if (eStyle == PopStyle.Character)
						{
							nResult = 1;
						}
						else
						{
							nResult = 0;
						}
					}
				}
				else
				{
					MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, "Error", GlobalText.GetInstance.GetLocalMessage(8));
				}
			}
			else if (eStyle == PopStyle.Gold || eStyle == PopStyle.PlayCount)
			{
				ExchangeInfoCollection info = WWWUtil.ReqConvertXML<ExchangeInfoCollection> (www.bytes);
			
				if (info.ResultCode[0].code.Equals(GlobalValue.ResultCode))
				{
					if (info.ResultCode[0].code.Equals("9999"))
					{
					    StopAllCoroutines ();
						
						www.Dispose ();
						www = null;
						
						MessageBoxManager.GetInstance.AddMessageBox(MBStyle.LogInError, string.Empty);
						
						yield break;
					}

					if (GlobalValue.IsLog)
						Debug.Log("골드나 용기 아이템 구매완료");
					
					nResult = 0;
					
					UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Ruby = info.ExchangeInfo[0].Ruby;
					UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Gold = info.ExchangeInfo[0].Gold;

					// Only the PlayCount page copies PlayCount; the Gold page updates Ruby and
					// Gold only.
					if (eStyle == PopStyle.PlayCount)
						UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PlayCount = info.ExchangeInfo[0].PlayCount;
				}
				else
				{
					MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, "Error", GlobalText.GetInstance.GetLocalMessage(8));
				}
			}
			else if (eStyle == PopStyle.Ruby)
			{
				// Ruby replies parse as PayInfoCollection and update Ruby and Gold.
				PayInfoCollection info = WWWUtil.ReqConvertXML<PayInfoCollection> (www.bytes);
				if (info.ResultCode[0].code.Equals(GlobalValue.ResultCode))
				{
					
					if (info.ResultCode[0].code.Equals("9999"))
					{
					    StopAllCoroutines ();
						
						www.Dispose ();
						www = null;
						
						MessageBoxManager.GetInstance.AddMessageBox(MBStyle.LogInError, string.Empty);
						
						yield break;
					}

					if (GlobalValue.IsLog)
						Debug.Log("캐쉬 구매 완료");
					
					nResult = 0;
					
					UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Ruby = info.PayInfo[0].Ruby;
					UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Gold = info.PayInfo[0].Gold;
				}
				else
				{
					MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, "Error", GlobalText.GetInstance.GetLocalMessage(8));
				}
			}
		}
		else
		{
			if (GlobalValue.IsLog)
				Debug.LogError("ReqBuyItem : " + www.error + " :" + eStyle + " : " + szSelectItemCode + " : " + szGet);

			MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, "Error", GlobalText.GetInstance.GetLocalMessage(8));
		}
		
		www.Dispose();
		www = null;
		
		// A character purchase leaves its wait box to ReqShopItem(Weapon). Other successes close
		// it here, refresh the balances of an open PetWindow and update user info.
		if (nResult >= 0)
		{
			if (nResult == 1)
			{
				if (GlobalValue.IsLog)
					Debug.Log("구매한 캐릭터와 무기 : " + UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].ClassIndex + " : " + UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].WeaponIndex);
				
				//무기정보가져오기.
				StartCoroutine(ReqShopItem(PopStyle.Weapon));
			}
			else
			{
				MessageBoxManager.GetInstance.RemoveMessageBox(nMsgBoxID);

				GameObject goPetWindow = GameObject.Find("PetWindow");
				if (goPetWindow)
				{
					PetWindow petWindow = goPetWindow.GetComponent<PetWindow>();
					if (petWindow)
						petWindow.RefreshGoldAndRuby();
				}
				
				UserInfoManager.GetInstance.UpdateInfo();
			}
			
			if (eStyle == PopStyle.Helper1 || eStyle == PopStyle.Helper2)
			{
				//도우미아이템을 구매성공시 아이템 페이지로 돌아가게 하기위해!
				GameObject shopWindow = GameObject.Find("ShopWindow");
				if (shopWindow)
				{
					ShopWindow shopWindowComponent = shopWindow.GetComponent<ShopWindow>();
					if (shopWindowComponent)
					{
						// szSelectItemCode still holds the bought helper's code here, since
						// nothing in this coroutine clears it.
						shopWindowComponent.SetLastHelperIndex(szSelectItemCode);
					}
				}
			}

			SoundManager.GetInstance.PlaySound(SoundType.BuyItem);
			MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, GlobalText.GetInstance.GetLocalMessage(7));
		}
		else
		{
			MessageBoxManager.GetInstance.RemoveMessageBox(nMsgBoxID);
		}
		
		// Runs on both success and failure, ending the purchase flow.
		curSelectPopStyle = PopStyle.Last;
		
		yield return true;
	}
	
	/// <summary>
	/// On confirm, sends OnShowPopWindowbyCash to the LobbyWindow object. An object named
	/// LobbyWindow must exist, because the result of Find is used without a null check.
	/// </summary>
	private void ProcessCash(bool bOK)
	{
		if (bOK)
		{
			LobbyWindow lobby = GameObject.Find("LobbyWindow").GetComponent<LobbyWindow>();
			if (null != lobby)
			{
				lobby.SendMessage("OnShowPopWindowbyCash");
			}
		}
	}
	
	/// <summary>
	/// Downloads one store list again and replaces the matching cached collection, so the next
	/// ShowItem shows current ownership and selection. It removes nMsgBoxID whatever the outcome,
	/// which is why the purchase, equip and relay flows close their wait box through it.
	/// </summary>
	IEnumerator ReqShopItem(PopStyle eStlye)
	{
		WWWForm form = new WWWForm();
		form.AddField("Uid", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szUid));
		form.AddField("AuthToken", UserInfoManager.GetInstance.szServerToken);
		form.AddField("LocaleCode", WWWUtil.GetEncrypy(((int)UserInfoManager.GetInstance.GetLocale()).ToString()));
		form.AddField("Aidx", UserInfoManager.GetInstance.Seckeys[0]);

		string szGet = string.Empty;

		if (eStlye == PopStyle.Character)
		{
			szGet = string.Format(GlobalValue.szWebURL + "storeInfo/getStoreClassInfoXml");
		}
		else if (eStlye == PopStyle.Helper1)
		{
			form.AddField("IsSelect", WWWUtil.GetEncrypy("1"));
			szGet = string.Format(GlobalValue.szWebURL + "storeInfo/getStoreHelperInfoXml");
		}
		else if (eStlye == PopStyle.Helper2)
		{
			form.AddField("IsSelect", WWWUtil.GetEncrypy("2"));
			szGet = string.Format(GlobalValue.szWebURL + "storeInfo/getStoreHelperInfoXml");
		}
		else if (eStlye == PopStyle.Weapon)
		{
			szGet = string.Format(GlobalValue.szWebURL + "storeInfo/getStoreWeaponInfoXml");
		}
		else if (eStlye == PopStyle.Pet)
		{
			szGet = string.Format(GlobalValue.szWebURL + "storeInfo/getStorePetInfoXml");
		}
		else if (eStlye == PopStyle.GameItem)
		{
			szGet = string.Format(GlobalValue.szWebURL + "storeInfo/getStoreConsumeInfoXml");
		}
		else if (eStlye == PopStyle.Gold)
		{
			szGet = string.Format(GlobalValue.szWebURL + "storeInfo/getStoreExchangeInfoXml");
		}
		else if (eStlye == PopStyle.Ruby)
		{
			// The ruby list request also sends the encrypted device identifier.
			form.AddField("DeviceID", WWWUtil.GetEncrypy(SystemInfo.deviceUniqueIdentifier));
			
			szGet = string.Format(GlobalValue.szWebURL + "storeInfo/getStorePayInfoXml");
		}
		
		WWW www = new WWW(szGet, form);
		yield return www;

		if (GlobalValue.IsLog)
			Debug.Log(www.text);
		
		if (www.error == null)
		{
			if (eStlye == PopStyle.Character)
			{
				UserInfoManager.GetInstance.storeCharCollection = WWWUtil.ReqConvertXML<StoreItemCollection> (www.bytes);
			}
			else if (eStlye == PopStyle.Weapon)
			{
				UserInfoManager.GetInstance.storeWeaponCollection = WWWUtil.ReqConvertXML<StoreItemCollection> (www.bytes);
			}
			else if (eStlye == PopStyle.Helper1 || eStlye == PopStyle.Helper2)
			{
				UserInfoManager.GetInstance.storeHelperCollection = WWWUtil.ReqConvertXML<StoreItemCollection> (www.bytes);
			}
			else if (eStlye == PopStyle.Pet)
			{
				UserInfoManager.GetInstance.storePetCollection = WWWUtil.ReqConvertXML<StoreItemCollection> (www.bytes);
			}
			else if (eStlye == PopStyle.GameItem)
			{
				UserInfoManager.GetInstance.storeConsumeCollection = WWWUtil.ReqConvertXML<StoreItemCollection> (www.bytes);
			}
			else if (eStlye == PopStyle.Gold)
			{
				UserInfoManager.GetInstance.storeExchangeCollection = WWWUtil.ReqConvertXML<StoreItemCollection> (www.bytes);
			}
			else if (eStlye == PopStyle.Ruby)
			{
				UserInfoManager.GetInstance.storePayCollection = WWWUtil.ReqConvertXML<StoreItemCollection> (www.bytes);
			}
            	
			if (GlobalValue.IsLog)
				Debug.Log("ReqShopItem : " + UserInfoManager.GetInstance.userinfoCollection.ResultCode[0].code);
			
			// Refreshes user info only when the download succeeded; on an error the old collection
			// stays cached.
			UserInfoManager.GetInstance.UpdateInfo();
		}
		else if (GlobalValue.IsLog)
		{
			Debug.LogError("ReqConsumeItemInfo : " + www.error);
		}
		
		www.Dispose();
		www = null;
		
		MessageBoxManager.GetInstance.RemoveMessageBox(nMsgBoxID);
		
		yield return true;
	}

	/// <summary>
	/// Without the network, the page opens at once. With it, item pages fetch their list first,
	/// while currency pages open from cached collections behind a wait box. Both paths end in
	/// ComepleteItemInfo.
	/// </summary>
	private void ShowPopWindow(PopStyle eStyle)
	{
		if (!GlobalValue.IsGameNet)
		{
			curPopStyle = eStyle;

			ComepleteItemInfo(true);

			return;
		}

		nMsgBoxID = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, "Wait", "Waiting...");

		curPopStyle = eStyle;

		if (eStyle == PopStyle.Character || eStyle == PopStyle.Weapon || eStyle == PopStyle.Pet || eStyle == PopStyle.Helper1 || eStyle == PopStyle.Helper2)
		{
			StartCoroutine(ReqPlayerInfo(eStyle));
		}
		else if (eStyle == PopStyle.Gold || eStyle == PopStyle.Ruby || eStyle == PopStyle.PlayCount)
		{
			ComepleteItemInfo(true);
		}
	}

	/// <summary>
	/// Fetches the list for an item page before it opens, and treats an empty body as a failure. A
	/// "9999" result code stops all coroutines here, shows the login error box and leaves bIsPop
	/// raised, so the tabs stay blocked.
	/// </summary>
	IEnumerator ReqPlayerInfo(PopStyle eStyle)
	{

		WWWForm form = new WWWForm();
		form.AddField("Uid", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szUid));
		form.AddField("AuthToken", UserInfoManager.GetInstance.szServerToken);
		form.AddField("LocaleCode", WWWUtil.GetEncrypy(((int)UserInfoManager.GetInstance.GetLocale()).ToString()));
		form.AddField("Aidx", UserInfoManager.GetInstance.Seckeys[0]);

		string szGet = string.Empty;
		
		if (eStyle == PopStyle.Character)
		{
			szGet = string.Format(GlobalValue.szWebURL + "storeInfo/getStoreClassInfoXml");
		}
		else if (eStyle == PopStyle.Weapon)
		{
			szGet = string.Format(GlobalValue.szWebURL + "storeInfo/getStoreWeaponInfoXml");
		}
		else if (eStyle == PopStyle.Helper1 || eStyle == PopStyle.Helper2)
		{
			szGet = string.Format(GlobalValue.szWebURL + "storeInfo/getStoreHelperInfoXml");
		}
		WWW www = new WWW(szGet, form);
		yield return www;
		
		if (GlobalValue.IsLog)
			Debug.Log(www.text);
		
		if (www.error == null)
		{
			if (!string.IsNullOrEmpty(www.text))
			{
				if (eStyle == PopStyle.Character)
				{
					UserInfoManager.GetInstance.storeCharCollection = WWWUtil.ReqConvertXML<StoreItemCollection> (www.bytes);
					
					if (UserInfoManager.GetInstance.storeCharCollection.ResultCode[0].code.Equals("9999"))
					{
					    StopAllCoroutines ();
						
						www.Dispose ();
						www = null;
						
						MessageBoxManager.GetInstance.AddMessageBox(MBStyle.LogInError, string.Empty);
						
						GlobalValue.bIsPop = true;

						yield break;
					}
				}
				else if (eStyle == PopStyle.Weapon)
				{
					UserInfoManager.GetInstance.storeWeaponCollection = WWWUtil.ReqConvertXML<StoreItemCollection> (www.bytes);
					
					if (UserInfoManager.GetInstance.storeWeaponCollection.ResultCode[0].code.Equals("9999"))
					{
					    StopAllCoroutines ();
						
						www.Dispose ();
						www = null;
						
						MessageBoxManager.GetInstance.AddMessageBox(MBStyle.LogInError, string.Empty);
						
						GlobalValue.bIsPop = true;

						yield break;
					}
				}
				else if (eStyle == PopStyle.Helper1 || eStyle == PopStyle.Helper2)
				{
					UserInfoManager.GetInstance.storeHelperCollection = WWWUtil.ReqConvertXML<StoreItemCollection> (www.bytes);
				
					if (UserInfoManager.GetInstance.storeHelperCollection.ResultCode[0].code.Equals("9999"))
					{
						StopAllCoroutines();
						
						www.Dispose ();
						www = null;
						
						MessageBoxManager.GetInstance.AddMessageBox(MBStyle.LogInError, string.Empty);
						
						GlobalValue.bIsPop = true;

						yield break;
					}
				}
				
				if (GlobalValue.IsLog)
					Debug.Log("ReqPlayerInfo : " + eStyle.ToString() + " : " + UserInfoManager.GetInstance.storeCharCollection.ResultCode[0].code);
				
				// Opens the page through Show, which closes the wait box opened by the tab click.
				ComepleteItemInfo(true);
			}
			else
			{
				ComepleteItemInfo(false);
			}
		}
		else
		{
			if (GlobalValue.IsLog)
				Debug.LogError("ReqPlayerInfo : " + www.error);
			
			ComepleteItemInfo(false);
		}
		
		www.Dispose();
		www = null;

		// bIsPop is set again after a successful request, even though Show inside
		// ComepleteItemInfo has just cleared it; after a failure it is cleared.
		GlobalValue.bIsPop = curPopStyle != PopStyle.Last;
		
		yield return true;
	}

	/// <summary>
	/// Success opens the page for curPopStyle and closes the wait box inside Show. Failure closes
	/// the box and resets curPopStyle to Last, so ReqPlayerInfo's last step clears bIsPop; it then
	/// shows an error with the player's Uid appended.
	/// </summary>
	private void ComepleteItemInfo(bool bOK)
	{
		if (bOK)
		{
			Show(true, curPopStyle, nMsgBoxID);
		}
		else
		{
			MessageBoxManager.GetInstance.RemoveMessageBox(nMsgBoxID);
			curPopStyle = PopStyle.Last;
			MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, "Error", GlobalText.GetInstance.GetLocalMessage(4) + UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Uid);
		}
	}
}
