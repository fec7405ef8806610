/*
 * Reads player input each frame and turns it into table and claw actions: inserting tokens,
 * starting a play by spending a credit, requesting a drop while the claw cycles, and opening an
 * exit prompt. Input is ignored while a prompt window is open or canControl is false. The exit
 * prompt and the claw's end sequence both clear canControl. Cancelling the prompt restores control
 * after 0.1 s; confirming fades out and ends the level.
 */
using UnityEngine;
using System.Collections;

public class CatcherController : MonoBehaviour {

    /// <summary>
    /// 
    /// This is the arena controller.
    /// Unity Object: _CatcherController
    /// 
    /// </summary>
    /* ---- */

    public static CatcherController instance;
    public CatcherClaw claw;
    public CatcherTable table;
    // References
    CatcherHUD cHud;

    // Misc
    public bool canControl = true;

    /* ---- */

    #region Internal Control
    void Awake() {
        // Switches the UI into catcher mode and fades out any music already playing; the claw
        // starts the stage music when a play begins.
        UIController.instance.SetState(GameState.MomoCatcher);
        Handheld.StopActivityIndicator();
        if (MusicPlayer.GetMusic() != null) {
            MusicPlayer.GetMusic().GetComponent<MusicFader>().FadeOut(0f, true);
        }
    }

    void Start() {
        cHud = GameUI.Instance as CatcherHUD;
    }

    void Update() {
        UpdateControl();
    }
    #endregion

    #region Input Control
    void UpdateControl() {
        // Check if UI is up/error
        if (cHud.IsWindowOpen("YesNoPrompt") || cHud.IsWindowOpen("InformationPrompt") || !canControl) {
            return;
        }

        // A token press spends a token and returns early, so the same frame can't also start a
        // play. The press prompt appears only after the tutorial, while the claw is idle and no
        // dialog is playing.
        if (GameInfo.credits > 0) {
            if (cInput.GetButtonDown("Token1") || cInput.GetButtonDown("Token2")) {
                GameInfo.UseToken();
                if (table.tutorialOver && claw.InState(CatcherClaw.ClawState.Inactive) && !cHud.DialogPlaying()) {
                    table.RunPressButton();
                }
                return;
            }
        }

        // Jump and confirm share one action, and the else-if chain handles at most one button per
        // frame.
        if (cInput.GetButtonDown("Jump1") || cInput.GetButtonDown("Jump2")) {
            RunClawInput();
        } else if (cInput.GetButtonDown("ConfirmA") || cInput.GetButtonDown("ConfirmB")) {
            RunClawInput();
        } else if (cInput.GetButtonDown("Kick1") || cInput.GetButtonDown("Kick2")) {
            OpenExitPrompt();
        } else if (cInput.GetButtonDown("BackA") || cInput.GetButtonDown("BackB")) {
            OpenExitPrompt();
        } else if (cInput.GetButtonDown("Pause1") || cInput.GetButtonDown("Pause2") || Input.GetKeyDown(KeyCode.Escape)) {
            OpenExitPrompt();
        }
    }

    void RunClawInput() {
        // Only an idle claw starts a play, and only if UseCredit succeeds; otherwise a refusal
        // sound plays. While the claw is cycling the same button requests the drop, and in other
        // states it does nothing.
        if (claw.InState(CatcherClaw.ClawState.Inactive)) { // Play game.
            if (GameInfo.UseCredit()) {
                cHud.ForceUpdateTokens();
                cHud.HideDialog();
                table.tutorialOver = true;
                claw.SetState(CatcherClaw.ClawState.Active);
                table.centerPieceAnim.SetBool("OnPlay", true);

            } else {
                SoundPlayer.PlaySound("momo_cant_transform");
            }
        } else if (claw.InState(CatcherClaw.ClawState.Cycling)) { // Drop.
            claw.SetCatch();
        }
    }

    #endregion

    #region Exit Prompt
    void OpenExitPrompt() {
        // Exit is offered only while idle, and control stays off until the prompt is answered.
        if (claw.InState(CatcherClaw.ClawState.Inactive)) {
            canControl = false;
            UIPopupWindow prompt = PopupUtilities.OpenYesNoPrompt("$PromptCatcherExit", EndCatcher);
            SoundPlayer.PlaySound("Menu_Pause");
            prompt.RegisterForCancel(delegate {
                // Return control in a small amount of time...
                SoundPlayer.PlaySound("Menu_Unpause");
                StartCoroutine(DoReturnControl());
            });
        }
    }

    /// <summary>
    /// Controls the return of player control, with a short delay to prevent double input.
    /// </summary>
    /// <returns></returns>
    IEnumerator DoReturnControl() {
        float f = 0f;
        while (f < 0.1f) {
            f += Time.deltaTime;
            yield return null;
        }
        canControl = true;
    }
    #endregion

    #region End Control
    public void EndCatcher() {
        // Fades toward white with zero alpha over 2 s and ends the level in the fade's callback.
        Color fadeTo = Color.white;
        fadeTo.a = 0f;
        ScreenFader.FadeScreen(fadeTo, 2f, delegate {
            GameInfo.LevelEnd();
        });
    }
    #endregion
}
