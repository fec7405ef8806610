/*
 * The catcher's HUD: a dialog window for the machine's prompts and a token display with the
 * token wallet and the inserted credits, kept in step with GameInfo.
 */
using UnityEngine;

/// <summary>
/// The UI of the MomoCatcher state.
/// </summary>
public class CatcherHUD : GameUI {
    const string dialogWindow = "DialogWindow";
    const string tokenInfoWindow = "TokenInfo";

    int dialogCount;
    int shownTokens = -1;
    int shownCredits = -1;

    protected override void Update() {
        base.Update();
        if (shownTokens != GameInfo.credits || shownCredits != GameInfo.CreditCount) {
            ForceUpdateTokens();
        }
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
        shownTokens = GameInfo.credits;
        shownCredits = GameInfo.CreditCount;
        IWindow tokenInfo = GetWindow(tokenInfoWindow);
        tokenInfo.SetValue("Tokens", shownTokens.ToString());
        tokenInfo.SetValue("Credits", shownCredits.ToString());
    }
}
