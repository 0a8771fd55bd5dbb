using UnityEngine;

/// <summary>
/// The dark layer over the background that a helper's cut-in fades in and out.
/// </summary>
public class BGDarkenLayer : MonoBehaviour
{
	public exSprite		sprite;
	public float		fDarkAlpha	= 0.6f;

	public void ResetColor()
	{
		iTween.Stop(gameObject);
		SetAlpha(0f);
	}

	public void ShowLayer(float fTime)
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", fDarkAlpha, "time", fTime, "onupdate", "SetAlpha"));
	}

	public void HideLayer(float fTime)
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", fDarkAlpha, "to", 0f, "time", fTime, "onupdate", "SetAlpha"));
	}

	void SetAlpha(float fAlpha)
	{
		if (sprite)
			sprite.color = new Color(0f, 0f, 0f, fAlpha);
	}
}
