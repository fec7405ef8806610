/*
 * Lays out the prize cards at start, shows the machine's prompts on the catcher HUD and scores
 * what the claw brings back. Art and music prizes unlock their collection entry and token prizes
 * add a token to the wallet. Every scored prize counts toward numberOfPrizes; the claw ends the
 * level once all of them are caught.
 */
using UnityEngine;

/// <summary>
/// This script holds the prize table of the catcher.
/// </summary>
public class CatcherTable : MonoBehaviour {

    /// <summary>
    /// One prize card laid out at start.
    /// </summary>
    [System.Serializable]
    public class PrizeSlot {
        public CatcherPrize.PrizeType type;
        /// <summary>
        /// Collection ID an art or music prize unlocks.
        /// </summary>
        public string assetPath = string.Empty;
        public Transform point;
    }

    const float dialogTime = 3f;
    const string tutorialDialog = "$CatcherTutorial";
    const string pressButtonDialog = "$CatcherPressButton";
    const string insertTokenDialog = "$InsertToken";

    /* ---- */

    // Object references.
    public CatcherClaw claw;
    public Animator centerPieceAnim;
    public GameObject stageMusic;
    public PrizeSlot[] prizes;

    // Progress.
    public int catcherLevel;
    public int numberOfPrizes;
    public int prizesCaught;
    public bool tutorialOver = false;

    CatcherHUD cHud;

    /* ---- */

    #region Internals
    void Start() {
        cHud = GameUI.Instance as CatcherHUD;
        numberOfPrizes = prizes.Length;
        foreach (PrizeSlot slot in prizes) {
            CatcherPrize prize = CatcherPrize.Generate(slot.type);
            prize.transform.position = slot.point.position;
            prize.assetPath = slot.assetPath;
        }
        // The tutorial stays up until the first play hides it.
        cHud.ShowDialog(tutorialDialog, 0f);
    }
    #endregion

    #region Play Control
    /// <summary>
    /// A play starts: clears the machine's prompts.
    /// </summary>
    public void Reset() {
        cHud.HideDialog();
    }

    /// <summary>
    /// A play ended: the center piece's token counter goes back to idle and the token display is
    /// refreshed.
    /// </summary>
    public void ResetTokenCounter() {
        centerPieceAnim.SetBool("OnPlay", false);
        cHud.ForceUpdateTokens();
    }

    /// <summary>
    /// Prompts for the next play, unless a play began during the claw's delay.
    /// </summary>
    public void RunButtonDialog() {
        if (!claw.InState(CatcherClaw.ClawState.Inactive)) {
            return;
        }
        if (GameInfo.CreditCount > 0) {
            RunPressButton();
        } else {
            cHud.ShowDialog(insertTokenDialog, dialogTime);
        }
    }

    public void RunPressButton() {
        cHud.ShowDialog(pressButtonDialog, dialogTime);
    }

    /// <summary>
    /// Awards and removes the prizes the claw released, then returns the claw to Inactive.
    /// </summary>
    public void EvaluatePrizes(CatcherPrize[] caught) {
        foreach (CatcherPrize prize in caught) {
            switch (prize.prizeType) {
                case CatcherPrize.PrizeType.Art: GameCollection.AddCollection(GameCollection.CollectionType.Art, prize.assetPath); break;
                case CatcherPrize.PrizeType.Music: GameCollection.AddCollection(GameCollection.CollectionType.Music, prize.assetPath); break;
                case CatcherPrize.PrizeType.Token: GameInfo.SetTokensAndCredits(GameInfo.credits + 1, GameInfo.CreditCount); break;
                default: break;
            }
            prizesCaught++;
            Destroy(prize.gameObject);
        }
        claw.SetState(CatcherClaw.ClawState.Inactive);
    }
    #endregion
}
