using UnityEngine;

/// <summary>
/// A plain stand-in for a scene whose own script is not part of this code: the intro comic that a
/// new game opens with, and the video (CinemaTrueAmazona) that follows the last level. It shows
/// nothing; after a few seconds, or at a confirm key, it hands on as the game's code expects: the
/// comic to the Loader and the first level, the video to GameInfo.LevelEnd (which unlocks level
/// select and returns to the menu).
/// </summary>
public class StandInScene : MonoBehaviour
{
	public float seconds = 3f;
	public System.Action next;

	public static void Register()
	{
		Engine.RegisterScene("IntroComic", delegate { Build.Add<StandInScene>("IntroComic").next = GameInfo.LoadLoaderScene; });
		Engine.RegisterScene("CinemaTrueAmazona", delegate { Build.Add<StandInScene>("CinemaTrueAmazona").next = GameInfo.LevelEnd; });
	}

	void Update()
	{
		seconds -= Time.deltaTime;
		if (seconds <= 0f || cInput.GetButtonDown("ConfirmA") || cInput.GetButtonDown("ConfirmB"))
		{
			enabled = false;
			next();
		}
	}
}
