/*
 * Runs a shop window with two views that share one set of widgets: the player's own character,
 * weapon and pet with their next-level stats, or two helper slots with a tip panel. ShowInfo picks
 * the view from m_bIsHelper. With the network flag on, each view fills its labels from
 * UserInfoManager and requests thumbnails from DownloadManager through callbacks named by string,
 * then rebuilds the consumable grid and selects its first entry. A purchase runs OnBuyConsumeItem,
 * CompleteConfirmComsume and the ReqBuyConsumeItem coroutine, which posts to the server and
 * refreshes the view; for the box item it also plays BoxOpenAnimation while Update cycles grid
 * thumbnails. bBuying and m_bIsChanging keep purchases and view switches from overlapping.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopWindow : MonoBehaviour {
	
	/// <summary>
	/// Currency counters. They are written with thousands separators plus an explicit "0" fallback,
	/// because the "#,###" format turns zero into an empty string.
	/// </summary>
	public UILabel	labelPlayCount;
	public UILabel	labelGamePoint;
	public UILabel	labelCash;
	
	/// <summary>
	/// Slot 1 widgets show the character in the player's own view and the first helper in the
	/// helper view. emptyTexture fills the thumbnail while a helper slot has no matching helper.
	/// </summary>
	public Texture 			emptyTexture;
	public UILabel			labelInfo1;
	public UILabel			labelInfo1Attr1;
	public UILabel			labelInfo1Attr1_After;
	public UILabel			labelInfo1Attr2;
	public UILabel			labelInfo1Attr2_After;
	public GameObject		goLevelupButton1;
	
	public UITexture 		textureInfo1Thumb;
	public UISprite			spriteInfo1Arrow1;
	public UISprite			spriteInfo1Arrow2;
	public UILabel			labelUpgradeInfo1;
	
	/// <summary>
	/// Slot 2 widgets show the weapon in the player's own view and the second helper in the helper
	/// view.
	/// </summary>
	public UILabel			labelInfo2;
	public UILabel			labelInfo2Attr1;
	public UILabel			labelInfo2Attr1_After;
	public UILabel			labelInfo2Attr2;
	public UILabel			labelInfo2Attr2_After;
	public GameObject		goLevelupButton2;
	
	public UITexture		textureInfo2Thumb;
	public UISprite			spriteInfo2Arrow1;
	public UISprite			spriteInfo2Arrow2;
	public UILabel			labelUpgradeInfo2;
	
	/// <summary>
	/// Pet widgets are only filled in the player's own view, since petPanel is hidden in the helper
	/// view.
	/// </summary>
	public UILabel			labelPet;
	public UILabel			labelPetAttr1;
	public UILabel			labelPetAttr1_After;
	public UILabel			labelPetAttr2;
	public UILabel			labelPetAttr2_After;
	public UILabel			labelPetInfo;
	
	public UISprite			spritePetArrow1;
	public UISprite			spritePetArrow2;
	
	public UILabel			labelPetLv;
	public UISlider			sliderPetLv;
	public UITexture		texturePetThumb;
	/// <summary>
	/// ShowShop puts this material on the pet thumbnail before any pet texture arrives. A player
	/// whose pet matches no catalogue entry sees it instead of an older image.
	/// </summary>
	public Material			textureNoneMaterial;
	
	/// <summary>
	/// Price display for the selected grid entry. The type sprite is hidden on every view refresh
	/// and shown again by SelectShopItem.
	/// </summary>
	public UISprite 		spritePriceType;
	public UILabel			labelPrice;
	
	public GameObject		panelPlaycountGacha;
	
	/// <summary>
	/// Grid holding clones of baseShopItem. Its children are destroyed and recreated on every shop
	/// rebuild.
	/// </summary>
	public UIGridEx		gridItem;
	public ShopItem		baseShopItem;
	/// <summary>
	/// m_bIsHelper holds the current view and survives disable and enable, because OnEnable redraws
	/// whichever view it names. m_bIsChanging blocks OnClickReplacePanel until a shop rebuild
	/// finishes.
	/// </summary>
	bool m_bIsHelper = false;
	bool m_bIsChanging = false;
	
	/// <summary>
	/// Box reveal widgets. panelBoxOpen holds the effect, textureBox shows the bought box, and
	/// rewardItem is the catalogue entry the server reported as the prize.
	/// </summary>
	public GameObject		panelBoxOpen;
	public UITexture        textureBox;
	private StoreItem rewardItem;
	public UITexture		textureGotchaItem;

	
	/// <summary>
	/// Effect sprites of the reveal. uitItemShadow is the tile that cycles grid thumbnails and
	/// finally shows the prize.
	/// </summary>
	public UISprite			spriteDirectLine;
	public UISprite			spriteDirectPopBG;
	public exSprite			exsItemAura;
	public exSprite			exsItemLight;
	public exSprite			exsPetWhite;
	public UITexture	    uitItemShadow;
	
	/// <summary>
	/// While m_bDirectScene is true, Update advances m_nCurrentItemIndex through listShopItem each
	/// time m_fPetChangeCurrentTime exceeds m_fPetChangeMaxTime seconds.
	/// </summary>
	private bool m_bDirectScene = false;
	private int m_nCurrentItemIndex = 0;
	private float m_fPetChangeCurrentTime = 0;
	private readonly float m_fPetChangeMaxTime = 0.05f;
	
	/// <summary>
	/// petPanel and tipPanel trade places between the views: the pet shows in the player's own view
	/// and the tips in the helper view.
	/// </summary>
	public GameObject petPanel;
	public GameObject tipPanel;
	public UILabel labelItemName;
	public UILabel labelItemComment;
	
	public UILabel tipTitle;
	public UILabel tipComment;
	
	/// <summary>
	/// For supporters (IsSupporter == 1) these buttons switch views. Only the one leading to the
	/// other view is active.
	/// </summary>
	public GameObject buttonHelper;
	public GameObject buttonUser;
	
	/// <summary>
	/// Grid entries in display order, padding entries included. The list is cleared and refilled on
	/// each shop rebuild, and Update and the reveal read from it.
	/// </summary>
	List<ShopItem> listShopItem = new List<ShopItem>();
	ShopItem selectShopItem = null;
	
	public GameObject supporterSet;
	public GameObject normalSet;
	
	/// <summary>
	/// Row captions whose text depends on the view. Helper slots use messages 51 and 52; the own
	/// view uses 58 and 59 for the character and 49 and 50 for the weapon.
	/// </summary>
	public UILabel labelReplaceButton;
	public UILabel labelAttrTitle1;
	public UILabel labelAttrTitle2;
	public UILabel labelAttrTitle3;
	public UILabel labelAttrTitle4;
	
	/// <summary>
	/// Slot buttons whose target method name is swapped per view. The same button buys a helper in
	/// one view and a character or weapon in the other.
	/// </summary>
	public UIButtonMessage buttonMessageHelper1;
	public UIButtonMessage buttonMessageHelper2;
	
	/// <summary>
	/// Tip cached by SetLastHelperIndex. While the index is empty, ShowHelperInfo picks a random
	/// common tip instead, and ShowMyInfo empties it again.
	/// </summary>
	string lastHelperIndex = string.Empty;
	string lastHelperTipTitle;
	string lastHelperTipComment;
	
	/// <summary>
	/// ID of the wait box opened by CompleteConfirmComsume, which ReqBuyConsumeItem removes when it
	/// finishes.
	/// </summary>
	int nMsgBoxID = -1;
	
	/// <summary>
	/// bBuying blocks new purchases until ReqBuyConsumeItem ends. bGotcha marks the pending
	/// purchase as the box item, so the response's reward is looked up and revealed. nGotchaItemTex
	/// keeps the texture name passed to BuyBoxItem.
	/// </summary>
	bool bBuying;
	string nGotchaItemTex = string.Empty;
	bool bGotcha = false;
	int nLimitTime = 480;
	
	/// <summary>
	/// Clears the pet text before the first view is drawn. Each widget is optional and is skipped
	/// when unassigned.
	/// </summary>
	void Awake()
	{
		selectShopItem = null;
		
		if ( labelPetAttr1)
			labelPetAttr1.text = string.Empty;
		if ( labelPetAttr2 )
			labelPetAttr2.text = string.Empty;
		if ( labelPetAttr1_After)
			labelPetAttr1_After.text = string.Empty;
		if ( labelPetAttr2_After)
			labelPetAttr2_After.text = string.Empty;
		
		if ( labelPetInfo)
			labelPetInfo.text = string.Empty;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// Runs only during the box reveal. textureBox is hidden on every frame here, so the box
		// image set by BuyBoxItem gives way to the cycling tile once the scene starts.
		if ( m_bDirectScene )
		{
			textureBox.gameObject.SetActive(false);
			
			if ( uitItemShadow)
			{
				// A swap happens on the first frame where more than 0.05 s has built up. The reset
				// to zero drops the excess, so swaps come a little less often than every 0.05 s.
				m_fPetChangeCurrentTime += Time.deltaTime;
				if ( m_fPetChangeCurrentTime > m_fPetChangeMaxTime )
				{
					m_fPetChangeCurrentTime = 0;
					
					m_nCurrentItemIndex += 1;
					// Wraps back to the first entry: with 8 entries the index runs 0 to 7 and then
					// returns to 0. The list must hold at least one entry while the scene runs, or
					// the indexing below fails.
					if ( m_nCurrentItemIndex >= listShopItem.Count )
					{
						m_nCurrentItemIndex = 0;
					}
					
					uitItemShadow.material = listShopItem[m_nCurrentItemIndex].textureThumb.material;
					uitItemShadow.material.mainTexture = listShopItem[m_nCurrentItemIndex].textureThumb.material.mainTexture;
				}
			}   
		}
	}
	
	/// <summary>
	/// Redraws the window each time it is activated, so currencies and levels changed elsewhere are
	/// shown.
	/// </summary>
	void OnEnable()
	{
		ShowInfo();
	}
	
	/// <summary>
	/// Remembers which helper's tip to show. Every catalogue entry is checked without stopping, so
	/// when several share the index the last one's tip wins; with no match, the previously cached
	/// tip stays. The tip labels update at once, and ShowHelperInfo reuses the cache while the
	/// index is non-empty.
	/// </summary>
	public void SetLastHelperIndex(string index)
	{
		lastHelperIndex = index;
		foreach(StoreItem item in UserInfoManager.GetInstance.storeHelperCollection.StoreItem)
		{
			if(item.HelperIndex.Equals(index))
			{
				lastHelperTipTitle = item.TipTitle;
				lastHelperTipComment = item.TipContent;
			}
		}
		
		if ( tipTitle )
			tipTitle.text = lastHelperTipTitle;
		
		if ( tipComment )
			tipComment.text = lastHelperTipComment;
	}
	
	/// <summary>
	/// Finds the first grid entry with the given consume index, rewrites its count label with
	/// thousands separators and stops. int.Parse needs the label to hold a plain integer: "1500"
	/// becomes "1,500". Padding entries carry index "0".
	/// </summary>
	public void AddItem(string index)
	{
		foreach(ShopItem item in listShopItem)
		{
			if(item.storeItem.ConsumeIndex==index)
			{
				item.labelCount.text = string.Format("{0:#,###}", int.Parse(item.labelCount.text));
				break;
			}
		}
	}
	
	/// <summary>
	/// Writes the play count: 12345 shows as "12,345" and 0 shows as "0", because the format alone
	/// would leave it blank.
	/// </summary>
	public void SetArrowCount(int nCount)
	{
		if ( labelPlayCount )
		{
			labelPlayCount.text = string.Format("{0:#,###}", nCount);
			if ( nCount == 0 )
				labelPlayCount.text = "0";
		}
	}
	
	public bool GetIsHelper()
	{
		return m_bIsHelper;
	}
	
	/// <summary>
	/// Called by OnEnable and after each successful purchase.
	/// </summary>
	public void ShowInfo()
	{
		if ( m_bIsHelper )
			ShowHelperInfo();
		else
			ShowMyInfo();
	}
	
	/// <summary>
	/// Switches to the other view. m_bIsChanging is set here and cleared only at the end of the
	/// online shop rebuild, so clicks during a rebuild are ignored.
	/// </summary>
	void OnClickReplacePanel()
	{
		if ( !m_bIsChanging )
		{
			if ( !m_bIsHelper )
			{
				m_bIsChanging = true;
				ShowHelperInfo();
			}
			else
			{
				m_bIsChanging = true;
				ShowMyInfo();
			}
		}
	}
	
	/// <summary>
	/// Builds the helper view in this order: layout, hidden thumbnails, slot buttons pointed at
	/// helper purchases, then currencies, both helper slots, a tip and the shop grid. The last part
	/// runs only with the network flag on and user data loaded; otherwise the method stops after
	/// the button rewiring.
	/// </summary>
	public void ShowHelperInfo()
	{
		m_bIsHelper = true;
		
		// Supporters get the supporter layout and the button back to their own view. Other players
		// keep the normal layout, and their buttons are left untouched.
		if ( UserInfoManager.GetInstance.gameDataCollection.GameData[0].IsSupporter == 1 )
		{
			if ( normalSet )
				normalSet.SetActive(false);
			
			if ( supporterSet )
				supporterSet.SetActive(true);
			
			if ( buttonHelper )
				buttonHelper.SetActive(false);
			
			if ( buttonUser )
				buttonUser.SetActive(true);
		}
		else
		{
			if ( normalSet )
				normalSet.SetActive(true);
			
			if ( supporterSet )
				supporterSet.SetActive(false);
		}
		
		
		// Thumbnails stay invisible until a slot is filled or a download callback sets alpha back
		// to 1.
		if ( textureInfo1Thumb )
			textureInfo1Thumb.alpha = 0.0f;
		
		if ( textureInfo2Thumb )
			textureInfo2Thumb.alpha = 0.0f;
		
		if ( texturePetThumb )
			texturePetThumb.alpha = 0.0f;
		
		if ( labelInfo2 )
			labelInfo2.text = string.Empty;
		
		if ( labelPrice )
			labelPrice.text = string.Empty;
		
		// UIButtonMessage calls the method named here when clicked, so these strings must match
		// the handler names.
		if ( buttonMessageHelper1 )
			buttonMessageHelper1.functionName = "OnClickBuyHelper1";
		
		if ( buttonMessageHelper2 )
			buttonMessageHelper2.functionName = "OnClickBuyHelper2";
		
		// The remaining steps read server data, so they need the network flag and a loaded user
		// record.
		if ( !GlobalValue.IsGameNet )
		return;
		
		if ( UserInfoManager.GetInstance.userinfoCollection.UserInfo == null )
			return;
		
		UserInfo info = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0];
		if ( info == null )
			return;
		
		if ( labelPlayCount )
		{
			labelPlayCount.text = string.Format("{0:#,###}", info.PlayCount);
			if ( info.PlayCount == 0 )
				labelPlayCount.text = "0";
		}
		
		if ( labelCash )
		{
			labelCash.text = string.Format("{0:#,###}", info.Ruby);
			if ( info.Ruby == 0 )
				labelCash.text = "0";
		}
		
		if ( labelGamePoint )
		{
			labelGamePoint.text = string.Format("{0:#,###}", info.Gold);
			if ( info.Gold == 0 )
				labelGamePoint.text = "0";
		}
		
		// Arrow sprite name. It switches to the max sprite once a slot's level has reached its
		// maximum.
		string szSpriteArrow = "ui_itemstore_arrow";
		StoreItem helperItem = new StoreItem();
			
		// Slot 1 is first reset to an empty helper: "0" plus the unit text on each stat,
		// emptyTexture, and a hidden level-up button. The stat labels and goLevelupButton1 are
		// used without null checks, so they must be assigned whenever labelInfo1 is.
		if ( labelInfo1 )
		{
			if ( labelInfo1 )
				labelInfo1.text = GlobalText.GetInstance.GetLocalMessage(84);
			
			if ( labelAttrTitle1)
				labelAttrTitle1.text = GlobalText.GetInstance.GetLocalMessage(51);//공격 횟수;
			if ( labelAttrTitle2 )
				labelAttrTitle2.text = GlobalText.GetInstance.GetLocalMessage(52);//재사용 시간
			
			if ( spriteInfo1Arrow1 )
			{
				spriteInfo1Arrow1.spriteName = szSpriteArrow;
				spriteInfo1Arrow1.MakePixelPerfect();
			}
			
			if ( spriteInfo1Arrow2 )
			{
				spriteInfo1Arrow2.spriteName = szSpriteArrow;
				spriteInfo1Arrow2.MakePixelPerfect();
			}
			
			// Adding an int to a string concatenates, so 0 + text yields "0" followed by the unit
			// message.
			labelInfo1Attr1.text = 0 + GlobalText.GetInstance.GetLocalMessage(53);
			labelInfo1Attr1_After.text = 0+ GlobalText.GetInstance.GetLocalMessage(53);
			labelInfo1Attr2.text = 0 + GlobalText.GetInstance.GetLocalMessage(54);
			labelInfo1Attr2_After.text = 0+ GlobalText.GetInstance.GetLocalMessage(54);
			
			goLevelupButton1.SetActive(false);
			
			if ( textureInfo1Thumb )
			{
				textureInfo1Thumb.alpha = 1.0f;
				textureInfo1Thumb.material = new Material(Shader.Find("Unlit/Transparent Colored"));
				textureInfo1Thumb.material.mainTexture = emptyTexture;
			}
			
			// Looks up the equipped helper by HelperIndex1. The loop does not stop at a match, so
			// every matching entry rewrites the labels and requests its own thumbnail.
			foreach(StoreItem item in UserInfoManager.GetInstance.storeHelperCollection.StoreItem)
			{
				if ( item.HelperIndex == info.HelperIndex1 )
				{
					if ( labelAttrTitle1)
						labelAttrTitle1.text = GlobalText.GetInstance.GetLocalMessage(51);//공격 횟수;
					if ( labelAttrTitle2 )
						labelAttrTitle2.text = GlobalText.GetInstance.GetLocalMessage(52);//재사용 시간
					helperItem = item;
					// Level 3 gives "Lv.3 " followed by the helper name.
					labelInfo1.text = "Lv." + info.HelperLevel1 + " " + item.HelperName;
					labelInfo1Attr1.text = info.HelperAttackCount1 + GlobalText.GetInstance.GetLocalMessage(53);//cnt;
					labelInfo1Attr1_After.text = info.HelperNextAttackCount1 + GlobalText.GetInstance.GetLocalMessage(53);//cnt;
					labelInfo1Attr2.text = info.HelperCooltime1 + GlobalText.GetInstance.GetLocalMessage(54);//초;
					labelInfo1Attr2_After.text = info.HelperNextCooltime1 + GlobalText.GetInstance.GetLocalMessage(54);//초;
					
					szSpriteArrow = "ui_itemstore_arrow";
					
					goLevelupButton1.SetActive(true);
					// At or above the max level there is no next value, so the after-labels are
					// blanked and both arrows use the max sprite. Level 10 with max 10 takes this
					// branch; level 9 keeps the arrow and the next-level values.
					if ( info.HelperLevel1 >= info.HelperMaxLevel1 )
					{
						labelInfo1Attr1_After.text = string.Empty;
						labelInfo1Attr2_After.text = string.Empty;
						szSpriteArrow = "ui_itemstore_percent_max";
						if ( labelUpgradeInfo1 )
							labelUpgradeInfo1.text = GlobalText.GetInstance.GetLocalMessage(55);//레벨업 완료;
					}
					else
					{
						if ( labelUpgradeInfo1 )
							labelUpgradeInfo1.text = GlobalText.GetInstance.GetLocalMessage(56);
					}
					
					if ( spriteInfo1Arrow1 )
					{
						spriteInfo1Arrow1.spriteName = szSpriteArrow;
						spriteInfo1Arrow1.MakePixelPerfect();
					}
					
					if ( spriteInfo1Arrow2 )
					{
						spriteInfo1Arrow2.spriteName = szSpriteArrow;
						spriteInfo1Arrow2.MakePixelPerfect();
					}
					
					// The texture arrives later through CompleteThumbHelper1, named by string
					// here, and replaces emptyTexture.
					if ( !string.IsNullOrEmpty(item.Texture1) )
					{
						DownloadManager.GetInstance.ReqData(DownloadType.Texture, item.Texture1, 1, gameObject, "CompleteThumbHelper1");
					}
				}
			}
		}
		
		// Slot 2 repeats the slot 1 steps for HelperIndex2. szSpriteArrow is reset first because
		// slot 1 may have left it on the max sprite.
		if ( labelInfo2 )
		{
			if ( labelInfo2 )
				labelInfo2.text = GlobalText.GetInstance.GetLocalMessage(84);
			
			if ( labelAttrTitle3)
				labelAttrTitle3.text = GlobalText.GetInstance.GetLocalMessage(51);//공격 횟수;
			if ( labelAttrTitle4 )
				labelAttrTitle4.text = GlobalText.GetInstance.GetLocalMessage(52);//재사용 시간;
			
			szSpriteArrow = "ui_itemstore_arrow";
			
			if ( spriteInfo2Arrow1 )
			{
				spriteInfo2Arrow1.spriteName = szSpriteArrow;
				spriteInfo2Arrow1.MakePixelPerfect();
			}
			
			if ( spriteInfo2Arrow2 )
			{
				spriteInfo2Arrow2.spriteName = szSpriteArrow;
				spriteInfo2Arrow2.MakePixelPerfect();
			}
			
			labelInfo2Attr1.text = 0 + GlobalText.GetInstance.GetLocalMessage(53);//cnt;
			labelInfo2Attr1_After.text = 0+ GlobalText.GetInstance.GetLocalMessage(53);//cnt;
			labelInfo2Attr2.text = 0 + GlobalText.GetInstance.GetLocalMessage(54);//초;
			labelInfo2Attr2_After.text = 0+ GlobalText.GetInstance.GetLocalMessage(54);//초;
			
			goLevelupButton2.SetActive(false);
			
			if ( textureInfo2Thumb )
			{
				textureInfo2Thumb.alpha = 1.0f;
				textureInfo2Thumb.material = new Material(Shader.Find("Unlit/Transparent Colored"));
				textureInfo2Thumb.material.mainTexture = emptyTexture;
			}
			foreach(StoreItem item in UserInfoManager.GetInstance.storeHelperCollection.StoreItem)
			{
				if ( item.HelperIndex == info.HelperIndex2 )
				{
					if ( labelAttrTitle3)
						labelAttrTitle3.text = GlobalText.GetInstance.GetLocalMessage(51);//공격 횟수;
					if ( labelAttrTitle4 )
						labelAttrTitle4.text = GlobalText.GetInstance.GetLocalMessage(52);//재사용 시간;
					labelInfo2.text = "Lv." + info.HelperLevel2 + " " + item.HelperName;
					labelInfo2Attr1.text = info.HelperAttackCount2 + GlobalText.GetInstance.GetLocalMessage(53);//cnt;
					labelInfo2Attr1_After.text = info.HelperNextAttackCount2 + GlobalText.GetInstance.GetLocalMessage(53);//cnt;
					labelInfo2Attr2.text = info.HelperCooltime2 + GlobalText.GetInstance.GetLocalMessage(54);//초;
					labelInfo2Attr2_After.text = info.HelperNextCooltime2 + GlobalText.GetInstance.GetLocalMessage(54);//초;
					
					szSpriteArrow = "ui_itemstore_arrow";
					
					goLevelupButton2.SetActive(true);
					if ( info.HelperLevel2 >= info.HelperMaxLevel2 )
					{
						labelInfo2Attr1_After.text = string.Empty;
						labelInfo2Attr2_After.text = string.Empty;
						szSpriteArrow = "ui_itemstore_percent_max";
						if ( labelUpgradeInfo2 )
							labelUpgradeInfo2.text = GlobalText.GetInstance.GetLocalMessage(55);//레벨업 완료;
					}
					else
					{
						if ( labelUpgradeInfo2 )
							labelUpgradeInfo2.text = GlobalText.GetInstance.GetLocalMessage(56);
					}
					
					if ( spriteInfo2Arrow1 )
					{
						spriteInfo2Arrow1.spriteName = szSpriteArrow;
						spriteInfo2Arrow1.MakePixelPerfect();
					}
					
					if ( spriteInfo2Arrow2 )
					{
						spriteInfo2Arrow2.spriteName = szSpriteArrow;
						spriteInfo2Arrow2.MakePixelPerfect();
					}
					
					if ( !string.IsNullOrEmpty(item.Texture1) )
					{
						DownloadManager.GetInstance.ReqData(DownloadType.Texture, item.Texture1, 1, gameObject, "CompleteThumbHelper2");
					}
				}
			}
		}
			
		if ( petPanel )
			petPanel.SetActive(false);

		if ( tipPanel )
			tipPanel.SetActive(true);
		
		// With no cached helper, a random common tip is shown. Random.Range with int bounds
		// excludes the upper bound, so the index runs from 0 to Length-1, and the array must not
		// be empty.
		if ( lastHelperIndex.Equals(string.Empty) )
		{
			int nRandom = Random.Range(0, UserInfoManager.GetInstance.gameDataCollection.TipHelperCommonData.Length);
			if ( tipTitle )
				tipTitle.text = UserInfoManager.GetInstance.gameDataCollection.TipHelperCommonData[nRandom].TipTitle;
			
			if ( tipComment )
				tipComment.text = UserInfoManager.GetInstance.gameDataCollection.TipHelperCommonData[nRandom].TipContent;
		}
		else
		{
			if ( tipTitle )
				tipTitle.text = lastHelperTipTitle;
			
			if ( tipComment )
				tipComment.text = lastHelperTipComment;
		}
		
		if ( labelGamePoint )
		{
			labelGamePoint.text = string.Format("{0:#,###}", info.Gold);
			if ( info.Gold == 0 )
				labelGamePoint.text = "0";
		}
		
		if ( labelCash )
		{
			labelCash.text = string.Format("{0:#,###}", info.Ruby);
			if ( info.Ruby == 0 )
				labelCash.text = "0";
		}
		
		// Stays hidden until SelectShopItem picks an entry.
		if ( spritePriceType )
			spritePriceType.gameObject.SetActive(false);
		
		ShowHelperShop();
	}
	
	/// <summary>
	/// Sets the tip text directly and leaves the cached helper tip unchanged.
	/// </summary>
	public void ShowHelperTip(string title, string comment)
	{
		if ( tipTitle )
			tipTitle.text = title;
		
		if ( tipComment )
			tipComment.text = comment;
	}
	
	/// <summary>
	/// Rebuilds the grid from the consumable catalogue, the same source ShowShop uses. Online, the
	/// list is padded to at least 8 entries and the first entry is selected. Offline, 5 sample
	/// entries with random prices appear and nothing is selected.
	/// </summary>
	void ShowHelperShop()
	{
		listShopItem.Clear();
		
		if ( gridItem )
		{
			// Children are destroyed from last to first because DestroyImmediate removes each one
			// at once and shifts the later indices. Immediate destruction also keeps old entries
			// out of the Reposition call below.
			for(int nChild=gridItem.transform.childCount-1; nChild>=0; nChild--)
			{
				Transform transformChild = gridItem.transform.GetChild(nChild);
				DestroyImmediate(transformChild.gameObject);
			}
		}
		
		int nIndex = 0;
		
		// Offline sample entries each get a random price between 100 and 1000. labelItemComment
		// ends up holding the last sample's comment, since this path selects nothing.
		if ( !GlobalValue.IsGameNet )
		{
			for(int i=0; i<5; ++i)
			{
				ShopItem shopItem = Instantiate( baseShopItem ) as ShopItem;
				shopItem.transform.parent = gridItem.transform;
				shopItem.transform.localScale = Vector3.one;
				shopItem.transform.localPosition = new Vector3(0, 0, -1);
				shopItem.name = "ShopItem_" + (nIndex++).ToString();
				StoreItem item = new StoreItem();
				item.ConsumeName = "아이템_" + i;
				item.ConsumeComment = "아이템설명_" + i;
				item.Price = Random.Range(100f, 1000f);
				shopItem.SetInfo(item, true);
				listShopItem.Add(shopItem);
				
				labelItemComment.text = item.ConsumeComment;
			}
			
			gridItem.Reposition();
			UIDraggablePanel dragItemPanel = NGUITools.FindInParents<UIDraggablePanel>(gridItem.gameObject);
			// A zero drag scale stops the panel from moving while the entries fit, which is when
			// there are 8 or fewer.
			if ( dragItemPanel && listShopItem.Count <= 8 )
				dragItemPanel.scale = Vector3.zero;
			return;
		}
		
		UserInfo		info = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0];
		
		if ( info == null )
			return;

		if ( UserInfoManager.GetInstance.storeConsumeCollection.StoreItem == null )
			return;
		
		foreach(StoreItem item in UserInfoManager.GetInstance.storeConsumeCollection.StoreItem)
		{
			if ( GlobalValue.IsLog )
				Debug.Log(item.ConsumeName + " : " + item.ConsumeComment);
			
			ShopItem shopItem = Instantiate( baseShopItem ) as ShopItem;
			shopItem.transform.parent = gridItem.transform;
			shopItem.transform.localScale = Vector3.one;
			shopItem.transform.localPosition = new Vector3(0, 0, -1);
			shopItem.name = "ShopItem_" + (nIndex++).ToString();
			shopItem.SetInfo(item, true);
			listShopItem.Add(shopItem);
			
			labelItemComment.text = item.ConsumeComment;
		}
		
		#region * 아이템공간 채우기위해
		// Pads the grid with empty entries (ConsumeIndex "0") up to 8. With 3 real items, 5 are
		// added, named "ShopItem_31", "ShopItem_42", "ShopItem_53", "ShopItem_64" and
		// "ShopItem_75" from the current count and the pad number. With 8 or more items the count
		// is zero or negative and nothing is added.
		int nFillEmptyCount = 8 - listShopItem.Count;
		for(int i=0; i<nFillEmptyCount; ++i)
		{
			StoreItem emptyItem = new StoreItem();
			emptyItem.ConsumeIndex = "0";
			ShopItem shopItem = Instantiate( baseShopItem ) as ShopItem;
			shopItem.transform.parent = gridItem.transform;
			shopItem.transform.localScale = Vector3.one;
			shopItem.transform.localPosition = new Vector3(0, 0, -1);
			shopItem.name = "ShopItem_" + (listShopItem.Count).ToString() + (i + 1).ToString();
			shopItem.SetInfo(emptyItem, true);
			listShopItem.Add(shopItem);
		}
		#endregion
		
		// Cleared because the loop left the last item's comment here; SelectShopItem then fills in
		// the chosen entry's comment.
		labelItemComment.text = string.Empty;
		
		gridItem.Reposition();
		UIDraggablePanel dragPanel = NGUITools.FindInParents<UIDraggablePanel>(gridItem.gameObject);
		if ( dragPanel && listShopItem.Count <= 8 )
			dragPanel.scale = Vector3.zero;
		
		// Selecting the first entry shows its name, price and comment. With the grid rebuilt, view
		// switches are allowed again.
		if ( listShopItem.Count > 0 )
			SelectShopItem(listShopItem[0]);

		m_bIsChanging = false;
	}
	
	/// <summary>
	/// Builds the player's own view. It follows the same layout and currency steps as
	/// ShowHelperInfo, but slot 1 shows the character, slot 2 the weapon, the pet panel replaces
	/// the tips, and the slot buttons buy a character or a weapon. Emptying lastHelperIndex makes
	/// the next helper view pick a random tip.
	/// </summary>
	public void ShowMyInfo()
	{
		m_bIsHelper = false;
		lastHelperIndex = string.Empty;
		
		// Supporters see the button to the helper view here, the reverse of ShowHelperInfo.
		if ( UserInfoManager.GetInstance.gameDataCollection.GameData[0].IsSupporter == 1 )
		{
			if ( normalSet )
				normalSet.SetActive(false);
			
			if ( supporterSet )
				supporterSet.SetActive(true);
			
			if ( buttonHelper )
				buttonHelper.SetActive(true);
			
			if ( buttonUser )
				buttonUser.SetActive(false);
		}
		else
		{
			if ( normalSet )
				normalSet.SetActive(true);
			
			if ( supporterSet )
				supporterSet.SetActive(false);
		}
		
		if ( textureInfo1Thumb )
			textureInfo1Thumb.alpha = 0.0f;
		
		if ( textureInfo2Thumb )
			textureInfo2Thumb.alpha = 0.0f;
		
		// Only the pet thumbnail stays visible. The character and weapon thumbnails appear when
		// their downloads complete.
		if ( texturePetThumb )
			texturePetThumb.alpha = 1.0f;
		
		if ( labelInfo2 )
			labelInfo2.text = string.Empty;
		
		if ( labelPrice )
			labelPrice.text = string.Empty;
		
		if ( buttonMessageHelper1 )
			buttonMessageHelper1.functionName = "OnClickBuyCharacter";
		
		if ( buttonMessageHelper2 )
			buttonMessageHelper2.functionName = "OnClickBuyWeapon";
		
		if ( !GlobalValue.IsGameNet )
		return;
		
		if ( UserInfoManager.GetInstance.userinfoCollection.UserInfo == null )
			return;
		
		
		UserInfo		info = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0];
		
		if ( info == null )
			return;
		
		if ( labelPlayCount )
		{
			labelPlayCount.text = string.Format("{0:#,###}", info.PlayCount);
			if ( info.PlayCount == 0 )
				labelPlayCount.text = "0";
		}
		
		if ( labelCash )
		{
			labelCash.text = string.Format("{0:#,###}", info.Ruby);
			if ( info.Ruby == 0 )
				labelCash.text = "0";
		}
		
		if ( labelGamePoint )
		{
			labelGamePoint.text = string.Format("{0:#,###}", info.Gold);
			if ( info.Gold == 0 )
				labelGamePoint.text = "0";
		}
		
		string szSpriteArrow = "ui_itemstore_arrow";
		StoreItem charItem = new StoreItem();
		// Slot 1 is matched by ClassIndex. If no class matches, the slot's labels are left as they
		// were.
		if ( labelInfo1 )
		{
			goLevelupButton1.SetActive(true);
			foreach(StoreItem item in UserInfoManager.GetInstance.storeCharCollection.StoreItem)
			{
				if ( item.ClassIndex == info.ClassIndex )
				{
					charItem = item;
					labelInfo1.text = "Lv." + info.ClassLevel + " " + item.ClassName;
					// Bonus rates show as percentages: AddGoldRate 15 and ClassNextAddGoldRate 20
					// read "+15%" and "+20%".
					labelInfo1Attr1.text = "+" + info.AddGoldRate + "%";
					labelInfo1Attr1_After.text = "+" + info.ClassNextAddGoldRate + "%";
					labelInfo1Attr2.text = "+" + info.AddScoreRate + "%";
					labelInfo1Attr2_After.text = "+" + info.ClassNextAddScoreRate + "%";
					
					szSpriteArrow = "ui_itemstore_arrow";
					
					// Reaching ClassMaxLevel blanks the next-level values and shows the max
					// sprite, the same as in the helper slots.
					if ( info.ClassLevel >= info.ClassMaxLevel )
					{
						labelInfo1Attr1_After.text = string.Empty;
						labelInfo1Attr2_After.text = string.Empty;
						szSpriteArrow = "ui_itemstore_percent_max";
						if ( labelUpgradeInfo1)
							labelUpgradeInfo1.text = GlobalText.GetInstance.GetLocalMessage(55);//레벨업 완료;
					}
					else
					{
						if ( labelUpgradeInfo1)
							labelUpgradeInfo1.text = GlobalText.GetInstance.GetLocalMessage(56);
					}
					
					if ( labelAttrTitle1)
						labelAttrTitle1.text = GlobalText.GetInstance.GetLocalMessage(58);
					if ( labelAttrTitle2 )
						labelAttrTitle2.text = GlobalText.GetInstance.GetLocalMessage(59);
					
					
					if ( spriteInfo1Arrow1 )
					{
						spriteInfo1Arrow1.spriteName = szSpriteArrow;
						spriteInfo1Arrow1.MakePixelPerfect();
					}
					
					if ( spriteInfo1Arrow2 )
					{
						spriteInfo1Arrow2.spriteName = szSpriteArrow;
						spriteInfo1Arrow2.MakePixelPerfect();
					}
					
					if ( !string.IsNullOrEmpty(item.Texture1) )
					{
						DownloadManager.GetInstance.ReqData(DownloadType.Texture, item.Texture1, 1, gameObject, "CompleteCharThumb");
					}
				}
			}
		}
		
		if ( labelInfo2 )
		{
			goLevelupButton2.SetActive(true);
			// Slot 2 is matched by WeaponIndex. Its stats are shown with plain ToString and no
			// unit text.
			foreach(StoreItem item in UserInfoManager.GetInstance.storeWeaponCollection.StoreItem)
			{
				if ( item.WeaponIndex == info.WeaponIndex )
				{
					labelInfo2.text = "Lv." + info.WeaponLevel + " " + item.WeaponName;
					labelInfo2Attr1.text = info.AttackRadius.ToString();
					labelInfo2Attr1_After.text = info.WeaponNextAttackRadius.ToString();
					labelInfo2Attr2.text = info.ShowAttackDelay.ToString();
					labelInfo2Attr2_After.text = info.ShowWeaponNextAttackDelay.ToString();
					
					szSpriteArrow = "ui_itemstore_arrow";
					
					if ( info.WeaponLevel >= info.WeaponMaxLevel )
					{
						labelInfo2Attr1_After.text = string.Empty;
						labelInfo2Attr2_After.text = string.Empty;
						szSpriteArrow = "ui_itemstore_percent_max";
						if ( labelUpgradeInfo2 )
							labelUpgradeInfo2.text = GlobalText.GetInstance.GetLocalMessage(55);//레벨업 완료;
					}
					else
					{
						if ( labelUpgradeInfo2 )
							labelUpgradeInfo2.text = GlobalText.GetInstance.GetLocalMessage(56);
					}
					
					if ( labelAttrTitle3)
						labelAttrTitle3.text = GlobalText.GetInstance.GetLocalMessage(49);
					if ( labelAttrTitle4 )
						labelAttrTitle4.text = GlobalText.GetInstance.GetLocalMessage(50);
					
					if ( spriteInfo2Arrow1 )
					{
						spriteInfo2Arrow1.spriteName = szSpriteArrow;
						spriteInfo2Arrow1.MakePixelPerfect();
					}
					
					if ( spriteInfo2Arrow2 )
					{
						spriteInfo2Arrow2.spriteName = szSpriteArrow;
						spriteInfo2Arrow2.MakePixelPerfect();
					}
					
					if ( !string.IsNullOrEmpty(item.Texture1) )
					{
						DownloadManager.GetInstance.ReqData(DownloadType.Texture, item.Texture1, 1, gameObject, "CompleteWeaponThumb");
					}
				}
			}
		}
		
		if ( petPanel )
			petPanel.SetActive(true);

		if ( tipPanel )
			tipPanel.SetActive(false);
		
		// The slider holds PetExp / PetMaxExp, and the label shows the same ratio as a percentage:
		// 30 of 120 gives 0.25 and "25 / 100". The arrow sprites, labelPetInfo, labelPetLv and
		// sliderPetLv are partly used without checks, so they must be assigned whenever labelPet
		// is.
		if ( labelPet )
		{
			spritePetArrow1.gameObject.SetActive(false);
			spritePetArrow2.gameObject.SetActive(false);
			
			if ( sliderPetLv )
				sliderPetLv.sliderValue = 0;
			if ( labelPetLv )
				labelPetLv.text = string.Empty;
			
			foreach(StoreItem item in UserInfoManager.GetInstance.storePetCollection.StoreItem)
			{
				if ( item.PetIndex == info.PetIndex )
				{
					labelPet.text = "Lv." + info.PetLevel + " " + item.PetName;
					labelPetInfo.text = item.PetComment;
					int nPetExp = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PetExp;
					
					// The exp is zeroed at level 3 and above, so the ratio code below takes its
					// zero path before the Max override.
					if ( info.PetLevel >= 3 )
						nPetExp = 0;
					
					if ( labelPetLv )
					{
						if ( nPetExp != 0 )
							labelPetLv.text = (((float)nPetExp / (float)UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PetMaxExp) * 100.0f).ToString() + " / 100";
						else
							labelPetLv.text = "0 / 100";
					}
					
					if ( sliderPetLv )
					{
						if ( nPetExp != 0 )
							sliderPetLv.sliderValue = (float)nPetExp / (float)UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PetMaxExp;
						else
							sliderPetLv.sliderValue = 0;
					}
					
					// Capped pets get "Max" and a full slider, which replaces the zero values
					// written just above.
					if ( info.PetLevel >= 3 )
					{
						nPetExp = 0;
						labelPetLv.text = "Max";
						sliderPetLv.sliderValue = 1.0f;
					}
					
					if ( !string.IsNullOrEmpty(item.Texture1) )
					{
						DownloadManager.GetInstance.ReqData(DownloadType.Texture, item.Texture1, 1, gameObject, "CompletePetThumb");
					}
				}
			}
		}
		
		if ( labelGamePoint )
		{
			labelGamePoint.text = string.Format("{0:#,###}", info.Gold);
			if ( info.Gold == 0 )
				labelGamePoint.text = "0";
		}
		
		if ( labelCash )
		{
			labelCash.text = string.Format("{0:#,###}", info.Ruby);
			if ( info.Ruby == 0 )
				labelCash.text = "0";
		}
		
		if ( spritePriceType )
			spritePriceType.gameObject.SetActive(false);
		
		// ShowShop also resets and refills the pet widgets, so the pet section is drawn twice in
		// this view.
		ShowShop();
	}
	
	/// <summary>
	/// Download callback for the character thumbnail, called by name through
	/// DownloadManager.ReqData, so the method name must match the string passed there. data is cast
	/// straight to Texture2D, and a new unlit transparent material is built around it on every
	/// call.
	/// </summary>
	void CompleteCharThumb(object data)
	{
		Texture2D tex = (Texture2D)data;
		
		if ( textureInfo1Thumb )
		{
			textureInfo1Thumb.alpha = 1.0f;
			textureInfo1Thumb.material = new Material(Shader.Find("Unlit/Transparent Colored"));
			textureInfo1Thumb.material.mainTexture = tex;
		}
	}
	
	/// <summary>
	/// Same as CompleteCharThumb, for the weapon slot's thumbnail.
	/// </summary>
	void CompleteWeaponThumb(object data)
	{
		Texture2D tex = (Texture2D)data;
		
		if ( textureInfo2Thumb )
		{
			textureInfo2Thumb.alpha = 1.0f;
			textureInfo2Thumb.material = new Material(Shader.Find("Unlit/Transparent Colored"));
			textureInfo2Thumb.material.mainTexture = tex;
		}
	}
	
	/// <summary>
	/// Same as CompleteCharThumb, for the first helper slot. The helper texture replaces
	/// emptyTexture.
	/// </summary>
	void CompleteThumbHelper1(object data)
	{
		Texture2D tex = (Texture2D)data;
		
		if ( textureInfo1Thumb )
		{
			textureInfo1Thumb.alpha = 1.0f;
			textureInfo1Thumb.material = new Material(Shader.Find("Unlit/Transparent Colored"));
			textureInfo1Thumb.material.mainTexture = tex;
		}
	}
	
	/// <summary>
	/// Same as CompleteCharThumb, for the second helper slot.
	/// </summary>
	void CompleteThumbHelper2(object data)
	{
		Texture2D tex = (Texture2D)data;
		
		if ( textureInfo2Thumb )
		{
			textureInfo2Thumb.alpha = 1.0f;
			textureInfo2Thumb.material = new Material(Shader.Find("Unlit/Transparent Colored"));
			textureInfo2Thumb.material.mainTexture = tex;
		}
	}
	
	/// <summary>
	/// Same as CompleteCharThumb, for the pet thumbnail. It replaces textureNoneMaterial set by
	/// ShowShop.
	/// </summary>
	void CompletePetThumb(object data)
	{
		Texture2D tex = (Texture2D)data;
		
		if ( texturePetThumb )
		{
			texturePetThumb.alpha = 1.0f;
			texturePetThumb.material = new Material(Shader.Find("Unlit/Transparent Colored"));
			texturePetThumb.material.mainTexture = tex;
		}
	}
	
	/// <summary>
	/// Own-view counterpart of ShowHelperShop. It uses the same grid rebuild, padding and
	/// first-entry selection, with a pet reset and refill before the catalogue is listed.
	/// </summary>
	void ShowShop()
	{
		listShopItem.Clear();
		
		if ( gridItem )
		{
			for(int nChild=gridItem.transform.childCount-1; nChild>=0; nChild--)
			{
				Transform transformChild = gridItem.transform.GetChild(nChild);
				DestroyImmediate(transformChild.gameObject);
			}
		}
		
		int nIndex = 0;
		
		if ( !GlobalValue.IsGameNet )
		{
			for(int i=0; i<5; ++i)
			{
				ShopItem shopItem = Instantiate( baseShopItem ) as ShopItem;
				shopItem.transform.parent = gridItem.transform;
				shopItem.transform.localScale = Vector3.one;
				shopItem.transform.localPosition = new Vector3(0, 0, -1);
				shopItem.name = "ShopItem_" + (nIndex++).ToString();
				StoreItem item = new StoreItem();
				item.ConsumeName = "아이템_" + i;
				item.ConsumeComment = "아이템설명_" + i;
				item.Price = Random.Range(100f, 1000f);
				shopItem.SetInfo(item, true);
				listShopItem.Add(shopItem);
				
				labelItemComment.text = item.ConsumeComment;
			}
			
			gridItem.Reposition();
			UIDraggablePanel dragItemPanel = NGUITools.FindInParents<UIDraggablePanel>(gridItem.gameObject);
			if ( dragItemPanel && listShopItem.Count <= 8 )
				dragItemPanel.scale = Vector3.zero;
			return;
		}
		
		UserInfo		info = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0];
		
		if ( info == null )
			return;
		
		// Resets the pet section to its no-pet state: none material, message 60 and empty text. A
		// player whose PetIndex matches no catalogue entry keeps this placeholder, while a match
		// overwrites it the same way ShowMyInfo does.
		if ( labelPet )
		{
			spritePetArrow1.gameObject.SetActive(false);
			spritePetArrow2.gameObject.SetActive(false);
			
			if ( sliderPetLv != null )
				sliderPetLv.sliderValue = 0;
			if ( labelPetLv != null )
				labelPetLv.text = string.Empty;
			
			if ( texturePetThumb != null )
				texturePetThumb.material = textureNoneMaterial;
						
			if ( labelPet )
				labelPet.text = GlobalText.GetInstance.GetLocalMessage(60);
			
			if ( labelPetInfo )
				labelPetInfo.text = string.Empty;
			
			foreach(StoreItem item in UserInfoManager.GetInstance.storePetCollection.StoreItem)
			{
				if ( item.PetIndex == info.PetIndex )
				{
					labelPet.text = "Lv." + info.PetLevel + " " + item.PetName;
					labelPetInfo.text = item.PetComment;
					int nPetExp = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PetExp;
					
					if ( info.PetLevel >= 3 )
						nPetExp = 0;
					
					if ( labelPetLv )
					{
						if ( nPetExp != 0 )
							labelPetLv.text = (((float)nPetExp / (float)UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PetMaxExp) * 100.0f).ToString() + " / 100";
						else
							labelPetLv.text = "0 / 100";
					}
					
					if ( sliderPetLv )
					{
						if ( nPetExp != 0 )
							sliderPetLv.sliderValue = (float)nPetExp / (float)UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PetMaxExp;
						else
							sliderPetLv.sliderValue = 0;
					}
					
					if ( info.PetLevel >= 3 )
					{
						nPetExp = 0;
						labelPetLv.text = "Max";
						sliderPetLv.sliderValue = 1.0f;
					}
					
					if ( !string.IsNullOrEmpty(item.Texture1) )
					{
						DownloadManager.GetInstance.ReqData(DownloadType.Texture, item.Texture1, 1, gameObject, "CompletePetThumb");
					}
				}
			}
		}
		
		if ( UserInfoManager.GetInstance.storeConsumeCollection.StoreItem == null )
			return;
		
		foreach(StoreItem item in UserInfoManager.GetInstance.storeConsumeCollection.StoreItem)
		{
			ShopItem shopItem = Instantiate( baseShopItem ) as ShopItem;
			shopItem.transform.parent = gridItem.transform;
			shopItem.transform.localScale = Vector3.one;
			shopItem.transform.localPosition = new Vector3(0, 0, -1);
			shopItem.name = "ShopItem_" + (nIndex++).ToString();
			shopItem.SetInfo(item, true);
			listShopItem.Add(shopItem);
			
			labelItemComment.text = item.ConsumeComment;
		}
		
		#region * 아이템공간 채우기위해
		int nFillEmptyCount = 8 - listShopItem.Count;
		for(int i=0; i<nFillEmptyCount; ++i)
		{
			StoreItem emptyItem = new StoreItem();
			emptyItem.ConsumeIndex = "0";
			ShopItem shopItem = Instantiate( baseShopItem ) as ShopItem;
			shopItem.transform.parent = gridItem.transform;
			shopItem.transform.localScale = Vector3.one;
			shopItem.transform.localPosition = new Vector3(0, 0, -1);
			shopItem.name = "ShopItem_" + (listShopItem.Count).ToString() + (i + 1).ToString();
			shopItem.SetInfo(emptyItem, true);
			listShopItem.Add(shopItem);
		}
		#endregion
		
		labelItemComment.text = string.Empty;
		
		gridItem.Reposition();
		UIDraggablePanel dragPanel = NGUITools.FindInParents<UIDraggablePanel>(gridItem.gameObject);
		if ( dragPanel && listShopItem.Count <= 8 )
			dragPanel.scale = Vector3.zero;
		
		if ( listShopItem.Count > 0 )
			SelectShopItem(listShopItem[0]);

		m_bIsChanging = false;
	}
	
	/// <summary>
	/// Marks one grid entry as selected and shows its name, comment and price. A null item is
	/// ignored, and picking the current selection again does nothing unless bIgnore is true. The
	/// purchase flow passes true to redraw after the grid is rebuilt.
	/// </summary>
	public void SelectShopItem(ShopItem item, bool bIgnore = false)
	{
		if ( null == item )
			return;
		
		if ( !bIgnore && selectShopItem == item )
			return;
		
		selectShopItem = item;
		
		// Every entry is deselected first, so only the chosen one stays highlighted.
		foreach(ShopItem shopItem in listShopItem)
		{
			shopItem.Select(false);
		}
		
		selectShopItem.Select(true);
		
		if ( GlobalValue.IsLog )
			Debug.Log("선택한아이템 = " + selectShopItem.szName + " : " + selectShopItem.szComment);	
		
		if ( labelItemName )
			labelItemName.text = "[" + selectShopItem.szName + "]";
		
		if ( labelItemComment )
			labelItemComment.text = selectShopItem.szComment;
		
		if ( spritePriceType )
		{
			spritePriceType.gameObject.SetActive(true);
			// The price-type sprite comes from GlobalText sprite ids offset by 12: PriceType 0
			// gives id 12 and PriceType 1 gives id 13.
			spritePriceType.spriteName = GlobalText.GetInstance.GetSpriteName(12 + item.storeItem.PriceType);
			spritePriceType.MakePixelPerfect();
		}
		
		// The format rounds the price, so 1234.6 shows as "1,235". A price of 0, as on padding
		// entries, leaves the label empty.
		if ( labelPrice )
			labelPrice.text = string.Format("{0:#,###}", item.storeItem.Price);
	}
	
	/// <summary>
	/// Starts a purchase of the selected entry. It stops if a purchase is already running, nothing
	/// is selected, or the entry has no store data. Affordability is checked on the price truncated
	/// to int, so 199.9 becomes 199.
	/// </summary>
	void OnBuyConsumeItem()
	{
		if ( bBuying )
			return;
		
		if ( null == selectShopItem )
		{
			if ( GlobalValue.IsLog )
				Debug.Log("선택한 아이템이 없습니다");
			return;
		}
		
		if ( selectShopItem.storeItem == null )
			return;
		
		if ( !UserInfoManager.GetInstance.IsCheckBuy((int)selectShopItem.storeItem.Price, selectShopItem.storeItem.PriceType))
		{
			// Not enough currency: a no-money box for that price type appears and no request is
			// sent.
			MessageBoxManager.GetInstance.AddMessageBoxNoMoney(selectShopItem.storeItem.PriceType);
		}
		else
		{
			if ( GlobalValue.IsLog )
				Debug.Log("선택한 아이템 구매 : " + selectShopItem.storeItem.ConsumeName + " : " + ((int)selectShopItem.storeItem.Price).ToString());	
			
			// Set before the request starts and cleared only at the end of ReqBuyConsumeItem, so
			// repeated clicks are ignored in between.
			bBuying = true;

			// Purchases with this consume index are handled as the box item, so the reward in the
			// server response gets revealed.
			if(selectShopItem.storeItem.ConsumeIndex == "40142007")
				bGotcha = true;
			else
				bGotcha = false;
			
			// The request starts at once, without a confirmation dialog.
			CompleteConfirmComsume( true );
		}
	}
	
	/// <summary>
	/// Starts the reveal. The box entry is found in the grid by the same consume index as in
	/// OnBuyConsumeItem, and its thumbnail is shown on textureBox.
	/// </summary>
	void BuyBoxItem(string tex)
	{
		nGotchaItemTex = tex;
		foreach( ShopItem item in listShopItem)
		{
			if(item.storeItem.ConsumeIndex=="40142007")
			{
				textureBox.alpha = 1.0f;
				textureBox.material = new Material(Shader.Find("Unlit/Transparent Colored"));
				textureBox.material = item.textureThumb.material;
				textureBox.material.mainTexture = item.textureThumb.material.mainTexture;
				break;
			}
		}
		
		// StartCoroutine runs BoxOpenAnimation up to its first yield before returning, so
		// m_bDirectScene is already true when textureBox is activated. Update hides it again from
		// the next frame on.
		StartCoroutine( BoxOpenAnimation() );
		
		textureBox.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Replays the reveal without touching textureBox or the stored texture name.
	/// </summary>
	void BoxOpen()
	{
		StartCoroutine( BoxOpenAnimation() );
	}
	
	/// <summary>
	/// Reveal timeline, in seconds: from 0 to 1.3 the black tile grows from 20 to 90 while
	/// thumbnails cycle, then jumps to 150 and settles at 110. The light fades in over 3 s and the
	/// aura grows from 0.5 to 5 over 1.7 s. At 0.7 the aura appears and the white flash fades in.
	/// At 1.2 cycling stops and the prize shows while the flash fades out. At 1.45 the aura pulses,
	/// and at 2.95 the panel closes.
	/// </summary>
	IEnumerator BoxOpenAnimation()
	{
		m_bDirectScene = true;
		DirectSceneActive(true);
		exsPetWhite.gameObject.SetActive(false);

		exsItemLight.gameObject.transform.localScale = new Vector3(2.2f, 2.2f, 1);
		
		// 흑백 타일
		uitItemShadow.color = new Color(0,0,0);
		uitItemShadow.gameObject.transform.localScale = new Vector3(20, 20, 1);
		iTween.ScaleTo(uitItemShadow.gameObject, iTween.Hash("x", 90f, "y", 90f,
																		"easetype", iTween.EaseType.easeInQuad,
																		"time", 1.3f ));
		iTween.ScaleTo(uitItemShadow.gameObject, iTween.Hash("x", 150f, "y", 150f,
																		"delay", 1.3f,
																		"time", 0.14f ));
		
		iTween.ScaleTo(uitItemShadow.gameObject, iTween.Hash("x", 110f, "y", 110f,
																		"delay", 1.4f,
																		"time", 0.14f ));

		iTween.ValueTo( gameObject, iTween.Hash( "delay", 0,
												"from", 0f,
												"to",   1f,
												"time", 3f,
												"easetype", iTween.EaseType.easeOutQuad,
												"onupdate", "UpdateLightAlpha" ));

		exsItemAura.gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 1);
		// Earlier tweens on the aura are stopped so a replay starts from the reset scale.
		iTween.Stop(exsItemAura.gameObject);
		iTween.ScaleTo(exsItemAura.gameObject, iTween.Hash("x", 5f, "y", 5f,
																		"easetype", iTween.EaseType.easeInQuad,
																		"time", 1.7f ));
		
		yield return new WaitForSeconds(0.7f);

		exsItemAura.gameObject.SetActive( true );
		
		exsPetWhite.gameObject.SetActive(true);
		iTween.Stop(exsPetWhite.gameObject);
		IncreaseAlpha(0.5f, 0.0f);

		yield return new WaitForSeconds(0.5f);
		
		// Cycling stops before the prize is placed, so the next Update cannot overwrite the tile.
		m_bDirectScene = false;
		
		// A white tint lets the prize thumbnail show in its own colours instead of as the black
		// silhouette.
		uitItemShadow.color = new Color(1, 1, 1);
		// The prize is found by comparing each grid entry's storeItem with rewardItem using ==.
		// This list is the grid that ShowInfo rebuilt at the end of the purchase, which runs right
		// after the reveal starts. With no match, the tile keeps the last cycled thumbnail.
		foreach(ShopItem info in listShopItem)
		{
			if(info.storeItem == rewardItem)
			{
				uitItemShadow.material = listShopItem[listShopItem.IndexOf(info)].textureThumb.material;
				uitItemShadow.material.mainTexture = listShopItem[listShopItem.IndexOf(info)].textureThumb.material.mainTexture;
				break;
			}
		}

		iTween.Stop(exsPetWhite.gameObject);
		DecreaseAlpha(0.4f, 0.0f);
		yield return new WaitForSeconds(0.25f);

		iTween.Stop(exsItemAura.gameObject);
		// The aura scales by 0.8 back and forth every 0.5 s and turns toward 31.415926 on z over
		// 60 s, until the Stop at the end.
		iTween.ScaleBy(exsItemAura.gameObject, iTween.Hash("x", 0.8f, "y", 0.8f, "looptype", iTween.LoopType.pingPong, "time", 0.5f));
		iTween.RotateTo(exsItemAura.gameObject, iTween.Hash("z", 31.415926f, "time", 60f));

		yield return new WaitForSeconds(1.5f);

		// Closes the panel. iTween.Stop then ends the looping pulse, which would otherwise keep
		// running.
		DirectSceneActive(false);
		iTween.Stop(exsItemAura.gameObject);
	}
	
	/// <summary>
	/// Tweens a value from 0 to 1 over fTime after fDelay and passes each step to UpdateAlpha,
	/// fading exsPetWhite in. DecreaseAlpha does the same from 1 to 0.
	/// </summary>
	void IncreaseAlpha( float fTime, float fDelay )
	{
		iTween.ValueTo( gameObject, iTween.Hash( "delay", fDelay,
												"from", 0f,
												"to",   1f,
												"time", fTime,
												"onupdate", "UpdateAlpha" ));
	}

	void DecreaseAlpha( float fTime, float fDelay )
	{
		iTween.ValueTo( gameObject, iTween.Hash( "delay", fDelay,
												"from", 1f,
												"to",   0f,
												"time", fTime,
												"onupdate", "UpdateAlpha" ));
	}

	/// <summary>
	/// iTween onupdate target: keeps the flash's colour and sets only its alpha.
	/// </summary>
	void UpdateAlpha( float val )
	{
		if (exsPetWhite)
		{
			exsPetWhite.color = new Color(exsPetWhite.color.r, exsPetWhite.color.g, exsPetWhite.color.b, val);
		}
	}

	/// <summary>
	/// Sets exsItemLight's alpha from the tween but takes its RGB from exsPetWhite, so exsPetWhite
	/// must be assigned too.
	/// </summary>
	void UpdateLightAlpha( float val )
	{
		if (exsItemLight)
			exsItemLight.color = new Color(exsPetWhite.color.r, exsPetWhite.color.g, exsPetWhite.color.b, val);
	}
	
	/// <summary>
	/// Shows or hides the reveal panel. On activation both effect sprites get EffectManager's
	/// additive particle shader; deactivation leaves the shader unchanged.
	/// </summary>
	void DirectSceneActive(bool bActive)
	{
		panelBoxOpen.SetActive(bActive);

		if (bActive)
		{
			exsItemAura.renderer.material.shader = EffectManager.GetInstance.shaderMobileParticlesAdditiveCulled;
			exsItemLight.renderer.material.shader = EffectManager.GetInstance.shaderMobileParticlesAdditiveCulled;
		}
	}

	/// <summary>
	/// SetActive that does nothing when the target is null.
	/// </summary>
	void SetActiveObject(GameObject goTarget, bool bActive)
	{
		if ( goTarget )
		{
			goTarget.SetActive(bActive);
		}
	}
	
	/// <summary>
	/// Calls Show on the play-count gacha window, then opens it in front of this one at z -7. The
	/// panel must carry a PlaycountGachaWindow component.
	/// </summary>
	void ButtonGachaClicked()
	{
		if ( panelPlaycountGacha )
		{
			panelPlaycountGacha.transform.localPosition = new Vector3(0, 0, -7);
			panelPlaycountGacha.GetComponent<PlaycountGachaWindow>().Show();
			panelPlaycountGacha.SetActive(true);
		}
	}
	
	/// <summary>
	/// Only a true result starts the request. The wait box ID is kept so ReqBuyConsumeItem can
	/// close it.
	/// </summary>
	void CompleteConfirmComsume(bool bOK)
	{
		if ( bOK )
		{
			nMsgBoxID = MessageBoxManager.GetInstance.AddMessageBox( MBStyle.Wait, string.Empty, "Waiting..." );
			
			StartCoroutine( ReqBuyConsumeItem() );
		}
	}
	
	
	/// <summary>
	/// Sends the purchase of the selected entry and applies the answer. Success needs both a
	/// transport without error and a first result code equal to GlobalValue.ResultCode; then Ruby,
	/// Gold and the item inventory take the server's values. Any failure shows error message 8. In
	/// every case the wait box closes and both flags reset, so the next purchase can start.
	/// </summary>
	IEnumerator ReqBuyConsumeItem()
	{
		bool bComplete = false;
		
		WWWForm wForm = new WWWForm();
			// Uid, locale and consume index pass through WWWUtil.GetEncrypy, while the token and
			// Seckeys[0] are sent as they are. Passing a form makes WWW send a POST.
			wForm.AddField("Uid", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szUid));
			wForm.AddField("AuthToken", UserInfoManager.GetInstance.szServerToken);
			wForm.AddField("LocaleCode", WWWUtil.GetEncrypy(((int)UserInfoManager.GetInstance.GetLocale()).ToString()));
			wForm.AddField("ConsumeIndex", WWWUtil.GetEncrypy(selectShopItem.storeItem.ConsumeIndex));
			wForm.AddField("Aidx", UserInfoManager.GetInstance.Seckeys[0]);
			string szGet = GlobalValue.szWebURL + "storeInfo/buyStoreConsumeXml";
		WWW www = new WWW (szGet, wForm);
		// Suspends the coroutine until the response or an error arrives.
		yield return www;
		if ( www.error == null )
		{
			if ( GlobalValue.IsLog )
				Debug.Log(www.text);
			
			ConsumeInfoCollection info = WWWUtil.ReqConvertXML<ConsumeInfoCollection>(www.bytes);
			
			if ( info.ResultCode[0].code.Equals(GlobalValue.ResultCode) )
			{
				if(GlobalValue.IsLog)
					Debug.Log("골드나 용기 아이템 구매완료");
				
				bComplete = true;
				UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Ruby = info.ConsumeInfo[0].Ruby;
				UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Gold = info.ConsumeInfo[0].Gold;
				if(bGotcha)
				{
					rewardItem=null;
					// Finds the reward's catalogue entry by the consume index in the first
					// RewardInfo record and stops at the first match.
					foreach(StoreItem item in UserInfoManager.GetInstance.storeConsumeCollection.StoreItem)
					{
						if ( item.ConsumeIndex.Equals(info.RewardInfo[0].ConsumeIndex) )
						{
							rewardItem=item;
							break;
						}
					}
					
					UserInfoManager.GetInstance.userinfoCollection.ItemInfo = info.MyConsumeInfo;
					// rewardItem stays null when no catalogue entry matches the reward index, so
					// the reveal is skipped in that case.
					if ( rewardItem != null )
						BuyBoxItem(rewardItem.Texture1);
				}
				else
				{
					UserInfoManager.GetInstance.userinfoCollection.ItemInfo = info.MyConsumeInfo;
				}
			}
			else
			{
				bGotcha = false;
				bComplete = false;
				MessageBoxManager.GetInstance.AddMessageBox( MBStyle.OK, "Error", GlobalText.GetInstance.GetLocalMessage(8));
			}
		}
		else
		{
			bComplete = false;
			MessageBoxManager.GetInstance.AddMessageBox( MBStyle.OK, "Error", GlobalText.GetInstance.GetLocalMessage(8));
		}
		
		// The request is disposed on every path before the wait box is removed.
		www.Dispose();
		www = null;

		MessageBoxManager.GetInstance.RemoveMessageBox( nMsgBoxID );
		
		if ( bComplete )
		{				
			// The index is read before ShowInfo because the rebuild selects the first grid entry
			// and replaces selectShopItem. The matching entry in the new grid is then reselected
			// with bIgnore set to true. With no match, SelectShopItem gets null and the first
			// entry stays selected.
			string consumeIndex = selectShopItem.storeItem.ConsumeIndex;
			ShowInfo();
			ShopItem selectItem = null;
			
			foreach(ShopItem item in listShopItem)
			{
				if ( item.storeItem.ConsumeIndex.Equals(consumeIndex) )
				{
					selectItem = item;
					break;
				}
			}
			
			SelectShopItem( selectItem, true );
			
			SoundManager.GetInstance.PlaySound(SoundType.BuyItem);
		}
		
		bGotcha = false;
		bBuying = false;
		
		yield return true;
	}
	
	#region GOOGLE_PLAY
	/// <summary>
	/// Starts an in-app payment through an Android Java billing class. It attaches the thread to
	/// the JVM, takes the current activity from the Unity player, initialises the market module
	/// with it, then calls its payment method with an empty first argument and a fixed product id.
	/// On other platforms, or without a current activity, nothing happens.
	/// </summary>
	void OnBuy()
	{
		if ( Application.platform == RuntimePlatform.Android )
		{
			///////////////ADD GOOGLE PAY///////////////
			JavaVM.AttachCurrentThread();
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			if(currentActivity != null)
			{
				AndroidJavaObject marketData = new AndroidJavaObject("com.obrania.BillingModule.MarketActivity");
				marketData.Call("initializeMarket", currentActivity);		//초기화
				marketData.Call("paymentGOOGLE", new object[] {string.Empty, "samx_dev_1"});
			}
			///////////////ADD GOOGLE PAY///////////////
		}
	}
	#endregion
}
