/*
 * Pause menu that turns on menu input and a grayscale effect when opened, hooks its resume,
 * options and main-menu buttons, and clears those hooks on close. It closes itself once the Game
 * pause bit is no longer set. The static actions keep the SetMenu and ClearMenuMode delegates,
 * created on first use and then reused.
 */
using UnityEngine;

public class PauseWindow : UIWindow
{
    GameUI ui;

    static System.Action setMenu;
    static System.Action clearMenuMode;
    protected override void OnAwake()
    {
        base.OnAwake();
        ui = GameUI.Instance;
    }

    public override void OnOpen()
    {
        base.OnOpen();

		if(!MomoInput.MenuMode)
		{
			MomoInput.MenuMode = true;
		}

        GrayscaleEffect.Instance.FadeIn();

        //Get Proper Labels
        string resumeButton = "ResumeGameButton";
        string configButton = "OptionsButton";
        string mainMenuButton = "MainMenuButton";
        AddButtonListener(resumeButton, ReturnToGame, HitPhase.up);
        AddButtonListener(configButton, OpenConfig, HitPhase.up);
        AddButtonListener(mainMenuButton, PromptMainMenu, HitPhase.up);
    }

    

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // Closes itself if the game is unpaused by something other than its own buttons.
        if (!PauseManager.IsPaused(PauseManager.EntityMask.Game))
        {
            CloseWindow();
        }
    }

    void OpenConfig()
    {
        CloseWindow();
        ui.OpenWindow("InGameOptions");
        ui.activeWindow = ui.GetWindow("InGameOptions");
    }

    void OpenCheats()
    {
        CloseWindow();
        ui.OpenWindow("CheatMenuWindow");
        ui.activeWindow = ui.GetWindow("CheatMenuWindow");
    }

    void PromptMainMenu()
    {
        // Confirming the prompt returns to the main menu; this window closes and is registered as
        // the prompt's parent.
        UIPopupWindow popup = PopupUtilities.OpenYesNoPrompt("$PromptMainMenu", ReturnToMain);
        popup.RegisterForConfirm(ReturnToMain, false);
        popup.RegisterParentWindow(this);
        CloseWindow();
    }

    public void ReturnToMain()
    {
        GameUI.Instance.activeWindow = null;
        // The UI is torn down before the 1 s fade from clear white; SetMenu then unpauses
        // everything and loads Menu.
        Destroy(UIController.Instance.gameObject);
        GameInfo.SetNextLevel();
        MomoInput.MenuMode = false;
        GameInfo.SetCurrentMode(GameMode.Story);
        Color fadeStart = Color.white;
        fadeStart.a = 0.0f;
        ScreenFader.FadeScreen(fadeStart, 1.0f, setMenu ?? (setMenu = SetMenu));
    }
    static void SetMenu() 
    {
        PauseManager.UnpauseAll();
        Application.LoadLevel("Menu");  
    }

    public void ReturnToGame()
    {
        GrayscaleEffect.Instance.FadeOut();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        SoundPlayer.PlaySound("Menu_Unpause");
        PauseManager.UnpauseAll();
        SoundPlayer.ClearMenuSounds();
        // MenuMode is cleared 0.05 s after unpausing rather than at once.
        Timer.CreateTimer(0.05f, clearMenuMode ?? (clearMenuMode = ClearMenuMode));
        
        
    }
    static void ClearMenuMode () 
    {
        MomoInput.MenuMode = false;
    }
    public void ExitGame()
    {
        Application.Quit();
    }

    public override void OnClose()
    {
        //Get Proper Labels
        string resumeButton = "ResumeGameButton";
        string configButton = "OptionsButton";
        string mainMenuButton = "MainMenuButton";
        string quitButton = "QuitToMainButton";
        // Removes every up-phase listener on each named button, including the quit button.
        ClearButtonListeners(resumeButton, HitPhase.up);
        ClearButtonListeners(configButton, HitPhase.up);
        ClearButtonListeners(mainMenuButton, HitPhase.up);
        ClearButtonListeners(quitButton, HitPhase.up);
        
    }
}
