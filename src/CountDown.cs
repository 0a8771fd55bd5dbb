/*
 * Drives a 3-2-1 countdown by showing at most one of three child objects named CountDown1 to
 * CountDown3. Start finds the children and hides them. SetCount shows the child for the given
 * number and hides the rest, and HideCountDown hides all of them. Start must run before either
 * method, since both index the array it fills.
 */
using UnityEngine;

public class CountDown : MonoBehaviour 
{
    private GameObject[] m_aCountDownSprites;
    
    // Use this for initialization
    void Start () 
    {
        m_aCountDownSprites = new GameObject[3];
        if (m_aCountDownSprites != null)
        {
            GameObject gameObj;
            Transform childTransform;
            
            for (int i = 0; i < 3; ++i)
            {
                // Names are 1-based, so slot i holds CountDown(i+1). A missing child leaves its
                // slot null, and later calls skip it.
                childTransform = transform.FindChild("CountDown" + (i + 1));
                if (childTransform != null)
                {
                    gameObj = childTransform.gameObject;
                    if (gameObj != null)
                    {
                        m_aCountDownSprites[i] = gameObj;
                        m_aCountDownSprites[i].SetActive(false);
                    }
                }
                else
                    Debug.LogError("[CountDown] Can't find GameObject CountDown" + (i + 1));
            }
        }
    }
    
    // Update is called once per frame
    void Update () 
    {
    
    }
    
    // Set Count 3,2,1
    public void SetCount(int i_nCount)
    {
        // SetCount(2) shows slot 1 and hides slots 0 and 2. A count outside 1 to 3 hides all
        // three.
        for (int i = 0; i < 3; ++i)
        {
            if (i_nCount - 1 == i)
            {
                // The activeSelf checks mean SetActive is called only when the state actually
                // changes.
                if (m_aCountDownSprites[i] != null && 
                    m_aCountDownSprites[i].activeSelf == false)
                {
                    m_aCountDownSprites[i].SetActive(true);
                }
            }
            else
            {
                if (m_aCountDownSprites[i] != null && 
                    m_aCountDownSprites[i].activeSelf == true)
                {
                    m_aCountDownSprites[i].SetActive(false);
                }
            }
        }
    }
    
    // 카운트 다운 스프라이트 보이지 않게...
    public void HideCountDown()
    {
        for (int i = 0; i < 3; ++i)
        {
            if (m_aCountDownSprites[i] != null && 
                m_aCountDownSprites[i].activeSelf == true)
            {
                m_aCountDownSprites[i].SetActive(false);
            }
        }
    }
}
