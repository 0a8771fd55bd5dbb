/*
 * Drives one road block. Init repeats its center sprite RoadBlockCount times, sizes the box
 * collider to that width, registers the block's items and monsters with their managers, and
 * records the start position. When the MovePlayer enters the trigger, the block applies speed,
 * camera and fury settings and may start moving up or down. Update then moves the block, and any
 * player, pet or helper riding it, by the same offset each frame. Reset, run on each enable, stops
 * movement, reactivates items and monsters and restores the start position.
 */
using UnityEngine;
using System.Collections;

public class MoveBlockLogic : MonoBehaviour 
{
	private MoveBlock 	moveBlock;

	/// <summary>
	/// Set true by the trigger for blocks with an up or down direction; cleared by Reset and
	/// ReBuild.
	/// </summary>
	private bool		bMove	= false;

	private GameObject	m_collider;
	private GameItemLogic[]		m_aItems	= null;
	private MonsterLogic[]		m_aMonsters	= null;

	[System.NonSerialized]
	public BlockType	blockType;

	/// <summary>
	/// Captured at the end of Init; Reset moves the block back here.
	/// </summary>
	private	Vector3		m_vStartPosition	= Vector3.zero;
	private	Vector3		vMoveDirection		= Vector3.zero;
	public Vector3		moveDirection {
		get { return vMoveDirection; }
	}

	private float 		m_fCurFrameDeltaTime = 0.0f;
	public float		curFrameDeltaTime {
		get { return m_fCurFrameDeltaTime; }
	}

	private MovePlayer	m_player = null;
	public MovePlayer	player {
		set { m_player = value; }
	}

	public MovePet		movePet		{
		get;
		set;
	}

	public MoveHelper		moveHelper	{
		get;
		set;
	}

    /// <summary>
    /// Reports NONE when the object has no MoveBlock.
    /// </summary>
    public MoveBlock.MoveDirection moveDirectionY
    {
        get
        {
            if (null != moveBlock)
            {
                return moveBlock.moveDirectionY;
            }
            return MoveBlock.MoveDirection.NONE;
        }
    }

	public float RoadBlockCount
	{
		get { return moveBlock.RoadBlockCount; }
		set { moveBlock.RoadBlockCount = value; }
	}
	
	void Awake()
	{
		moveBlock = GetComponent<MoveBlock>();
	}
	
	public void Init()
	{
		// Without a MoveBlock nothing is built or registered.
		if (moveBlock == null)
			return ;

		Transform colliderTransform = transform.FindChild("Collider");
		if (colliderTransform)
		{
			m_collider = colliderTransform.gameObject;
			m_collider.transform.localPosition = Vector3.zero;
		}

		GameObject centerObj	= transform.FindChild("SpriteCenter").gameObject;
		float spriteWidth		= centerObj.GetComponent<exSprite>().width;
		float spriteHeight		= centerObj.GetComponent<exSprite>().height;
		
		// The SafeBlock name is checked first, so a fresh safe block never reaches the grandparent
		// lookup.
		if (this.gameObject.name.Equals("SafeBlock") || transform.parent.parent.FindChild("OptimizedMap") == null)
		{
			// Adds one clone per extra tile, each one sprite width further right; e.g. 3 tiles add
			// clones at +1 and +2 widths, and 2.5 also adds 2.
			for (int i = 0 ; i + 1 < moveBlock.RoadBlockCount ; ++i)
			{
				GameObject cloneObject = Instantiate(centerObj) as GameObject;
				cloneObject.transform.parent = transform;
				cloneObject.transform.localPosition = new Vector3(centerObj.transform.localPosition.x + spriteWidth * (i+1), centerObj.transform.localPosition.y, centerObj.transform.localPosition.z);
			}
		}
		
		// Collider
		if (m_collider)
		{
			// E.g. width 100, 3 tiles and height 80 give center (150, 34.8, 0) and size (386,
			// 69.6, 50); the width covers all tiles plus 86.
			Vector3 vColliderCenter = new Vector3(spriteWidth * moveBlock.RoadBlockCount / 2, spriteHeight / 2f * 0.87f, 0f);
			Vector3 vColliderSize = new Vector3(vColliderCenter.x * 2 + 86, vColliderCenter.y * 2, 50f);
			
			CreateCollider(vColliderCenter, vColliderSize);
		}

		m_aItems	= transform.GetComponentsInChildren<GameItemLogic>();

		foreach (GameItemLogic gameItemLogic in m_aItems)
		{
			// Each Init registers every item found under the block with ItemManager.
			ItemManager.GetInstance.PushGameItem(gameItemLogic);
		}
		
		m_aMonsters = transform.GetComponentsInChildren<MonsterLogic>();

		foreach (MonsterLogic monsterLogic in m_aMonsters)
		{
			MonsterManager.GetInstance.PushMonster(monsterLogic);
		}

		vMoveDirection = Vector3.zero;

		m_vStartPosition = transform.localPosition;
	}
	
	private void CreateCollider(Vector3 i_vCenter, Vector3 i_vSize)
	{
		BoxCollider collider = m_collider.GetComponent<BoxCollider>();

		if (collider == null)
		{
			collider = m_collider.AddComponent<BoxCollider>();
		}
		
		collider.center = i_vCenter;
		collider.size	= i_vSize;
	}

	void OnEnable()
	{
		Reset();

		// 처음 pull되는 것들을 위해서;;; MonsterManager에 추가시켜준다.
		if (enabled)
		{
			if (MonsterManager.GetInstance != null &&  m_aMonsters != null)
			{
				foreach (MonsterLogic monsterLogic in m_aMonsters)
				{
					MonsterManager.GetInstance.PushMonster(monsterLogic);
				}
			}
		}
	}

