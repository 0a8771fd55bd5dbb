// Stand-in for the ex2D plug-in: sprites, sprite fonts and sprite animations keep their state. Art is
// blank, so an animation clip has no frames: it only keeps its time and calls its events on its object.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class exPlane : MonoBehaviour
{
	public enum Anchor { TL, TC, TR, ML, MC, MR, BL, BC, BR }
	public Anchor anchor = Anchor.MC;
	public float width = 64f, height = 64f;
}

public class exAtlas : Object
{
	public string[] elementNames = new string[0];
	public int GetIndexByName(string name) { return System.Array.IndexOf(elementNames, name); }
}

public class exSpriteAnimClip : Object
{
	/// <summary>A method the clip calls on its object at a time of its play, written "Method@seconds".</summary>
	public class EventInfo
	{
		public float time;
		public string methodName;
		public EventInfo(string text)
		{
			string[] parts = text.Split('@');
			methodName = parts[0];
			time = float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	public List<EventInfo> eventInfos = new List<EventInfo>();
	public float length { get { return 0f; } }
}

public class exSpriteAnimState
{
	public string name;
	public exSpriteAnimClip clip;
	public float speed = 1f;
	public float length { get { return clip.length; } }
}

public class exSprite : exPlane
{
	public Color color = Color.white;
	public bool customSize;
	// A sprite in a scene always draws from an atlas; without art it is an empty one.
	public exAtlas atlas = new exAtlas();
	public int index;
	public exSpriteAnimation spanim { get { return GetComponent<exSpriteAnimation>(); } }
	public void SetSprite(exAtlas atlas, int index) { SetSprite(atlas, index, true); }
	public void SetSprite(exAtlas atlas, int index, bool useTextureOffset) { this.atlas = atlas; this.index = index; }
	public void VFlip() { }
}

public class exSpriteFont : exPlane
{
	public string text = "";
	public Color topColor = Color.white, botColor = Color.white, outlineColor = Color.black;
}

public class exSpriteAnimation : MonoBehaviour
{
	public exSpriteAnimClip defaultAnimation;
	public List<exSpriteAnimClip> animations = new List<exSpriteAnimClip>();
	public bool playAutomatically;
	readonly Dictionary<string, exSpriteAnimState> m_states = new Dictionary<string, exSpriteAnimState>();

	public exSpriteAnimState GetAnimation(string name)
	{
		exSpriteAnimState state;
		if (m_states.TryGetValue(name, out state)) return state;
		foreach (exSpriteAnimClip clip in animations)
			if (clip != null && clip.name == name) return m_states[name] = new exSpriteAnimState { name = name, clip = clip };
		return null;
	}

	exSpriteAnimClip m_playing;
	float m_time;

	void OnEnable() { if (playAutomatically) PlayDefault(); }

	// Without frames, a clip only keeps its time, so that its events reach the object.
	public void Play(string name) { exSpriteAnimState state = GetAnimation(name); Begin(state == null ? null : state.clip); }
	public void PlayDefault() { Begin(defaultAnimation); }
	void Begin(exSpriteAnimClip clip) { m_playing = clip; m_time = 0f; }

	void Update()
	{
		if (m_playing == null) return;
		float from = m_time;
		m_time += Time.deltaTime;
		foreach (exSpriteAnimClip.EventInfo e in m_playing.eventInfos.ToArray())
			if (e.time > from && e.time <= m_time) SendMessage(e.methodName, SendMessageOptions.DontRequireReceiver);
	}

	public void Stop() { m_playing = null; }
	public void Pause() { }
	public void Resume() { }
	public bool IsPlaying(string name) { return false; }
}

public static class exCameraExtension
{
	public static float GetScreenWidth(this Camera camera) { return Screen.width; }
}
