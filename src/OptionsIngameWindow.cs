/*
 * In-game options window opened from the pause menu: it hides the navigation panel, wires the back
 * button only while open and returns to the pause window on cancel. The two map methods set how
 * controller navigation moves between its buttons.
 */
using UnityEngine;

public class OptionsIngameWindow : OptionsWindowBase
{
    private GameUI gameUI;
    private IButton navButtonPanel;
    private IButton resetButton;
    private IButton keyBindingParent;

    protected override void OnAwake()
    {
        base.OnAwake();
        navButtonPanel = GetButton("NavButtonPanel");
        resetButton = GetButton("ResetButton");
        keyBindingParent = GetButton("KeyBindingParent");
        navButtonPanel.gameObject.SetActive(false);
    }

    public override void OnOpen()
    {
        base.OnOpen();

        gameUI = GameUI.Instance;

        AddButtonListener("BackButton", Cancel, HitPhase.up);
    }

    public override void SetMobileAndConsoleMenuMap()
    {
        // The last two arguments chain sound, music and back into a cycle, each pointing at the
        // next button and then the previous one.
        soundSliderButton.buttonMap.SetButtonMap(null, null, musicSliderButton, backButton);
        musicSliderButton.buttonMap.SetButtonMap(null, null, backButton, soundSliderButton);
        backButton.buttonMap.SetButtonMap(null, null, soundSliderButton, musicSliderButton);
    }

    public override void SetPCMenuMap()
    {
        base.SetPCMenuMap();

        // Adds the navigation panel and reset button into the chain between back and the key
        // bindings.
        navButtonPanel.buttonMap.SetButtonMap(null, null, resetButton, backButton);
        backButton.buttonMap.SetButtonMap(null, null, navButtonPanel, musicSliderButton);
        resetButton.buttonMap.SetButtonMap(null, null, keyBindingParent, navButtonPanel);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    public override void Cancel()
    {
        // The pause window is made active before it opens and this window closes, so input goes
        // back to it.
        gameUI.activeWindow = gameUI.GetWindow("PauseWindow");
        gameUI.OpenWindow("PauseWindow");
        CloseWindow();
    }

    public override void OnClose()
    {
        base.OnClose();

        // Matches the listener added in OnOpen, so reopening does not add a second one.
        RemoveButtonListener("BackButton", Cancel, HitPhase.up);
    }

}
