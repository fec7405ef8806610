/*
 * Plays a story level with keys and reads the results from the screen text, the log and game
 * fields. Fixed command arrays walk the player onto the spikes, step off and back on them, reach a
 * crate, and die. Alive applies Unity's destroyed-object test through the implicit bool operator,
 * and Pan reads the pan of a playing voice. The tests cover the pause menu, dialog, the start and
 * exit of a level, death with tokens and credits, the idle go indicator, henshin, and player stats
 * across levels and modes.
 */
using System;
using System.Linq;
using Xunit;
using static GameRun;

/// <summary>
/// A story level as a player plays it: arrows move, Z jumps, X kicks, C henshins, S inserts a
/// token, Return pauses; in menus Space confirms and Backspace goes back. The level has crates to
/// kick at the left (10 wonder each), spikes at 9.75 (1 of 3 health a touch), a battle at 20 and
/// the exit at 38.
/// </summary>
public class LevelTests
{
	/// <summary>
	/// Steps 0.3 s off the spot and 0.3 s back, so each return onto the spikes is another touch.
	/// </summary>
	static readonly string[] OutAndIn = { "hold LeftArrow", "wait 0.3", "release LeftArrow", "hold RightArrow", "wait 0.3", "release RightArrow" };
	/// <summary>
	/// 3.5 s of walking right from the start meets the spikes at 9.75 once, taking 3 health to 2.
	/// </summary>
	static readonly string[] Spikes = { "hold RightArrow", "wait 3.5", "release RightArrow" };
	/// <summary>
	/// Walks onto the spikes, then steps off and back three times: enough touches at 1 each to use
	/// up 3 health.
	/// </summary>
	static readonly string[] Die = new[] { "hold RightArrow", "wait 2.4", "release RightArrow" }.Concat(OutAndIn).Concat(OutAndIn).Concat(OutAndIn).ToArray();
	/// <summary>
	/// Walks back left to a crate and kicks it, for 10 wonder.
	/// </summary>
	static readonly string[] KickCrate = { "hold LeftArrow", "wait 0.6", "release LeftArrow", "press X", "wait 0.5" };

	/// <summary>Unity's test: a destroyed object counts as none.</summary>
	static bool Alive(object o)
	{
		// A null reference is not alive. Otherwise the base type named Object is found and its
		// op_Implicit gives the answer.
		if (o == null)
			return false;
		Type t = o.GetType();
		while (t.Name != "Object")
			t = t.BaseType;
		return (bool)t.GetMethod("op_Implicit").Invoke(null, new[] { o });
	}

	static object Player(GameRun g, string which)
	{
		return g.Get("PlayerSpawner", which);
	}

	static float X(object player)
	{
		return (float)Of(Of(Of(player, "transform"), "position"), "x");
	}

	static float Health(object player)
	{
		return (float)Of(Of(player, "baseStats"), "health");
	}

	static bool Paused(GameRun g, string mask)
	{
		// The mask name is turned into PauseManager's nested enum value before IsPaused is called.
		return (bool)g.Call("PauseManager", "IsPaused", g.Enum("PauseManager+EntityMask", mask));
	}

	[Fact]
	public void Pause_ResumeOptionsWithVolumesBackAndMainMenu()
	{
		using (var g = new GameRun("1-1"))
		{
			// Return at 1 s opens the pause window on its resume button, turns the screen gray and
			// stops time.
			g.Do("wait 1", "press Return", "wait 0.5");
			string s = g.Show();
			Assert.Contains("window: PauseWindow (active) [ResumeGameButton]", s);
			Assert.Contains("grayscale: 1.00", s);
			Assert.Equal(0f, g.Get("Time", "timeScale"));

			// Space resumes; a 0.5 s walk then carries player one past 1.5, so time runs again.
			g.Do("press Space", "wait 0.5", "hold RightArrow", "wait 0.5", "release RightArrow");
			Assert.DoesNotContain("PauseWindow", g.Show());
			Assert.DoesNotContain("grayscale", g.Show());
			Assert.True(X(Player(g, "playerOne")) > 1.5f);

			// The options open on the music slider at 1.00. Holding left for 1 s on the sound
			// slider gives 0.70 on screen and 0.695 in SoundPlayer.
			g.Do("press Return", "press DownArrow", "press Space", "frames 1");
			s = g.Show();
			Assert.Contains("window: InGameOptions (active) [MusicSliderButton]", s);
			Assert.Contains("MusicVolumeScroller: 1.00", s);
			g.Do("press DownArrow", "hold LeftArrow", "wait 1", "release LeftArrow");
			Assert.Contains("SoundVolumeScroller: 0.70", g.Show());
			Assert.Equal(0.695f, (float)g.Get("SoundPlayer", "soundVol"), 3);

			// Backspace goes back to the pause window. Two downs and Space ask to return to the
			// main menu, and Yes loads Menu.
			g.Do("press Backspace");
			Assert.Contains("window: PauseWindow (active) [ResumeGameButton]", g.Show());
			g.Do("press DownArrow", "press DownArrow", "press Space");
			s = g.Show();
			Assert.Contains("window: YesNoPrompt (active) [YesButton]", s);
			Assert.Contains("Message: Return to the main menu?", s);
			g.NoErrors();
			g.Do("press Space", "wait 1.2");
			Assert.True(g.Saw("level loaded: Menu"));
		}
	}

