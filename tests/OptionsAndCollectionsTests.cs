using System.Linq;
using Xunit;

/// <summary>
/// The options and collections windows of the main menu as a player works them: Space confirms,
/// Backspace goes back, the arrows move; a new GameRun on the same save folder is the next start.
/// </summary>
public class OptionsAndCollectionsTests
{
	// From the main menu: Up selects Options; in the options window sound and video is selected
	// first, and Down, Down leads to input.
	static readonly string[] ToSoundAndVideo = { "press UpArrow", "press Space", "press Space", "frames 1" };
	static readonly string[] ToInput = { "press UpArrow", "press Space", "press DownArrow", "press DownArrow", "press Space", "frames 1" };
	// From the main menu: Down, Down selects Collections; the hub opens once the camera has panned there (10.25 s).
	static readonly string[] ToCollections = { "press DownArrow", "press DownArrow", "press Space", "wait 10.5" };

	static GameRun AtMainMenu(string save)
	{
		return new GameRun("Menu", save).Do("wait 2", "press Space", "wait 7");
	}

	/// <summary>The lines logged by the commands.</summary>
	static string[] Logged(GameRun g, params string[] commands)
	{
		int n = g.Lines.Count;
		g.Do(commands);
		return g.Lines.Skip(n).ToArray();
	}

	[Fact]
	public void SoundAndVideo_VolumesAndAppliedLanguageAreBackOnTheNextStart()
	{
		string save = GameRun.NewSaveFolder();
		using (var g = AtMainMenu(save).Do(ToSoundAndVideo))
		{
			Assert.Contains("window: OptionsSoundandVideo (active) [MusicSliderButton]", g.Show());
			// 40 frames at 0.005 each; the sound slider is above the music slider.
			g.Do("hold LeftArrow", "frames 39", "release LeftArrow", "press UpArrow", "hold LeftArrow", "frames 19", "release LeftArrow");
			Assert.Contains("MusicVolumeScroller: 0.80\n  SoundVolumeScroller: 0.90", g.Show());
			g.Do("press UpArrow", "press UpArrow", "press UpArrow", "press Space");
			Assert.Contains("LanguageLabel: 日本語\n  BackLabel: Back", g.Show());
			g.Do("press DownArrow", "press Space");
			Assert.Contains("BackLabel: もどる", g.Show());
			g.Do("press Backspace");
			Assert.Contains("window: OptionsWindow (active) [AudioOptions]", g.Show());
			g.NoErrors();
		}
		using (var g = AtMainMenu(save).Do(ToSoundAndVideo))
		{
			Assert.Contains("LanguageLabel: 日本語\n  BackLabel: もどる\n  MusicVolumeScroller: 0.80\n  SoundVolumeScroller: 0.90", g.Show());
			g.NoErrors();
		}
	}

	[Fact]
	public void SoundAndVideo_VolumeStaysWithin0And1_ToggledLanguageIsDroppedWithoutApply()
	{
		string save = GameRun.NewSaveFolder();
		using (var g = AtMainMenu(save).Do(ToSoundAndVideo))
		{
			g.Do("hold RightArrow", "wait 0.5", "release RightArrow", "press UpArrow", "hold LeftArrow", "wait 4", "release LeftArrow");
			Assert.Contains("MusicVolumeScroller: 1.00\n  SoundVolumeScroller: 0.00", g.Show());
			g.Do("press UpArrow", "press UpArrow", "press UpArrow", "press Space", "press Backspace", "press Space", "frames 1");
			Assert.Contains("LanguageLabel: English\n  BackLabel: Back", g.Show());
			g.NoErrors();
		}
		using (var g = AtMainMenu(save).Do(ToSoundAndVideo))
		{
			Assert.Contains("LanguageLabel: English\n  BackLabel: Back\n  MusicVolumeScroller: 1.00\n  SoundVolumeScroller: 0.00", g.Show());
			g.NoErrors();
		}
	}

