// Engine stand-in: Application, the scene loading and the quit of the player.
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
		public static void Quit() { Debug.Log("Application.Quit"); Engine.Quit(); }
	}
}
