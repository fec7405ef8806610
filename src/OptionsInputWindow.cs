/*
 * Runs the per-player input-binding options screen. It labels each action with its current
 * binding, switches between player one and two, and sends a clicked action to the control-binding
 * prompt before closing itself. The buttonsInitialized flag gates the listeners: OnOpen registers
 * them only while the flag is false and then sets it, ClearInputSettings removes them only while
 * it is false, and Cancel or ToggleInputButtons(false) clear it again. Labels come from cInput for
 * each player and device slot, and every close saves inputs through MomoInput.
 */
using UnityEngine;
public class OptionsInputWindow : SubOptionsWindow {
    public GameObject inputButtons;
    /// <summary>
    /// Starts as Gamepad, so deviceIndex is 1 until keyboard input is chosen.
    /// </summary>
    private HardwareInputType activeInput = HardwareInputType.Gamepad;
    private Players currentPlayer;
    /// <summary>
    /// Set by OnOpen and ToggleInputButtons(true), cleared by Cancel and ToggleInputButtons(false);
    /// it decides whether listeners are added on open and removed on close.
    /// </summary>
    private bool buttonsInitialized = false;

    /// <summary>
    /// Device slot passed to cInput.GetText and mirrored by ResetDefaults: 2 for keyboard, 1 for
    /// every other hardware type, gamepad included.
    /// </summary>
    private int deviceIndex {
        get {
            if(activeInput != HardwareInputType.Keyboard) return 1;
            return 2;
        }
    }

    public override void OnOpen() {
        base.OnOpen();
        // Registration runs before the flag is set, so a reopen after Cancel registers the
        // listeners again, while a reopen with the flag still set skips it.
        SetupInputSettings();
        SetInputNames();
        // The keyboard and gamepad selectors are hidden on every open, and activeInput keeps
        // whatever value it last held.
        var keyboardButton = GetButton("KeyboardButton") as UIButton;
        var gamepadButton = GetButton("GamepadButton") as UIButton;
        keyboardButton.gameObject.SetActive(false);
        gamepadButton.gameObject.SetActive(false);
        buttonsInitialized = true;
        // Navigation maps are rebuilt on each open, after the labels are set.
        SetMainButtonMap();
        SetInputButtonMap();
    }

    public override void PostOpen() {
        // Selects the starting button only while the flag is false, that is, when OnOpen has not
        // set it or Cancel has cleared it.
        if(!buttonsInitialized) {
            SetActiveButton(GetButton(startingButtonName));
            currentButton.SetState(ButtonStates.Selected);
        }
    }

    /// <summary>
    /// Returns the hardware, player and reset buttons to Up mode. Only the button for the inactive
    /// hardware type is reset, and the player button is optional, so layouts without it still work.
    /// </summary>
    private void ResetHardwareButtons() {
        var keyboardButton = GetButton("KeyboardButton") as UIButton;
        var gamepadButton = GetButton("GamepadButton") as UIButton;
        var playerButton = GetButton("PlayerButton") as UIButton;
        var resetButton = GetButton("ResetButton");
        if (activeInput == HardwareInputType.Gamepad) {
            keyboardButton.SetMode(ButtonModes.Up);
        } else if (activeInput == HardwareInputType.Keyboard) {
            gamepadButton.SetMode(ButtonModes.Up);
        }
        if(playerButton != null) {
            playerButton.SetMode(ButtonModes.Up);
        }
        resetButton.SetMode(ButtonModes.Up);
    }

