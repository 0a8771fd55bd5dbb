/*
 * Fills one daily attendance reward slot from a DailyAttReward. Labels and thumbnails are tinted
 * white when IsDailyReward is 1 and gray otherwise, and then the text and a texture request are
 * chosen by RewardType. DownloadManager delivers textures through callbacks named as strings:
 * CompleteThumb fills the first thumbnail and CompleteThumb2 the second. Type 4 combines gold,
 * ruby and an item in that order, so the first part present takes slot 0 and the next takes slot
 * 1.
 */
using UnityEngine;

public class DailyRewardItem : MonoBehaviour
{
	public UILabel[] labelPrice;
	public UITexture[] textureThumb;
	
	private string	szThumb;
	
	private bool bDailyActive;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void SetInfo(DailyAttReward info)
	{
        bDailyActive = (info.IsDailyReward == 1)?true:false;
        foreach(UILabel label in labelPrice)
        {
            if(bDailyActive)
                label.color = Color.white;
            else
                label.color = Color.gray;
        }
        foreach(UITexture texture in textureThumb)
        {
            if(bDailyActive)
                texture.color = Color.white;
            else
                texture.color = Color.gray;
        }
        
		// The first thumbnail stays hidden until its texture arrives, so a slot that requests no
		// texture shows no image.
		if(textureThumb[0])
			textureThumb[0].gameObject.SetActive(false);

		// A type outside 1 to 4, or a type 3 item that is not found, leaves szDesc empty and
		// requests no texture.
		szThumb = string.Empty;
		string szDesc = string.Empty;
		
        if(info.RewardType == 1)
        {
            szThumb = "ui_coin_img.png";
            szDesc = "+" + info.RewardGold.ToString();
        }
        else if(info.RewardType == 2)
        {
            szThumb = "ui_ruby_img.png";
            szDesc = "+" + info.RewardRuby.ToString();
        }
        else if(info.RewardType == 3)
        {
            StoreItem si = UserInfoManager.GetInstance.GetStoreItem(PopStyle.GameItem, info.ConsumeIndex);
            if(si != null)
            {
            	szThumb = si.Texture1;
	      		szDesc = si.ConsumeName;
	      	}
        }
        else if(info.RewardType == 4)
        {
            // nIndex counts the parts placed so far and picks the label and callback. Example:
            // gold 0, ruby 5 and ConsumeIndex "0" put "+5" in label 0 and send the ruby image to
            // CompleteThumb. Gold 100 and ruby 5 put "+100" in label 0 and "+5" in label 1, with
            // the ruby image going to CompleteThumb2.
            int nIndex = 0;
            if(info.RewardGold > 0)
            {
                if(labelPrice[nIndex])
                {
                    labelPrice[nIndex].text = "+" + string.Format("{0:#,###}", info.RewardGold);
                }
                DownloadManager.GetInstance.ReqData(DownloadType.Texture, "ui_coin_img.png", 1, gameObject, "CompleteThumb");
                nIndex++;
            }
            if(info.RewardRuby > 0)
            {
                if(labelPrice[nIndex])
                {
                    labelPrice[nIndex].text = "+" + string.Format("{0:#,###}", info.RewardRuby);
                }
                if(nIndex == 0)
                    DownloadManager.GetInstance.ReqData(DownloadType.Texture, "ui_ruby_img.png", 1, gameObject, "CompleteThumb");
                else
                    DownloadManager.GetInstance.ReqData(DownloadType.Texture, "ui_ruby_img.png", 1, gameObject, "CompleteThumb2");
                nIndex++;
            }
            // A ConsumeIndex of "0" means there is no item part.
            if(!info.ConsumeIndex.Equals("0"))
            {
                StoreItem si = UserInfoManager.GetInstance.GetStoreItem(PopStyle.GameItem, info.ConsumeIndex);
                if(si != null)
                {
                    if(labelPrice[nIndex])
                    {
                        labelPrice[nIndex].text = si.ConsumeName;
                    }
                    // Any nIndex above zero sends the item image to CompleteThumb2.
                    if(nIndex == 0)
                        DownloadManager.GetInstance.ReqData(DownloadType.Texture, si.Texture1, 1, gameObject, "CompleteThumb");
                    else
                        DownloadManager.GetInstance.ReqData(DownloadType.Texture, si.Texture1, 1, gameObject, "CompleteThumb2");
                }
            }
			// Returning here skips the single-label path below, so type 4 never writes szDesc.
			return;
        }
        
        if(labelPrice[0])
            labelPrice[0].text = szDesc;

		if(!string.IsNullOrEmpty(szThumb))
        {
            DownloadManager.GetInstance.ReqData(DownloadType.Texture, szThumb, 1, gameObject, "CompleteThumb");
        }
	}
	
	private void CompleteThumb(object data)
	{
		Texture2D tex = (Texture2D)data;
		
		if(textureThumb[0])
        {
            textureThumb[0].gameObject.SetActive(true);

            // Each callback creates a new material with this shader, and MakePixelPerfect sizes
            // the widget to the texture.
            textureThumb[0].material = new Material(Shader.Find("Unlit/Transparent Colored"));
            textureThumb[0].material.mainTexture = tex;
            textureThumb[0].MakePixelPerfect();
        }
	}
	
	private void CompleteThumb2(object data)
	{
		Texture2D tex = (Texture2D)data;

		if(textureThumb[1])
        {
            textureThumb[1].gameObject.SetActive(true);
            textureThumb[1].material = new Material(Shader.Find("Unlit/Transparent Colored"));
            textureThumb[1].material.mainTexture = tex;
            textureThumb[1].MakePixelPerfect();
        }
	}
}
