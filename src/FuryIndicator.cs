/*
 * Moves a marker along a fury slider and hides it when the slider is empty. OnSliderChange reads
 * the slider value. At or below zero it sets the sprite alpha to 0. Otherwise it shows the sprite
 * and places it right of its start position by the value times 130.
 */
using UnityEngine;

public class FuryIndicator : MonoBehaviour 
{
    public UISlider             uiSlider;
    UISprite                uiSprite;
    
    Vector3                 m_vStartPos;
    
    // Use this for initialization
    void Start () 
    {
        // The start position is captured once and used as the base for every offset.
        m_vStartPos = transform.localPosition;        
        uiSprite = GetComponent<UISprite>();
    }
    
    public void OnSliderChange()
    {
        if (uiSlider != null)
        {
            if (uiSlider.sliderValue <= 0)
            {
                if (!uiSprite)
                    return;
                
                Color newColor = uiSprite.color;
                newColor.a = 0f;
                uiSprite.color = newColor;
            }
            else
            {
                if (!uiSprite)
                    return;
                
                Color newColor = uiSprite.color;
                
                newColor.a = 1f;
                uiSprite.color = newColor;       
                
                if (!gameObject.activeSelf)
                    gameObject.SetActive(true);
                
                // A value of 0.5 puts the marker 65 units right of its start, and 1 puts it 130
                // units right.
                transform.localPosition = new Vector3(m_vStartPos.x + (uiSlider.sliderValue * 130), m_vStartPos.y, m_vStartPos.z);
            }
        }
    }
}