	/// <summary>The pan of the voice that plays now on its "Sound: " object.</summary>
	static float Pan(GameRun g, string voice)
	{
		// Looks for the live object named 'Sound: ' plus the voice and reads pan from its
		// AudioSource. Throws when that voice is not playing.
		foreach (object go in (System.Collections.IEnumerable)g.Get("Engine", "Objects"))
			if ((string)Of(go, "name") == "Sound: " + voice)
			{
				Type source = go.GetType().Assembly.GetType("UnityEngine.AudioSource");
				return (float)Of(go.GetType().GetMethod("GetComponent", Type.EmptyTypes).MakeGenericMethod(source).Invoke(go, null), "pan");
			}
		throw new InvalidOperationException(voice + " is not playing");
	}

	[Fact]
	public void Dialog_PortraitsVoiceTextAndCallback()
	{
		using (var g = new GameRun("1-1"))
		{
			int done = 0;
			g.Do("wait 1");
			// The callback has not run at 1.9 s and has run once by 2.1 s, matching the argument
			// of 2.
			g.Call("GameHUDBase", "PlayDialog", g.Call("DialogTable", "GetDialogNode", "Intro_1"), 2, (Action)(() => done++));
			string s = g.Show();
			Assert.Contains("window: PortraitLeft\n  Portrait: Portrait_Momoko", s);
			Assert.DoesNotContain("PortraitRight", s);
			Assert.Contains("DialogText: Momoko: The show is about to begin!", s);
			// Momoko's node fills only the left portrait and pans her voice to -0.8. Mama's node
			// below fills only the right and pans to 0.8.
			Assert.Equal(-0.8f, Pan(g, "Momo/Momo_07_A"));
			g.Do("wait 1.9");
			Assert.Equal(0, done);
			g.Do("wait 0.2");
			Assert.Equal(1, done);

			g.Call("GameHUDBase", "PlayDialog", g.Call("DialogTable", "GetDialogNode", "Intro_2"), 1, null);
			s = g.Show();
			Assert.Contains("window: PortraitRight\n  Portrait: Portrait_Mama", s);
			Assert.DoesNotContain("PortraitLeft", s);
			Assert.Contains("DialogText: Mama: Do your best, Momoko!", s);
			Assert.Equal(0.8f, Pan(g, "Momo/Momo_07_B"));

			g.NoErrors();
		}
	}

	[Fact]
	public void Level_StartsWithNameAndBeginMessage_AtTheExitEndMessageFadeLoaderAndTheNextLevel()
	{
		using (var g = new GameRun("1-1"))
		{
			// One frame in, the level music, the fade, the go indicator and the 'Stage 1' message
			// all show. By 2.6 s the message reads 'Ready... Go!' and is still displaying.
			g.Do("frames 1");
			string s = g.Show();
			Assert.Contains("music: Stage1-1(Clone)", s);
			Assert.Contains("fade: ", s);
			Assert.Contains("window: GoIndicatorWindow", s);
			Assert.Contains("window: PlayerMessagePrompt\n  Message: Stage 1", s);
			g.Do("wait 2.6");
			Assert.Contains("Message: Ready... Go!", g.Show());
			Assert.True((bool)g.Get("GameHUDBase", "displayingMessage"));

			// Through the battle at 20 (two kicks) to the exit.
			g.Do("hold RightArrow", "wait 5", "release RightArrow", "wait 2.5", "press X", "wait 2", "press X", "wait 3");
			Assert.True(g.Saw("audio: momo_screenlock_clear"));
			// From the clear, 4.6 s of walking reaches the exit at 38.
			g.Do("hold RightArrow", "wait 4.6", "release RightArrow");
			s = g.Show();
			// At the exit the clear message shows and control is taken. A fade follows by 1.5 s
			// and Loader loads between 1.5 and 2.1 s, then 2-1 with its own stage message.
			Assert.Contains("Message: Stage clear!", s);
			Assert.False((bool)g.Get("PlayerController", "hasControl"));
			g.Do("wait 1.5");
			Assert.Contains("fade: ", g.Show());
			Assert.False(g.Saw("level loaded: Loader"));
			g.Do("wait 0.6");
			Assert.True(g.Saw("level loaded: Loader"));
			g.Do("wait 1");
			Assert.True(g.Saw("level loaded: 2-1"));
			Assert.Contains("Message: Stage 2", g.Show());
			g.NoErrors();
		}
	}

