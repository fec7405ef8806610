/*
 * Both counts are static, so every instance shares them. BattleSpawner resets them and adds to the
 * spawn count, and each instance counts one defeat when it is destroyed. After 75 spawns,
 * allowSpawn turns false. The defeat that brings the count to 75 sets the next level, takes
 * control from the players, poses them and fades the screen before ending the level.
 */
using UnityEngine;

// Counts the enemies that need to be defeated in order to complete the episode
public class SequenceCounter : MonoBehaviour
{
	#region Properties
	private static int _enemiesDefeated;
	private static int enemiesDefeated
	{
		set
		{
			_enemiesDefeated = value;
		}
		get
		{
			return _enemiesDefeated;
		}
	}
	
	private static int _enemiesSpawned;
	private static int enemiesSpawned
	{
		set
		{
			_enemiesSpawned = value;
		}
		get
		{
			return _enemiesSpawned;
		}
	}
	
	public static bool allowSpawn
	{
		get
		{
			return enemiesSpawned < enemyDestroyCount;
		}
	}
	
	public static bool sequenceComplete
	{
		get
		{
			return enemiesDefeated >= enemyDestroyCount;
		}
	}
	#endregion
	
	private const int enemyDestroyCount = 75;
	
	public static void ResetEnemies()
	{
		enemiesSpawned = 0;
		enemiesDefeated = 0;
	}

	public static void SpawnEnemy()
	{
		enemiesSpawned++;
	}
	
	private static void DefeatedEnemy()
	{
		enemiesDefeated++;
		
		// enough enemies defeated, this means END OF EPISODE
		if (sequenceComplete)
		{
			GameInfo.SetNextLevel("CinemaTrueAmazona", false);
			
			// Lock controls, pose
			PlayerController playerOne = PlayerSpawner.GetPlayer(Players.One);
			playerOne.SetControl(false);
			playerOne.Pose();
	
			if (GameInfo.PlayerCount == 2)
			{
				PlayerController playerTwo = PlayerSpawner.GetPlayer(Players.Two);
				playerTwo.SetControl(false);
				playerTwo.Pose();
			}
			
			// Start video
			ScreenFader.FadeScreen(Color.clear, 2f, LevelEnd);
		}
	}
	
	/// <summary>
	/// Runs whenever the enemy object is destroyed, whatever the cause.
	/// </summary>
	void OnDestroy()
	{
		DefeatedEnemy();
	}
	
	private static void LevelEnd()
	{
		GameInfo.LevelEnd();
	}
}