    private void SetupInputSettings() {
        if (buttonsInitialized) return;
        AddButtonListener("PlayerButton", SwitchPlayer, HitPhase.up);
        AddButtonListener("ResetButton", OpenResetPrompt, HitPhase.up);
        // Each lambda reads activeInput when the button is released, not when it is registered, so
        // a later hardware switch changes which device the prompt scans.
        AddButtonListener("InputLeftButton", () => SetInputBinding(InputAction.Left, activeInput), HitPhase.up);
        AddButtonListener("InputRightButton", () => SetInputBinding(InputAction.Right, activeInput), HitPhase.up);
        AddButtonListener("InputUpButton", () => SetInputBinding(InputAction.Up, activeInput), HitPhase.up);
        AddButtonListener("InputDownButton", () => SetInputBinding(InputAction.Down, activeInput), HitPhase.up);
        AddButtonListener("InputJumpButton", () => SetInputBinding(InputAction.Jump, activeInput), HitPhase.up);
        AddButtonListener("InputKickButton", () => SetInputBinding(InputAction.Kick, activeInput), HitPhase.up);
        AddButtonListener("InputTransformButton", () => SetInputBinding(InputAction.Henshin, activeInput), HitPhase.up);
        AddButtonListener("InputShootButton", () => SetInputBinding(InputAction.Shoot, activeInput), HitPhase.up);
        AddButtonListener("InputPoseButton", () => SetInputBinding(InputAction.Pose, activeInput), HitPhase.up);
        AddButtonListener("InputTokenButton", () => SetInputBinding(InputAction.Token, activeInput), HitPhase.up);
        AddButtonListener("InputPauseButton", () => SetInputBinding(InputAction.Pause, activeInput), HitPhase.up);
    }

    private void OpenResetPrompt() {
        // ResetDefaults runs only if the user confirms the prompt.
        PopupUtilities.OpenYesNoPrompt("$InputResetControls", ResetDefaults);
    }

    private void OpenScanningPrompt(InputAction input, Players player, HardwareInputType type) {
        // The bind window is made active before its prompt opens; SetInputBinding closes this
        // window afterward.
        manager.activeWindow = manager.controlBindWindow;
        var window = manager.controlBindWindow as ControlBindingPrompt;
        window.OpenControlPrompt(input, player, type);
    }

    private void SetupInputButtons() {
        // Only logs the connected joystick names and changes no state.
        string[] joysticks = Input.GetJoystickNames();
        int joyCount = joysticks.Length;
        int offset = 0;
        // Clamped to 1..4: six joysticks give 4 and none give 1, but the loop below also stops at
        // the array length, so with none it logs nothing.
        joyCount = Mathf.Clamp(joyCount, 1, 4);
        int slot = 0;
        foreach(var s in joysticks) {
            Debug.Log("Slot" + slot + " " + s);
            slot++;
        }
        // With offset 0 this logs the first min(Length, joyCount) names, for example 4 of 6.
        for(int j = 0; j < joysticks.Length && j < joyCount - offset; j++) {
            Debug.Log(joysticks[j]);
        }
    }

    private void ToggleInput() {
        // Any non-keyboard type becomes Keyboard. Labels are refreshed because deviceIndex follows
        // activeInput.
        if(activeInput == HardwareInputType.Keyboard) {
            activeInput = HardwareInputType.Gamepad;
        }
        else {
            activeInput = HardwareInputType.Keyboard;
        }
        SetInputNames();
    }

    private void ToggleInput(HardwareInputType hwInput) {
        activeInput = hwInput;
        SetInputNames();
        // Showing the input buttons also re-adds their listeners and sets the flag; selection then
        // moves to the Up binding.
        ToggleInputButtons(true);
        SetActiveButton(GetButton("InputUpButton"));
    }