	[Fact]
	public void Death_CountdownTokenBecomesCreditContinueThenGameOverToMenu_TheSpentTokenStaysSpent()
	{
		// The folder is opened again by a Menu run at the end.
		string save = NewSaveFolder();
		using (var g = new GameRun("1-1", save))
		{
			// Dying opens the game over window at 10. Three seconds later it reads 7, and Z and
			// Return neither stop it nor open the pause window.
			g.Do(Die).Do("frames 2");
			string s = g.Show();
			Assert.Contains("window: GameOverWindow\n  TokenText: Insert a token\n  Countdown: 10", s);
			g.Do("wait 3", "press Z", "press Return");
			Assert.Contains("Countdown: 7", g.Show());
			Assert.DoesNotContain("PauseWindow", g.Show());

			// S leaves credits at 3 and CreditCount at 1, and the prompt turns to asking for
			// start.
			g.Do("press S", "frames 1");
			Assert.Contains("TokenText: Press start to continue\n  Countdown: 9", g.Show());
			Assert.Equal(3, g.Get("GameInfo", "credits"));
			Assert.Equal(1, g.Get("GameInfo", "CreditCount"));
			// Return spends the credit: CreditCount goes to 0, the window closes and player one is
			// back at 3 health, able to walk left of 8.5.
			g.Do("press Return", "frames 1");
			Assert.True(g.Saw("audio: Countdown_PressStart"));
			Assert.DoesNotContain("GameOverWindow", g.Show());
			Assert.Equal(0, g.Get("GameInfo", "CreditCount"));
			Assert.Equal(3f, Health(Player(g, "playerOne")));
			g.Do("hold LeftArrow", "wait 0.5", "release LeftArrow");
			Assert.True(X(Player(g, "playerOne")) < 8.5f);

			// Dying again with no credit brings back the token prompt. Once the countdown runs
			// out, a fade, the game over music and text, and then the menu follow.
			g.Do("hold RightArrow", "wait 0.5", "release RightArrow").Do(OutAndIn).Do(OutAndIn).Do("frames 2");
			Assert.Contains("TokenText: Insert a token", g.Show());
			g.Do("wait 11.5");
			Assert.Contains("fade: ", g.Show());
			g.Do("wait 3");
			Assert.True(g.Saw("audio: m_game_over"));
			Assert.Contains("GameOverText: Game over", g.Show());
			g.NoErrors();
			g.Do("wait 10");
			Assert.True(g.Saw("level loaded: Menu"));
		}
		// The new run on the same folder still reads credits 3, so the spent token was saved.
		using (var g = new GameRun("Menu", save))
			Assert.Equal(3, g.Get("GameInfo", "credits"));
	}

	[Fact]
	public void GoIndicator_FlashesEvery15sOfLevelTimeFor3sWhilePlayerOneIsIdle()
	{
		using (var g = new GameRun("1-1"))
		{
			// At 13.5 s there is no indicator. At 15 s it shows with its sound, and it hides 3 s
			// later.
			g.Do("wait 13.5");
			Assert.False((bool)g.Get("GoIndicatorWindow", "isActive"));
			g.Do("wait 1.5");
			Assert.True((bool)g.Get("GoIndicatorWindow", "isActive"));
			Assert.True(g.Saw("audio: HUD_Go"));
			g.Do("wait 3");
			Assert.False((bool)g.Get("GoIndicatorWindow", "isActive"));
			// Walking across the time the next flash was due leaves the sound at one play, and 14
			// s of idling after brings the second.
			g.Do("wait 10", "hold LeftArrow", "wait 2.5", "release LeftArrow");
			Assert.Equal(1, g.Lines.Count(l => l == "audio: HUD_Go"));
			g.Do("wait 14");
			Assert.Equal(2, g.Lines.Count(l => l == "audio: HUD_Go"));
			g.NoErrors();
		}
	}

