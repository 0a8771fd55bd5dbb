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
	/// Takes the item out of play until its block is used again.
	/// </summary>
	public void Remove()
	{
		eGameItemState = GameItemState.Removed;
		gameObject.SetActive(false);
	}
}
