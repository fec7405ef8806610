using UnityEngine;

public class SubMenuWindow : UIWindow
{

    protected GameUI gameUI;
    protected MainMenu menu;

    public override void OnOpen()
    {
        gameUI = GameUI.Instance; //get the current game manager
        menu = gameUI as MainMenu; //cast to Main Menu for all the commands that rely on it

        AddButtonListener("BackButton", Cancel, HitPhase.up);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

    }

	public override void OnClose ()
	{
        RemoveButtonListener("BackButton", Cancel, HitPhase.up);
    }

    public override void Cancel()
    {
        if (!CheckOpen()) //if we aren't open yet
        {
            return;
        }
        
        // Sends the menu camera back to its main-menu position.
        menu.desiredCameraPosition = new Vector3(1000, 987, 1000);

		// In Partner state the main menu is not shown again.
		if(menu.menuState != MenuState.Partner)
			menu.ShowMainMenu();

        CloseWindow();
    }
}
