/*
 * Options sub-page that hooks its Back button on open and unhooks it on close; Cancel closes this
 * page and reopens the main OptionsWindow through MainMenu.
 */
using UnityEngine;

public class SubOptionsWindow : UIWindow
{
    protected GameUI gameUi;
    protected MainMenu menu;
    // Use this for initialization
    public override void OnOpen()
    {
        base.OnOpen();

        gameUi = GameUI.Instance;
        menu = GameUI.Instance as MainMenu;

        AddButtonListener("BackButton", Cancel, HitPhase.up);
    }

    // Update is called once per frame
    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

	public override void OnClose ()
	{
        base.OnClose();

        RemoveButtonListener("BackButton", Cancel, HitPhase.up);
    }

    public override void Cancel()
    {
        // Ignores Cancel until the window is open, so the menu cast stored in OnOpen is set before
        // it is used.
        if (!CheckOpen())
        {
            return;
        }

        CloseWindow();

        menu.activeWindow = menu.optionsWindow;
        menu.OpenWindow("OptionsWindow");
	}
}
