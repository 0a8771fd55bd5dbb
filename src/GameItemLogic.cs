using UnityEngine;

/// <summary>
/// The base of the items in a run: the item's kind, its state, the player and pet it flies to, and
/// the work values of the magnet pull.
/// </summary>
public class GameItemLogic : MonoBehaviour
{
	public GameItem			gameItemConsts		= new GameItem();
	public GameItemState	eGameItemState		= GameItemState.Playing;
	public MovePlayer		movePlayer;
	public MovePet			movePet;

	protected bool			bFirst;
	protected bool			bMagnet;
	protected Vector3		vTargetDirection;
	protected Vector3		vPetTargetDirection;
	protected Vector3		vNextTransPos;
	protected float			fTargetLength;
	protected float			fPetTargetLength;

	void Awake()
	{
		GameObject goPlayer = GameObject.Find("MovePlayer");
		if (movePlayer == null && goPlayer != null)
			movePlayer = goPlayer.GetComponent<MovePlayer>();
		GameObject goPet = GameObject.Find("MovePet");
		if (movePet == null && goPet != null)
			movePet = goPet.GetComponent<MovePet>();
	}

	/// <summary>
	/// A block's item is picked up when the player or the pet comes within reach while running; it
	/// then starts its power-up. Items that fly (MoveItem) pick themselves up.
	/// </summary>
	void Update()
	{
		if (eGameItemState != GameItemState.Playing || movePlayer == null)
			return;
		float fReach = Mathf.Pow(GlobalValue.ItemDistance + GlobalValue.PlayerBox, 2);
		if ((movePlayer.transform.position - transform.position).sqrMagnitude >= fReach
			&& (movePet == null || (movePet.transform.position - transform.position).sqrMagnitude >= fReach))
			return;
		GameManager gameManager = GameManager.GetInstance;
		if (gameManager.ePlayerState != PlayerState.Run && gameManager.ePlayerState != PlayerState.Fury
			&& gameManager.ePlayerState != PlayerState.Dash && gameManager.ePlayerState != PlayerState.StartDash)
			return;
		switch (gameItemConsts.itemType)
		{
		case ItemType.Dash:
			gameManager.OnDash();
			break;
		case ItemType.IncreaseRange:
			GlobalValue.bAttackAddRangeItem = true;
			gameManager.OnIncreaseRange();
			SoundManager.GetInstance.PlaySound(SoundType.AttackRangeUp);
			break;
		case ItemType.DoubleScore:
			gameManager.OnDoubleScore();
			SoundManager.GetInstance.PlaySound(SoundType.AttackRangeUp);
			break;
		case ItemType.Hide:
			gameManager.OnHide(GlobalValue.NormalHideTime);
			break;
		case ItemType.Skill:
			gameManager.OnSkill(true);
			break;
		case ItemType.Magnet:
			gameManager.OnMagnet(false);
			break;
		case ItemType.AutoAttack:
			gameManager.OnAutoAttack(false);
			break;
		}
		Remove();
	}

	/// <summary>
	/// Takes the item out of play until its block is used again.
	/// </summary>
	public void Remove()
	{
		eGameItemState = GameItemState.Removed;
		gameObject.SetActive(false);
	}
}
