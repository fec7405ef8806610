/*
 * Credits screen whose Back button, or any Cancel, returns to the extras window and resets the
 * credits text before closing.
 */
using System;

public class CreditsWindow : UIWindow
{
	protected GameUI gameUI;
	protected MainMenu mainMenu;

	public Credits mCreditsText;

	public override void OnOpen()
	{
		this.gameUI = GameUI.Instance;
		this.mainMenu = (this.gameUI as MainMenu);
		AddButtonListener("BackButton", new System.Action(this.Cancel), HitPhase.up);
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
	}

	public override void OnClose()
	{
		base.OnClose();
		RemoveButtonListener("BackButton", new System.Action(this.Cancel), HitPhase.up);
	}

	public override void Cancel()
	{
		if (!this.CheckOpen())
		{
			return;
		}
		// Does nothing if the extras window is already open, so a repeated cancel neither reopens
		// it nor resets the text again.
		if (this.gameUI.IsWindowOpen("ExtrasWindow"))
			return;

		this.gameUI.activeWindow = this.gameUI.GetWindow("ExtrasWindow");
		this.gameUI.OpenWindow("ExtrasWindow");
		this.mCreditsText.Reset();
		this.CloseWindow();
	}
}
