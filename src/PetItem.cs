/*
 * Represents one slot in the pet grid. SetInfo binds a StoreItem, shows its name, asks
 * DownloadManager for its thumbnail, and marks the slot selected if it holds the user's current
 * pet. The thumbnail is revealed only for owned pets (IsHaveItem == 1), and only owned slots react
 * to clicks by asking PetWindow to select them.
 */
using UnityEngine;

public class PetItem : MonoBehaviour {

	[HideInInspector]
	public	StoreItem		storeItem		= null;		// 저장 아이템
	private PetWindow		petWindow		= null;		// 펫 윈도우
	public	UISprite		spriteSelect	= null;		// 선택 이미지
	public	UISprite		spriteNone		= null;		// 없음 이미지
	public	UILabel			labelName		= null;		// 펫 이름
	public	UITexture		textureThumb	= null;		// 썸네일 텍스쳐
	public	UILabel			labelLevel		= null;		// 레벨

	// Use this for initialization
	void Awake () {
		// Hides the selection marker, so every new slot starts unselected before SetInfo may
		// select it.
		Select(false);
	}

	void Start () {
		// For slots that PetWindow instantiates and fills in the same frame, SetInfo runs before
		// this Start. Its petWindow call is therefore skipped and only Select runs;
		// PetWindow.ShowItem selects the default slot itself.
		petWindow	= GameObject.Find("PetWindow").GetComponent<PetWindow> ();	
	}
	
	void OnClick () {

		if ((storeItem != null) && (storeItem.IsHaveItem == 1))
		{
			// 클릭하면 펫창에 내 정보 보여주기
			if (petWindow)
			{
				petWindow.SelectPetItem (this);
				Select(true);
			}
		}

	}
	public void SetInfo(StoreItem info)
	{
		storeItem = info;

		if (labelName)		labelName.text			= info.PetName;
		// Full alpha shows the placeholder image. CompleteThumbnail sets its alpha to 0 once an
		// owned pet's thumbnail is in place.
		if (spriteNone)		spriteNone.color		= new Color (1.0f, 1.0f, 1.0f, 1.0f);
		if (textureThumb)	textureThumb.gameObject.SetActive (false);
		if (labelLevel)		labelLevel.gameObject.SetActive (false);

		if (string.IsNullOrEmpty(info.Texture1) == false)
		{
			// The name CompleteThumbnail is passed along with this object. That handler casts its
			// argument to Texture2D. Items with no Texture1 request nothing and keep the
			// placeholder.
			DownloadManager.GetInstance.ReqData(DownloadType.Texture, info.Texture1, 1, this.gameObject, "CompleteThumbnail");
		}

		// 기본 선택하게 함
		if (UserInfoManager.GetInstance.userinfoCollection.UserInfo [0].PetIndex.Equals(info.PetIndex))
		{
			// 클릭하면 펫창에 내 정보 보여주기
			if (petWindow)
			{
				petWindow.SelectPetItem (this);
			}

			Select(true);
		}
	}
	private void CompleteThumbnail(System.Object data)
	{
		Texture2D textureData = (Texture2D)data;

		if (textureThumb)
		{
			// Each call builds a new unlit transparent material carrying the downloaded texture.
			// PetWindow later copies this material onto its summon shadow.
			textureThumb.material = new Material(Shader.Find("Unlit/Transparent Colored"));
			textureThumb.material.mainTexture = textureData;
        }

		if (storeItem.IsHaveItem == 1)
		{
			textureThumb.gameObject.SetActive (true);	// 가지고 있는건 펫 이미지 보여주기
			if (spriteNone)		spriteNone.color		= new Color (1.0f, 1.0f, 1.0f, 0.0f);
		}
	}

	public void Select(bool bSelect)
	{
		if (spriteSelect)
		{
			spriteSelect.gameObject.SetActive(bSelect);
		}
	}
}
