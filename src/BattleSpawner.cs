/*
 * Spawns random enemies in a rectangle between two points until SequenceCounter stops allowing
 * spawns. Awake turns the spawn ratios into cumulative thresholds and resets the shared counters.
 * Start waits firstSpawn seconds of unpaused time; after that, each spawn starts RunSpawn, which
 * can wait for the last enemy to die and then waits waveTime seconds before spawning again. Every
 * spawned enemy gets a SequenceCounter, so its destruction counts as a defeat.
 */
using UnityEngine;
using System.Collections;

public class BattleSpawner : MonoBehaviour
{
	[System.Serializable]
	public class SpawnChance
	{
		public GameObject enemy;
		public float ratio = 1f;
		public float entrySpeed = 1f;
	}

	public Transform pointOne;
	public Transform pointTwo;

	public float firstSpawn = 5f;
	public float waveTime = 20f;

	public bool waitForDeath = false;

	public bool uniqueEnemies = false;

	public Vector2[] entryAngles;

	public SpawnChance[] enemies;

	private Rect spawnRect;

	private GameObject enemy;

	private int lastSpawn;

	void Awake()
	{
		float ratioSum = 0f;
		for (int i = 0; i < enemies.Length; i++)
		{
			ratioSum += enemies[i].ratio;
		}

		// Each ratio becomes the running share of the total; ratios 1, 1 and 2 become 0.25, 0.5
		// and 1.
		float cumulativeRatio = 0f;
		for (int i = 0; i < enemies.Length; i++)
		{
			cumulativeRatio += (enemies[i].ratio / ratioSum);
			enemies[i].ratio = cumulativeRatio;
		}

		SequenceCounter.ResetEnemies();
	}

	// Use this for initialization
	void Start()
	{
		StartCoroutine(InitialSpawn());
	}

	IEnumerator InitialSpawn()
	{
		float timePassed = 0f;
		while (timePassed < firstSpawn)
		{
			if (!PauseManager.IsPaused(PauseManager.EntityMask.Level))
			{
				timePassed += Time.deltaTime;
			}
			yield return null;
		}

		SpawnRandomEnemy();
	}

	IEnumerator RunSpawn()
	{
		float timePassed = 0f;

		// Only the most recently spawned enemy is watched.
		while (waitForDeath && enemy != null)
		{
			yield return null;
		}

		while (timePassed < waveTime)
		{
			if (!PauseManager.IsPaused(PauseManager.EntityMask.Level))
			{
				timePassed += Time.deltaTime;
			}
			yield return null;
		}

		SpawnRandomEnemy();
	}

	public void SpawnRandomEnemy()
	{
		if (!SequenceCounter.allowSpawn)
		{
			return;
		}

		// The first threshold above the roll picks the enemy; with thresholds 0.25, 0.5 and 1, a
		// roll of 0.3 picks index 1.
		float roll = Random.value;
		for (int i = 0; i < enemies.Length; i++)
		{
			if (roll < enemies[i].ratio)
			{
				// With uniqueEnemies set and more than one enemy type, a roll that repeats the
				// last index is rolled again.
				if (uniqueEnemies && i == lastSpawn && enemies.Length > 1)
				{
					SpawnRandomEnemy();
					return;
				}

				SequenceCounter.SpawnEnemy();
				SpawnEnemy(i);
				break;
			}
		}

		StartCoroutine(RunSpawn());
	}
	
	public Vector2 GetRandomSpawnPoint()
	{
		CalculateSpawnRect();
		return new Vector2(Random.Range(spawnRect.xMin, spawnRect.xMax),
							Random.Range(spawnRect.yMin, spawnRect.yMax));
	}

	private void SpawnEnemy(int enemyIndex)
	{
		lastSpawn = enemyIndex;

		Vector3 spawnPoint = GetRandomSpawnPoint();

		SpawnChance spawn = enemies[enemyIndex];

		enemy = Instantiate(spawn.enemy, spawnPoint, Quaternion.identity) as GameObject;
		enemy.AddComponent<SequenceCounter>();
		Enemies.Enemy info = enemy.GetComponent<Enemies.Enemy>();

		if (info != null)
		{
			// The entry angle is an offset from the spawn point; the enemy walks there at
			// entrySpeed times its speed, and its normal speed is restored on arrival.
			Vector3 entryAngle = entryAngles[Random.Range(0, entryAngles.Length)];

			Enemies.EnemyEnter enterState = new Enemies.EnemyEnter(info);
			info.SetOverrideState(enterState);

			info.canRespawn = false;

			float prevMs = info.moveSpeed;

			info.SetMovePosition(spawnPoint + entryAngle);
			info.movement.AddDestinationCallback(delegate {
				info.moveSpeed = prevMs;
			});

			info.moveSpeed *= spawn.entrySpeed;

			info.spawnRadius = Mathf.Infinity;
		}
	}

	private void CalculateSpawnRect()
	{
		spawnRect.xMin = Mathf.Min(pointOne.position.x, pointTwo.position.x);
		spawnRect.xMax = Mathf.Max(pointOne.position.x, pointTwo.position.x);

		spawnRect.yMin = Mathf.Min(pointOne.position.y, pointTwo.position.y);
		spawnRect.yMax = Mathf.Max(pointOne.position.y, pointTwo.position.y);
	}

	void OnDrawGizmos()
	{
		if (pointOne && pointTwo)
		{
		}
	}
}
