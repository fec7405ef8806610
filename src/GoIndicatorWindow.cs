/*
 * Shows a "go" prompt through an animator bool, either on demand via Activate or automatically
 * when player one idles.
 */
using UnityEngine;
using System.Collections;

public class GoIndicatorWindow : UIWindow
{
    public static GoIndicatorWindow Instance;

    PlayerController player;

    public bool neverEnable = false;
    public bool enableIndicator = true;

    bool isActive = false;

    protected override void OnAwake()
    {
        base.OnAwake();

        Instance = this;
        Deactivate();
    }

	protected override void OnStart()
	{
		base.OnStart();
		player = PlayerSpawner.playerOne;
	}

	protected override void OnUpdate()
	{
		// While disabled or game-paused, base.OnUpdate is skipped too.
		if(!enableIndicator || neverEnable || PauseManager.IsPaused(PauseManager.EntityMask.Game))
		{
			return;
		}
		
		base.OnUpdate();

		// E.g. levelTime 29.5 rounds up to 30 and 30 % 15 == 0, so this fires during (29, 30];
		// isActive blocks retriggering until the 3 s run ends.
		if (player._playerState == PlayerState.Idle && player.levelTime > 0 && Mathf.CeilToInt(player.levelTime)%15==0 && !isActive)
		{   
			Activate(3);
		}
	}

    public void Activate(int displayTime = 0)
    {
        if (!enableIndicator || neverEnable)
        {
            return; 
        }

        isActive = true;
        SoundPlayer.PlaySound("HUD_Go");
        anim.SetBool("active", true);

        // A displayTime of 0 leaves the indicator on until Deactivate is called; otherwise any
        // running timer is replaced.
        if (displayTime > 0)
        {
            StopAllCoroutines();
            StartCoroutine("RunFlashes", displayTime);
        }
    }

    public IEnumerator RunFlashes(int time)
    {
        float curTime = time;

        while (curTime > 0)
        {
            curTime -= Time.deltaTime;
            yield return null;
        }

        Deactivate();
    }

    public void Deactivate()
    {
        anim.SetBool("active", false);
        isActive = false;
    }
}
