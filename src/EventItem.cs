/*
 * Shows one play-count gacha reward: SetEventItem sets the label and requests an image by
 * ItemType, and CompleteThumb puts the downloaded texture on a new transparent material.
 */
using UnityEngine;

public class EventItem : MonoBehaviour {

	public UITexture textureItem;

	public UILabel labelItemName;

	public void SetEventItem(PlayCountGachaData data) {
		// Type 1 shows the bare gold amount and type 2 shows "x" plus the ruby count. Type 3 uses
		// the store item's name and Texture1, and changes nothing if no store item matches, as for
		// any other type.
		if (data.ItemType == 1) {
			labelItemName.text = data.Gold.ToString();
			DownloadManager.GetInstance.ReqData (DownloadType.Texture, "ui_coin_img.png", 1, gameObject, "CompleteThumb");
		} else if (data.ItemType == 2) {
			labelItemName.text = "x" + data.Ruby.ToString();
			DownloadManager.GetInstance.ReqData (DownloadType.Texture, "ui_ruby_img.png", 1, gameObject, "CompleteThumb");
		} else if (data.ItemType == 3) {
			StoreItem pSI = UserInfoManager.GetInstance.GetStoreItem (PopStyle.GameItem, data.ConsumeIndex);
			if (pSI != null) {
				labelItemName.text = pSI.ConsumeName;

				DownloadManager.GetInstance.ReqData (DownloadType.Texture, pSI.Texture1, 1, gameObject, "CompleteThumb");
			}
		}
	}

	void CompleteThumb(object data) {
		
		Texture2D pTexture = (Texture2D)data;
		if (textureItem) {
			textureItem.material = new Material (Shader.Find ("Unlit/Transparent Colored"));
			textureItem.material.mainTexture = pTexture;
		}
	}
}
