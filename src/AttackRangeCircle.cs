using UnityEngine;
using System.Collections;

/// <summary>
/// The circle around the player that shows the attack range: green while a monster can be hit,
/// scaled to the range, and blinking when the range item runs out.
/// </summary>
public class AttackRangeCircle : MonoBehaviour
{
	public exSprite		sprite;
	public float		fSpriteRadius	= 200f;			// 스케일 1일때 반지름

	public void SetSpriteColor(Color color)
	{
		if (sprite)
			sprite.color = new Color(color.r, color.g, color.b, sprite.color.a);
	}

	public void UpdateRange()
	{
		float fScale = GameManager.GetInstance.GetAttackRange / fSpriteRadius;
		transform.localScale = new Vector3(fScale, fScale, 1f);
	}

	public void OnAlphaFlash(int nCount)
	{
		StopCoroutine("AlphaFlash");
		StartCoroutine("AlphaFlash", nCount);
	}

	IEnumerator AlphaFlash(int nCount)
	{
		for (int i = 0; i < nCount * 2; ++i)
		{
			if (sprite)
				sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, (i % 2 == 0) ? 0f : 1f);
			yield return new WaitForSeconds(GlobalValue.ItemFlashAlhpaCycleTime / 2f);
		}
	}
}
