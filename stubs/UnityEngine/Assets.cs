// Engine stand-in: assets. Resources.Load reads the project's Resources/ folder (.txt as TextAsset,
// .prefab as GameObject); art has no content, so textures, materials, shaders and sounds are blank
// placeholders that only keep their state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width = 64, height = 64;
		public TextureWrapMode wrapMode;
	}
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
	public enum TextureWrapMode { Repeat, Clamp }

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a shader here, where Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Color color = Color.white;
		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; }
	}

	public class AudioClip : Object
	{
		public float length { get { return 0f; } }
	}

	public class TextAsset : Object
	{
		internal string m_text = "";
		public string text { get { return m_text; } }
		public byte[] bytes { get { return Encoding.UTF8.GetBytes(m_text); } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		bool m_playing;
		public float startSize = 1f;
		public void Play() { m_playing = true; }
		public void Play(bool withChildren) { Play(); }
		public void Stop() { m_playing = false; }
		// A blank effect has no particles, so it is alive only while it plays.
		public bool IsAlive() { return m_playing; }
		public bool IsAlive(bool withChildren) { return IsAlive(); }
		public bool isPlaying { get { return m_playing; } }
	}

	public class ParticleEmitter : Component
	{
		public void Emit() { }
		public void Emit(int count) { }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop, mute, playOnAwake;
		bool m_playing;
		/// <summary>
		/// A clip that does not loop counts as ended as soon as it starts, so only a looping clip
		/// reads as playing; in Unity isPlaying stays true while any clip sounds.
		/// </summary>
		public bool isPlaying { get { return m_playing && clip != null && loop; } }
		public void Play() { m_playing = true; }
		public void Play(bool withChildren) { Play(); }
		public void Pause() { m_playing = false; }
		public void Stop() { m_playing = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal Object m_asset;
		public Object asset { get { return m_asset; } }
	}

	/// <summary>An asset bundle: its bytes hold objects in the prefab format; the first is the main asset.</summary>
	public class AssetBundle : Object
	{
		internal List<GameObject> m_roots = new List<GameObject>();
		public Object mainAsset { get { return m_roots.Count > 0 ? m_roots[0] : null; } }

		internal static AssetBundle FromBytes(string name, byte[] bytes)
		{
			AssetBundle bundle = new AssetBundle { name = name };
			try { bundle.m_roots = PrefabReader.Read(Encoding.UTF8.GetString(bytes), name); }
			catch (Exception e) { Debug.LogError("AssetBundle " + name + ": " + e.Message); return null; }
			return bundle;
		}

		public Object Load(string name)
		{
			foreach (GameObject go in m_roots) if (go.name == name) return go;
			return null;
		}
		public Object Load(string name, Type type) { return Load(name); }
		public AssetBundleRequest LoadAsync(string name, Type type)
		{
			// Done on return here, unlike Unity, where the load may finish on a later frame.
			return new AssetBundleRequest { m_asset = Load(name), m_isDone = true };
		}
		public void Unload(bool unloadAllLoadedObjects) { m_destroyed = true; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		internal static void ClearCache() { s_cache.Clear(); }
		static string s_root;

		/// <summary>The Resources folder: GAME_RESOURCES when it is set, else the nearest Resources/ above the program.</summary>
		public static string Root
		{
			get
			{
				if (s_root != null) return s_root;
				s_root = Environment.GetEnvironmentVariable("GAME_RESOURCES");
				for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); string.IsNullOrEmpty(s_root) && d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "Resources"))) s_root = Path.Combine(d.FullName, "Resources");
				return s_root ?? "Resources";
			}
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type.Name;
			Object cached;
			if (s_cache.TryGetValue(key, out cached) && cached) return cached;
			Object result = null;
			string file = Path.Combine(Root, path);
			if ((type == typeof(Object) || type == typeof(TextAsset)) && File.Exists(file + ".txt"))
				result = new TextAsset { name = Path.GetFileName(path), m_text = File.ReadAllText(file + ".txt") };
			else if ((type == typeof(Object) || type == typeof(GameObject)) && File.Exists(file + ".prefab"))
			{
				List<GameObject> roots = PrefabReader.Read(File.ReadAllText(file + ".prefab"), path);
				result = roots.Count > 0 ? roots[0] : null;
			}
			else if (type == typeof(Texture) || type == typeof(Texture2D)) result = new Texture2D { name = Path.GetFileName(path) };
			else if (type == typeof(Material)) result = new Material { name = Path.GetFileName(path) };
			else if (type == typeof(AudioClip)) result = new AudioClip { name = Path.GetFileName(path) };
			else if (type == typeof(Shader)) result = Shader.Find(path);
			if (result != null) s_cache[key] = result;
			return result;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_isDone = true }; }
	}
}
