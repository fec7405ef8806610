/*
 * Level select menu. Each of five buttons starts the first stage of world 1 to 5 in the mode held
 * in chosenMode, fading the music out and handing over to the loader scene. On open it registers
 * those handlers and limits controller navigation to vertical moves, with Back linked below the
 * first level button and above the fifth. On close it clears the five level listeners.
 */
using System;

public class LevelSelectWindow : SubMenuWindow
{
	public int chosenMode;

	public override void OnOpen()
	{
		base.OnOpen();
		AddButtonListener("L1Button", new System.Action(() => { RunLevel(1); }), HitPhase.up);
		AddButtonListener("L2Button", new System.Action(() => { RunLevel(2); }), HitPhase.up);
		AddButtonListener("L3Button", new System.Action(() => { RunLevel(3); }), HitPhase.up);
		AddButtonListener("L4Button", new System.Action(() => { RunLevel(4); }), HitPhase.up);
		AddButtonListener("L5Button", new System.Action(() => { RunLevel(5); }), HitPhase.up);

		IButton backButton = GetButton("BackButton");
		IButton levelButton01 = GetButton("L1Button");
		IButton levelButton02 = GetButton("L2Button");
		IButton levelButton03 = GetButton("L3Button");
		IButton levelButton04 = GetButton("L4Button");
		IButton levelButton05 = GetButton("L5Button");


		levelButton01.buttonMap.left = null;
		levelButton01.buttonMap.right = null;
		levelButton01.buttonMap.down = backButton;
		backButton.buttonMap.up = levelButton01;

		backButton.buttonMap.right = null;
		backButton.buttonMap.left = null;
		
		levelButton02.buttonMap.right = null;
		levelButton03.buttonMap.right = null;
		levelButton04.buttonMap.right = null;
		levelButton05.buttonMap.right = null;

		levelButton02.buttonMap.left = null;
		levelButton03.buttonMap.left = null;
		levelButton04.buttonMap.left = null;
		levelButton05.buttonMap.left = null;

		levelButton05.buttonMap.up = backButton;
		levelButton05.buttonMap.right = null;
	}

	private void RunLevel(int level)
	{
		MusicPlayer.GetMusic().FadeOut(0f, true);
		// Any level outside 1 to 5 falls through the switch and keeps "1-1"; otherwise level n
		// maps to "n-1", so 3 gives "3-1".
		string levelID = "1-1";
		switch (level)
		{
		case 1:
			levelID = "1-1";
			break;
		case 2:
			levelID = "2-1";
			break;
		case 3:
			levelID = "3-1";
			break;
		case 4:
			levelID = "4-1";
			break;
		case 5:
			levelID = "5-1";
			break;
		}
		// The mode is cast to byte before it is stored. The UI then enters the loader state, and
		// the next level is queued before the loader scene is loaded.
		GameInfo.SetCurrentMode((byte)chosenMode);
		UIController.instance.SetState(GameState.Loader);
		GameInfo.SetNextLevel(levelID, false);
		GameInfo.LoadLoaderScene();
	}

	public override void OnClose()
	{
		base.OnClose();
		for (int i = 1; i <= 5; i++)
			ClearButtonListeners("L" + i + "Button", HitPhase.up);
	}
}
