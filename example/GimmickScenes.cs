using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level gimmicks. Every level: a screen-lock battle at x = 20 (in 3-1, at the edge of the pit)
/// that starts when player one walks into its trigger, its enemies entering from the screen
/// edges; a laser gate at x = 32 whose beam hurts what it touches, with a spike ball in the beam
/// and two more in a row beside it, and an enemy with a guard between them; the background
/// camera, an overlay camera with CameraAspect and the full-screen collider. 2-1 also has enemies
/// to kick next to the players, and 5-1 the endless spawner, its enemies
/// entering in the gate's beam.
/// </summary>
public static class GimmickScenes
{
	const float GateX = 32f;

	static GameObject enemy, guardEnemy, explosion, barrier, battleMusic;

	/// <summary>The prefabs the gimmicks use.</summary>
	public static void Register()
	{
		explosion = Engine.CreatePrefab("SpikeBallExplosion");
		explosion.layer = LayerMask.NameToLayer("Explosion");
		CircleCollider2D blast = explosion.AddComponent<CircleCollider2D>();
		blast.radius = 1.6f;
		blast.isTrigger = true;
		explosion.AddComponent<SpikeBallExplosion>().explosionAttack = new Attack { attackName = "Spike Ball Explosion" };
		enemy = Enemy("Enemy", false);
		guardEnemy = Enemy("GuardEnemy", true);
		barrier = Engine.CreatePrefab("BarrierEffect");
		Build.Add<Particles2D>("Particles", barrier.transform);
		battleMusic = Build.Music("Prefabs/Music/Battle", "Battle");
	}

	public static void Populate()
	{
		string level = Application.loadedLevelName;
		BattleSequencer battle = Build.Add<BattleSequencer>("BattleSequencer", Build.Obj("BattleArea", null, level == "3-1" ? -96f : 20f).transform);
		LevelScenes.Box(battle.gameObject, 1f, 2f, true);
		battle.barrierEffects = barrier;
		battle.battleMusic = battleMusic;
		battle.battleSequence = new List<BattleWave> { Wave(Entry(9.1f, 0.5f, 0f), Entry(-9.1f, -0.5f, 1f)), Wave(Entry(9.1f, 0.5f, 0.5f)) };

		Gate();
		for (int i = 0; i < 3; i++)
			SpikeBall(GateX + 1.5f * i);
		// Two more on the way to the gate, out of the beam's reach, for the players to kick.
		SpikeBall(GateX - 6f);
		SpikeBall(GateX - 4.5f);
		Place(guardEnemy, GateX + 2.2f);

		Camera background = Build.Add<Camera>("BackgroundCamera", null, 2f, 3f);
		background.orthographicSize = background.gameObject.AddComponent<BackgroundCamera>().fixedHeight;
		Build.Add<CameraAspect>("OverlayCamera");
		GameObject screen = Build.Obj("FullScreenCollider", null, GateX);
		CircleCollider2D circle = screen.AddComponent<CircleCollider2D>();
		circle.isTrigger = true;
		// Switched off: nothing takes its trigger messages, and in Unity it meets no spike ball (neither
		// has the rigidbody a trigger needs), where here it would touch and set off each one coming into view.
		circle.enabled = false;
		screen.AddComponent<FullScreenProxyCollider>();

		if (level == "2-1")
		{
			foreach (float x in new[] { 0.8f, 0.8f, 2.5f })
				Place(enemy, x);
			Place(guardEnemy, 5.5f);
		}
		if (level == "5-1")
			Spawner();
	}

	/// <summary>An enemy that walks, 1 health (3 with a guard: a second collider on the EnemyGuard layer in front of it).</summary>
	static GameObject Enemy(string name, bool guarded)
	{
		GameObject go = Engine.CreatePrefab(name);
		go.layer = LayerMask.NameToLayer("Enemy");
		Build.Add<SpriteRenderer>("Sprite", go.transform).sprite = new Sprite(name);
		Enemies.Enemy e = go.AddComponent<Enemies.Enemy>();
		e.baseStats.maxHealth = guarded ? 3f : 1f;
		e.moveSpeed = 3f;
		go.AddComponent<MoverBase>().baseCollider = Body(go, e, 0.6f);
		go.AddComponent<AnimatorBase>();
		if (guarded)
			Body(Build.Obj("Guard", go.transform, -0.4f), e, 0.2f).gameObject.layer = LayerMask.NameToLayer("EnemyGuard");
		return go;
	}

