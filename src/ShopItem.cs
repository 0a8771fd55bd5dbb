using System;
using UnityEngine;

/// <summary>
/// 모-바일 아이템 클래스
/// </summary>
public class ShopItem : MonoBehaviour
{
    /// <summary> 모-바일 아이템의 종류 </summary>
    public enum ConsumableItem
    {
        STARTDASH,
        LASTDASH,
        SHIELD,
        CHANGECHAR,
        WING,
        DOUBLEPETEXP,

        /// <summary>
        /// Last marks the count of item kinds, not an item.
        /// </summary>
        Last
    }

    /// <summary> 상점Window UI instance </summary>
    private ShopWindow shopWindow;

    /// <summary> 선택된 item의 표시 SpriteObject </summary>
    public UISprite spriteSelect;

    /// <summary> 배경 SpriteObject </summary>
    public UISprite spriteBackground;

    /// <summary> 가격을 담고있는 Label </summary>
    public UILabel labelPrice;

    /// <summary> item의 Thumbnail </summary>
    public UITexture textureThumb;

    /// <summary> 소지 수량을 담고 있는 Label </summary>
    public UILabel labelCount;

    /// <summary> Check Mark </summary>
    public UITexture textureCheck;

    [NonSerialized] public string szName;
    [NonSerialized] public string szComment;
    [NonSerialized] public int nID;
    [NonSerialized] public float fPrice;

    /// <summary> Price값 정보 SCHEMA형 데이터 </summary>
    [NonSerialized] public StoreItem storeItem;

    /// <summary> 광고 등에서 구매과정을 생략하고자할 경우, 이 값을 false로함 </summary>
    public bool bLobby = true;

    /// <summary>
    /// Initializes the component.
    /// </summary>
    private void Awake()
    {
        GameObject gobjShopWindow = GameObject.Find("ShopWindow");

        if(gobjShopWindow)
        {
            this.shopWindow = gobjShopWindow.GetComponent<ShopWindow>();
        }

        // Start with no selection outline, not greyed.
        Select(false);
        Check(false);
        Gray(false);
    }

    //------------------------
    // 버튼 이벤트
    private void OnClick()
    {
        if (!bLobby) return;

        if (shopWindow)
        {
            // An item whose ConsumeIndex is "0" cannot be selected.
            if (storeItem != null && storeItem.ConsumeIndex.Equals("0"))
            {
                return;
            }

            //클릭해도 선택 스프라이트 숨김
            shopWindow.SelectShopItem(this, false);
            Select(true);
        }
    }

    /// <summary>
    /// UserInfoManager의 instance에 담긴 정보 초기화
    /// </summary>
    /// <param name="data">a data.</param>
    public void SetInfo(StoreItem data, bool isLobby = true)
    {
        bLobby = isLobby;

        storeItem = data;

        if(labelPrice)
        {
            // A price of zero formats as an empty string with "#,###".
            labelPrice.text = string.Format("{0:#,###}", data.Price);
        }

        // Outside the network build only the price is set; count, grey state and thumbnail stay as
        // they were.
        if (!GlobalValue.IsGameNet) return;

        if (textureThumb)
        {
            // Thumbnail stays hidden until CompleteThumbnail sets alpha back to 1, and the count
            // stays hidden unless a matching owned item has Amount above 0.
            textureThumb.alpha = 0.0f;
        }

        if (labelCount)
        {
            labelCount.alpha = 0.0f;
        }
        
        if(UserInfoManager.GetInstance.userinfoCollection.ItemInfo != null)
        {
            foreach (MyConsumeInfo item in UserInfoManager.GetInstance.userinfoCollection.ItemInfo)
            {
                if (item.ConsumeIndex.Equals(data.ConsumeIndex))
                {
                    if(isLobby)
                    {
                        if (labelCount && item.Amount > 0)
                        {
                            labelCount.text = item.Amount.ToString();
                            labelCount.alpha = 1.0f;
                        }
                    }
                    else
                    {
                        // As in the lobby branch, labelCount is checked for null.
                        if (labelCount) labelCount.alpha = 0.0f;
                    }

                    // bLobby was set from isLobby above, so this is the non-lobby case: items the
                    // player owns show normally, the rest greyed, and the object moves to the "2D"
                    // layer.
                    if (!bLobby)
                    {
                        if (item.Amount > 0)
                        {
                            Gray(false);
                        }
                        else
                        {
                            Gray(true);
                        }
                        
                        gameObject.layer = LayerMask.NameToLayer("2D");
                    }
                }
            }
        }


        // Check(false) un-greys the item, overriding the grey applied above for unowned items
        // outside the lobby.
        Check(false);

        szName = data.ConsumeName;
        szComment = data.ConsumeComment;
        
        //썸네일 처리
        if (!string.IsNullOrEmpty(data.Texture1) )
        {
            // Answered through the "CompleteThumbnail" method name on this GameObject.
            DownloadManager.GetInstance.ReqData(DownloadType.Texture, data.Texture1, 1, gameObject, "CompleteThumbnail");
        }
    }
    
    /// <summary>
    /// 썸네일 표시
    /// </summary>
    /// <param name="data">thumbnail image</param>
    private void CompleteThumbnail(object data)
    {
        // The cast throws if the download delivers anything but a Texture2D.
        Texture2D tmpTex = (Texture2D)data;

        if (textureThumb)
        {
            textureThumb.alpha = 1.0f;
            textureThumb.material = new Material(Shader.Find("Unlit/Transparent Colored"));
            textureThumb.material.mainTexture = tmpTex;
        }
    }

    /// <summary>
    /// 선택된 아이템의 외곽라인 표시
    /// </summary>
    /// <param name="bSelect">true:표시 false:숨김</param>
    public void Select(bool bSelect)
    {
        if (spriteSelect)
        {
            spriteSelect.gameObject.SetActive(bSelect);
            // Depth is reset on every call, including when hiding.
            spriteSelect.depth = 3;
        }
    }

    /// <summary>
    /// 구입불가 아이템 Gray화
    /// </summary>
    /// <param name="bGray"></param>
    public void Gray(bool bGray)
    {
        Color clrGray = new Color(.4f, .4f, .4f);
        Color clrNormal = new Color(1f, 1f, 1f);
        
        if(spriteBackground)
        {
            spriteBackground.color = (bGray) ? clrGray : clrNormal;
        }
        
        if(textureThumb)
        {
            textureThumb.color = (bGray) ? clrGray : clrNormal;
        }
    }
    
    /// <summary>
    /// Gray화
    /// </summary>
    /// <param name="bCheck"></param>
    public void Check(bool bCheck)
    {
        // Checking only greys the item; there is no separate check mark drawn here.
        Gray(bCheck);
    }
    
    /// <summary>
    /// 남은 아이템 갯수
    /// </summary>
    /// <param name="nEA"></param>
    public void RemainItemEA(int nEA)
    {
        if (labelCount)
        {
            labelCount.text = nEA.ToString();
        }
    }
}
