/*
 * Plays the attached TweenAlpha forward to hide a logo, finding the tween on the first call.
 */
using UnityEngine;

public class LogoImage : MonoBehaviour 
{
    TweenAlpha    m_tweenAlpha;
    
    public void StartHide()
    {
        if (m_tweenAlpha == null)
            m_tweenAlpha = GetComponent<TweenAlpha>();
        
        if (m_tweenAlpha)
        {
            m_tweenAlpha.Play(true);
        }
    }

}
