using UnityEngine;

/// <summary>
/// The options windows of the main menu: options, sound and video, input and the key prompt.
/// </summary>
public static class MenuOptions
{
	/// <summary>The input actions as the input window names its buttons and labels, top to bottom.</summary>
	static readonly string[] actions = { "Left", "Right", "Up", "Down", "Jump", "Kick", "Transform", "Shoot", "Pose", "Token", "Pause" };

	public static void AddTo(MainMenu menu)
	{
		Transform ui = menu.transform;

		// Input left of sound and video, Back below: the links the window sets loop through all three.
		OptionsWindow options = Build.Window<OptionsWindow>("OptionsWindow", ui);
		options.startingButtonName = "AudioOptions";
		Build.Button("InputOptions", options, -1f, 0f);
		Build.Button("AudioOptions", options, 1f, 0f);
		Build.Button("BackButton", options, 0f, -2f);

		// Sound and video: the window links its buttons itself; the resolution and fullscreen controls
		// are hidden when it opens. The sliders are found in the scene by name.
		OptionsSoundAndVideoWindow sound = Build.Window<OptionsSoundAndVideoWindow>("OptionsSoundandVideo", ui);
		sound.startingButtonName = "MusicSliderButton";
		Build.Column(sound, "MusicSliderButton", "SoundSliderButton", "ToggleLanguageButton", "ApplyButton", "BackButton",
			"CloseGraphicsSettingsButton", "DefaultButton", "ResolutionSliderButton");
		Build.Add<UICheckBox>("UseFullScreenButton", sound.transform, 0f, -8f);
		Build.Button("BloomButton", Build.Add<UIDropdown>("BloomDropdown", sound.transform, 0f, -9f), 0f, 0f);
		Build.Add<UIScrollbar>("MusicVolumeScroller", Build.Obj("MusicSlider", sound.transform).transform);
		Build.Add<UIScrollbar>("SoundVolumeScroller", Build.Obj("SoundSlider", sound.transform).transform);
		Build.Add<UIScrollbar>("ResolutionScroller", sound.transform);
		foreach (string name in new[] { "ResolutionDisplay", "ResLabel", "FullscreenLabel" })
			Build.Text(name, sound);
		sound.languageLabel = Build.Text("LanguageLabel", sound);
		Build.Text("BackLabel", sound, "$MenuBack");

		// Input: Back, player and reset in a row above the column of bindings, each with its label; the
		// keyboard and gamepad switches, which the window hides, are out of the way.
		OptionsInputWindow input = Build.Window<OptionsInputWindow>("OptionsInputWindow", ui);
		input.startingButtonName = "PlayerButton";
		Build.Button("BackButton", input, 0f, 1f);
		Build.Text("SwitchPlayerLabel", Build.Button("PlayerButton", input, 2f, 1f));
		Build.Button("ResetButton", input, 4f, 1f);
		Build.Button("KeyboardButton", input, 6f, -20f);
		Build.Button("GamepadButton", input, 8f, -20f);
		input.inputButtons = Build.Obj("InputButtons", input.transform);
		for (int i = 0; i < actions.Length; i++)
			Build.Text("MenuInput" + actions[i] + "Label", Build.Button("Input" + actions[i] + "Button", input.inputButtons.transform, 0f, -i));

		// The key prompt shows its countdown.
		Build.Add<TextMesh>("Countdown", Build.Window<ControlBindingPrompt>("ControlPrompt", ui).transform);
	}
}
