/*
 * Tests of the splash and main menu, each driving a GameRun with command strings ("wait" seconds,
 * "press" or "frames") and then checking it: Saw and Lines read the log, Show gives a snapshot of
 * the open window and its labels, and Get and Call reach game fields and methods. Every test owns
 * its run in a using block, so it is disposed when the test ends, and most end on NoErrors.
 * AtMainMenu returns the run it was given, so it can wrap a new GameRun inside the using or take
 * further Do calls.
 */
using System.Linq;
using Xunit;

/// <summary>
/// The splash and the main menu as a player works them: Space confirms, Backspace goes back, the
/// arrows move, Escape asks to quit, Mouse0 taps.
/// </summary>
public class MenuTests
{
	// The main menu column is One Player, Two Player, Collections over the row Options, Delete data
	// (CreditsButton), Extras, Quit.
	static readonly string[] ToDeleteData = { "press DownArrow", "press DownArrow", "press DownArrow", "press RightArrow" };

	/// <summary>The menu up to the idle main menu: the big character is done after 2 s, a key leaves the splash, the pan takes 6.5 s.</summary>
	static GameRun AtMainMenu(GameRun g)
	{
		// The 2 s wait lets the character finish so the Space press is taken, and the 7 s wait
		// covers the 6.5 s pan with 0.5 s to spare.
		return g.Do("wait 2", "press Space", "wait 7");
	}

	[Fact]
	public void Splash_ShowsEachIconWithItsSound_EscapeSkipsOne_TapFadesToMenu()
	{
		using (var g = new GameRun("Splash"))
		{
			// One frame is enough for the first icon and its sound to start.
			g.Do("frames 1");
			Assert.Contains("SplashIcon: SplashIcon\n", g.Show());
			Assert.True(g.Saw("audio: Splash_Logo"));
			// After 4 s the splash has moved on to the second icon.
			g.Do("wait 4");
			Assert.Contains("SplashIcon: SplashIconPS\n", g.Show());
			Assert.True(g.Saw("audio: Splash_PS"));
			g.Do("press Escape");
			Assert.Contains("SplashIcon: OIMSplash\n", g.Show());
			// The tap starts the fade, and 1 s later it is still partial with the menu not yet
			// loaded; by 2.1 s the menu has loaded, so the fade ends between those times.
			g.Do("press Mouse0", "wait 1");
			Assert.Contains("fade: 0.", g.Show());
			Assert.False(g.Saw("level loaded: Menu"));
			g.Do("wait 1.1");
			Assert.True(g.Saw("level loaded: Menu"));
			g.NoErrors();
		}
	}

	[Fact]
	public void Splash_WithoutInput_GoesToMenuAfterTheLastIcon()
	{
		using (var g = new GameRun("Splash"))
		{
			// Nothing loads at 15.9 s; by 18.1 s the menu has loaded, and counting the lines shows
			// it loaded exactly once.
			g.Do("wait 15.9");
			Assert.False(g.Saw("level loaded: Menu"));
			g.Do("wait 2.2");
			Assert.Equal(1, g.Lines.Count(l => l == "level loaded: Menu"));
			g.NoErrors();
		}
	}

	[Fact]
	public void MenuStart_KeyLeavesSplashOnceCharacterIsDone_PanToMainMenu_BackReturnsToSplash()
	{
		using (var g = new GameRun("Menu"))
		{
			g.Do("frames 2");
			Assert.Contains("music: MenuMusic", g.Show());
			// At 0.5 s the fade is still showing and the big character is not done, so the Space
			// on the next line must not play the press-start sound.
			Assert.Contains("fade: ", g.Do("wait 0.5").Show());
			g.Do("press Space");
			Assert.False(g.Saw("audio: Menu_PressStart"));
			AtMainMenu(g);
			Assert.True(g.Saw("audio: Menu_PressStart"));
			Assert.Contains("window: MenuWindow (active) [OnePlayerButton]", g.Show());
			// Backspace pans back to the splash, and after 7 s menuState is back at 0.
			g.Do("press Backspace", "wait 7");
			Assert.DoesNotContain("MenuWindow", g.Show());
			Assert.Equal(0, g.Get("MainMenu", "menuState"));
			AtMainMenu(g);
			Assert.Contains("window: MenuWindow (active)", g.Show());
			g.NoErrors();
		}
	}

