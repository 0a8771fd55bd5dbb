/*
 * Tweens a circle effect's scale toward the current attack range, measured relative to a base
 * range. OnEnable collapses the circle to zero scale and assigns an additive particle shader.
 * UpdateCircleRange computes a target scale and a speed, and Update then steps the scale each
 * frame until X reaches the target.
 */
using UnityEngine;

public class FuryEffect : MonoBehaviour {

	Vector3 vTweenScaleSpd;
	float fDefaultValue;
	float fTargetScale;

	// Use this for initialization
	void OnEnable () {
		transform.localScale = Vector3.zero;
		gameObject.renderer.material.shader = EffectManager.GetInstance.shaderMobileParticlesAdditiveCulled;
	}

	void Start()
	{
		fDefaultValue = GlobalValue.DefaultAttackRange + GlobalValue.EnemyDistance;
	}
	
	// Update is called once per frame
	void Update () {

		if(vTweenScaleSpd.x > 0f)
		{
			if(transform.localScale.x < fTargetScale)
			{
				Vector3 vScale = transform.localScale;
				vScale += vTweenScaleSpd * Time.deltaTime;
				transform.localScale = vScale;
			}
		} else if(vTweenScaleSpd.x < 0f)
		{
			if(transform.localScale.x > fTargetScale)
			{
				Vector3 vScale = transform.localScale;
				vScale += vTweenScaleSpd * Time.deltaTime;
				transform.localScale = vScale;
			}
		}
	}

	public void UpdateCircleRange()
	{
		// The target is the attack range divided by the base range; with a base of 4 and a range
		// of 6, the target is 1.5.
		fTargetScale = GameManager.GetInstance.GetAttackRange / fDefaultValue;

		vTweenScaleSpd.x = fTargetScale - transform.localScale.x;
		vTweenScaleSpd.y = vTweenScaleSpd.x;
		vTweenScaleSpd.z = 0f;

		// Dividing the gap by 0.5 sets a speed that closes it in about half a second; growing from
		// 0 to 1.5 moves 3 units per second.
		vTweenScaleSpd /= 0.5f;
	}
}
