using UnityEngine;

/// <summary>
/// The Splash and Menu scenes, and the main menu GameUI under the UIController prefab.
/// </summary>
public static class MenuScenes
{
	public static void Register()
	{
		MenuCollections.Register();
	}

	public static GameUI MainMenu(Transform controller)
	{
		MainMenu menu = Build.Add<MainMenu>("MainMenu", controller);
		MenuOptions.Build(menu);
		MenuCollections.Build(menu);
		return menu;
	}
}
