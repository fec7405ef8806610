using UnityEngine;

/// <summary>
/// The scenes and prefabs that the Unity editor would hold, built in code.
/// Scenes whose own scripts are not part of this code load empty.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Splash", delegate { });
		Engine.RegisterScene("Menu", delegate { });
		Engine.RegisterScene("IntroComic", delegate { });
		Engine.RegisterScene("Loader", delegate { });
	}
}
