/*
 * Runs the continue countdown after a game over. On open it resets to a 10-second grace time that
 * starts ticking a second later; OnUpdate counts down, ticks each whole second and swaps the
 * prompt between insert-token and press-start by credit count. Pause or jump with a credit spends
 * it, returns control to the players and closes the window. Reaching zero plays the close
 * animation and starts DoGameOver, which fades, shows the game-over text and loads the Menu scene.
 */
using UnityEngine;
using System.Collections;

public class GameOverWindow : UIWindow 
{
    int CreditCount { get { return GameInfo.CreditCount; } }

    const float graceTime = 10.0f;

    public float fadeOutTime = 3.0f;
    public float gameOverTime = 12.0f;

    public TextMesh countdownText;
    public UITextField tokenText;

    /// <summary>
    /// Starts true, so nothing counts down until OnOpen's one-second timer clears it.
    /// </summary>
    bool countdownStopped = true;
    /// <summary>
    /// Only ever set to true here, so once zero is reached no later credit can continue.
    /// </summary>
    bool counted = false;

	float currentTime = graceTime;
	int currentSecond;



    public GameObject gameOverText;
    TextMesh[] countdownNumbers;

	protected override void OnStart()
    {
        base.OnStart();

        PlayerSpawner.RegisterForEvent(Players.Any, PlayerMessages.TokensChanged, ResetTime);
    }

    private void ResetTime()
    {
        // Added tokens restart the grace period, but only when at least one credit exists.
        if (CreditCount > 0)
        {
            currentTime = graceTime;
			countdownStopped = false;
        }
    }

    public override void OnOpen()
    {
        base.OnOpen();

        currentTime = graceTime;
		
		countdownText.text = ((int)currentTime).ToString();

        Timer.CreateTimer(1.0f, () => {countdownStopped = false;});

        if (CreditCount > 0 && tokenText.localizationKey == "$InsertToken")
        {
            tokenText.localizationKey = "$PressStartToContinue";
            tokenText.Refresh();
        }
        else if (CreditCount == 0 && tokenText.localizationKey == "$PressStartToContinue")
        {
            tokenText.localizationKey = "$InsertToken";
            tokenText.Refresh();
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        
        if(!countdownStopped)
        {
			// Held within 0 to 30 s, e.g. 0.02 s left minus a 0.05 s frame gives 0 rather than a
			// negative value.
			currentTime = Mathf.Clamp(currentTime - Time.deltaTime, 0.0f, graceTime + 20.0f);
			int curTime = (int)currentTime;
			countdownText.text = curTime.ToString();
			
			// A tick plays whenever the truncated second changes, e.g. going from 9.01 to 8.99
			// moves 9 to 8.
			if((int)currentTime != currentSecond)
			{
                SoundPlayer.PlaySound("Countdown_Tick");
			}

			currentSecond = (int)currentTime;

			if(curTime == 0 && !counted)
			{
				counted = true;

                animation.Play("closeAnim");
				StartCoroutine("DoGameOver");
			}
        }

        if (CreditCount > 0 && tokenText.localizationKey == "$InsertToken")
        {
            tokenText.localizationKey = "$PressStartToContinue";
            tokenText.Refresh();
        }

        if ((cInput.GetButtonDown("Token1") || cInput.GetButtonDown("Token2")))
        {
            // A token press restarts the grace time while credits are between 1 and 8 and zero was
            // not reached, skipping the rest of this frame's checks.
            if (GameInfo.credits > 0 && GameInfo.CreditCount < 9 && !counted)
            {
                currentTime = graceTime;
                return;
            }
        }

        if ((cInput.GetButtonUp("Pause1") || 
			 cInput.GetButtonUp("Pause2") ||
			 cInput.GetButtonUp("Jump1") ||
			 cInput.GetButtonUp("Jump2")))
        {
            // Requires the countdown to be running, so presses during the first second after
            // opening are ignored.
            if (CreditCount > 0 && !counted && !countdownStopped)
            {
                SoundPlayer.PlaySound("Countdown_PressStart");
                GameInfo.UseCredit();
                TokenCounter.Instance.CheckTokens();
				countdownStopped = true;
                MomoInput.MenuMode = false;
				PlayerSpawner.playerOne.SetControl(true);

				if(PlayerSpawner.playerTwo)
				{
					PlayerSpawner.playerTwo.SetControl(true);
				}

				CloseWindow();
            }
        }

    }

    protected void GameOver()
    {
        Destroy(UIController.Instance.gameObject);
        GameInfo.SetCurrentMode(GameMode.Story);
        PauseManager.UnpauseAll();
        Application.LoadLevel("Menu");
    }

    protected IEnumerator DoGameOver()
    {
        // One clock covers both phases: fading until fadeOutTime (3 s), then the game-over text
        // until gameOverTime (12 s), about 9 s with defaults.
        float time = 0.0f;

        ScreenFader.AdvancedFade(Color.clear, Color.black, fadeOutTime);
        MusicPlayer.GetMusic().FadeOut(fadeOutTime, true);

        while (time < fadeOutTime)
        {
            time += Time.deltaTime;

            yield return null;
        }

        SoundPlayer.PlaySound("m_game_over");
        gameOverText.SetActive(true);

        while (time < gameOverTime)
        {
            time += Time.deltaTime;

            yield return null;
        }
        
        Color fadeStart = Color.black;
        fadeStart.a = 0f;
		
        // After a 1 s screen fade, GameOver tears down the UI, unpauses and loads the menu.
        ScreenFader.FadeScreen(fadeStart, 1.0f, GameOver);
    }

}
