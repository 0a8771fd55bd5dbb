/*
 * Shows one selectable item with a downloaded thumbnail. A click flips the selection only while
 * the amount label is present and not "0", and two specific item names are refused depending on
 * the user's state. SetStatus stores the flag and grays out the item when it is unselected.
 */
using UnityEngine;

public class SelectItem : MonoBehaviour
{
    public UITexture thumb;
    public GameObject selectSprite;
    public UISprite spriteBackground;
    public UILabel amount;

    public bool isSelect = true;

    /// <summary>
    /// 썸네일 다운로드 콜백
    /// </summary>
    /// <param name="tex"></param>
    public void CompleteThumbnail(Texture tex)
    {
        thumb.material = new Material(Shader.Find("Unlit/Transparent Colored"));
        thumb.mainTexture = tex;
    }
    

    /// <summary>
    /// Click시에 가변적인 특수능력을 가진 아이템의 처리
    /// </summary>
    private void OnClick()
    {
        if ( amount && !amount.text.Equals("0") )
        {
            // Item 40142004 is blocked while IsRelayClass is 0. Item 40142006 is blocked when
            // PetIndex is "0" or PetLevel is 3 or more.
            if (( gameObject.name.Equals("40142004") == true && UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].IsRelayClass == 0 ) ||
                ( gameObject.name.Equals("40142006") == true && (UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PetIndex == "0" ||
                UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].PetLevel >= 3)))
                return;
            
            this.SetStatus(!this.isSelect);
        }
    }


    private void Gray(bool bGray)
    {
        Color clrGray = new Color(.4f, .4f, .4f);
        Color clrNormal = new Color(1f, 1f, 1f);

        if (spriteBackground)
        {
            spriteBackground.color = (bGray) ? clrGray : clrNormal;
        }

        if (thumb)
        {
            thumb.color = (bGray) ? clrGray : clrNormal;
        }
    }

    public void SetStatus(bool bSelect)
    {
        isSelect = bSelect;
        // Inverted: a selected item shows at full white, and an unselected one is dimmed to 0.4.
        Gray(!bSelect);
    }
}
