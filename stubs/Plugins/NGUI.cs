// Stand-in for the NGUI 2 plug-in: widgets keep their state (text, alpha, colour, sprite, slider
// value, checked, depth, clip range); tweens change their values over game time and, when done, call
// their callback by SendMessage; UIButtonMessage sends its function to its target on OnClick; UICheckbox
// toggles and notifies. Only the members the game calls.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public float alpha { get { return color.a; } set { color.a = value; } }
	/// <summary>
	/// Empty in this stub, so no widget is resized; in NGUI, MakePixelPerfect sets the widget's
	/// scale to the pixel size of its sprite or texture.
	/// </summary>
	public virtual void MakePixelPerfect() { }
}

public class UIFont : MonoBehaviour
{
	// Without glyph sizes, wrapping keeps the text as it is.
	public string WrapText(string text, float maxWidth, int maxLineCount) { return text; }
	public string WrapText(string text, float maxWidth, int maxLineCount, bool encoding) { return text; }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	UIFont mFont;
	// A label in a scene always has a font; one left unset gets a plain one of its own.
	public UIFont font { get { return mFont ?? (mFont = gameObject.AddComponent<UIFont>()); } set { mFont = value; } }
	public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Material material = new Material();
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public Vector4 clipRange;
}

public class UISlider : MonoBehaviour
{
	/// <summary>
	/// A plain field in this stub: setting it moves no thumb and calls no receiver, unlike NGUI,
	/// where setting sliderValue redraws the slider and sends its function to the event receiver.
	/// </summary>
	public float sliderValue = 1f;
}

public class UIScrollBar : MonoBehaviour
{
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public bool selected;
	[SerializeField] string mText = "";
	public string text { get { return mText; } set { mText = value ?? ""; if (label != null) label.text = mText; } }
}

public class UIDraggablePanel : MonoBehaviour
{
	public Vector3 scale = new Vector3(0, 1, 0);
	public UIPanel panel { get { return GetComponent<UIPanel>(); } }
}

public class SpringPanel : MonoBehaviour
{
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }
	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren;

	/// <summary>
	/// This stub sends even while the component is disabled, because it does not check enabled;
	/// NGUI's UIButtonMessage sends only while enabled.
	/// </summary>
	void OnClick()
	{
		if (trigger != Trigger.OnClick || string.IsNullOrEmpty(functionName)) return;
		GameObject go = target != null ? target : gameObject;
		if (includeChildren) go.BroadcastMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UICheckbox : MonoBehaviour
{
	public UISprite checkSprite;
	public bool startsChecked = true;
	public Transform radioButtonRoot;
	public bool optionCanBeNone;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	bool mChecked = true;
	bool mStarted;

	public bool isChecked { get { return mChecked; } set { Set(value); } }

	void Start()
	{
		if (!mStarted) { mChecked = !startsChecked; mStarted = true; Set(startsChecked); }
	}

	void OnClick() { if (enabled) isChecked = !isChecked; }

	void Set(bool state)
	{
		// Set before the first Start only takes the state, without telling anyone.
		if (!mStarted) { mChecked = startsChecked = state; if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f; return; }
		if (mChecked == state) return;
		if (radioButtonRoot != null && state)
			foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
				if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
		if (radioButtonRoot != null && !state && !optionCanBeNone && mChecked) return;
		mChecked = state;
		if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
		GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
		if (!string.IsNullOrEmpty(functionName)) receiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
	}
}

public class IgnoreTimeScale : MonoBehaviour
{
	float mRealTime, mDelta;
	protected float UpdateRealTimeDelta()
	{
		float now = Time.realtimeSinceStartup;
		mDelta = mRealTime == 0 ? 0 : Mathf.Max(0f, now - mRealTime);
		mRealTime = now;
		return mDelta;
	}
}

public static class NGUITools
{
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}

/// <summary>The base of the tweens: moves a factor from 0 to 1 over the duration, in real time by default.</summary>
public abstract class UITweener : IgnoreTimeScale
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }
	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float duration = 1f;
	public float delay;
	public bool ignoreTimeScale = true;
	public GameObject eventReceiver;
	public string callWhenFinished;
	float mFactor;
	float mDelayLeft = -1;
	float mAmountPerDelta = 1f;


	void OnEnable() { mDelayLeft = delay; }

	void Update()
	{
		float delta = ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;
		if (mDelayLeft > 0) { mDelayLeft -= delta; return; }
		float amount = duration > 0 ? delta / duration : 1f;
		mFactor += amount * mAmountPerDelta;
		bool finished = false;
		if (style == Style.Loop) { if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor); }
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mAmountPerDelta = -mAmountPerDelta; }
			else if (mFactor < 0f) { mFactor = -mFactor; mAmountPerDelta = -mAmountPerDelta; }
		}
		else if (mFactor > 1f || mFactor < 0f) { mFactor = Mathf.Clamp01(mFactor); finished = true; }
		Sample(mFactor, finished);
		if (!finished) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	void Sample(float factor, bool finished)
	{
		float v = Mathf.Clamp01(factor);
		if (method == Method.EaseIn) v = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - v));
		else if (method == Method.EaseOut) v = Mathf.Sin(0.5f * Mathf.PI * v);
		else if (method == Method.EaseInOut) v = v - Mathf.Sin(v * 2f * Mathf.PI) / (2f * Mathf.PI);
		OnUpdate(v, finished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(mAmountPerDelta) * (forward ? 1f : -1f);
		enabled = true;
	}

	public void Reset()
	{
		mFactor = mAmountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void Toggle()
	{
		mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
	}

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>() ?? go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = 1f;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float f, bool isFinished) { transform.localPosition = from * (1f - f) + to * f; }
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate(float f, bool isFinished) { transform.localScale = from * (1f - f) + to * f; }
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	protected override void OnUpdate(float f, bool isFinished)
	{
		float a = Mathf.Lerp(from, to, f);
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.alpha = a;
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) p.alpha = a;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	protected override void OnUpdate(float f, bool isFinished)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = Color.Lerp(from, to, f);
	}
}
