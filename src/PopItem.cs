/*
 * Fills one store entry widget from a StoreItem and reacts when it is clicked. SetInfo first hides
 * the optional parts, then picks the name, code, comment and star slider by PopStyle, and then
 * sets the thumbnail, count, prices, price icon and state label from the item's flags. Two
 * textures arrive later through DownloadManager callbacks named by string. OnClick tells the
 * PopWindow found in Awake which entry was chosen, then plays a sound picked by the style that
 * SetInfo stored.
 */
using UnityEngine;
using System;

public class PopItem : MonoBehaviour
{
	public	UILabel 	labelGamePoint;
	public	UILabel 	labelCount;
	public	UILabel 	labelState;
	public	UILabel 	labelCharName;
	public	UILabel		labelCharInfo;
	public	GameObject	relayMark;
	
	public	UITexture 	textureThumb;
	public	UITexture	textureForbidden;
	
	public	UITexture	textureCheck;
	public	UISprite	spriteEmptyCheck;
	public	UISprite 	spriteCheck;
	public	UISprite	spriteSelect;
	public	UISprite 	spritePrice;
	
	public	UISlider 	sliderStar;
	
	public	UISprite	spriteSale;
	public	UITexture	textureLine;
	public	UITexture	textureInfo;
	public	UILabel		labelPastPrice;
	public	UILabel		labelDiscPrice;
	
	private	UIFont	mFont;

	/// <summary>
	/// Set by SetInfo from the field that matches the PopStyle; OnClick and the PopWindow read
	/// these.
	/// </summary>
	[HideInInspector]
	public	StoreItem	storeItem;
	[HideInInspector]
	public	string		szItemName;
	/// <summary>
	/// For Character and Helper styles OnClick parses this as an int, so it must hold digits there.
	/// </summary>
	[HideInInspector]
	public	string		selctItemCode;
	[HideInInspector]
	public	string		selectItemComment;		//수정사항 : 서브팝업 설명추가시 필요해 추가
	
	private	PopWindow	popWindow;

	/// <summary>
	/// Sound id for Weapon clicks. SetInfo resets it to a default, then overwrites it with the
	/// weapon index for the Weapon style.
	/// </summary>
	private int			nClickSound;			//수정사항 : 병기클릭시 서브팝업과 다른 클릭소리 요구에 의해 변수추가

	/// <summary>
	/// Kept from SetInfo so that OnClick, which gets no arguments, can choose the click sound.
	/// </summary>
	private PopStyle m_ePopStyle;				//수정사항 : 팝업스타일.


	void Awake()
	{
		// Looked up by object name; if no such object exists, popWindow stays null and OnClick
		// skips the selection call.
		GameObject popobject	= GameObject.Find("PopWindow");
		if(popobject)
			popWindow	= popobject.GetComponent<PopWindow>();
	}
	
