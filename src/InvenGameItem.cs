/*
 * Fills an inventory slot with an item's amount and a thumbnail that loads asynchronously. SetInfo
 * hides the thumbnail and requests Texture1 from DownloadManager. If Texture1 is empty, the
 * thumbnail stays hidden.
 */
using UnityEngine;

public class InvenGameItem : MonoBehaviour {
	
	public UILabel labelCount;
	
	public UITexture textureThumb;
	
	public void SetInfo(StoreItem data){
		if(labelCount){
			labelCount.text = data.Amount.ToString();
		}
		
		if(textureThumb){
			textureThumb.gameObject.SetActive(false);
		}
		
		if(!string.IsNullOrEmpty(data.Texture1)){															
			DownloadManager.GetInstance.ReqData(DownloadType.Texture, data.Texture1, 1, gameObject, "CompleteThumb");
		}
	}

	/// <summary>
	/// The name must match the "CompleteThumb" string passed in SetInfo, because the download
	/// callback finds it by that name.
	/// </summary>
	void CompleteThumb(object data){
		Texture2D tex = (Texture2D)data;
		if(textureThumb){
			textureThumb.gameObject.SetActive(true);
			
			textureThumb.material = new Material(Shader.Find("Unlit/Transparent Colored"));
			textureThumb.material.mainTexture = tex;
		}
	}
}
