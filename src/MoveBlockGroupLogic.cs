/*
 * Runs one group of moving road blocks. Init finds the child blocks named MoveBlock_0 upward,
 * initializes each block, and fills each gap of 150 units or more with a generated SafeBlock; it
 * also sums the group's span into groupLength. Update spawns the next group through GameFrame once
 * the player has run far enough past this one. It also makes the safe blocks blink, but only while
 * the group is at the scene root and the game is not paused, waiting or dead. MoveToNextBlockGroup
 * then places this group after its tail group, using that group's groupLength.
 */
using UnityEngine;
using System.Collections;

public class MoveBlockGroupLogic : MonoBehaviour
{
	[System.NonSerialized]
	public	MoveBlockLogic[]	groupBlocks;

	private MoveBlockGroup 		moveBlockGroup;
	/// <summary>
	/// Holds the SafeBlock objects Init creates; Update fades their sprites and SetActiveSafeArea
	/// shows or hides them.
	/// </summary>
	private ArrayList			m_aSafeArea;

	private GameFrame 			gameFrame;
	private GameObject 			m_gObjMovePlayer;

	/// <summary>
	/// Alpha change per second, so a ramp from 0 to 1 takes 0.7 s; Update flips the sign at each
	/// end, giving a 1.4 s blink cycle.
	/// </summary>
	private			float		m_fSafeAlphaDelta = 1.0f / 0.7f;
	private			bool		m_bSafeBlockBlink;
	private float				m_fSafeAreaAlpha;

	private	GameObject			m_gObjStageSign;

	/// <summary>
	/// Width of the group from its leftmost block start to its rightmost block end, plus
	/// nextGroupDistance; MoveToNextBlockGroup uses it as the spacing between groups.
	/// </summary>
	private float 				fGroupLength;
	public float				groupLength {
		get { return fGroupLength; }
	}

	/// <summary>
	/// The group this one is placed behind; Update only checks the spawn distance while it is set.
	/// </summary>
	private MoveBlockGroupLogic		m_tailMoveBlockGroup;
	public MoveBlockGroupLogic tailMoveBlockGroup {
		get { return m_tailMoveBlockGroup; }
		set { m_tailMoveBlockGroup = value; }
	}

	private bool m_bInitialized = false;
	/* 초기화하는 지 */
	public bool initialized {
		get { return m_bInitialized; }
		set { m_bInitialized = value; }
	}

	void Awake()
	{
		moveBlockGroup = GetComponent<MoveBlockGroup>();
	}

	void Start()
	{
		Init();
	}

