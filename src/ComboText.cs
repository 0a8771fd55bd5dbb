/*
 * Shows the combo count on a child label and, unless low quality is set, plays a short spring
 * scale pulse on it.
 */
using UnityEngine;

public class ComboText : MonoBehaviour 
{
    UILabelCustom m_comboValue;
    
    // Use this for initialization
    void Start () 
    {
        // Needs a child named ComboLabel, and text is ignored until it is found.
        m_comboValue = transform.FindChild("ComboLabel").gameObject.GetComponent<UILabelCustom>();
    }
    public string text
    {
        set {if (m_comboValue != null) m_comboValue.text = value;}
    }
    public void StartBeat()
    {
        if(true != UserInfoManager.GetInstance.settingInfo.bLowQuality)
        {
            // Starts at 0.15 per 800 pixels of width (0.3 on a 1600-wide screen), then springs to
            // 50 over 0.2 s.
            m_comboValue.transform.localScale = new Vector3(0.15f * Screen.width / 800.0f, 0.15f * Screen.width / 800.0f, 1);        
            iTween.ScaleTo(m_comboValue.gameObject, iTween.Hash("x", 50f, "y", 50f, "easeType", "spring", "loopType", "none", "delay", 0.0f, "Time", 0.2f));
        }
    }
}
