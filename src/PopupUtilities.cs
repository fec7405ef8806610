/// <summary>
/// Opens the prompts that every GameUI holds.
/// </summary>
public static class PopupUtilities
{
    /// <summary>
    /// Opens the "YesNoPrompt" window of the live GameUI with the key's message, runs onConfirm on
    /// yes, and makes the prompt the active window; the window active before is its parent.
    /// </summary>
    public static UIPopupWindow OpenYesNoPrompt(string key, System.Action onConfirm)
    {
        GameUI ui = GameUI.Instance;
        UIPopupWindow popup = ui.GetWindow("YesNoPrompt") as UIPopupWindow;
        popup.RegisterParentWindow(ui.activeWindow as UIWindow);
        popup.RegisterForConfirm(onConfirm, false);
        popup.SetKey(key);
        popup.OpenWindow();
        ui.activeWindow = popup;
        return popup;
    }
}