    public void SetInputNames() {
        // Binding names carry a 1-based player suffix: Players.One (0) gives "Jump1".
        int actualPlayer = ((int)currentPlayer) + 1;
        // Each label shows the binding for the action name plus the player suffix on the current
        // device slot, stripped of its Axis or Button prefix. For example, player two on keyboard
        // reads "Jump2" from slot 2.
        SetValue("MenuInputJumpLabel", removeButtonFormatting(cInput.GetText("Jump" + actualPlayer, deviceIndex)));
        SetValue("MenuInputKickLabel", removeButtonFormatting(cInput.GetText("Kick" + actualPlayer, deviceIndex)));
        SetValue("MenuInputTransformLabel", removeButtonFormatting(cInput.GetText("Henshin" + actualPlayer, deviceIndex)));
        SetValue("MenuInputShootLabel", removeButtonFormatting(cInput.GetText("Shoot" + actualPlayer, deviceIndex)));
        SetValue("MenuInputPoseLabel", removeButtonFormatting(cInput.GetText("Pose" + actualPlayer, deviceIndex)));
        SetValue("MenuInputTokenLabel", removeButtonFormatting(cInput.GetText("Token" + actualPlayer, deviceIndex)));
        SetValue("MenuInputPauseLabel", removeButtonFormatting(cInput.GetText("Pause" + actualPlayer, deviceIndex)));
        SetValue("MenuInputLeftLabel", removeButtonFormatting(cInput.GetText("Left" + actualPlayer, deviceIndex)));
        SetValue("MenuInputRightLabel", removeButtonFormatting(cInput.GetText("Right" + actualPlayer, deviceIndex)));
        SetValue("MenuInputUpLabel", removeButtonFormatting(cInput.GetText("Up" + actualPlayer, deviceIndex)));
        SetValue("MenuInputDownLabel", removeButtonFormatting(cInput.GetText("Down" + actualPlayer, deviceIndex)));
        string name = string.Empty;
        // Only Players.One gets the player-one label; any other value shows player two.
        if(currentPlayer == Players.One) {
            name = "$MenuInputPlayerOne";
        }
        else {
            name = "$MenuInputPlayerTwo";
        }
        SetValue("SwitchPlayerLabel", string.Format(Localizer.GetLocalizedString(name)));
    }
    private void ClearInputSettings() {
        // Removal runs only while the flag is false, as after Cancel; while the flag is still set
        // from OnOpen, the listeners stay in place.
        if(buttonsInitialized) {
            return;
        }
        ClearButtonListeners("PlayerButton", HitPhase.up);
        ClearButtonListeners("InputLeftButton", HitPhase.up);
        ClearButtonListeners("InputRightButton", HitPhase.up);
        ClearButtonListeners("InputUpButton", HitPhase.up);
        ClearButtonListeners("InputDownButton", HitPhase.up);
        ClearButtonListeners("InputJumpButton", HitPhase.up);
        ClearButtonListeners("InputKickButton", HitPhase.up);
        ClearButtonListeners("InputTransformButton", HitPhase.up);
        ClearButtonListeners("InputShootButton", HitPhase.up);
        ClearButtonListeners("InputPoseButton", HitPhase.up);
        ClearButtonListeners("InputTokenButton", HitPhase.up);
        ClearButtonListeners("InputPauseButton", HitPhase.up);
        ClearButtonListeners("ResetButton", HitPhase.up);
    }

    private void SetInputBinding(InputAction input, HardwareInputType hwInput) {
        // Opens the prompt for the current player and hardware type first, then closes this
        // window.
        OpenScanningPrompt(input, currentPlayer, hwInput);
        CloseWindow();
    }

    private void SwitchPlayer() {
        Debug.Log("Switching player");
        // Flips between the two players, and any value other than One becomes One. Labels and
        // hardware buttons are then refreshed for the new player.
        if(currentPlayer == Players.One) {
            currentPlayer = Players.Two;
        }
        else {
            currentPlayer = Players.One;
        }
        SetInputNames();
        ResetHardwareButtons();
    }

    private void ResetDefaults() {
        // Resets both device slots, 1 and 2, for the current player only, matching both values
        // deviceIndex can take, then refreshes the labels.
        MomoInput.ResetDefaultControls(currentPlayer, 1);
        MomoInput.ResetDefaultControls(currentPlayer, 2);
        SetInputNames();
    }

    public override void OnClose() {
        // Listeners are cleared before the base close, and inputs are saved after it on every
        // close.
        ClearInputSettings();
        base.OnClose();
        MomoInput.SaveInputs();
    }

