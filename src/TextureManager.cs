/*
 * Fills UITextures with images, reading from a local cache folder when the file is there and
 * otherwise fetching it from ServerURL and saving the downloaded bytes into that folder.
 * AddDownloadTexture records a request and loads it at once, while RequestDownloadTexture loads
 * every recorded entry again, one after another. CheckImageFolder sets the folder path that
 * ReqLoadImage builds on, so both entry points call it first. GetInstance returns a scene
 * instance, creating one if none exists.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class DownloadTextureInfo
{
	public int				nState;
	public string			szURL;
	public UITexture		texImage;
}

//---------------------------------------------------------------------
// TextureManager Class
//---------------------------------------------------------------------
public class TextureManager : MonoBehaviour
{
	private static volatile TextureManager instance;

	string		szFolderName;
	List<DownloadTextureInfo> listDownloadTextures = new List<DownloadTextureInfo>();

	private string ServerURL = "http://images.example/";

	TextureManager () { }

	/// <summary>
	/// The getter first looks for an existing component in the scene and only then creates a new
	/// GameObject.
	/// </summary>
	public static TextureManager GetInstance
	{
		get
		{
			// instance 값이 null일 경우 싱글톤 객체를 생성한다. (최초 생성 시 이용됨)
			if(instance == null) {
				instance = (TextureManager)FindObjectOfType(typeof(TextureManager));
			}
			
			if (instance == null) {
				GameObject go = new GameObject ("TextureManager");
				instance = go.AddComponent<TextureManager> ();
			}
		 
			return instance;
		}
	}

	public void AddDownloadTexture(string szURL, UITexture texImage)
	{
		CheckImageFolder();

		DownloadTextureInfo info		= new DownloadTextureInfo();
		info.nState						= 0;
		info.szURL						= szURL;
		info.texImage					= texImage;

		listDownloadTextures.Add(info);

		StartCoroutine(ReqLoadImage(info.texImage, info.szURL));
	}

	/// <summary>
	/// Each entry waits for the previous one to finish. Entries whose texture target is gone are
	/// skipped.
	/// </summary>
	public IEnumerator RequestDownloadTexture()
	{
		CheckImageFolder();

		foreach (DownloadTextureInfo item in listDownloadTextures)
		{
			if (null != item.texImage)
			{
				yield return StartCoroutine(ReqLoadImage(item.texImage, item.szURL));
			}
		}
		yield return true;
	}

	void CheckImageFolder()
	{
		// The folder differs by platform; every other platform uses a folder next to the data
		// path. It is created when missing.
		szFolderName	 = Application.dataPath + "/../images";
		
		if (Application.platform == RuntimePlatform.Android)
		{
			szFolderName = Application.persistentDataPath + "/images";
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			szFolderName = Application.dataPath + "/../../Library/Caches/images";
		}
		
		if (!Directory.Exists(szFolderName))
		{
			Directory.CreateDirectory(szFolderName);
		}
	}

	IEnumerator ReqLoadImage(UITexture uiTexture, string szURL)
	{
		bool bExist				= false;
		string szPath			= szFolderName + "/" + szURL;
		// A name that resolves outside the cache folder, such as "../a.png", gives bCache false.
		// Such an image is still fetched from the server but never read from or written to the
		// cache.
		bool bCache				= IsInsideImageFolder(szPath);
		if (bCache && File.Exists(szPath))
		{
			bExist				= true;
			szURL				= "file://" + szPath;
		}
		else
		{
			szURL				= ServerURL + "images/" + szURL;
		}

		WWW www					= new WWW(szURL);
		
		yield return www;
		
		if (www.error == null)
		{
			if (uiTexture)
			{
				// Each successful load creates a new material holding the downloaded texture.
				uiTexture.material			= new Material(Shader.Find("Unlit/Transparent Colored"));
				uiTexture.material.mainTexture	= www.texture;
				uiTexture.color				= Color.white;
			}

			// The file is written only for server downloads whose path lies inside the cache
			// folder.
			if (!bExist && bCache)
			{
				using (FileStream fStream = new FileStream(szPath, FileMode.Create))
				{
					fStream.Write(www.bytes, 0, www.bytes.Length);
					fStream.Close();
				}
			}
		}
		
		www.Dispose();
		www						= null;
		
		yield return true;
	}

	private bool IsInsideImageFolder(string szPath)
	{
		try
		{
			// The trailing separator keeps a sibling such as "images2" from matching "images". Any
			// exception from resolving the path counts as outside.
			string szBase = Path.GetFullPath(szFolderName).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return Path.GetFullPath(szPath).StartsWith(szBase, System.StringComparison.Ordinal);
		}
		catch (System.Exception)
		{
			return false;
		}
	}
}