	[Fact]
	public void OnePlayer_UnlocksComicAndTrack_FadesToLoaderStateAndIntroComic_ThenTheLoaderAndTheFirstLevel()
	{
		using (var g = AtMainMenu(new GameRun("Menu")))
		{
			// One Player is selected first, so Space starts the story game, and the unlocked comic
			// page and track are already saved while the fade runs.
			g.Do("press Space", "wait 1");
			Assert.Equal("C21_COMIC001", g.Call("SaveManager", "Load", "ArtCollection"));
			Assert.Equal("M21", g.Call("SaveManager", "Load", "MusicCollection"));
			Assert.Contains("fade: 1.00", g.Show());
			g.Do("frames 2");
			// Two frames after the fade reaches 1.00 the story HUD is in place, but the intro
			// comic only loads 1 s later.
			Assert.Equal("GameStoryHUD", g.Get("GameUI", "Instance").GetType().Name);
			Assert.False(g.Saw("level loaded: IntroComic"));
			g.Do("wait 1");
			Assert.True(g.Saw("level loaded: IntroComic"));
			// The comic lasts between 3.2 s and 4.2 s before the loader appears, and the loader
			// then reaches 1-1 within 1 s.
			g.Do("wait 3.2");
			Assert.True(g.Saw("level loaded: Loader"));
			g.Do("wait 1");
			Assert.True(g.Saw("level loaded: 1-1"));
			Assert.Contains("player: One at 0.0 health 3", g.Show());
			g.NoErrors();
		}
	}

	static GameRun WithLevelSelect()
	{
		// Starts from the save given by GameRun.SaveAfterTheLastLevel, so the play buttons open
		// the level select window.
		return AtMainMenu(new GameRun("Menu", GameRun.SaveAfterTheLastLevel()));
	}

	[Fact]
	public void LevelSelect_TwoPlayers_LevelButtonSetsModeQueuesLevelAndLoadsLoader()
	{
		using (var g = WithLevelSelect())
		{
			// Down selects Two Player, and its window records chosenMode 2.
			g.Do("press DownArrow", "press Space");
			Assert.Contains("window: LevelSelectWindow (active) [L1Button]", g.Show());
			Assert.Equal(2, g.Get("LevelSelectWindow", "chosenMode"));
			// From L1Button, two presses of Up reach the button that queues 3-1; Two Player skips
			// the intro comic.
			g.Do("press UpArrow", "press UpArrow", "press Space");
			Assert.True(g.Saw("level loaded: Loader"));
			Assert.Equal("3-1", g.Get("GameInfo", "_nextLevel"));
			Assert.Equal(2, g.Get("GameInfo", "PlayerCount"));
			Assert.False(g.Saw("level loaded: IntroComic"));
			g.NoErrors();
		}
	}

	[Fact]
	public void LevelSelect_SecondVisit_StartsTheChosenLevelOnce()
	{
		using (var g = WithLevelSelect())
		{
			g.Do("press Space", "press Backspace");
			Assert.Contains("window: MenuWindow (active)", g.Show());
			// A single Up from L1Button queues 2-1. Counting one loader line shows that the first
			// visit left no second handler on the level buttons.
			g.Do("press Space", "press UpArrow", "press Space", "wait 1.1");
			Assert.Equal(1, g.Lines.Count(l => l == "level loaded: Loader"));
			Assert.True(g.Saw("level loaded: 2-1"));
			Assert.False(g.Saw("level loaded: 1-1"));
		}
	}

	[Fact]
	public void DeleteData_NoGivesMenuBack_YesWipesSavesAndBindingsAndLoadsSplash()
	{
		using (var g = AtMainMenu(new GameRun("Menu")))
		{
			g.Call("SaveManager", "Save", "ArtCollection", "C01");
			// Binding Jump1 to 0, 0 makes its text "None", so after the wipe the check for "Z"
			// shows that the default binding was restored.
			g.Call("cInput", "SetKey", "Jump1", 0, 0);
			Assert.Equal("None", g.Call("cInput", "GetText", "Jump1", 1));
			g.Do(ToDeleteData).Do("press Space");
			Assert.Contains("window: YesNoPrompt (active) [YesButton]\n  Message: Delete all saved data?", g.Show());
			// Right moves to No, which keeps both the save and the main menu.
			g.Do("press RightArrow", "press Space");
			Assert.Contains("window: MenuWindow (active)", g.Show());
			Assert.Equal("C01", g.Call("SaveManager", "Load", "ArtCollection"));
			// This time Yes is pressed, and within 4.1 s the splash loads with the defaults: 4
			// Tokens, 0 Credits and no art unlocked.
			g.Do(ToDeleteData).Do("press Space", "press Space", "wait 4.1");
			Assert.True(g.Saw("level loaded: Splash"));
			Assert.Null(g.Call("SaveManager", "Load", "ArtCollection"));
			Assert.Equal(4, g.Call("SaveManager", "Load", "Tokens"));
			Assert.Equal(0, g.Call("SaveManager", "Load", "Credits"));
			Assert.Equal("Z", g.Call("cInput", "GetText", "Jump1", 1));
			g.NoErrors();
		}
	}

