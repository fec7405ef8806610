/*
 * Extras menu with a comic button and a staff-roll button. On open it rewires controller
 * navigation so both buttons move only vertically through Back. It also registers their handlers:
 * the comic button asks for confirmation in a yes/no popup before opening an external page in the
 * browser, and the staff-roll button switches to the credits window.
 */
using System;

public class ExtrasWindow : SubMenuWindow
{
	protected override void OnAwake()
	{
		base.OnAwake();
	}

	public override void OnOpen()
	{
		base.OnOpen();
		IButton comicButton = GetButton("ComicButton");
		IButton staffRollButton = GetButton("StaffRollButton");
		IButton backButton = GetButton("BackButton");

		// Down from the comic button and up from Back link those two; left and right are cleared
		// so horizontal input goes nowhere.
		comicButton.buttonMap.down = backButton;
		backButton.buttonMap.up = comicButton;
		comicButton.buttonMap.left = null;
		comicButton.buttonMap.right = null;

		staffRollButton.buttonMap.left = null;
		staffRollButton.buttonMap.right = null;

		// Up from staff roll reaches Back and down from Back reaches staff roll, so Back sits
		// between the two buttons in the vertical order.
		staffRollButton.buttonMap.up = backButton;
		backButton.buttonMap.down = staffRollButton;

		AddButtonListener("ComicButton", new System.Action(OpenMomoJPWarning), HitPhase.up);
		AddButtonListener("StaffRollButton", new System.Action(this.OpenStaffRoll), HitPhase.up);
	}

	private void OpenURL(string url)
	{
		UnityEngine.Application.OpenURL(url);
	}

	private void OpenMomoJP()
	{
		OpenURL("http://comic-site.example/");
	}

	private void OpenStaffRoll()
	{
		this.gameUI.OpenWindow(((IElement)menu.creditsWindow).Identifier);
		this.gameUI.activeWindow = this.menu.creditsWindow;
		this.CloseWindow();
	}

	public override void OnClose()
	{
		base.OnClose();
		ClearButtonListeners("TwitterButton", HitPhase.up);
		ClearButtonListeners("FacebookButton", HitPhase.up);
		ClearButtonListeners("ShiftyButton", HitPhase.up);
		ClearButtonListeners("ComicButton", HitPhase.up);
		ClearButtonListeners("StaffRollButton", HitPhase.up);
	}

	private void OpenMomoJPWarning()
	{
		// The page opens only through the popup's yes action, and the comic button is then set
		// back to its up mode.
		PopupUtilities.OpenYesNoPrompt("$MenuShifty", new System.Action(OpenMomoJP));
		(GetButton("ComicButton") as UIButton).SetMode(ButtonModes.Up);
	}
}
