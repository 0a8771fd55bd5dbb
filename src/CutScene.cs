/*
 * Shows a bonus cut-in panel that slides in from the right, displays either a score or an item
 * icon, then slides out and clears its contents. SetScore and SetItem switch between the
 * BonusScore and BonusItem child labels, finding them on first use. EndCutScene runs by name as
 * the completion callback of the second move and deactivates the score and every item icon.
 * SetPosition puts the panel back at its start before a move.
 */
using UnityEngine;

public class CutScene : MonoBehaviour 
{
    public exSpriteFont     scoreValue;                         // 점수(숫자만) 표시
    public exSprite[]         bonusItem;                          // 획득 아이템 표시

    exSpriteFont            m_exFontBonusScore;
    exSpriteFont            m_exFontBonusItem;
    
    /// <summary>
    /// This start position is not multiplied by screen width, unlike the move targets.
    /// </summary>
    Vector3       m_vPosition = new Vector3(750f, 125f, -1f);    // 초기 위치
    readonly Vector3      m_vScale    = new Vector3(1.0f, 1.0f, 1.0f);
        
    public void SetPosition()
    {
        transform.localPosition = m_vPosition;
        transform.localScale = m_vScale;
    }
    
    public void StartMove()
    {
        // Slides in to 270 per 800 pixels of width in 0.3 s. It holds until 1.3 s, then slides out
        // to 750 scaled.
        iTween.MoveTo(gameObject, iTween.Hash("x", 270f * Camera.main.GetScreenWidth()/800.0f, "delay", 0.0f, "time", 0.3f, "easeType", "easeInOutQuad", "islocal", true));
        iTween.MoveTo(gameObject, iTween.Hash("x", 750f * Camera.main.GetScreenWidth() / 800.0f, "delay", 1.3f, "time", 0.3f, "easeType", "easeInOutQuad", "islocal", true, "oncomplete", "EndCutScene"));
    }
    
    public void SetScore(int i_nScore)
    {
        // Both setters repeat these lookups, so either one may be called first.
        if (m_exFontBonusItem == null)
            m_exFontBonusItem = transform.FindChild("BonusItem").gameObject.GetComponent<exSpriteFont>();
        if (m_exFontBonusScore == null)
            m_exFontBonusScore = transform.FindChild("BonusScore").gameObject.GetComponent<exSpriteFont>();
        
        if (m_exFontBonusItem != null)
            m_exFontBonusItem.gameObject.SetActive(false);
        
        if (m_exFontBonusScore != null)
            m_exFontBonusScore.gameObject.SetActive(true);
        
        // scoreValue is a public field and must be assigned in the scene.
        scoreValue.text = i_nScore.ToString();
        scoreValue.gameObject.SetActive(true);
    }
    
    public void SetItem(CutSceneIcon i_eItemType)
    {
        if (m_exFontBonusItem == null)
            m_exFontBonusItem = transform.FindChild("BonusItem").gameObject.GetComponent<exSpriteFont>();
        if (m_exFontBonusScore == null)
            m_exFontBonusScore = transform.FindChild("BonusScore").gameObject.GetComponent<exSpriteFont>();
        
        if (m_exFontBonusItem != null)
            m_exFontBonusItem.gameObject.SetActive(true);
        
        if (m_exFontBonusScore != null)
            m_exFontBonusScore.gameObject.SetActive(false);
        
        // The enum value indexes bonusItem directly, so the array order must match CutSceneIcon.
        // Icons shown earlier stay visible until EndCutScene.
        bonusItem[(int)i_eItemType].gameObject.SetActive(true);
    }
    
    public void EndCutScene()
    {
        if (scoreValue.gameObject.activeSelf)
            scoreValue.gameObject.SetActive(false);
        
        for (int i = 0; i < bonusItem.Length; ++i)
        {
            if (bonusItem[i].gameObject.activeSelf)
                bonusItem[i].gameObject.SetActive(false);
        }
    }
}
