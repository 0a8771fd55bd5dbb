// Engine stand-in: Application, the scene loading and the quit of the player.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get { return Engine.s_loadedLevelName; } }
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		public static void LoadLevel(string name) { Engine.RequestLoad(Engine.SceneIndex(name)); }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLoad(index); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(Engine.SceneIndex(name)); }
		/// <summary>The data folder: GAME_DATA_PATH when it is set, else data/ beside the program.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				return string.IsNullOrEmpty(path) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data") : path;
			}
		}
		public static string dataPath { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data"); } }
		// Android is the platform with the game's only complete login path.
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool runInBackground;
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		/// <summary>
		/// Only logs the address in this stub; Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
		public static void CancelQuit() { }
		/// <summary>
		/// Always Korean in this stub; Unity reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.Korean; } }
		public static void Quit() { Debug.Log("Application.Quit"); Engine.Quit(); }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Desktop"; } }
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static string processorType { get { return Environment.ProcessorCount + " cores"; } }
	}

	public static class GUILayout
	{
		public static void Label(string text) { }
		/// <summary>
		/// Draws nothing and never reports a click in this stub.
		/// </summary>
		public static bool Button(string text) { return false; }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
	}

	// Unity's numbers.
	public enum SystemLanguage { English = 10, Japanese = 22, Korean = 23, Unknown = 42 }
}
