/*
 * Runs a two-step logo intro. A touch on this object's collider or a call to ShowNextLogo advances
 * one shared counter. The first touch hides the intro texture at once. The second touch hides the
 * second logo and starts the game through NetInfo.ReadyGame. After two steps, touches are ignored,
 * so touches and ShowNextLogo calls together advance the same sequence.
 */
using UnityEngine;

public class LogoSkip : MonoBehaviour 
{
    Camera      m_camera;
    BoxCollider m_skipArea;

    UITexture   m_texIntro;
    UITexture   m_texZENNEMEX;
    
    int         m_nSkipCnt;

    // Use this for initialization
	void Start () 
    {
        // Finds objects by fixed names, and all of them must exist when Start runs.
        m_camera       = GameObject.Find("UI").transform.FindChild("Camera").gameObject.GetComponent<Camera>();
        m_skipArea     = GetComponent<BoxCollider>();
        m_texIntro     = GameObject.Find("TextureIntro").GetComponent<UITexture>();
        m_texZENNEMEX       = GameObject.Find("TextureZENNEMEX").GetComponent<UITexture>();
        m_nSkipCnt     = 0;
	}
	
    // Update is called once per frame
    void Update () 
    {
        // The counter is 0 before any skip, 1 after the first, and 2 or more once the intro is
        // done.
        if (m_nSkipCnt < 2)
        {
            if (Input.touchCount != 0 && Input.GetTouch(0).phase == TouchPhase.Began)
            {
                // 터치된 부분 
                Ray ray = m_camera.ScreenPointToRay(Input.GetTouch(0).position);
                RaycastHit hitInfo;
				// The return value is ignored; on a miss hitInfo.collider is null, so the
				// comparison below fails.
				Physics.Raycast(ray, out hitInfo);
                
                if (hitInfo.collider == m_skipArea)
                {	
                    if (m_nSkipCnt == 0)
                    {
                        m_texIntro.alpha = 0;
                        
                        TweenAlpha CTweenAlpha = m_texIntro.gameObject.GetComponent<TweenAlpha>();
                        // Disabling the tween stops it from changing the alpha that was just set
                        // to 0.
                        CTweenAlpha.enabled = false;
                    }
                    else
                    {
                        m_texZENNEMEX.alpha = 0;
                        
                        TweenAlpha CTweenAlpha = m_texZENNEMEX.gameObject.GetComponent<TweenAlpha>();
                        CTweenAlpha.enabled = false;

                        GameObject.Find("NetInfo").GetComponent<NetInfo>().ReadyGame();
                    }

                    m_nSkipCnt ++;
                }
            }
        }	
	}

    public void ShowNextLogo()
    {
        // At 0 or 1 it fades out the second logo, and at 1 it also starts the game. The counter is
        // incremented on every call, even past 2.
        if (m_nSkipCnt == 0)
        {
            //실제 ZENNEMEX 로고일 경우
            m_texZENNEMEX.GetComponent<LogoImage>().StartHide();
        }
        
        else if (m_nSkipCnt == 1)
        {
            m_texZENNEMEX.GetComponent<LogoImage>().StartHide();
            GameObject.Find("NetInfo").GetComponent<NetInfo>().ReadyGame();
        }
        
        m_nSkipCnt ++;
    }
}
