// Engine stand-in: Application, the scene loading and the quit of the player.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static int loadedLevel { get { return Engine.s_loadedLevel; } }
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
		public static SystemLanguage systemLanguage { get { return SystemLanguage.Korean; } }
		public static void Quit() { Debug.Log("Application.Quit"); Engine.Quit(); }
	}

	// Unity's numbers.
	public enum SystemLanguage { English = 10, Japanese = 22, Korean = 23, Unknown = 42 }
}
