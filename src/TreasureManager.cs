/*
 * Places treasure chests along the run at the best distances of chosen ranked players and rewards
 * the player who touches one. Reset picks up to five rank entries, the smallest nonzero
 * BestDistance first and the rest at random, and creates one chest per entry parked under this
 * object. CreateTreasure runs for a block group and moves a chest onto the nearest block's
 * TreasurePos when its distance falls inside the group's span. RetakeTreasureOnBlock and Remove
 * park chests again. CheckTreasure does the hit test, and GetRandomReward picks a reward from the
 * table and applies it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 보물 체스트 관리 (Singleton)
/// </summary>
public class TreasureManager : MonoBehaviour 
{
	public GameObject originalTreasureObject;
	public GameObject originalFriendThumbnail;
	/// <summary>
	/// Reward table rows with this RewardIndex are the chest rewards.
	/// </summary>
	private readonly string szTreasureRewardIndex = "1000001";
	
	private int m_nCurTreasureIdx;
	
	private static TreasureManager sInstance = null;
	/// <summary>
	/// Lookup order is the cached instance, then any TreasureManager in the scene, then a new
	/// GameObject with one added.
	/// </summary>
	public static TreasureManager GetInstance
	{  
       get
       { 
           if(sInstance == null)
           {
               sInstance = FindObjectOfType(typeof(TreasureManager)) as TreasureManager;
           }

           // SharedInstance가 없는 경우 강제로 생성 합니다.(Editor 의 경우에는 강제 생성 합니다.)
           if (sInstance == null) 
           {
               GameObject go = new GameObject("TreasureManager");
               sInstance = go.AddComponent<TreasureManager>();
           }
           return sInstance;  
       }
	}
	
	void OnApplicationQuit()
	{
		sInstance = null;
	}
	
	private RankInfo[] m_rankInfos = null;
	private GameObject[] m_friendPortrait;
	private GameManager gameManager;
	private float[] m_fDummyDistances;
	private GameObject[] m_treasures = null;
	
	private RewardItemInfo[] m_aRewardItemInfos = null;
	
	private float m_fBlockPosInitDistance = 0.0f;
	/// <summary>
	/// Write-only; it shifts chest positions in CreateTreasure, and Reset sets it back to zero.
	/// </summary>
	public float blockPosInitDistance
	{
		set
		{
			m_fBlockPosInitDistance = value;
		}
	}
	
	// Use this for initialization
    void Start() 
    {
	    if (sInstance == null)
       	{
       		sInstance = this;		
       	}
       	gameManager = GameManager.GetInstance;
       	
       	// Cached once at Start; GetRandomReward reads this array.
       	m_aRewardItemInfos = UserInfoManager.GetInstance.rewarditemCollection.RewardItemInfo;
    }
    
    // Update is called once per frame
	void Update () 
	{
	}
	
	/// <summary>
	/// 데이터 리셋
	/// </summary>
	public void Reset()
	{
		// Tutorial runs keep the previous selection and chests.
		if(GameManager.GetInstance.bTutorial == true)
			return;
		
		RankInfo[] rankinfos = UserInfoManager.GetInstance.rankinfoCollection.RankInfo;

		m_fBlockPosInitDistance = 0.0f;
		
		// nEmpty counts other players with no record; the local player's zero entry is skipped
		// without being counted. nApex tracks the smallest nonzero BestDistance.
		int nEmpty = 0;
		int nApex = int.MaxValue;
		int nApexIdx = 0;
		for(int i=0; i<rankinfos.Length; i++)
		{
			if(rankinfos[i].BestDistance == 0)
			{
				if(!rankinfos[i].Uid.Equals(UserInfoManager.GetInstance.szUid))
				{
					nEmpty++;
				}
				continue;
			}
			
			if(rankinfos[i].BestDistance < nApex)
			{
				nApexIdx = i;
				nApex = rankinfos[i].BestDistance;
			}
		}
		
		// Example: 6 entries with 2 other players at zero give nEmpty 2, so the code continues,
		// and nLen = min(5, 6 - 3) = 3, where the extra 1 leaves out one entry.
		if((rankinfos.Length-1) <= nEmpty)
			return;

		int nLen = Mathf.Min(5, (rankinfos.Length-(nEmpty+1)));
		m_rankInfos = new RankInfo[nLen];
		m_friendPortrait = new GameObject[nLen];
		
		ArrayList uniqueList = new ArrayList(rankinfos.Length);
		// Slot 0 always holds the shortest recorded distance, and the apex loop does not exclude
		// the local player's entry.
		m_rankInfos[0] = rankinfos[nApexIdx];
		uniqueList.Add(nApexIdx);
	
		if(rankinfos == null)
			return;
			
		for(int i=1; i<m_rankInfos.Length; i++)
		{
			if(i>=rankinfos.Length)
			{
				break;
			}
		
			// The draw repeats until the index is unused, belongs to another player and has a
			// nonzero distance.
			int nRand = Random.Range(0, rankinfos.Length-1);
			while(uniqueList.Contains(nRand) || 
				  rankinfos[nRand].Uid.Equals(UserInfoManager.GetInstance.szUid) || 
				  rankinfos[nRand].BestDistance == 0)
			{
				nRand = Random.Range(0, rankinfos.Length);
			}
			
			uniqueList.Add(nRand);
			m_rankInfos[i] = rankinfos[nRand];
		}
		
		m_nCurTreasureIdx = 0;
		
		// Chests from an earlier Reset are destroyed, so the new array matches nLen.
		if(m_treasures != null)
		{
			foreach(GameObject go in m_treasures)
			{
				if(go != null)
				{
					Destroy(go);
				}
			}
		}
		
		m_treasures = new GameObject[nLen];
		for(int i=0; i<nLen; i++)
		{
			m_treasures[i] = Instantiate(originalTreasureObject) as GameObject;
			m_treasures[i].transform.parent = transform;
			m_treasures[i].transform.localPosition = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Chest 배치
	/// </summary>
	public void CreateTreasure(MoveBlockGroupLogic i_blockGroup)
	{
		if(m_rankInfos == null)
			return;

		float fStart = i_blockGroup.transform.position.x;
		float fEnd = fStart + i_blockGroup.groupLength;
		
		for(int i=0; i<Mathf.Min(5, m_rankInfos.Length); i++)
		{
			if(m_rankInfos[i] == null)
				continue;
			
			// BestDistance is scaled by 50 into world units and shifted by the init distance. For
			// example, 40 with an offset of 500 gives 1500, which is placed when the group spans
			// 1400 to 1600. The nearest-block lookup uses the unshifted value.
			float fDist = (m_rankInfos[i].BestDistance*50.0f)- m_fBlockPosInitDistance;
			if( fDist >= fStart && fDist < fEnd)
			{
				GameObject go = i_blockGroup.FindNearestBlock( m_rankInfos[i].BestDistance*50.0f);
				if(go != null && m_treasures[i] != null)
				{
					Vector3 vPos = go.transform.FindChild("TreasurePos").position;
					// Parenting the chest to TreasurePos makes it move with that block.
					m_treasures[i].transform.parent = go.transform.FindChild("TreasurePos");
					m_treasures[i].transform.position = vPos;
				}
			}
		}
	}
	
	/// <summary>
	/// 보물 Skill 발동 X 떄문에, MoveBlockGroupLogic에서 보물 배치를 참조할 수 없어서
	/// 보물을 다시 찾을 떄 사용한다.
	/// </summary>
	public void RetakeTreasureOnBlock(GameObject i_blockGroup)
	{
		if(m_treasures == null)
			return;
			
		// 참조할 수 없어서 찾아봄.
		foreach(GameObject go in m_treasures)
		{
			// Chests whose parent is the given object go back under this manager at local origin.
			if(go != null && go.transform.parent.gameObject == i_blockGroup)
			{
				go.transform.parent = transform;
				go.transform.localPosition = Vector3.zero;
			}
		}
	}
	
	/// <summary>
	/// 보물 체스트 체크
	/// </summary>
	public Treasure CheckTreasure(Vector3 vPos, float fLen)
	{
		if(m_treasures == null)
			return null;
		
		for(int i=0; i<m_treasures.GetLength(0); i++)
		{
			if(!m_treasures[i] || !m_treasures[i].activeSelf) 
				continue;

			if(m_treasures[i].gameObject.transform.position.y >= 2500.0f) 
				continue;
			
			// 지나간 블럭은 체크 X.
			if(vPos.x > m_treasures[i].transform.position.x) 
				continue;
			
			// 콜라이더 판정
			float fRadSum = fLen + m_treasures[i].GetComponent<Treasure>().HitRadius;
			// Circle test: a hit occurs when the centre distance is below fLen plus the chest's
			// HitRadius, and the first hit in array order is returned.
			float fDist = Vector3.Distance(m_treasures[i].transform.position, vPos);
			if(fDist < fRadSum)
			{
				return m_treasures[i].GetComponent<Treasure>();
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// 보물 제거기.
	/// </summary>
	public void Remove(Treasure i_treasure)
	{
		// Parks the chest under the manager at local origin, the same way RetakeTreasureOnBlock
		// does.
		i_treasure.transform.parent = transform;
		i_treasure.transform.localPosition = Vector3.zero;
	}
	
	/// <summary>
	/// 보물 체스트 보상
	/// </summary>
	public RewardItemInfo GetRandomReward()
	{
        // Integer Random.Range excludes its upper bound, so the draw is 1 to RandomMax - 1, with
        // RandomMax read from the first row only. The first chest row whose inclusive Min..Max
        // contains the draw wins. Example: RandomMax 100 with rows 1-60 gold and 61-99 ruby gives
        // ruby for a draw of 75.
        int nTotalRand = Random.Range(1, m_aRewardItemInfos[0].RandomMax);
        
        foreach(RewardItemInfo rewardinfo in m_aRewardItemInfos)
        {
            if(rewardinfo.RewardIndex.Equals(szTreasureRewardIndex))
            {
                // Treasure Chest
                if(nTotalRand >= rewardinfo.Min && nTotalRand <= rewardinfo.Max)
                {
                    // Type:
                    // 1 : 게임머니
                    // 2 : 루비
                    // 3 : 아이템
                    // 4 : 점수
                    switch(rewardinfo.RewardType)
                    {
                    case 4:	// Score
                    	gameManager.SetDeltaScore(rewardinfo.RewardScore);
                        break;

                    case 1: // Gold
                        // The gold and ruby bonuses are held through GlobalUtil's secure integer
                        // helpers, so each is read, added to and written back.
                        int nAccum = GlobalUtil.GetSecureInteger(gameManager.szGoldBonus);
                        nAccum += rewardinfo.RewardGold;
                        GlobalUtil.SetSecureInteger(out gameManager.szGoldBonus, nAccum);
                        break;
                        
                    case 2: // Ruby
                    	int nAccumRuby = GlobalUtil.GetSecureInteger(gameManager.szRubyBonus);
                        nAccumRuby += rewardinfo.RewardRuby;
                        GlobalUtil.SetSecureInteger(out gameManager.szRubyBonus, nAccumRuby);
                    	break;
                    
                    default:
                        break;
                    }
                    
                    // The row is returned for every type, including item rows, which change
                    // nothing here; null is returned when no row matches.
                    return rewardinfo;
                }
            }
        }
        
        return null;
	}
}