	[Fact]
	public void Input_BindingsPerPlayer_ResetAfterYes_RebindThroughTheCountdown()
	{
		using (var g = AtMainMenu(null).Do(ToInput))
		{
			Assert.Contains("window: OptionsInputWindow (active) [PlayerButton]\n  SwitchPlayerLabel: Player 1\n  MenuInputLeftLabel: LeftArrow", g.Show());
			Assert.Contains("MenuInputJumpLabel: Z", g.Show());
			g.Do("press Space");
			Assert.Contains("SwitchPlayerLabel: Player 2\n  MenuInputLeftLabel: J", g.Show());
			Assert.Contains("MenuInputJumpLabel: N", g.Show());
			g.Do("press Space");
			// Back, then down the column to Jump.
			g.Do("press LeftArrow", "press DownArrow", "press DownArrow", "press DownArrow", "press DownArrow", "press DownArrow", "press Space", "wait 1");
			Assert.Contains("window: ControlPrompt (active)\n  Countdown: 5", g.Show());
			g.Do("press Q", "frames 2");
			Assert.Contains("window: OptionsInputWindow (active) [InputJumpButton]", g.Show());
			Assert.Contains("MenuInputJumpLabel: Q", g.Show());
			g.Do("press Space", "wait 2.5");
			Assert.Contains("Countdown: 3", g.Show());
			g.Do("wait 3");
			Assert.Contains("window: OptionsInputWindow (active)", g.Show());
			Assert.Contains("MenuInputJumpLabel: Q", g.Show());
			// Up to the player button, down to reset: No keeps the binding, Yes resets it.
			g.Do("press UpArrow", "press DownArrow", "press Space");
			Assert.Contains("window: YesNoPrompt (active) [YesButton]\n  Message: Reset this player's controls?", g.Show());
			g.Do("press RightArrow", "press Space");
			Assert.Contains("window: OptionsInputWindow (active) [ResetButton]", g.Show());
			Assert.Contains("MenuInputJumpLabel: Q", g.Show());
			g.Do("press Space", "press LeftArrow", "press Space");
			Assert.Contains("MenuInputJumpLabel: Z", g.Show());
			g.Do("press Backspace");
			Assert.Contains("window: OptionsWindow (active)", g.Show());
			g.NoErrors();
		}
	}

	[Fact]
	public void Input_ResetTouchesOnlyTheShownPlayer_RebindingsAreKeptForTheNextStartAndWorkInALevel()
	{
		string save = GameRun.NewSaveFolder();
		using (var g = AtMainMenu(save).Do(ToInput))
		{
			// Player 1 Jump becomes Q; player 2's Jump becomes Q and is reset.
			string[] rebindJump = { "press LeftArrow", "press DownArrow", "press DownArrow", "press DownArrow", "press DownArrow", "press DownArrow", "press Space", "wait 0.5", "press Q", "frames 2" };
			g.Do(rebindJump).Do("press UpArrow", "press Space").Do(rebindJump);
			Assert.Contains("SwitchPlayerLabel: Player 2", g.Show());
			Assert.Contains("MenuInputJumpLabel: Q", g.Show());
			g.Do("press UpArrow", "press DownArrow", "press Space", "press Space", "frames 1");
			Assert.Contains("MenuInputJumpLabel: N", g.Show());
			g.Do("press RightArrow", "press Space");
			Assert.Contains("SwitchPlayerLabel: Player 1", g.Show());
			Assert.Contains("MenuInputJumpLabel: Q", g.Show());
			g.Do("press Backspace");
		}
		using (var g = AtMainMenu(save).Do(ToInput))
		{
			Assert.Contains("MenuInputJumpLabel: Q", g.Show());
			g.NoErrors();
		}
		// A level started on that save jumps on Q.
		using (var g = new GameRun("1-1", save))
		{
			g.Do("wait 0.5", "press Q", "frames 5");
			Assert.True((float)GameRun.Of(GameRun.Of(GameRun.Of(g.Get("PlayerSpawner", "playerOne"), "transform"), "position"), "y") > 0.5f);
			g.NoErrors();
		}
	}