    private void ToggleInputButtons(bool toggle) {
        // The flag follows visibility, so hiding the buttons also lets ClearInputSettings run on
        // close.
        buttonsInitialized = toggle;
        // Every direct child of inputButtons needs a UIButton component. Hidden buttons go to
        // Invisible and shown ones go to Out.
        foreach(Transform child in inputButtons.transform) {
            if(!toggle) {
                child.GetComponent<UIButton>().SetState(ButtonStates.Invisible);
            }
            else {
                child.GetComponent<UIButton>().SetState(ButtonStates.Out);
            }
        }
        if(toggle) {
            // Same listeners as SetupInputSettings, each reading activeInput at release time.
            AddButtonListener("InputLeftButton", () => SetInputBinding(InputAction.Left, activeInput), HitPhase.up);
            AddButtonListener("InputRightButton", () => SetInputBinding(InputAction.Right, activeInput), HitPhase.up);
            AddButtonListener("InputUpButton", () => SetInputBinding(InputAction.Up, activeInput), HitPhase.up);
            AddButtonListener("InputDownButton", () => SetInputBinding(InputAction.Down, activeInput), HitPhase.up);
            AddButtonListener("InputJumpButton", () => SetInputBinding(InputAction.Jump, activeInput), HitPhase.up);
            AddButtonListener("InputKickButton", () => SetInputBinding(InputAction.Kick, activeInput), HitPhase.up);
            AddButtonListener("InputTransformButton", () => SetInputBinding(InputAction.Henshin, activeInput), HitPhase.up);
            AddButtonListener("InputShootButton", () => SetInputBinding(InputAction.Shoot, activeInput), HitPhase.up);
            AddButtonListener("InputPoseButton", () => SetInputBinding(InputAction.Pose, activeInput), HitPhase.up);
            AddButtonListener("InputTokenButton", () => SetInputBinding(InputAction.Token, activeInput), HitPhase.up);
            AddButtonListener("InputPauseButton", () => SetInputBinding(InputAction.Pause, activeInput), HitPhase.up);
        }
        else {
            ClearButtonListeners("InputLeftButton", HitPhase.up);
            ClearButtonListeners("InputRightButton", HitPhase.up);
            ClearButtonListeners("InputUpButton", HitPhase.up);
            ClearButtonListeners("InputDownButton", HitPhase.up);
            ClearButtonListeners("InputJumpButton", HitPhase.up);
            ClearButtonListeners("InputKickButton", HitPhase.up);
            ClearButtonListeners("InputTransformButton", HitPhase.up);
            ClearButtonListeners("InputShootButton", HitPhase.up);
            ClearButtonListeners("InputTokenButton", HitPhase.up);
            ClearButtonListeners("InputPoseButton", HitPhase.up);
            ClearButtonListeners("InputPauseButton", HitPhase.up);
        }
    }

    private void SetMainButtonMap() {
        // Reset and back form a vertical pair: up and down from reset both reach back, and right
        // from back reaches reset. The left edges of back and both hardware buttons are cleared.
        var resetButton = GetButton("ResetButton");
        var backButton = GetButton("BackButton");
        var gamepadButton = GetButton("GamepadButton");
        var keyboardButton = GetButton("KeyboardButton");
        var playerButton = GetButton("PlayerButton");
        resetButton.buttonMap.up = backButton;
        resetButton.buttonMap.down = backButton;
        backButton.buttonMap.left = null;
        backButton.buttonMap.right = resetButton;
        gamepadButton.buttonMap.left = null;
        keyboardButton.buttonMap.left = null;
        // Without a player button, the keyboard button has no right neighbour; with one, the
        // player button's right edge is cleared instead.
        if(playerButton == null) {
            keyboardButton.buttonMap.right = null;
        }
        if(playerButton != null) {
            playerButton.buttonMap.right = null;
        }
    }

    private void SetInputButtonMap() {
        var pause = GetButton("InputPauseButton");
        // Pause is the bottom of the column, so down from it leads nowhere.
        pause.buttonMap.down = null;
        var player = GetButton("PlayerButton");
        var reset = GetButton("ResetButton");
        var left = GetButton("InputLeftButton");
        var right = GetButton("InputRightButton");
        var up = GetButton("InputUpButton");
        var down = GetButton("InputDownButton");
        var jump = GetButton("InputJumpButton");
        var kick = GetButton("InputKickButton");
        var transform = GetButton("InputTransformButton");
        var pose = GetButton("InputPoseButton");
        var token = GetButton("InputTokenButton");
        // Up from the first six action buttons goes to the player button when the layout has one,
        // otherwise to reset; the other four always go to reset.
        IButton focus = null;
        if(player != null) focus = player;
        else focus = reset;
        left.buttonMap.up = focus;
        right.buttonMap.up = focus;
        up.buttonMap.up = focus;
        down.buttonMap.up = focus;
        jump.buttonMap.up = focus;
        kick.buttonMap.up = focus;
        transform.buttonMap.up = reset;
        pose.buttonMap.up = reset;
        token.buttonMap.up = reset;
        pause.buttonMap.up = reset;
        if(player != null) player.buttonMap.down = reset;
        // Reset's right neighbour is the player button or nothing, and its left neighbour is the
        // token button.
        if(player != null) reset.buttonMap.right = player;
        else reset.buttonMap.right = null;
        reset.buttonMap.left = token;
    }
        
