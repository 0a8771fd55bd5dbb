/*
 * Shows a friend's ranking record in a window and builds that friend's character, weapon and pet
 * models. SetStatusWindow fills the labels at once, requests the relay and helper textures,
 * destroys the previous models, then calls SetCharacter and SetPet. Each of those looks up a
 * resource-version row and gets the package from Resources, from a bundle already held by
 * AssetBundleManager, or from a download. Every path ends in a coroutine that instantiates the
 * package and places the models under the assigned transforms. The flags m_bLoadingChar and
 * m_bLoadingPet stay false while a load of that kind is running, so a new request is skipped until
 * the running one finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class FriendStatusWindow : MonoBehaviour 
{
	/// <summary>
	/// Parents for the instantiated models; the local positions set in the coroutines are relative
	/// to these transforms.
	/// </summary>
	public Transform friendCharacterTransform;
	public Transform friendWeaponTransform;
	public Transform friendPetTransform;
	
	public UILabel nickName;
	public UILabel weaponLevel;
	public UILabel petLevel;
	public UILabel characterLevel;
	
	public UILabel bestScore;
	public UILabel bestDist;
	public UILabel bestCombo;
	public Material emptyMat;

	/// <summary>
	/// Record currently shown. The load coroutines read it again when they finish, so they show the
	/// friend who is current at that moment.
	/// </summary>
	private RankInfo m_info;
	// The class and pet whose packages are loading; m_info may change to another friend meanwhile.
	private string m_szLoadingClassIndex;
	private string m_szLoadingPetIndex;
	
	/// <summary>
	/// Models currently displayed, kept so they can be destroyed before another friend's models are
	/// built.
	/// </summary>
	private GameObject m_character;
	private GameObject m_weapon;
	private GameObject m_pet;
	
	
	#region [Relay Class Get]
	/// <summary>
	/// These receive the downloaded relay and helper images, or emptyMat when the record names no
	/// texture.
	/// </summary>
	public UITexture textureRelay;
	public UITexture textureHelper1;
	public UITexture textureHelper2;
	#endregion
	
	#region [ Character and Pet Load ]
	/// <summary>
	/// Reused path buffer; each user clears it before appending. For example, bundle B is requested
	/// as "B.unity3d" and project resource R is loaded from "AssetBundles/R".
	/// </summary>
	private StringBuilder sbName = new StringBuilder();
	private readonly string BundleExtendsion = ".unity3d";
	private readonly string LocalPath	= "AssetBundles/";
	
	/// <summary>
	/// Prefixes joined with a resource name to find the character and weapon children inside a
	/// loaded package.
	/// </summary>
	private readonly string HeadCharcter = "Char_";
	private readonly string HeadPet 	= "pet_";
	private readonly string HeadWeapon 	= "Weapon_";
	
	private readonly string HeadPackage = "Char_package_";
	private readonly string HeadRelay 	= "Char_";
	private readonly string HeadHelper1 = "Helper_";
	private readonly string HeadHelper2 = "Helper_";
	
	private readonly string CharacterPackageSoundName = "Char_Sound";
	private readonly string CharacterPackageSkillName = "Char_Skill";
	private readonly string CharacterPackageCutScene  = "Char_Cutscene";
	private readonly string LayerLobby = "Lobby";
	private readonly string LayerGame = "Game";
	
	/// <summary>
	/// Starts true so the first SetCharacter call proceeds; it is false while a character load is
	/// under way.
	/// </summary>
	private bool m_bLoadingChar = true;
	public bool bLoadingChar
	{
		get
		{
			return m_bLoadingChar;
		}
	}
	
	private bool m_bLoadingPet  = true;
	public bool bLoadingPet
	{
		get
		{
			return m_bLoadingPet;
		}
	}
	#endregion
	
	
	public void SetStatusWindow(RankInfo info)
	{
		m_info = info;
		
		// The nickname stays empty when no friend entry's ID matches Uid; the first match wins.
		if(nickName)
		{
			nickName.text = string.Empty;
			foreach(KakaoFreindInfo kakaoInfo in UserInfoManager.GetInstance.listAppKakaoFriend)
			{
				if(kakaoInfo.szUserID.Equals(m_info.Uid))
				{
					nickName.text = kakaoInfo.szNickname;
					break;
				}
			}
		}
		
		if(characterLevel)
		{
			// Placeholder texts; the character and pet coroutines replace them once matching store
			// entries are found.
			characterLevel.text = GlobalText.GetInstance.GetLocalMessage(75);
		}
		
		if(weaponLevel)
		{
			weaponLevel.text = GlobalText.GetInstance.GetLocalMessage(76);
		}
		
		if(petLevel)
		{
			petLevel.text = GlobalText.GetInstance.GetTitleText(130);
		}
		
		if(bestScore)
		{
			bestScore.text = "0";
			// "{0:#,###}" adds group separators but prints nothing for zero, so zero is written as
			// "0" explicitly; 1234567 becomes "1,234,567".
			if (m_info.BestScore != 0)
			{
				bestScore.text = string.Format("{0:#,###}", m_info.BestScore);		
			}
			else
			{
				bestScore.text = "0";
			}
		}
		
		if(bestDist)
		{
			bestDist.text = "0";
			if (m_info.BestDistance != 0)
			{
				bestDist.text = string.Format("{0:#,###}", m_info.BestDistance);		
			}
			else
			{
				bestDist.text = "0";
			}
		}
		
		if(bestCombo)
		{
			bestCombo.text = "0";
			if (m_info.BestCombo != 0)
			{
				bestCombo.text = string.Format("{0:#,###}", m_info.BestCombo);		
			}
			else
			{
				bestCombo.text = "0";
			}
		}
		
		if (GlobalValue.IsLog) 
		{
			Debug.Log("Friend Info ::::: " + info);
		}
		
		
		// Removes the previous friend's models now, so they do not stay visible while the new ones
		// load.
		if(m_character)
		{
			Destroy(m_character);
		}
		
		if(m_weapon)
		{
			Destroy(m_weapon);
		}
		
		if(m_pet)
		{
			Destroy(m_pet);
		}
		
		
		// A non-empty texture name starts a download whose result is passed to the named method of
		// this component; an empty name shows emptyMat instead.
		if(!info.RelayClassTexture.Equals(string.Empty))
		{
			DownloadManager.GetInstance.ReqData(DownloadType.Texture, info.RelayClassTexture, 1, gameObject, "CompleteRelayTexture");
		}
		else
		{
			if(textureRelay)
			{
				textureRelay.material = emptyMat;
			}
		}
		
		if(!info.HelperTexture1.Equals(string.Empty))
		{
			DownloadManager.GetInstance.ReqData(DownloadType.Texture, info.HelperTexture1, 1, gameObject, "CompleteHelper1Texture");
		}
		else
		{
			if(textureHelper1)
			{
				textureHelper1.material = emptyMat;
			}
		}
		
		if(!info.HelperTexture2.Equals(string.Empty))
		{
			DownloadManager.GetInstance.ReqData(DownloadType.Texture, info.HelperTexture2, 1, gameObject, "CompleteHelper2Texture");
		}
		else
		{
			if(textureHelper2)
			{
				textureHelper2.material = emptyMat;
			}
		}
		
		// Either call returns without loading if a load of that kind is still running; a finished
		// download then notices the changed m_info and loads again.
		SetCharacter();
		SetPet();
	}
	
	#region [ Character and Pet Set ]
	/// <summary>
	/// Looks up the row for m_info.ClassIndex; when there is no row, the flag is restored and
	/// nothing is shown. m_szLoadingClassIndex keeps the requested class, so the completion step
	/// reads the same row even if m_info has changed.
	/// </summary>
	private void SetCharacter()
	{
		if(!m_bLoadingChar)
		{
			return;
		}
		
		m_bLoadingChar = false;
		
		sbName.Remove(0, sbName.Length);
		TableManager.CharResVerData charResVerData = GetCharResVerData(m_info.ClassIndex);
		if(null == charResVerData)
		{
			m_bLoadingChar = true;
			return;
		}
		m_szLoadingClassIndex = m_info.ClassIndex;
			
		// The PROJECT load type reads a prefab from Resources; any other type uses a cached bundle
		// or downloads one.
		if(charResVerData.nLoadType == (int)TableManager.ASSETBUNDLELOADTYPE.PROJECT)
		{
			GameObject gameObject = null;
			
			sbName.Append(LocalPath);
			sbName.Append(charResVerData.szResName);
			
			gameObject = Resources.Load(sbName.ToString()) as GameObject;
			
			if(gameObject)
			{
				GameCharacterPackageLoadComplete(gameObject);
			}
			else
			{
				// A missing resource reopens the loader and leaves the window without a character.
				m_bLoadingChar = true;
			}
		}
		else
		{
			AssetBundle assetBundle = AssetBundleManager.GetInstance.GetAssetBundle(charResVerData.szAssetBundleName);
			if(assetBundle != null)
			{
				GameCharacterPackageLoadComplete(assetBundle);
			}
			else
			{
				sbName.Remove(0, sbName.Length);
		 		sbName.Append(charResVerData.szAssetBundleName);
		 		sbName.Append(BundleExtendsion);
				
				// The flag stays false until the coroutine started by
				// GameCharacterPackageLoadComplete finishes with the downloaded bundle.
				DownloadManager.GetInstance.ReqData(DownloadType.AssetBundle, sbName.ToString(), 1, gameObject, "GameCharacterPackageLoadComplete");
			}
		}
		
		sbName.Remove(0, sbName.Length);
	}
	
	
	/// <summary>
	/// Mirrors SetCharacter for m_info.PetIndex, except that the whole package instance becomes the
	/// pet model.
	/// </summary>
	private void SetPet()
	{
		if(!m_bLoadingPet)
		{
			return;
		}
		
		m_bLoadingPet = false;
		
		TableManager.CharResVerData petResVerData = GetCharResVerData(m_info.PetIndex);
		
		if(null == petResVerData)
		{
			m_bLoadingPet = true;
			return;
		}
		m_szLoadingPetIndex = m_info.PetIndex;
		
		if(petResVerData.nLoadType == (int)TableManager.ASSETBUNDLELOADTYPE.PROJECT)
		{
			GameObject gameObject = null;
			
			// sbName is shared with SetCharacter, so it is cleared before the path is built here.
			sbName.Remove(0, sbName.Length);
			sbName.Append(LocalPath);
			sbName.Append(petResVerData.szResName);
			
			gameObject = Resources.Load(sbName.ToString()) as GameObject;
			

			if(gameObject)
			{
				GamePetPackageLoadComplete(gameObject);
			}
			else
			{
				m_bLoadingPet = true;
			}
		}
		else
		{
			AssetBundle assetBundle = AssetBundleManager.GetInstance.GetAssetBundle(petResVerData.szAssetBundleName);
			if(assetBundle != null)
			{
				GamePetPackageLoadComplete(assetBundle);
			}
			else
			{
				sbName.Remove(0, sbName.Length);
		 		sbName.Append(petResVerData.szAssetBundleName);
		 		sbName.Append(BundleExtendsion);
				
				DownloadManager.GetInstance.ReqData(DownloadType.AssetBundle, sbName.ToString(), 1, gameObject, "GamePetPackageLoadComplete");
			}
		}
	}
	
	/// <summary>
	/// The coroutine runs up to its final yield inside this call, so for Resources and cached
	/// bundles the model exists when SetCharacter returns.
	/// </summary>
	private void GameCharacterPackageLoadComplete(System.Object objectValue)
	{
		StartCoroutine("StartGameCharacterPackageLoadComplete", objectValue);
	}
	
	private IEnumerator StartGameCharacterPackageLoadComplete(System.Object objectValue)
	{
		GameObject gobject = null;
		
		// A prefab is instantiated directly. A bundle is first registered in AssetBundleManager
		// under the row's name, unless one is already there, so later requests for the same class
		// skip the download.
		if(objectValue is GameObject)
		{
			gobject = Instantiate((GameObject)objectValue) as GameObject;
		}
		else if(objectValue is AssetBundle)
		{
			TableManager.CharResVerData charResVerData = GetCharResVerData(m_szLoadingClassIndex);
			
			AssetBundle abPackage = AssetBundleManager.GetInstance.GetAssetBundle(charResVerData.szAssetBundleName);
			
			if(abPackage == null)
			{
				abPackage = (AssetBundle)objectValue;
				abPackage.name = charResVerData.szAssetBundleName;
				AssetBundleManager.GetInstance.InsertAssetBundle(abPackage);
			}
			
			// Another friend was shown during the download: his own package is loaded instead.
			if(m_szLoadingClassIndex != m_info.ClassIndex)
			{
				m_bLoadingChar = true;
				SetCharacter();
				yield break;
			}
			
			gobject = Instantiate(abPackage.mainAsset) as GameObject;
		}
		
		
		
		// The models are destroyed again because a download may finish after SetStatusWindow has
		// already shown other models.
		if(m_character)
		{
			Destroy(m_character);
		}
		
		if(m_weapon)
		{
			Destroy(m_weapon);
		}
		
		// The nickname is looked up again so it matches m_info at the time the coroutine finishes.
		if(nickName)
		{
			nickName.text = string.Empty;
			foreach(KakaoFreindInfo kakaoInfo in UserInfoManager.GetInstance.listAppKakaoFriend)
			{
				if(kakaoInfo.szUserID.Equals(m_info.Uid))
				{
					nickName.text = kakaoInfo.szNickname;
					break;
				}
			}
		}
		
		// Class index "0" means no character: the placeholder texts are restored and no model is
		// built.
		if(m_info.ClassIndex != "0")
		{
			if(characterLevel)
			{
				characterLevel.text = string.Empty;
				// Every match overwrites the label, so the last matching store item wins; with no
				// match the label stays empty.
				foreach(StoreItem storeItem in UserInfoManager.GetInstance.storeCharCollection.StoreItem )
				{
					if(storeItem.ClassIndex.Equals(m_info.ClassIndex))
					{
						characterLevel.text = storeItem.ClassName + "\nLv." + m_info.ClassLevel.ToString();
					}
				}
			}
			
			if(weaponLevel)
			{
				weaponLevel.text = string.Empty;
				foreach(WeaponItemInfo weaponItemInfo in UserInfoManager.GetInstance.wholeiteminfoCollection.WeaponItemInfo)
				{
					if(weaponItemInfo.WeaponIndex.Equals(m_info.WeaponIndex))
					{
						weaponLevel.text = weaponItemInfo.WeaponName + "\nLv." + m_info.WeaponLevel.ToString();
					}
				}
			}
			
			// Copies the child named "Char_" followed by the class's resource name; the weapon
			// child is named "Weapon_" + class name + "_" + weapon name.
			GameObject goGameChar = Instantiate(gobject.transform.FindChild(HeadCharcter + GetIndexMatchResDef(m_info.ClassIndex)).gameObject) as GameObject;
			goGameChar.transform.parent = friendCharacterTransform.transform;
			
			// These two resource names sit at x = -130 instead of -140; the weapon uses z = -2
			// against the character's -1.
			if(GetIndexMatchResDef(m_info.ClassIndex) == "Nakoruru" || GetIndexMatchResDef(m_info.ClassIndex) == "NakoruruBust")
			{
				goGameChar.layer = LayerMask.NameToLayer(LayerLobby);
				goGameChar.transform.localPosition = new Vector3(-130f, -59f, -1f);
				goGameChar.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			else
			{
				goGameChar.layer = LayerMask.NameToLayer(LayerLobby);
				goGameChar.transform.localPosition = new Vector3(-140f, -59f, -1f);
				goGameChar.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			goGameChar.name = "SpritePlayer";
			m_character = goGameChar;
			
			
			GameObject goGameWeapon = Instantiate(gobject.transform.FindChild(HeadWeapon + GetIndexMatchResDef(m_info.ClassIndex) + "_" + GetIndexMatchResDef(m_info.WeaponIndex)).gameObject) as GameObject;
			goGameWeapon.transform.parent = friendWeaponTransform.transform;
			
			if(GetIndexMatchResDef(m_info.ClassIndex) == "Nakoruru" || GetIndexMatchResDef(m_info.ClassIndex) == "NakoruruBust")
			{
				goGameWeapon.layer = LayerMask.NameToLayer(LayerLobby);
				goGameWeapon.transform.localPosition = new Vector3(-130f, -59f, -2f);
				goGameWeapon.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			else
			{
				goGameWeapon.layer = LayerMask.NameToLayer(LayerLobby);
				goGameWeapon.transform.localPosition = new Vector3(-140f, -59f, -2f);
				goGameWeapon.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			goGameWeapon.name = "PlayerWeapon";
			m_weapon = goGameWeapon;
		}
		else
		{
			if(characterLevel)
			{
				characterLevel.text = GlobalText.GetInstance.GetLocalMessage(75);
			}
			
			if(weaponLevel)
			{
				weaponLevel.text = GlobalText.GetInstance.GetLocalMessage(76);
			}
		}

		
		
		// The package copy is destroyed once its children have been copied out; a registered
		// bundle stays in AssetBundleManager.
		if(gobject)
		{
			Destroy(gobject);
		}

		// Reopens SetCharacter only after the model is built; until then further SetStatusWindow
		// calls skip loading the character, and the finished download loads the shown friend's.
		m_bLoadingChar = true;

		yield return true;
	}
	
	
	
	private void GamePetPackageLoadComplete(System.Object objectValue)
	{
		StartCoroutine("StartShopPetLoadComplete", objectValue);
	}
	
	/// <summary>
	/// Same flow as the character coroutine, including the check for a changed PetIndex after a
	/// download. When PetIndex is not "0", the package instance itself is positioned and kept as
	/// m_pet.
	/// </summary>
	private IEnumerator StartShopPetLoadComplete(System.Object objectValue)
	{
		
		GameObject gobject = null;
		
		if(objectValue is GameObject)
		{
			gobject = Instantiate((GameObject)objectValue) as GameObject;
		}
		else if(objectValue is AssetBundle)
		{
			TableManager.CharResVerData petResVerData = GetCharResVerData(m_szLoadingPetIndex);
			
			AssetBundle abPackage = AssetBundleManager.GetInstance.GetAssetBundle(petResVerData.szAssetBundleName);
			
			if(abPackage == null)
			{
				abPackage = (AssetBundle)objectValue;
				abPackage.name = petResVerData.szAssetBundleName;
				AssetBundleManager.GetInstance.InsertAssetBundle(abPackage);
			}
			
			if(m_szLoadingPetIndex != m_info.PetIndex)
			{
				m_bLoadingPet = true;
				SetPet();
				yield break;
			}
			
			gobject = Instantiate(abPackage.mainAsset) as GameObject;
		}
		
		if(m_pet)
		{
			Destroy(m_pet);
		}
		
		if(m_info.PetIndex != "0")
		{
			
			if(petLevel)
			{
				petLevel.text = GlobalText.GetInstance.GetTitleText(130);
				// The label starts from the title text and is overwritten by the last store pet
				// whose index matches.
				foreach(StoreItem storeItem in UserInfoManager.GetInstance.storePetCollection.StoreItem )
				{
					
					if(storeItem.PetIndex.Equals(m_info.PetIndex))
					{
						petLevel.text = storeItem.PetName + "\nLv." + m_info.PetLevel.ToString();
					}
				}
			}
			
			gobject.transform.parent = friendPetTransform.transform;
			gobject.transform.localPosition = new Vector3(-170f, -59f, -1f);
			gobject.transform.localScale = new Vector3(1f, 1f, 1f);
			gobject.layer = LayerMask.NameToLayer(LayerLobby);
			gobject.name = "PlayerPet";
		
			m_pet = gobject;
		}
		else
		{
			if(petLevel)
			{
				petLevel.text = GlobalText.GetInstance.GetTitleText(130);
			}
		}
		
		m_bLoadingPet = true;

		yield return true;
	}
	
	/// <summary>
	/// Casts the downloaded data to Texture2D and shows it through a new material using the
	/// "Unlit/Transparent Colored" shader; each call creates a new material.
	/// </summary>
	private void CompleteRelayTexture(System.Object data)
	{
		Texture2D texture2D = (Texture2D)data;
		
		if(textureRelay)
		{
			textureRelay.material = new Material (Shader.Find ("Unlit/Transparent Colored"));
			textureRelay.material.mainTexture = texture2D;
		}
	}
	
	private void CompleteHelper1Texture(System.Object data)
	{
		Texture2D texture2D = (Texture2D)data;
		
		if(textureHelper1)
		{
			textureHelper1.material = new Material (Shader.Find ("Unlit/Transparent Colored"));
			textureHelper1.material.mainTexture = texture2D;
		}
		
	}
	
	private void CompleteHelper2Texture(System.Object data)
	{
		Texture2D texture2D = (Texture2D)data;
		
		if(textureHelper2)
		{
			textureHelper2.material = new Material (Shader.Find ("Unlit/Transparent Colored"));
			textureHelper2.material.mainTexture = texture2D;
		}
	}
	#endregion
	
	/// <summary>
	/// Returns the "CharResVerData" row for an index string; SetCharacter and SetPet treat a null
	/// result as nothing to load.
	/// </summary>
	public TableManager.CharResVerData GetCharResVerData(string szIndex)
	{
		return TableManager.GetInstance.GetHashData<TableManager.CharResVerData>("CharResVerData", szIndex) as TableManager.CharResVerData;
	}
	
	/// <summary>
	/// Maps an index to the resource name used in child names and in choosing model positions.
	/// </summary>
	public string GetIndexMatchResDef(string szIndex)
	{
		TableManager.IdxMatchResNameDefData idxMatchResNameDefData = TableManager.GetInstance.GetHashData<TableManager.IdxMatchResNameDefData>("IdxMatchResNameDefData", szIndex) as TableManager.IdxMatchResNameDefData;
		return idxMatchResNameDefData.szResName;
	}
}