	[Fact]
	public void Collections_CountsGridPagesViewerMusicAndSpecialSet()
	{
		string save = GameRun.NewSaveFolder();
		// A game started once unlocks the first comic page and M21.
		using (var g = AtMainMenu(save))
			g.Do("press Space");
		using (var g = AtMainMenu(save).Do(ToCollections))
		{
			Assert.Contains("window: CollectionsWindow (active) [CollectionsArt]\n  ArtCounter: 1/13\n  MusicCounter: 1/3", g.Show());
			g.Do("press Space", "frames 1");
			string grid = g.Show();
			Assert.Contains("window: CollectionsArtWindow (active)", grid);
			Assert.Contains("CollectionLabel: $C21_COMIC001\n  Thumb: C21_COMIC001\n  Thumb: Unknown", grid);
			Assert.Equal(12, grid.Split('\n').Count(l => l == "  Thumb: Unknown"));
			// Token flips to the second page, Pose back to the first.
			g.Do("press S");
			Assert.Contains("CollectionLabel: $C21_COMIC013", g.Show());
			g.Do("press A");
			Assert.Contains("CollectionLabel: $C21_COMIC004", g.Show());
			Assert.Equal(new[] { "audio: momo_cant_transform" }, Logged(g, "press Space"));
			Assert.Contains("window: CollectionsArtWindow (active)", g.Show());
			g.Do("press LeftArrow", "press LeftArrow", "press LeftArrow", "press Space");
			Assert.Contains("window: ArtViewerWindow (active)\n  ArtSprite: C21_COMIC001 x0.57 at (0.00, 0.00)", g.Show());
			// Z zooms in 0.1 a second; the arrows pan the other way, 2 units a second.
			g.Do("hold Z", "frames 59", "release Z", "hold RightArrow", "frames 29", "release RightArrow");
			Assert.Contains("ArtSprite: C21_COMIC001 x0.67 at (-1.00, 0.00)", g.Show());
			g.Do("press Backspace");
			Assert.Contains("window: CollectionsArtWindow (active)", g.Show());
			g.Do("press Backspace", "press RightArrow", "press Space", "frames 1");
			Assert.Contains("window: CollectionsMusicWindow (active)", g.Show());
			g.Do("press RightArrow", "press RightArrow", "press Space");
			Assert.True(g.Saw("audio: M21"));
			Assert.Contains("music: M21", g.Show());
			g.Do("press Backspace", "press RightArrow", "press Space", "frames 1");
			Assert.Equal(20, g.Show().Split('\n').Count(l => l.StartsWith("  Thumb: ncomic_")));
			g.Do("press S", "press Space");
			Assert.Contains("ArtSprite: ncomic_13", g.Show());
			g.Do("press X");
			Assert.Contains("window: CollectionsNVidiaWindow (active)", g.Show());
			g.Do("press Backspace");
			Assert.Contains("window: CollectionsWindow (active)", g.Show());
			g.Do("press Backspace");
			Assert.Contains("window: MenuWindow (active)", g.Show());
			g.NoErrors();
		}
	}

	[Fact]
	public void Collections_NothingUnlocked_SecondVisitStartsOnTheFirstPage_ViewerZoomStaysWithinItsLimits()
	{
		using (var g = AtMainMenu(null).Do(ToCollections))
		{
			Assert.Contains("ArtCounter: 0/13\n  MusicCounter: 0/3", g.Show());
			g.Do("press Space", "frames 1");
			Assert.Equal(13, g.Show().Split('\n').Count(l => l == "  Thumb: Unknown"));
			Assert.Equal(new[] { "audio: momo_cant_transform" }, Logged(g, "press Space"));
			g.Do("press S", "press Backspace", "press Space", "frames 1");
			Assert.Contains("CollectionLabel: $C21_COMIC001", g.Show());
			g.Do("press S");
			Assert.Contains("CollectionLabel: $C21_COMIC013", g.Show());
			// The special set is all open: C zooms out, Page Up zooms in.
			g.Do("press Backspace", "press RightArrow", "press RightArrow", "press Space", "frames 1", "press Space");
			g.Do("hold C", "wait 5", "release C");
			Assert.Contains("ArtSprite: ncomic_01 x0.25", g.Show());
			g.Do("hold PageUp", "wait 40", "release PageUp");
			Assert.Contains("ArtSprite: ncomic_01 x4.00", g.Show());
			g.NoErrors();
		}
	}
}
