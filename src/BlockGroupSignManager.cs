/*
 * Hands out a fixed set of signs to block groups, and a sign's parent is the only record of
 * whether it is in use: a sign whose parent is this object is free. SetBlockGroupSignData moves
 * the first free sign under a group's MoveBlock_0 child and fills it in. RetakeBlockGroupSign
 * brings back the sign under a given group, and Reset brings back all of them.
 */
using UnityEngine;

public class BlockGroupSignManager : MonoBehaviour {
	
	private static BlockGroupSignManager sInstance = null;
	/// <summary>
	/// Returns the cached instance, otherwise the first one found in the scene, otherwise a new
	/// GameObject carrying a fresh component.
	/// </summary>
	public static BlockGroupSignManager GetInstance
	{
		get
		{
			if (GameObject.ReferenceEquals( sInstance, null))
			{
				sInstance = FindObjectOfType(typeof(BlockGroupSignManager)) as BlockGroupSignManager;
			}
	
			if (GameObject.ReferenceEquals( sInstance, null))
			{
				// code to make sure that BlockGroupSignManager exist in a scene
				GameObject go = new GameObject("BlockGroupSignManager");
				sInstance = go.AddComponent<BlockGroupSignManager>();
			}
			
			return sInstance;
		}
	}
	
	void OnApplicationQuit()
	{
		// release sInstance at exit.
		sInstance = null;
	}
	
	

	// Use this for initialization
	void Start () 
	{
		// Keeps an instance the accessor already cached instead of overwriting it.
		if( GameObject.ReferenceEquals(sInstance,null) )
		{
			sInstance = this;	
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void SetBlockGroupSignData( MoveBlockGroupLogic i_blockGroupLogic, int i_nStage, int i_nStageBlock )
	{
		// When every sign is in use the call returns without placing one.
		for( int i = 0; i < blockGroupSigns.Length; ++i )
		{
			//	Find empty one
			if( blockGroupSigns[i].transform.parent == transform )
			{
				MoveBlockLogic moveMoveblockLogic = i_blockGroupLogic.transform.FindChild("MoveBlock_0").gameObject.GetComponent<MoveBlockLogic>();
				blockGroupSigns[i].transform.parent = moveMoveblockLogic.transform;
				// The position is local to the MoveBlock_0 block, so the sign travels with it.
				blockGroupSigns[i].transform.localPosition = new Vector3( 50.0f, 250.0f, -0.5f );
				blockGroupSigns[i].SetSignData( i_nStage, i_nStageBlock );
				return;
			}
		}
	}
	
	public void RetakeBlockGroupSign( MoveBlockGroupLogic i_blockGroupLogic )
	{
		for( int i = 0; i < blockGroupSigns.Length; ++i )
		{
			//	Find Non-empty one
			if( blockGroupSigns[i].transform.parent != transform )
			{
				MoveBlockLogic moveMoveblockLogic = i_blockGroupLogic.transform.FindChild("MoveBlock_0").gameObject.GetComponent<MoveBlockLogic>();
				// Only the sign attached to this group's MoveBlock_0 comes back; if there is none,
				// nothing changes.
				if( blockGroupSigns[i].transform.parent == moveMoveblockLogic.transform )
				{
					blockGroupSigns[i].transform.parent = transform;
					blockGroupSigns[i].transform.localPosition = Vector3.zero;
					return;
				}
			}
		}
	}
	public void Reset()
	{
		for( int i = 0; i < blockGroupSigns.Length; ++i )
		{
			//	Find Non-empty one
			if( blockGroupSigns[i].transform.parent != transform )
			{
				blockGroupSigns[i].transform.parent = transform;
				blockGroupSigns[i].transform.localPosition = Vector3.zero;
			}
		}		
	}
	
	public BlockGroupSign[] blockGroupSigns;
}
