/*
 * Animates a cut-in text sprite: it springs up from near-zero scale, trembles sideways briefly,
 * then grows while fading out and deactivates itself. Start scales position and scale to screen
 * width and hides the object, so it must be activated before StartMove. The steps chain through
 * iTween completion callbacks and coroutines, from ScaleTo to TrembleSprite to FinishTrembling,
 * then PopSprite and Fade. With low quality set, StartMove only resets the position.
 */
using UnityEngine;
using System.Collections;

public class CutSceneText : MonoBehaviour 
{
    Vector3       m_vPosition = new Vector3(330.0f, 80.0f, -2.0f);                                  // 초기 위치
    Vector3       m_vScale    = new Vector3(1.0f, 1.0f, 1.0f);

	// Use this for initialization
	void Start () 
    {
        // The width factor is applied once at Start; on a 1200-wide screen it is 1.5, giving a
        // position of 495, 120.
        m_vPosition.x *= Camera.main.GetScreenWidth() / 800.0f;
        m_vPosition.y *= Camera.main.GetScreenWidth() / 800.0f;
        m_vScale.x *= Camera.main.GetScreenWidth() / 800.0f;
        m_vScale.y *= Camera.main.GetScreenWidth() / 800.0f;
        
        transform.localPosition = m_vPosition;
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
    }

    public void StartMove()
    {
        transform.localPosition = m_vPosition;
        
        if (true != UserInfoManager.GetInstance.settingInfo.bLowQuality)
        {  
            // Starts at 1% of the target size, using the x scale for both axes.
            transform.localScale = new Vector3(m_vScale.x * 0.01f, m_vScale.x * 0.01f, 1f);

            // The oncompleteparams value 0.1 becomes TrembleSprite's tremble duration.
            iTween.ScaleTo(gameObject, iTween.Hash("x", m_vScale.x, "y", m_vScale.y, "easeType", iTween.EaseType.spring, 
                                                "delay", 0.3f, "time", 0.2f, "oncomplete", "TrembleSprite", "oncompleteparams", 0.1f));
        }
    }
    
    private void TrembleSprite(float i_fTrembleTime)
    {        
        // Moves 2 units right and back every 0.02 s until iTween.Stop ends it.
        iTween.MoveTo(gameObject, iTween.Hash("x", transform.localPosition.x + 2f, "easeType", "linear", "loopType", "pingpong", "time", 0.02f , "islocal", true));
        StartCoroutine(FinishTrembling(i_fTrembleTime));
    }

    private IEnumerator FinishTrembling(float i_fTrembleTime)
    {
        // Elapsed time uses unscaled real time, checked after each 0.1 s wait. The loop ends at
        // the first check that finds more than i_fTrembleTime has passed.
        float fStartTick = Time.realtimeSinceStartup;
        float fEndTick = fStartTick;
        
        while ((fEndTick - fStartTick) <= i_fTrembleTime)
        {
            fEndTick = Time.realtimeSinceStartup;
            yield return new WaitForSeconds(0.1f);
        }
        
        // Stopping first ends the ping-pong move before the pop and fade begin.
        iTween.Stop(gameObject);
        PopSprite(0.1f);
        StartFade(0.1f);
        yield return true;
    }
    
    private void PopSprite(float i_fPopTime)
    {
        iTween.ScaleBy(gameObject, iTween.Hash("x", 2f, "y", 2f, "easeType", iTween.EaseType.linear, "time", i_fPopTime));
    }

    private void StartFade(System.Object i_param)
    {
        // The cast needs a boxed float.
        float i_fFadeTime = (float)i_param;

        StartCoroutine("Fade", i_fFadeTime);
    }

    private IEnumerator Fade(float i_fFadeTime)
    {
        exSprite sprite = GetComponent<exSprite>();

        if (sprite)
        {
            Color curColor = sprite.color;
            curColor.a = 1;

            // Alpha drops by 0.1 every i_fFadeTime/10 seconds, so a 0.1 s fade takes about ten
            // steps of 0.01 s.
            while (sprite.color.a > 0)
            {
                curColor.a -= 0.1f;
                sprite.color = curColor;
                yield return new WaitForSeconds(i_fFadeTime / 10f);
            }

            // Alpha is put back to 1 before deactivating, so the next activation starts fully
            // visible.
            curColor.a = 1;
            sprite.color = curColor;
            gameObject.SetActive(false);

            yield return true;
        }

        yield return true;
    }
}
