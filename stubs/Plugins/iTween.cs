// Stand-in for the iTween plug-in: each call adds an iTween component that changes the object's
// position, scale or rotation, or a value, over game time with its ease, then calls oncomplete by
// SendMessage and removes itself (a looping tween runs until Stop).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInOutCirc, easeOutSine, easeInOutBack, linear, spring }
	public enum LoopType { none, loop, pingPong }

	public string type;
	Hashtable m_args;
	Vector3 m_from, m_to;
	Vector3[] m_path;
	object m_valueFrom, m_valueTo;
	float m_time = 1f, m_delay, m_elapsed;
	/// <summary>
	/// The default ease here is easeOutQuad, while iTween's own default is easeOutExpo.
	/// </summary>
	EaseType m_ease = EaseType.easeOutQuad;
	LoopType m_loop = LoopType.none;
	bool m_local, m_realTime, m_started, m_paused, m_reverse;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[((string)args[i]).ToLower()] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "MoveTo", args); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, "MoveBy", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "ScaleTo", args); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, "ScaleFrom", args); }
	public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, "ScaleBy", args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "RotateTo", args); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, "RotateBy", args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "ValueTo", args); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }

	static void Launch(GameObject target, string type, Hashtable args)
	{
		if (target == null) return;
		Hashtable lower = new Hashtable();
		foreach (DictionaryEntry e in args) lower[((string)e.Key).ToLower()] = e.Value;
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.m_args = lower;
		tween.Setup();
	}

	static float Number(object o) { return Convert.ToSingle(o); }

	void Setup()
	{
		// Only time sets the duration: a speed argument, which iTween accepts in place of time, is
		// ignored here, so such a tween runs for the default of one second.
		if (m_args.Contains("time")) m_time = Number(m_args["time"]);
		if (m_args.Contains("delay")) m_delay = Number(m_args["delay"]);
		if (m_args.Contains("easetype")) m_ease = m_args["easetype"] is EaseType ? (EaseType)m_args["easetype"] : (EaseType)Enum.Parse(typeof(EaseType), (string)m_args["easetype"], true);
		if (m_args.Contains("looptype")) m_loop = m_args["looptype"] is LoopType ? (LoopType)m_args["looptype"] : (LoopType)Enum.Parse(typeof(LoopType), (string)m_args["looptype"], true);
		m_local = m_args.Contains("islocal") && (bool)m_args["islocal"];
		m_realTime = m_args.Contains("ignoretimescale") && (bool)m_args["ignoretimescale"];
		if (type == "ScaleFrom") { Begin(); ApplyVector(m_from); }
	}

	Vector3 Current()
	{
		if (type.StartsWith("Move")) return m_local ? transform.localPosition : transform.position;
		if (type.StartsWith("Scale")) return transform.localScale;
		return m_local ? transform.localEulerAngles : transform.eulerAngles;
	}

	Vector3 Target(Vector3 current, string whole)
	{
		Vector3 v = m_args.Contains(whole) ? (Vector3)m_args[whole] : current;
		if (m_args.Contains("x")) v.x = Number(m_args["x"]);
		if (m_args.Contains("y")) v.y = Number(m_args["y"]);
		if (m_args.Contains("z")) v.z = Number(m_args["z"]);
		return v;
	}

	void Begin()
	{
		m_started = true;
		Vector3 cur = Current();
		switch (type)
		{
		case "MoveTo":
			if (m_args.Contains("path")) { m_path = (Vector3[])m_args["path"]; m_from = cur; m_to = m_path[m_path.Length - 1]; }
			else { m_from = cur; m_to = Target(cur, "position"); }
			break;
		case "MoveBy": m_from = cur; m_to = cur + Target(Vector3.zero, "amount"); break;
		case "ScaleTo": m_from = cur; m_to = Target(cur, "scale"); break;
		case "ScaleFrom": m_to = cur; m_from = Target(cur, "scale"); break;
		case "ScaleBy": m_from = cur; Vector3 by = Target(Vector3.one, "amount"); m_to = Vector3.Scale(cur, by); break;
		case "RotateTo": m_from = cur; m_to = Target(cur, "rotation"); break;
		case "RotateBy": m_from = cur; m_to = cur + Target(Vector3.zero, "amount") * 360f; break;
		case "ValueTo": m_valueFrom = m_args["from"]; m_valueTo = m_args["to"]; break;
		}
	}

	void ApplyVector(Vector3 v)
	{
		if (type.StartsWith("Move")) { if (m_local) transform.localPosition = v; else transform.position = v; }
		else if (type.StartsWith("Scale")) transform.localScale = v;
		else if (m_local) transform.localEulerAngles = v;
		else transform.eulerAngles = v;
	}

	static float Ease(EaseType ease, float t)
	{
		switch (ease)
		{
		case EaseType.easeInQuad: return t * t;
		case EaseType.easeOutQuad: return -t * (t - 2);
		case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
		case EaseType.easeInCubic: return t * t * t;
		case EaseType.easeOutCubic: t -= 1; return t * t * t + 1;
		case EaseType.easeInOutCubic: return t < 0.5f ? 4 * t * t * t : (t - 1) * (2 * t - 2) * (2 * t - 2) + 1;
		case EaseType.easeInOutCirc: return t < 0.5f ? (1 - Mathf.Sqrt(1 - 4 * t * t)) / 2 : (Mathf.Sqrt(1 - (2 * t - 2) * (2 * t - 2)) + 1) / 2;
		case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2);
		case EaseType.easeInOutBack: return t < 0.5f ? 2 * t * t * (7.19f * t - 2.59f) : 1 + 2 * (t - 1) * (t - 1) * (7.19f * (t - 1) + 2.59f);
		case EaseType.spring: return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
		default: return t;
		}
	}

	void Update()
	{
		if (m_paused) return;
		float dt = m_realTime ? Time.FrameTime : Time.deltaTime;
		if (m_delay > 0) { m_delay -= dt; return; }
		if (!m_started) Begin();
		m_elapsed += dt;
		float t = m_time > 0 ? Mathf.Clamp01(m_elapsed / m_time) : 1f;
		float e = Ease(m_ease, m_reverse ? 1f - t : t);
		// Only a ValueTo tween sends onupdate in this stub, and onstart is never sent, whereas
		// iTween raises onstart and onupdate for every kind of tween.
		if (type == "ValueTo") SendValue(e);
		else if (m_path != null) ApplyVector(PathPoint(e));
		else ApplyVector(m_from + (m_to - m_from) * e);
		if (t < 1f) return;
		if (m_loop == LoopType.loop) { m_elapsed = 0; return; }
		if (m_loop == LoopType.pingPong) { m_elapsed = 0; m_reverse = !m_reverse; return; }
		Destroy(this);
		Callback("oncomplete");
	}

	Vector3 PathPoint(float e)
	{
		Vector3[] pts = new Vector3[m_path.Length + 1];
		pts[0] = m_from;
		Array.Copy(m_path, 0, pts, 1, m_path.Length);
		float f = Mathf.Clamp01(e) * (pts.Length - 1);
		int i = Mathf.Min((int)f, pts.Length - 2);
		// The path is followed in straight segments between its points; iTween moves along a curve
		// through them.
		return pts[i] + (pts[i + 1] - pts[i]) * (f - i);
	}

	void SendValue(float e)
	{
		object value;
		if (m_valueFrom is Vector3) value = (Vector3)m_valueFrom + ((Vector3)m_valueTo - (Vector3)m_valueFrom) * e;
		else if (m_valueFrom is Color) value = Color.Lerp((Color)m_valueFrom, (Color)m_valueTo, e);
		else value = Number(m_valueFrom) + (Number(m_valueTo) - Number(m_valueFrom)) * e;
		if (m_args.Contains("onupdate")) Target("onupdatetarget").SendMessage((string)m_args["onupdate"], value, SendMessageOptions.DontRequireReceiver);
	}

	GameObject Target(string key) { return m_args.Contains(key) ? (GameObject)m_args[key] : gameObject; }

	void Callback(string key)
	{
		if (!m_args.Contains(key)) return;
		Target(key + "target").SendMessage((string)m_args[key], m_args[key + "params"], SendMessageOptions.DontRequireReceiver);
	}

	public static void Stop(GameObject target) { foreach (iTween t in target.GetComponents<iTween>()) Destroy(t); }
	public static void Stop(GameObject target, bool includechildren)
	{
		Stop(target);
		if (includechildren) foreach (Transform child in target.transform) Stop(child.gameObject, true);
	}
	public static void Pause(GameObject target, string type) { foreach (iTween t in target.GetComponents<iTween>()) if (t.type == type) t.m_paused = true; }
	public static void Resume(GameObject target, string type) { foreach (iTween t in target.GetComponents<iTween>()) if (t.type == type) t.m_paused = false; }
}