	/// <summary>
	/// 중복 Initialize가 발생하면 search 비용이 대량 발생하중
	/// 따라서....(한큐에 find 하는게 아니라......) 찾는 비용 최소화해서 initialize
	/// </summary>
	public void Init()
	{
		// A repeat call returns at once, so the child search and safe-block creation happen only
		// once unless initialized is reset.
		if (m_bInitialized)
			return;

		groupBlocks = new MoveBlockLogic[0];

		m_bInitialized = true;
		
		m_gObjMovePlayer = GameObject.Find("MovePlayer");
		FindChildrenBlock();							// MoveBlockLogic[] groupBlocks 초기화

		fGroupLength = 0.0f;


		int nBlockCount = groupBlocks.GetLength(0);
		float[] aStartXPos = new float[nBlockCount];		// i RoadBlock 시작 X좌표
		float[] aEndXPos = new float[nBlockCount];		// i RoadBlock 끝 X좌표
		m_aSafeArea = new ArrayList(nBlockCount);

		int i = 0;
		GameObject gameObject = null;
		MoveBlockLogic prevBlock = null;
		foreach(MoveBlockLogic moveBlock in groupBlocks)
		{
			if (moveBlock == null) continue;

			moveBlock.Init();

			if (i > 0)
			{
				// Gap between this block's start and the previous block's end, both in group-local
				// x.
				float fDistance = moveBlock.transform.localPosition.x - aEndXPos[i-1];
				if (fDistance >= 150f)
				{

					gameObject = CreateSafeBlock(fDistance, aEndXPos[i-1], prevBlock);

					if (gameObject != null)
					{
						// Setting parent keeps the world position, so the safe block stays where
						// CreateSafeBlock put it but now moves with the block before it.
						gameObject.transform.parent = prevBlock.transform;
						m_aSafeArea.Add(gameObject);
					}
				}
			}
			
			GameObject roadCenterSprite = moveBlock.transform.FindChild("SpriteCenter").gameObject;
			aStartXPos[i] = moveBlock.transform.localPosition.x;
            // End x is start plus tile count times tile width, e.g. start 0, 3 tiles of width 100
            // gives 300; a next block at 600 leaves a 300 gap.
            aEndXPos[i] = aStartXPos[i] + moveBlock.RoadBlockCount * roadCenterSprite.GetComponent<exSprite>().width;

			prevBlock = moveBlock;
			i++;
		}

		// A gap to the next group from 150 to 700 units, both ends included, gets a trailing safe
		// block after the last counted block.
		if (moveBlockGroup.nextGroupDistance >= 150f && moveBlockGroup.nextGroupDistance <= 700f)
		{
			gameObject = CreateSafeBlock(moveBlockGroup.nextGroupDistance, aEndXPos[i-1], prevBlock);
		
			if (gameObject != null)
			{
				gameObject.transform.parent = prevBlock.transform;
				m_aSafeArea.Add(gameObject);
			}
		}

		// Null entries don't advance i, so trimming to i drops unused zero slots before taking the
		// min and max.
		System.Array.Resize(ref aStartXPos, i);
		System.Array.Resize(ref aEndXPos, i);
		float fMin = Mathf.Min(aStartXPos);
		float fMax = Mathf.Max(aEndXPos);
		
		// E.g. starts {0, 600}, ends {300, 900} and nextGroupDistance 200 give (900 - 0) + 200 =
		// 1100.
		fGroupLength = (fMax - fMin) + moveBlockGroup.nextGroupDistance;

		gameFrame = GameObject.Find("GameFrame").GetComponent<GameFrame>();

		// Safe blocks start hidden; OnEnable shows them when BlockGroupManager asks for it.
		SetActiveSafeArea(false);
	}

	void OnEnable()
	{
		// On the first enable this runs before Start, when m_aSafeArea is still null, so nothing
		// changes until a later enable.
		if (BlockGroupManager.GetInstance.showSafeArea)
		{
			SetActiveSafeArea(true);
		}
		else
		{
			SetActiveSafeArea(false);
		}
	}

    private GameObject CreateSafeBlock(float i_fDistance, float i_fEndX, MoveBlockLogic i_moveBlock)
    {
		GameObject gameObject = Instantiate(Resources.Load("Prefabs/BlockGroups/SafeBlock")) as GameObject;
        gameObject.name = "SafeBlock";
        
		float fBlockWidth = gameObject.transform.FindChild("SpriteCenter").gameObject.GetComponent<exSprite>().width;

		MoveBlockLogic moveBlockLogic = gameObject.GetComponent<MoveBlockLogic>();

		// Tile count is the gap divided by tile width, rounded; e.g. a 150 gap with width 400
		// rounds to 0, and the object is destroyed and null returned.
		moveBlockLogic.RoadBlockCount = Mathf.Round(i_fDistance / fBlockWidth);
        if (moveBlockLogic.RoadBlockCount < 1f)
        {
            GameObject.Destroy(gameObject);
            return null;
        }
        // The name was set to SafeBlock first, so MoveBlockLogic.Init tiles the sprite without
        // looking up parents this object does not have yet.
        moveBlockLogic.Init();
       
        gameObject.transform.parent = this.transform;

        float fCenterBlockColliderSizeY = i_moveBlock.transform.FindChild("Collider").GetComponent<BoxCollider>().size.y;
        float fMovedColliderSizeY = moveBlockLogic.transform.FindChild("Collider").GetComponent<BoxCollider>().size.y;
        // Raises or lowers the safe block by the difference in collider heights so the two blocks'
        // collider tops line up.
        float fCenterAdjust = fCenterBlockColliderSizeY - fMovedColliderSizeY;
        gameObject.transform.localPosition = new Vector3(i_fEndX, i_moveBlock.transform.localPosition.y + fCenterAdjust, -1.2f);

        Vector3 vPosition = gameObject.transform.FindChild("SpriteRBridge").gameObject.transform.localPosition;
        // Places the right bridge sprite just past the last tile, 55 units beyond tiles times
        // width.
        vPosition.x = Mathf.Round(gameObject.GetComponent<MoveBlock>().RoadBlockCount) * fBlockWidth + 55;
        gameObject.transform.FindChild("SpriteRBridge").gameObject.transform.localPosition = vPosition;

		return gameObject;
    }

