/*
 * Hides the main menu window and opens other windows by name through manager, or starts a game.
 * Starting a game stores the player count, sets the controller state to Loader and loads the
 * Loader scene. On close it removes the up-phase listeners from its six menu buttons.
 */
using UnityEngine;

/// <summary>
/// Main menu window; each submenu is reached by hiding this window and opening another by name
/// through manager.
/// </summary>
public class MainMenuWindow : UIWindow
{
    private const string SplashScreenName = "SplashScreen";
    private const string MenuWindowName = "MenuWindow";
    private const string CreditsWindowName = "CreditsWindow";
    private const string ExtrasWindowName = "ExtrasWindow";
    private const string CollectionsWindowName = "CollectionsWindow";
    private const string OptionsWindowName = "OptionsWindow";
    private const string BackButtonName = "BackButton";

    private void SetupMainMenu()
    {
    }
	
    private void ClearMainMenuSettings()
    {
        // Only HitPhase.up listeners on these six buttons are cleared.
        ClearButtonListeners("OnePlayerButton", HitPhase.up);
        ClearButtonListeners("TwoPlayerButton", HitPhase.up);
        ClearButtonListeners("CollectionsButton", HitPhase.up);
        ClearButtonListeners("OptionsButton", HitPhase.up);
        ClearButtonListeners("CreditsButton", HitPhase.up);
        ClearButtonListeners("ExtrasButton", HitPhase.up);
    }

    private void HideMainMenu()
    {
        manager.HideWindow("MenuWindow");
    }

    public void ShowMainMenu()
    {
        // Reopens the window that HideMainMenu hides, under the same "MenuWindow" name.
        manager.OpenWindow("MenuWindow");
    }

    private void StartGame(byte players)
    {
        // The menu is hidden and the mode stored before the Loader scene is requested, so the mode
        // is already set when loading begins.
        HideMainMenu();
        GameInfo.SetCurrentMode(players);
        UIController.instance.SetState(GameState.Loader);
        Application.LoadLevel("Loader");
    }

    private void OpenOptionsMenu()
    {
        // Each submenu opener hides MenuWindow first and then opens its target by name.
        HideMainMenu();
        manager.OpenWindow("OptionsWindow");
    }

    private void OpenExtrasMenu()
    {
        HideMainMenu();
        manager.OpenWindow("ExtrasWindow");
    }

    private void OpenCollectionsMenu()
    {
        HideMainMenu();
        manager.OpenWindow("CollectionsWindow");
    }

    private void OpenCreditsMenu()
    {
        HideMainMenu();
        manager.OpenWindow("CreditsWindow");
    }

    public override void OnClose()
    {
        ClearMainMenuSettings();
    }
}
