using UnityEngine;
using Make = Build;

/// <summary>
/// The options windows of the main menu: options, sound and video, input and the key prompt.
/// </summary>
public static class MenuOptions
{
	/// <summary>The input actions as the input window names its buttons and labels, top to bottom.</summary>
	static readonly string[] actions = { "Left", "Right", "Up", "Down", "Jump", "Kick", "Transform", "Shoot", "Pose", "Token", "Pause" };

	public static void Build(MainMenu menu)
	{
		Transform ui = menu.transform;

		// Input left of sound and video, Back below: the links the window sets loop through all three.
		OptionsWindow options = Make.Window<OptionsWindow>("OptionsWindow", ui);
		options.startingButtonName = "AudioOptions";
		Make.Button("InputOptions", options, -1f, 0f);
		Make.Button("AudioOptions", options, 1f, 0f);
		Make.Button("BackButton", options, 0f, -2f);

		// Sound and video: the window links its buttons itself; the resolution and fullscreen controls
		// are hidden when it opens. The sliders are found in the scene by name.
		OptionsSoundAndVideoWindow sound = Make.Window<OptionsSoundAndVideoWindow>("OptionsSoundandVideo", ui);
		sound.startingButtonName = "MusicSliderButton";
		Make.Column(sound, "MusicSliderButton", "SoundSliderButton", "ToggleLanguageButton", "ApplyButton", "BackButton",
			"CloseGraphicsSettingsButton", "DefaultButton", "ResolutionSliderButton");
		Make.Add<UICheckBox>("UseFullScreenButton", sound.transform, 0f, -8f);
		Make.Button("BloomButton", Make.Add<UIDropdown>("BloomDropdown", sound.transform, 0f, -9f), 0f, 0f);
		Make.Add<UIScrollbar>("MusicVolumeScroller", Make.Obj("MusicSlider", sound.transform).transform);
		Make.Add<UIScrollbar>("SoundVolumeScroller", Make.Obj("SoundSlider", sound.transform).transform);
		Make.Add<UIScrollbar>("ResolutionScroller", sound.transform);
		foreach (string name in new[] { "ResolutionDisplay", "ResLabel", "FullscreenLabel" })
			Make.Text(name, sound);
		sound.languageLabel = Make.Text("LanguageLabel", sound);
		Make.Text("BackLabel", sound, "$MenuBack");

		// Input: Back, player and reset in a row above the column of bindings, each with its label; the
		// keyboard and gamepad switches, which the window hides, are out of the way.
		OptionsInputWindow input = Make.Window<OptionsInputWindow>("OptionsInputWindow", ui);
		input.startingButtonName = "PlayerButton";
		Make.Button("BackButton", input, 0f, 1f);
		Make.Text("SwitchPlayerLabel", Make.Button("PlayerButton", input, 2f, 1f));
		Make.Button("ResetButton", input, 4f, 1f);
		Make.Button("KeyboardButton", input, 6f, -20f);
		Make.Button("GamepadButton", input, 8f, -20f);
		input.inputButtons = Make.Obj("InputButtons", input.transform);
		for (int i = 0; i < actions.Length; i++)
			Make.Text("MenuInput" + actions[i] + "Label", Make.Button("Input" + actions[i] + "Button", input.inputButtons.transform, 0f, -i));

		// The key prompt shows its countdown.
		Make.Add<TextMesh>("Countdown", Make.Window<ControlBindingPrompt>("ControlPrompt", ui).transform);
	}
}