	[Fact]
	public void Players_HenshinPausesTheRestFlashesThenHoopAndBack_StatsCarryOver_EventsNextFrame()
	{
		using (var g = new GameRun("1-1"))
		{
			// With 0 wonder, C only plays the can't-transform sound and no second player appears.
			g.Do("wait 0.5", "press C");
			Assert.True(g.Saw("audio: momo_cant_transform"));
			Assert.Null(Player(g, "playerTwo"));
			g.Do(KickCrate);
			Assert.Equal(10f, g.Get("PlayerController", "wonderMeter"));

			// C transforms to form 1, and the Return pressed during it opens no pause window. The
			// level is paused but the player is not.
			g.Do("press C", "press Return");
			Assert.True(g.Saw("audio: momo_voice_henshin"));
			Assert.Equal((byte)1, g.Get("PlayerController", "CurrentForm"));
			Assert.True(Paused(g, "Level"));
			Assert.False(Paused(g, "Player"));
			Assert.DoesNotContain("PauseWindow", g.Show());
			// At 2 s the flash sounds and a fade of 0.80 shows. The projectile appears between 5.3
			// and 5.5 s, and every pause ends by 5.8 s.
			g.Do("wait 2");
			Assert.True(g.Saw("audio: momo_transform_flash"));
			Assert.Contains("fade: 0.80", g.Show());
			g.Do("wait 3.3");
			Assert.False(Alive(g.Get("PlayerController", "projectile")));
			g.Do("wait 0.2");
			Assert.True(Alive(g.Get("PlayerController", "projectile")));
			g.Do("wait 0.3");
			Assert.False(Paused(g, "All"));
			Assert.DoesNotContain("fade", g.Show());

			// C again returns to form 0 within a frame and drops the projectile. Wonder has fallen
			// to between 8 and 10 by then.
			g.Do("press C", "frames 1");
			Assert.Equal((byte)0, g.Get("PlayerController", "CurrentForm"));
			Assert.False(Alive(g.Get("PlayerController", "projectile")));
			float wonder = (float)g.Get("PlayerController", "wonderMeter");
			Assert.InRange(wonder, 8f, 10f);

			// Loading 2-1 after a spike touch keeps health at 2 and wonder at its value.
			g.Do(Spikes).Do("load 2-1", "frames 1");
			Assert.Equal(2f, Health(Player(g, "playerOne")));
			Assert.Equal(wonder, g.Get("PlayerController", "wonderMeter"));

			int heard = 0;
			// The TokensChanged event from the S press is heard only once a later command has run
			// a frame.
			g.Call("PlayerSpawner", "RegisterForEvent", g.Enum("Players", "One"), g.Enum("PlayerMessages", "TokensChanged"), (Action)(() => heard++));
			g.Do("hold S");
			Assert.Equal(0, heard);
			g.Do("release S");
			Assert.Equal(1, heard);
			g.NoErrors();
		}
	}

	[Fact]
	public void Players_TwoByTheMode_ANewModeDropsCarriedStats_HoopAfter4s_ClosestAndFurthest()
	{
		using (var g = new GameRun("1-1"))
		{
			// After a spike touch, player one has 2 health. Mode 2 with a reload gives two players
			// at 3 each, so the carried health is dropped.
			g.Do(Spikes);
			Assert.Equal(2f, Health(Player(g, "playerOne")));
			g.Call("GameInfo", "SetCurrentMode", (byte)2);
			g.Do("load 1-1", "frames 1");
			object one = Player(g, "playerOne"), two = Player(g, "playerTwo");
			Assert.Equal(3f, Health(one));
			Assert.Equal(3f, Health(two));
			object at = Of(Of(two, "transform"), "position");
			// From player two's position, player two is closest and player one furthest. From
			// player one's own position, player one is closest.
			Assert.Same(two, g.Call("PlayerSpawner", "GetClosestPlayer", at));
			Assert.Same(one, g.Call("PlayerSpawner", "GetFurthestPlayer", at));
			Assert.Same(one, g.Call("PlayerSpawner", "GetClosestPlayer", Of(Of(one, "transform"), "position")));

			// With two players the henshin pauses nothing and plays no flash. The projectile
			// appears between 3.9 and 4.1 s.
			g.Do(KickCrate).Do("press C", "wait 3.9");
			Assert.False(Paused(g, "Level"));
			Assert.False(Alive(g.Get("PlayerController", "projectile")));
			g.Do("wait 0.2");
			Assert.True(Alive(g.Get("PlayerController", "projectile")));
			Assert.False(g.Saw("audio: momo_transform_flash"));
			g.NoErrors();
		}
	}

	[Fact]
	public void NextLevel_TheHudHearsTheNewPlayers()
	{
		using (var g = new GameRun("1-1"))
		{
			// After 2-1 loads, dying must still open the game over window, which the test expects
			// only when the HUD listens to the players spawned for the new level.
			g.Do("wait 0.5", "load 2-1", "wait 0.5").Do(Die).Do("frames 2");
			Assert.Contains("window: GameOverWindow", g.Show());
			g.NoErrors();
		}
	}
}
