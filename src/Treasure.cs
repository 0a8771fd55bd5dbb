/*
 * A treasure chest. OpenTreasure draws a random reward from TreasureManager and takes the amount
 * field that matches the reward type. It then spawns a reward effect 50 units above the chest,
 * plays the opening clip and marks the chest opened. OnEnable brings alpha back to full when the
 * object is re-enabled. Fade lowers alpha by 0.2 every 0.1 s, about five steps from full, then
 * removes the chest from TreasureManager.
 */
using UnityEngine;
using System.Collections;

public class Treasure : MonoBehaviour {
	
	private bool
		m_bOpened = false;

	private FriendThumbnail m_thumbnail;
	
	private exSprite m_sprite;
	private exSpriteAnimation m_spriteAni;

	public float HitRadius = 30;
	public bool bOpened { get { return m_bOpened; } set { m_bOpened = value; } }

	public FriendThumbnail thumbnail { get { return m_thumbnail; } set { m_thumbnail = value; } }

	// Use this for initialization
	void Start () {
		m_sprite = GetComponent<exSprite>();
		m_spriteAni = GetComponent<exSpriteAnimation>();
		m_bOpened = false;
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnEnable()
	{
		if (m_sprite)
		{
			Color c = m_sprite.color;
			c.a = 1;
			m_sprite.color = c;
		}
	}
	
	public void OpenTreasure()
	{
		RewardItemInfo rewardItem = TreasureManager.GetInstance.GetRandomReward();
		int rewardNumber = 0;
		// Reward types other than 1, 2 and 4 leave the amount at 0.
		switch(rewardItem.RewardType)
		{
		case 4: // 토템
			rewardNumber = rewardItem.RewardScore;
			break;
			
		case 1: // 골드
			rewardNumber = rewardItem.RewardGold;
			break;
			
		case 2: // 루비
			rewardNumber = rewardItem.RewardRuby;
			break;
		}

		Vector3 vNewPos = transform.position;
		vNewPos.y += 50;
        EffectManager.GetInstance.CreateTreasureEffect(vNewPos, rewardNumber, (TreasureRewardType)rewardItem.RewardType);
        m_spriteAni.Play("TreasureBox");

		Vector3 vGoldPos = transform.position;
		vGoldPos.y += 30;
		m_bOpened = true;
	}


	private void StartFade()
	{
		StartCoroutine("Fade");
	}

	private IEnumerator Fade()
	{
		while(m_sprite.color.a > 0)
		{
			Color curColor = m_sprite.color;
			curColor.a -= 0.2f;
			m_sprite.color = curColor;

			yield return new WaitForSeconds(0.1f);
		}
		TreasureManager.GetInstance.Remove(this);
		yield return true;
	}
}
