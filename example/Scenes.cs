using UnityEngine;

/// <summary>
/// The scenes and prefabs that the Unity editor would hold, built in code. Scenes whose own
/// scripts are not part of this code: Loader loads empty (GameInfo moves on from it); IntroComic and
/// CinemaTrueAmazona are plain stand-ins that hand on when done.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		StandInScene.Register();
		Engine.RegisterScene("Loader", delegate { });
		MenuScenes.Register();
		LevelScenes.Register();
		CatcherScene.Register();
		Engine.RegisterAsset(UIController.PrefabPath, UIControllerPrefab());
	}

	/// <summary>
	/// The UIController prefab: one GameUI per GameState below it (main menu, level HUD, catcher
	/// HUD), all switched off until SetState.
	/// </summary>
	static GameObject UIControllerPrefab()
	{
		GameObject prefab = Engine.CreatePrefab("UIController");
		Transform root = prefab.transform;
		GameUI[] uis = { MenuScenes.MainMenu(root), LevelScenes.Hud(root), CatcherScene.Hud(root) };
		foreach (GameUI ui in uis)
			ui.gameObject.SetActive(false);
		prefab.AddComponent<UIController>().stateUIs = uis;
		return prefab;
	}
}
