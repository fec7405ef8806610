/*
 * Holds one wave of a battle as a list of enemy entries that are spawned in order, each after its
 * own delay. BattleSequencer sets owner, calls StartBattle, then calls UpdateBattle every frame.
 * Each call adds the frame time and, once the current entry's delay is reached, spawns that entry
 * relative to the owner and moves to the next. After the last entry, the wave waits until every
 * spawned enemy is destroyed and then sets waveCompleted. ResetBattle destroys whatever was
 * spawned and rewinds the state.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BattleWave
{
	[System.Serializable]
	public class WaveElement
	{
		public GameObject enemy;
		public Vector2 position;
		public Vector2 target;
		/// <summary>
		/// Seconds counted from the previous spawn, since the timer restarts on each advance;
		/// delays of 0 and 2 spawn the first enemy on the first update and the second two seconds
		/// later.
		/// </summary>
		public float spawnDelay;
		/// <summary>
		/// Values below 1 are treated as 1 when applied.
		/// </summary>
		public float entrySpeedModifier = 1f;
		public float patrolRadiusModifier = 1f;
	}
	
	public Vector2 cameraOffset;
	
	public List<WaveElement> waves = new List<WaveElement>();
	
	public bool draw = true;
	
	private BattleSequencer _owner;
	private float waitTime = 0f;
	
	#region Properties
	public BattleSequencer owner
	{
		set
		{
			_owner = value;
		}
		get
		{
			return _owner;
		}
	}
	
	private bool _forceWaveComplete = false;
	private bool forceWaveComplete
	{
		set
		{
			_forceWaveComplete = value;
		}
		get
		{
			return _forceWaveComplete;
		}
	}
	
	private bool _waveCompleted = false;
	public bool waveCompleted
	{
		private set
		{
			_waveCompleted = value;
		}
		get
		{
			return _waveCompleted;
		}
	}
	#endregion
	
	private List<GameObject> spawnedEnemies = new List<GameObject>();
	
	public bool setEnemyMovement = true;
	
	/// <summary>
	/// Indexes the entries in waves; it is -1 before StartBattle.
	/// </summary>
	private int currentWave = -1;
	
	public void StartBattle()
	{
		AdvanceWave();
	}
	
	public void ResetBattle()
	{
		waitTime = 0f;
		currentWave = -1;
		
		waveCompleted = false;
		forceWaveComplete = false;
		
		foreach (GameObject enemy in spawnedEnemies)
		{
			Object.Destroy(enemy);
		}
		
		spawnedEnemies.Clear();
	}

	private void AdvanceWave()
	{
		currentWave++;
		waitTime = 0f;

		// Running past the last entry, or having no entries at all, marks spawning as done;
		// completion still waits for the spawned enemies to be gone.
		if (currentWave >= waves.Count)
		{
			forceWaveComplete = true;
			return;
		}
	}

	private void SpawnWave()
	{
		// Position and target are offsets from the owner, and the new enemy is parented to the
		// owner.
		Vector3 spawnPosition = waves[currentWave].position + (Vector2)_owner.transform.position;

		GameObject enemyObj = Object.Instantiate(waves[currentWave].enemy, spawnPosition, Quaternion.identity) as GameObject;
		enemyObj.transform.parent = _owner.transform;

		Vector3 targetPosition = waves[currentWave].target + (Vector2)_owner.transform.position;

		Enemies.Enemy enemy = enemyObj.GetComponent<Enemies.Enemy>();

		if (enemy != null && setEnemyMovement)
		{
			Enemies.EnemyEnter enterState = new Enemies.EnemyEnter(enemy);
			enemy.SetOverrideState(enterState);

			enemy.canRespawn = false;

			float prevMs = enemy.moveSpeed;

			// The enemy walks to its target at the boosted speed; the destination callback
			// restores the speed that was saved before the boost.
			enemy.SetMovePosition(targetPosition);
			enemy.movement.AddDestinationCallback( delegate {
				enemy.moveSpeed = prevMs;
			});

			enemy.moveSpeed *= Mathf.Max(waves[currentWave].entrySpeedModifier, 1f);
			enemy.patrolRadius *= waves[currentWave].patrolRadiusModifier;
			enemy.spawnRadius = Mathf.Infinity;
		}

		spawnedEnemies.Add(enemyObj);
		
		AdvanceWave();
	}
	
	private GameObject DelayedSpawn(GameObject enemyPrefab, Vector3 pos)
	{
		Enemies.Enemy prefabInfo = enemyPrefab.GetComponent<Enemies.Enemy>();
		GameObject spawnEffect = prefabInfo.respawn.spawn;

		Vector3 spawnPos = pos + Vector3.up;
		Object.Instantiate(spawnEffect, spawnPos, Quaternion.identity);

		GameObject newEnemy = Object.Instantiate(enemyPrefab, pos, Quaternion.identity) as GameObject;
		newEnemy.SetActive(false);
		Enemies.Enemy newEnemyInfo = newEnemy.GetComponent<Enemies.Enemy>();

		newEnemyInfo.animManager.sprite.enabled = false;

		// delay wake
		Timer.CreateTimer(1f, delegate
		{
			if (newEnemy)
			{
				newEnemy.SetActive(true);

				Timer.CreateTimer(0.25f, delegate
				{
					if (newEnemyInfo)
					{
						newEnemyInfo.animManager.sprite.enabled = true;
					}
				});
			}
		});

		return newEnemy;
	}
	
	#region Update
	public void UpdateBattle()
	{
		if (!waveCompleted)
		{
			if (currentWave < waves.Count)
			{
				waitTime += Time.deltaTime;
				
				if (waitTime >= waves[currentWave].spawnDelay)
				{
					SpawnWave();
				}
			}
		
			// check if there are any conditions for waves completion
			if (forceWaveComplete && !waveCompleted)
			{
				// make sure there are no enemies left
				for (int i = spawnedEnemies.Count - 1; i >= 0; i--)
				{
					if (spawnedEnemies[i] == null)
						spawnedEnemies.RemoveAt(i);
				}
				if (spawnedEnemies.Count == 0)
				{
					waveCompleted = true;
				}
			}
		}
	}
	#endregion
}
