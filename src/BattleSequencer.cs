/*
 * Runs a scripted battle as a list of BattleWave entries played one after another. StartBattle
 * moves the index from -1 to the first wave, locks the level bounds, places barrier effects at
 * both screen edges and starts temporary music. Update then ticks the current wave on each
 * unpaused frame and advances when that wave completes. Past the last wave, EndBattle invokes the
 * exit callback, schedules the clear cue and the unlock, and destroys this object. A pit fall
 * calls ResetBattle, which undoes all of this so the battle can be started again. Player one
 * walking into the sequencer's trigger calls StartBattle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BattleSequencer : MonoBehaviour
{
	private Action exitAction;
	
	public List<BattleWave> battleSequence;
	
	private int currentWave = -1;
	
	public GameObject battleMusic;
	
	public GameObject battleEndEffects;
	public GameObject barrierEffects;
	
	public bool lockScreenBounds = true;
	private GameObject[] barrierBeams;
	
	private Vector2 originalBounds;
	
	/// <summary>
	/// Waves place enemies at offsets from this transform and parent them to it, so scale and local
	/// position are reset to keep those offsets unscaled.
	/// </summary>
	private void Awake()
	{
		transform.parent.localScale = Vector3.one;
		transform.localScale = Vector3.one;
		transform.localPosition = Vector3.zero;
	}
	
	private void Update ()
	{
		if (PauseManager.IsPaused(PauseManager.EntityMask.Level))
		{
			return;	
		}
		
		if (currentWave >= 0)
		{
			battleSequence[currentWave].UpdateBattle();
			if (battleSequence[currentWave].waveCompleted)
			{
				AdvanceBattleSequence();
			}
		}
	}
	
	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject == PlayerSpawner.playerOne.gameObject)
		{
			StartBattle(null);
		}
	}
	
	public void StartBattle(Action exitAction)
	{
		if (GoIndicatorWindow.Instance)
		{
			GoIndicatorWindow.Instance.enableIndicator = false;
		}
		
		// Repeat calls while a battle is running only turn off the go indicator.
		if (currentWave < 0)
		{
			this.exitAction = exitAction;
			
			AdvanceBattleSequence();
			
			PlayerSpawner.RegisterForEvent(Players.One, PlayerMessages.Pit, ResetBattle);
			
			if (lockScreenBounds)
			{
				originalBounds = LevelInfo.singleton.levelBounds.GetBounds();
				
				GameCamera.singleton.SetFollowTarget(null, null);
				
				LevelInfo.singleton.levelBounds.SetBounds();
				
				if (barrierEffects != null)
				{
					Vector3 beamPosition = Vector3.zero;
					barrierBeams = new GameObject[2];
					
					Debug.Log(GameCamera.singleton.cameraCenter);
					
					// Each beam sits viewWidth less 0.25 from the camera centre, one on each side;
					// the left one is turned 180 degrees about Y so it faces the other way.
					beamPosition = GameCamera.singleton.cameraCenter - Vector2.right * (GameCamera.singleton.viewWidth - 0.25f);
					barrierBeams[0] = Instantiate(barrierEffects, beamPosition, Quaternion.Euler(0f, 180f, 0f)) as GameObject;
					beamPosition = GameCamera.singleton.cameraCenter + Vector2.right * (GameCamera.singleton.viewWidth - 0.25f);
					barrierBeams[1] = Instantiate(barrierEffects, beamPosition, Quaternion.identity) as GameObject;
				}
			}
			
			if (battleMusic)
			{
				MusicPlayer.PlayTempMusic(battleMusic, 0.5f);
			}
		}
	}
	
	private void AdvanceBattleSequence()
	{
		currentWave++;
		
		if (currentWave >= battleSequence.Count)
		{
			EndBattle();
		}
		else
		{
			// The owner must be set before the wave starts, since the wave's spawn positions and
			// parenting use its transform.
			battleSequence[currentWave].owner = this;
			battleSequence[currentWave].StartBattle();
		}
	}
	
	private void ResetBattle()
	{
		GoIndicatorWindow.Instance.enableIndicator = true;
		
		foreach (BattleWave wave in battleSequence)
		{
			wave.ResetBattle();
		}
		
		if (exitAction != null)
		{
			exitAction.Invoke();
		}
		
		RemoveBarrier();
		
		MusicPlayer.ResetMusic(0.5f);	
		
		// reset
		exitAction = null;
		// Back at -1, Update stops ticking waves and StartBattle will run again.
		currentWave = -1;
		
		if (lockScreenBounds)
		{
			LevelInfo.singleton.levelBounds.SetBounds(originalBounds);
			GameCamera.singleton.SetFollowTarget(PlayerSpawner.playerOne.transform);
		}
		
		PlayerSpawner.UnregisterForEvent(Players.One, PlayerMessages.Pit, ResetBattle);
	}
	
	private void EndBattle()
	{
		if (exitAction != null)
		{
			exitAction.Invoke();
		}
		
		PlayerSpawner.playerOne.Pose();
		if (GameInfo.PlayerCount == 2)
		{
			PlayerSpawner.playerTwo.Pose();
		}
		
		// The object is destroyed below, so the clear cue after one second and the unlock and
		// camera follow after two seconds run from timer callbacks.
		Timer.CreateTimer(1f, delegate
		{
			if (battleEndEffects)
			{
				Instantiate(battleEndEffects, GameCamera.singleton.cameraCenter, Quaternion.identity);
			}
			SoundPlayer.PlaySound("momo_screenlock_clear");
		});
		
		Timer.CreateTimer(2f, delegate
		{
			UnlockScreen();
			GameCamera.singleton.SetFollowTarget(PlayerSpawner.playerOne.transform);
		});
		GoIndicatorWindow.Instance.enableIndicator = true;
		
		Timer.CreateTimer(2f, delegate
		{
			GoIndicatorWindow.Instance.Activate();
		});
		
		RemoveBarrier();
		MusicPlayer.ResetMusic(0.5f);
		PlayerSpawner.UnregisterForEvent(Players.One, PlayerMessages.Pit, ResetBattle);
		// destroy self
		Destroy(this.gameObject);
	}
	
	public void RemoveBarrier()
	{
		// A non-null first beam shows that StartBattle created the beams; emission stops and each
		// beam is destroyed two seconds later so its particles can fade.
		if (barrierEffects && barrierBeams != null && barrierBeams.Length > 0 && barrierBeams[0] != null)
		{
			foreach (GameObject barrier in barrierBeams)
			{
				Particles2D[] particleSystems = barrier.transform.GetComponentsInChildren<Particles2D>();
				foreach (Particles2D particle in particleSystems)
				{
					particle.StopEmitting();
				}
				Destroy(barrier, 2f);
			}
		}
	}
	
	public void UnlockScreen()
	{
		LevelInfo.singleton.levelBounds.SetBounds(originalBounds);
	}
}
