/*
 * Plays the level gimmicks through typed commands and checks the objects, the log and the screen
 * text that result. Small reflection helpers find live objects by exact name, follow field and
 * property paths to a float, and resolve engine and game types from this run's assemblies. Balls
 * parses spike-ball lines out of Show. Each test loads one scene and drives it with timed waits
 * and key presses sized to reach the positions in the summary. Each test then ends with NoErrors,
 * so a logged script error fails it even when every assert passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;
using static GameRun;

/// <summary>
/// The level gimmicks (example/GimmickScenes.cs): X kicks, V shoots, A poses, arrows walk. Every
/// level runs from -10 to 40 and has a battle that starts when player one walks into it at x = 20,
/// spikes at 9.75, spike balls at 26 and 27.5, a laser gate at x = 32 (on at tick 4, off at tick 8)
/// with spike balls at 32, 33.5 and 35 and a guarded enemy (3 health) between them, and the exit at
/// 38; 2-1 has enemies at 0.8, 0.8, 2.5 and a guarded one at 5.5; 3-1 a pit past -100 with the
/// battle at its edge; 5-1 the endless spawner and no exit.
/// </summary>
public class GimmickTests
{
	/// <summary>
	/// These three log lines are counted across tests: the gate's beep, its warning, and the sound
	/// of a landed hit.
	/// </summary>
	const string Beep = "audio: momo_laser_trap_beep", Activate = "audio: momo_laser_trap_activate", Hit = "audio: momo_hit_land";

	/// <summary>
	/// Follows the path one member at a time with Of and casts the end to float, so a path ending
	/// on any other type throws.
	/// </summary>
	static float FloatOf(object o, params string[] path)
	{
		foreach (string m in path)
			o = Of(o, m);
		return (float)o;
	}

	/// <summary>The live scene objects with that name.</summary>
	static List<object> Named(GameRun g, string name)
	{
		// Matches names exactly, so spawned objects must be asked for with their '(Clone)' suffix.
		return ((IEnumerable)g.Get("Engine", "Objects")).Cast<object>().Where(o => (string)Of(o, "name") == name).ToList();
	}

	static float X(object go)
	{
		return FloatOf(go, "transform", "position", "x");
	}

	/// <summary>A type of the game or the engine stand-in loaded for this run.</summary>
	static Type TypeOf(GameRun g, string name)
	{
		// The engine assembly is reached through the element type of Engine.Objects. A name is
		// tried with the UnityEngine prefix, then bare, then in the assembly of the value held in
		// PlayerSpawner's _spawner field.
		Assembly engine = g.Get("Engine", "Objects").GetType().GetGenericArguments()[0].Assembly;
		return engine.GetType("UnityEngine." + name) ?? engine.GetType(name) ?? g.Get("PlayerSpawner", "_spawner").GetType().Assembly.GetType(name);
	}

	/// <summary>The first component of the type on the object or below it.</summary>
	static object In(GameRun g, object go, string type)
	{
		// GetComponentInChildren is closed over a type found only at run time, so it is invoked
		// through reflection.
		return go.GetType().GetMethod("GetComponentInChildren", Type.EmptyTypes).MakeGenericMethod(TypeOf(g, type)).Invoke(go, null);
	}

	static float Health(GameRun g, object go)
	{
		// Health is read from the Entity component's baseStats, found on the object or a child of
		// it.
		return FloatOf(In(g, go, "Entity"), "baseStats", "health");
	}

	[Fact]
	public void Attacks_KickHurtsEnemiesCountingKillsPerSwing_GuardBlocks_ShotsFlyHurtAndAreReusedUpToThree_Effects()
	{
		using (var g = new GameRun("2-1"))
		{
			// Player one starts beside the two enemies at 0.8, so a kick straight away reaches
			// both.
			g.Do("wait 0.5", "press X", "wait 0.5");
			// Both enemies beside the player fall to one swing: 10 wonder a kill, the hit sounds for each.
			Assert.Single(Named(g, "Enemy(Clone)"));
			// Two kills at 10 wonder each make 20. The hit sound and voice play once per enemy,
			// but the swing makes a single kick arc.
			Assert.Equal(20f, (float)g.Get("PlayerController", "wonderMeter"));
			Assert.Equal(2, g.Count(Hit));
			Assert.Equal(2, g.Count("audio: momo_voice_hit"));
			Assert.Single(Named(g, "Fx_Momo_St_Kick_Arc(Clone)"));

			// Walking right reaches the enemy at 2.5, and its kill brings wonder to 30 with no
			// plain enemy left.
			g.Do("hold RightArrow", "wait 0.5", "release RightArrow", "press X", "wait 0.5");
			Assert.Empty(Named(g, "Enemy(Clone)"));
			Assert.Equal(30f, (float)g.Get("PlayerController", "wonderMeter"));

			// The guard in front of the last enemy takes the kick: no harm, no hit sound.
			g.Do("hold RightArrow", "wait 0.75", "release RightArrow", "press X", "wait 0.5");
			// The guarded enemy left of x = 10 is the one at 5.5. Its health stays 3, and the hit
			// count stays at the three kills so far.
			Assert.Equal(3f, Health(g, Named(g, "GuardEnemy(Clone)").First(e => X(e) < 10f)));
			Assert.Equal(3, g.Count(Hit));

			// A shot flies the way the player last walked and is spent on what it hurts: three take the guarded enemy's 3 health.
			g.Do("press V", "wait 0.3", "press V", "wait 0.3", "press V", "wait 0.3");
			// Three shots at 1 damage each use up its 3 health.
			Assert.DoesNotContain(Named(g, "GuardEnemy(Clone)"), e => X(e) < 10f);

			// Three fly at once at most; each one out of view is fired again by a later Shoot.
			g.Do("press V", "press V", "press V", "press V", "press A");
			// Three Projectile objects exist after seven presses of V, and 6 flash effects have
			// been made by now.
			List<object> shots = Named(g, "Projectile(Clone)");
			Assert.Equal(3, shots.Count);
			Assert.Equal(6, Named(g, "Fx_Wonder_Wave_Flash(Clone)").Count);
			// A shot counts as flying only while it is active and more than 2 to the right of
			// player one's x.
			float x = X(g.Get("PlayerSpawner", "playerOne"));
			for (int i = 0; i < 10; i++)
			{
				// Each round gives the shots time to leave view, and the press must put exactly
				// one back in flight. Ten rounds add 10 flashes to the 6, making 16, while the
				// Projectile count stays 3.
				g.Do("wait 0.75", "press V", "wait 0.2");
				Assert.Single(shots, s => (bool)Of(s, "activeSelf") && X(s) > x + 2f);
			}
			Assert.Equal(3, Named(g, "Projectile(Clone)").Count);
			Assert.Equal(16, Named(g, "Fx_Wonder_Wave_Flash(Clone)").Count);
			// The earlier A press made exactly one pose effect.
			Assert.Single(Named(g, "Fx_Pose_1_Trigger(Clone)"));
			g.NoErrors();
		}
	}

	[Fact]
	public void Guard_BlocksOnlyWhileInsideTheKick_AndOnlyForThatSwing()
	{
		using (var g = new GameRun("2-1"))
		{
			// Kicking from this spot after 1.25 s of walking leaves the guarded enemy at 3.
			g.Do("hold RightArrow", "wait 1.25", "release RightArrow", "press X", "wait 0.5");
			object guarded = Named(g, "GuardEnemy(Clone)").First(e => X(e) < 10f);
			Assert.Equal(3f, Health(g, guarded));
			// After 0.2 s closer, the next kick takes 1 health and logs the only Hit of this run,
			// so the earlier block did not last into a new swing.
			g.Do("hold RightArrow", "wait 0.2", "release RightArrow", "press X", "wait 0.5");
			Assert.Equal(2f, Health(g, guarded));
			Assert.Equal(1, g.Count(Hit));
			g.NoErrors();
		}
	}

	static float Bound(GameRun g, string side)
	{
		// Reads one side of LevelInfo.levelBounds by field name.
		return FloatOf(g.Get("LevelInfo", "levelBounds"), side);
	}

	[Fact]
	public void ScreenLockBattle_StartsWhenPlayerOneWalksIn_LocksAndPlaysMusic_WavesComeAndFall_ThenPoseClearAndUnlock()
	{
		using (var g = new GameRun("1-1"))
		{
			// Walking right for 5 s takes player one past x = 20 into the trigger, and the battle
			// sound plays once.
			g.Do("hold RightArrow", "wait 5", "release RightArrow");
			Assert.Equal(1, g.Count("audio: Battle"));
			float left = Bound(g, "leftBounds"), right = Bound(g, "rightBounds");
			// The locked span is 17.778 wide with its left edge between 10 and 11. The two
			// barriers stand 0.25 inside each edge.
			Assert.Equal(17.778f, right - left, 3);
			Assert.InRange(left, 10f, 11f);
			Assert.Equal(new[] { left + 0.25f, right - 0.25f }, Named(g, "BarrierEffect(Clone)").Select(X).OrderBy(x => x));
			Assert.Contains("music: Battle(Clone)", g.Show());
			Assert.Single(Named(g, "Enemy(Clone)"));

			// Walking out of its trigger and back in while it runs changes nothing.
			g.Do("hold LeftArrow", "wait 0.5", "release LeftArrow", "hold RightArrow", "wait 0.5", "release RightArrow");
			Assert.Equal(2, Named(g, "BarrierEffect(Clone)").Count);
			Assert.Equal(1, g.Count("audio: Battle"));
			Assert.Equal(2, Named(g, "Enemy(Clone)").Count);
			g.Do("wait 2");
			List<object> wave = Named(g, "Enemy(Clone)");
			// Positions are rounded to two places before comparing with 19.5 and 20.5. Every enemy
			// of the wave moves at 3.
			Assert.Equal(new[] { 19.5f, 20.5f }, wave.Select(e => (float)Math.Round(X(e), 2)).OrderBy(x => x));
			Assert.All(wave, e => Assert.Equal(3f, FloatOf(In(g, e, "Enemies.Enemy"), "moveSpeed")));

			// One kick clears the wave; 0.2 s later the next wave's single enemy is there.
			g.Do("press X", "wait 0.4");
			Assert.Empty(Named(g, "Enemy(Clone)"));
			g.Do("wait 0.2");
			Assert.Single(Named(g, "Enemy(Clone)"));
			// Kicking it ends the battle: the sequencer object is gone and the pose plays.
			// Stage1-1 is logged a second time and both barriers stop emitting.
			g.Do("wait 1.5", "press X", "frames 3");
			Assert.Empty(Named(g, "BattleSequencer"));
			Assert.Single(Named(g, "Fx_Pose_1_Trigger(Clone)"));
			Assert.Equal(2, g.Count("audio: Stage1-1"));
			Assert.All(Named(g, "BarrierEffect(Clone)"), b => Assert.False((bool)Of(In(g, b, "Particles2D"), "emitting")));

			// The clear sound comes between 0.9 and 1.1 s later. The right bound is still locked
			// at that point and reaches the level end of 40 a second after, by which time the
			// barriers are gone.
			g.Do("wait 0.9");
			Assert.False(g.Saw("audio: momo_screenlock_clear"));
			g.Do("wait 0.2");
			Assert.True(g.Saw("audio: momo_screenlock_clear"));
			Assert.Equal(right, Bound(g, "rightBounds"));
			g.Do("wait 1");
			Assert.Equal(40f, Bound(g, "rightBounds"));
			Assert.Empty(Named(g, "BarrierEffect(Clone)"));
			g.NoErrors();
		}
	}

	[Fact]
	public void ScreenLockBattle_PitFallInTheSecondWaveResetsEveryWave_SoItStartsAgainFromTheFirst()
	{
		using (var g = new GameRun("3-1"))
		{
			// In 3-1, 24 s of walking left reaches the battle at the pit's edge, with the left
			// bound locked between -106 and -104.
			g.Do("hold LeftArrow", "wait 24", "release LeftArrow");
			Assert.InRange(Bound(g, "leftBounds"), -106f, -104f);
			// After 3 s and a kick, one enemy is on the field.
			g.Do("wait 3", "press X", "wait 0.7");
			Assert.Single(Named(g, "Enemy(Clone)"));
			// Walking on, the player falls past the ground's end at -100, and comes back at the spawner.
			g.Do("hold LeftArrow", "wait 2.5", "release LeftArrow");
			Assert.InRange(X(g.Get("PlayerSpawner", "playerOne")), -10f, 0f);
			Assert.Empty(Named(g, "Enemy(Clone)"));
			Assert.Equal(-110f, Bound(g, "leftBounds"));
			Assert.Equal(2, g.Count("audio: Stage3-1"));
			Assert.All(Named(g, "BarrierEffect(Clone)"), b => Assert.False((bool)Of(In(g, b, "Particles2D"), "emitting")));
			// Walking back in starts the battle over: one enemy, a second battle sound, and the
			// same 17.778 span.
			g.Do("hold LeftArrow", "wait 24", "release LeftArrow");
			Assert.Single(Named(g, "Enemy(Clone)"));
			Assert.Equal(2, g.Count("audio: Battle"));
			Assert.Equal(17.778f, Bound(g, "rightBounds") - Bound(g, "leftBounds"), 3);
			g.NoErrors();
		}
	}

	[Fact]
	public void ScreenLockBattle_AfterItEnds_APitFallLeavesTheLevelMusicPlaying()
	{
		using (var g = new GameRun("3-1"))
		{
			// The whole battle is walked into and both kicks land before the player goes near the
			// pit.
			g.Do("hold LeftArrow", "wait 24", "release LeftArrow", "wait 3", "press X", "wait 2.2", "press X", "frames 3");
			Assert.Empty(Named(g, "BattleSequencer"));
			// The fall after the battle still respawns player one, but Stage3-1 stays at two
			// plays, so this fall adds none.
			g.Do("wait 2.5", "hold LeftArrow", "wait 2.5", "release LeftArrow", "wait 1");
			Assert.InRange(X(g.Get("PlayerSpawner", "playerOne")), -10f, 0f);
			Assert.Equal(2, g.Count("audio: Stage3-1"));
			g.NoErrors();
		}
	}

	[Fact]
	public void EndlessSpawner_WithUniqueEnemies_CountsEachEnemyOnce()
	{
		using (var g = new GameRun("5-1"))
		{
			// uniqueEnemies is set on the live spawner before any spawn. Two seconds in, the
			// defeats plus the live enemies that carry a SequenceCounter must equal
			// enemiesSpawned.
			Type spawner = TypeOf(g, "BattleSpawner");
			spawner.GetField("uniqueEnemies").SetValue(g.Live(spawner), true);
			g.Do("wait 2");
			int alive = Named(g, "Enemy(Clone)").Concat(Named(g, "GuardEnemy(Clone)")).Count(e => In(g, e, "SequenceCounter") != null);
			Assert.Equal((int)g.Get("SequenceCounter", "enemiesDefeated") + alive, (int)g.Get("SequenceCounter", "enemiesSpawned"));
			g.NoErrors();
		}
	}

	[Fact]
	public void EndlessSpawner_SpawnsInItsStripUntil75_The75thDefeatPosesFadesAndLoadsTheCinema_ThenTheMenuWithLevelSelectUnlocked()
	{
		using (var g = new GameRun("5-1"))
		{
			// Nothing has spawned at 0.95 s; 10 have spawned by 1.95 s.
			g.Do("wait 0.95");
			Assert.Equal(0, (int)g.Get("SequenceCounter", "enemiesSpawned"));
			g.Do("wait 1");
			Assert.Equal(10, (int)g.Get("SequenceCounter", "enemiesSpawned"));
			var kinds = new HashSet<string>();
			// The loop steps one frame at a time up to 75 defeats. Every enemy left of x = 34 must
			// be within 0.2 of 32, both kinds must turn up, and the clock must stay under 30 s.
			while ((int)g.Get("SequenceCounter", "enemiesDefeated") < 75)
			{
				g.Do("frames 1");
				foreach (string kind in new[] { "Enemy(Clone)", "GuardEnemy(Clone)" })
					foreach (object e in Named(g, kind).Where(e => X(e) < 34f))
					{
						Assert.InRange(X(e), 31.8f, 32.2f);
						kinds.Add(kind);
					}
				Assert.InRange((float)g.Get("Time", "time"), 0f, 30f);
			}
			Assert.Equal(2, kinds.Count);
			// Exactly 75 have spawned, the next level is set to the cinema, and the player has
			// lost control.
			Assert.Equal(75, (int)g.Get("SequenceCounter", "enemiesSpawned"));
			Assert.Equal("CinemaTrueAmazona", g.Get("GameInfo", "_nextLevel"));
			Assert.False((bool)g.Get("PlayerController", "hasControl"));
			Assert.Single(Named(g, "Fx_Pose_1_Trigger(Clone)"));
			// A fade shows within a second. Loader and then the cinema load within 2.2 s more,
			// then the menu loads, and the save reports level select unlocked.
			g.Do("wait 1");
			Assert.Contains("fade: ", g.Show());
			g.Do("wait 2.2");
			Assert.True(g.Saw("level loaded: Loader"));
			Assert.True(g.Saw("level loaded: CinemaTrueAmazona"));
			g.Do("wait 4.1");
			Assert.True(g.Saw("level loaded: Menu"));
			Assert.Equal(true, g.Call("SaveManager", "Load", "LevelSelectUnlocked"));
			g.NoErrors();
		}
	}

	[Fact]
	public void LaserGate_BeepsAndWarnsATickAhead_SwitchesAtItsTicks_BeamSizedToTheGround_StopsAtTheLevelsEnd()
	{
		using (var g = new GameRun("3-1"))
		{
			// At 1.6 s in 3-1, three beeps and one warning have played while the gate and its
			// collider are still off.
			g.Do("wait 1.6");
			object gate = g.Live(TypeOf(g, "LaserGate"));
			Assert.Equal(3, g.Count(Beep));
			Assert.Equal(1, g.Count(Activate));
			Assert.False((bool)Of(gate, "isOn"));
			Assert.False((bool)Of(Of(gate, "colliderOn"), "enabled"));

			// 0.5 s later the gate is on, with collider and beam enabled and a fourth beep logged.
			// The ray ends at ground height 0 and the beam's y scale is 200. The collider is 0.15
			// by 4, centred at y = 2, so it spans y = 0 to 4.
			g.Do("wait 0.5");
			Assert.True((bool)Of(gate, "isOn"));
			Assert.True((bool)Of(Of(gate, "colliderOn"), "enabled"));
			Assert.True((bool)Of(Of(gate, "beamRenderer"), "enabled"));
			Assert.Equal(4, g.Count(Beep));
			Assert.Equal(0f, FloatOf(gate, "raycastEnd", "position", "y"));
			Assert.Equal(200f, FloatOf(gate, "beamRenderer", "transform", "localScale", "y"), 3);
			Assert.Equal(4f, FloatOf(gate, "colliderOn", "size", "y"), 3);
			Assert.Equal(0.15f, FloatOf(gate, "colliderOn", "size", "x"));
			Assert.Equal(2f, FloatOf(gate, "colliderOn", "transform", "position", "y"), 3);

			// The deactivate sound plays while the gate is still on, and it turns off 0.5 s later
			// with no new beep.
			g.Do("wait 1.5");
			Assert.Equal(1, g.Count("audio: momo_laser_trap_deactivate"));
			Assert.True((bool)Of(gate, "isOn"));
			g.Do("wait 0.5");
			Assert.False((bool)Of(gate, "isOn"));
			Assert.Equal(4, g.Count(Beep));

			// The exit at x = 38 finishes the level: the gate goes off and its clock stops.
			g.Do("hold RightArrow", "wait 9.6", "release RightArrow");
			int beeps = g.Count(Beep);
			g.Do("wait 1.5");
			Assert.False((bool)Of(gate, "isOn"));
			Assert.False((bool)Of(gate, "enabled"));
			Assert.Equal(beeps, g.Count(Beep));
			g.NoErrors();
		}
	}

	[Fact]
	public void LaserGate_FarFromTheCamerasTarget_IsSilentButKeepsItsClock()
	{
		using (var g = new GameRun("1-1"))
		{
			// Walking left in 1-1 takes the camera's target far from the gate at 32. Ten samples
			// over 5 s see it both on and off, yet no gate sound count moves.
			g.Do("hold LeftArrow", "wait 2.5", "release LeftArrow");
			object gate = g.Live(TypeOf(g, "LaserGate"));
			int beeps = g.Count(Beep), warnings = g.Count(Activate);
			var states = new HashSet<bool>();
			for (int i = 0; i < 10; i++)
			{
				g.Do("wait 0.5");
				states.Add((bool)Of(gate, "isOn"));
			}
			Assert.Equal(2, states.Count);
			Assert.Equal(beeps, g.Count(Beep));
			Assert.Equal(warnings, g.Count(Activate));
			Assert.Equal(0, g.Count("audio: momo_laser_trap_deactivate"));
			g.NoErrors();
		}
	}

	/// <summary>The spike balls that show lists from x on: each one's x and rotation (0 when none is shown).</summary>
	static List<float[]> Balls(GameRun g, float from = 30f)
	{
		// Each line reads 'entity: SpikeBall at' and then the ball's x. Word 3 is that x, and word
		// 7, when there are more than seven words, is the rotation. Both are parsed with the
		// invariant culture. Only balls at x from 'from' on are kept, and the default of 30 keeps
		// the gate's three.
		return g.Show().Split('\n').Where(l => l.StartsWith("entity: SpikeBall at ")).Select(l => l.Split(' '))
			.Select(w => new[] { float.Parse(w[3], Inv), w.Length > 7 ? float.Parse(w[7], Inv) : 0f }).Where(b => b[0] >= from).ToList();
	}

	/// <summary>
	/// Show prints decimals with a dot, so parsing must not follow the machine's locale.
	/// </summary>
	static readonly System.Globalization.CultureInfo Inv = System.Globalization.CultureInfo.InvariantCulture;

	[Fact]
	public void SpikeBalls_Rock_TheBeamSetsOneOff_EachExplosionHitsAnEntityOnceAndSetsOffTheNext()
	{
		using (var g = new GameRun("1-1"))
		{
			// Two samples 0.2 s apart find the balls at 32, 33.5 and 35, each with its rotation
			// changed but within -10 to 10.
			g.Do("wait 1");
			List<float[]> before = Balls(g);
			g.Do("wait 0.2");
			List<float[]> after = Balls(g);
			Assert.Equal(new[] { 32f, 33.5f, 35f }, after.Select(b => b[0]));
			Assert.NotEqual(before.Select(b => b[1]), after.Select(b => b[1]));
			Assert.All(after, b => Assert.InRange(b[1], -10f, 10f));

			// By 2.05 s the ball at 32 has gone with one explosion. The next ones follow about 0.1
			// to 0.2 s apart, ending with three explosions and no ball left.
			g.Do("wait 0.85");
			Assert.Equal(new[] { 33.5f, 35f }, Balls(g).Select(b => b[0]));
			Assert.Single(Named(g, "SpikeBallExplosion(Clone)"));
			g.Do("wait 0.1");
			Assert.Equal(2, Balls(g).Count);
			g.Do("wait 0.1");
			Assert.Equal(new[] { 35f }, Balls(g).Select(b => b[0]));
			g.Do("wait 0.25");
			Assert.Empty(Balls(g));
			Assert.Equal(3, Named(g, "SpikeBallExplosion(Clone)").Count);
			// The guarded enemy stood in the last two blasts with both its colliders: hit once by each.
			Assert.Contains("entity: GuardEnemy(Clone) at 34.2 health 1\n", g.Show());
			g.NoErrors();
		}
	}

	[Fact]
	public void SpikeBalls_OnTheWayToTheGate_AJumpKickSetsOneOff_ItsBlastTheNext()
	{
		using (var g = new GameRun("3-1"))
		{
			// 6.25 s of walking stops short of the balls at 26 and 27.5. A jump and a kick in the
			// air set off the first with one Hit, and 0.2 s later the second is gone too.
			g.Do("hold RightArrow", "wait 6.25", "release RightArrow");
			Assert.Equal(new[] { 26f, 27.5f }, Balls(g, 0f).Select(b => b[0]));
			g.Do("press Z", "wait 0.1", "press X", "wait 0.1");
			Assert.Equal(1, g.Count(Hit));
			Assert.Equal(new[] { 27.5f }, Balls(g, 0f).Select(b => b[0]));
			g.Do("wait 0.2");
			Assert.Empty(Balls(g, 0f));
			g.NoErrors();
		}
	}

	[Fact]
	public void Cameras_BackgroundLetterboxAndParallax_AspectViewport_FullScreenColliderOnTheCamera()
	{
		using (var g = new GameRun("1-1"))
		{
			// After two frames at the starting resolution, the overlay fills the screen and the
			// background camera is letterboxed to 0.77 high with aspect 2.3. The full-screen
			// collider's radius is 8.89.
			g.Do("frames 2");
			string show = g.Show();
			Assert.Contains("camera: BackgroundCamera at 2.0 rect (x:0.00, y:0.11, width:1.00, height:0.77)\n", show);
			Assert.Contains("camera: OverlayCamera at 0.0 rect (x:0.00, y:0.00, width:1.00, height:1.00)\n", show);
			Assert.Contains("full-screen collider: radius 8.89\n", show);
			object bg = g.Get("BackgroundCamera", "singleton");
			Assert.Equal(2.3f, FloatOf(bg, "camera", "aspect"), 3);
			Assert.Equal(-8.539f, FloatOf(bg, "leftBounds"), 3);
			Assert.Equal(38.539f, FloatOf(bg, "rightBounds"), 3);
			Assert.Equal(0.2239f, FloatOf(bg, "movePercent"), 3);

			// After walking, the proxy collider's x equals the game camera's, and its parent is
			// GameCamera.
			object screen = g.Live(TypeOf(g, "FullScreenProxyCollider"));
			g.Do("hold RightArrow", "wait 1", "release RightArrow");
			Assert.Equal(FloatOf(g.Get("GameCamera", "singleton"), "transform", "position", "x"), FloatOf(screen, "transform", "position", "x"));
			Assert.InRange(FloatOf(screen, "transform", "position", "x"), 3f, 5f);
			Assert.Equal("GameCamera", Of(Of(Of(screen, "transform"), "parent"), "name"));

			// At 1920 by 1200 the screen is 1.6 wide per unit of height, and 1.6 / 1.778 = 0.90,
			// the overlay's new height. The reload also gives the background 0.70, a radius of
			// 8.00 and a left bound of -7.65.
			g.Call("Screen", "SetResolution", 1920, 1200, false);
			g.Do("frames 1", "load 1-1", "frames 2");
			show = g.Show();
			Assert.Contains("camera: OverlayCamera at 0.0 rect (x:0.00, y:0.05, width:1.00, height:0.90)\n", show);
			Assert.Contains("camera: BackgroundCamera at 2.0 rect (x:0.00, y:0.15, width:1.00, height:0.70)\n", show);
			Assert.Contains("full-screen collider: radius 8.00\n", show);
			Assert.Equal(-7.65f, FloatOf(g.Get("BackgroundCamera", "singleton"), "leftBounds"), 3);
			g.NoErrors();
		}
	}
}
