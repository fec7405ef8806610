/*
 * Checks rules of the run's state directly: token and credit counts, saves that outlast a run,
 * unique collection ids, a spawner woken with AutoInit off, and overlapping pause masks with their
 * effect on time scale. Each test builds its own GameRun on the Loader scene and disposes it, so
 * no static state carries from one test to the next. The save test instead shares one folder
 * across three runs in turn, so each later run reads what an earlier one wrote.
 */
using System;
using Xunit;

/// <summary>
/// Rules of the run's state that the scene tests rest on, checked here where a test that plays a
/// scene would not see the fault.
/// </summary>
public class CoreTests
{
	[Fact]
	public void GameInfo_TokenBecomesACreditAndIsRefusedWhenNoneIsLeft()
	{
		using (var g = new GameRun("Loader"))
		{
			// The first argument lands in credits and the second in CreditCount. UseToken then
			// moves one from credits to CreditCount: 1 and 8 become 0 and 9.
			g.Call("GameInfo", "SetTokensAndCredits", 1, 8);
			Assert.True((bool)g.Call("GameInfo", "UseToken"));
			Assert.Equal(0, g.Get("GameInfo", "credits"));
			Assert.Equal(9, g.Get("GameInfo", "CreditCount"));
			// With credits now 0, the second UseToken is refused.
			Assert.False((bool)g.Call("GameInfo", "UseToken"));

			// Here credits is 3, yet UseToken is still refused and credits stays 3, so the refusal
			// comes from CreditCount already standing at 9.
			g.Call("GameInfo", "SetTokensAndCredits", 3, 9);
			Assert.False((bool)g.Call("GameInfo", "UseToken"));
			Assert.Equal(3, g.Get("GameInfo", "credits"));

			// With one in CreditCount, the first UseCredit spends it and the second finds 0 and
			// returns false.
			g.Call("GameInfo", "SetTokensAndCredits", 0, 1);
			Assert.True((bool)g.Call("GameInfo", "UseCredit"));
			Assert.False((bool)g.Call("GameInfo", "UseCredit"));
		}
	}

	[Fact]
	public void SaveManager_SavesSurviveARestartAndClearWipesThem()
	{
		// All three runs share this folder, as restarts of one install would.
		string folder = GameRun.NewSaveFolder();
		using (var g = new GameRun("Loader", folder))
		{
			g.Call("GameInfo", "SetTokensAndCredits", 2, 3);
			// Save is called before the run is disposed, so the second run's Load has values to
			// read back: 2 and 3.
			g.Call("GameInfo", "Save");
		}
		using (var g = new GameRun("Loader", folder))
		{
			g.Call("GameInfo", "Load");
			Assert.Equal(2, g.Get("GameInfo", "credits"));
			Assert.Equal(3, g.Get("GameInfo", "CreditCount"));
			// Clear is followed by WriteToDisk, so the wipe reaches the folder and the third run
			// finds no Tokens entry.
			g.Call("SaveManager", "Clear");
			g.Call("SaveManager", "WriteToDisk");
		}
		using (var g = new GameRun("Loader", folder))
			Assert.False((bool)g.Call("SaveManager", "HasData", "Tokens"));
	}

	[Fact]
	public void GameCollection_AnIdIsUnlockedOnce()
	{
		using (var g = new GameRun("Loader"))
		{
			// Nested enum types are named with '+', the reflection form of a nested type.
			object art = g.Enum("GameCollection+CollectionType", "Art");
			g.Call("GameCollection", "AddCollection", art, "C21_COMIC001");
			// The same id is added twice: three adds of two distinct ids give 2, and Music, never
			// added to, stays 0.
			g.Call("GameCollection", "AddCollection", art, "C21_COMIC001");
			g.Call("GameCollection", "AddCollection", art, "C21_COMIC002");
			Assert.Equal(2, g.Call("GameCollection", "GetNumCollections", art));
			Assert.Equal(0, g.Call("GameCollection", "GetNumCollections", g.Enum("GameCollection+CollectionType", "Music")));
		}
	}

	[Fact]
	public void PlayerSpawner_WithoutAutoInit_WakesWithNoPlayersOnAFirstScene()
	{
		using (var g = new GameRun("Loader"))
		{
			// Both types are reached through values of this run's loaded assemblies: GameObject as
			// the element type of Engine.Objects, and PlayerSpawner through the assembly of the
			// Players enum.
			Type gameObjectType = g.Get("Engine", "Objects").GetType().GetGenericArguments()[0];
			Type spawnerType = g.Enum("Players", "One").GetType().Assembly.GetType("PlayerSpawner");
			dynamic holder = Activator.CreateInstance(gameObjectType, "PlayerSpawner");
			// The holder stays inactive while the component is added, so AutoInit can be cleared
			// before the component wakes on SetActive(true).
			holder.SetActive(false);
			object spawner = gameObjectType.GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(spawnerType).Invoke(holder, null);
			spawnerType.GetField("AutoInit").SetValue(spawner, false);
			holder.SetActive(true);
			// One frame lets the spawner wake; with AutoInit off it must leave playerOne null and
			// log no error.
			g.Do("frames 1");
			Assert.Null(g.Get("PlayerSpawner", "playerOne"));
			g.NoErrors();
		}
	}

	[Fact]
	public void PauseManager_MasksOverlapAndUnpauseRestoresTime()
	{
		using (var g = new GameRun("Loader"))
		{
			string mask = "PauseManager+EntityMask";
			// Pausing Level also reports Game as paused but not Player, and time scale stays 1.
			g.Call("PauseManager", "PauseEntities", g.Enum(mask, "Level"));
			Assert.True((bool)g.Call("PauseManager", "IsPaused", g.Enum(mask, "Game")));
			Assert.False((bool)g.Call("PauseManager", "IsPaused", g.Enum(mask, "Player")));
			Assert.Equal(1f, g.Get("Time", "timeScale"));

			// Pausing Game stops time. UnpauseAll clears every mask, checked through All, and puts
			// time scale back to 1.
			g.Call("PauseManager", "PauseEntities", g.Enum(mask, "Game"));
			Assert.Equal(0f, g.Get("Time", "timeScale"));
			g.Call("PauseManager", "UnpauseAll");
			Assert.False((bool)g.Call("PauseManager", "IsPaused", g.Enum(mask, "All")));
			Assert.Equal(1f, g.Get("Time", "timeScale"));
		}
	}
}
