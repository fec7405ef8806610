/*
 * Drives the prize-catcher level through a GameRun with scripted presses, waits and frame steps,
 * then checks its shown text, logged lines and game fields reached by reflection. Claw reads the
 * claw's state, WaitFor steps frames until a state is reached, Cards collects the prize cards by
 * tag, and Aimed times a drop over a remaining card. Each test builds its own run and disposes it
 * at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Xunit;

/// <summary>
/// The prize catcher and the rules it rests on. The scene's cards stand so that a drop
/// anywhere on the track touches a card in each row, whatever the claw's random start.
/// </summary>
public class CatcherTests
{
	static bool Claw(GameRun g, string state)
	{
		// The state is named as text and turned into the nested ClawState enum value before
		// InState is called on the claw.
		return (bool)g.Call("CatcherClaw", "InState", g.Enum("CatcherClaw+ClawState", state));
	}

	/// <summary>Runs frames until the claw is in the state (at most 15 s).</summary>
	static void WaitFor(GameRun g, string state)
	{
		// 900 frames at 1/60 s is 15 s; running out is not a failure here, so the caller's next
		// check is what catches a claw that never got there.
		for (int i = 0; i < 900 && !Claw(g, state); i++)
			g.Do("frames 1");
	}

	/// <summary>The prize cards on the table: object, card component and card art.</summary>
	static List<dynamic[]> Cards(GameRun g)
	{
		// The card component type is reached through the nested PrizeType enum's declaring type,
		// and GetComponent<T> is called by reflection with it; child 0 is taken as the card art.
		Type cardType = g.Enum("CatcherPrize+PrizeType", "Art").GetType().DeclaringType;
		var cards = new List<dynamic[]>();
		foreach (dynamic go in (IEnumerable)g.Get("Engine", "Objects"))
			if (go.tag == "MomoPrize")
				cards.Add(new[] { go, go.GetType().GetMethod("GetComponent", Type.EmptyTypes).MakeGenericMethod(cardType).Invoke(go, null), go.transform.GetChild(0) });
		return cards;
	}

	[Fact]
	public void Catcher_ATokenPaysForAPlayThatCatchesPrizesAndScoresThem()
	{
		using (var g = new GameRun("MomoCatcher"))
		{
			g.Do("frames 2", "press S");
			// The level opens with 3 tokens and 1 credit shown.
			Assert.Contains("Tokens: 3\n  Credits: 1", g.Show());
			Assert.Contains("Insert a token, then press the button to play", g.Show());

			g.Do("press Z", "wait 1.5", "press X");
			Assert.True(Claw(g, "Cycling"));
			Assert.Contains("music: CatcherMusic", g.Show());
			// Once play has started, the exit prompt must not appear.
			Assert.DoesNotContain("window: YesNoPrompt", g.Show());

			g.Do("press Z", "wait 10");
			Assert.True(Claw(g, "Inactive"));
			Assert.True(g.Saw("audio: MomoCatcher_Servo_Release"));
			Assert.Contains("Message: Insert a token\n", g.Show());
			int caught = (int)g.Get("CatcherTable", "prizesCaught");
			// The cards stand so a drop touches a card in each row, so one play catches 2 to 4 of
			// the 8 cards.
			Assert.InRange(caught, 2, 4);
			Assert.Equal(8 - caught, Cards(g).Count);
			object art = g.Enum("GameCollection+CollectionType", "Art"), music = g.Enum("GameCollection+CollectionType", "Music");
			// Tokens won are the credits above the starting 3; each caught prize must count once,
			// as art, music or a token.
			int tokensWon = (int)g.Get("GameInfo", "credits") - 3;
			Assert.Equal(caught, (int)g.Call("GameCollection", "GetNumCollections", art) + (int)g.Call("GameCollection", "GetNumCollections", music) + tokensWon);

			g.Do("wait 3", "press S");
			Assert.Contains("Press the button!", g.Show());
			Assert.DoesNotContain(g.Lines, l => l.StartsWith("error:"));
		}
	}

	[Fact]
	public void Catcher_WithoutACreditTheButtonIsRefused()
	{
		using (var g = new GameRun("MomoCatcher"))
		{
			// With no tokens and no credits, the button gives the refusal sound and starts no play
			// music.
			g.Call("GameInfo", "SetTokensAndCredits", 0, 0);
			g.Do("frames 2", "press S", "press Space");
			Assert.True(g.Saw("audio: momo_cant_transform"));
			Assert.True(Claw(g, "Inactive"));
			Assert.DoesNotContain("music:", g.Show());
		}
	}

	[Fact]
	public void Catcher_ExitPromptNoGivesControlBackAfterATenthAndYesEndsTheLevel()
	{
		using (var g = new GameRun("MomoCatcher"))
		{
			g.Do("frames 2", "press X");
			Assert.Contains("window: YesNoPrompt (active) [YesButton]\n  Message: Leave the catcher?", g.Show());
			g.Do("press Z", "press RightArrow", "press Space", "press Z");
			Assert.DoesNotContain("window: YesNoPrompt", g.Show());
			Assert.Equal(0, g.Count("audio: momo_cant_transform"));
			// After No, presses are ignored for a tenth of a second: the refusal sound plays once
			// only after that wait.
			g.Do("wait 0.1", "press Z");
			Assert.Equal(1, g.Count("audio: momo_cant_transform"));

			g.Do("press Backspace", "press Space", "wait 1.9");
			// Yes loads Loader after about 2 s: not yet at 1.9 s, done by 2.1 s.
			Assert.False(g.Saw("level loaded: Loader"));
			g.Do("wait 0.2");
			Assert.True(g.Saw("level loaded: Loader"));
			Assert.DoesNotContain(g.Lines, l => l.StartsWith("error:"));
		}
	}

	[Fact]
	public void Catcher_TouchedCardsShakeRestingCardsRideTheNearestConveyorAndSortByDepth()
	{
		using (var g = new GameRun("MomoCatcher"))
		{
			g.Do("wait 0.2");
			foreach (dynamic[] c in Cards(g))
			{
				dynamic at = c[0].transform.position, conveyor = c[1].followTarget.position;
				Assert.Equal((double)at.x, (double)conveyor.x, 3);
				Assert.Equal((double)at.z, (double)conveyor.z, 3);
				// Cards nearer than z 4.2 sort at 2, in front of the others at 1.
				Assert.Equal(at.z < 4.2f ? 2 : 1, (int)c[2].renderer.sortingOrder);
			}

			g.Do("press S", "press Z", "wait 1.5", "press Z");
			WaitFor(g, "Grab");
			dynamic claw = g.Get("CatcherClaw", "transform");
			float x = (float)claw.position.x;
			foreach (dynamic[] c in Cards(g))
				Assert.Equal(Math.Abs((float)c[0].transform.position.x - x) < 0.8f, Math.Abs((float)c[2].rotation.w) < 0.5f);

			// Something that is no card touching the closing claw is let be.
			Type gameObjectType = ((object)claw).GetType().Assembly.GetType("UnityEngine.GameObject");
			dynamic stray = Activator.CreateInstance(gameObjectType, "Stray");
			// A bare object with a 3D box collider at the claw touches it without being a card;
			// the next frames must log no error.
			gameObjectType.GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(gameObjectType.Assembly.GetType("UnityEngine.BoxCollider")).Invoke(stray, null);
			stray.transform.position = claw.position;
			g.Do("frames 2");
			g.NoErrors();

			// Released, every caught card leaves the claw.
			WaitFor(g, "Release");
			Assert.InRange(((ICollection)g.Get("CatcherClaw", "capturedPrizes")).Count, 2, 4);
			// After release the grab point holds no children, though the captured list still holds
			// 2 to 4 cards.
			Assert.Equal(0, (int)((dynamic)g.Get("CatcherClaw", "grabPoint")).childCount);
		}
	}

	/// <summary>Aims as a player would: true when the claw, asked to drop now, slows to a stop (half a
	/// track point's share, 0.125) over a card still on the table.</summary>
	static bool Aimed(GameRun g)
	{
		dynamic stop = g.Call("QuadraticSpline", "Evaluate", (float)g.Get("CatcherClaw", "cycleTime") + 0.125f);
		return Cards(g).Exists(c => Math.Abs((float)c[0].transform.position.x - (float)stop.x) < 0.5f);
	}

	[Fact]
	public void Catcher_TheLevelEndsOnceEveryPrizeIsCaught()
	{
		using (var g = new GameRun("MomoCatcher"))
		{
			g.Do("frames 2");
			// Four plays catching at least 2 of the 8 cards each are enough to clear the table.
			for (int play = 0; play < 4 && Cards(g).Count > 0; play++)
			{
				g.Do("press S", "press Z");
				WaitFor(g, "Cycling");
				g.Do("wait 1");
				// Waits up to 300 frames (5 s) for a moment when a drop would stop over a card.
				for (int i = 0; i < 300 && !Aimed(g); i++)
					g.Do("frames 1");
				g.Do("press Z");
				WaitFor(g, "Inactive");
				// The level must not end while any card remains.
				Assert.False(g.Saw("level loaded: Loader"));
			}
			Assert.Equal(8, (int)g.Get("CatcherTable", "prizesCaught"));
			g.Do("wait 2.1");
			Assert.True(g.Saw("level loaded: Loader"));
			Assert.DoesNotContain(g.Lines, l => l.StartsWith("error:"));
		}
	}
}
