/*
 * Builds, pools and hands out the block groups that make up a map, plus the fury groups and one
 * safe group, all instantiated once as children of this object and later lent out by detaching
 * them. CreateBlockGroups picks a source: prefabs from Resources, or asset bundles fetched through
 * DownloadManager, whose completion callbacks are named as strings and continue the load.
 * m_bLoading gates Update, which switches off any pooled group still parented here once its
 * MoveBlockGroupLogic reports initialized. GetNextBlockGroup walks the map table in order, jumping
 * to a random loop start at the end or at a loop-start entry. GetNextFuryBlockGroup and
 * GetNextSafeBlockGroup lend the other groups, and stage numbering is counted four blocks per
 * stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BlockGroupManager : MonoBehaviour 
{
	/// <summary>
	/// Table name for the block sequence; the tutorial map reuses the tutorial table but the
	/// MapData01 background bundle.
	/// </summary>
	private string m_szMapDataName = string.Empty;
	private string m_szMapAssetBundleName = string.Empty;
	
	private AssetBundle m_mapDataBundle = null;

	private AssetBundle m_furyDataBundle = null;
	
	private AssetBundle m_mapBGBundle = null;
	
	private AssetBundle m_safeDataBundle = null;
	
	/// <summary>
	/// Pool of map block groups, indexed in the same order as m_aKeyArray so an index here also
	/// selects its table row.
	/// </summary>
	private GameObject[] m_aBlockGroups = null;
	/// <summary>
	/// Fury groups in table order, with one extra last slot that always holds the tutorial fury
	/// prefab.
	/// </summary>
	private GameObject[] m_aFuryBlockGroups = null;
	/// <summary>
	/// Two-element array reused by every GetNextFuryBlockGroup call, so callers receive the same
	/// instance each time.
	/// </summary>
	private GameObject[] m_aActiveFuryBlockGroups = null;
	
	private GameObject m_safeBlockGroup = null;
	
	/// <summary>
	/// Index of the block group the next GetNextBlockGroup call will hand out.
	/// </summary>
	private int m_nCurBlockGroupIdx = 0;
	/// <summary>
	/// Index handed out last; GetNextSafeBlockGroup rewinds to it so that block is played again.
	/// </summary>
	private int m_nPrevBlockGroupIdx = 0;
	private int m_nCurFuryGroupIdx = 0;
	private int m_nLoopBlockGroupIdx = 0;
	
	/// <summary>
	/// Boxed int indices of table rows flagged bLoopStart; SelectRandomLoopStart casts them back.
	/// </summary>
	private ArrayList m_aLoopStartIdx = null;

	private object[] m_aKeyArray = null;
	
	private bool m_bNextFrameDeactivate = false;

	/// <summary>
	/// Instantiated background prefab whose children supply the background object and the music
	/// sources.
	/// </summary>
	private GameObject m_mapAssetBundle = null;
	
	private string m_szMapName;
	private string m_szSafeBlockName;
	
	/// <summary>
	/// While true, Update returns at once, so groups are not switched off while the pool is still
	/// being filled.
	/// </summary>
	private bool m_bLoading = false;
	
	private bool m_bShowSafeArea = false;
	
	/// <summary>
	/// Write position into m_aBlockGroups shared by WaitForInstantiateWeb and
	/// LoadMapBlockCoroutine; completion is reached when it equals the pool length.
	/// </summary>
	private int m_nWebBlockGroupIdx;
	/// <summary>
	/// Index of the first fury slot not filled from Resources; the bundle load resumes from here.
	/// </summary>
	private int m_nWebFuryBlockGroupIdx;
	
	private bool m_bMapDownloadComplete = false;
	private bool m_bFuryDownloadComplete = false;
	
	private float m_fSafeAreaElapsedTime;

	/// <summary>
	/// Stage and block-within-stage numbers passed to the sign manager; block runs 1 to 4 and then
	/// the stage advances.
	/// </summary>
	private int m_nStage = 0;
	private int m_nStageBlock = 0;
	public float safeAreaElapsedTime { get { return m_fSafeAreaElapsedTime; } }
	public bool showSafeArea { get { return m_bShowSafeArea; } }
	
	private static BlockGroupManager sInstance = null;

    /// <summary>
    /// Returns the scene's existing component, or creates a new GameObject carrying one if none is
    /// found.
    /// </summary>
    public static BlockGroupManager GetInstance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = (BlockGroupManager)FindObjectOfType(typeof(BlockGroupManager));
            }

            if (sInstance == null)
            {
                GameObject gObj = new GameObject("BlockGroupManager");
                sInstance = gObj.AddComponent<BlockGroupManager>();
            }

            return sInstance;
        }
    }

    /// <summary>
    /// Drops the static reference at quit; a later GetInstance call would search again and create a
    /// new object if none exists.
    /// </summary>
    void OnApplicationQuit()
    {
        sInstance = null;
    }

	// Use this for initialization
	void Start () 
    {
        // Registers this component as the singleton only if GetInstance has not already found or
        // created one.
        if (sInstance == null)
        {
            sInstance = this;
        }

		m_nCurBlockGroupIdx = 0;
		m_nPrevBlockGroupIdx = 0;
		m_nLoopBlockGroupIdx = m_nCurBlockGroupIdx;

		// Allocated here, so GetNextFuryBlockGroup relies on Start having run first.
		m_aActiveFuryBlockGroups = new GameObject[2];
	}
	
	// Update is called once per frame
	void Update () {
	
		if (m_bLoading == true)
			return;
		
		if (m_aBlockGroups != null)
		{
			foreach (GameObject blockGroup in m_aBlockGroups)
			{
				// Only groups still parented here count as pooled; handed-out groups are detached
				// in the Get methods, so this loop leaves them running.
				if (blockGroup.transform.parent != null && blockGroup.activeSelf && blockGroup.GetComponent<MoveBlockGroupLogic>().initialized)
				{
					blockGroup.SetActive(false);
				}
			}
		}
		
		if (m_aFuryBlockGroups != null)
		{
			foreach (GameObject blockGroup in m_aFuryBlockGroups)
			{
				if (blockGroup != null && blockGroup.transform.parent != null && blockGroup.activeSelf && blockGroup.GetComponent<MoveBlockGroupLogic>().initialized)
				{
					blockGroup.SetActive(false);
				}
			}
		}
		
		if (m_safeBlockGroup != null && m_safeBlockGroup.transform.parent != null && m_safeBlockGroup.activeSelf && m_safeBlockGroup.GetComponent<MoveBlockGroupLogic>().initialized)
		{
			m_safeBlockGroup.SetActive(false);
		}
		
		// Elapsed time grows only while ShowSafeArea keeps the flag set; StartSafeArea resets it
		// to zero.
		if (m_bShowSafeArea == true)
		{
			m_fSafeAreaElapsedTime += Time.deltaTime;
		}
	}
	
	public void CreateBlockGroups(string i_szMapName)
	{
		// Stopped by name because ShowSafeArea is started by name, which is what lets
		// StopCoroutine find it.
		StopCoroutine("ShowSafeArea");
		
		m_fSafeAreaElapsedTime = 0.0f;
		
		m_bShowSafeArea = false;
		
		m_szMapName = i_szMapName;

        // Example: "MapData03" gives table "MapData03" and bundle "MapData03AssetBundle.unity3d",
        // while the tutorial gets the MapData01 bundle.
        if (m_szMapName.Equals("MapData_Tutorial"))
        {
            m_szMapDataName = "MapData_Tutorial";
            m_szMapAssetBundleName = "MapData01AssetBundle.unity3d";
        }
        else
        {
            m_szMapDataName = m_szMapName;
            m_szMapAssetBundleName = m_szMapName + "AssetBundle.unity3d";
        }

		m_bLoading = true;
		m_aLoopStartIdx = new ArrayList();
		
		// In Normal mode the Resources copy is tried first and the download only happens if that
		// prefab is missing; other modes always use bundles.
		if (GlobalValue.DevMode == (int)DevMode.Normal)
        {

            // Also starts WaitForInstantiate, which wires the background while
            // CreateBlockGroupSequencial fills the pool.
            bool isExistResources = LoadMapAssetBundleFromResources();

            if (isExistResources == false)
            {
                DownloadManager.GetInstance.ReqData(DownloadType.AssetBundle, m_szMapAssetBundleName, 1, gameObject, "LoadMapAssetBundle");
            }
            else
            {
                StartCoroutine(CreateBlockGroupSequencial());
            }
			return;
		}
		else if (m_mapBGBundle == null)
		{
			DownloadManager.GetInstance.ReqData(DownloadType.AssetBundle, m_szMapAssetBundleName, 1, gameObject, "LoadMapAssetBundle");
			return;
		}
		
		// A cached background bundle is reused only if its name matches; otherwise it is released
		// and the right one requested.
		if (((AssetBundle)(m_mapBGBundle)).name.Equals(m_szMapAssetBundleName ) == false)
		{
			AssetBundleManager.GetInstance.RemoveAssetBundle(m_mapBGBundle);
			DownloadManager.GetInstance.ReqData(DownloadType.AssetBundle, m_szMapAssetBundleName, 1, gameObject, "LoadMapAssetBundle");
			return;
		}
		
		LoadMapAssetBundle();
	}
	
	/// <summary>
	/// Fills the pool from Resources prefabs, one group per frame, adding 0.01 progress each, so 40
	/// rows add 0.4 to the load gauge.
	/// </summary>
	IEnumerator CreateBlockGroupSequencial()
	{
		if (GlobalValue.IsLog == true)
		{
			Debug.Log("m_szMapDataName = " + m_szMapDataName);
		}

        m_aKeyArray = TableManager.GetInstance.GetKeyArray(m_szMapDataName);
		
		m_aBlockGroups = new GameObject[m_aKeyArray.GetLength(0)];
		
		int nBlockGroupIdx = 0;
		
		foreach (System.Object sObj in m_aKeyArray)
		{
			TableManager.MapData mapData = (TableManager.MapData)TableManager.GetInstance.GetHashData<TableManager.MapData>(m_szMapDataName, sObj);
			
			m_aBlockGroups[nBlockGroupIdx] = Instantiate(Resources.Load("Prefabs/BlockGroups/" + mapData.szBlockName)) as GameObject;
			// Parenting under this object marks the group as pooled, so Update will deactivate it
			// once initialized.
			m_aBlockGroups[nBlockGroupIdx].transform.parent = gameObject.transform;
			m_aBlockGroups[nBlockGroupIdx].transform.localPosition = Vector3.zero;
			
			if (mapData.bLoopStart == true)
			{
				m_aLoopStartIdx.Add(nBlockGroupIdx);
			}
			
			nBlockGroupIdx++;
			
			LoadManager.GetInstance.IncreaseProgress(0.01f);
			yield return false;
		}
		
		// Reset to the start of the sequence, loading is cleared so Update resumes, and only then
		// is GameFrame told to place its first groups.
		m_nCurBlockGroupIdx = 0;
		m_bNextFrameDeactivate = true;
		m_bLoading = false;
		
		GameFrame gameFrame = GameObject.Find("GameFrame").GetComponent<GameFrame>();
		
		gameFrame.SetupStartBlockGroups();
		
		if (GlobalValue.IsLog == true)
		{
			Debug.Log("Map Loading Complete!!!");
		}
		
		if (m_mapAssetBundle != null)
		{
			LoadManager.GetInstance.EndLoad();
		}
		
        yield return true;
    }
	
	/// <summary>
	/// Completion handler for the background bundle download; with no argument it uses the already
	/// cached m_mapBGBundle.
	/// </summary>
	private void LoadMapAssetBundle(System.Object i_assetBundle = null)
	{
		if(i_assetBundle != null)
		{
			m_mapBGBundle = AssetBundleManager.GetInstance.GetAssetBundle(((AssetBundle)(i_assetBundle as AssetBundle)).name);
		}
		
		// Assigned before WaitForInstantiateWeb starts, so its wait loop normally passes at once.
		m_mapAssetBundle = Instantiate(m_mapBGBundle.mainAsset) as GameObject;
		
		StartCoroutine( WaitForInstantiateWeb() );
	}
	
	private bool LoadMapAssetBundleFromResources()
    {
        // Strips the extension, e.g. "MapData01AssetBundle.unity3d" becomes Resources path
        // "AssetBundles/MapData01AssetBundle".
        string szMapDataAssetBundleName = m_szMapAssetBundleName.Split('.')[0];

        Object objMapAssetBundle = Resources.Load("AssetBundles/" + szMapDataAssetBundleName);
        
		// Uses UnityEngine.Object's bool conversion, so a failed load returns false and the caller
		// falls back to downloading.
		if(objMapAssetBundle == false)
		{
            return false;
        }
        
		GameObject gMapAssetBundle = Instantiate(objMapAssetBundle) as GameObject;

        m_mapAssetBundle = gMapAssetBundle;

        StartCoroutine( WaitForInstantiate() );
		
		return true;
	}

    /// <summary>
    /// Hooks the background from the Resources copy into the camera, GameFrame and SoundManager,
    /// and stops the music sources so nothing plays before the game starts them.
    /// </summary>
    IEnumerator WaitForInstantiate()
    {
        while(m_mapAssetBundle == null)
        {
            Debug.Log("m_mapAssetBundle == null");
            yield return true;
        }

        SoundManager soundManager = SoundManager.GetInstance;

        string szBGObjectName;
        string szBGSoundName;
        string szFuryBGSoundName;

		if (m_szMapName.Equals("MapData_Tutorial"))
        {
            szBGObjectName = "MapData01BG";
            szBGSoundName = "MapData01BGSound";
            szFuryBGSoundName = "MapData01FuryBGSound";
        }
        else
        {
            szBGObjectName = m_szMapName + "BG";
            szBGSoundName = m_szMapName + "BGSound";
            szFuryBGSoundName = m_szMapName + "FuryBGSound";
        }

        // Child names are fixed by convention, e.g. map "MapData03" needs children "MapData03BG",
        // "MapData03BGSound" and "MapData03FuryBGSound".
        GameObject gObjMapBG = m_mapAssetBundle.transform.FindChild(szBGObjectName).gameObject;
        GameObject gObjMapBGSound = m_mapAssetBundle.transform.FindChild(szBGSoundName).gameObject;
        GameObject gObjMapFuryBGSound = m_mapAssetBundle.transform.FindChild(szFuryBGSoundName).gameObject;

        GameObject.Find("Main Camera").GetComponent<MoveCamera>().BGTexture = gObjMapBG;
        GameObject.Find("Main Camera").GetComponent<MoveCamera>().ChangeCamPosDirect(MoveCamera.HeightLevel.Lowest);
        GameObject.Find("GameFrame").GetComponent<GameFrame>().backGroundManager = gObjMapBG.GetComponent<BGManager>();
        GameObject.Find("GameFrame").GetComponent<GameFrame>().backGroundManager2 = gObjMapBG.GetComponent<BGManager2>();
        
        
		soundManager.BGAudioSource = gObjMapBGSound.GetComponent<AudioSource>();
		soundManager.BGAudioSource.Stop();
		
		foreach (AudioSource aSource in soundManager.furyBGAudioSource)
		{
			aSource.Stop();
		}

        

        yield return true;
    }
	
	/// <summary>
	/// Bundle counterpart of WaitForInstantiate; after wiring the background it also loads the
	/// block groups from a map data bundle and finishes loading the same way
	/// CreateBlockGroupSequencial does.
	/// </summary>
	IEnumerator WaitForInstantiateWeb()
	{
		while(m_mapAssetBundle == null)
		{
			Debug.Log("m_mapAssetBundle == null");
			yield return true;
		}
		
		SoundManager soundManager = SoundManager.GetInstance;

        string szBGObjectName;
        string szBGSoundName;
        string szFuryBGSoundName;

		if (m_szMapName.Equals("MapData_Tutorial"))
        {
            szBGObjectName = "MapData01BG";
            szBGSoundName = "MapData01BGSound";
            szFuryBGSoundName = "MapData01FuryBGSound";
        }
        else
        {
            szBGObjectName = m_szMapName + "BG";
            szBGSoundName = m_szMapName + "BGSound";
            szFuryBGSoundName = m_szMapName + "FuryBGSound";
        }

        GameObject gObjMapBG = m_mapAssetBundle.transform.FindChild(szBGObjectName).gameObject;
        GameObject gObjMapBGSound = m_mapAssetBundle.transform.FindChild(szBGSoundName).gameObject;
        GameObject gObjMapFuryBGSound = m_mapAssetBundle.transform.FindChild(szFuryBGSoundName).gameObject;

        GameObject.Find("Main Camera").GetComponent<MoveCamera>().BGTexture = gObjMapBG;
        GameObject.Find("Main Camera").GetComponent<MoveCamera>().ChangeCamPosDirect(MoveCamera.HeightLevel.Lowest);
        GameObject.Find("GameFrame").GetComponent<GameFrame>().backGroundManager = gObjMapBG.GetComponent<BGManager>();
        GameObject.Find("GameFrame").GetComponent<GameFrame>().backGroundManager2 = gObjMapBG.GetComponent<BGManager2>();
        
        
		soundManager.BGAudioSource = gObjMapBGSound.GetComponent<AudioSource>();
		soundManager.BGAudioSource.Stop();
		
		foreach (AudioSource aSource in soundManager.furyBGAudioSource)
		{
			aSource.Stop();
		}
		
        m_aKeyArray = TableManager.GetInstance.GetKeyArray(m_szMapDataName);
		
	    m_aBlockGroups = new GameObject[m_aKeyArray.GetLength(0)];
		
		m_nWebBlockGroupIdx = 0;
		
		// Cleared before the request so the loop below waits for LoadMapBlockCoroutine to fill
		// every slot, even when the cached bundle path runs at once.
		m_bMapDownloadComplete = false;
		
		// The map data bundle is named after the table, e.g. "MapData03.unity3d", and reused only
		// when the cached name matches.
		if(m_mapDataBundle == null)
		{
			DownloadManager.GetInstance.ReqData(DownloadType.AssetBundle, m_szMapDataName + ".unity3d", 1, gameObject, "LoadMapBlock");
		}
		else if(((AssetBundle)(m_mapDataBundle)).name.Equals(m_szMapDataName + ".unity3d") == false)
		{
			AssetBundleManager.GetInstance.RemoveAssetBundle(m_mapDataBundle);
			DownloadManager.GetInstance.ReqData(DownloadType.AssetBundle, m_szMapDataName + ".unity3d", 1, gameObject, "LoadMapBlock");
		}
		else
		{
			LoadMapBlock();
		}
		
		while (m_bMapDownloadComplete == false)
		{
			yield return true;
		}
		
		m_nCurBlockGroupIdx = 0;
		m_bNextFrameDeactivate = true;
		m_bLoading = false;
		
		GameFrame gameFrame = GameObject.Find("GameFrame").GetComponent<GameFrame>();
		
		gameFrame.SetupStartBlockGroups();
		
		if (GlobalValue.IsLog == true)
		{
			Debug.Log("Map Loading Complete!!!");
		}
		
		if (m_mapAssetBundle != null)
		{
			LoadManager.GetInstance.EndLoad();
		}
		
        yield return true;
	}
	
	/// <summary>
	/// Completion handler for the map data bundle download, also called directly when the cached
	/// bundle already matches.
	/// </summary>
	void LoadMapBlock(System.Object i_assetBundle = null)
	{
		if(i_assetBundle != null)
		{
			m_mapDataBundle = AssetBundleManager.GetInstance.GetAssetBundle(((AssetBundle)(i_assetBundle as AssetBundle)).name);
			((AssetBundle)m_mapDataBundle).name = m_szMapDataName + ".unity3d";
		}
		
		StartCoroutine( LoadMapBlockCoroutine() );
	}
	
	/// <summary>
	/// Instantiates each table row's block from the bundle, one per frame; progress per group is
	/// 0.5 divided by the row count, so the whole pool adds 0.5 (25 rows give 0.02 each).
	/// </summary>
	private IEnumerator LoadMapBlockCoroutine()
	{
		foreach (System.Object sObj in m_aKeyArray)
		{
			TableManager.MapData mapData = (TableManager.MapData)TableManager.GetInstance.GetHashData<TableManager.MapData>(m_szMapDataName, sObj);
			
			m_aBlockGroups[m_nWebBlockGroupIdx] = Instantiate(m_mapDataBundle.Load(mapData.szBlockName)) as GameObject;
			m_aBlockGroups[m_nWebBlockGroupIdx].transform.parent = gameObject.transform;
			m_aBlockGroups[m_nWebBlockGroupIdx].transform.localPosition = Vector3.zero;
			
			if (mapData.bLoopStart == true)
			{
				m_aLoopStartIdx.Add(m_nWebBlockGroupIdx);
			}
			
			m_nWebBlockGroupIdx++;
			
			LoadManager.GetInstance.IncreaseProgress( 0.5f / m_aKeyArray.Length);
			
			yield return true;
		}
		
		// Marks completion only when every slot was filled; WaitForInstantiateWeb keeps yielding
		// until then.
		if (m_nWebBlockGroupIdx == m_aBlockGroups.Length)
		{
			m_bMapDownloadComplete = true;
		}
	}
	
	public void CreateFuryBlockGroups()
	{
		//최소 1초 이상은 Progress를 채운다
		StartCoroutine("IncreaseLoadGauge");
		// Started by name, alongside the one-second gauge filler, so both run side by side.
		StartCoroutine("CreateFuryBlockGroupsCoroutine");
	}
	
	/// <summary>
	/// Fills the fury pool from Resources in table order; on the first missing prefab, or at once
	/// outside Normal mode, it hands the rest to the bundle path and waits for it.
	/// </summary>
	public IEnumerator CreateFuryBlockGroupsCoroutine()
	{
		System.Array furyKeyArray = TableManager.GetInstance.GetKeyArray("FuryData");
		
		// One slot more than the fury table, reserved for the tutorial fury group placed after
		// loading.
		m_aFuryBlockGroups = new GameObject[furyKeyArray.Length+1];
		
		int nFuryBlockGroupIdx = 0;
		
		// Stays true when every prefab loads from Resources; the fallback paths set it false
		// before starting the bundle load.
		m_bFuryDownloadComplete = true;
		
		foreach (System.Object sObj in furyKeyArray)
		{
			// Records the current slot so LoadFuryBlockCoroutine resumes exactly where Resources
			// loading stopped; e.g. if rows 0 to 2 load and row 3 is missing, the bundle fills
			// slots 3 onward.
			m_nWebFuryBlockGroupIdx = nFuryBlockGroupIdx;
			
			TableManager.MapData FuryData = (TableManager.MapData)TableManager.GetInstance.GetHashData<TableManager.MapData>("FuryData", sObj);
			
			if(GlobalValue.DevMode == (int)DevMode.Normal)
			{
				Object objForFury = Resources.Load("Prefabs/BlockGroups/" + FuryData.szBlockName);
				
				if( objForFury == null )
				{
					m_bFuryDownloadComplete = false;
					
					CreateFuryBlockGroupsFromWeb();
					
					break;
				}
				else
				{
					m_aFuryBlockGroups[nFuryBlockGroupIdx] = Instantiate(objForFury) as GameObject;
					m_aFuryBlockGroups[nFuryBlockGroupIdx].transform.parent = gameObject.transform;
					m_aFuryBlockGroups[nFuryBlockGroupIdx].transform.localPosition = Vector3.zero;
					
					nFuryBlockGroupIdx++;
				}
			}
			else
			{
				m_bFuryDownloadComplete = false;
				
				CreateFuryBlockGroupsFromWeb();
				
				break;
			}
		}
		
		while( m_bFuryDownloadComplete == false )
		{
			yield return true;
		}
		
		// Last slot always gets the tutorial fury prefab from Resources, whichever source filled
		// the rest.
		m_aFuryBlockGroups[m_aFuryBlockGroups.Length - 1] = Instantiate(Resources.Load("Prefabs/BlockGroups/tutorial_fury_01")) as GameObject;
		m_aFuryBlockGroups[m_aFuryBlockGroups.Length - 1].transform.parent = gameObject.transform;
		m_aFuryBlockGroups[m_aFuryBlockGroups.Length - 1].transform.localPosition = Vector3.zero;
		
		m_bNextFrameDeactivate = true;
		
		yield return true;
	
	}

	/// <summary>
	/// Adds 0.01 every 0.1 seconds until the counter reaches 1.0, giving about ten steps over
	/// roughly one second.
	/// </summary>
	IEnumerator IncreaseLoadGauge()
	{
		float fMapLoadingTimeout = 0.0f;

		while(fMapLoadingTimeout < 1.0f)
		{
			LoadManager.GetInstance.IncreaseProgress(0.01f);
			fMapLoadingTimeout += 0.1f;

			yield return new WaitForSeconds(0.1f);
		}
	}
	
	/// <summary>
	/// Requests the fury bundle unless a cached one named "FuryData.unity3d" exists, then continues
	/// in LoadFuryBlock.
	/// </summary>
	public void CreateFuryBlockGroupsFromWeb()
	{
		if( null == m_furyDataBundle )
		{
			DownloadManager.GetInstance.ReqData(DownloadType.AssetBundle, "FuryData.unity3d", 1, gameObject, "LoadFuryBlock");
			return;
		}
		else if( false == ( (AssetBundle)(m_furyDataBundle) ).name.Equals( "FuryData.unity3d" ) )
		{
			AssetBundleManager.GetInstance.RemoveAssetBundle( m_furyDataBundle );
			DownloadManager.GetInstance.ReqData(DownloadType.AssetBundle, "FuryData.unity3d", 1, gameObject, "LoadFuryBlock");
			return;
		}
		
		LoadFuryBlock();
	}
	
	public void LoadFuryBlock(System.Object i_assetBundle = null)
	{
		if( null != i_assetBundle )
		{
			m_furyDataBundle = AssetBundleManager.GetInstance.GetAssetBundle(((AssetBundle)(i_assetBundle as AssetBundle)).name);
		}

		StartCoroutine( LoadFuryBlockCoroutine() );
	}
	
	private IEnumerator LoadFuryBlockCoroutine()
	{
		System.Array furyKeyArray = TableManager.GetInstance.GetKeyArray("FuryData");
		
		// Runs from the resume index up to, but not including, the reserved tutorial slot; row and
		// slot indices stay equal because both start at the resume index.
		for( int nFuryKeyArrayIndex = m_nWebFuryBlockGroupIdx; nFuryKeyArrayIndex < m_aFuryBlockGroups.Length - 1; ++nFuryKeyArrayIndex )
		{
			TableManager.MapData mapFuryData = (TableManager.MapData)TableManager.GetInstance.GetHashData<TableManager.MapData>("FuryData", furyKeyArray.GetValue(nFuryKeyArrayIndex));
			
			m_aFuryBlockGroups[m_nWebFuryBlockGroupIdx] = Instantiate(m_furyDataBundle.Load(mapFuryData.szBlockName)) as GameObject;
			m_aFuryBlockGroups[m_nWebFuryBlockGroupIdx].transform.parent = gameObject.transform;
			m_aFuryBlockGroups[m_nWebFuryBlockGroupIdx].transform.localPosition = Vector3.zero;
			
			m_nWebFuryBlockGroupIdx++;
			
			// Each fury group adds 0.4 divided by the fury row count, so a full bundle load adds
			// 0.4.
			LoadManager.GetInstance.IncreaseProgress(0.4f / furyKeyArray.Length);
			
			yield return true;
		}
		
		// Completion only when the write index reaches the reserved slot, which releases
		// CreateFuryBlockGroupsCoroutine.
		if( m_nWebFuryBlockGroupIdx == ( m_aFuryBlockGroups.Length - 1 ) )
		{
			m_bFuryDownloadComplete = true;
		}

	}
	
	/// <summary>
	/// Safe block prefab is named "&lt;map&gt;_safe", with the tutorial using "MapData01_safe";
	/// Normal mode prefers Resources, other modes use a cached or downloaded bundle.
	/// </summary>
	public void CreateSafeBlockGroup(string i_szMapName)
	{
		if (i_szMapName.Equals("MapData_Tutorial"))
        {
            m_szSafeBlockName = "MapData01_safe";
        }
        else
        {
            m_szSafeBlockName = i_szMapName + "_safe";
        }
		
		if (GlobalValue.DevMode == (int)DevMode.Normal)
		{
			Object objForSafe = Resources.Load("Prefabs/BlockGroups/" + m_szSafeBlockName);
			
			if( objForSafe == null )
			{
				DownloadManager.GetInstance.ReqData(DownloadType.AssetBundle, m_szSafeBlockName + ".unity3d", 1, gameObject, "CreateSafeBlockGroupFromWeb");
				return;
			}
			else
			{
				m_safeBlockGroup = Instantiate(objForSafe) as GameObject;
				m_safeBlockGroup.transform.parent = gameObject.transform;
				m_safeBlockGroup.transform.localPosition = Vector3.zero;
			}
		}
		else
		{
			if( null == m_safeDataBundle )
			{
				DownloadManager.GetInstance.ReqData(DownloadType.AssetBundle, m_szSafeBlockName + ".unity3d", 1, gameObject, "CreateSafeBlockGroupFromWeb");
				return;
			}
			else if( false == ( (AssetBundle)(m_safeDataBundle) ).name.Equals( m_szSafeBlockName + ".unity3d" ) )
			{
				AssetBundleManager.GetInstance.RemoveAssetBundle( m_safeDataBundle );
				
				DownloadManager.GetInstance.ReqData(DownloadType.AssetBundle, m_szSafeBlockName + ".unity3d", 1, gameObject, "CreateSafeBlockGroupFromWeb");
				
				return;
			}
			
			CreateSafeBlockGroupFromWeb();
			return;
		}
		
		m_bNextFrameDeactivate = true;
	}
	
	/// <summary>
	/// Download handler and direct path for the safe bundle; the safe group is the bundle's main
	/// asset.
	/// </summary>
	void CreateSafeBlockGroupFromWeb(System.Object i_assetBundle = null)
	{
		if( null != i_assetBundle )
		{
			m_safeDataBundle = AssetBundleManager.GetInstance.GetAssetBundle(((AssetBundle)(i_assetBundle as AssetBundle)).name);
		}
		
		m_safeBlockGroup = Instantiate(m_safeDataBundle.mainAsset) as GameObject;
		m_safeBlockGroup.transform.parent = gameObject.transform;
		m_safeBlockGroup.transform.localPosition = Vector3.zero;
		
		m_bNextFrameDeactivate = true;
	}
	
	/// <summary>
	/// Destroys the pools and the background instance and resets stage numbering to stage 1, block
	/// 1, so the next map starts counting afresh.
	/// </summary>
	public void DestroyBlockGroups()
	{
        BlockGroupSignManager.GetInstance.Reset();

        if (m_aKeyArray != null)
        {
            m_aKeyArray = null;
        }

		if (m_aBlockGroups != null)
		{
			foreach (GameObject blockGroup in m_aBlockGroups)
			{
				Destroy(blockGroup);
			}
			m_aBlockGroups = null;
		}
        
		if (m_aFuryBlockGroups != null)
        {
			foreach (GameObject blockGroup in m_aFuryBlockGroups)
			{
				Destroy(blockGroup);
			}
			m_aFuryBlockGroups = null;
        }
        
		if (m_safeBlockGroup)
        {
            Destroy(m_safeBlockGroup);
			m_safeBlockGroup = null;
        }
		
		if (m_mapAssetBundle)
        {
            DestroyImmediate(m_mapAssetBundle);
        }
		
		m_nStage = 1;
		m_nStageBlock = 1;
	}

	/// <summary>
	/// The first coroutine step runs inside StartCoroutine, so the group is switched on before the
	/// caller continues.
	/// </summary>
	private IEnumerator EnableBlockGroup(GameObject i_blockGroup)
	{
		i_blockGroup.SetActive(true);

		yield return true;
	}

	private IEnumerator DisableBlockGroup(GameObject i_blockGroup)
    {
		i_blockGroup.SetActive(false);

        yield return true;
    }
	
	/// <summary>
	/// Returns the previous group to the pool, then hands out the next group in table order and
	/// advances the stage counter; in Fury state it only recycles and returns null.
	/// </summary>
	public GameObject GetNextBlockGroup(GameObject gObjPrevBlockGroup = null)
	{
		TableManager tableManager = TableManager.GetInstance;
		
		if (gObjPrevBlockGroup != null)
        {
			// Returning a group: reparenting and zeroing marks it pooled, and treasure and sign
			// data are taken back before it is deactivated.
			gObjPrevBlockGroup.transform.parent = gameObject.transform;
			gObjPrevBlockGroup.transform.localPosition = Vector3.zero;

            TreasureManager.GetInstance.RetakeTreasureOnBlock(gObjPrevBlockGroup);

            BlockGroupSignManager.GetInstance.RetakeBlockGroupSign(gObjPrevBlockGroup.GetComponent<MoveBlockGroupLogic>());

            StartCoroutine(DisableBlockGroup(gObjPrevBlockGroup));
        }

        if (GameManager.GetInstance.ePlayerState == PlayerState.Fury)
		{
			return null;
		}
		
		GameObject nextBlockGroup = m_aBlockGroups[m_nCurBlockGroupIdx];
		// Post-increment records the handed-out index as previous, then moves to the next one.
		m_nPrevBlockGroupIdx = m_nCurBlockGroupIdx++;
		
		// Example with 10 groups and loop starts {3, 7}: after group 9 the index is 10, so a
		// random start (3 or 7) is chosen; reaching row 7 in order also re-rolls between 3 and 7.
		if (m_nCurBlockGroupIdx >= m_aBlockGroups.GetLength(0))
		{
			SelectRandomLoopStart();		
		}
        else
        {
            TableManager.MapData mapData = (TableManager.MapData)tableManager.GetHashData<TableManager.MapData>(m_szMapDataName, m_aKeyArray[m_nCurBlockGroupIdx]);
		
    		if (mapData.bLoopStart == true)
    		{
    			SelectRandomLoopStart();
    		}
        }
		
		// Detaching from this object is what keeps Update from switching the group off while it is
		// in play.
		nextBlockGroup.transform.parent = null;
		
		StartCoroutine(EnableBlockGroup(nextBlockGroup));

        BlockGroupSignManager.GetInstance.SetBlockGroupSignData(nextBlockGroup.GetComponent<MoveBlockGroupLogic>(), m_nStage, m_nStageBlock);

		++m_nStageBlock;

		// Four blocks per stage: after stage 1 block 4 the counter becomes stage 2 block 1.
		if (m_nStageBlock > 4)
		{
			m_nStage++;
			m_nStageBlock = 1;
		}

        return nextBlockGroup;
	}
	
	/// <summary>
	/// Needs at least one loop-start row; Random.Range with int arguments excludes the maximum, so
	/// any recorded start can be picked.
	/// </summary>
	void SelectRandomLoopStart()
	{
		int nLoopStartIdx = Random.Range(0, m_aLoopStartIdx.Count);

		m_nLoopBlockGroupIdx = (int)m_aLoopStartIdx[nLoopStartIdx];
		m_nCurBlockGroupIdx = m_nLoopBlockGroupIdx;		
	}
	
	/// <summary>
	/// Returns the given fury groups to the pool, then activates and returns a pair of fury groups.
	/// </summary>
	public GameObject[] GetNextFuryBlockGroup(MoveBlockGroupLogic[] gObjNextBlockGroups = null)
    {
        if (gObjNextBlockGroups != null)
        {
            int nCount = gObjNextBlockGroups.Length;
			
            for (int nFuryBlockIdx = 0; nFuryBlockIdx < nCount; ++nFuryBlockIdx)
            {
                gObjNextBlockGroups[nFuryBlockIdx].transform.parent = gameObject.transform;
                gObjNextBlockGroups[nFuryBlockIdx].transform.localPosition = Vector3.zero;

                TreasureManager.GetInstance.RetakeTreasureOnBlock(gObjNextBlockGroups[nFuryBlockIdx].gameObject);

                BlockGroupSignManager.GetInstance.RetakeBlockGroupSign(gObjNextBlockGroups[nFuryBlockIdx]);

                gObjNextBlockGroups[nFuryBlockIdx].gameObject.SetActive(false);
            }
        }

        if (GameManager.GetInstance.bTutorial == true)
        {
            // Tutorial pairs the reserved tutorial fury group with fury slot 1.
            m_aActiveFuryBlockGroups[0] = m_aFuryBlockGroups[m_aFuryBlockGroups.Length - 1];
            m_aActiveFuryBlockGroups[1] = m_aFuryBlockGroups[1];

            foreach (GameObject go in m_aActiveFuryBlockGroups)
            {
                go.transform.parent = null;

                go.SetActive(true);
            }

            return m_aActiveFuryBlockGroups;
        }
        else
        {
            // Fury rows are used in pairs; e.g. 6 rows give Range(0, 3), so the pair is slots 0
            // and 1, 2 and 3, or 4 and 5, and with an odd count the last row is never chosen.
            int nFuryAlterTypeCount = TableManager.GetInstance.GetKeyArray("FuryData").Length;
            int nSelectedFury = Random.Range(0, nFuryAlterTypeCount/2);

            m_aActiveFuryBlockGroups[0] = m_aFuryBlockGroups[nSelectedFury * 2];
            m_aActiveFuryBlockGroups[1] = m_aFuryBlockGroups[nSelectedFury * 2 + 1];

            foreach (GameObject go in m_aActiveFuryBlockGroups)
            {
                go.transform.parent = null;

                go.SetActive(true);
            }

            return m_aActiveFuryBlockGroups;
        }
    }
	
	/// <summary>
	/// Returns the given group to the pool, lends out the single safe group, and rewinds the
	/// sequence so the block that was handed out last is handed out again afterwards.
	/// </summary>
	public GameObject GetNextSafeBlockGroup(GameObject gObjNextBlockGroup = null)
    {
        if (gObjNextBlockGroup != null)
        {
			gObjNextBlockGroup.transform.parent = gameObject.transform;
			gObjNextBlockGroup.transform.localPosition = Vector3.zero;

            TreasureManager.GetInstance.RetakeTreasureOnBlock(gObjNextBlockGroup);

            gObjNextBlockGroup.SetActive(false);
        }

        GameObject safeBlockGroup = m_safeBlockGroup;

        safeBlockGroup.transform.parent = null;

        safeBlockGroup.SetActive(true);

        m_nCurBlockGroupIdx = m_nPrevBlockGroupIdx;

		// Undoes the stage step taken for the replayed block: e.g. a counter at stage 2 block 1
		// goes back to stage 1 block 4.
		--m_nStageBlock;

		if (m_nStageBlock < 1)
		{
			m_nStage--;
			m_nStageBlock = 4;
		}

        return safeBlockGroup;
    }
	
	/// <summary>
	/// Resets the elapsed time and restarts the timer so a new safe area always gets the full
	/// visible time.
	/// </summary>
	public void StartSafeArea()
	{
		m_fSafeAreaElapsedTime = 0.0f;
		m_bShowSafeArea = true;
		
		StopCoroutine("ShowSafeArea");
		StartCoroutine("ShowSafeArea");
	}
	
	/// <summary>
	/// Keeps the safe block shown for GlobalValue.SafeAreaVisibleTime seconds, while Update
	/// accumulates safeAreaElapsedTime.
	/// </summary>
	IEnumerator ShowSafeArea()
	{
		GameManager.GetInstance.SetSafeBlockActive(true);
		
		yield return new WaitForSeconds(GlobalValue.SafeAreaVisibleTime);
		
		m_bShowSafeArea = false;
		GameManager.GetInstance.SetSafeBlockActive(false);
        
		yield return true;
    }
}