	void OnDisable()
	{
		// Monsters are unregistered only while the component's own enabled flag is true.
		if (enabled && MonsterManager.GetInstance != null && m_aMonsters != null)
		{
			// disable되는 것들을 MonsterManager에서 제거한다.
			foreach (MonsterLogic monsterLogic in m_aMonsters)
			{
				MonsterManager.GetInstance.RemoveMonster(monsterLogic);
			}
		}
	}

	void Update() 
	{
		Vector3 vPos = gameObject.transform.position;
		if (vPos.y >= 2500f)
		{
			return;
		}

		if (GameManager.GetInstance.ePlayerState == PlayerState.Pause
			|| GameManager.GetInstance.ePlayerState == PlayerState.Wait
			|| GameManager.GetInstance.ePlayerState == PlayerState.Die)
		{
			return;
		}

		if (bMove)
		{
			// Offset per frame, e.g. speed 120 and a 0.02 s frame move 2.4 units up.
			Vector3 vSpeed = vMoveDirection * Time.deltaTime;

			// StartCoroutine runs the body up to its first yield at once, so each translate
			// happens this frame.
			StartCoroutine(TranslateCoroutine(transform, vSpeed));

			m_fCurFrameDeltaTime = Time.deltaTime;

			// Riders get the same offset so they stay on the moving block.
			if (m_player)
			{
				StartCoroutine(TranslateCoroutine(m_player.transform, vSpeed));
			}

			if (movePet)
			{
				StartCoroutine(TranslateCoroutine(movePet.transform, vSpeed));
			}

			if (moveHelper)
			{
				StartCoroutine(TranslateCoroutine(moveHelper.transform, vSpeed));
			}
		}
	}

	IEnumerator TranslateCoroutine(Transform i_transform, Vector3 i_vSpeed)
	{
		i_transform.Translate(i_vSpeed);
		
		yield return true;
	}

	void ReBuild()
	{
		bMove = false;
	}
	
	public void DestroyChild()
	{
		// Walks children from last to first, so children removed during the loop do not shift the
		// ones still to visit.
		for (int i = transform.GetChildCount() - 1 ; i >= 0 ; --i)
		{
			Transform childTransform = transform.GetChild(i);
			if (childTransform && childTransform.tag.Equals("Monster"))
			{
				MonsterLogic monsterLogic = childTransform.GetComponent<MonsterLogic>();
				if (monsterLogic)
				{
					monsterLogic.Remove();
				}
			}

			if (childTransform && childTransform.tag.Equals("Item"))
			{
				GameItemLogic gameItemLogic = childTransform.GetComponent<GameItemLogic>();
				if (gameItemLogic)
				{
					gameItemLogic.Remove();
				}
			}
		}
	}

	public Vector3 GetPosition
	{
		get	{ return transform.localPosition; }
	}

	public void Reset()
	{
		bMove = false;

		if (m_aItems != null)
		{
			foreach (GameItemLogic gameItemLogic in m_aItems)
			{
				if (!gameItemLogic.gameObject.activeSelf)
				{
					gameItemLogic.gameObject.SetActive(true);
				}
			}
		}

		if (m_aMonsters != null)
		{
			foreach (MonsterLogic monsterLogic in m_aMonsters)
			{
				if (!monsterLogic.gameObject.activeSelf)
				{
					monsterLogic.gameObject.SetActive(true);
				}
			}
		}

		// A start of exactly the origin cannot be told from an unset value, so such a block is not
		// moved back.
		if (m_vStartPosition != Vector3.zero)
		{
			transform.localPosition = m_vStartPosition;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (!other.gameObject.name.Equals("MovePlayer"))
			return;

		if (GameManager.GetInstance.ePlayerState == PlayerState.Pause
			|| GameManager.GetInstance.ePlayerState == PlayerState.Wait
			|| GameManager.GetInstance.ePlayerState == PlayerState.Die)
		{
			return;
		}

		if (moveBlock.speedIncrease != 0.0f)
		{
			GameManager.GetInstance.ApplyAcceleration(moveBlock.speedIncrease);

			/* effect */
			EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.SpeedupEffect, Vector3.zero, 0);
		}

		// Each entry by the player sets the camera to this block's position, before the fury and
		// movement checks.
		GameManager.GetInstance.ChangeCamPos(moveBlock.blockCameraPos);

		// Only a bonus above 1 changes the fury multiplier and shows its effect.
		if(moveBlock.furyScoreBonus > 1.0f)
		{
			if (GlobalValue.IsLog)	Debug.Log("Fury Effect Create");
			GameManager.GetInstance.furyMultipler = moveBlock.furyScoreBonus;
			EffectManager.GetInstance.CreateFuryScoreBonusEffect(moveBlock.furyScoreBonus);
		}

		if (moveBlock.moveDirectionY == MoveBlock.MoveDirection.NONE)
			return ;


		if (moveBlock.moveDirectionY == MoveBlock.MoveDirection.UP)
		{
			bMove = true;
			// Only y is set; x and z stay zero from Init, so movement is purely vertical.
			vMoveDirection.y = moveBlock.moveSpeed;
		}
		else if (moveBlock.moveDirectionY == MoveBlock.MoveDirection.DOWN)
		{
			bMove = true;
			vMoveDirection.y = -moveBlock.moveSpeed;
		}
	}
}
