using UnityEngine;

public static class LevelScenes
{
	public static void Register()
	{
	}

	public static GameUI Hud(Transform controller)
	{
		return Build.Add<GameStoryHUD>("GameStoryHUD", controller);
	}
}