	/// <summary>
	/// Update this instance.
	/// 	MoveBlockGroup 이동 (맨 뒤 BlockGroup과 nearestMovePlayer 사이의 거리가 blockGroup1개 분량정도 간격이 벌어지면 바로 이동됨)
	/// </summary>
	void Update() 
	{
		Vector3 vPos = gameObject.transform.position;
		// Groups at y 2500 or above do no movement, spawning or blinking.
		if (vPos.y >= 2500f)
		{
			return;
		}

		// Only a group at the scene root checks spawning or blinks.
		if (transform.parent != null) return;

		if (GameManager.GetInstance.ePlayerState == PlayerState.Pause
			|| GameManager.GetInstance.ePlayerState == PlayerState.Wait
			|| GameManager.GetInstance.ePlayerState == PlayerState.Die)
		{
			return;
		}

		// nearestMovePlayer와의 거리 체크
		if (tailMoveBlockGroup)
		{
			// True once the group's x is groupLength or more behind the player's x minus 200; e.g.
			// x 0, length 1000 and player x 1300 give 0 - 1100 = -1100, so the next block is
			// created.
			if (transform.position.x - (m_gObjMovePlayer.transform.position.x - 200f) <= -fGroupLength)
			{
				gameFrame.CreateNextBlock(name);
			}
		}

		// Safi Area 깜빡임효과
		m_fSafeAreaAlpha += m_fSafeAlphaDelta * Time.deltaTime;
		
		// Clamps alpha to 0..1 and reverses direction at either end, making a ping-pong fade.
		if (m_fSafeAlphaDelta < 0.0f && m_fSafeAreaAlpha < 0.0f)
		{
			m_fSafeAlphaDelta *= -1f;
			m_fSafeAreaAlpha = 0.0f;
		}
		else if (m_fSafeAlphaDelta > 0.0f && m_fSafeAreaAlpha > 1.0f)
		{
			m_fSafeAlphaDelta *= -1f;
			m_fSafeAreaAlpha = 1.0f;
		}

		foreach(GameObject gameObject in m_aSafeArea)
		{
			// Only direct children of each safe block are faded; children without an exSprite are
			// skipped.
			int nChildCnt = gameObject.transform.GetChildCount();
			for (int j = 0 ; j < nChildCnt ; ++j)
			{
				exSprite exSp = gameObject.transform.GetChild(j).gameObject.GetComponent<exSprite>();
				if (exSp == null) continue;
				
				Color colorSp = exSp.color;
				colorSp.a = m_fSafeAreaAlpha;
				exSp.color = colorSp;
			}
		}
	}

	public void Destroy()
	{
		// Only groups named BlockGroup_0 or BlockGroup_1 are torn down: each block first removes
		// its monsters and items, then the group object is destroyed.
		if (name.Equals("BlockGroup_0"))
		{
			foreach (MoveBlockLogic moveBlockLogic in groupBlocks)
			{
				moveBlockLogic.DestroyChild();
			}
			Destroy(this.gameObject);
		}
		else if (name.Equals("BlockGroup_1"))
		{
			foreach (MoveBlockLogic moveBlockLogic in groupBlocks)
			{
				moveBlockLogic.DestroyChild();
			}
			Destroy(this.gameObject);
		}
	}

