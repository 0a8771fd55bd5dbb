/*
 * Alternates a UI sprite between two named frames, producing a blinking badge. Update accumulates
 * frame time and swaps the frame once more than chageTime seconds have passed, then restarts the
 * count.
 */
using UnityEngine;

public class NewImageChangeAnimation : MonoBehaviour {

	//---------------------------------------------------------------------------------------
	// Member Variable
	//---------------------------------------------------------------------------------------

	private UISprite	sprite = null;						// 스프라이트

	private float		dTime = 0.0f;						// 흐른 시간
	public float		chageTime = 0.5f;					// 변경 시간

	//---------------------------------------------------------------------------------------
	// Member Function
	//---------------------------------------------------------------------------------------

	void Start()
	{
		sprite = this.GetComponent<UISprite>();
		dTime = 0.0f;
	}
	// Update is called once per frame
	void Update () 
	{
		if (dTime > chageTime)
		{
			if (this.gameObject.activeSelf == true)
			{
				// Any other name, including one set elsewhere, is replaced with the first frame,
				// so the two-frame cycle always resumes from a known state.
				if (sprite.spriteName.Equals("icon_helper_new_01") == true)
				{
					sprite.spriteName = "icon_helper_new_02";
					sprite.MakePixelPerfect();
				}
				else
				{
					sprite.spriteName = "icon_helper_new_01";
					sprite.MakePixelPerfect();
				}
			}

			// The timer resets even when the object is inactive, so the next swap waits a full
			// chageTime.
			dTime = 0.0f;
		}


		dTime += Time.deltaTime;

	}
}
