/*
 * Redeems a coupon code. OnOKCoupon rejects empty input with message 78; otherwise it opens a wait
 * box and starts ReqCoupon with that box's id. ReqCoupon posts the encrypted uid and code, the
 * server token and the first Seckeys entry, then parses the XML reply. On success it fills
 * rewardData according to the reward type and updates the lobby labels to show the stored balance
 * plus the reward. Every path that reaches the end removes the wait box, and only a success then
 * shows the reward box and closes this window.
 */
using UnityEngine;
using System.Collections;

public class CouponWindow : MonoBehaviour
{
    public UIInput  inputCoupon;
    
	private string szInput = string.Empty;
    /// <summary>
    /// The same instance is reused across redemptions: each success overwrites its fields, and this
    /// instance is what the reward message box receives.
    /// </summary>
    private RewardData rewardData = new RewardData();
    
    void OnOKCoupon()
    {
        if(string.IsNullOrEmpty(inputCoupon.text))
		{
            MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, GlobalText.GetInstance.GetLocalMessage(78));			
			return;
		}
        
        Debug.Log("문구 : " + inputCoupon.text);
        
        // The returned id lets ReqCoupon remove exactly this wait box when the request ends.
        int nMsg = MessageBoxManager.GetInstance.AddMessageBox(MBStyle.Wait, string.Empty);
        StartCoroutine(ReqCoupon(inputCoupon.text, nMsg));
    }
    
    void OnCancelCoupon()
    {
        gameObject.SetActive(false);
    }
    
    IEnumerator ReqCoupon(string szCoupon, int nMsg)
    {
        bool bComplete = false;
        WWWForm wForm = new WWWForm();
        wForm.AddField("Uid", WWWUtil.GetEncrypy(UserInfoManager.GetInstance.szUid));
        wForm.AddField("AuthToken", UserInfoManager.GetInstance.szServerToken);
        wForm.AddField("CouponNumber", WWWUtil.GetEncrypy(szCoupon));
        wForm.AddField("Aidx", UserInfoManager.GetInstance.Seckeys[0]);
        string szGet = GlobalValue.szWebURL + "eventInfo/getCouponReward";
		
		WWW www = new WWW(szGet, wForm);
		
		yield return www;
        // A transport error or an empty body skips all parsing and leaves bComplete false, so the
        // wait box is removed and no message is shown.
        if ( www.error == null )
        {
            if( !string.IsNullOrEmpty(www.text) )
            {
                // xml
                CouponInfoCollection couponCollection = WWWUtil.ReqConvertXML<CouponInfoCollection>(www.bytes);
                
                // Only the first ResultCode entry is inspected, both here and in the success check
                // below.
                if(couponCollection.ResultCode[0].code.Equals("9999"))
                {
                    // The coroutine ends here, so the wait box opened for nMsg is removed on
                    // this path before the login error is shown.
                    StopAllCoroutines();
                    www.Dispose();
                    www = null;
                    
                    MessageBoxManager.GetInstance.RemoveMessageBox(nMsg);
                    MessageBoxManager.GetInstance.AddMessageBox(MBStyle.LogInError, string.Empty);
                    yield break;
                }
                
                // A code that is neither "9999" nor GlobalValue.ResultCode shows the server's msg
                // text in an OK box.
                if(couponCollection.ResultCode[0].code.Equals(GlobalValue.ResultCode))
                {
                    bComplete = true;
                    rewardData.rewardType = RewardData.RewardType.Event;

                    // RewardType 1 is gold, 2 is ruby and 3 is an item looked up by ConsumeIndex.
                    // Any other value still counts as complete, but leaves content and thumbnail
                    // as a previous redemption set them.
                    if(couponCollection.CouponInfo[0].RewardType == 1)
                    {
                        rewardData.szRewardContent = couponCollection.CouponInfo[0].RewardGold.ToString();
                        rewardData.szRewardThumb = "ui_coin_img.png";
                        
                        // GameObject.Find locates the lobby by name again on each use.
                        if(GameObject.Find("LobbyWindow").GetComponent<LobbyWindow>())
						{
							LobbyWindow lw = GameObject.Find("LobbyWindow").GetComponent<LobbyWindow>();
							// The labels show the cached Gold plus the reward without changing
							// UserInfo itself. For example, Gold 1200 and a reward of 300 shows
							// "1,500", while "#,###" turns a sum of zero into an empty label.
							lw.shopWindow.labelGamePoint.text = string.Format("{0:#,###}", (UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Gold + couponCollection.CouponInfo[0].RewardGold));
							lw.invenWindow.labelGamePoint.text = string.Format("{0:#,###}", (UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Gold + couponCollection.CouponInfo[0].RewardGold));
						}
                    }
                    else if(couponCollection.CouponInfo[0].RewardType == 2)
                    {
                        rewardData.szRewardContent = couponCollection.CouponInfo[0].RewardRuby.ToString();
                        rewardData.szRewardThumb = "ui_ruby_img.png";
                        
                        if(GameObject.Find("LobbyWindow").GetComponent<LobbyWindow>())
						{
							LobbyWindow lw = GameObject.Find("LobbyWindow").GetComponent<LobbyWindow>();
							lw.shopWindow.labelCash.text = string.Format("{0:#,###}", (UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Ruby + couponCollection.CouponInfo[0].RewardRuby));
							lw.invenWindow.labelRuby.text = string.Format("{0:#,###}", (UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].Ruby + couponCollection.CouponInfo[0].RewardRuby));
						}
                    }
                    else if(couponCollection.CouponInfo[0].RewardType == 3)
                    {
                        // An item reward shows the store item's name and first texture, and the
                        // item is added to the lobby shop.
                        StoreItem si = UserInfoManager.GetInstance.GetStoreItem(PopStyle.GameItem, couponCollection.CouponInfo[0].ConsumeIndex);
                        rewardData.szRewardContent = si.ConsumeName;
                        rewardData.szRewardThumb = si.Texture1;
                        
                        if(GameObject.Find("LobbyWindow").GetComponent<LobbyWindow>())
						{
							LobbyWindow lw = GameObject.Find("LobbyWindow").GetComponent<LobbyWindow>();
							lw.shopWindow.AddItem(couponCollection.CouponInfo[0].ConsumeIndex);
						}
                    }
                }
                else
                {
                    MessageBoxManager.GetInstance.AddMessageBox(MBStyle.OK, string.Empty, couponCollection.ResultCode[0].msg);
                }
            }
        }
        
        // This point is reached after a success, an error code or a transport failure; the "9999"
        // path has already broken out.
        www.Dispose();
        www = null;
        
        MessageBoxManager.GetInstance.RemoveMessageBox(nMsg);
        
        // The reward box is queued after the wait box is removed, and then the window hides itself
        // through OnCancelCoupon.
        if(bComplete)
        {
	        MessageBoxManager.GetInstance.AddMessageBoxData(MBStyle.Reward, rewardData);
            OnCancelCoupon();
        }
        
        yield return true;
    }
}
