/*
 * Animates a rank-change popup. On enable it tweens from half size to full size with a spring ease
 * and clears both rank items. PlayEvent fills the two items, plays a sound and starts a timer that
 * Update advances with real time, so the timer also runs while timeScale is zero. Once more than
 * 0.5 seconds have passed, ChangeRankTime moves both items to their stored ranks and shows the
 * buttons. PlayEvent must run before the timer fires, because ChangeRankTime reads upRankInfo and
 * downRankInfo.
 */
using UnityEngine;
using System.Collections;

public class ChangeRankWindow : MonoBehaviour
{
	public GameObject goButtons;
    public RankItem upRankItem;
    public RankItem downRankItem;
    
    RankInfo upRankInfo;
    RankInfo downRankInfo;
    
    /// <summary>
    /// A negative fAccumTime means no timer is pending, and Update returns at once in that state.
    /// </summary>
    private float fTickTime = -1.0f;
    private float fAccumTime = -1.0f;
    
    // Use this for initialization
    void Start()
    {
        transform.localScale = new Vector3(0.5f,0.5f, 1);
    }
    
    void OnEnable()
    {
    	iTween.ScaleFrom(gameObject, iTween.Hash("x", 0.5, "y", 0.5,"ignoretimescale", true));
    	iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "easeType", "spring", "time", .3f, "ignoretimescale", true));
    
        if(upRankItem)
        {
            upRankItem.ReadyInfo(-1);
        }
        if(downRankItem)
        {
            downRankItem.ReadyInfo(-1);
        }
    }
    void OnDisable()
    {
        // Puts the scale back to half so the next OnEnable tween starts from the same size.
        transform.localScale = new Vector3(0.5f,0.5f, 1);
    }
    
    // Update is called once per frame
    void Update()
    {
    	if( fAccumTime < 0.0f )
    		return;
    	
		// Example: PlayEvent at real time 10.0 followed by frames at 10.2, 10.4 and 10.6
		// accumulates 0.2, 0.4 and 0.6, so the change fires on the third frame.
		fAccumTime += Time.realtimeSinceStartup - fTickTime;
		
		// 0.5초 대기후 실행함.
		if(fAccumTime > 0.5f)
		{
			ChangeRankTime();
			
			// Setting the timer back to -1 makes the rank change fire once per PlayEvent.
			fAccumTime = -1.0f;
		}
		else
		{
			fTickTime = Time.realtimeSinceStartup;
		}
    }

    public void PlayEvent(RankInfo downInfo, RankInfo upInfo)
    {
        if(upRankItem)
        {
            upRankItem.ReadyInfo(upInfo.Rank);
        }
        if(downRankItem)
        {
            downRankItem.ReadyInfo(downInfo.Rank);
        }
    	fTickTime = Time.realtimeSinceStartup;
    	fAccumTime = 0.0f;  
    	
    	SoundManager.GetInstance.PlaySound(SoundType.Congratulation);
    	
        if(upRankItem)
        {
            upRankInfo = upInfo;
            upRankItem.SetInfo(upInfo, GridListStyle.Last);
        }
        if(downRankItem)
        {
            downRankInfo = downInfo;
            downRankItem.SetInfo(downInfo, GridListStyle.Last);
        }
    }
    
    public void Reset()
    {
    	// Places the items at fixed local heights, -30 for the upper one and 50 for the lower one,
    	// and keeps their x and z.
    	if(upRankItem)  upRankItem.transform.localPosition = new Vector3(upRankItem.transform.localPosition.x, -30.0f, upRankItem.transform.localPosition.z);
    	if(downRankItem) downRankItem.transform.localPosition = new Vector3(downRankItem.transform.localPosition.x, 50.0f, downRankItem.transform.localPosition.z);
    }
    
    void ChangeRankTime()
    {
        if(upRankItem)
        {
            upRankItem.MoveRank(true, upRankInfo.Rank);
        }
        if(downRankItem)
        {
            downRankItem.MoveRank(false, downRankInfo.Rank);
        }
        
        if(goButtons)
        {
        	goButtons.gameObject.SetActive(true);
        }
    }
    
    /// <summary>
    /// Runs the same sequence as the timer path in coroutine form, with a further 0.5 second wait
    /// before the buttons appear.
    /// </summary>
    IEnumerator ChangeRank()
    {
        yield return new WaitForSeconds(0.5f);
        
        if(upRankItem)
        {
            upRankItem.MoveRank(true, upRankInfo.Rank);
        }
        if(downRankItem)
        {
            downRankItem.MoveRank(false, downRankInfo.Rank);
        }
        
        yield return new WaitForSeconds(0.5f);
        
        if(goButtons)
        {
        	goButtons.gameObject.SetActive(true);
        }
        
        yield return true;
    }
}
