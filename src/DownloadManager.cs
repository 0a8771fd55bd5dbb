/*
 * Downloads asset bundles, images and text over WWW, caches the bytes on local storage, and
 * delivers results to a target object by SendMessage. Requests enter through PreloadData or
 * ReqData and go into one of two queues: asset bundles in one, everything else in the other.
 * Update drives each queue on its own, starting a LoadQueue coroutine for one item at a time and
 * polling until that item finishes. PreloadFile compares a stored VersionData.xml with the
 * server's copy to choose which files to fetch, then rewrites the stored copy once both queues
 * drain without a failure. A single instance is kept across scenes through GetInstance and
 * DontDestroyOnLoad.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

/// <summary>
/// Describes one queued request and carries its live state: the WWW in flight, the loaded result,
/// the retries left, and the object and method that receive the result.
/// </summary>
public class DownloadInfo 
{
	/// <summary>
	/// Cache mode. Above 0, a cached local file may be used. At -1, the file is always fetched from
	/// the server but still written to the cache. Below -1, the name itself is the URL and nothing
	/// is written to disk.
	/// </summary>
	public int nVer = 1;
	public bool bLoaded;
	public DownloadType eType = DownloadType.Last;
	public string szName;
	public string szURL;
	public WWW www;
	public AssetBundleRequest assetRequest; 
	/// <summary>
	/// Retries left after a failed fetch; each failure decrements it and requeues, so the default 3
	/// allows up to four attempts before bDownloadFailed is set.
	/// </summary>
	public int nTryCount = 3;
	/// <summary>
	/// Holds the AssetBundleRequest for bundles, the Texture for images or the text for strings, as
	/// set by LoadQueue; the Update paths treat non-null as loaded or loading.
	/// </summary>
	public object data; 
	public GameObject goTarget;
	public string szMethod;
}

public class DownloadGameObject
{
	public string szName;
	public object goData;
}

public class DownloadManager : MonoBehaviour {
	
	private static volatile DownloadManager instance;
	
	/// <summary>
	/// Returns the scene's existing DownloadManager, or creates a GameObject carrying one when none
	/// is found.
	/// </summary>
	public static DownloadManager GetInstance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType(typeof(DownloadManager)) as DownloadManager;
			}
			
			if(instance == null)
			{
				GameObject container = new GameObject("DownloadManager");
				
				instance = container.AddComponent<DownloadManager>();
			}
			
			return instance;
		}
	}
	
	public GameObject goPanel;
	public UISlider percentBar;
	public GameObject goLoading;
	public UILabel labelPercent;
	
	/// <summary>
	/// Pending asset bundle requests. curDownload is the one being fetched, and nReqDownCount is
	/// the queue length at the last enqueue, used as the denominator of the progress label.
	/// </summary>
	Queue<DownloadInfo> queueDownloadInfo = new Queue<DownloadInfo>();
		
	DownloadInfo curDownload;
	int nReqDownCount = 0;
	
	Queue<DownloadInfo> queImageDownload = new Queue<DownloadInfo>();
	DownloadInfo curImageDownload;
	int nReqCountNoAsset = 0;
		
	/// <summary>
	/// Results already delivered, matched by szName; ReqData answers from here without downloading
	/// again.
	/// </summary>
	List<DownloadInfo> listDownloadInfo = new List<DownloadInfo>();
	
	/// <summary>
	/// False while ReqPreloadFile builds the version lists, which keeps both Update paths from
	/// starting items or marking the preload Complete on queues that are still empty.
	/// </summary>
	bool bWorking = true;

	/// <summary>
	/// Set by a final download failure or a failed server version fetch; it stops the new version
	/// list from being saved.
	/// </summary>
	bool bDownloadFailed = false;

	List<AssetsVerData> newVersionData = new List<AssetsVerData>();
	List<AssetsVerData> curVersionData = new List<AssetsVerData>();

	PreloadState ePreloadState;

	DownloadManager() {}
	
	public PreloadState preloadState
	{
		get{ return ePreloadState; }
	}

	/// <summary>
	/// True only when neither queue holds a request and neither pipeline has one in flight; the
	/// null checks keep it usable after OnApplicationQuit has dropped the queues.
	/// </summary>
	public bool IsLoaded()
	{
		// Asset이 남아 있는지 확인
		if (queueDownloadInfo != null && queueDownloadInfo.Count > 0)
			return false;
		
		// Image가 남아 있는지 확인
		if (queImageDownload != null && queImageDownload.Count > 0)
			return false;

		// 받는 중인 파일이 있는지 확인
		if (curDownload != null || curImageDownload != null)
			return false;

		return true;
	}

	
	void OnApplicationQuit()
	{
		queueDownloadInfo.Clear();
		queueDownloadInfo = null;
		queImageDownload.Clear();
		queImageDownload = null;
		listDownloadInfo.Clear();
		listDownloadInfo = null;
		newVersionData.Clear();
		newVersionData = null;
		curVersionData.Clear();
		curVersionData = null;
		percentBar = null;
		goLoading = null;
		labelPercent = null;
	}
	
	void Awake()
	{
		DontDestroyOnLoad(this);

		ePreloadState = PreloadState.Idle;
	}

	/// <summary>
	/// Drops every queued request, delivered result and version list, and returns the state to
	/// Idle; an item already in curDownload or curImageDownload is left to finish.
	/// </summary>
	public void Init()
	{
		if(queueDownloadInfo != null)
		{
			queueDownloadInfo.Clear();
			queueDownloadInfo = null;
			queueDownloadInfo = new Queue<DownloadInfo>();
			nReqDownCount = 0;
		}
		
		if(queImageDownload != null)
		{
			queImageDownload.Clear();
			queImageDownload = null;
			queImageDownload = new Queue<DownloadInfo>();
			nReqCountNoAsset = 0;
		}
		
		if(listDownloadInfo != null)
		{
			listDownloadInfo.Clear();
			listDownloadInfo = null;
			listDownloadInfo = new List<DownloadInfo>();
		}

		if(newVersionData != null)
		{
			newVersionData.Clear();
			newVersionData = null;
			newVersionData = new List<AssetsVerData>();
		}

		if(curVersionData != null)
		{
			curVersionData.Clear();
			curVersionData = null;
			curVersionData = new List<AssetsVerData>();
		}

		ePreloadState = PreloadState.Idle;
	}

	void Update()
	{
		// 미리보낸 에셋 파일은 무조건 다운로드
		UpdateAssetBundle();
		
		// 이미지 파일은 받고 나서 처리 할 내용이 다릴 수 있으니까 분리
		UpdateNoAssetBundle();
	}
	
	/// <summary>
	/// Asset bundle pipeline, run each frame. When idle, it either closes the loading UI or starts
	/// the next request; while busy, it shows progress and finishes the request once its
	/// asynchronous asset load is done.
	/// </summary>
	void UpdateAssetBundle()
	{		
		if(curDownload == null)
		{
			if(!bWorking)
				return;
			
			// 다운받을 에셋 파일이 모두 받아졌다면 - 로딩 패널을 내린다
			if(queueDownloadInfo.Count == 0)
			{
				// The panels close only when the image pipeline is idle too, and Complete is
				// reached only from Loading, so a plain ReqData call never marks a preload
				// finished.
				if(queImageDownload.Count == 0 && curImageDownload == null)
				{
					if(goPanel)
					{
						goPanel.gameObject.SetActive(false);
					}
					
					if(ePreloadState == PreloadState.Loading)
					{
						ePreloadState = PreloadState.Complete;
					}
				}
				
				if(queImageDownload.Count == 0 && curImageDownload == null)
				{
					if(goLoading)
					{
						goLoading.SetActive(false);
					}
					
					if(ePreloadState == PreloadState.Loading)
					{
						ePreloadState = PreloadState.Complete;
					}
				}
				
				return;
			}
			
			// 다운받을 에셋이 남아있다 - 에셋 이미지 부터 받는다
			curDownload = queueDownloadInfo.Dequeue();
			
			if(labelPercent)
			{
				// Percentage of requests started: with nReqDownCount 4 and three left after this
				// dequeue, (4 - 3) / 4 * 100 gives 25.
				string szTemp = (((float)(nReqDownCount - queueDownloadInfo.Count) / (float)nReqDownCount) * 100.0f) + string.Empty;
				labelPercent.text = string.Format("리소스 다운로드 중... ( " + szTemp + "% )");
			}
			
			// LoadQueue fills curDownload's www and data, or clears curDownload on failure so the
			// next frame can start another request.
			StartCoroutine(LoadQueue(curDownload));
		}
		else
		{
			if(percentBar)
			{
				// For bundles the bar follows the asset load once LoadQueue has set data; during
				// the WWW transfer itself it is not updated.
				if(curDownload.eType == DownloadType.AssetBundle)
				{
					if(curDownload.data != null)
					{
						float fPer = ((AssetBundleRequest)curDownload.data).progress;
						percentBar.sliderValue = fPer;
					}
				}
				else
				{
					float fPer = curDownload.www.progress;
					percentBar.sliderValue = fPer;
				}
			}
			
			// Completion waits for the asynchronous asset load started in LoadQueue, not just for
			// the download.
			if(curDownload.data != null && curDownload.eType == DownloadType.AssetBundle && ((AssetBundleRequest)curDownload.data).isDone)
			{
				// The downloaded bytes go to the local cache so later requests can load them
				// through a file URL.
				CopyAssetBundles(curDownload.szName, curDownload.www, curDownload.nVer);
				
				// With a target, the bundle is handed over by SendMessage; without one, nothing
				// uses it, so it is removed from AssetBundleManager again.
				if(curDownload.goTarget)
				{
					System.Object assetBundle = curDownload.www.assetBundle;
					curDownload.goTarget.SendMessage(curDownload.szMethod, assetBundle);
				}
				else
				{
					AssetBundleManager.GetInstance.RemoveAssetBundle(curDownload.www.assetBundle);
				}
				
				// Releasing the WWW and clearing curDownload frees the pipeline for the next
				// request on the following frame.
				curDownload.www.Dispose();
				curDownload.www = null;
				curDownload = null;
			}
		}
	}
	
	/// <summary>
	/// Image and text pipeline, built like UpdateAssetBundle. It starts one request at a time and,
	/// once LoadQueue has stored the texture or text, caches and delivers it.
	/// </summary>
	void UpdateNoAssetBundle()
	{
		if(curImageDownload == null)
		{
			if(!bWorking)
				return;
			
			// 다운받을 이미지 파일이 모두 받아졌다면 - 로딩 패널을 내린다
			if(queImageDownload.Count == 0)
			{
				if(queueDownloadInfo.Count == 0 && curDownload == null)
				{
					if(goPanel)
					{
						goPanel.gameObject.SetActive(false);
					}
					
					if(ePreloadState == PreloadState.Loading)
					{
						ePreloadState = PreloadState.Complete;
					}
				}
				
				if(queueDownloadInfo.Count == 0 && curDownload == null)
				{
					if(goLoading)
					{
						goLoading.SetActive(false);
					}
					
					if(ePreloadState == PreloadState.Loading)
					{
						ePreloadState = PreloadState.Complete;
					}
				}
				
				return;
			}
			
			// 다운받을 파일이 남아있다 - 이미지를 먼저받는다
			curImageDownload = queImageDownload.Dequeue();
			
			StartCoroutine(LoadQueue(curImageDownload));
		}
		else
		{
			
			// Data is set only by a successful LoadQueue; until then the request is polled again
			// next frame.
			if(curImageDownload.data != null)
			{
				if(curImageDownload.eType == DownloadType.Image || curImageDownload.eType == DownloadType.String)
				{
					if(curImageDownload.www != null && curImageDownload.www.isDone)
                    {
                        if ((curImageDownload.goTarget))
                        {
                            // The result is recorded before delivery so a later ReqData for the
                            // same name is answered from memory.
                            AddInfoData(curImageDownload);

                            curImageDownload.goTarget.SendMessage(curImageDownload.szMethod, curImageDownload.data);
                        }
                    }
					
					// Requests made with nVer below -1 use szName as a raw URL and are not written
					// to the cache.
					if(curImageDownload.nVer >= -1)
						CopyAssetBundles(curImageDownload.szName, curImageDownload.www, curImageDownload.nVer);
					
					// 임시로 받은 Texture는 나중에 지워준다
					curImageDownload.www.Dispose();
					curImageDownload.www = null;
					curImageDownload = null;
				}
			}
		}
	}
	
	/// <summary>
	/// Adds a copy of a finished request to listDownloadInfo unless an entry with the same szName
	/// is already there, so the first delivered result for a name is the one kept.
	/// </summary>
	void AddInfoData(DownloadInfo info)
	{
		foreach(DownloadInfo data in listDownloadInfo)
		{
			if(data.szName.Equals(info.szName))
				// 이미 메모리 올라가 있는 데이터는 리스트에 넣지 않는다 - 원래 메모리에 올라가 있던데이터는 자체적으로 지워주는내용
				return;
		}
		
		DownloadInfo newInfo = new DownloadInfo();
		newInfo.bLoaded = info.bLoaded;
		newInfo.nVer = info.nVer;
		newInfo.szName = info.szName;
		newInfo.szURL = info.szURL;
		newInfo.www = info.www;
		newInfo.assetRequest = info.assetRequest;
		newInfo.data = info.data;
		newInfo.goTarget = info.goTarget;
		newInfo.szMethod = info.szMethod;
		newInfo.eType = info.eType;
		newInfo.nTryCount = info.nTryCount;
		
		listDownloadInfo.Add(newInfo);
	}
	
	/// <summary>
	/// Fetches one request's URL and turns the response into data by type. On error it either
	/// requeues the request with one fewer retry or gives up and sets bDownloadFailed; in both
	/// cases it clears the matching current slot so Update moves on.
	/// </summary>
	IEnumerator LoadQueue(DownloadInfo info)
	{
		if(GlobalValue.IsLog)
		{
			Debug.Log("다운로드 요청 : " + info.szURL + " : " + info.eType);
		}
		
		info.www = new WWW(info.szURL);
		yield return info.www;
		
		// 에러가 없으면
		if(info.www.error == null)
		{
			if(info.eType == DownloadType.AssetBundle)
			{
				// The asset inside the bundle is looked up by the file name without its extension:
				// for "hero.unity3d" it loads the GameObject named "hero".
				string szName = info.szName.Substring(0, info.szName.LastIndexOf("."));
				info.www.assetBundle.name = info.szName;
				
				// The asset load starts only if AssetBundleManager accepts the bundle; otherwise
				// data stays null.
				if(AssetBundleManager.GetInstance.InsertAssetBundle(info.www.assetBundle) != null)
				{
					info.data = info.www.assetBundle.LoadAsync(szName, typeof(GameObject));
				}
				
				yield return info.data;
			}
			// 이미지일 경우
			else if(info.eType == DownloadType.Image)
			{
				info.data = info.www.texture;
			}
			// 텍스트일 경우
			else if(info.eType == DownloadType.String)
			{
				info.data = info.www.text;
			}
		}
		// 에러가 걸려도 한번더 재시도 할 횟수가 남아있다
		else
		{
			if(info.eType == DownloadType.AssetBundle)
			{
				if(info.nTryCount > 0)
				{
					if(GlobalValue.IsLog)
					{
						Debug.Log("다운로드 실패 : " + info.szName);
						Debug.Log("남은 다운로드 재시도 횟수 : " + (info.nTryCount - 1));
					}

					info.nTryCount--;
					
					// The retry goes to the back of the queue, behind requests already waiting.
					queueDownloadInfo.Enqueue(info);
				}
				else
				{
					Debug.LogError("다운로드 실패 : " + info.szName);
					bDownloadFailed = true;
				}

				// Clearing the slot lets UpdateAssetBundle dequeue the next request, which may be
				// this retry.
				curDownload = null;
			}
			else
			{
				if(info.nTryCount > 0)
				{
					if(GlobalValue.IsLog)
					{
						Debug.Log("다운로드 실패 : " + info.szName);
						Debug.Log("남은 다운로드 재시도 횟수 : " + (info.nTryCount - 1));
					}
					
					info.nTryCount--;
					
					queImageDownload.Enqueue(info);
				}
				else
				{
					Debug.LogError("다운로드 실패 : " + info.szName);
					bDownloadFailed = true;
				}
				
				curImageDownload = null;
				info = null;
			}
		}
		
		yield return true;
	}
	
	string AssetBundlePath(string szFileName, DownloadType eType, int nVer)
	{
		if(szFileName.Contains("/"))
		{
			int iIdx = szFileName.LastIndexOf("/") + 1;
			szFileName = szFileName.Substring(iIdx);
		}
		
		// Desktop default; Android and iOS replace it with the same folders CopyAssetBundles
		// writes to.
		string filePath = (Application.dataPath + "/../data/" + szFileName);
		
		// 안드로이드 버전
		if(Application.platform == RuntimePlatform.Android)
		{
			filePath = Application.persistentDataPath + "/data/" + szFileName;		
		}
		// iOS버전
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			filePath = Application.dataPath + "/../../Library/Caches/data/" + szFileName;
		}
	
		if( nVer > 0 )
	 	{
			bool bExist = System.IO.File.Exists(filePath);

			if(bExist)
			{
				filePath = "file://" + filePath;
				return filePath;
			}
		}

		if(eType == DownloadType.AssetBundle)
		{
			string szVersion = string.Empty;
			szVersion = NetInfo.ClientVersion.ToString();
			
			// iOS버전
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				filePath = string.Format(GlobalValue.szDownURL + szVersion + "/ios/" + szFileName);
			}
			// 안드로이드 버전
			else if(Application.platform == RuntimePlatform.Android)
			{
				filePath = string.Format(GlobalValue.szDownURL + szVersion + "/android/" + szFileName);
			}
			else
			{
				filePath = string.Format(GlobalValue.szDownURL + szVersion + "/data/" + szFileName);
			}
		}
		else
		{
			filePath = string.Format(GlobalValue.szDownURL + "common/" + szFileName);
		}
			
		return filePath;
	}
	
	/// <summary>
	/// Writes a response's bytes to the local cache under the file name after its last slash,
	/// creating the cache folder if needed, so AssetBundlePath can find the file later.
	/// </summary>
	void CopyAssetBundles(string szFileName, WWW www, int nVer)
	{
		if(szFileName.Contains("/"))
		{
			int iIdx = szFileName.LastIndexOf("/") + 1;
			szFileName = szFileName.Substring(iIdx);
		}
		
		string dirPath = Application.dataPath + "/../data";
		
		// 안드로이드 버전
		if(Application.platform == RuntimePlatform.Android)
		{
			dirPath = Application.persistentDataPath + "/data";			
		}
		// iOS버전
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			dirPath = Application.dataPath + "/../../Library/Caches/data";
		}
		
		string filePath = dirPath + "/" + szFileName;

		if(!System.IO.Directory.Exists(dirPath))
		{
			System.IO.Directory.CreateDirectory(dirPath);
		}
				
		bool bExist = System.IO.File.Exists(filePath);
			
		// A missing file is created through Append; an existing one is opened with Truncate so new
		// bytes replace the old. With a null www, the file is left empty.
		if(!bExist)
		{
			using(var fs = new FileStream(filePath, FileMode.Append))
			{
 				if(www != null)
 				{
					fs.Write(www.bytes, 0, www.bytes.Length);
					fs.Close();
				}
			}
		}
		else
		{
			using(var fs = new FileStream(filePath, FileMode.Truncate))
 			{
				if(www != null)
				{
					fs.Write(www.bytes, 0, www.bytes.Length);
					fs.Close();
				}
			}
		}
	}
	
	public void PreloadData(DownloadType eType, string szName)
	{
		PreloadData(eType, szName, 1, null, string.Empty);
	}
	
	/// <summary>
	/// Builds a DownloadInfo and queues it: asset bundles go to the bundle queue and open the
	/// loading panels, and everything else goes to the image queue. Update starts the download on a
	/// later frame.
	/// </summary>
	public void PreloadData(DownloadType eType, string szName, int nVer, GameObject goTarget, string szMethod)
	{		
		DownloadInfo newInfo = new DownloadInfo();
		newInfo.eType = eType;
		newInfo.szName = szName;
		newInfo.bLoaded = false;
		newInfo.data = null;
		newInfo.www = null;

		// Below -1, szName is used directly as the URL, with no cache lookup.
		if(nVer < -1)
		{
			newInfo.szURL = szName;
		}
		else
		{
			// 경로 설정
			newInfo.szURL = AssetBundlePath(szName, eType, nVer);
		}

		newInfo.nVer = nVer;
		newInfo.goTarget = goTarget;
		newInfo.szMethod = szMethod;
		
		if(eType == DownloadType.AssetBundle)
		{
			// 미리 다운받을 에셋 리스트에 넣어준다
			queueDownloadInfo.Enqueue(newInfo);
			// The count is reset to the current queue length rather than added to, so the progress
			// label measures from the latest enqueue.
			nReqDownCount = queueDownloadInfo.Count;
			
			if(nReqDownCount > 0)
			{
				// 로딩 패널을 켜준다
                if(goPanel)
					goPanel.gameObject.SetActive(true);

                if(goLoading)
					goLoading.gameObject.SetActive(true);
			}
		}
		else
		{
			queImageDownload.Enqueue(newInfo);
		}
	}
	
	/// <summary>
	/// Starts the version check that queues each changed or new file; preloadState stays Loading
	/// until both pipelines drain.
	/// </summary>
	public void PreloadFile()
	{
		ePreloadState = PreloadState.Loading;
		
		StartCoroutine(ReqPreloadFile());
	}
	
	IEnumerator ReqPreloadFile()
	{		
		// Holding bWorking false stops Update from seeing the still-empty queues and marking
		// Complete before the comparison below has queued anything.
		bWorking = false;
		bDownloadFailed = false;
		
		if(goLoading)
			goLoading.gameObject.SetActive(true);
		
		if(goPanel)
			goPanel.gameObject.SetActive(true);
		
		// 받아둔, 현재 버전의 파일을 읽어온다
		string szCur = GetXMLFilePath() + "VersionData.xml";

		// An existing local copy is read through a file URL; on any read error, curVersionData
		// keeps its previous contents.
		bool bExist = System.IO.File.Exists(szCur);
        if (bExist)
        {
            szCur = "file://" + szCur;
        }

		yield return StartCoroutine(ReqAssetsVerCurData(szCur));
		
		// 서버에서 받아올 VersionData.xml 의 경로 얻기
		string szNew;
        
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            szNew = GlobalValue.szDownURL + NetInfo.ClientVersion + "/ios/VersionData.xml";
        else if (Application.platform == RuntimePlatform.Android)
            szNew = GlobalValue.szDownURL + NetInfo.ClientVersion + "/android/VersionData.xml";
        else
            szNew = GlobalValue.szDownURL + NetInfo.ClientVersion + "/data/VersionData.xml";

		yield return StartCoroutine(ReqAssetsVerNewData(szNew));
		
		// Entries are matched by position, not by file name. With 3 stored entries and 5 on the
		// server, indices 0 to 2 are fetched only when the server's VerDate is newer, and indices
		// 3 and 4 are always queued.
		for(int i=0; i<newVersionData.Count; i++)
		{
			if(i < curVersionData.Count)
			{
				if(curVersionData[i].VerDate < newVersionData[i].VerDate)
				{
					// nVer -1 skips the cached copy in AssetBundlePath but still writes the new
					// bytes to the cache.
					PreloadData(newVersionData[i].downloadType, newVersionData[i].fileName, -1, null, string.Empty);
				}
			}
			else
			{
				// New entries use nVer 1, so an already cached file with that name is used instead
				// of being downloaded.
				PreloadData(newVersionData[i].downloadType, newVersionData[i].fileName);
			}
		}
		
		// Runs alongside the downloads and saves the server list once they finish.
		StartCoroutine(WriteVersionWhenLoaded());
	
	
		if(labelPercent)
		{
			labelPercent.text = string.Format("다운받을 파일 목록 가져오는 중...");
		}
			
		bWorking = true;
		
		yield return true;
	} 
	
	public void ReqData(DownloadType eType, string szName)
	{
		ReqData(eType, szName, 1, null, string.Empty);
	}
	
	
	/// <summary>
	/// When listDownloadInfo holds a loaded result with the same name, the result is sent to
	/// goTarget at once; otherwise a download is queued through PreloadData with the same
	/// arguments.
	/// </summary>
	public void ReqData(DownloadType eType, string szName, int nVer, GameObject goTarget, string szMethod)
	{		
		foreach(DownloadInfo data in listDownloadInfo)
		{
			if(data.szName == szName && data.data != null)
			{
				if(goTarget)
				{
					goTarget.SendMessage(szMethod, data.data);
				}
				// 파일 다운로드 요청하지 않음
				return;
			}
		}
		
		// 새로 추가된 에셋일 경우 다운 요청
		PreloadData(eType, szName, nVer, goTarget, szMethod);
	}
	
	/// <summary>
	/// Loads the stored version list; a failure leaves curVersionData as it was.
	/// </summary>
	IEnumerator ReqAssetsVerCurData(string szFile)
	{
		WWW www = new WWW(szFile);
		yield return www;
		
		if(www.error == null)
		{
			curVersionData = WWWUtil.ConvertXml<AssetsVerData>(www.bytes);
		}

		www.Dispose();
		www = null;
	
		yield return true;
	}
	
	/// <summary>
	/// Loads the server's version list. A failure sets bDownloadFailed, which keeps
	/// WriteVersionWhenLoaded from saving, and shows an error on the label.
	/// </summary>
	IEnumerator ReqAssetsVerNewData(string szFile)
	{
		WWW www = new WWW(szFile);
		yield return www;
							
		if(www.error == null)
		{
			newVersionData = WWWUtil.ConvertXml<AssetsVerData>(www.bytes);
		}
		else
		{
			bDownloadFailed = true;

			if(labelPercent)
				labelPercent.text = "서버와 통신에 문제가 발생하였습니다";
		}
		
		www.Dispose();
		www = null;

		yield return true;
	}
	
	/// <summary>
	/// Serializes newVersionData as indented UTF-8 XML over the stored VersionData.xml, in the list
	/// form that ConvertXml&lt;AssetsVerData&gt; reads back.
	/// </summary>
	IEnumerator WriteCurVersion()
	{
		string szPath = GetXMLFilePath() + "VersionData.xml";
		
		XmlSerializer ser = new XmlSerializer(typeof(List<AssetsVerData>));
		System.Xml.XmlTextWriter textWriter = new System.Xml.XmlTextWriter(szPath, System.Text.Encoding.UTF8);
		textWriter.Formatting = System.Xml.Formatting.Indented;
	
		ser.Serialize(textWriter, newVersionData);
		
		textWriter.Close();
		yield return true;
	}
	
	/// <summary>
	/// Polls each frame until IsLoaded, then saves the server list only if no download failed, so
	/// files are compared against the older stored list again on the next preload.
	/// </summary>
	IEnumerator WriteVersionWhenLoaded()
	{
		while(!IsLoaded())
			yield return null;

		if(!bDownloadFailed && queueDownloadInfo != null)
			yield return StartCoroutine(WriteCurVersion());
	}
	
	/// <summary>
	/// Returns the per-platform folder, with a trailing slash, that holds VersionData.xml, creating
	/// it if missing. Cached files live in its data subfolder, except on desktop, where both share
	/// dataPath/../data/.
	/// </summary>
	public string GetXMLFilePath()
	{
		string szPath = Application.dataPath + "/../data/";
		
		// 안드로이드 버전
		if(Application.platform == RuntimePlatform.Android)
		{
			szPath = Application.persistentDataPath + "/";
		}
		// iOS버전
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			szPath = Application.dataPath + "/../../Library/Caches/";
		}
		
		if(!Directory.Exists(szPath))
		{
			Directory.CreateDirectory(szPath);
		}
				
		return szPath;
	}
	
	/// <summary>
	/// True when the image pipeline has nothing queued and nothing in flight; IsBundleQueueEmpty
	/// does the same for the bundle pipeline.
	/// </summary>
	public bool IsImageQueueEmpty( )
	{
		if(queImageDownload.Count != 0 || curImageDownload != null)
		    return false;
		

        return true;
	}

    public bool IsBundleQueueEmpty()
    {
        if (queueDownloadInfo.Count != 0 || curDownload != null)
            return false;

        return true;
    }
}
