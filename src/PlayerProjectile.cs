/*
 * Spawns player projectiles and wonder hoops from prefabs cached on first use, with separate
 * prefabs for player one and everyone else. Projectiles are pooled, and each player gets three
 * slots. Spawn fills an empty slot with a new instance, or reactivates an inactive one at the
 * player's position, and returns null when neither is available. Hoops are not pooled: SpawnHoop
 * instantiates a fresh one at the origin on each call.
 */
using UnityEngine;

public static class PlayerProjectile
{
	private const int PLAYER_PROJECTILE_COUNT = 3;
	
	private const string PLAYER_PROJ_PATH = "Prefabs/Player/Projectile";

	private const string WONDER_HOOP_PATH = "Prefabs/Player/WonderHoop";
    private const string WONDER_HOOP_MULTI_PATH = "Prefabs/Player/WonderHoop_2P";

	private static GameObject _playerProj = null;
	private static GameObject _playerProj2 = null;

	/// <summary>
	/// Pool slots for each player. A destroyed projectile compares equal to null under Unity's
	/// object equality, so its slot is refilled with a new instance.
	/// </summary>
	private static GameObject[] _p1projs = new GameObject[PLAYER_PROJECTILE_COUNT];
	private static GameObject[] _p2projs = new GameObject[PLAYER_PROJECTILE_COUNT];

    private static GameObject _wonderHoop = null;
    private static GameObject _wonderHoop2= null;

    public static WonderHoop SpawnHoop(Players _player = Players.One)
    {
        if (_player == Players.One)
        {
            if (_wonderHoop == null)
            {
                _wonderHoop =
                    Resources.Load(WONDER_HOOP_PATH, typeof (GameObject)) as GameObject;
            }

            // Hoops spawn at the world origin, and callers reposition them afterward.
            var h1 = Object.Instantiate(_wonderHoop, Vector2.zero, Quaternion.identity) as GameObject;

            return h1.GetComponent<WonderHoop>();
        }
        if (_player == Players.Two)
        {
            if (_wonderHoop2 == null)
            {
                _wonderHoop2 =
                    Resources.Load(WONDER_HOOP_MULTI_PATH, typeof(GameObject)) as GameObject;
            }
        
            var h2 = Object.Instantiate(_wonderHoop2, Vector2.zero, Quaternion.identity) as GameObject;

            return h2.GetComponent<WonderHoop>();
        }
        
        // Any player value other than One or Two falls back to the player-one hoop.
        if (_wonderHoop == null)
        {
            _wonderHoop =
                Resources.Load(WONDER_HOOP_PATH, typeof (GameObject)) as GameObject;
        }
            
        var h3 = Object.Instantiate(_wonderHoop, Vector2.zero, Quaternion.identity) as GameObject;
            
        return h3.GetComponent<WonderHoop>();
    }

	public static GameObject Spawn(Players _player)
	{
		GameObject spawnPrefab;
		// Every player other than Players.One uses the 2P prefab.
		if (_player == Players.One)
		{
			if (_playerProj == null)
			{
				_playerProj = 
					Resources.Load(PLAYER_PROJ_PATH, typeof (GameObject)) as GameObject;
			}
			spawnPrefab = _playerProj;
		}
		else
		{
			if (_playerProj2 == null)
			{
				_playerProj2 =
					Resources.Load("Prefabs/Player/Projectile_2P", typeof (GameObject)) as GameObject;
			}
			spawnPrefab = _playerProj2;
		}
		
		var player = PlayerSpawner.GetPlayer(_player).transform;

		// Any player other than One shares the player-two pool.
		var currentProjs = (_player == Players.One) ? _p1projs : _p2projs;

		if (player != null)
		{
			// Slots are scanned in order, so the first empty or inactive slot wins. When all three
			// hold active projectiles, the loop ends without returning.
			for (var i = 0; i < currentProjs.Length; i++)
			{
				// If this array slot isn't [being] used up,...
				if (currentProjs[i] == null)
				{
					var projectile = Object.Instantiate(spawnPrefab, player.position, 
					                                Quaternion.identity) as GameObject;
					currentProjs[i] = projectile;
					return projectile;
				}
				// Reuse player stuff right away instead of destroying it.
				if (!currentProjs[i].activeSelf)
				{
					currentProjs[i].SetActive(true);
					currentProjs[i].transform.position = player.position;
					return currentProjs[i];
				}
			} 
		}

		// Reached when every slot is in use or no player transform was found.
		return null;
	}
}