	public void SetInfo(StoreItem data, string szTexture, PopStyle eStyle)
	{
		// The optional parts are hidden first so that each call starts from the same state; only
		// the matching style case turns them back on.
		if(textureForbidden)
			textureForbidden.gameObject.SetActive(false);
		storeItem	= data;

		nClickSound = 63;	//수정사항 : 병기 클릭소리 기본값.

		if(sliderStar)
			sliderStar.gameObject.SetActive(false);

		m_ePopStyle = eStyle;	//수정사항 : 팝업스타일 설정.

		if(spriteEmptyCheck)
			spriteEmptyCheck.gameObject.SetActive(false);
		if(textureInfo)
			textureInfo.gameObject.SetActive(false);
		if(labelCharInfo)
			labelCharInfo.gameObject.SetActive(false);
		



		
		switch(eStyle)
		{
			case PopStyle.Character:		// 캐릭터
				szItemName	= data.ClassName;
				selctItemCode = data.ClassIndex;
				selectItemComment = data.ClassComment;		//수정사항 : 캐릭터 설명 추가
				if(sliderStar)
				{
					sliderStar.gameObject.SetActive(true);
					// The fill is the item's star rate as a share of the maximum rate.
					sliderStar.sliderValue = data.ClassStarRate / data.AllClassStarMaxRate;
				}
				if(spriteEmptyCheck && data.IsHaveItem == 1)
				{
					spriteEmptyCheck.gameObject.SetActive(true);
				}
				
				// 릴레이 캐릭터
				if(UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].RelayClassIndex == data.ClassIndex)
					relayMark.SetActive(true);
				else
					relayMark.SetActive(false);

				// Special values 1, 2 and 3 each set their own label text. Any other non-zero
				// value still shows the label and the info texture but leaves the text as it was.
				if(data.Special != 0)
				{
					
					
					
					if (labelCharInfo)
					{
						labelCharInfo.gameObject.SetActive(true);
						if (data.Special == 1)	//3링이벤트(특수팝업버전수정)
						{
						   labelCharInfo.text = "추가 골드";
						}
						else if (data.Special == 2)
						{
						   // Example: Jump 2 gives "2" followed by the suffix.
						   labelCharInfo.text = data.Jump.ToString() + "단 점프";
						}
						else if (data.Special == 3)
						{
						   // With "#.#" a Glide of 1.5 prints "1.5" and 2 prints "2".
						   labelCharInfo.text = data.Glide.ToString("#.#") + "초 활강";
						}
					}

					

					if (textureInfo)
					{
						textureInfo.gameObject.SetActive(true);
						// The result comes back asynchronously through the method named in the
						// last argument, so renaming CompleteTextureInfo would stop the texture
						// from arriving.
						DownloadManager.GetInstance.ReqData(DownloadType.Texture, data.IconTexture, (int)1, gameObject, "CompleteTextureInfo");
					}
				}
				
				
				break;
			case PopStyle.Helper1:
			case PopStyle.Helper2:
				szItemName	= data.HelperName;
				selctItemCode = data.HelperIndex;
				selectItemComment = data.HelperComment;		//수정사항 : 도움이 설명 추가
				if(sliderStar)
				{
					sliderStar.gameObject.SetActive(true);
					sliderStar.sliderValue = data.HelperStarRate / data.AllHelperStarMaxRate;
				}
				if(spriteEmptyCheck && data.IsHaveItem == 1)
				{
					spriteEmptyCheck.gameObject.SetActive(true);
				}
				break;
			case PopStyle.Weapon:		// 병기
				szItemName	= data.WeaponName;
				selctItemCode = data.WeaponIndex;
				selectItemComment = data.WeaponComment;		//수정사항 : 병기 설명 추가
				// Convert.ToInt32 throws FormatException if WeaponIndex is not an integer string.
				nClickSound = System.Convert.ToInt32(data.WeaponIndex);		//수정사항 : nClickSound에 사운드지정후 팝업클릭으로 소리를냄.
				// The forbidden overlay is shown when the player's ClassLevel is below the
				// weapon's BuyLevel.
				if(UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].ClassLevel < data.BuyLevel)
				{
					if(textureForbidden)
						textureForbidden.gameObject.SetActive(true);
				}
				else
				{
					if(textureForbidden)
						textureForbidden.gameObject.SetActive(false);
				}
				

				if(sliderStar)
				{
					sliderStar.gameObject.SetActive(true);
					sliderStar.sliderValue = data.WeaponStarRate / data.AllWeaponStarMaxRate;
				}
				if(spriteEmptyCheck && data.IsHaveItem == 1)
				{
					spriteEmptyCheck.gameObject.SetActive(true);
				}

				break;
			case PopStyle.Ruby:		// 보석
				szItemName	= data.PayName;
				selctItemCode = data.PayIndex;
				selectItemComment = data.PayComment;
				
				break;
			case PopStyle.Gold:		// 골드
				szItemName	= data.ExchangeName;
				selctItemCode = data.ExchangeIndex;
				selectItemComment = data.ExchangeComment;
				
				break;
			case PopStyle.PlayCount:
				szItemName	= data.ExchangeName;
				selctItemCode = data.ExchangeIndex;
				selectItemComment = data.ExchangeComment;
				
