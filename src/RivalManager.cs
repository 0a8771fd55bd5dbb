/*
 * Tracks the other players' best distances during a run and shows the nearest one not yet passed
 * as a thumbnail plus a label of meters remaining. Reset builds a SortedList keyed by best
 * distance, so index 0 is the shortest, and creates one thumbnail object under this object for
 * each entry. UpdateRivalDistance compares the run's distance with the rival at m_nNextRivalIdx,
 * and ChangeNextRival moves that index forward. Reset must run before the show and update calls,
 * since they read m_rankInfos and m_thumbnails.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RivalManager : MonoBehaviour 
{	
	private static RivalManager sInstance = null;
	/// <summary>
	/// Returns the scene's RivalManager, and creates a new GameObject carrying one if none is
	/// found.
	/// </summary>
	public static RivalManager GetInstance
	{
		get
		{
			if (sInstance == null)
			{
				sInstance = FindObjectOfType(typeof(RivalManager)) as RivalManager;
			}
			
			if (sInstance == null)
			{
				GameObject NewObject = new GameObject("RivalManager");
				sInstance = NewObject.AddComponent<RivalManager>();
			}
			return sInstance;
		}
	}
	
	public GameObject originalFriendThumbnail;
	public UILabelCustom m_nextRivalDistance;
	public GameObject gameUIPanel;
	public UIattackFlashEffect attackFlashEffect;

	private SortedList m_rankInfos;
	private GameObject[] m_thumbnails;	
	
	// next rival thumbnail

	private int m_nNextRivalIdx;
	
	void OnApplicationQuit()
	{
		sInstance = null;
	}
	
	void Start () 
	{
		if (sInstance == null)
		{
			sInstance = this;
		}	
	
		if (!originalFriendThumbnail)
		{
			originalFriendThumbnail = GameObject.Find("FriendThumbnail");
		}
		if (!gameUIPanel)
		{
			gameUIPanel = GameObject.Find("PanelGameUI");	
		}
	}

	// Update is called once per frame
	void Update () 
	{			
	}
	
	public void UpdateRivalDistance ()
	{
		if (m_nextRivalDistance && m_nextRivalDistance.gameObject.activeSelf == true)
		{
			// Accumulated distance is divided by 50 to get meters, so 5000 gives 100; a rival at
			// 130 then shows "30 M".
			int distance = (int)(GlobalUtil.GetSecureFloat(GameManager.GetInstance.szAccumDistance) / 50f);
			RankInfo item = m_rankInfos.GetByIndex(m_nNextRivalIdx) as RankInfo;
			
			// Once the rival is reached, hiding the label keeps this branch from running again
			// until the label is shown.
			if (distance < item.BestDistance)
			{
				m_nextRivalDistance.text = (item.BestDistance - distance).ToString()  +" M";
			}
			else
			{
				HideNextRivalDistance();
				attackFlashEffect.Play();
				m_thumbnails[m_nNextRivalIdx].GetComponent<FriendThumbnail>().StartFlyAway();
			}
		}
	}
	
	public void ChangeNextRival ()
	{
		// Advances only while a later rival exists; at the last index nothing happens.
		if (m_nNextRivalIdx < m_thumbnails.Length - 1)
		{
			m_thumbnails[++m_nNextRivalIdx].GetComponent<FriendThumbnail>().Show(Vector3.zero);
			ShowNextRivalDistance();
			UpdateRivalDistance();
		}
	}
	
	public void ShowNextRivalDistance ()
	{
		if (m_nextRivalDistance)
		{
			m_nextRivalDistance.gameObject.SetActive(true);	
		}
	}
	
	public void HideNextRivalDistance ()
	{
		if (m_nextRivalDistance)
		{
			m_nextRivalDistance.gameObject.SetActive(false);	
		}
	}
	
	public void ShowRivalThumb ()
	{
		if (m_thumbnails == null)
		{
			return;
		}
		
		// Uses the current index, so the caller must have run Reset first and built the
		// thumbnails.
		m_thumbnails[m_nNextRivalIdx].GetComponent<FriendThumbnail>().Show(Vector3.zero);
		ShowNextRivalDistance();
		UpdateRivalDistance();
	}
	

	public void Reset ()
	{
		if (GameManager.GetInstance.bTutorial)
		{
			return;	
		}
		
		HideNextRivalDistance();	
		
		RankInfo[] rankInfos = UserInfoManager.GetInstance.rankinfoCollection.RankInfo;

		m_rankInfos = new SortedList();
		
		// A null rank array leaves the list empty, so the else branch sets m_thumbnails to null.
		for (int i=0; rankInfos != null && i < rankInfos.Length; i++)
		{
			// Skips entries with zero distance and the local user, and keeps only the first entry
			// for each distance, because SortedList keys must be unique.
			if (rankInfos[i].BestDistance !=0 && !rankInfos[i].Uid.Equals(UserInfoManager.GetInstance.szUid) && !m_rankInfos.ContainsKey(rankInfos[i].BestDistance))
			{
				m_rankInfos.Add(rankInfos[i].BestDistance, rankInfos[i]);
			}
		}
		
		if (m_thumbnails != null && m_thumbnails.Length > 0)
		{
			for (int i=0; i < m_thumbnails.Length; i++)
			{
				if (m_thumbnails[i])
				{
					GameObject.Destroy(m_thumbnails[i]);
				}
			}
		}
	
		
		if (m_rankInfos.Count > 0)
		{
			// When m_rankInfos is empty this block is skipped and m_thumbnails is cleared, since
			// its objects were just destroyed.
			m_thumbnails = new GameObject[m_rankInfos.Count];
			
			for (int i=0; i < m_thumbnails.Length; i++)
			{
				// Without a template, returns partway and leaves the remaining array slots null.
				if (!originalFriendThumbnail)
				{
					return;
				}
				m_thumbnails[i] = Instantiate(originalFriendThumbnail) as GameObject;
				m_thumbnails[i].GetComponent<FriendThumbnail>().gameUIPanel = gameUIPanel;
				m_thumbnails[i].GetComponent<FriendThumbnail>().Init();
				m_thumbnails[i].name = "FriendThumb_" + i;
				
				string szUserThumbnail;
		    	List<KakaoFreindInfo> kakaoFriendList = UserInfoManager.GetInstance.listAppKakaoFriend;
				if (GlobalValue.IsLog)
					Debug.Log ("kakaoFriendList.Count = " + kakaoFriendList.Count );
					
				// The first matching friend with a non-empty thumbnail URL gets a texture request,
				// which calls SetThumbTexture on the thumbnail object.
				for (int j=0; j < kakaoFriendList.Count; j++)
				{
					if (kakaoFriendList[j].szUserID.Equals((m_rankInfos.GetByIndex(i) as RankInfo).Uid))
					{
						szUserThumbnail = kakaoFriendList[j].szThumbnail;
						if (szUserThumbnail.Equals(string.Empty))
						{
							continue;
						}
						if (GlobalValue.IsLog)
							Debug.Log ("szUserThumbnail = " + szUserThumbnail);
							
						DownloadManager.GetInstance.ReqData(DownloadType.Texture, szUserThumbnail, -2, m_thumbnails[i], "SetThumbTexture");	
						break;
					}
				}
				
				m_thumbnails[i].transform.parent = transform;
				m_thumbnails[i].transform.localPosition = Vector3.zero;
				
				m_nNextRivalIdx = 0;
			}
		}
		else
		{
			// A null array makes ShowRivalThumb return at once.
			m_thumbnails = null;
		}
	}
}
