/*
 * A summon effect shown at triple scale that moves along x with the player each frame to keep pace
 * with them. SummonMai hands control to HelperMai.DirectEnter, DestroyMonster forwards to Mai's
 * monster clearing, and RemoveEffect destroys the effect.
 */
using UnityEngine;

public class HelperMaiSummonEffect : MonoBehaviour
{
	public HelperMai		helperMai;

	private MovePlayer		movePlayer;
	private GameManager		gameManager;
	private SpriteEffect	spriteEffect;
	
	// 플레이어가 움직일 수 있는지 확인
	private bool			bPlay;
	
	private Vector3			vNextPosition				= Vector3.zero;
	#region Updator

	void Start()
	{
		movePlayer		= GameObject.Find("MovePlayer").GetComponent<MovePlayer>();
		gameManager		= GameManager.GetInstance;
		spriteEffect	= GetComponent<SpriteEffect>();
	}

	void Update()
	{
		if(gameManager.ePlayerState == PlayerState.ExitFury ||
			gameManager.ePlayerState == PlayerState.EnterFury ||
			gameManager.ePlayerState == PlayerState.Die ||
			gameManager.ePlayerState == PlayerState.Wait)
		{
			return;
		}
		
		if(!bPlay)
			return;
		
		// Moves only by the player's x motion. Movement stops while the player is in a fury
		// transition, dead or waiting, and until Play is called.
		vNextPosition.x = movePlayer.vMoveDirection.x * Time.deltaTime;

		this.transform.Translate(vNextPosition);
	}

	public void	Play(Vector3 p_vStartPos)
	{
		GetComponent<exSpriteAnimation>().PlayDefault();
		this.transform.position		= new Vector3(p_vStartPos.x, p_vStartPos.y, p_vStartPos.z);
		this.transform.localScale	= new Vector3(3.0f, 3.0f, 3.0f);
		
		bPlay						= true;
	}
	
	private void SummonMai()
	{
		helperMai.DirectEnter();
	}
	
	private void RemoveEffect()
	{
		Destroy(this.gameObject);
	}
	#endregion
	#region Functions
	public void		DestroyMonster()
	{
		// Uses the same flags as Mai's Summon and Enter states.
		helperMai.DestroyMonster(true, true, false, false, false);
	}
	#endregion
}
