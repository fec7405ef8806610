/*
 * The catcher's HUD: a dialog window for the machine's prompts and a token display with the
 * token wallet and the inserted credits, kept in step with GameInfo.
 */

/// <summary>
/// The UI of the MomoCatcher state.
/// </summary>
public class CatcherHUD : GameUI {
    const string dialogWindow = "DialogWindow";
    const string tokenInfoWindow = "TokenInfo";

    int dialogCount;

    /// <summary>
    /// The token display follows GameInfo every frame.
    /// </summary>
    protected override void Update() {
        base.Update();
        ForceUpdateTokens();
    }

    /// <summary>
    /// Shows a prompt; with a time above 0 it hides itself after that many seconds unless another
    /// prompt replaced it.
    /// </summary>
    public void ShowDialog(string key, float time) {
        int id = ++dialogCount;
        UIPopupWindow dialog = GetWindow(dialogWindow) as UIPopupWindow;
        dialog.SetKey(key);
        OpenWindow(dialogWindow);
        if (time > 0f) {
            Timer.CreateTimer(time, delegate {
                if (id == dialogCount) {
                    HideDialog();
                }
            });
        }
    }

    public bool DialogPlaying() {
        return IsWindowOpen(dialogWindow);
    }

    public void HideDialog() {
        HideWindow(dialogWindow);
    }

    /// <summary>
    /// Writes the token wallet and the credits to the token display now.
    /// </summary>
    public void ForceUpdateTokens() {
        IWindow tokenInfo = GetWindow(tokenInfoWindow);
        tokenInfo.SetValue("Tokens", GameInfo.credits.ToString());
        tokenInfo.SetValue("Credits", GameInfo.CreditCount.ToString());
    }
}