	public void DestroyImmediate()
	{
	}

	public void MoveToNextBlockGroup()
	{
		StartCoroutine(MoveToNexftBlockGroupCoroutine());
	}

	IEnumerator MoveToNexftBlockGroupCoroutine()
	{
		/* 뒤에 따르던 BlockGroup의 끝 X좌표 기준으로 배치 */
		transform.localPosition = new Vector3(tailMoveBlockGroup.transform.localPosition.x + tailMoveBlockGroup.groupLength, 0.0f, 0.0f);

		yield return true;
	}

	public void ReBuildBlocks()
	{
		foreach (MoveBlockLogic moveBlock in groupBlocks)
		{
			// SendMessage reaches the private ReBuild on each block, which stops its vertical
			// movement.
			moveBlock.SendMessage("ReBuild");
		}
	}

	private void	FindChildrenBlock()
	{
		int nBlockCount = transform.childCount;
		// An OptimizedMap child is not a block, so it is left out of the count.
		if (transform.FindChild("OptimizedMap"))
			nBlockCount -= 1;

		// Init first empties the array, so any group with block children rebuilds it here.
		if (nBlockCount != groupBlocks.GetLength(0))
		{
			groupBlocks = new MoveBlockLogic[nBlockCount];

			for (int i = 0 ; i < nBlockCount ; ++i)
			{
				GameObject gameObject = transform.FindChild("MoveBlock_" + i.ToString()).gameObject;

				if (gameObject != null)
				{
					MoveBlockLogic moveBlockLogic = gameObject.GetComponent<MoveBlockLogic>();
					groupBlocks[i] = moveBlockLogic;
				}
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
        if (other.name != "MovePlayer")
			return;

		// Entering the group with the MovePlayer applies its speed change, and the speed-up effect
		// plays only for a nonzero value.
		if (moveBlockGroup.speedIncrease != 0.0f)
		{
			GameManager.GetInstance.ApplyAcceleration(moveBlockGroup.speedIncrease);

			/* effect */
			EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.SpeedupEffect, Vector3.zero, 0);
		}
	}

	public GameObject FindNearestBlock(float i_fFriendRecordDistX)
	{
		float	fNeraestDist = float.MaxValue;
		MoveBlockLogic nearestMoveBlock = null;
		
		foreach(MoveBlockLogic moveBlockLogic in groupBlocks)
		{
			// Picks the block whose world x is closest to the given x among blocks that have a
			// TreasurePos child with no children of its own.
			if (Mathf.Abs(i_fFriendRecordDistX - moveBlockLogic.transform.position.x) < fNeraestDist && moveBlockLogic.transform.FindChild("TreasurePos") != null)
			{
				if (moveBlockLogic.transform.FindChild("TreasurePos").GetChildCount() != 0)
					continue;

				fNeraestDist = Mathf.Abs(i_fFriendRecordDistX - moveBlockLogic.transform.position.x);
				nearestMoveBlock = moveBlockLogic;
			}
		}
		
		if (nearestMoveBlock)
		{
			return nearestMoveBlock.gameObject;
		}
		else
		{
			return null;
		}
	}

	/* 세이프티에리어 설정 */
	public void SetActiveSafeArea(bool i_bActive)
	{
		// Does nothing before Init has built the safe-area list.
		if (m_aSafeArea == null)
			return ;

		if (i_bActive)
		{
			foreach(GameObject gameObject in m_aSafeArea)
			{
				gameObject.SetActive(i_bActive);
			}
		}
		else
		{
			foreach(GameObject gameObject in m_aSafeArea)
			{
				gameObject.SetActive(i_bActive);
			}
		}
	}

	public void SetStageSign(int i_nStage, int i_nStageBlock)
	{
	}
}