    /// <summary>
    /// Strips the device prefix from a binding name, keeping only the text between the first Axis
    /// or Button and any later one. Axis is checked first, so a name containing both is handled as
    /// an axis. For example, "Joystick1Button3" splits into "Joystick1" and "3", giving "Button 3".
    /// An axis name is rebuilt as "Axis " plus its tail and then passed to MomoInput.GetAxisString.
    /// Names with neither are returned unchanged.
    /// </summary>
    private string removeButtonFormatting(string s) {
        string[] seperators = { "Axis", "Button" };
        if(s.Contains(seperators[0])) {
            s = "Axis " + s.Split(seperators, System.StringSplitOptions.None)[1];
            s = MomoInput.GetAxisString(s);
        }
        else if(s.Contains(seperators[1])) {
            s = "Button " + s.Split(seperators, System.StringSplitOptions.None)[1];
        }
        return s;
    }

    public override void Cancel() {
        // Clearing the flag before the base cancel lets ClearInputSettings remove the listeners
        // and makes the next OnOpen register them again.
        buttonsInitialized = false;
        base.Cancel();
    }

    /// <summary>
    /// Each click handler opens the binding prompt for its action on the current hardware type.
    /// </summary>
    private void LeftButton_OnClick() {
        SetInputBinding(InputAction.Left, activeInput);
    }

    private void RightButton_OnClick() {
        SetInputBinding(InputAction.Right, activeInput);
    }

    private void UpButton_OnClick() {
        SetInputBinding(InputAction.Up, activeInput);
    }

    private void DownButton_OnClick() {
        SetInputBinding(InputAction.Down, activeInput);
    }

    private void JumpButton_OnClick() {
        SetInputBinding(InputAction.Jump, activeInput);
    }

    private void KickButton_OnClick() {
        SetInputBinding(InputAction.Kick, activeInput);
    }

    private void TransformButton_OnClick() {
        SetInputBinding(InputAction.Henshin, activeInput);
    }

    private void ShootButton_OnClick() {
        SetInputBinding(InputAction.Shoot, activeInput);
    }

    private void PoseButton_OnClick() {
        SetInputBinding(InputAction.Pose, activeInput);
    }

    private void TokenButton_OnClick() {
        SetInputBinding(InputAction.Token, activeInput);
    }

    private void PauseButton_OnClick() {
        SetInputBinding(InputAction.Pause, activeInput);
    }

    /// <summary>
    /// The down handlers do the same as the click ones, so either phase starts binding.
    /// </summary>
    private void LeftButton_OnDown() {
        SetInputBinding(InputAction.Left, activeInput);
    }

    private void RightButton_OnDown() {
        SetInputBinding(InputAction.Right, activeInput);
    }

    private void UpButton_OnDown() {
        SetInputBinding(InputAction.Up, activeInput);
    }

    private void DownButton_OnDown() {
        SetInputBinding(InputAction.Down, activeInput);
    }

    private void JumpButton_OnDown() {
        SetInputBinding(InputAction.Jump, activeInput);
    }

    private void KickButton_OnDown() {
        SetInputBinding(InputAction.Kick, activeInput);
    }

    private void TransformButton_OnDown() {
        SetInputBinding(InputAction.Henshin, activeInput);
    }

    private void ShootButton_OnDown() {
        SetInputBinding(InputAction.Shoot, activeInput);
    }

    private void PoseButton_OnDown() {
        SetInputBinding(InputAction.Pose, activeInput);
    }

    private void TokenButton_OnDown() {
        SetInputBinding(InputAction.Token, activeInput);
    }

    private void PauseButton_OnDown() {
        SetInputBinding(InputAction.Pause, activeInput);
    }
}
