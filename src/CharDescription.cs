/*
 * Shows the selected character's special ability text and icon on a panel that slides in from the
 * left and back out. Reset and SetRelayCharDescription look up a class index of the first user in
 * the store character list, set the label text and request the icon from DownloadManager.
 * DownloadManager hands the texture back by calling CompleteTextureInfo on this object by name.
 * StartMove slides the panel only outside the tutorial and only when the label has text. Positions
 * are given for an 800-pixel-wide screen and scaled by the camera's screen width.
 */
using UnityEngine;

public class CharDescription : MonoBehaviour 
{
    /// <summary>
    /// Off-screen start in 800-wide units. Both x and y are scaled by width, not height.
    /// </summary>
    readonly Vector3 c_vStartPos = new Vector3(-750, 125f, -1f);
    UILabel          m_descLabel;
    UITexture        m_textureInfo;

	// Use this for initialization
	void Start () 
    {   
        // On a 1600-wide screen the factor is 2, so x = -1500 and y = 250, while z stays at -1.
        transform.localPosition = new Vector3(c_vStartPos.x * Camera.main.GetScreenWidth() / 800.0f, c_vStartPos.y * Camera.main.GetScreenWidth() / 800.0f, -1.0f);
        m_descLabel = transform.FindChild("DescriptionLabel").GetComponent<UILabel>();
        m_textureInfo = transform.FindChild("DescriptionTexture").GetComponent<UITexture>();
	}

    public string descLabel
    {
        // Setter only, and it does nothing until Start has found the label.
        set { if (m_descLabel) m_descLabel.text = value; }
    }

    public void StartMove()
    {
        if (!GameManager.GetInstance.bTutorial)
        {
            if (!m_descLabel.text.Equals(string.Empty))
            {
                // The first tween slides in over 0.75 s, ignoring time scale. The second starts at
                // 2 s, so the panel rests in view for about 1.25 s before sliding back out.
                iTween.MoveTo(gameObject, iTween.Hash("x", -270f * Camera.main.GetScreenWidth() / 800.0f, "delay", 0.0f, "time", 0.75f, "easeType", "easeInOutQuad", "islocal", true, "ignoreTimeScale", true));
                iTween.MoveTo(gameObject, iTween.Hash("x", -750f * Camera.main.GetScreenWidth() / 800.0f, "delay", 2.0f, "time", 0.75f, "easeType", "easeInOutQuad", "islocal", true));
            }
        }
    }

    public void Reset()
    {
        transform.localPosition = new Vector3(c_vStartPos.x * Camera.main.GetScreenWidth() / 800.0f, c_vStartPos.y * Camera.main.GetScreenWidth() / 800.0f, -1.0f);
        SetCharDescription(UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].ClassIndex);
    }

    public void SetRelayCharDescription()
    {
        SetCharDescription(UserInfoManager.GetInstance.userinfoCollection.UserInfo[0].RelayClassIndex);
    }

    /// <summary>
    /// Uses the first non-null store item whose ClassIndex matches. If none matches, the label and
    /// texture keep their previous state.
    /// </summary>
    private void SetCharDescription(string i_szClassIndex)
    {
        StoreItem[] charColl = UserInfoManager.GetInstance.storeCharCollection.StoreItem;

        foreach (StoreItem charInfo in charColl)
        {
            if (charInfo != null)
            {
                if (charInfo.ClassIndex.Equals(i_szClassIndex))
                {
                    // Special 1 shows an extra gold text, 2 the jump count and 3 the glide time.
                    // Any other value clears the label. The "#.#" format turns 1.5 into "1.5" and
                    // 2.0 into "2".
                    if (charInfo.Special == 1)      // 캐릭터 설명 부분
                        m_descLabel.text = "추가 골드";
                    else if (charInfo.Special == 2)
                        m_descLabel.text = charInfo.Jump + "단 점프";
                    else if (charInfo.Special == 3)
                        m_descLabel.text = charInfo.Glide.ToString("#.#") + "초 활강";
                    else
                        m_descLabel.text = string.Empty;

                    // Get Icon Texture
                    if (charInfo.IconTexture != null)
                    {
                        // A null IconTexture leaves the current texture in place, while an empty
                        // string clears it.
                        if (!charInfo.IconTexture.Equals(string.Empty))
                        {
                            // The texture arrives later; the last argument names the method to
                            // call with it.
                            DownloadManager.GetInstance.ReqData(DownloadType.Texture, charInfo.IconTexture, ChecksumType.NoCheck, gameObject, "CompleteTextureInfo");
                        }
                        else
                        {
                            if (m_textureInfo)
                                m_textureInfo.material = null;
                        }
                    }
                    
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The cast assumes data is a Texture2D. Each call creates a new Material.
    /// </summary>
    private void CompleteTextureInfo(System.Object data)
    {
        Texture2D textureData = (Texture2D)data;

        if (m_textureInfo)
        {
            m_textureInfo.material = new Material(Shader.Find("Unlit/Transparent Colored"));
            m_textureInfo.material.mainTexture = textureData;
        }
    }
}
