/*
 * Runs a play-count gacha window: SetList fills a scrolling grid with the possible prizes,
 * GachaStart posts a draw request, and a successful reply applies the reward and plays a
 * box-opening animation. Control runs ReqGacha, then StartGacha, then the download callback
 * CompleteThumb, then BoxOpenAnimation, so the animation only begins once the reward texture
 * arrives. The bGachaSuccess flag means idle: it gates starting a draw, Hide, and the
 * click-to-reset in Update. A request clears it, and it is set back on failure or when the
 * animation ends. While m_bDirectScene is set, Update cycles the shadow image through the listed
 * prize items.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PlaycountGachaWindow : MonoBehaviour {
	
	#region VARIABLES
	/// <summary>
	/// Template cloned once per prize entry in SetList.
	/// </summary>
	public EventItem	 	baseEventItem;
	public UIGridEx			gridRank;
	
	public UITexture				textureBox;
	public UITexture				textureItem;
	public UILabel					labelResult;
	public UILabel					labelPlaycount;
	public UILabel					labelCount;
	public UILabel					labelAnimation;
	
	public exSprite					exsItemAura;
	public exSprite					exsItemLight;
	public exSprite					exsPetWhite;
	public UITexture				uitItemShadow;
 	
	/// <summary>
	/// Set by BoxOpenAnimation between its flash phase and the reveal; while true, Update hides the
	/// box and cycles the shadow image.
	/// </summary>
	private bool 					m_bDirectScene = false;
	private int						m_nCurrentItemIndex = 0;
	private float					m_fPetChangeCurrentTime = 0f;
	/// <summary>
	/// The shadow image changes once the timer exceeds 0.05 s; at 60 fps (about 0.0167 s per frame)
	/// that is roughly every three to four frames.
	/// </summary>
	private readonly float			m_fPetChangeMaxTime = 0.05f;
	
	public LobbyWindow				lobbyWindow;
	/// <summary>
	/// Rebuilt by SetList; Update indexes it, so it must hold at least one item while
	/// m_bDirectScene is true.
	/// </summary>
	private List<EventItem> 		listEventItem = new List<EventItem>();
	
	/// <summary>
	/// Built in CompleteThumb from the downloaded reward texture, and given to textureItem only at
	/// the reveal step of BoxOpenAnimation.
	/// </summary>
	private Material				textureMat;
	
	/// <summary>
	/// True means no draw is in progress.
	/// </summary>
	private bool bGachaSuccess 	  = true;
	
	#endregion
	
	#region MONOBEHAVIOUR METHOD
	void Update(){
		if(m_bDirectScene == true)
		{
			textureBox.gameObject.SetActive(false);
			
			if(uitItemShadow)
			{
				// Time is accumulated and reset to 0 on each switch, so leftover time past the
				// threshold is dropped.
				m_fPetChangeCurrentTime += Time.deltaTime;
				if(m_fPetChangeCurrentTime > m_fPetChangeMaxTime)
				{
					m_fPetChangeCurrentTime = 0;
					++m_nCurrentItemIndex;
					// Wraps to the first item, so with 5 items the index runs 0,1,2,3,4,0 and so
					// on.
					if(m_nCurrentItemIndex >= listEventItem.Count)
						m_nCurrentItemIndex = 0;
					
					uitItemShadow.material = listEventItem[m_nCurrentItemIndex].textureItem.material;
					uitItemShadow.material.mainTexture = listEventItem[m_nCurrentItemIndex].textureItem.material.mainTexture;
				}
			}
		}
		
		
		// A click while idle returns the view to the closed box, hiding the aura, the item and the
		// result text from the last draw.
		if(bGachaSuccess && Input.GetMouseButtonDown(0))
		{
			exsItemAura.gameObject.SetActive(false);
			textureBox.gameObject.SetActive(true);
			textureItem.gameObject.SetActive(false);
			labelResult.gameObject.SetActive(false);
		}
	}
	#endregion
	
	#region LOCAL METHOD
	public void SetList(){
		PlayCountGachaData[] availableList = UserInfoManager.GetInstance.gameDataCollection.PlayCountGachaData;
		
		if(labelPlaycount)
		labelPlaycount.text = "보유한 용기의 수  : " + UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PlayCount;

		if(labelCount)
		labelCount.text = "사용 할 용기의 수  : " + UserInfoManager.GetInstance.gameDataCollection.PlayCountGachaBasic.PlayCount;
		
		// Children are removed from the last index down so the remaining indexes stay valid.
		// DestroyImmediate removes them at once, so Reposition below lays out only the new rows.
		listEventItem.Clear();
		if(gridRank!=null){
			for (int i = gridRank.transform.childCount - 1; i >= 0; --i)
			{
			    Transform t = gridRank.transform.GetChild(i);
			    DestroyImmediate(t.gameObject);
			}
		}
		
		// One row per entry in the game data's prize table, in table order.
		for(int i = 0; i < availableList.Length; ++i){
			EventItem instantiatedEventItem = Instantiate(baseEventItem) as EventItem;
			instantiatedEventItem.transform.parent = gridRank.transform;
			instantiatedEventItem.transform.localScale = Vector3.one;
			instantiatedEventItem.transform.localPosition = new Vector3(0,0,-1f);
			instantiatedEventItem.name = "EventItem_" + (i).ToString();	
			
			instantiatedEventItem.SetEventItem(availableList[i]);
			
			listEventItem.Add(instantiatedEventItem);
		}
		gridRank.Reposition();
		
		// Moves the scroll panel back to a fixed position and zeroes the clip offset while keeping
		// the clip size, so the list is shown from its start.
		UIDraggablePanel panel = NGUITools.FindInParents<UIDraggablePanel>(gridRank.gameObject);
		panel.panel.transform.localPosition = new Vector3(167,-21.33936f,-2f);
		panel.panel.clipRange = new Vector4(0, 0, panel.panel.clipRange.z, panel.panel.clipRange.w);
	}
	
	/// <summary>
	/// The flag is cleared before the coroutine starts, so further calls are ignored until the draw
	/// finishes or fails.
	/// </summary>
	private void GachaStart(){
		if(bGachaSuccess == true)
		{
			bGachaSuccess = false;
			StartCoroutine(ReqGacha());
		}
	}
	
	/// <summary>
	/// Result is 1 on success, 2 when tokens are short, and 0 on a network or unknown error; in
	/// case 0 bGachaSuccess is set back to true, so a new draw can start.
	/// </summary>
	private IEnumerator ReqGacha(){
		// Stays 0 for a network error and for any code other than the three checked below.
		int result = 0;
		
		WWWForm wForm = new WWWForm();
		wForm.AddField("Uid", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szUid));
		wForm.AddField("AuthToken", UserInfoManager.GetInstance.szServerToken);
		wForm.AddField("Aidx", UserInfoManager.GetInstance.Seckeys[0]);
		
		string szGet = GlobalValue.szWebURL + "storeInfo/buyPlayCountGachaXml";
		WWW www = new WWW(szGet, wForm);
		yield return www;
		
		if(GlobalValue.IsLog)
		Debug.Log(www.text);
		
	    if (www.error == null) {
			// The parsed reply is kept on the shared UserInfoManager; StartGacha later reads its
			// first PlayCountGacha entry.
			UserInfoManager.GetInstance.playCountGachaCollection = WWWUtil.ReqConvertXML<PlayCountGachaCollection>(www.bytes);
			if(UserInfoManager.GetInstance.playCountGachaCollection.ResultCode[0].code.Equals("9999"))
			{
				// StopAllCoroutines also stops this coroutine, but the code up to yield break
				// still runs, so the request is disposed and the flag is reset here.
				StopAllCoroutines();
				www.Dispose();
				www = null;
				MessageBoxManager.GetInstance.AddMessageBox(MBStyle.LogInError, string.Empty);
				bGachaSuccess = true;
				yield break;
			}
			
			//재화가 부족합니다.
			if(UserInfoManager.GetInstance.playCountGachaCollection.ResultCode[0].code.Equals("0001"))
			{
				result = 2;
				bGachaSuccess = true;
			}
			
			if(UserInfoManager.GetInstance.playCountGachaCollection.ResultCode[0].code.Equals(GlobalValue.ResultCode)){
				result = 1;
			}
	    } else {
	        if(GlobalValue.IsLog) Debug.LogError("gacha error : " + www.error);
	    }
		
		www.Dispose();
		www = null;
		
		if(result == 1)
		{
			// The count is reduced locally by the draw cost rather than re-read from the reply;
			// for example, 10 held and a cost of 3 leaves 7 shown.
			UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PlayCount -= UserInfoManager.GetInstance.gameDataCollection.PlayCountGachaBasic.PlayCount;
			
			if(labelPlaycount)
			labelPlaycount.text = "보유한 용기의 수  : " + UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PlayCount;

			// bGachaSuccess stays false here; it only returns to true when BoxOpenAnimation calls
			// DirectSceneActive(false).
			StartGacha();
		}
		else if(result == 2)
		{
			bGachaSuccess = true;
			textureBox.gameObject.SetActive(true);
			labelResult.gameObject.SetActive(false);
			textureItem.gameObject.SetActive(false);
			
			//window hide
			this.transform.localPosition = new Vector3(0, 1000, -7);
			// The Yes/No answer goes to lobbyWindow's CompleteBuyArrow method, not to this window.
			MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Yes_No, "Notice", GlobalText.GetInstance.GetLocalMessage(15), "msgBuyArrow", lobbyWindow.gameObject, "CompleteBuyArrow");
		}
		else
		{
			bGachaSuccess = true;
		}
		
		yield return true;
	}
	/// <summary>
	/// Starts the cost animation, applies the reward to the local user data and requests the reward
	/// icon. The icon arrives through CompleteThumb, which starts the box animation.
	/// </summary>
	private void StartGacha(){
		labelResult.text = string.Empty;
		
		if(labelAnimation)
		{
			labelAnimation.alpha = 1f;
			labelAnimation.text = "-"+UserInfoManager.GetInstance.gameDataCollection.PlayCountGachaBasic.PlayCount.ToString();
			// Reset before Play restarts both tweens from their start values on every draw.
			labelAnimation.GetComponent<TweenPosition>().Reset();
			labelAnimation.GetComponent<TweenPosition>().Play(true);
			labelAnimation.GetComponent<TweenAlpha>().Reset();
			labelAnimation.GetComponent<TweenAlpha>().Play(true);
		}
		
		textureItem.gameObject.SetActive(true);
		PlayCountGacha gachaResult = UserInfoManager.GetInstance.playCountGachaCollection.PlayCountGacha[0];
		
		//재화
		if(gachaResult.ItemType == 1)
		{
			labelResult.text = gachaResult.Gold.ToString();
			// DownloadManager calls CompleteThumb on this object with the loaded texture.
			DownloadManager.GetInstance.ReqData(DownloadType.Texture, "ui_coin_img.png", 1, gameObject, "CompleteThumb");
			
			UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Gold += gachaResult.Gold;
		}
		else if(gachaResult.ItemType == 2)
		{
			labelResult.text = "x"+gachaResult.Ruby.ToString();
			DownloadManager.GetInstance.ReqData(DownloadType.Texture, "ui_ruby_img.png", 1, gameObject, "CompleteThumb");
			
			UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Ruby += gachaResult.Ruby;
		}
		else if(gachaResult.ItemType == 3)
		{
			// If no store item matches, no download is requested, so CompleteThumb and the box
			// animation do not run for this draw.
			StoreItem store = UserInfoManager.GetInstance.GetStoreItem(PopStyle.GameItem, gachaResult.ConsumeIndex);
			
			if(store != null)
			{
				labelResult.text = store.ConsumeName;
				DownloadManager.GetInstance.ReqData(DownloadType.Texture, store.Texture1, 1, gameObject, "CompleteThumb");
			}
			
			if(UserInfoManager.GetInstance.playCountGachaCollection.PlayCountGacha[0].ItemType == 3)
			{
				MyConsumeInfo myConsume = new MyConsumeInfo();
				int nCount = 0;
				// nCount is the position of the match in the prize table and is used as an index
				// into ItemInfo and StoreItem, which relies on those arrays following the same
				// order. A match at the third entry gives index 2, and that entry's Amount is
				// added.
				foreach(PlayCountGachaData data in UserInfoManager.GetInstance.gameDataCollection.PlayCountGachaData)
				{
					if(data.ConsumeIndex.Equals(UserInfoManager.GetInstance.playCountGachaCollection.PlayCountGacha[0].ConsumeIndex))
					{
						UserInfoManager.GetInstance.userinfoCollection.ItemInfo[nCount].Amount += data.Amount;
						UserInfoManager.GetInstance.storeConsumeCollection.StoreItem[nCount].Amount = UserInfoManager.GetInstance.userinfoCollection.ItemInfo[nCount].Amount;
						UserInfoManager.GetInstance.userinfoCollection.ItemInfo[nCount].Amount = UserInfoManager.GetInstance.storeConsumeCollection.StoreItem[nCount].Amount;
						break;
					}
					++nCount;
				}	
			}
		}
		lobbyWindow.RefreshUserInfo();
	}
	
	/// <summary>
	/// Creates a new Material on each call; the texture is held until the reveal step of
	/// BoxOpenAnimation.
	/// </summary>
	private void CompleteThumb(object data){
		Texture2D texture = (Texture2D)data;
		
		textureMat = new Material (Shader.Find("Unlit/Transparent Colored"));
		textureMat.mainTexture =  texture;
		
		StartCoroutine(BoxOpenAnimation());
	}
	
	public void Show(){
		if(labelPlaycount)
		labelPlaycount.text = "보유한 용기의 수  : " + UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PlayCount;

		if(labelCount)
		labelCount.text = "사용 할 용기의 수  : " + UserInfoManager.GetInstance.gameDataCollection.PlayCountGachaBasic.PlayCount;
		
		exsItemAura.gameObject.SetActive(false);
		if(textureBox)
		{
			textureBox.gameObject.SetActive(true);
		}
		if(textureItem)
		{
			textureItem.gameObject.SetActive(false);
		}
		
		if(labelResult)
		{
			labelResult.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Only moves the window off-screen when idle, so it cannot be hidden during a draw.
	/// </summary>
	public void Hide(){
		if(bGachaSuccess)
			this.transform.localPosition = new Vector3(0, 1000, -7);
	}
	
	/// <summary>
	/// Timeline: four flashes 0.2 s apart with alternating angle ranges, direct scene from 0.9 s,
	/// reveal at 1.7 s, result text at 2.0 s, and end at 3.75 s.
	/// </summary>
	IEnumerator BoxOpenAnimation(){
		textureItem.gameObject.SetActive(false);
		float rand = UnityEngine.Random.Range(0.0f , 90.0f);
		EffectManager.GetInstance.CreateAttackFlashEffect(new Vector3(textureBox.transform.position.x, textureBox.transform.position.y, -0.09167f),rand, 3f, 0.4f, true, this.transform);
		SoundManager.GetInstance.PlaySoundWeapon("21201001");
		
		yield return new WaitForSeconds(0.2f);
		rand = UnityEngine.Random.Range(90.0f , 180.0f);
		EffectManager.GetInstance.CreateAttackFlashEffect(new Vector3(textureBox.transform.position.x, textureBox.transform.position.y, -0.09167f),rand, 3f, 0.4f, true, this.transform);
		SoundManager.GetInstance.PlaySoundWeapon("21201001");
		
		yield return new WaitForSeconds(0.2f);
		rand = UnityEngine.Random.Range(0.0f , 90.0f);
		EffectManager.GetInstance.CreateAttackFlashEffect(new Vector3(textureBox.transform.position.x, textureBox.transform.position.y, -0.09167f),rand, 3f, 0.4f, true, this.transform);
		SoundManager.GetInstance.PlaySoundWeapon("21201001");
		
		yield return new WaitForSeconds(0.2f);
		rand = UnityEngine.Random.Range(90.0f , 180.0f);
		EffectManager.GetInstance.CreateAttackFlashEffect(new Vector3(textureBox.transform.position.x, textureBox.transform.position.y, -0.09167f),rand, 3f, 0.4f, true, this.transform);
		SoundManager.GetInstance.PlaySoundWeapon("21201001");
		
		yield return new WaitForSeconds(0.3f);
		// Update starts cycling the prize images through the shadow from this point.
		m_bDirectScene = true;
		DirectSceneActive(true);
		
		exsPetWhite.gameObject.SetActive(false);
		exsItemLight.gameObject.transform.localScale = new Vector3(2.2f, 2.2f, 1f);
		// The shadow starts as a black silhouette, grows from 20 to 90 over 0.9 s, then reaches
		// 150 at 1.0 s and 110 at 1.1 s.
		uitItemShadow.color 	= new Color(0,0,0);
		uitItemShadow.gameObject.transform.localScale = new Vector3(20f, 20f, 1f);
		iTween.ScaleTo(uitItemShadow.gameObject, iTween.Hash("x", 90.0f, "y", 90.0f, "easetype", iTween.EaseType.easeInQuad, "time", 0.9f));
		iTween.ScaleTo(uitItemShadow.gameObject, iTween.Hash("x", 150f, "y", 150.0f, "delay", 1.0f, "time", 0.14f));
		iTween.ScaleTo(uitItemShadow.gameObject, iTween.Hash("x", 110.0f, "y", 110.0f, "delay", 1.1f, "time", 0.14f));
		// Fades exsItemLight in over 3 s through UpdateLightAlpha.
		iTween.ValueTo(this.gameObject, iTween.Hash("delay",0, "from", 0f, "to", 1.0f, "time", 3f , "easetype", iTween.EaseType.easeOutQuad, "onupdate", "UpdateLightAlpha"));
		
		exsItemAura.gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		IncreaseAlpha(0.5f, 0f);
		yield return new WaitForSeconds(0.5f);
		// Stopping first keeps earlier aura tweens from working against the new scale tween.
		iTween.Stop(exsItemAura.gameObject);
		iTween.ScaleTo(exsItemAura.gameObject, iTween.Hash("x", 3.0f, "y", 3.0f, "easetype", iTween.EaseType.easeInQuad, "time", 0.7f));
		yield return new WaitForSeconds(0.3f);
		exsItemAura.gameObject.SetActive(true);
		// Cycling stops here and the shadow is tinted white while textureItem takes the downloaded
		// reward material.
		m_bDirectScene = false;
		uitItemShadow.color = new Color(1f,1f,1f);
		textureItem.material = textureMat;
		
		EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.ItemExplosion, 
		new Vector3(-0.5351788f, 0.2384896f, -0.09168331f), 0, true, this.transform);
		SoundManager.GetInstance.PlaySound(SoundType.LevelupClick);
		
		yield return new WaitForSeconds(0.3f);
		labelResult.gameObject.SetActive(true);
		DecreaseAlpha(0.4f, 0f);
		yield return new WaitForSeconds(0.25f);
		iTween.Stop(exsItemAura.gameObject);
		iTween.ScaleBy(exsItemAura.gameObject, iTween.Hash("x", 0.8f, "y", 0.8f, "looptype", iTween.LoopType.pingPong, "time", 0.5F));
		iTween.RotateTo (exsItemAura.gameObject, iTween.Hash("z", 31.415926f, "time", 60f));
		yield return new WaitForSeconds(1.5f);	
		// Sets bGachaSuccess back to true and shows the closed box again, which ends the draw.
		DirectSceneActive(false);
		iTween.Stop(exsItemAura.gameObject);
		exsItemAura.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// iTween calls UpdateAlpha by name with the tweened float, so renaming that method or changing
	/// its parameter breaks both alpha helpers.
	/// </summary>
	private void IncreaseAlpha(float fTime, float fDelay){
		
		iTween.ValueTo(this.gameObject, iTween.Hash( "delay", fDelay, "from", 0f, "to", 1.0f, "time", fTime, "onupdate", "UpdateAlpha"));
		
	}
	
	private void DecreaseAlpha(float fTime, float fDelay){
		iTween.ValueTo(this.gameObject, iTween.Hash( "delay", fDelay, "from", 1f, "to", 0f, "time", fTime, "onupdate", "UpdateAlpha"));
	}
	
	private void UpdateAlpha(float val){
		if(exsPetWhite)
		{
			exsPetWhite.color = new Color(exsPetWhite.color.r, exsPetWhite.color.g, exsPetWhite.color.b, val);
		}
	}
	
	private void UpdateLightAlpha(float val){
		if(exsItemLight)
		{
			exsItemLight.color = new Color(exsPetWhite.color.r, exsPetWhite.color.g, exsPetWhite.color.b, val);
		}
	}
	
	/// <summary>
	/// bGachaSuccess is always set to the opposite of bActive. labelResult is only hidden on
	/// deactivate because the animation shows it separately.
	/// </summary>
	private void DirectSceneActive(bool bActive){
		
		bGachaSuccess = !bActive;
		
		if(textureBox)
		{
			textureBox.gameObject.SetActive(!bActive);
		}
		
		if(textureItem)
		{
			textureItem.gameObject.SetActive(bActive);
		}
		
		if(labelResult && !bActive)
		{
			labelResult.gameObject.SetActive(false);
		}
		
		if(bActive == true)
		{
			// The shader swap is applied only on activate and is not undone on deactivate.
			exsItemAura.renderer.material.shader = EffectManager.GetInstance.shaderMobileParticlesAdditiveCulled;
			exsItemLight.renderer.material.shader = EffectManager.GetInstance.shaderMobileParticlesAdditiveCulled;
		}
	}
	
	private void SetActiveObject(GameObject goTarget, bool bActive){
		if(goTarget)
		{
			goTarget.SetActive(bActive);
		}
	}
	#endregion
}
