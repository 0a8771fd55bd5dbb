/*
 * Fades the attached exSprite in by raising its alpha in a coroutine. The coroutines are started
 * by string name so that Reset can stop them by the same names. Start must have run first so that
 * m_sprite is set.
 */
using UnityEngine;
using System.Collections;

public class BuffIcon : MonoBehaviour 
{
    exSprite            m_sprite;

    // Use this for initialization
    void Start()
    {
        m_sprite = GetComponent<exSprite>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Reset()
    {
        StopCoroutine("StartFadeIn");
        StopCoroutine("StartFadeOut");
    }

    public void FadeIn()
    {
        StartCoroutine("StartFadeIn", 0.3f);
    }

    public IEnumerator StartFadeIn(float i_fDuration)
    {
        while(m_sprite.color.a < 1)
        {
            Color curColor = m_sprite.color;
            // At 0.3 s and a 1/60 s frame, alpha rises about 0.056 per frame and reaches 1 from 0
            // in about 18 frames, never overshooting.
            curColor.a = Mathf.MoveTowards(curColor.a, 1, Time.deltaTime / i_fDuration);
            m_sprite.color = curColor;
            yield return null;
        }

        yield return true;
    }

    public void FadeOut()
    {
        StartCoroutine("StartFadeOut", 0.3f);
    }

    public IEnumerator StartFadeOut(float i_fDuration)
    {
        yield return true;
    }

}
