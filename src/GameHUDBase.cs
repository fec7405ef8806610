/*
 * Drives the in-game heads-up display on top of GameUI. OnAwake looks up the portrait, message and
 * go-indicator windows by name, and later they are opened or hidden in response to pause events,
 * dialog nodes and the start and end of a level. OnPause is registered with PauseManager in Start;
 * it toggles the pause window and MomoInput.MenuMode, and a delayed timer callback reads pauseOpen
 * afterwards. PlayDialog sets up each portrait from the node and passes the text to the
 * DialogBubble found among the children. BeginLevel and EndLevel run coroutines that flash the
 * message window and keep displayingMessage true while it is up.
 */
using System;
using UnityEngine;
using System.Collections;

public class GameHUDBase : GameUI
{
    /// <summary>
    /// Window names passed to GetWindow, OpenWindow, HideWindow and IsWindowOpen; the two public
    /// ones can also be used by other classes.
    /// </summary>
    protected const string dialogWindow = "DialogWindow";
    protected const string leftPortraitWindow = "PortraitLeft";
    protected const string rightPortraitWindow = "PortraitRight";
    protected const string tokenInfoWindow = "TokenInfo";
    protected const string pauseWindow = "PauseWindow";
    protected const string messageWindow = "PlayerMessagePrompt";
    public const string gameOverWindow = "GameOverWindow";
    public const string goIndicatorWindow = "GoIndicatorWindow";

    protected IWindow leftPortrait;
    protected IWindow rightPortrait;
    protected IWindow tokenInfo;
    protected IWindow messageWindowDisplay;
    protected IWindow goIndicator;

    protected DialogBubble dialog;

    public bool pauseOpen = false;

    Timer pauseTimer;

    protected override void OnAwake()
    {
        leftPortrait = GetWindow(leftPortraitWindow);
        rightPortrait = GetWindow(rightPortraitWindow);
        messageWindowDisplay = GetWindow(messageWindow);
        goIndicator = GetWindow(goIndicatorWindow);

        dialog = gameObject.GetComponentInChildren<DialogBubble>();
    }

    protected override void Start()
    {
        base.Start();

        // With no level intro the message prompt starts hidden, so nothing from it shows at load.
        if (!LevelInfo.LevelData.enableLevelIntro)
        {
            messageWindowDisplay.gameObject.SetActive(false);
        }
   
        // From here on, every pause change calls OnPause with the current pause mask.
        PauseManager.RegisterPauseHandler(OnPause);
    }

    protected void CheckDeath()
    {
        OpenWindow(gameOverWindow);
    }

    public void OnPause(ushort pausedMask)
    {
        // The pause window opens only when the mask is exactly the Game bit alone; any combined
        // mask, or an open game-over or yes/no prompt, falls to the else branch and hides it.
        if (pausedMask == (ushort)PauseManager.EntityMask.Game &&
			!IsWindowOpen(gameOverWindow) &&
			!IsWindowOpen("YesNoPrompt"))
        {
			// Repeated Game pause notifications do not reopen the window or replay the pause
			// sound.
			if(!IsWindowOpen(pauseWindow))
			{
				SoundPlayer.LoadMenuSounds();
				OpenWindow(pauseWindow);
				SoundPlayer.PlaySound("Menu_Pause");
				activeWindow = GetWindow(pauseWindow);
				MomoInput.MenuMode = true;
				pauseOpen = true;
			}
        }
        else
        {
            HideWindow(pauseWindow);
			pauseOpen = false;
			Screen.sleepTimeout = SleepTimeout.NeverSleep;

			// MenuMode is cleared 0.01 s later and only if no pause reopened in between, so a
			// pause arriving within that delay keeps menu input on.
			Timer.CreateTimer(0.01f, () => { if(!pauseOpen) { MomoInput.MenuMode = false; } });
        }
    }

    public void PlayDialog(DialogNode node, int seconds, System.Action callback)
    {
        if (!string.IsNullOrEmpty(node.voiceSample))
        {
            // Voice pan is -0.8 with only a left portrait, 0.8 with only a right one, and 0 when
            // both or neither are set.
            float pos = 0.0f;
            if (node.leftPortrait && !node.rightPortrait)
            {
                pos = -0.8f;
            }
            else if (node.rightPortrait && !node.leftPortrait)
            {
                pos = 0.8f;
            }

            SoundPlayer.PlayVoice(node.voiceSample, pos);
        }

        // A null portrait hides its window; otherwise the window is opened if needed and its image
        // replaced.
        if (node.leftPortrait == null)
        {
            HideWindow(leftPortraitWindow);
        }
        else
        {
            if (!IsWindowOpen(leftPortraitWindow))
            {
                OpenWindow(leftPortraitWindow);
            }

            leftPortrait.SetValue("Portrait", node.leftPortrait);
        } 

        if (node.rightPortrait == null)
        {
            HideWindow(rightPortraitWindow);
        }
        else
        {
            if (!IsWindowOpen(rightPortraitWindow))
            {
                OpenWindow(rightPortraitWindow);
            }

            rightPortrait.SetValue("Portrait", node.rightPortrait);
        } 
       
       

        // The dialog window opens after the portraits, and the bubble shows the body for the given
        // seconds before the callback is passed on.
        OpenWindow(dialogWindow);
        dialog.ShowDialog(node.dialogBody, seconds, callback);
    }

    public void HideDialog()
    {
        HideWindow(leftPortraitWindow);
        HideWindow(rightPortraitWindow);
        HideWindow(dialogWindow);
    }

    public void BeginLevel()
    {
		// Set before the coroutine starts so the flag is already true on the first frame.
		displayingMessage = true;
        StartCoroutine("DoBeginLevel");
    }

    public IEnumerator DoBeginLevel()
    {
        UIPopupWindow beginWindow = messageWindowDisplay as UIPopupWindow;

        beginWindow.OpenWindow();
        // The key is "$s" plus the current scene name, e.g. a scene called Level1 gives
        // "$sLevel1".
        beginWindow.SetKey("$s" + Application.loadedLevelName);

        yield return new WaitForSeconds(1.5f);

        beginWindow.CloseWindow();
        yield return new WaitForSeconds(1.0f);

        beginWindow.OpenWindow();
        beginWindow.SetKey("$BeginLevel1");

        yield return new WaitForSeconds(1.5f);

        beginWindow.CloseWindow();
		
		// Timeline: 1.5 s scene message, 1 s gap, 1.5 s begin message; displayingMessage then
		// stays true for the close animation's length.
		Timer.CreateTimer(beginWindow.closeAnim.length,() => {displayingMessage = false;});

    }

    public void EndLevel()
    {
        StartCoroutine(DoEndLevel());
    }

    public IEnumerator DoEndLevel()
    {
        UIPopupWindow endWindow = messageWindowDisplay as UIPopupWindow;
        endWindow.SetKey("$EndLevel");
        endWindow.OpenWindow();

		// Unlike BeginLevel, the flag drops right at CloseWindow without waiting for the close
		// animation.
		displayingMessage = true;
		
        yield return new WaitForSeconds(1.5f);

		endWindow.CloseWindow();
		displayingMessage = false;
    }

    private void ResetMomoInput()
    {
        // Same check as the OnPause timer callback: menu mode stays on while the pause window is
        // open.
        if (!pauseOpen)
        {
            MomoInput.MenuMode = false;
        }
    }
}