				break;
		}
		if(labelCharName)
			labelCharName.text	= szItemName;
		if(textureThumb)
		{
			// An empty or null texture name falls back to Texture1; if that is also empty, no
			// request is made and the thumbnail keeps whatever it showed before.
			if(string.IsNullOrEmpty(szTexture))
				szTexture	= data.Texture1;
	
			if(!string.IsNullOrEmpty(szTexture))
				DownloadManager.GetInstance.ReqData(DownloadType.Texture, szTexture, (int)1, gameObject, "CompleteThumb");
		}
	
		// Clears the selection highlight so a refilled entry never looks chosen.
		Select(false);
		
		if(labelCount)
		{
			if(data.Amount > 0)
				labelCount.text	= "x " + data.Amount.ToString();
			else
				labelCount.text	= string.Empty;
		}
		if(labelGamePoint)
		{
			// The price is hidden for owned items, for discounted items (except Ruby) and for
			// experience items; discounted items show the struck-out and discount prices instead.
			bool bActive = (data.IsHaveItem == 1 ? false : true);
			if(data.IsDisc == 1 && eStyle != PopStyle.Ruby)
				bActive = false;
			
			if(data.IsExperience == 1)	// 경험용 아이템
				bActive	= false;
			
			labelGamePoint.gameObject.SetActive(bActive);
			
			// Whole prices get thousands grouping, for example 1500 gives "1,500". With "#,###" a
			// price of 0 formats to an empty string.
			if(data.Price % 1 == 0)
			{
				labelGamePoint.text = string.Format("{0:#,###}", data.Price);
				
				if(data.Price > 999)
				{
					labelGamePoint.text = string.Format("{0:#,###}", data.Price);
				}
			}
			else
			{
				if(data.Price > 1)
				{
					labelGamePoint.text = data.Price.ToString("#.##");
				}
				else
				{
					// "#" drops a leading zero, so values below 1 get "0" added: 0.5 gives ".5",
					// shown as "0.5".
					labelGamePoint.text = "0" + data.Price.ToString(".##");
				}
			}
		}
		
		if(labelPastPrice)
		{
			// For Ruby this label, the line and the sale sprite are left untouched. Otherwise they
			// appear only for a discounted item that is not owned and not an experience item.
			if(eStyle != PopStyle.Ruby)
			{
				bool bActive = (data.IsHaveItem == 1 ? false : true);
				
				if(data.IsExperience == 1)	// 경험용 아이템
					bActive	= false;
				
				if(data.IsDisc == 0)
					bActive = false;
				
				labelPastPrice.gameObject.SetActive(bActive);
				if(textureLine) textureLine.gameObject.SetActive(bActive);
				if(spriteSale) spriteSale.gameObject.SetActive(bActive);
				
				if(data.Price % 1 == 0)
				{
					labelPastPrice.text = string.Format("{0:#,###}", data.Price);
					
					if(data.Price > 999)
					{
						labelPastPrice.text = string.Format("{0:#,###}", data.Price);
					}
				}
				else
				{
					if(data.Price > 1)
					{
						labelPastPrice.text = data.Price.ToString("#.##");
					}
					else
					{
						labelPastPrice.text = "0" + data.Price.ToString(".##");
					}
				}
			}
		}
		if(labelDiscPrice)
		{
			if(eStyle != PopStyle.Ruby)
			{
				bool bActive = (data.IsHaveItem == 1 ? false : true);
				if(data.IsExperience == 1)	// 경험용 아이템
					bActive	= false;
				
				if(data.IsDisc == 0)
					bActive = false;
				
				labelDiscPrice.gameObject.SetActive(bActive);
				
				// Formatted with the same rules as the regular price, but from DiscPrice.
				if(data.DiscPrice % 1 == 0)
				{
					labelDiscPrice.text = string.Format("{0:#,###}", data.DiscPrice);
					
					if(data.DiscPrice > 999)
					{
						labelDiscPrice.text = string.Format("{0:#,###}", data.DiscPrice);
					}
				}
				else
				{
					if(data.DiscPrice > 1)
					{
						labelDiscPrice.text = data.DiscPrice.ToString("#.##");
					}
					else
					{
						labelDiscPrice.text = "0" + data.DiscPrice.ToString(".##");
					}
				}
			}
		}
		if(spritePrice)
		{
			bool bActive = (data.IsHaveItem == 1 ? false : true);
			if(data.IsExperience == 1)	// 경험용 아이템
				bActive	= false;
			
			// The parent object is toggled, so the icon is hidden together with its container.
			spritePrice.transform.parent.gameObject.SetActive(bActive);
			// Both check marks are hidden here before labelState may turn them on again, so this
			// must stay before the state block below.
			if(textureCheck) textureCheck.gameObject.SetActive(false);
			if(spriteCheck) spriteCheck.gameObject.SetActive(false);
			
			if(eStyle == PopStyle.Ruby)
			{
				if (data.PriceType == 1)
				{
					spritePrice.spriteName = GlobalText.GetInstance.GetSpriteName(15);
				}
				else if (data.PriceType == 2)
				{
					spritePrice.spriteName = "icon_popup_won";
				}
				spritePrice.MakePixelPerfect();
			}
			else
			{
				// For non-Ruby styles the sprite index is 12 plus PriceType, so PriceType 2 gives
				// index 14. PriceType 0 keeps the current sprite.
				if(data.PriceType != 0)
					spritePrice.spriteName = GlobalText.GetInstance.GetSpriteName(12 + data.PriceType);
			}
			spritePrice.MakePixelPerfect();
		}
		
		if(labelState)
		{
			labelState.text = string.Empty;
			
			// IsSelect 2 skips Helper1 and IsSelect 1 skips Helper2, so such a helper falls
			// through to the ownership branches below. Ruby, Gold and PlayCount set no level text
			// in any branch.
			if(data.IsSelect == 2 && eStyle != PopStyle.Helper1)
			{
				if(textureCheck) textureCheck.gameObject.SetActive(true);
				if(spriteCheck) spriteCheck.gameObject.SetActive(true);
				
				if(eStyle == PopStyle.Character)
					labelState.text = "Lv." + data.ClassLevel.ToString();
				if(eStyle == PopStyle.Weapon)
					labelState.text = "Lv." + data.WeaponLevel.ToString();
				if(eStyle == PopStyle.Helper1 || eStyle == PopStyle.Helper2)
					labelState.text = "Lv." + data.HelperLevel.ToString();
			}
			else if(data.IsSelect == 1 && eStyle != PopStyle.Helper2)
			{
				if(textureCheck) textureCheck.gameObject.SetActive(true);
				if(spriteCheck) spriteCheck.gameObject.SetActive(true);
				
				if(eStyle == PopStyle.Character)
					labelState.text = "Lv." + data.ClassLevel.ToString();
				if(eStyle == PopStyle.Weapon)
					labelState.text = "Lv." + data.WeaponLevel.ToString();
				if(eStyle == PopStyle.Helper1 || eStyle == PopStyle.Helper2)
					labelState.text = "Lv." + data.HelperLevel.ToString();
			}
			else if(data.IsHaveItem == 1)
			{
				if(textureCheck) textureCheck.gameObject.SetActive(false);
				if(spriteCheck) spriteCheck.gameObject.SetActive(false);
				
				if(eStyle == PopStyle.Character)
				{
					labelState.text = "Lv." + data.ClassLevel.ToString();
					// For owned experience items the level text is replaced by a localized
					// message.
					if(data.IsExperience == 1)	// 경험용 아이템
						labelState.text	= GlobalText.GetInstance.GetLocalMessage(66);
				}
					
				if(eStyle == PopStyle.Weapon)
					labelState.text = "Lv." + data.WeaponLevel.ToString();
				if(eStyle == PopStyle.Helper1 || eStyle == PopStyle.Helper2)
				{
					labelState.text = "Lv." + data.HelperLevel.ToString();
					if(data.IsExperience == 1)	// 경험용 아이템
						labelState.text	= GlobalText.GetInstance.GetLocalMessage(66);
				}
			}
			else if (data.IsHaveItem == 0)
			{
				//체험용
				if(data.IsExperience == 1)	// 경험용 아이템
					labelState.text	= GlobalText.GetInstance.GetLocalMessage(66);
				
				if(textureCheck) textureCheck.gameObject.SetActive(false);
				if(spriteCheck) spriteCheck.gameObject.SetActive(false);
			}
		}
	}
	
	void CompleteThumb(System.Object data)
	{
		// The callback argument is cast straight to Texture2D. Each call makes a new material with
		// that shader and sets the texture on it.
		Texture2D	texture2D	= (Texture2D)data;
		if(textureThumb)
		{
			textureThumb.material = new Material(Shader.Find("Unlit/Transparent Colored"));
			textureThumb.material.mainTexture = texture2D;
		}
	}
	
	void CompleteTextureInfo(System.Object data)
	{
		Texture2D texture2D = (Texture2D)data;

		if (textureInfo)
		{
			textureInfo.material = new Material(Shader.Find("Unlit/Transparent Colored"));
			textureInfo.material.mainTexture = texture2D;
		}
	}

	void OnClick()
	{
		// Lets the PopWindow record this entry as the current choice before the sound plays.
		if(popWindow)
			popWindow.Select(this);
		
		if(GlobalValue.IsLog)
			UnityEngine.Debug.Log("selctItemCode = " + selctItemCode);

		//수정사항 : 캐릭터, 도우미 사운드 -> sound_radio폴더
		if(m_ePopStyle == PopStyle.Character)
		{
			// int.Parse throws if selctItemCode is not numeric.
			SoundManager.GetInstance.SetCharacterSelectSound(int.Parse(selctItemCode));
			SoundManager.GetInstance.PlayCharacterSelectSound();
		}
		else if(m_ePopStyle == PopStyle.Helper1 || m_ePopStyle == PopStyle.Helper2)
		{
			SoundManager.GetInstance.SetHelperSelectSound(int.Parse(selctItemCode));
			SoundManager.GetInstance.PlayHelperSelectSound();
		}
		//수정사항 : 병기 클릭사운드가 서브팝업과 다르기에 소리구분 추가
		else if(m_ePopStyle == PopStyle.Weapon)
		{
			
			// The weapon sound is first changed to the id stored in nClickSound, then played.
			SoundManager.GetInstance.ChangeWeaponSound(nClickSound.ToString());
			SoundManager.GetInstance.PlaySoundWeapon(nClickSound.ToString(), false);
		}
		else
		{
			SoundManager.GetInstance.PlaySound(SoundType.ClickOK);	
		}
	}

	public void Select(bool bSelect)
	{
		// Selection is shown only through the highlight's alpha: 1 when selected, 0 otherwise.
		if(spriteSelect)
			spriteSelect.alpha = (bSelect == true ? 1 : 0);
	}
}
