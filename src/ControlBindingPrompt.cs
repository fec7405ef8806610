/*
 * Shows a rebinding prompt. After a 0.1 s wait it puts cInput into key detection for a binding
 * named after the action and the 1-based player number, then counts down from bindTime on the
 * prompt text. When detection ends or time runs out, it cancels scanning, reopens the input
 * options window with refreshed names and closes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControlBindingPrompt : UIWindow
{
	private TextMesh mCountdownText;

	public float bindTime = 5f;

	protected override void OnAwake()
	{
		base.OnAwake();
		mCountdownText = base.GetComponentInChildren<TextMesh>();
	}

	public void OpenControlPrompt(InputAction action, Players pl, HardwareInputType hw)
	{
		base.OpenWindow();
		// Device code passed to ChangeKey: 2 for mouse, 1 for any other hardware type.
		int hardwareInt = 1;
		if (hw == HardwareInputType.Mouse)
		{
			hardwareInt = 2;
		}
		bool allowKeyboard = true;
		bool allowJoystick = true;
		// A player enum value of 0 appends "1" to the action's name.
		string name = action.ToString() + ((int)pl + 1);
		base.StartCoroutine( timedChangeKey(name, hardwareInt, allowJoystick, allowKeyboard) );
	}

	public IEnumerator timedChangeKey(string name, int hardwareInt, bool allowJoystick = true, bool allowKeyboard = true)
	{
		float time = 0f;
		while (time < 0.1f)
		{
			time += Time.deltaTime;
			yield return null;
		}
		cInput.ChangeKey(name, hardwareInt, false, false, allowJoystick, allowJoystick, allowKeyboard);
		StartCoroutine( Countdown() );
		yield return null;
	}

	public IEnumerator Countdown()
	{
		float time = 0f;

		while (time < this.bindTime)
		{
			time += Time.deltaTime;
			// Remaining time is rounded up, so with bindTime 5 and 1.2 s elapsed it shows 4.
			this.mCountdownText.text = string.Empty + Mathf.CeilToInt(this.bindTime - time);

			if (!cInput.inDetectingMode)
			{
				break;
			}
			yield return null;
		}
		
		cInput.CancelScanning();
		yield return null;

		MainMenu mainMenu = GameUI.Instance as MainMenu;
		mainMenu.OpenWindow("OptionsInputWindow");
		mainMenu.activeWindow = mainMenu.optionsInputWindow;
		(mainMenu.optionsInputWindow as OptionsInputWindow).SetInputNames();
		CloseWindow();
	}
}
