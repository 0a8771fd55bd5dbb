using UnityEngine;

/// <summary>
/// A monster placed on a block. Attackable monsters die to the player's attack; the others only to
/// skills, helpers and dashes. A dying monster may drop an orb. A block that is used again turns its
/// monsters back on alive.
/// </summary>
public class MonsterLogic : MonoBehaviour
{
	public MonsterState		eMonsterState	= MonsterState.Live;
	public bool				bAttackable		= true;
	public int				score			= 100;

	public bool Attackable
	{
		get { return bAttackable; }
	}

	void OnEnable()
	{
		eMonsterState = MonsterState.Live;
		MonsterManager.GetInstance.PushMonster(this);
	}

	public void Die()
	{
		if (eMonsterState == MonsterState.Die)
			return;
		eMonsterState = MonsterState.Die;
		// It drops an orb in as many kills of a hundred as the running character's orb rate.
		UserInfo info = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0];
		if (Random.Range(0, 100) < (GameManager.GetInstance.bRelayState ? info.RelayOrbDropRate : info.OrbDropRate))
			ItemManager.GetInstance.CreateOrb(transform.position, (OrbType)Random.Range(0, 4));
		exSpriteAnimation anim = GetComponent<exSpriteAnimation>();
		if (anim != null)
			anim.Play("Die");
		gameObject.SetActive(false);
	}

	public void Remove()
	{
		MonsterManager.GetInstance.RemoveMonster(this);
		Destroy(gameObject);
	}
}
