/*
 * Loads character, weapon, relay character, helper and pet packages and attaches copies of them to
 * the game scene, the shop inventory window or the pet window. Each Attach method refreshes the
 * selected indices from the first UserInfo entry, checks and clears its loading flags, then calls
 * a Create method. That method looks the index up in the CharResVerData table and either loads a
 * prefab from Resources, passes an already cached AssetBundle, or asks DownloadManager for the
 * bundle file, naming a callback on this object. The LoadComplete callbacks instantiate the
 * package, pick children by built names, place them and set their loading flag back to true. The
 * ChangeRelay methods reuse the stored relay package to re-apply its sound, skill effect and cut
 * scenes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterManager : MonoBehaviour
{
	// Assetbundle을 쓸것인지를 판단하는 flag
	public static readonly bool bLoadAssetbundle;
	
	#region Update, Restart, Awake, Start
	// CharPackage FindObjectName
	readonly string BundleExtendsion = ".unity3d";
	/// <summary>
	/// Prefix for Resources.Load paths: a row whose szResName is "Foo" loads "AssetBundles/Foo".
	/// </summary>
	readonly string LocalPath = "AssetBundles/";
	// GameCharacter FindObjectName
	readonly string HeadCharcter = "Char_";
	/// <summary>
	/// Child lookups in a character package are built from these prefixes plus resource names from
	/// IdxMatchResNameDefData, e.g. "Char_" + character name for the body.
	/// </summary>
	readonly string HeadHelper = "Helper_";
	readonly string HeadPet = "pet_";
	readonly string HeadWeapon = "Weapon_";
	readonly string HeadPackage = "Char_package_";
	// CharacterPackage FindObjectName
	readonly string CharacterPackageSoundName = "Char_Sound";
	/// <summary>
	/// Optional sound and skill children and the required cut scene child that the game and relay
	/// handlers look for inside a character package.
	/// </summary>
	readonly string CharacterPackageSkillName = "Char_Skill";
	readonly string CharacterPackageCutScene= "Char_Cutscene";
	// HelperPackage FindObjectName
	readonly string HelperPackageHelper = "Helper";
	/// <summary>
	/// Children read from a helper package: the game helper, its button thumbnail, its skill cut-in
	/// and an optional sound holder.
	/// </summary>
	readonly string HelperPackageThumbnail = "Helper_Thumbnail";
	readonly string HelperPackageCutIn = "Helper_CutIn";
	readonly string HelperPackageSoundName = "Helper_Sound";
	// Layer
	readonly string LayerLobby = "Lobby";
	/// <summary>
	/// Layer names resolved with LayerMask.NameToLayer; only the lobby layer is assigned by the
	/// code below.
	/// </summary>
	readonly string LayerGame = "Game";
	
	// Check loading
	bool m_bLoadingShop = true;
	/// <summary>
	/// Each flag is true while its load is idle. An Attach call returns early while any flag it
	/// checks is false, clears the flags before requesting, and the matching LoadComplete handler
	/// or a skip branch sets them true again.
	/// </summary>
	bool m_bLoadingGame = true;
	bool m_bLoadingGameRelay = true;
	bool m_bLoadingGameHelper1 = true;
	bool m_bLoadingGameHelper2 = true;
	bool m_bLoadingGamePet = true;
	bool m_bLoadingShopPet = true;
	bool m_bLoadingPetWindow = true;
	bool m_bLoadingShopHelper1 = true;
	bool m_bLoadingShopHelper2 = true;
	
	// Attach position
	readonly Vector3 vShopInvenCharPos = new Vector3(35f, -55.0f, -1f);
	/// <summary>
	/// Shop helpers are placed at the character position and shop pets at the pet position, both
	/// local to the shop panel.
	/// </summary>
	readonly Vector3 vShopInvenPetPos = new Vector3(50f, 100.0f, -3f);
	readonly Vector3 vGameCharPos = new Vector3(-140f, -59.0f, -1f);
	/// <summary>
	/// Game-scene local positions under MovePlayer; the second pair is used for two specific
	/// character resource names. Each weapon position has the same x and y as its body position and
	/// differs only in z (-2 against -1).
	/// </summary>
	readonly Vector3 vGameNakoPos = new Vector3(-120f, -59.0f, -1f);
	readonly Vector3 vGameCharWeaponPos = new Vector3(-140f, -59.0f, -2f);
	readonly Vector3 vGameNakoWeaponPos = new Vector3(-120f, -59.0f, -2f);
	readonly Vector3 vAlterEgoScale = new Vector3(1.065f, 1.065f, 0);
	
	/// <summary>
	/// Shared builder for Resources paths and bundle file names; every Create method empties it
	/// before appending, so one request's text never mixes into the next.
	/// </summary>
	System.Text.StringBuilder sbName = new System.Text.StringBuilder();
	/// <summary>
	/// Selected indices; the character, weapon and pet ones are refreshed by Init, the helper ones
	/// are set by the Attach methods just before a helper request so the callbacks can read them
	/// back.
	/// </summary>
	string szSelectCharacterIndex = string.Empty;
	string szSelectWeaponIndex = string.Empty;
	string szSelectHelperIndex1 = string.Empty;
	string szSelectHelperIndex2 = string.Empty;
	string szSelectPetIndex = string.Empty;
	string szSelectPetWindowIndex = string.Empty;
	/// <summary>
	/// Indices for the relay character and weapon, copied into the selected indices by
	/// ChangeCharacter.
	/// </summary>
	string szRelayCharacterIndex = string.Empty;
	string szRelayWeaponIndex = string.Empty;
	/// <summary>
	/// Parent for cut scenes and the description image; both cut scene methods do nothing while
	/// this is null.
	/// </summary>
	public GameObject goGameUIPanel;
	public HelperPanel hpGameHelperPanel;
	
	/// <summary>
	/// Last instantiated game package; it is destroyed when a newer one arrives and otherwise kept
	/// inactive under this object.
	/// </summary>
	GameObject m_goGameCharacterPackage = null;
	GameObject m_goShopCharacterPackage = null;
	/// <summary>
	/// Relay package kept inactive after loading so the ChangeRelay methods can read its sound,
	/// skill and cut scene children later.
	/// </summary>
	GameObject m_goRelayCharacterPackage = null;
	GameObject m_goRelayCharacter = null;
	GameObject m_goRelayWeapon = null;
	GameObject m_goShopCharacter = null;
	GameObject m_goShopWeapon = null;
	GameObject m_goShopPet = null;
	UserInfo userInfo = null;
	MovePlayer movePlayer = null;
	MovePet movePet = null;
	GameObject goShopPanel = null;
	GameObject goPetWindow = null;

	private static CharacterManager sInstance = null;

	/// <summary>
	/// Returns the cached instance, else the first CharacterManager found in the scene, else a new
	/// GameObject named "CharacterManager" with the component added, so callers always get a
	/// non-null instance.
	/// </summary>
	public static CharacterManager GetInstance {
		get {
			if (sInstance == null) {
				sInstance = FindObjectOfType(typeof(CharacterManager)) as CharacterManager;
			}
			if (sInstance == null) {
				GameObject goParent = new GameObject("CharacterManager");
				sInstance = goParent.AddComponent<CharacterManager>();
			}
			return sInstance;
		}
	}

	/// <summary>
	/// Clears the static reference on quit; a later GetInstance call searches or creates again.
	/// </summary>
	void OnApplicationQuit()
	{
		sInstance = null;
	}

	
	public string selectCharacterIndex {
		get { return szSelectCharacterIndex; }
	}
	
	public string selectWeaponIndex {
		get { return szSelectWeaponIndex; }
	}

	public string selectPetIndex {
		get { return szSelectPetIndex; }
	}

	public string selectHelperIndex1 {
		get { return szSelectHelperIndex1; }
	}

	public string selectHelperIndex2 {
		get { return szSelectHelperIndex2; }
	}

	/// <summary>
	/// Registers this component as the instance only if none was cached yet. Objects named
	/// "MovePlayer" and "MovePet" must exist, because GameObject.Find returns null for a missing
	/// name and the chained GetComponent would then throw.
	/// </summary>
	void Start ()
	{
		if ( sInstance == null )
		{
			sInstance = this;
		}
		movePlayer = GameObject.Find( "MovePlayer" ).GetComponent< MovePlayer >();
		movePet = GameObject.Find( "MovePet" ).GetComponent< MovePet >();
		Init();
	}
	
	// 넉다운 되어서 킨텍스 넉백이 사라졌을 때
	public void ChangeCharacter()
	{
		// Makes the relay character and weapon the selected ones and switches the weapon sound to
		// the new weapon index.
		szSelectCharacterIndex = szRelayCharacterIndex;
		szSelectWeaponIndex = szRelayWeaponIndex;
		SoundManager.GetInstance.ChangeWeaponSound( szSelectWeaponIndex );		
	}
	
	/// <summary>
	/// Copies the indices from the first UserInfo entry and shows or hides the game pet. If that
	/// entry is null the method returns and the previous indices stay in place.
	/// </summary>
	public void Init()
	{
		InitStr();
		
		// The collection must hold at least one entry; index 0 is read without a count check.
		userInfo = ( UserInfo )( UserInfoManager.GetInstance.userinfoCollection.UserInfo[0] );
		if( userInfo == null ) return;
		
		szSelectCharacterIndex = userInfo.ClassIndex;
		szSelectWeaponIndex = userInfo.WeaponIndex;
		szSelectPetIndex = userInfo.PetIndex;
		szRelayCharacterIndex = userInfo.RelayClassIndex;
		szRelayWeaponIndex = userInfo.RelayWeaponIndex;

		// A pet index of "0" means no pet; guests and the tutorial also run without one, so the
		// pet object is hidden in all three cases.
		if(  szSelectPetIndex == "0" || GlobalValue.bGuest || GameManager.GetInstance.bTutorial  )
		{
			if( movePet != null )
			{
				movePet.gameObject.SetActive( false );
			}
		}
		else
		{
			if( movePet != null )
			{
				movePet.gameObject.SetActive( true );
			}	
		}
	}	
	#endregion
	
	#region Util
	/// <summary>
	/// Returns true for a null or empty string and false for anything else.
	/// </summary>
	bool CheckStringError( string szCheckTarget )
	{
		if( string.IsNullOrEmpty( szCheckTarget ) )
		{
		    return true;
		}
		return false;
	}
	
	void InitStr()
	{
		// Removing from 0 for the full length leaves the builder empty while keeping its capacity.
		sbName.Remove( 0, sbName.Length );	
	}		
	#endregion
	// ====================================================================================
	#region AttachCharacter
	public void AttachGameCharacters()
	{
		// Re-reads the user data first so the requests below use current indices, including helper
		// and relay fields of userInfo.
		Init();
		// If any of the five game loads is still in flight the whole call is ignored, so at most
		// one game attach sequence runs at a time.
		if( m_bLoadingGame == false ) return;
		if( m_bLoadingGameRelay == false ) return;
		if( m_bLoadingGameHelper1 == false ) return;
		if( m_bLoadingGameHelper2 == false ) return;
		if( m_bLoadingGamePet == false ) return;
		
		// All five flags are cleared together; each branch below either starts a request whose
		// handler sets its flag back, or sets the flag true at once when there is nothing to load.
		m_bLoadingGame = false;
		m_bLoadingGameRelay = false;
		m_bLoadingGameHelper1 = false;
		m_bLoadingGameHelper2 = false;
		m_bLoadingGamePet = false;
		
		// Tutorial and guest runs use a fixed character and weapon index, load no pet, relay or
		// helpers, and hide both helper buttons.
		if( GameManager.GetInstance.bTutorial || GlobalValue.bGuest )
		{
			szSelectCharacterIndex = "11201001";
			szSelectWeaponIndex = "21201001";
			m_bLoadingGameRelay = true;
			m_bLoadingGameHelper1 = true;
			m_bLoadingGameHelper2 = true;
			m_bLoadingGamePet = true;
			hpGameHelperPanel.helperButton[0].gameObject.SetActive( false );
			hpGameHelperPanel.helperButton[1].gameObject.SetActive( false );
		}
		else
		{
			// Create Pet
			if( szSelectPetIndex == "0" )
			{
				// Pet index "0" means no pet, so its flag is marked done without a request.
				m_bLoadingGamePet = true;
			}
			else
			{
				GetInstance.CreatePet( gameObject, "GamePetLoadComplete", szSelectPetIndex );
			}
			
			// Only an IsRelayClass value of 1 loads the relay package; any other value marks the
			// relay step done.
			if( userInfo.IsRelayClass == 1 )
			{
				GetInstance.CreateCharacterPackage( gameObject, "GameRelayCharactePackageLoadComplete", szRelayCharacterIndex );
			}
			else
			{
				m_bLoadingGameRelay = true;
			}
			
			// A helper is loaded only when its index is non-null, non-empty and not "0". The index
			// is stored first because GameHelperLoadComplete1 reads szSelectHelperIndex1 when the
			// asset arrives.
			if( userInfo.HelperIndex1 != null && !userInfo.HelperIndex1.Equals( string.Empty ) && !userInfo.HelperIndex1.Equals( "0" ) )
			{
				szSelectHelperIndex1 = userInfo.HelperIndex1;
				GetInstance.CreateHelperPackage( gameObject, "GameHelperLoadComplete1", userInfo.HelperIndex1 );
			}
			else
			{
				m_bLoadingGameHelper1 = true;
			}
			
			if( userInfo.HelperIndex2 != null && !userInfo.HelperIndex2.Equals( string.Empty ) && !userInfo.HelperIndex2.Equals( "0" ) )
			{
				szSelectHelperIndex2 = userInfo.HelperIndex2;
				GetInstance.CreateHelperPackage( gameObject, "GameHelperLoadComplete2", userInfo.HelperIndex2 );
			}
			else
			{
				m_bLoadingGameHelper2 = true;
			}
		}
		
		// The main character package is requested last in every branch, using the fixed index in
		// tutorial and guest runs.
		GetInstance.CreateCharacterPackage( gameObject, "GameCharacterPackageLoadComplete", szSelectCharacterIndex );
	}
	
	public void AttachShop( GameObject goTarget, int nNum )
	{
		// nNum 0 loads the shop character and pet, 1 and 2 load the first or second helper; any
		// other value only refreshes data and stores the panel.
		Init();
		// The handlers parent new objects under this panel and read its InvenWindow, so it is
		// stored before any request starts.
		goShopPanel = goTarget;
		
		if( nNum == 0 )
		{
			if( m_bLoadingShop == false ) return;
			if( m_bLoadingShopPet == false ) return;
			m_bLoadingShop = false;
			m_bLoadingShopPet = false;
			// Create Pet
			if( szSelectPetIndex == "0" )
			{
				m_bLoadingShopPet = true;
			}
			else
			{
				GetInstance.CreatePet( gameObject, "ShopPetLoadComplete", szSelectPetIndex );
			}
			
			// Create Character
			GetInstance.CreateCharacterPackage( gameObject, "ShopCharacterPackageLoadComplete", szSelectCharacterIndex  );
		}
		else if( nNum == 1 )
		{
			if( m_bLoadingShopHelper1 == false ) return;
			m_bLoadingShopHelper1 = false;
			// The helper index is taken straight from userInfo here and saved for
			// StartShopHelperPackageLoadComplete.
			szSelectHelperIndex1 = userInfo.HelperIndex1;
			
			if( szSelectHelperIndex1 != null && !szSelectHelperIndex1.Equals( string.Empty ) && !szSelectHelperIndex1.Equals( "0" ) )
			{
				GetInstance.CreateHelperPackage( gameObject, "ShopHelperPackageLoadComplete1", szSelectHelperIndex1 );
			}
			else
			{
				m_bLoadingShopHelper1 = true;
			}
		}
		else if( nNum == 2 )
		{
			if( m_bLoadingShopHelper2 == false ) return;
			m_bLoadingShopHelper2 = false;
			szSelectHelperIndex2 = userInfo.HelperIndex2;
			
			if( szSelectHelperIndex2 != null && !szSelectHelperIndex2.Equals( string.Empty ) && !szSelectHelperIndex2.Equals( "0" ) )
			{
				GetInstance.CreateHelperPackage( gameObject, "ShopHelperPackageLoadComplete2", szSelectHelperIndex2 );
			}
			else
			{
				m_bLoadingShopHelper2 = true;
			}
		}
	}
	
	void CreateHelperPackage( GameObject targetParent, string callBackMethodName, string p_szHelperIndex )
	{
		// Resolves the helper index to a resource row and delivers the asset to the named
		// callback. If no row exists it returns without a callback, so the caller's loading flag
		// stays false.
		InitStr();
		sbName.Remove( 0 , sbName.Length );
		TableManager.CharResVerData charResVerData = GetCharResVerData( p_szHelperIndex );
		if( charResVerData == null ) return;
		
		// Load type 1 reads a prefab from Resources; any other value goes through asset bundles.
		if(  charResVerData.nLoadType == 1  )
		{	// load Local
			GameObject gobject = null;
			sbName.Append( LocalPath );
			sbName.Append( charResVerData.szResName );
			gobject = Resources.Load( sbName.ToString() ) as GameObject;
			targetParent.SendMessage( callBackMethodName, gobject, SendMessageOptions.RequireReceiver );
		}	
		else
		{
			// A bundle already held by AssetBundleManager is passed straight to the callback
			// without downloading.
			AssetBundle ab = AssetBundleManager.GetInstance.GetAssetBundle( charResVerData.szAssetBundleName );
			if(  ab != null  )
			{
				targetParent.SendMessage( callBackMethodName, ab );
			}
			else
			{
				// The builder is emptied again because the local branch text is not used here; the
				// file name is the bundle name plus the extension.
				sbName.Remove( 0 , sbName.Length );
				sbName.Append( charResVerData.szAssetBundleName );
				sbName.Append( BundleExtendsion );
				// 없으면 웹서버에서 받아온다.
				DownloadManager.GetInstance.ReqData( DownloadType.AssetBundle, sbName.ToString(), 1, targetParent, callBackMethodName );			
			}
		}
	}
	
	public void AttachPetWindow( GameObject goTarget, string requestPetIndex ) 
	{
		// The pet window has its own flag, so it can load while shop or game loads are running.
		if (m_bLoadingPetWindow == false) return;

		m_bLoadingPetWindow = false;

		goPetWindow = goTarget;
		// Saved for StartPetWindowPetLoadComplete, which uses it to look up the bundle row.
		szSelectPetWindowIndex = requestPetIndex;

		GetInstance.CreatePet( gameObject, "PetWindowPetLoadComplete", szSelectPetWindowIndex );
	}
	
	
	// 데이터 검증과정 거친 후, assetbundle, resource folder를 call
	void CreateCharacterPackage( GameObject targetParent, string callBackMethodName, string p_szCharacterIndex )
	{
		// Same flow as the helper loader: a table lookup, then Resources for load type 1,
		// otherwise a cached bundle or a download request, with the result sent to the named
		// callback on targetParent.
		InitStr();
		sbName.Remove( 0 , sbName.Length );

		TableManager.CharResVerData charResVerData = GetCharResVerData( p_szCharacterIndex );

		if( charResVerData == null ) return;
		
		if(  charResVerData.nLoadType == 1  )
		{	// load Local
			GameObject gobject = null;
			sbName.Append( LocalPath );
			sbName.Append( charResVerData.szResName );
			
			gobject = Resources.Load( sbName.ToString() ) as GameObject;			
			// UnityEngine.Object converts to bool, true only for a live object, so a failed
			// Resources.Load sends no message and the caller's loading flag stays false.
			if( gobject == true )
			{
				targetParent.SendMessage( callBackMethodName, gobject, SendMessageOptions.RequireReceiver );
			}
		}
		else
		{
			AssetBundle ab = AssetBundleManager.GetInstance.GetAssetBundle( charResVerData.szAssetBundleName );
			if( ab != null )
			{
				targetParent.SendMessage( callBackMethodName, ab );
			}
			else
			{
				sbName.Remove( 0 , sbName.Length );
				sbName.Append( charResVerData.szAssetBundleName );
				sbName.Append( BundleExtendsion );
				// 없으면 웹서버에서 받아온다.
				DownloadManager.GetInstance.ReqData( DownloadType.AssetBundle, sbName.ToString(), 1, targetParent, callBackMethodName );			
			}	
		}
		// Leaves the shared builder empty for the next request.
		sbName.Remove( 0 , sbName.Length );
	}
	
	void CreatePet( GameObject targetParent, string callBackMethodName, string p_szPetIndex )
	{
		// Pet loading follows the same table lookup, Resources or bundle path and callback
		// delivery as the character loader.
		sbName.Remove( 0 , sbName.Length );
		TableManager.CharResVerData petResVerData = GetCharResVerData( p_szPetIndex );
		if( petResVerData == null )
		{
			return;
		}
		
		if(  petResVerData.nLoadType == 1  )
		{	// load Local
			GameObject gobject = null;
			sbName.Append( LocalPath );
			sbName.Append( petResVerData.szResName );
			
			gobject = Resources.Load( sbName.ToString() ) as GameObject;			
			if( gobject == true )
			{
				targetParent.SendMessage( callBackMethodName, gobject, SendMessageOptions.RequireReceiver );
			}
		}
		else
		{
			AssetBundle ab = AssetBundleManager.GetInstance.GetAssetBundle( petResVerData.szAssetBundleName );
			if( ab != null )
			{
				targetParent.SendMessage( callBackMethodName, ab );
			}
			else
			{
				sbName.Remove( 0 , sbName.Length );
				sbName.Append( petResVerData.szAssetBundleName );
				sbName.Append( BundleExtendsion );
				// 없으면 웹서버에서 받아온다.
				DownloadManager.GetInstance.ReqData( DownloadType.AssetBundle, sbName.ToString(), 1, targetParent, callBackMethodName );			
			}	
		}
		sbName.Remove( 0 , sbName.Length );
	}
	
	/// <summary>
	/// Runs the handler as a coroutine started by name; that StartCoroutine overload takes a single
	/// argument, here the delivered prefab or bundle.
	/// </summary>
	void GameCharacterPackageLoadComplete( System.Object objectValue )
	{
		StartCoroutine( "StartGameCharacterPackageLoadComplete", objectValue );
	}
	
	IEnumerator StartGameCharacterPackageLoadComplete( System.Object objectValue )
	{
		GameObject gobject = null;
		
		// A GameObject (from Resources) is instantiated directly. For an AssetBundle, a bundle
		// already registered under the row's name is preferred; otherwise the delivered one is
		// named and registered, then its mainAsset is instantiated.
		if( objectValue is GameObject )
		{
			gobject = GameObject.Instantiate( objectValue as GameObject ) as GameObject;
		}
		else if( objectValue is AssetBundle )
		{
			TableManager.CharResVerData charResVerData = GetCharResVerData( szSelectCharacterIndex );
			AssetBundle abPackage = AssetBundleManager.GetInstance.GetAssetBundle( charResVerData.szAssetBundleName );
			if(  abPackage == null  )
			{
				abPackage = ( AssetBundle )objectValue;
				abPackage.name = charResVerData.szAssetBundleName;
				AssetBundleManager.GetInstance.InsertAssetBundle( abPackage );
			}
			gobject = GameObject.Instantiate( abPackage.mainAsset ) as GameObject;	
		}
		else
		{
			Debug.Log( "Character AssetType Error" );
			yield return true;
		}
		
		#region Character를 create
		UserInfo ui = ( UserInfo )( UserInfoManager.GetInstance.userinfoCollection.UserInfo[0] );
		float attackSpeed = ui.AttackSpeed;
		// NaN or negative speeds fall back to 200, then the value becomes 1000 divided by it: 200
		// gives 5 and 500 gives 2. A speed of 0 passes the check and gives positive infinity.
		if( float.IsNaN(attackSpeed) || attackSpeed < 0) 
		{
			attackSpeed = 200;
		}
		attackSpeed = 1000 / attackSpeed;
		
		// delete GameCharacterPackage
		if( m_goGameCharacterPackage )
		{
			// Only one game package is kept; the previous one is destroyed before the new one is
			// stored.
			Destroy( m_goGameCharacterPackage );
		}
		m_goGameCharacterPackage = gobject;
		// Character
		GameObject goGameChar = GameObject.Instantiate( gobject.transform.FindChild( HeadCharcter + GetIndexMatchResDef( szSelectCharacterIndex ) ).gameObject ) as GameObject;
		goGameChar.transform.parent = movePlayer.transform;
		// Two specific resource names use the second position pair; all others use the default
		// one.
		if( GetIndexMatchResDef(szSelectCharacterIndex) == "Nakoruru" || GetIndexMatchResDef(szSelectCharacterIndex) == "NakoruruBust" )
		{
			goGameChar.transform.localPosition = vGameNakoPos;
		}
		else
		{
			goGameChar.transform.localPosition = vGameCharPos;
		}
		// Fixed names give the copies stable names under MovePlayer.
		goGameChar.name = "SpritePlayer";
		movePlayer.playerAnimState = goGameChar.GetComponent<PlayerAnimState>();
		// The component is checked with Unity's bool conversion; without it the index and speed
		// are not applied.
		if( movePlayer.playerAnimState )
		{
			movePlayer.playerAnimState.InsertIndex( szSelectCharacterIndex );
			movePlayer.playerAnimState.SetAttackSpeed( attackSpeed );				
		}
		
		// Weapon
		GameObject goGameWeapon = GameObject.Instantiate( gobject.transform.FindChild( HeadWeapon + GetIndexMatchResDef( szSelectCharacterIndex ) + "_" + GetIndexMatchResDef(szSelectWeaponIndex) ).gameObject ) as GameObject;
		goGameWeapon.transform.parent = movePlayer.transform;
		if( GetIndexMatchResDef(szSelectCharacterIndex) == "Nakoruru" || GetIndexMatchResDef(szSelectCharacterIndex) == "NakoruruBust" )
		{
			goGameWeapon.transform.localPosition = vGameNakoWeaponPos;
		}
		else
		{
			goGameWeapon.transform.localPosition = vGameCharWeaponPos;
		}
		goGameWeapon.name = "PlayerWeapon";
		movePlayer.weaponAnimState = goGameWeapon.GetComponent<WeaponAnimState>();
		if( movePlayer.weaponAnimState )
		{
			movePlayer.weaponAnimState.InsertIndex( szSelectCharacterIndex, szSelectWeaponIndex );
			movePlayer.weaponAnimState.SetAttackSpeed( attackSpeed );
		}
		
		#region Sound
		// The sound child is optional; when present its CharacterSound switches the active sounds.
		Transform tGoSound = gobject.transform.FindChild( CharacterPackageSoundName );
		if( tGoSound )
		{
			CharacterSound cs = tGoSound.GetComponent<CharacterSound>();
			if( cs )
			{
				cs.SwitchSound();	
			}	
		}
		#endregion
		#region SkillEffect
		Transform tGoSkill = gobject.transform.FindChild( CharacterPackageSkillName );
		if( tGoSkill )
		{
			EffectManager.GetInstance.SetSkillEffect( tGoSkill.gameObject );
		}
		#endregion
		#region CutScene
		// The cut scene child must exist because its gameObject is read without a check, while the
		// description image child is optional.
		SetCutScene( gobject.transform.FindChild( CharacterPackageCutScene ).gameObject );
		if( gobject.transform.FindChild( "Char_CutsceneImage" ) )
		{
			SetDescriptionCutScene( gobject.transform.FindChild( "Char_CutsceneImage" ).gameObject );
		}
		#endregion
		
		m_goGameCharacterPackage.transform.parent = this.transform;
		// 객체 자체를 사라지게 만들어, 만들어졌을 때 애니메이션이 실행되므로, disable함
		m_goGameCharacterPackage.SetActive( false );
		#endregion

		// The weapon sound is switched after the package is set up, then the game flag is
		// released.
		SoundManager.GetInstance.ChangeWeaponSound( szSelectWeaponIndex );
		
		// 로딩 true로 바꿈
		m_bLoadingGame = true;
		
		yield return true;
	}
	
	void GameRelayCharactePackageLoadComplete( System.Object objectValue )
	{
		StartCoroutine( "StartGameRelayCharactePackageLoadComplete", objectValue );	
	}
	
	/// <summary>
	/// Mirrors the main game handler but uses the relay indices and RelayAttackSpeed, stores the
	/// copies in MovePlayer's relay fields and leaves them inactive; sound, skill effect and cut
	/// scenes are applied later by the ChangeRelay methods.
	/// </summary>
	IEnumerator StartGameRelayCharactePackageLoadComplete( System.Object objectValue )
	{
		GameObject gobject = null ;
		
		if( objectValue is GameObject )
		{
			gobject = GameObject.Instantiate( objectValue as GameObject ) as GameObject;
		}
		else if( objectValue is AssetBundle )
		{			
			TableManager.CharResVerData charResVerData = GetCharResVerData( szRelayCharacterIndex );
			AssetBundle abPackage = AssetBundleManager.GetInstance.GetAssetBundle( charResVerData.szAssetBundleName );
			if(  abPackage == null  )
			{
				abPackage = ( AssetBundle )objectValue;
				abPackage.name = charResVerData.szAssetBundleName;
				AssetBundleManager.GetInstance.InsertAssetBundle( abPackage );
			}
			gobject = GameObject.Instantiate( abPackage.mainAsset ) as GameObject;	
		}
		else
		{
			Debug.Log( "Character AssetType Error" );
			yield return true;
		}
		
		#region Character를 create
		
		float attackSpeed; 
		UserInfo ui = ( UserInfo )( UserInfoManager.GetInstance.userinfoCollection.UserInfo[0] );
		// Same conversion as the main character: NaN or negative becomes 200, then 1000 divided by
		// the value.
		attackSpeed = ui.RelayAttackSpeed;
		if( float.IsNaN(attackSpeed) == true || attackSpeed < 0 )
		{
			attackSpeed = 200;
		}
		attackSpeed = 1000 / attackSpeed;
		if( m_goRelayCharacterPackage )
		{
			Destroy( m_goRelayCharacterPackage );
		}
		m_goRelayCharacterPackage = gobject;
		// Character
		GameObject goGameChar = GameObject.Instantiate( gobject.transform.FindChild( HeadCharcter + GetIndexMatchResDef( szRelayCharacterIndex ) ).gameObject ) as GameObject;
		goGameChar.transform.parent = movePlayer.transform;
		if( GetIndexMatchResDef(szRelayCharacterIndex) == "Nakoruru" || GetIndexMatchResDef(szRelayCharacterIndex) == "NakoruruBust" )
		{
			goGameChar.transform.localPosition = vGameNakoPos;
		}
		else
		{
			goGameChar.transform.localPosition = vGameCharPos;
		}
		goGameChar.name = "SpriteRelayPlayer";
		movePlayer.goRelayPlayer = goGameChar;
		// Unlike the main handler, the PlayerAnimState and WeaponAnimState components are required
		// here; they are used without a presence check.
		movePlayer.goRelayPlayer.GetComponent<PlayerAnimState>().InsertIndex( szRelayCharacterIndex );
		movePlayer.goRelayPlayer.GetComponent<PlayerAnimState>().SetAttackSpeed( attackSpeed );
		// The relay body and weapon stay inactive until something else under MovePlayer turns them
		// on.
		goGameChar.SetActive( false );
		
		// Weapon
		GameObject goGameWeapon = GameObject.Instantiate( gobject.transform.FindChild( HeadWeapon + GetIndexMatchResDef( szRelayCharacterIndex ) + "_" + GetIndexMatchResDef(szRelayWeaponIndex) ).gameObject ) as GameObject;
		goGameWeapon.transform.parent = movePlayer.transform;
		if( GetIndexMatchResDef(szRelayCharacterIndex) == "Nakoruru" || GetIndexMatchResDef(szRelayCharacterIndex) == "NakoruruBust" )
		{
			goGameWeapon.transform.localPosition = vGameNakoWeaponPos;
		}
		else
		{
			goGameWeapon.transform.localPosition = vGameCharWeaponPos;
		}
		goGameWeapon.name = "PlayerRelayWeapon";
		movePlayer.goRelayWeapon = goGameWeapon;
		movePlayer.goRelayWeapon.GetComponent<WeaponAnimState>().InsertIndex( szRelayCharacterIndex, szRelayWeaponIndex );
		movePlayer.goRelayWeapon.GetComponent<WeaponAnimState>().SetAttackSpeed( attackSpeed );
		goGameWeapon.SetActive( false );
		
		// The package is kept in m_goRelayCharacterPackage, inactive, for the ChangeRelay methods.
		m_goRelayCharacterPackage.transform.parent = this.transform;
		m_goRelayCharacterPackage.SetActive( false );
		#endregion
		// 로딩 true로 바꿈
		m_bLoadingGameRelay = true;

		yield return true;

	}
	
	void ShopCharacterPackageLoadComplete( System.Object objectValue )
	{
		StartCoroutine( "StartShopCharacterPackageLoadComplete", objectValue );
	}
	
	/// <summary>
	/// Builds the shop preview copies of the selected character and weapon and passes them to the
	/// panel's InvenWindow.
	/// </summary>
	IEnumerator StartShopCharacterPackageLoadComplete( System.Object objectValue )
	{
		GameObject gobject = null;
		
		if( objectValue is GameObject )
		{
			gobject = GameObject.Instantiate( objectValue as GameObject ) as GameObject;
		}
		else if( objectValue is AssetBundle )
		{
			TableManager.CharResVerData charResVerData = GetCharResVerData( szSelectCharacterIndex );
			AssetBundle abPackage = AssetBundleManager.GetInstance.GetAssetBundle( charResVerData.szAssetBundleName );
			if(  abPackage == null  )
			{
				abPackage = ( AssetBundle )objectValue;
				abPackage.name = charResVerData.szAssetBundleName;
				AssetBundleManager.GetInstance.InsertAssetBundle( abPackage );	
			}
			gobject = GameObject.Instantiate( abPackage.mainAsset ) as GameObject;	
		}
		else
		{
			Debug.Log( "Character AssetType Error" );
			yield return true;
		}
		
		#region Character를 create
		// Delete ShopCharacterPackage
		if( m_goShopCharacterPackage )
		{
			Destroy( m_goShopCharacterPackage );
		}

		m_goShopCharacterPackage = gobject;

		// Character
		GameObject goShopChar = GameObject.Instantiate( gobject.transform.FindChild( HeadCharcter + GetIndexMatchResDef( szSelectCharacterIndex ) ).gameObject ) as GameObject;
		goShopChar.name = "ShopSpritePlayer";
		// Shop copies go on the lobby layer.
		goShopChar.layer = LayerMask.NameToLayer( LayerLobby );
		PlayerAnimState pas = goShopChar.GetComponent<PlayerAnimState>();
		pas.InsertIndex( szSelectCharacterIndex );
		// Shop previews use GlobalValue.AttackSpeed as is, without the 1000-divided conversion
		// used in game.
		pas.SetAttackSpeed( GlobalValue.AttackSpeed );
		
		// "Weapon"+"_Char_Idx"+"_"+"Weapon_Idx"
		GameObject goShopWeapon = GameObject.Instantiate( gobject.transform.FindChild( HeadWeapon + GetIndexMatchResDef( szSelectCharacterIndex ) + "_" + GetIndexMatchResDef(szSelectWeaponIndex) ).gameObject ) as GameObject;
		goShopWeapon.layer = LayerMask.NameToLayer( LayerLobby );
		goShopWeapon.name = "ShopPlayerWeapon";
		WeaponAnimState was = goShopWeapon.GetComponent<WeaponAnimState>();
		was.InsertIndex( szSelectCharacterIndex, szSelectWeaponIndex );
		was.SetAttackSpeed( GlobalValue.AttackSpeed );		
		// 인벤창에 데이터 넘김
		if( goShopChar && goShopWeapon )
		{
			// The InvenWindow also receives whether the character uses one of the two alternate
			// resource names.
			InvenWindow iw = goShopPanel.GetComponent<InvenWindow>();
			if( iw )
			{
				bool isNako = false;
				if( GetIndexMatchResDef(szSelectCharacterIndex) == "Nakoruru" || GetIndexMatchResDef(szSelectCharacterIndex) == "NakoruruBust" )
				{
					isNako = true;
				}
				iw.SetCharacter( goShopChar, goShopWeapon, isNako );	
			}	
		}
		
		// After the body and weapon copies are made, the package itself is destroyed; the copies
		// are separate instances and survive it.
		if( m_goShopCharacterPackage )
		{
			Destroy( m_goShopCharacterPackage );
		}
		#endregion
		// 로딩 true로 바꿈
		m_bLoadingShop = true;
		
		yield return true;
	}
	
	void ShopHelperPackageLoadComplete1( System.Object objectValue )
	{
		// Starting the coroutine from an IEnumerator allows the second argument, the helper
		// number.
		StartCoroutine( StartShopHelperPackageLoadComplete( objectValue, 1 ) );
	}
	
	void ShopHelperPackageLoadComplete2( System.Object objectValue )
	{
		StartCoroutine( StartShopHelperPackageLoadComplete( objectValue, 2 ) );
	}
	
	/// <summary>
	/// nNum 1 reads the first helper index and any other value the second. A delivered prefab is
	/// used without copying, since only its "Helper/SpriteHelper" child is instantiated.
	/// </summary>
	IEnumerator StartShopHelperPackageLoadComplete( System.Object objectValue, int nNum )
	{
		GameObject gobject = null;
		string szSelectHelperIndex = nNum == 1 ? szSelectHelperIndex1 : szSelectHelperIndex2;
		int nIdx = nNum - 1;
		
		if( objectValue is GameObject )
		{
			gobject = ( GameObject )objectValue;
		}
		else if( objectValue is AssetBundle )
		{
			TableManager.CharResVerData helperResVerData = GetCharResVerData( szSelectHelperIndex );
			AssetBundle abPackage = AssetBundleManager.GetInstance.GetAssetBundle( helperResVerData.szAssetBundleName );
			if(  abPackage == null  )
			{
				abPackage = ( AssetBundle )objectValue;
				abPackage.name = helperResVerData.szAssetBundleName;
				AssetBundleManager.GetInstance.InsertAssetBundle( abPackage );	
			}
			gobject = abPackage.mainAsset as GameObject;
		}
		#region Character를 create	
		// The copied sprite is taken from the "SpriteHelper" child of the package's "Helper"
		// child.
		GameObject goShopHelper = GameObject.Instantiate( gobject.transform.FindChild( HelperPackageHelper ).transform.FindChild( "SpriteHelper" ).gameObject ) as GameObject;
		goShopHelper.transform.parent = goShopPanel.transform;
		goShopHelper.transform.localPosition = vShopInvenCharPos;
		goShopHelper.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		// Named "Helper_1" or "Helper_2" and put on the lobby layer before going to the
		// InvenWindow.
		goShopHelper.name = "Helper_" + nNum;
		goShopHelper.layer = LayerMask.NameToLayer( LayerLobby );
		

		if( goShopHelper )
		{
			InvenWindow iw = goShopPanel.GetComponent<InvenWindow>();
			if( iw )
			{
				iw.SetHelper( goShopHelper );
			}
			goShopHelper = null;
		}
		if( m_goShopCharacterPackage )
		{
			Destroy( m_goShopCharacterPackage );
		}
		#endregion
		// 로딩 true로 바꿈
		if( nNum == 1 )
		{
			// Releases the flag of the helper slot that was loaded.
			m_bLoadingShopHelper1 = true;
		}
		else
		{
			m_bLoadingShopHelper2 = true;
		}
		
		yield return true;
	}
	
	/// <summary>
	/// Public SendMessage targets for the two game helper requests; each passes its stored index
	/// and slot number.
	/// </summary>
	public void GameHelperLoadComplete1( System.Object objectValue )
	{
		GameHelperLoadComplete( objectValue, szSelectHelperIndex1, 1 );
	}
	
	public void GameHelperLoadComplete2( System.Object objectValue )
	{
		GameHelperLoadComplete( objectValue, szSelectHelperIndex2, 2 );
	}
	
	/// <summary>
	/// Runs synchronously. Slot number 1 or 2 becomes array index 0 or 1 in the helper panel's
	/// moveHelper, helperButton and helperCutIn arrays.
	/// </summary>
	void GameHelperLoadComplete( System.Object objectValue, string p_szHelperIndex, int p_nHelperNumber )
	{
		GameObject gobject = null;
		int nIdx = p_nHelperNumber - 1;
		if( objectValue is GameObject )
		{
			gobject = ( GameObject )objectValue;
		}
		else if( objectValue is AssetBundle )
		{
			TableManager.CharResVerData helperResVerData = GetCharResVerData( p_szHelperIndex );
			AssetBundle abPackage = AssetBundleManager.GetInstance.GetAssetBundle( helperResVerData.szAssetBundleName );
			if(  abPackage == null  )
			{
				abPackage = ( AssetBundle )objectValue;
				abPackage.name = helperResVerData.szAssetBundleName;
				AssetBundleManager.GetInstance.InsertAssetBundle( abPackage );
			}
			gobject = abPackage.mainAsset as GameObject;
		}
		else
		{
			Debug.Log( "Character AssetType Error" );
			return;
		}
		#region helper지워지기
		
		// Helper
		GameObject goGameHelper = GameObject.Instantiate( gobject.transform.FindChild( HelperPackageHelper ).gameObject ) as GameObject;
		// The helper copy is placed at x -1000 and then deactivated; the previous MoveHelper in
		// the same slot is destroyed and replaced.
		goGameHelper.transform.position = new Vector3( -1000.0f, 0.0f, 0.0f );
		goGameHelper.GetComponent<MoveHelper>().SetData( p_nHelperNumber );
		if( hpGameHelperPanel.moveHelper[nIdx] )
		{
			Destroy( hpGameHelperPanel.moveHelper[nIdx].gameObject );
		}
		hpGameHelperPanel.moveHelper[nIdx] = goGameHelper.GetComponent<MoveHelper>();
		hpGameHelperPanel.moveHelper[nIdx].name = "MoveHelper" + p_nHelperNumber.ToString();
		hpGameHelperPanel.helperButton[nIdx].moveHelper = goGameHelper.GetComponent<MoveHelper>();
		goGameHelper.gameObject.SetActive( false );
		
		
		// HelperThumbnail Resource
		GameObject goGameHelperThumbnail = GameObject.Instantiate( gobject.transform.FindChild( HelperPackageThumbnail ).gameObject ) as GameObject;
		// The old thumbnail on the slot's button is destroyed and the new one parented to that
		// button with a small local offset.
		if( hpGameHelperPanel.helperButton[nIdx].moveHelperThumbnail )
		{
			Destroy( hpGameHelperPanel.helperButton[nIdx].moveHelperThumbnail.gameObject );
		}
		goGameHelperThumbnail.transform.parent = hpGameHelperPanel.helperButton[nIdx].transform;
		goGameHelperThumbnail.transform.localPosition = new Vector3( 0.0f, 1.5f, 3.0f );
		goGameHelperThumbnail.transform.localScale = Vector3.one;
		hpGameHelperPanel.helperButton[nIdx].moveHelperThumbnail = goGameHelperThumbnail;
		
		
		// HelperSkillCutIn
		GameObject goGameHelperCutIn = GameObject.Instantiate( gobject.transform.FindChild( HelperPackageCutIn ).gameObject ) as GameObject;
		// The old cut-in in this slot is replaced; its exSprite is stored in the panel and the
		// object starts inactive.
		if( hpGameHelperPanel.helperCutIn.helperCutIn[nIdx] )
		{
			Destroy( hpGameHelperPanel.helperCutIn.helperCutIn[nIdx].gameObject );
		}
		goGameHelperCutIn.transform.parent = hpGameHelperPanel.helperCutIn.transform;
		goGameHelperCutIn.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
		goGameHelperCutIn.transform.localScale = Vector3.one;
		hpGameHelperPanel.helperCutIn.helperCutIn[nIdx] = 
			goGameHelperCutIn.GetComponent<exSprite>();
		goGameHelperCutIn.gameObject.SetActive( false );
		
		#region Sound
		Transform tGoSound = gobject.transform.FindChild( HelperPackageSoundName );
		if( tGoSound )
		{
			HelperSound hs = tGoSound.GetComponent<HelperSound>();
			if( hs )
			{
				// The sound holder is optional; SwitchSound receives the slot number.
				hs.SwitchSound( p_nHelperNumber );	
			}	
		}
		#endregion
		#endregion
		// 로딩 true로 바꿈
		if( p_nHelperNumber == 1 )
		{
			// Marks the game helper slot as loaded.
			m_bLoadingGameHelper1 = true;
		}
		else
		{
			m_bLoadingGameHelper2 = true;
		}
	}
	
	void ShopPetLoadComplete( System.Object objectValue )
	{
		StartCoroutine( "StartShopPetLoadComplete", objectValue );
	}
	
	/// <summary>
	/// Builds the shop pet copy under the shop panel, inactive and on the lobby layer, then hands
	/// it to the InvenWindow.
	/// </summary>
	IEnumerator StartShopPetLoadComplete( System.Object objectValue )
	{
		GameObject gobject = null;
		if( objectValue is GameObject )
		{
			gobject = GameObject.Instantiate( objectValue as GameObject ) as GameObject;
		}
		else if( objectValue is AssetBundle )
		{
			TableManager.CharResVerData petResVerData = GetCharResVerData( szSelectPetIndex );
			AssetBundle abPackage = (AssetBundle)(AssetBundleManager.GetInstance.GetAssetBundle( petResVerData.szAssetBundleName ));
			if(  abPackage == null  )
			{
				abPackage = ( AssetBundle)objectValue ;
				abPackage.name = petResVerData.szAssetBundleName;
				AssetBundleManager.GetInstance.InsertAssetBundle( abPackage );
			}
			
			gobject = GameObject.Instantiate( abPackage.mainAsset ) as GameObject;
		}
		else
		{
			Debug.LogError( objectValue );
		}
		#region character
		gobject.transform.parent = goShopPanel.transform;
		gobject.transform.localPosition = vShopInvenPetPos;
		gobject.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		gobject.layer = LayerMask.NameToLayer( LayerLobby );
		gobject.name = "PlayerPet";
		
		m_goShopPet = gobject;
		m_goShopPet.SetActive( false );
		
		// Shop창 만들고 캐릭터는 여기서 파괴, 인벤창은 댕글링으로 만들어놓는다.
		if( m_goShopPet )
		{
			InvenWindow iw = goShopPanel.GetComponent<InvenWindow>();
			if( iw )
			{
				iw.SetPet( m_goShopPet );
			}
			// The manager drops its reference after the handoff, leaving the pet to the
			// InvenWindow.
			m_goShopPet = null;
		}
		#endregion
		// 로딩 true로 바꿈
		m_bLoadingShopPet = true;
		yield return true;
	}
	
	void GamePetLoadComplete( System.Object objectValue )
	{
		// Runs the game pet setup directly rather than as a coroutine.
		StartGamePetLoadComplete( objectValue );
	}
	
	void StartGamePetLoadComplete( System.Object objectValue ) 
	{
		// A null delivery ends the pet load as done without attaching anything.
		if( objectValue == null )
		{

			m_bLoadingGamePet = true;
			return;
		}
		
		GameObject gobject = null;
		if( objectValue is GameObject )
		{
			gobject = GameObject.Instantiate( objectValue as GameObject ) as GameObject;
		}
		else if( objectValue is AssetBundle )
		{
			TableManager.CharResVerData petResVerData = GetCharResVerData( szSelectPetIndex );
			AssetBundle abPackage = ( AssetBundle)(AssetBundleManager.GetInstance.GetAssetBundle( petResVerData.szAssetBundleName ));
			if(  abPackage == null  )
			{
				abPackage = ( AssetBundle)objectValue ;
				abPackage.name = petResVerData.szAssetBundleName;
				AssetBundleManager.GetInstance.InsertAssetBundle( abPackage );
			}
			
			gobject = GameObject.Instantiate( abPackage.mainAsset ) as GameObject;
		}
		
		// No object was produced, so the load is marked done and nothing is attached.
		if( !gobject )
		{

			m_bLoadingGamePet = true;
			return;
		}

		if( movePet )
		{
			// An existing child named "PlayerPet" is destroyed so only one pet stays under
			// MovePet.
			Transform tfPet = movePet.transform.FindChild("PlayerPet");
			if( tfPet )
			{
				Destroy( tfPet.gameObject );
			}
			gobject.transform.parent = movePet.transform;
			// MovePet gets the pet's exSpriteAnimation, then the pet is placed 40 units below
			// MovePet's origin.
			movePet.esaAnimation = gobject.GetComponent<exSpriteAnimation>();
			gobject.transform.localPosition = new Vector3( 0.0f, -40f, -2.0f );
			gobject.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
			gobject.name = "PlayerPet";
		}
		
		// The flag is released even when MovePet is absent and the pet stayed unparented.
		m_bLoadingGamePet = true;		
	}
	
	void PetWindowPetLoadComplete( System.Object objectValue ) 
	{
		StartCoroutine( "StartPetWindowPetLoadComplete", objectValue );
	}

	/// <summary>
	/// Uses szSelectPetWindowIndex rather than the selected pet index, so the window can show any
	/// requested pet.
	/// </summary>
	IEnumerator StartPetWindowPetLoadComplete( System.Object objectValue )
	{
		GameObject gobject = null;

		if( objectValue is GameObject )
		{
			gobject = GameObject.Instantiate( objectValue as GameObject ) as GameObject;
		}
		else if( objectValue is AssetBundle )
		{
			TableManager.CharResVerData petResVerData = GetCharResVerData( szSelectPetWindowIndex );
			AssetBundle abPackage = ( AssetBundle)(AssetBundleManager.GetInstance.GetAssetBundle( petResVerData.szAssetBundleName ));
			if(  abPackage == null  )
			{
				abPackage = ( AssetBundle)objectValue ;
				abPackage.name = petResVerData.szAssetBundleName;
				AssetBundleManager.GetInstance.InsertAssetBundle( abPackage );
			}
			gobject = GameObject.Instantiate( abPackage.mainAsset ) as GameObject;
		}

		if( gobject )
		{
			gobject.transform.parent = goPetWindow.transform;
			
			gobject.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
		
		// The pet window's PetWindow receives the pet on the lobby layer, then the window flag is
		// released.
		if( goPetWindow )
		{
			PetWindow pw = goPetWindow.GetComponent<PetWindow>();
			gobject.layer = LayerMask.NameToLayer( LayerLobby );
			pw.SetPet( gobject );
		}
		m_bLoadingPetWindow = true;

		yield return true;
	}
	#endregion

	#region ChangeRelayInfo
	public void ChangeRelaySound()
	{
		// Each ChangeRelay method returns if no relay package exists; otherwise it activates the
		// package for the duration of the call and deactivates it again at the end.
		if( m_goRelayCharacterPackage == true )
		{
			m_goRelayCharacterPackage.SetActive( true );
		}
		else
		{
			return;
		}
		
		Transform tGoSound = m_goRelayCharacterPackage.transform.FindChild( CharacterPackageSoundName );
		if( tGoSound )
		{
			CharacterSound cs = tGoSound.GetComponent<CharacterSound>();
			if( cs )
			{
				// Switches to the relay package's sounds, the same way the game handler does for
				// the main package.
				cs.SwitchSound();	
			}	
		}
		m_goRelayCharacterPackage.SetActive( false );
	}
	public void ChangeRelaySkillEffect()
	{
		if( m_goRelayCharacterPackage == true )
		{
			m_goRelayCharacterPackage.SetActive( true );
		}
		else
		{
			return;
		}
		Transform tGoSkill = m_goRelayCharacterPackage.transform.FindChild( CharacterPackageSkillName );
		if( tGoSkill != null )
		{
			// Registers the relay package's skill child with EffectManager when present.
			EffectManager.GetInstance.SetSkillEffect( tGoSkill.gameObject );
		}		
		
		m_goRelayCharacterPackage.SetActive( false );		
	}
	public void ChangeRelayCutScene()
	{
		if( m_goRelayCharacterPackage == true )
		{
			m_goRelayCharacterPackage.SetActive( true );
		}
		else
		{
			return;
		}
		
		// The relay package must contain the cut scene child; the description image stays
		// optional.
		SetCutScene( m_goRelayCharacterPackage.transform.FindChild( CharacterPackageCutScene ).gameObject );
		if( m_goRelayCharacterPackage.transform.FindChild( "Char_CutsceneImage" ) )
		{
			SetDescriptionCutScene( m_goRelayCharacterPackage.transform.FindChild( "Char_CutsceneImage" ).gameObject );
		}
		
		m_goRelayCharacterPackage.SetActive( false );
	}
	#endregion
	// ====================================================================================
	#region CutScene
	public void SetCutScene( GameObject goNewCutScene )
	{		
		// Replaces the three UI cut scenes: for i = 0 the source child is "Char_Cutscene1" and it
		// replaces "CutScene1" under the UI panel. Each CutScene found is stored in
		// GameManager.cutScene[i] and positioned.
		if( goGameUIPanel == null || goNewCutScene == null )
		{
			return;		
		}
		for( int i = 0; i < 3; i++ )
		{
			// All three numbered children must exist in the source, since each gameObject is read
			// without a check.
			GameObject gobject = GameObject.Instantiate( goNewCutScene.transform.FindChild( CharacterPackageCutScene + ( i + 1 ).ToString() ).gameObject ) as GameObject;
			// 원래 SkillCutIn있으면 destroy
			Transform tGoCutScene = goGameUIPanel.transform.FindChild( "CutScene" + ( i + 1 ).ToString() );
			if( tGoCutScene )
			{
				GameObject.Destroy( tGoCutScene.gameObject );
			}
			gobject.transform.parent = goGameUIPanel.transform;
			gobject.name = "CutScene" + ( i + 1 ).ToString();
			// GameManager에 현재 CutScene 등록
			CutScene cs = gobject.GetComponent<CutScene>();
			if( cs )
			{
				GameManager.GetInstance.cutScene[i] = cs;
				cs.SetPosition();
			}
		}
	}
	
	/// <summary>
	/// Replaces the "Char_CutsceneImage" object under the UI panel's "CharDescriptionContent" child
	/// with a copy of the given object, resetting its local scale and position.
	/// </summary>
	void SetDescriptionCutScene( GameObject i_cutScene )
	{
		if( goGameUIPanel == null || i_cutScene == null )
		{
			return;		
		}
		
		Transform desriptionParent = goGameUIPanel.transform.FindChild( "CharDescriptionContent" );
		
		GameObject gobject = GameObject.Instantiate( i_cutScene ) as GameObject;
		// 원래 SkillCutIn있으면 destroy
		Transform tGoCutScene = desriptionParent.FindChild( "Char_CutsceneImage" );
		if( tGoCutScene )
		{
			GameObject.Destroy( tGoCutScene.gameObject );
		}
		gobject.transform.parent = desriptionParent;
		gobject.name = "Char_CutsceneImage";	
		gobject.transform.localScale = Vector3.one;
		gobject.transform.localPosition = Vector3.zero;
	}
	#endregion
	#region DataControll , GetData
	/// <summary>
	/// Reverse lookup by scanning every row of IdxMatchResNameDefData; the first row whose resource
	/// name equals the argument gives the index, and no match returns null.
	/// </summary>
	public string GetNameMatchResDefIndex( string szCharacterName )
	{
		object[] objs = TableManager.GetInstance.GetKeyArray( "IdxMatchResNameDefData" );
		TableManager.IdxMatchResNameDefData ilrData = null;
		foreach( object obj in objs )
		{
			ilrData = TableManager.GetInstance.GetHashData<TableManager.IdxMatchResNameDefData>( 
				"IdxMatchResNameDefData", obj ) as TableManager.IdxMatchResNameDefData;

			if( ilrData == null ) continue;

			if( ilrData.szResName == szCharacterName )
			{
				return ilrData.szIndex;
			}
		}
		return null;
	}

	public TableManager.CharResVerData GetCharResVerData( string szIndex )
	{
		// Returns the resource row for an index, or whatever the table returns for an unknown key;
		// the Create methods treat null as "nothing to load".
		return TableManager.GetInstance.GetHashData<TableManager.CharResVerData>( "CharResVerData", szIndex ) as TableManager.CharResVerData;
	}
	
	public string GetIndexMatchResDef( string szIndex )
	{
		TableManager.IdxMatchResNameDefData ilrData = 
			TableManager.GetInstance.GetHashData<TableManager.IdxMatchResNameDefData>(
			"IdxMatchResNameDefData", szIndex ) as TableManager.IdxMatchResNameDefData;
		
		// The row is read without a null check, so an index with no row throws here; every child
		// name lookup depends on this mapping.
		return ilrData.szResName;
	}

	#endregion
}
