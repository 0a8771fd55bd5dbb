// The scenes the engine would load, one builder each: the objects the code finds by name, path, tag or
// type, with the components and inspector values it cannot run without.
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene(0, "Title", BuildTitle);
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	// Build index 0: the title and login.
	static void BuildTitle()
	{
		GameObject ui = Child(null, "UI");
		Child(ui, "Camera");
		Child(ui, "TextureIntro");
		Child(ui, "TextureZENNEMEX");
		Child(null, "NetInfo");
		Child(null, "NativeManager");
		Child(null, "LogoSkip");
		Child(ui, "TitleLogo");
		Child(ui, "NetworkStatus");
		Child(null, "MessageBoxManager");
	}
}
