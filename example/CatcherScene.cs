using UnityEngine;

public static class CatcherScene
{
	public static void Register()
	{
	}

	public static GameUI Hud(Transform controller)
	{
		return Build.Add<CatcherHUD>("CatcherHUD", controller);
	}
}