	/// <summary>A trigger box standing on the object's position that stands for the entity.</summary>
	static ProxyCollider Body(GameObject go, Entity entity, float width)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, 1.2f);
		box.center = new Vector2(0f, 0.6f);
		box.isTrigger = true;
		ProxyCollider proxy = go.AddComponent<ProxyCollider>();
		proxy.entity = entity;
		return proxy;
	}

	static void Place(GameObject prefab, float x)
	{
		Object.Instantiate(prefab, new Vector3(x, 0f, 0f), Quaternion.identity);
	}

	static BattleWave Wave(params BattleWave.WaveElement[] entries)
	{
		return new BattleWave { waves = new List<BattleWave.WaveElement>(entries) };
	}

	/// <summary>An enemy that appears at x after the delay and walks at twice its speed to targetX (offsets from the battle area).</summary>
	static BattleWave.WaveElement Entry(float x, float targetX, float delay)
	{
		return new BattleWave.WaveElement { enemy = enemy, position = new Vector2(x, 0f), target = new Vector2(targetX, 0f), spawnDelay = delay, entrySpeedModifier = 2f };
	}

	/// <summary>
	/// A gate 4 units above the ground, turned to shine down. Its clock turns the beam on at tick 4
	/// and off at tick 8 (of 0..8, half a second each); the beam's collider is the hitbox of a laser
	/// attack. It beeps and warns while the camera's target is within 30 units of its view.
	/// </summary>
	static void Gate()
	{
		GameObject go = Build.Obj("LaserGate", null, GateX, 4f);
		go.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
		go.AddComponent<Animator>();
		LaserGate gate = go.AddComponent<LaserGate>();
		gate.raycastSource = go.transform;
		gate.raycastEnd = Build.Obj("BeamEnd", go.transform).transform;
		gate.beamRenderer = Build.Add<SpriteRenderer>("Beam", go.transform);
		gate.colliderOn = Build.Add<BoxCollider2D>("BeamOn", go.transform);
		gate.colliderOff = Build.Add<BoxCollider2D>("BeamOff", go.transform);
		gate.colliderOn.isTrigger = gate.colliderOff.isTrigger = true;
		gate.visibilityRange = 30f;
		gate.activeTick = 4;
		AttackBase laser = go.AddComponent<AttackBase>();
		laser.hitboxes = new[] { gate.colliderOn.gameObject.AddComponent<ProxyCollider>() };
		laser.currentAttack = new Attack { attackName = "Laser" };
	}

	/// <summary>A spike ball floating 2 units up; it explodes when it dies.</summary>
	static void SpikeBall(float x)
	{
		GameObject go = Build.Obj("SpikeBall", null, x, 2f);
		go.layer = LayerMask.NameToLayer("Enemy");
		go.AddComponent<CircleCollider2D>().isTrigger = true;
		SpikeBallEnemy ball = go.AddComponent<SpikeBallEnemy>();
		ball.baseStats.maxHealth = 1f;
		ball.deathEffect = explosion;
		ProxyCollider proxy = go.AddComponent<ProxyCollider>();
		proxy.entity = ball;
		go.AddComponent<MoverBase>().baseCollider = proxy;
	}

	/// <summary>
	/// The endless battle: from 1 s on, an enemy every 0.1 s (three plain ones to one with a guard)
	/// in a strip across the gate's beam, until 75 have come.
	/// </summary>
	static void Spawner()
	{
		BattleSpawner spawner = Build.Add<BattleSpawner>("BattleSpawner", null, GateX);
		spawner.pointOne = Build.Obj("PointOne", spawner.transform, -0.2f).transform;
		spawner.pointTwo = Build.Obj("PointTwo", spawner.transform, 0.2f).transform;
		spawner.firstSpawn = 1f;
		spawner.waveTime = 0.1f;
		spawner.entryAngles = new[] { Vector2.zero };
		spawner.enemies = new[] { new BattleSpawner.SpawnChance { enemy = enemy, ratio = 3f }, new BattleSpawner.SpawnChance { enemy = guardEnemy } };
	}
}