	[Fact]
	public void Quit_EscapeOpensOnePrompt_NoGivesMenuBack_YesFadesAndQuits()
	{
		using (var g = AtMainMenu(new GameRun("Menu")))
		{
			// A second Escape while the prompt is open still leaves one prompt.
			g.Do("press Escape", "press Escape");
			Assert.Contains("window: YesNoPrompt (active) [YesButton]\n  Message: Quit the game?", g.Show());
			g.Do("press RightArrow", "press Space");
			Assert.Contains("window: MenuWindow (active)", g.Show());
			Assert.DoesNotContain("YesNoPrompt", g.Show());
			// After Yes the fade is at 0.9 by 1.9 s and the quit comes by 2.1 s.
			g.Do("press Escape", "press Space", "wait 1.9");
			Assert.False(g.Saw("quit"));
			Assert.Contains("fade: 0.9", g.Show());
			g.Do("wait 0.2");
			Assert.True(g.Saw("quit"));
			g.NoErrors();
		}
	}

	[Fact]
	public void Prompts_AfterNo_MainMenuIsIdleAgain_EscapeAsksToQuitAndBackGoesToSplash()
	{
		using (var g = AtMainMenu(new GameRun("Menu")))
		{
			// The No on the delete prompt has to leave the menu idle, or the Escape after it would
			// not open the quit prompt.
			g.Do(ToDeleteData).Do("press Space", "press RightArrow", "press Space", "press Escape");
			Assert.Contains("Message: Quit the game?", g.Show());
			g.Do("press RightArrow", "press Space", "press Backspace", "wait 1");
			Assert.DoesNotContain("MenuWindow", g.Show());
			Assert.Equal(0, g.Get("MainMenu", "menuState"));
			g.NoErrors();
		}
	}

	[Fact]
	public void Collections_KeysWaitForThePan_ThenTheArtGridKeepsItsKeys_BackReturnsToHub()
	{
		using (var g = AtMainMenu(new GameRun("Menu")))
		{
			// The second Space is pressed during the pan, yet the hub still has CollectionsArt
			// selected: keys wait until the pan ends.
			g.Do("press DownArrow", "press DownArrow", "press Space", "wait 1", "press Space", "wait 11");
			Assert.Contains("window: CollectionsWindow (active) [CollectionsArt]", g.Show());
			g.Do("press Space", "wait 1");
			Assert.Contains("window: CollectionsArtWindow (active)", g.Show());
			Assert.Contains("CollectionLabel: $C21_COMIC001\n", g.Show());
			g.Do("press RightArrow");
			Assert.Contains("CollectionLabel: $C21_COMIC002\n", g.Show());
			g.Do("press Backspace");
			Assert.Contains("window: CollectionsWindow (active)", g.Show());
			Assert.DoesNotContain("CollectionsArtWindow", g.Show());
			g.NoErrors();
		}
	}

	[Fact]
	public void Extras_ComicOnlyAfterYes_StaffRollAndBack()
	{
		using (var g = AtMainMenu(new GameRun("Menu")))
		{
			// Three presses of Down reach Options in the bottom row, and two of Right move across
			// to Extras.
			g.Do("press DownArrow", "press DownArrow", "press DownArrow", "press RightArrow", "press RightArrow", "press Space");
			Assert.Contains("window: ExtrasWindow (active) [ComicButton]", g.Show());
			// Answering No to the comic prompt opens no url.
			g.Do("press Space", "press RightArrow", "press Space");
			Assert.DoesNotContain(g.Lines, l => l.StartsWith("url: "));
			g.Do("press Space", "press Space");
			Assert.True(g.Saw("url: http://comic-site.example/"));
			// Two presses of Down move from ComicButton to the staff roll button.
			g.Do("press DownArrow", "press DownArrow", "press Space");
			Assert.Contains("window: CreditsWindow (active)", g.Show());
			g.Do("press Backspace");
			Assert.Contains("window: ExtrasWindow (active)", g.Show());
			Assert.DoesNotContain("CreditsWindow", g.Show());
			// Opened again, the page has one staff roll listener.
			Assert.Single(((System.Delegate)((System.Collections.IDictionary)GameRun.Of(g.Get("MainMenu", "extrasWindow"), "listeners"))["StaffRollButtonup"]).GetInvocationList());
			g.Do("press Backspace");
			Assert.Contains("window: MenuWindow (active)", g.Show());
			g.NoErrors();
		}
	}
}
