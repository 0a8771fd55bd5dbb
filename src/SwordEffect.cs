/*
 * Shows a sword effect by restarting its scale tween and its position tween. The first Show sets
 * both ends of the position tween. The second sets only the target, so the tween starts from its
 * existing from value. Show fetches the tweens again, so it works even before Awake. EndSword
 * zeroes the scale and destroys the object.
 */
using UnityEngine;

public class SwordEffect : MonoBehaviour {

	TweenScale twScale = null;
	TweenPosition twPosition = null;
	TweenColor twColor = null;

	// Use this for initialization
	void Awake () {
		twScale = GetComponent<TweenScale>();
		twPosition = GetComponent<TweenPosition>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Show(Vector3 vFrom, Vector3 vTo)
	{
		twScale = GetComponent<TweenScale>();
		twPosition = GetComponent<TweenPosition>();
		if (twScale)
		{
			twScale.Reset();
			twScale.Play(true);
		}
		
		if (twPosition)
		{
			twPosition.Reset();
			twPosition.from = vFrom;
			twPosition.to = vTo;
			twPosition.Play(true);
		}
	}

	public void Show(bool bShow, Vector3 vPos)
	{
		// 펼쳐지게
		twScale = GetComponent<TweenScale>();
		twPosition = GetComponent<TweenPosition>();
		if (twScale)
		{
			twScale.Reset();
			twScale.Play(true);
		}
		
		if (twPosition)
		{
			twPosition.Reset();
			twPosition.to = vPos;
			twPosition.Play(true);
		}
	}

	void EndSword()	{
		// 해제시킴
		transform.localScale = Vector3.zero;
		Destroy(gameObject);
	}


}
