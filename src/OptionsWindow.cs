/*
 * Runs the top-level options menu and routes to the sub-windows. OnOpen wires the sound-and-video
 * entry, and PostOpen wires input settings and the PC navigation map. Each open handler closes
 * this window, opens its target and makes that target the manager's active window. OnClose removes
 * the listeners after the base close.
 */
using UnityEngine;
public class OptionsWindow : SubMenuWindow {
    public override void OnOpen() {
        base.OnOpen();
        SetupOptions();
    }

    public override void PostOpen() {
        SetupPC();
    }

    private void SetupOptions() {
        AddButtonListener("AudioOptions", OpenSoundAndVideoSettings, HitPhase.up);
    }

    private void SetupPC() {
        // Registered in PostOpen, after OnOpen has wired AudioOptions.
        AddButtonListener("InputOptions", OpenInputSettings, HitPhase.up);
        var inputButton = GetButton("InputOptions");
        var backButton = GetButton("BackButton");
        var sndAndVideo = GetButton("AudioOptions");
        // Input and sound-and-video both lead down to back, and down from back wraps to input;
        // every other edge set here is cleared.
        inputButton.buttonMap.up = null;
        inputButton.buttonMap.down = backButton;
        inputButton.buttonMap.left = null;
        sndAndVideo.buttonMap.left = null;
        sndAndVideo.buttonMap.up = null;
        sndAndVideo.buttonMap.down = backButton;
        backButton.buttonMap.down = inputButton;
        backButton.buttonMap.up = null;
        backButton.buttonMap.left = null;
    }

    private void SetupAndroidAndConsole() {
        // Hides input settings and loops the two remaining buttons to each other in every
        // direction set.
        GetButton("InputOptions").gameObject.SetActive(false);
        var sndAndVideo = GetButton("AudioOptions");
        var backButton = GetButton("BackButton");
        sndAndVideo.buttonMap.up = backButton;
        sndAndVideo.buttonMap.down = backButton;
        sndAndVideo.buttonMap.right = backButton;
        backButton.buttonMap.right = sndAndVideo;
        backButton.buttonMap.down = sndAndVideo;
    }

    private void OpenInputSettings() {
        // Ignores the click unless this window is on top. It then closes itself, opens the input
        // window by name and makes that window the manager's active one.
        if(!activeWindowIsOnTop) {
            return;
        }
        CloseWindow();
        manager.OpenWindow("OptionsInputWindow");
        manager.activeWindow = manager.optionsInputWindow;
    }

    private void OpenVideoSettings() {
        if(!activeWindowIsOnTop) {
            return;
        }
        CloseWindow();
        manager.OpenWindow("OptionsVideoWindow");
        manager.activeWindow = manager.optionsVideoWindow;
    }

    private void OpenAudioSettings() {
        if(!activeWindowIsOnTop) {
            return;
        }
        CloseWindow();
        manager.OpenWindow("OptionsAudioWindow");
        manager.activeWindow = manager.optionsAudioWindow;
    }

    private void OpenSoundAndVideoSettings() {
        if(!activeWindowIsOnTop) {
            return;
        }
        CloseWindow();
        manager.OpenWindow("OptionsSoundandVideo");
        // The active window is looked up by name here, not taken from a manager field.
        manager.activeWindow = manager.GetWindow("OptionsSoundandVideo");
    }

    /// <summary>
    /// Listeners are removed after the base close, the AudioOptions listener added for sound and
    /// video among them.
    /// </summary>
    public override void OnClose() {
        base.OnClose();
        RemoveButtonListener("InputOptions", OpenInputSettings, HitPhase.up);
        RemoveButtonListener("VideoOptions", OpenVideoSettings, HitPhase.up);
        RemoveButtonListener("AudioOptions", OpenAudioSettings, HitPhase.up);
        RemoveButtonListener("AudioOptions", OpenSoundAndVideoSettings, HitPhase.up);
    }
}
