/*
 * Drives the pet shop window. ShowItem rebuilds the PetItem grid from the store pet collection.
 * SelectPetItem tracks the chosen slot and attaches that pet through CharacterManager. Show closes
 * the window, either committing the selection or re-requesting the pet worn at opening. Summoning
 * runs OnSummonPet, then a trade confirmation, then CompleteConfirmPet and ReqSummonPet, which
 * posts to the server, refreshes gold and ruby, and plays a timed animation while Update shuffles
 * thumbnails. GlobalValue.bIsPop guards against opening twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PetWindow : MonoBehaviour {

	/// <summary>
	/// Holds the slots currently in the grid, in display order. Update indexes into it while
	/// shuffling thumbnails, and SelectPetItem deselects every entry except the chosen one.
	/// </summary>
	private	List<PetItem>	listPetItem				= new List<PetItem>();

	public	UILabel			labelPetName			= null;			// 펫 이름
	public	UILabel			labelPetComment			= null;			// 펫 설명
	public	UILabel			labelDirectPetName		= null;			// 다이렉트 펫 이름
	public	UILabel			labelDirectPetComment	= null;			// 다이렉트 펫 설명	
	public	UISprite		spriteDirectLine		= null;			// 다이렉트 라인
	public	UISprite		spriteDirectPopBG		= null;			// 다이렉트 배경

	public	UILabel			labelGamePoint			= null;			// 골드
	public	UILabel			labelCash				= null;			// 루비
	public	UILabel			labelPetPrice			= null;			// 펫 가격
	public	UISprite		spritePetPrice			= null;			// 펫 루비 / 골드 이미지 가격

	public GameObject		goSelectButton			= null;			// 선택 버튼
	public GameObject		goCancelButton			= null;			// 취소 버튼
	public GameObject		goCreateButton			= null;			// 펫 소환 버튼
	public GameObject		goBackButton			= null;			// 백 버튼

	public	GameObject		goSkipButton				= null;			// 스킵 버튼
	public	GameObject		goCommmentPanel				= null;			// 펫 코멘트 패널
	public	GameObject		goPetPanel					= null;			// 펫 패널 (버튼)
	public	GameObject		goSummonPanel				= null;			// 소환 패널 

	public exSprite			exsPetAura					= null;			// 펫 아우라
	public exSprite			exsPetLight					= null;			// 펫 빛
	public exSprite			exsPetWhite					= null;			// 펫 하얀 이펙트
	public UITexture		uitPetShadow				= null;			// 펫 그림자

	/// <summary>
	/// True while the summon shadow cycles thumbnails. ReqSummonPet sets it and clears it at the
	/// reveal.
	/// </summary>
	private	bool			m_bDirectScene				= false;
	private int				m_nCurrentPetIndex			= 0;
	/// <summary>
	/// Sets the shuffle interval. The comparison is strict, so at 60 fps (about 0.0167 s per frame)
	/// the thumbnail changes on roughly every fourth frame.
	/// </summary>
	private readonly float	m_fPetChangeMaxTime			= 0.05f;
	private	float			m_fPetChangeCurrentTime		= 0.0f;
	/// <summary>
	/// Holds the pet index worn when the window opened. Cancel re-requests it unless it equals "0".
	/// </summary>
	private string			m_szPreviousPetIndex		= null;

	public UIGridEx			gridItem				= null;
	private PetItem			baseItem				= null;

	private TweenPosition	twPosition				= null;
	/// <summary>
	/// The slot whose details are shown. CompletePetChanged clears it, so the next SelectPetItem
	/// call runs fully even for the same slot.
	/// </summary>
	private PetItem			selectPetItem			= null;
	private GameObject		goCurrentPet			= null;
	private int				nPrice					= 0;

	private int				nMsgBoxID				= -1;				// 펫 상점 생성시 메세지 박스 ID
	private int				nPriceType				= -1;				// 펫 가격 타입 0:골드 , 1 : 루비

		
	// Use this for initialization
	void Start () {
		// This tween is played forward to open and backward to close in Show.
		twPosition = GetComponent<TweenPosition>();
		GameObject baseObj = Resources.Load("Prefabs/PetItem") as GameObject;
		if (baseObj)
		{
			baseItem = baseObj.GetComponent<PetItem>();
			
		}

		// The summon price comes from this fixed store entry. nPrice and nPriceType later feed
		// IsCheckBuy and the trade confirmation; if the entry is missing they stay 0 and -1.
		StoreItem storeItem = UserInfoManager.GetInstance.GetStoreItem(PopStyle.Pet, "30202001");
		if (storeItem != null)
		{
			if (spritePetPrice)
			{
				// The sprite index is 12 plus the price type, so type 0 uses sprite 12 and type 1
				// uses sprite 13.
				spritePetPrice.spriteName = GlobalText.GetInstance.GetSpriteName(12 + storeItem.PriceType);
				spritePetPrice.MakePixelPerfect();
			}

			if (labelPetPrice)
				labelPetPrice.text 		= string.Format("{0:#,###}", storeItem.Price);

			nPriceType 				= storeItem.PriceType;
			nPrice					= (int)storeItem.Price;
        }

		// Opens in the normal state: buttons shown, summon effects and panel hidden.
		DirectSceneActive (false);
	}
	// 상점에서 펫 구매 클릭시
	private void OnClickBuyPet()
	{
		// 중복 호출 방지
		if (GlobalValue.bIsPop == false)
		{
			// Setting the flag before the wait box blocks further clicks until Show clears it.
			GlobalValue.bIsPop = true;
			nMsgBoxID = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty, "Wating...");

			// Remembers the worn pet, so Cancel can restore it after other slots were previewed.
			this.m_szPreviousPetIndex = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PetIndex;

			// The wait box id is handed to Show, which removes that box once the grid is built.
			Show(true, nMsgBoxID);
		}
	}
	/// <summary>
	/// With bShow true, rebuilds the grid. With false, nMsgID -2 commits the selected slot and -1
	/// re-requests m_szPreviousPetIndex. Every path except the early return plays the tween, clears
	/// bIsPop and removes the box with nMsgID.
	/// </summary>
	public void Show(bool bShow, int nMsgID)
	{
		if (bShow)
		{
			ShowItem();
		}
		else
		{
			// YES --> 펫 변경하고
			if (nMsgID == -2)
			{
				if (selectPetItem)
				{
					if (selectPetItem.storeItem != null)
					{
						StartCoroutine( UserInfoManager.GetInstance.ReqSelectItem(PopStyle.Pet, selectPetItem.storeItem.PetIndex, gameObject, "CompletePetChanged"));
					}
				}
				else
				{
					// With no slot selected (for example after CompletePetChanged cleared it), an
					// OK message appears. The method then returns before the close tween runs, so
					// the window stays open.
					MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, GlobalText.GetInstance.GetLocalMessage(21));
					GlobalValue.bIsPop = false;
					return;
				}
			}
			// NO --> 이전상태 유지
			else if (nMsgID == -1) 
			{
				if (m_szPreviousPetIndex != "0")
				{
					StartCoroutine( UserInfoManager.GetInstance.ReqSelectItem(PopStyle.Pet, m_szPreviousPetIndex, gameObject, "CompletePetChanged"));
				}
			}
		}

		// 팝업창 재생
		if (twPosition)
		{
			// Play(true) runs the slide forward to open; Play(false) runs it backward to close.
			twPosition.Play (bShow);
		}

		GlobalValue.bIsPop = false;

		MessageBoxManager.GetInstance.RemoveMessageBox (nMsgID);
	}
	private void ShowItem()
	{
		// "#,###" inserts thousands separators, so 12345 becomes "12,345". It renders 0 as an
		// empty string, which is why the checks below write "0" back.
		if (labelGamePoint)		labelGamePoint.text 	= string.Format("{0:#,###}", UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Gold);
		if (labelCash)			labelCash.text			= string.Format("{0:#,###}", UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Ruby);
		
		if (labelGamePoint)
		{
			if (UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Gold == 0)
			{
				labelGamePoint.text 				= "0";
			}
		}
		
		if (labelCash)
		{
			if (UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Ruby == 0)
			{
				labelCash.text							= "0";
			}
		}

		// 펫 목록 새로 고침
		if (gridItem)
		{
			int nChildCount = gridItem.transform.childCount;
			// Iterates from the last child, because each DestroyImmediate removes its child at
			// once and would shift lower indices.
			for (int i = nChildCount - 1; i >= 0; --i)
			{
				Transform childTransform = gridItem.transform.GetChild(i);
				// Destroys immediately so Reposition and the new instances in this same frame see
				// no stale children.
				DestroyImmediate (childTransform.gameObject);
			}
			
			gridItem.Reposition();
		}

		listPetItem.Clear();
		
		// Without the game network, fills 12 slots with generated names. These have no Texture1,
		// so no thumbnail download is requested.
		if (GlobalValue.IsGameNet == false)
		{		
			for (int i = 0; i < 12; ++i)
			{
				PetItem item =  Instantiate(baseItem) as PetItem;
				item.transform.parent = gridItem.transform;
				item.transform.localScale = Vector3.one;
				item.transform.localPosition = new Vector3(0.0f,0.0f, -1.0f);
				item.name = "PetItem_" + i;

				StoreItem info = new StoreItem();
				info.PetName = "펫이름 " + i;
				info.PetComment = "펫설명 " + i;

				item.SetInfo(info);

				listPetItem.Add(item);
			}

			gridItem.Reposition();
		}
		else
		{
			int nIndex = 0;
			PetItem defaultPetItem = null;
			foreach(StoreItem info in UserInfoManager.GetInstance.storePetCollection.StoreItem)
			{
				PetItem item =  Instantiate(baseItem) as PetItem;
				item.transform.parent = gridItem.transform;
				item.transform.localScale = Vector3.one;
				item.transform.localPosition = new Vector3(0.0f,0.0f, -1.0f);
				// The pre-increment makes online names start at PetItem_1, while offline names
				// start at PetItem_0.
				item.name = "PetItem_" + ++nIndex;

				item.SetInfo(info);

				listPetItem.Add(item);

				// If several entries share the worn pet index, the last one becomes the default.
				if (UserInfoManager.GetInstance.userinfoCollection.UserInfo [0].PetIndex.Equals (info.PetIndex))
				{
					defaultPetItem = item;
				}
			}

			gridItem.Reposition();

			// 12개 이하인 경우 드레그 되지 않게 함
			UIDraggablePanel panel = NGUITools.FindInParents<UIDraggablePanel>(gridItem.gameObject);
			// With 12 or fewer slots, a zero drag scale stops the panel from moving. Thirteen
			// slots keep it draggable.
			if (panel != null && listPetItem.Count <= 12)
			{
				panel.scale = Vector3.zero;
			}
		
			// 기본 선택하게 함 
			SelectPetItem (defaultPetItem);
		}
	}
	public void SelectPetItem(PetItem item)
	{
		// Returns at once when the slot is already selected, so repeated clicks do not reattach
		// the same pet.
		if (selectPetItem == item)		return;

		selectPetItem 		= item;
				
		foreach(PetItem pet in listPetItem)
		{
			if (pet != selectPetItem)
			{
				pet.Select (false);
			}
		}

		// 펫 정보 변경
		item.Select (true);
		if (labelPetName)		labelPetName.text 		= item.storeItem.PetName;
		if (labelPetComment)	labelPetComment.text 	= item.storeItem.PetComment;
	
		// 펫 착용
		CharacterManager.GetInstance.AttachPetWindow(this.gameObject, item.storeItem.PetIndex);

		if (GlobalValue.IsLog)
		Debug.Log ("선택한 펫의 정보 : " + item.storeItem.PetIndex);
	}
	readonly Vector3 vSelectPetScale		= new Vector3(1.2f, 1.2f, 1.0f);			// 펫 선택창 게임 중에 나올때 펫 배율
	readonly Vector3 vPetWindowPosition		= new Vector3(190.0f, 35.0f, -2.0f);		// 펫 창 위치
	readonly	Vector3	vPetDirectScenePosition	= new Vector3(0.0f, 0.0f, -10.0f);			// 펫 다이렉트 위치
	//현재 착용중인 펫을 탈부착 해줌
	public void SetPet(GameObject pet)
	{
		// Destroys the previously attached pet object, so only one pet object stays parented to
		// this window.
		if (goCurrentPet)
		{
			Destroy (goCurrentPet);
		}

		goCurrentPet = pet;
		goCurrentPet.transform.parent = this.gameObject.transform;

		goCurrentPet.transform.localPosition 	= new Vector3(185.0f, 58.0f, -10.0f);		// 펫 이미지 위치
		// Places the new pet at a fixed local position and scales it by 1.2 on x and y.
		goCurrentPet.transform.localScale		= vSelectPetScale;
	}

	private void CompletePetChanged(PopStyle eStyle)
	{
		// Refreshes the cached user data once the selection request completes.
		UserInfoManager.GetInstance.UpdateInfo ();
		selectPetItem							= null;		// 다음 번 클릭시 펫 보이게 하기
	}
	// 펫 창에서 확인 버튼 누른 경우
	private void OnPetWindowOK()
	{		
		// -2 tells Show to commit the selected slot; OnPetWindowCancel sends -1 to restore the
		// earlier pet.
		Show (false, -2);
	}
	// 펫 창에서 취소 버튼 누른 경우
	private void OnPetWindowCancel()
	{
		Show (false, -1);
	}
	// 펫 연출에서 스킵을 누를 경우
	private void OnPetWindowSkip()
	{
		// Ends the summon effects early and shows the current pet at the window position. The
		// ReqSummonPet coroutine is not stopped, so its remaining stages and list update still
		// run.
		this.DirectSceneActive(false);
		goCurrentPet.SetActive (true);
		goCurrentPet.transform.localPosition 			= vPetWindowPosition;
	}
	public void RefreshGoldAndRuby()
	{
		// Uses the same formatting and zero handling as ShowItem, but without rebuilding the grid.
		if (labelGamePoint)		labelGamePoint.text 	= string.Format("{0:#,###}", UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Gold);
		if (labelCash)			labelCash.text			= string.Format("{0:#,###}", UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Ruby);
		
		if (labelGamePoint)
		{
			if (UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Gold == 0)
			{
				labelGamePoint.text 				= "0";
			}
		}
		
		if (labelCash)
		{
			if (UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Ruby == 0)
			{
				labelCash.text							= "0";
			}
		}	
	}
	// 펫을 소환 
	void OnSummonPet()
	{
		// 소환 가능한지 체크
        if (UserInfoManager.GetInstance.userinfoCollection.PetInfo.Length >= 12)
        {
            // Reached when the user already owns 12 or more pets. No price check or request is
            // made.
            MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, GlobalText.GetInstance.GetLocalMessage(33));
            return;
        }
        // 골드가 충분 한지
		bool bBuy = UserInfoManager.GetInstance.IsCheckBuy(nPrice, nPriceType);

		// IsCheckBuy judges affordability from the price and type stored in Start. Afterwards the
		// trade box receives this object and the name CompleteConfirmPet along with the price.
		if (bBuy == false)
		{
			// 골드가 부족하다	
			MessageBoxManager.GetInstance.AddMessageBoxNoMoney (nPriceType);
			return;
		}

		// 컨펌 박스
		MessageBoxManager.GetInstance.AddMessageOption (MBStyle.Trade, string.Empty, GlobalText.GetInstance.GetLocalMessage (20), nPriceType, nPrice.ToString(), this.gameObject, "CompleteConfirmPet" );			

	}
	/// <summary>
	/// While m_bDirectScene is set, the shadow cycles through every slot's thumbnail, wrapping to 0
	/// after the last. With 5 slots the index runs 1, 2, 3, 4, 0, and it carries over into the next
	/// summon.
	/// </summary>
	void Update()
	{
		// 랜덤하게 펫 이미지 보여주기
		if (m_bDirectScene)
		{
			if (uitPetShadow)
			{
				m_fPetChangeCurrentTime += Time.deltaTime;

				if (m_fPetChangeCurrentTime > m_fPetChangeMaxTime)
				{
					m_fPetChangeCurrentTime = 0.0f;
					m_nCurrentPetIndex++;

					if (m_nCurrentPetIndex >= listPetItem.Count)
					{
						m_nCurrentPetIndex = 0;
					}

					// The shadow takes the slot's material object itself, then sets mainTexture
					// again from it.
					uitPetShadow.material = listPetItem[m_nCurrentPetIndex].textureThumb.material;
					uitPetShadow.material.mainTexture = listPetItem[m_nCurrentPetIndex].textureThumb.material.mainTexture;

                }
			}
		}
	}
	// 펫 구매 확인 : 집행
	private void CompleteConfirmPet(bool bOK)
	{
		// Only an OK answer starts the request. The wait box whose id is stored here is removed by
		// ReqSummonPet after the response arrives.
		if (bOK)
		{
			// 로딩 박스
			nMsgBoxID = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty);

			// 펫 구매
			StartCoroutine(ReqSummonPet());
        }
    }
    private IEnumerator ReqSummonPet()
    {
		// nResult doubles as the GetLocalMessage id shown at the end. Only 0 skips that message.
		int nResult 	= 4;	// 서버 실패 코드 보내기 (소환하기 실패:4)
		
		WWWForm wForm = new WWWForm ();
        // Uid and locale pass through WWWUtil.GetEncrypy, while the token and Seckeys[0] are sent
        // as stored.
        wForm.AddField("Uid", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szUid));
        wForm.AddField("AuthToken", UserInfoManager.GetInstance.szServerToken);
        wForm.AddField("LocaleCode", WWWUtil.GetEncrypy(((int)UserInfoManager.GetInstance.GetLocale()).ToString()));
        wForm.AddField("Aidx", UserInfoManager.GetInstance.Seckeys[0]);

        string szGet = GlobalValue.szWebURL + "storeInfo/summonPetXml";

		WWW www = new WWW (szGet, wForm);

		yield return www;

		// On a network error or an empty reply, nResult stays 4 and the cached user info is not
		// replaced. The currency refresh and animation below still run.
		if (www.error == null)
		{
            if (string.IsNullOrEmpty(www.text) == false)
            {
                // The reply replaces the whole userinfoCollection, so later UserInfo[0] reads
                // return the new gold, ruby and pet index.
                UserInfoManager.GetInstance.userinfoCollection = WWWUtil.ReqConvertXML<UserInfoCollection>(www.bytes);
                if (UserInfoManager.GetInstance.userinfoCollection.ResultCode[0].code.Equals("9999"))
                {
                    // A "9999" code stops every coroutine on this component and shows a login
                    // error instead of the animation.
                    StopAllCoroutines();
                    www.Dispose();
                    www = null;
                    MessageBoxManager.GetInstance.AddMessageBox(MBStyle.LogInError, string.Empty);
                    yield break;
                }
				if (GlobalValue.IsLog)
				Debug.Log ("ReqSummonPet : " + www.text);
                // Any code other than GlobalValue.ResultCode is reported with message 33.
                if (UserInfoManager.GetInstance.userinfoCollection.ResultCode[0].code.Equals(GlobalValue.ResultCode))
                {
                    UserInfoManager.GetInstance.RefreshArrowCount();
                    UserInfoManager.GetInstance.UpdateInfo();
                    nResult = 0;
                }
                else
                {
                    nResult = 33;  // 마을 01-33 소환 갯수 초과
                }
            }
		}
		else
		{
			nResult 	= 4;						
		}

        www.Dispose();
        www = null;

		// 로딩 창 지우기
		MessageBoxManager.GetInstance.RemoveMessageBox (nMsgBoxID);

		// 골드,루비 최신화
		if (labelGamePoint)		labelGamePoint.text 	= string.Format("{0:#,###}", UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Gold);
		if (labelCash)			labelCash.text			= string.Format("{0:#,###}", UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Ruby);
		
		if (labelGamePoint)
		{
			if (UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Gold == 0)
			{
				labelGamePoint.text 				= "0";
			}
		}
		
		if (labelCash)
		{
			if (UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Ruby == 0)
			{
				labelCash.text							= "0";
			}
		}

        // Starts the thumbnail shuffle in Update.
        m_bDirectScene = true;

		DirectSceneActive (true);			

		// Hides the white flash, skip button and text until their stage of the animation.
		exsPetWhite.gameObject.SetActive (false);
		goSkipButton.gameObject.SetActive (false);			

		labelDirectPetName.gameObject.SetActive(false);
		labelDirectPetComment.gameObject.SetActive(false);
		spriteDirectLine.gameObject.SetActive(false);		
		goSkipButton.gameObject.SetActive (false);			

		// The first stage uses a background 300 high, raised to y 60. The reveal later sets 400
		// and y 0.
		spriteDirectPopBG.transform.localScale 			= new Vector3 (spriteDirectPopBG.transform.localScale.x, 300.0f, 1.0f);
		spriteDirectPopBG.transform.localPosition		= new Vector3 (0.0f, 60.0f, -2.0f);

		exsPetLight.gameObject.transform.localScale		= new Vector3 (2.2f, 2.2f, 1.0f);
		uitPetShadow.color								= new Color (0.0f, 0.0f, 0.0f);			// 그림자 검은색으로
		// Counting from this point, the shadow grows from 20 to 90 over 2.5 s, overshoots to 150
		// starting at 2.6 s, then settles to 110 starting at 2.8 s.
		uitPetShadow.gameObject.transform.localScale	= new Vector3 (20.0f, 20.0f, 1.0f);		// 그림자 작게

        // 펫 소환
        iTween.ScaleTo(uitPetShadow.gameObject, iTween.Hash("x", 90.0f, "y", 90.0f, "easetype", iTween.EaseType.easeInQuad, "time", 2.5f));
        iTween.ScaleTo(uitPetShadow.gameObject, iTween.Hash("x", 150.0f, "y", 150.0f, "delay", 2.6f, "time", 0.25f));
        iTween.ScaleTo(uitPetShadow.gameObject, iTween.Hash("x", 110.0f, "y", 110.0f, "delay", 2.8f,"time", 0.25f));

		// The light's alpha rises from 0 to 1 over 3 s through UpdateLightAlpha.
		iTween.ValueTo(this.gameObject, iTween.Hash("delay", 0, "from", 0.0f, "to", 1.0f, "time", 3.0f, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "UpdateLightAlpha"));

		exsPetAura.gameObject.transform.localScale		= new Vector3(0.5f, 0.5f, 1.0f);

		// Stopping first clears any aura tween left from an earlier summon before the new scaling
		// starts.
		iTween.Stop (exsPetAura.gameObject);

        iTween.ScaleTo(exsPetAura.gameObject, iTween.Hash("x", 5.0f, "y", 5.0f, "easetype", iTween.EaseType.easeInQuad, "time", 3.5f));

        // The waits are 1.5, 1.0, 0.5 and 2.2 seconds, about 5.2 s in all before the effects are
        // cleared.
        yield return new WaitForSeconds(1.5f);

        // 아우라 나오게 함
        exsPetAura.gameObject.SetActive(true);
       
		// 하얀색 이펙트 나오게 하기
		exsPetWhite.gameObject.SetActive(true);
		iTween.Stop (exsPetWhite.gameObject);
		// The white flash fades in over 1 s.
		this.IncreaseAlpha(1.0f, 0);

        yield return new WaitForSeconds(1.0f);

        // 펫 그림자 원래대로 보여주기
        m_bDirectScene = false;
        // Stops the shuffle and restores the shadow's colour, so the revealed thumbnail is
        // visible.
        uitPetShadow.color = new Color(1.0f, 1.0f, 1.0f);

		// 유저프로필 인덱스로부터 찾아서.. 썸네일 보여주기~
		StoreItem tsi = UserInfoManager.GetInstance.GetStoreItem(PopStyle.Pet ,UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PetIndex );
		foreach (PetItem info in listPetItem)
		{
			if ( info.storeItem == tsi)
			{
				uitPetShadow.material = listPetItem[listPetItem.IndexOf(info)].textureThumb.material;
				uitPetShadow.material.mainTexture = listPetItem[listPetItem.IndexOf(info)].textureThumb.material.mainTexture;

				// 펫 이름, 펫 설명 보여주기
				labelDirectPetName.gameObject.SetActive(true);
				labelDirectPetComment.gameObject.SetActive(true);

				labelDirectPetName.text 				= info.storeItem.PetName;
				labelDirectPetComment.text 				= info.storeItem.PetComment;

				break;
			}
		}     

		// 펫 연출시 보이는 정보 관련 오브젝트 키기 (라인, 박스, 텍스트 등)

		spriteDirectPopBG.transform.localScale 		= new Vector3 (spriteDirectPopBG.transform.localScale.x, 400.0f, 1.0f);
		spriteDirectPopBG.transform.localPosition	= new Vector3 (0.0f, 0.0f,   -2.0f);
		spriteDirectLine.gameObject.SetActive (true);

		// 하얀색 이펙트 사라지게 하기
		iTween.Stop (exsPetWhite.gameObject);
		// The white flash fades out over 0.8 s.
		this.DecreaseAlpha(0.8f, 0);

		yield return new WaitForSeconds(0.5f);

		// 아우라 돌아가게 하기
		iTween.Stop (exsPetAura.gameObject);
		// The aura pulses to 0.8 scale and back each second and turns slowly until it is stopped
		// below.
		iTween.ScaleBy(exsPetAura.gameObject, iTween.Hash("x", 0.8f, "y", 0.8f, "looptype", iTween.LoopType.pingPong, "time", 1.0f));
		iTween.RotateTo(exsPetAura.gameObject, iTween.Hash("z", 31.415926f, "time", 60.0f));

        yield return new WaitForSeconds(2.2f);
	
		// 다이렉트 연출 클리어
		DirectSceneActive (false);
		iTween.Stop (exsPetAura.gameObject);

		// 이전 펫 인덱스를 저장하고 있는다.
		if (m_szPreviousPetIndex == "0")
		{
			// The summoned pet is recorded only when no pet was worn before ("0"), so a later
			// Cancel re-requests it.
			m_szPreviousPetIndex = UserInfoManager.GetInstance.userinfoCollection.UserInfo [0].PetIndex;
		}

		// 구매되었으니 리스트 최신화
		if (nResult == 0)
		{
			if (GlobalValue.IsLog)
			Debug.Log ("소환된 펫 인덱스 : " + UserInfoManager.GetInstance.userinfoCollection.UserInfo [0].PetIndex);

			StoreItem si = UserInfoManager.GetInstance.GetStoreItem (PopStyle.Pet, UserInfoManager.GetInstance.userinfoCollection.UserInfo [0].PetIndex);

			if (si != null)
			{
				// Marks the pet as owned locally, so the rebuilt slot shows its thumbnail and
				// accepts clicks.
				si.IsHaveItem = 1;

				// ShowItem destroys and recreates every slot, so the search below runs on the new
				// list.
				ShowItem ();

				// 선택된 PetItem을 찾는다
				foreach (PetItem info in listPetItem)
				{
					if (info.storeItem == si)
					{
						SelectPetItem (info);
						break;
					}
				}
			}
		}
		else
		{
			// Reached with nResult 4 or 33.
			MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, GlobalText.GetInstance.GetLocalMessage (nResult));
		}
			
		yield return true;
    }
	// 알파 증가
	private void IncreaseAlpha(float fTime, float fDelay)
	{	
		// 페이드 인 효과
		iTween.ValueTo(this.gameObject, iTween.Hash ("delay", fDelay, "from", 0.0f, "to", 1.0f, "time", fTime, "onupdate", "UpdateAlpha"));
	}
	// 알파 감소
	private void DecreaseAlpha(float fTime, float fDelay)
	{
		// 페이드 아웃 효과
		iTween.ValueTo(this.gameObject, iTween.Hash ("delay", fDelay, "from", 1.0f, "to", 0.0f, "time", fTime, "onupdate", "UpdateAlpha"));
	}
	/// <summary>
	/// Receives each iTween value between 0 and 1 and changes only the alpha of the white effect.
	/// </summary>
	private void UpdateAlpha(float val)
	{
		if (exsPetWhite)
		{
			exsPetWhite.color = new Color (exsPetWhite.color.r, exsPetWhite.color.g, exsPetWhite.color.b, val);			
		}
	}
	private void UpdateLightAlpha(float val)
	{
		if (exsPetLight)
		{
			// Sets exsPetLight's alpha from val, taking its rgb from exsPetWhite's colour.
			exsPetLight.color = new Color (exsPetWhite.color.r, exsPetWhite.color.g, exsPetWhite.color.b, val);			
		}
	}
	// 다이렉트 신이 활성화 되었는지 여부
	private void DirectSceneActive(bool bActive)
	{
		// Shows the normal buttons and the current pet when inactive. When active, shows the skip
		// button, effects, shadow and summon panel instead.
		SetActiveObject(goBackButton,			(bActive==false) );
		SetActiveObject(goCancelButton,			(bActive==false) );
		SetActiveObject(goBackButton,			(bActive==false) );
		SetActiveObject(goSelectButton,			(bActive==false) );
		SetActiveObject(goCreateButton, 		(bActive==false) );

		SetActiveObject(goSkipButton,			bActive );
		SetActiveObject(exsPetWhite.gameObject,	bActive );
		SetActiveObject(exsPetAura.gameObject,	bActive );
		SetActiveObject(exsPetLight.gameObject,	bActive );
		SetActiveObject(uitPetShadow.gameObject, bActive );
		SetActiveObject(goCurrentPet,			(bActive==false) );

		SetActiveObject(goSummonPanel,			bActive );
		
		// 라이트 조정
		if (bActive)
		{
			// Only activation assigns EffectManager's additive particle shader. Deactivation
			// leaves it in place.
			exsPetAura.renderer.material.shader = EffectManager.GetInstance.shaderMobileParticlesAdditiveCulled;
			exsPetLight.renderer.material.shader = EffectManager.GetInstance.shaderMobileParticlesAdditiveCulled;
		}
	}
	void SetActiveObject(GameObject goTarget, bool bActive)
	{
		// Null targets are skipped, so unassigned inspector fields are ignored here.
		if (goTarget)
		{
			goTarget.SetActive(bActive);
		}
	}
}
