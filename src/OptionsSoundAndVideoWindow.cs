/*
 * Shows sound, video and language settings. A language toggle alternates a pending choice between
 * English and Japanese, and that choice takes effect only when the graphics settings are applied.
 * OnAwake caches the buttons used by both navigation maps, OnOpen seeds the pending language from
 * Localizer and wires Back to Cancel, and OnClose unwires it and writes the save to disk. Cancel
 * returns to the main options window through the menu captured on open.
 */
using UnityEngine;
public class OptionsSoundAndVideoWindow : OptionsWindowBase {
    /// <summary>
    /// Set on each open from GameUI.Instance; it is null if that instance is not a MainMenu.
    /// </summary>
    private MainMenu menu;
    protected IButton toggleLanguageButton;
    protected IButton closeGraphicsSettingsButton;
    protected UIDropdown bloomDropdown;
    protected IButton DefaultButton;
    public UITextField languageLabel;
    /// <summary>
    /// Pending language shown on the label; Localizer changes only in ApplyGraphics.
    /// </summary>
    protected SystemLanguage languageToUse = SystemLanguage.English;

    protected override void OnAwake() {
        base.OnAwake();
        toggleLanguageButton = GetButton("ToggleLanguageButton");
        closeGraphicsSettingsButton = GetButton("CloseGraphicsSettingsButton");
        bloomDropdown = GetComponentInChildren<UIDropdown>();
        DefaultButton = GetButton("DefaultButton");
        AddButtonListener("ToggleLanguageButton", ToggleLanguage, HitPhase.up);
        // Moves the toggle to a fixed local x and keeps y and z.
        Vector3 localPos = toggleLanguageButton.gameObject.transform.localPosition;
        localPos.x = 2.108959f;
        toggleLanguageButton.gameObject.transform.localPosition = localPos;
    }

    public override void OnOpen() {
        base.OnOpen();
        languageToUse = Localizer.language;
        // The label key is built from the enum name, for example "$Language_English".
        languageLabel.localizationKey = "$Language_" + languageToUse.ToString();
        languageLabel.Refresh();
        menu = GameUI.Instance as MainMenu;
        AddButtonListener("BackButton", Cancel, HitPhase.up);
    }

    public override void SetMobileAndConsoleMenuMap() {
        base.SetMobileAndConsoleMenuMap();
        // Up and down chain the bloom dropdown, close-graphics, language, apply and back buttons
        // for gamepad and console navigation; left and right are left null.
        closeGraphicsSettingsButton.buttonMap.SetButtonMap(null, null, bloomDropdown.dropdownButton, toggleLanguageButton);
        toggleLanguageButton.buttonMap.SetButtonMap(null, null, closeGraphicsSettingsButton, applyButton);
        applyButton.buttonMap.SetButtonMap(null, null, toggleLanguageButton, backButton);
    }

    public override void SetPCMenuMap() {
        base.SetPCMenuMap();
        applyButton.buttonMap.SetButtonMap(null, null, toggleLanguageButton, backButton);
        // In the PC map, right and up from back both lead to apply, and down wraps to the bloom
        // dropdown.
        backButton.buttonMap.SetButtonMap(null, applyButton, applyButton, bloomDropdown.dropdownButton);
        bloomDropdown.dropdownButton.buttonMap.SetButtonMap(null, toggleLanguageButton, DefaultButton, applyButton);
        toggleLanguageButton.buttonMap.SetButtonMap(bloomDropdown.dropdownButton, null, DefaultButton, applyButton);
    }

    protected void ToggleLanguage() {
        // Only English switches to Japanese; any other language switches to English.
        if(languageToUse == SystemLanguage.English) {
            languageToUse = SystemLanguage.Japanese;
        }
        else {
            languageToUse = SystemLanguage.English;
        }
        languageLabel.localizationKey = "$Language_" + languageToUse.ToString();
        languageLabel.Refresh();
    }

    protected override void ApplyGraphics() {
        // Only a changed language is applied: it updates the UI and is saved before the base
        // graphics apply.
        if(Localizer.language != languageToUse) {
            Localizer.language = languageToUse;
            GameUI.Instance.UpdateLanguage();
            GameInfo.SaveLanguage();
        }
        base.ApplyGraphics();
    }

    public override void OnClose() {
        base.OnClose();
        RemoveButtonListener("BackButton", Cancel, HitPhase.up);
        SaveManager.WriteToDisk();
        ClearButtonListeners("ApplyButton", HitPhase.up);
    }

    protected override void OnUpdate() {
        base.OnUpdate();
    }

    public override void Cancel() {
        CloseWindow();
        // Relies on the menu captured in OnOpen.
        menu.activeWindow = menu.optionsWindow;
        menu.OpenWindow("OptionsWindow");
    }


}
