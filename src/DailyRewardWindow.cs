/*
 * On each enable, pairs the n-th DailyAttReward entry with the n-th slot item to refresh it, and
 * closes on OK.
 */
using UnityEngine;

public class DailyRewardWindow : MonoBehaviour
{
	public DailyRewardItem[] aDailyRewardItem;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	void OnEnable()
	{
		SetInfo();
	}
	
	public void SetInfo()
	{
		int			nIndex = 0;
		
        foreach(DailyAttReward _daytexinfo in UserInfoManager.GetInstance.dailyAttRewardCollection.DailyAttReward)
        {
        	// nIndex advances only when a call is made, so a null slot is tested again for the
        	// following entry.
        	if(aDailyRewardItem[nIndex])
            	aDailyRewardItem[nIndex++].SetInfo(_daytexinfo);
        }
	}
	
	void OnOKDailyReward()
	{
		gameObject.SetActive(false);	
	}
}
