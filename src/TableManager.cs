/*
 * Loads the game's CSV data tables and serves their rows by table name and key. One component,
 * found in the scene or created on demand and kept across scene loads, parses the table list
 * passed to Load. Each list row names a table type and a Resources path; the matching parser reads
 * that text asset, skips its two header lines and stores a Hashtable of rows in hashedData under
 * the asset's name. Map tables in dev mode, and the two index tables when no local asset exists,
 * are requested through DownloadManager instead and arrive later through the public FromWeb
 * callbacks. GetHashData, GetKeyArray and TableContainsKey read hashedData afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TableManager : MonoBehaviour {

	// CharResVerData.nLoadType: PROJECT loads from Resources/AssetBundles.
	public enum ASSETBUNDLELOADTYPE
	{
		PROJECT = 1
	};
	
	#region field declaration
	
	#region static field declaration
	/// <summary>
	/// volatile keeps the cached reference visible across threads; GetInstance itself takes no
	/// lock.
	/// </summary>
	private static volatile TableManager s_instance;
	#endregion
	
	
	#region private member field declaration
	private TextAsset tableList;
	/// <summary>
	/// Maps a table name to the Hashtable of its rows. It stays null until the first Load, so every
	/// getter needs Load to have run.
	/// </summary>
	private Hashtable hashedData;
	/// <summary>
	/// Counts the map tables loaded, excluding the one named FuryData. Load resets it, and both the
	/// local and the downloaded map loaders raise it.
	/// </summary>
	private int m_nMapDataQuantity;
	#endregion
	
	#endregion
	
	#region property declaration

	#region public member property declaration
	public int nMapDataQuantity
	{
		get{ return m_nMapDataQuantity; }
	}
	#endregion
	
	#region static property declaration
    /// <summary>
    /// Uses an existing TableManager in the loaded scenes and creates a new GameObject holding one
    /// only when none is found. The result is cached, so later calls skip the search.
    /// </summary>
    public static TableManager GetInstance
    {
       get{
		            if (s_instance == null){
		               s_instance = FindObjectOfType(typeof(TableManager)) as TableManager;
		            }
		            if(s_instance == null){
		               GameObject obj = new GameObject("TableManager");
		               s_instance = obj.AddComponent<TableManager>();
		            }
		            return s_instance;
       }
    }
	#endregion
	
	#endregion
	
	#region method declaration

	
	#region public member method declaration
	public void Awake()
	{
		// Keeps the manager and its loaded tables alive when scenes change.
		DontDestroyOnLoad(this);
	}
	
	// Use this for initialization
	public void Start () {		
	}
	
	/// <summary>
	/// objAssetBundle must be the table list as a string; for anything else the cast yields null
	/// and Split throws. Each call discards every earlier table before parsing. Downloads that Load
	/// starts finish after it returns, so their tables are absent until the callbacks run.
	/// </summary>
	public void Load( object objAssetBundle )
	{		
		if(hashedData != null)
		{
			// Keys are copied first because writing hashedData[key] while enumerating the
			// Hashtable would invalidate the enumerator.
			ArrayList keys = new ArrayList();
			
			foreach(DictionaryEntry Item in hashedData)
			{
				keys.Add(Item.Key);
			}
			
			foreach(object key in keys)
			{
				(hashedData[key] as System.Collections.Hashtable).Clear();		
				hashedData[key] = null;
			}
			hashedData.Clear();
			hashedData = null;
		}		

		m_nMapDataQuantity = 0;
		string strFolderPath = string.Empty;
		string data = objAssetBundle as string;

		hashedData = new Hashtable();
		
		string[] contents = data.Split('\n');
		// Starts at 2 to skip the two header lines. Each later row gives the download file name in
		// column 0, the table type in column 1 and the Resources path in column 2, so a row with
		// exactly two fields fails on token[2].
		for(int i = 2; i < contents.GetLength(0); ++i)
		{
		    string[] token = contents[i].Split(',');
			if( token.Length > 1)
			{
				if(strFolderPath.Equals(string.Empty))
				{
					// Drops the last character of the path, which is the '\r' left at the line end
					// when CRLF text is split on '\n'. For example, 'Map01\r' becomes
					// 'Tables/Map01'.
					token[2] = "Tables/" + token[2].Remove((token[2].Length - 1));
				}
				else
				{	
					token[2] = strFolderPath + "/" + token[2].Remove((token[2].Length - 1));
				}
				
				TextAsset tableAsset = Resources.Load( token[2] ) as TextAsset;
				// In dev mode, map tables are downloaded even when a local asset exists, and the
				// local asset is not parsed.
				if(token[1].Equals("MapData") && GlobalValue.DevMode != 0)
				{					
					string szFileName = token[0]+".txt";					
					// The callback is named by a string, so the string must match the public
					// method's name exactly.
					DownloadManager.GetInstance.ReqData(DownloadType.String,szFileName,-1,gameObject,"LoadMapDataTableFromWeb");
				}
				else if( !tableAsset )
				{
					if(token[1].Equals("IdxMatchResNameDefData"))
					{
						string szFileName = token[0]+".txt";
						DownloadManager.GetInstance.ReqData(DownloadType.String,szFileName,-1,gameObject,"LoadIdxMatchResNameDefDataTableFromWeb");
					}
					else if(token[1].Equals("CharResVerData"))
					{
						// The file name carries the client version: column 0 'CharRes' with
						// version 3 gives 'CharRes_V3.txt'.
						string szFileName = token[0]+"_V"+NetInfo.ClientVersion.ToString()+".txt";
						DownloadManager.GetInstance.ReqData(DownloadType.String,szFileName,-1,gameObject,"LoadCharResVerDataTableFromWeb");						
					}					
					else
					{						
						// Any other missing table is only logged, and Load continues with the next
						// row.
						Debug.LogError( "[Error]: " + token[2] + "doesn't exist!" );
					}
				}
				else
				{
					string[] tableContents = tableAsset.text.Split( '\n' );
					
					// A loaded asset whose type matches none of these branches is skipped without
					// a log message.
					if( token[1].Equals("GlobalTextData") )
					{
						LoadGlobalTextDataTable( tableAsset.name, tableContents );
					}
					else if( token[1].Equals("ShopItemData") )
					{
						LoadShopItemDataTable( tableAsset.name, tableContents );
					}
					else if( token[1].Equals("MapData") )
					{
						LoadMapDataTable( tableAsset.name, tableContents );
					}
					else if( token[1].Equals("WeaponData") )
					{
						LoadWeaponDataTable( tableAsset.name, tableContents );
					}
					else if( token[1].Equals("GameItemData") )
					{
						LoadGameItemDataTable( tableAsset.name, tableContents );
					}
					else if( token[1].Equals("TutorialListData") )
					{
						LoadTutorialListData( tableAsset.name, tableContents );
					}
					else if( token[1].Equals("TutorialScriptData") )
					{
						LoadTutorialScriptData( tableAsset.name, tableContents );
					}
					else if( token[1].Equals("ScrollSpeedData") )
					{
						LoadScrollSpeedData( tableAsset.name, tableContents );
					}
				}
			}
		}
	}
	
	//LOAD TABLE METHODS
	
	
	private void LoadGlobalTextDataTable(string textAssetName, string[] tableContents)
	{
		// Rows are keyed by the integer in column 0, while nID comes from column 1; GlobalText
		// re-keys them by nID. Lines with one field or none, such as a trailing empty line, are
		// skipped, and a duplicate column-0 key makes Add throw.
		Hashtable propertysHashtable = new Hashtable();
		
		for( int y = 2; y < tableContents.Length; ++y )
		{
		    string[] propertys = tableContents[y].Split( ',' );
						
			if( propertys.Length <= 1 ) continue;
			
			GlobalTextData data;
			data.nID = int.Parse( propertys[1] );
			data.szKor  = propertys[2];
			data.szEng = propertys[3];
			// The last column is kept as read, so any '\r' before the newline stays at the end of
			// szJpn.
			data.szJpn = propertys[4];

			propertysHashtable.Add( int.Parse( propertys[0] ), data );
		}
		
		// The table is stored under the asset's name, not the type from the list; a second table
		// with the same name makes Add throw.
		hashedData.Add( textAssetName, propertysHashtable );
	}
	
	/// <summary>
	/// Rows are keyed by the raw column-0 string, not a number. Columns 3 to 11 must parse as
	/// floats and column 12 as an int; otherwise Parse throws and the table is not added.
	/// </summary>
	private void LoadTutorialListData(string textAssetName, string[] tableContents)
	{		
		Hashtable propertysHashtable = new Hashtable();
		
		for( int y = 2; y < tableContents.Length; ++y )
		{
		    string[] propertys = tableContents[y].Split( ',' );
						
			if( propertys.Length <= 1 ) continue;
			
			TutorialListData data;
			data.szTitleID = propertys[1];
			data.szCommentID = propertys[2];
			data.fFingerPosX = float.Parse( propertys[3] );
			data.fFingerPosY = float.Parse( propertys[4] );
			data.fArrowPosX = float.Parse( propertys[5] );
			data.fArrowPosY = float.Parse( propertys[6] );
			data.fEndAreaCenterX = float.Parse( propertys[7] );
			data.fEndAreaCenterY  = float.Parse( propertys[8] );
			data.fEndAreaWidth = float.Parse( propertys[9] );
			data.fEndAreaHeight = float.Parse( propertys[10] );
			data.fDelayTime = float.Parse( propertys[11] );
			data.nEndBehaviour = int.Parse( propertys[12] );

			propertysHashtable.Add( propertys[0], data );
		}
		
		hashedData.Add( textAssetName, propertysHashtable );
	}
	/// <summary>
	/// Keyed by the column-0 string; column 3 is the last one, so any trailing '\r' remains in
	/// szJpn.
	/// </summary>
	private void LoadTutorialScriptData(string textAssetName, string[] tableContents)
	{		
		Hashtable propertysHashtable = new Hashtable();
		
		for( int y = 2; y < tableContents.Length; ++y )
		{
		    string[] propertys = tableContents[y].Split( ',' );
						
			if( propertys.Length <= 1 ) continue;
			
			TutorialScriptData data;
			data.szKor = propertys[1];
			data.szEng = propertys[2];
			data.szJpn = propertys[3];

			propertysHashtable.Add( propertys[0], data );
		}

		hashedData.Add( textAssetName, propertysHashtable );
	}
	
	/// <summary>
	/// Keyed by the column-0 integer; szTexture comes from the last column and keeps any trailing
	/// '\r'.
	/// </summary>
	private void LoadShopItemDataTable(string textAssetName, string[] tableContents)
	{		
		Hashtable propertysHashtable = new Hashtable();
		
		for( int y = 2; y < tableContents.Length; ++y )
		{
		    string[] propertys = tableContents[y].Split( ',' );
						
			if( propertys.Length <= 1 ) continue;
			
			TableManager.ShopItemData data;
			data.nPrice = int.Parse( propertys[1] );
			data.szName = propertys[2];
			data.szComment = propertys[3];
			data.szTexture = propertys[4];

			propertysHashtable.Add( int.Parse( propertys[0] ), data );
		}

		hashedData.Add( textAssetName, propertysHashtable );
	}	
	
	/// <summary>
	/// Download callback that parses the text like a local table. It stores the result under the
	/// fixed name IdxMatchResNameDefData and keys each row by the index string in column 1, not
	/// column 0.
	/// </summary>
	public void LoadIdxMatchResNameDefDataTableFromWeb(object i_objTextAsset)
	{		
		string strData = i_objTextAsset as string;
		string[] aContents = strData.Split( '\n' );			
		Hashtable hashPropertys = new Hashtable();

		for( int i = 2; i < aContents.Length; ++i )
		{
			string[] aProperties = aContents[i].Split( ',' );
			
			TableManager.IdxMatchResNameDefData data = new TableManager.IdxMatchResNameDefData();
			
			if( aProperties.Length <= 1 ) continue;
			
			data.szRow = aProperties[0];
			data.szIndex = aProperties[1];
			data.szResName = aProperties[2];
			
			hashPropertys.Add( data.szIndex, data );
		}

		hashedData.Add( "IdxMatchResNameDefData", hashPropertys );
	}
	
	/// <summary>
	/// Uses the same layout as the index table plus the asset bundle name in column 3 and the load
	/// type in column 4. int.Parse accepts a trailing '\r' as whitespace, so the last column parses
	/// even from CRLF text.
	/// </summary>
	public void LoadCharResVerDataTableFromWeb(object i_objTextAsset)
	{		
		string strData = i_objTextAsset as string;
		string[] aContents = strData.Split( '\n' );			
		Hashtable hashPropertys = new Hashtable();

		for( int i = 2; i < aContents.Length; ++i )
		{
			string[] aProperties = aContents[i].Split( ',' );
			
			TableManager.CharResVerData data = new TableManager.CharResVerData();
			
			if( aProperties.Length <= 1 ) continue;
			
			data.szRow = aProperties[0];
			data.szIndex = aProperties[1];
			data.szResName = aProperties[2];
			data.szAssetBundleName = aProperties[3];
			data.nLoadType = int.Parse(aProperties[4]);
			hashPropertys.Add( data.szIndex, data );
		}

		hashedData.Add( "CharResVerData", hashPropertys );
	}	
	
	/// <summary>
	/// Download counterpart of LoadMapDataTable. With no asset name available, the table name comes
	/// from the file's first line, which is also the first header line the loop skips.
	/// </summary>
	public void LoadMapDataTableFromWeb(object i_objTextAsset)
	{			
		if(GlobalValue.IsLog)
		{
			Debug.Log("LoadMapDataTableFromWeb Called! ");
		}
		string szData = i_objTextAsset as string;
		string[] aLineContents = szData.Split( '\n' );			
			
		// Splitting an already split line again gives the same line, so the table name is the
		// first line of the file without a trailing carriage return.
		string[] aContents = aLineContents[0].Split( '\n' );
		string szTextAssetName = aContents[0].TrimEnd( '\r' );
		Hashtable hashPropertys = new Hashtable();

		for(int i = 2; i < aLineContents.Length; ++i )
		{
			string[] aProperties = aLineContents[i].Split( ',' );
			
			if( aProperties.Length <= 1 ) continue;
			
			TableManager.MapData data;
			data.szBlockName = aProperties[1];
			data.bLoopStart = bool.Parse( aProperties[2] );

			hashPropertys.Add( int.Parse( aProperties[0] ), data );
		}

		hashedData.Add( szTextAssetName, hashPropertys );

	
		// Matches LoadMapDataTable, so the count comes out the same whichever way a map arrives.
		if(!szTextAssetName.Equals("FuryData"))
		{
			m_nMapDataQuantity ++;			
		}
	}
	
	/// <summary>
	/// Each row maps an integer block index to a block name and a loop-start flag. bool.Parse
	/// accepts only 'True' or 'False' in any letter case, with surrounding whitespace allowed.
	/// </summary>
	private void LoadMapDataTable(string textAssetName, string[] tableContents)
	{	
		Hashtable propertysHashtable = new Hashtable();
		
		for( int y = 2; y < tableContents.Length; ++y )
		{
		    string[] propertys = tableContents[y].Split( ',' );
						
			if( propertys.Length <= 1 ) continue;
			
			TableManager.MapData data;
			data.szBlockName = propertys[1];
			data.bLoopStart = bool.Parse( propertys[2] );

			propertysHashtable.Add( int.Parse( propertys[0] ), data );
		}

		hashedData.Add( textAssetName, propertysHashtable );
		
		if(!textAssetName.Equals("FuryData"))
		{
			m_nMapDataQuantity ++;			
		}
	}
	
	/// <summary>
	/// Keyed by the column-0 integer; range and speed are read with float.Parse, which uses the
	/// current culture's number format.
	/// </summary>
	private void LoadWeaponDataTable(string textAssetName, string[] tableContents)
	{		
		Hashtable propertysHashtable = new Hashtable();
		
		for( int y = 2; y < tableContents.Length; ++y )
		{
		    string[] propertys = tableContents[y].Split( ',' );
						
			if( propertys.Length <= 1 ) continue;
			
			TableManager.WeaponData data;
			data.szName = propertys[1];
			data.fRange = float.Parse( propertys[2] );
			data.fSpeed = float.Parse( propertys[3] );
			data.szSpritePath = propertys[4];

			propertysHashtable.Add( int.Parse( propertys[0] ), data );
		}

		hashedData.Add( textAssetName, propertysHashtable );
	}
	
	/// <summary>
	/// Columns 8 and 9 must be boolean text, and szItemName comes from the last column, keeping any
	/// trailing '\r'. The instance is built before the field-count check, so a skipped line just
	/// discards it.
	/// </summary>
	private void LoadGameItemDataTable(string textAssetName, string[] tableContents)
	{		
		Hashtable propertysHashtable = new Hashtable();
		
		for( int y = 2; y < tableContents.Length; ++y )
		{
		    string[] propertys = tableContents[y].Split( ',' );
			
			GameItemData data = new GameItemData();
			
			if( propertys.Length <= 1 ) continue;
			data.nHighGroup = int.Parse( propertys[1] );
			data.nMiddleGroup = int.Parse( propertys[2] );
			data.nUseType = int.Parse( propertys[3] );
			data.nFunctionType = int.Parse( propertys[4] );
			data.nGoldPrice = int.Parse( propertys[5] );
			data.nRubyPrice = int.Parse( propertys[6] );
			data.nMoneyType = int.Parse( propertys[7] );
			data.bIsShopShow = bool.Parse( propertys[8] );
			data.bIsMerge = bool.Parse( propertys[9] );
			data.szTexture = propertys[10];
			data.szItemName = propertys[11];

			propertysHashtable.Add( int.Parse( propertys[0] ), data );
		}

		hashedData.Add( textAssetName, propertysHashtable );
	}
	
	/// <summary>
	/// Public, unlike the other local parsers; maps each column-0 integer to an object holding the
	/// speed from column 1.
	/// </summary>
	public void LoadScrollSpeedData(string i_textAssetName, string[] i_aTableContents)
	{
		Hashtable hashPropertys = new Hashtable();
		
		for( int y = 2; y < i_aTableContents.Length; ++y )
		{
		    string[] aProperties = i_aTableContents[y].Split( ',' );
			
			ScrollSpeedData data = new ScrollSpeedData();
			
			if( aProperties.Length <= 1 ) continue;
			
			data.nSpeed = int.Parse( aProperties[1] );

			hashPropertys.Add( int.Parse( aProperties[0] ), data );
		}
		hashedData.Add( i_textAssetName, hashPropertys );		
	}
	
	#region GETTER/SETTER METHODS
	/// <summary>
	/// Returns null when the table or the key is missing; otherwise returns the stored row cast to
	/// T, which throws InvalidCastException if T is not the stored type. Struct rows come back
	/// boxed, so callers get a copy. Class rows are the stored instances, so edits to them change
	/// the table.
	/// </summary>
	public object GetHashData<T>( string strTableName , object Key )
	{		
		Hashtable table = hashedData[strTableName] as Hashtable;
		
		if(table != null)
		{		
			if (!table.ContainsKey (Key))
				return null;
		
			T lData = (T)table [Key];
			
			return lData;
		}
		
		return null;
	}
	
	/// <summary>
	/// Keys are sorted before they are returned, so integer keys come back in numeric order: 10, 2,
	/// 1 becomes 1, 2, 10. A table with mixed key types would make Sort throw. Returns null for an
	/// unknown table.
	/// </summary>
	public object[] GetKeyArray(string strTableName)
	{
		Hashtable table = hashedData[strTableName] as Hashtable;
		
		if( table != null )
		{
			ArrayList lKeyCollection = new ArrayList();

			foreach(DictionaryEntry data in table)
			{
				lKeyCollection.Add(data.Key);
			}
				
			lKeyCollection.Sort();
				
			return lKeyCollection.ToArray();
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns false for an unknown table instead of throwing, so callers can test a key before
	/// calling GetHashData.
	/// </summary>
	public bool TableContainsKey( string strTableName , object Key )
	{
		Hashtable table = hashedData[strTableName] as Hashtable;
		
		if( table == null ) return false;
		
		return table.ContainsKey(Key);
	}
		
	#endregion

	#endregion

	#region struct declaration
	/// <summary>
	/// In each row type, the PropertyIndex values equal the columns the loader reads the fields
	/// from; column 0 holds the key, so numbering starts at 1.
	/// </summary>
	public struct MapData
	{
		public enum PropertyIndex
		{
			BLOCKNAME = 1,
			LOOPSTART
		}
		
		public string szBlockName;
		public bool bLoopStart;
	}	
	
	public struct WeaponData
	{
		public enum PropertyIndex
		{
			NAME = 1,
			RANGE,
			SPEED,
			SPRITEPATH
		}
		
		public string szName;
		public float fRange;
		public float fSpeed;
		public string szSpritePath;
	}	
	
	public struct GlobalTextData
	{
		public enum PropertyIndex
		{
			ID = 1,
			KOR,
			ENG,
			JPN
		}		
		public int nID;
		public string szKor;
		public string szEng;
		public string szJpn;
	}
	
	public struct TutorialListData
	{
		public enum PropertyIndex
		{
			TitleID = 1,
			CommentID,
			FingerPosX,
			FingerPosY,
			ArrowPosX,
			ArrowPosY,
			EndAreaCenterX,
			EndAreaCenterY,
			EndAreaWidth,
			EndAreaHeight,
			DelayTime,
			EndBehaviour
		}	
		
		public string szTitleID;
		public string szCommentID;
		public float fFingerPosX;
		public float fFingerPosY;
		public float fArrowPosX;
		public float fArrowPosY;
		public float fEndAreaCenterX;
		public float fEndAreaCenterY;
		public float fEndAreaWidth;
		public float fEndAreaHeight;
		public float fDelayTime;
		public int nEndBehaviour;
	}	
	
	public struct TutorialScriptData
	{
		public enum PropertyIndex
		{
			Kor = 1,
			Eng,
			Jpn
		}	
		
		public string szKor;
		public string szEng;
		public string szJpn;
	}	
	
	public struct ShopItemData
	{
		public enum PropertyIndex
		{
			PRICE = 1,
			NAME,
			COMMENT,
			TEXTURE
		}
		
		public int nPrice;
		public string szName;
		public string szComment;
		public string szTexture;
	}	
	
	/// <summary>
	/// These are classes rather than structs, so rows returned by GetHashData are shared with the
	/// table.
	/// </summary>
	public class IdxMatchResNameDefData
	{
		public string szRow =  string.Empty;
		public string szIndex = string.Empty;
		public string szResName = string.Empty;
	}
	
	public class CharResVerData
	{
		public int nLoadType;
		public string szRow =  string.Empty;
		public string szIndex = string.Empty;
		public string szResName = string.Empty;
		public string szAssetBundleName = string.Empty;
	}
	
	public class GameItemData
	{
		public enum PropertyIndex
		{
			HIGHGROUP = 1,
			MIDDLEGROUP,
			USETYPE,
			FUNCTIONTYPE,
			GOLDPRICE,
			RUBYPRICE,
			MONEYTYPE,
			ISSHOPSHOW,
			ISMERGE,
			TEXTURE,
			ITEMNAME,
		}	
		
		public int nHighGroup;
		public int nMiddleGroup;
		public int nUseType;
		public int nFunctionType;
		public int nGoldPrice;
		public int nRubyPrice;
		public int nMoneyType;
		public bool bIsShopShow;
		public bool bIsMerge;
		public string szTexture;
		public string szItemName;
	}	
	
	public class ScrollSpeedData
	{
		public enum PropertyIndex
		{
			SPEED = 1,
		}
		
		public int nSpeed;
	}	
	#endregion

	#endregion
}
