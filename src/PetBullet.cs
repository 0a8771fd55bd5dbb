/*
 * Moves a pet bullet through three states. In Ready it sits 70 units to the right of the pet, in
 * Fire it travels horizontally, and in None it does nothing. While firing, each frame asks
 * MonsterManager for a monster within 80 units. A living, attackable hit kills the monster and
 * adds fury, combo, a perfect bonus and score, and the bullet is removed unless it pierces. Remove
 * returns the bullet to None and removes its SpriteEffect.
 */
using System.Collections.Generic;
using UnityEngine;

// 펫 탄환 관련
public class PetBullet : MonoBehaviour {
	private MovePlayer movePlayer;
	private MovePet movePet;
	private exSpriteAnimation exSpriteAnimation;
	private SpriteEffect spriteEffect;
	
	private PetBulletState petBulletState;
 
	// 만일 몬스터가 총알에 맞아도 없어지지 않는다면 pierce = true
	private bool bPierce = false;
	
	// 가장 멀리 갔을 경우 총알 없애주기 필요
	private float fMoveLength = 0;
	private readonly float MaxDestroyLength = 800;
	
	private Vector3 vNextPosition = Vector3.zero;
	GameManager gameManager;
	
	private readonly float fDist = 80;

	private readonly int nMinOrbScore = 10;
	private readonly int nMaxOrbScore = 201;

	/// <summary>
	/// The player and pet are looked up by object name. Ready repeats the lookup if either was not
	/// found here.
	/// </summary>
	void Awake()
	{ 
		GameObject go = GameObject.Find("MovePlayer");
		if(go)	movePlayer = go.GetComponent<MovePlayer>();
		
		GameObject pet = GameObject.Find("MovePet");
		if(pet)	movePet = pet.GetComponent<MovePet>();
		
		exSpriteAnimation = GetComponent<exSpriteAnimation>();
	}
	
	void Start () 
	{ 
		gameManager = GameManager.GetInstance;
		
		spriteEffect = GetComponent<SpriteEffect>();
		
		Init();
	}
	
	void Update () {
		
		// The bullet freezes during fury transitions, death and waiting.
		switch(GameManager.GetInstance.ePlayerState)
		{
			case PlayerState.ExitFury:
			case PlayerState.EnterFury:	
			case PlayerState.Die:
			case PlayerState.Wait:
			return;
		}
		
		if(petBulletState == PetBulletState.None) return;
		
		UpdatePos();
		
		if(petBulletState == PetBulletState.Fire)
			CheckDistance();
	}
	
	private void UpdatePos()
	{
		if(!movePet) return;
		
		switch(petBulletState)
		{
			case PetBulletState.Ready:
				this.transform.position = new Vector3(movePet.transform.position.x + 70,
													movePet.transform.position.y,
													movePet.transform.position.z);	
				break;
			case PetBulletState.Fire:
				// Only x is set, so the bullet moves horizontally at three times the player's
				// horizontal speed.
				vNextPosition.x = movePlayer.vMoveDirection.x * Time.deltaTime * 3;
			
				this.transform.Translate(vNextPosition);
			
				// Distance is measured from the player, not from the launch point. Once the bullet
				// is 800 units ahead of or behind the player, it is removed.
				fMoveLength = this.transform.position.x - movePlayer.transform.position.x;
			
				fMoveLength = Mathf.Abs(fMoveLength);
			
				if(MaxDestroyLength <= fMoveLength)
				{
					Remove();
				}
				break;
		}
	}
	
	public void Init()
	{
		transform.localScale = new Vector3(2,2,2);
	}
	
	// 발사
	public void OnFire()
	{
		petBulletState = PetBulletState.Fire;
		
		if(exSpriteAnimation)
			exSpriteAnimation.Play("pet_ani_fire");
	}
	
	// 준비
	public void Ready()
	{
		
		if(!movePlayer)
		{
			GameObject go = GameObject.Find("MovePlayer");
			if(go) movePlayer = go.GetComponent<MovePlayer>();
		}
		
		if(!movePet)
		{
			GameObject go = GameObject.Find("MovePet");
			if(go) movePet = go.GetComponent<MovePet>();	
		}
		
		
		
		petBulletState = PetBulletState.Ready;
		
		// Ready needs a pet. The bullet is placed on it, and UpdatePos then keeps the bullet 70
		// units to its right.
		transform.position = movePet.transform.position;
		
		if(exSpriteAnimation)
			exSpriteAnimation.Play("pet_ani_readytofire");
	}
	
	public void Fire()
	{
		
	}
	
	private void CheckDistance()
	{
	
			// Monsters that are dead or not attackable are skipped without removing the bullet.
			MonsterLogic monster = MonsterManager.GetInstance.CheckMonster(this.transform.position, fDist);
			
			if(monster)
			{
				// 만일 몬스터가 죽은 상태이면 리턴
				if(monster.eMonsterState == MonsterState.Die)
				{
					return;
				}
				
				if(!monster.Attackable)
				{
					return;
				}
			
				EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.Hit, monster.transform.position);

				// 만일 매지션펀치 상태일 경우 퓨리스코어 오르게 하지 않기.
				if(GameManager.GetInstance.ePlayerState != PlayerState.LastDash)
				{
					// Each hit adds 10 fury except during LastDash. Reaching GlobalValue.FuryScore
					// starts fury.
					gameManager.SetDeltaFuryScore(10.0f);
					
					if(gameManager.fFuryScore >= GlobalValue.FuryScore)
					{
						// 퓨리 모드로 진입
						gameManager.OnFury();	
					}
				}
				
				
				// Play Res sound.
				SoundManager.GetInstance.PlaySound(SoundType.PetHit);
			
				// 굿 콤보 증가
				gameManager.IncreaseGoodCombo(1);
			
				// 퍼펙트 획득
				gameManager.GetBonus(BonusType.Perfect, true);
			
				// 퍼펙트 스코어 계산
				gameManager.SetDeltaScore(GlobalValue.PerfectKillBonusScore);
			
				// 몬스터 킬
				monster.Die();
			
				// bPierce stays false here, so each bullet removes itself after its first kill.
				if(!bPierce)
				{
					Remove();
				}
			} 
    
	}
	
	
	public void Remove()
	{
		petBulletState = PetBulletState.None;
		if(spriteEffect)
		{
			spriteEffect.Remove();
		}
	}
}
