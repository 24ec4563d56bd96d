/*
 * Plays free-flight runs and checks the screens and saved results: the start button, rings and
 * timing, crashes into the building, leaving by the back button, boosting and the best time kept
 * in the saved settings. Most runs go through Start, which waits out the splash, scrolls to the
 * free-flight column and waits three seconds before pressing StartButton.
 */
using UnityEngine;
using Xunit;

public class FreeFlightTests
{
	/// <summary>
	/// Two Right taps move the menu to the free-flight column, which sits at x -6 as the
	/// back-button test shows.
	/// </summary>
	internal const string FreeFly = "tap Right\ntap Right\nwait 1\ntap FreeFly\n";
	const string Start = "wait 3\n" + FreeFly + "wait 3\npress StartButton\n";

	[Fact]
	public void AFinishedRunShowsTheRingsAndTimesAndSetsANewRecord()
	{
		string screen = Game.Play(Game.Saved(), "wait 3\nclick 100 690\n" + FreeFly + "wait 2\nshow\nwait 1\nshow\npress StartButton\nwait 0.1\nshow\nwait 16.5\nshow\nshow Ship_UI");
		var screens = Game.Shown(screen, "scene");
		Assert.StartsWith("scene 1 ", screens[0]);
		Assert.StartsWith("scene 4 ", screens[1]);
		Assert.Contains("StartButton: Start", screens[1]);
		Assert.DoesNotContain("StartButton", screens[2]);
		Assert.DoesNotContain("  HelpText:", screens[2]);
		// The 13.53 s run is posted as 13533 to the time leaderboard, while the adjusted
		// leaderboard gets 13.
		Assert.Contains("Play Games: score 13533 posted to YOUR_TIME_LEADERBOARD_ID", screen);
		Assert.Contains("Play Games: score 13 posted to YOUR_ADJUSTED_TIME_LEADERBOARD_ID", screen);
		foreach (string text in new[] { "ringsText: 6/6", "timeText: 13.53", "penalty: 0 X 2", "adjusted: 13.53", "CrashedDisplay: New Record", "Retry: Retry", "MainMenu: Main Menu" })
			Assert.Contains(text, screens[3]);
		Assert.Contains("texture UI_Max_3", Game.Shown(screen, "Ship_UI:")[0]);
	}

	[Fact]
	public void FlyingIntoTheBuildingCrashesAndTheCrashMenuRetriesOrLeaves()
	{
		// Holding the horizontal axis for 1.5 s steers into the building. Retry brings back the
		// start screen, and a second crash then leaves through MainMenu to scene 1.
		string screen = Game.Play(Game.Saved(("VR", "0")), Start + "axis Horizontal 1\nwait 1.5\naxis Horizontal 0\nwait 3\nshow\nshow Smoke\n"
			+ "press Retry\nwait 0.5\nshow\npress StartButton\naxis Horizontal 1\nwait 1.5\naxis Horizontal 0\nwait 3\npress MainMenu\nwait 0.1\nshow");
		var screens = Game.Shown(screen, "scene");
		Assert.Contains("CrashedDisplay: Crashed", screens[0]);
		Assert.Contains("Retry: Retry", screens[0]);
		Assert.DoesNotContain("ringsText", screens[0]);
		Assert.Contains("Smoke: active", screen);
		Assert.Contains("StartButton: Start", screens[1]);
		Assert.StartsWith("scene 1 ", screens[2]);
	}

	[Fact]
	public void TheBackButtonReturnsToTheMenuAtTheFreeFlightColumn()
	{
		string screen = Game.Play(Game.Saved(), Start + "wait 2\nback\nwait 3\nshow\nshow MenuItems");
		Assert.StartsWith("scene 1 ", screen);
		Assert.Contains("MenuItems: active, position (-6.00, 0.00, 0.00)", screen);
	}

	[Fact]
	public void BoostRampsTheThrustUpOverTwoSecondsAndDownOverHalfASecondAndRecenterStopsTheHeadsTurn()
	{
		string screen = Game.Play(Game.Saved(), Start + "trigger\nwait 1\nshow TurboText\nwait 1.5\nshow Player\nwait 1\nshow Player\ntrigger\nwait 0.25\nshow TurboText\nwait 0.5\nshow TurboText\nshow Player\nwait 1\nshow Player\n" + Game.Recenter("Player"));
		var turbo = Game.Shown(screen, "TurboText:");
		var player = Game.Shown(screen, "Player:");
		Assert.Contains("_Alpha 0.50", turbo[0]);
		Assert.Contains("_Alpha 0.50", turbo[1]);
		Assert.Contains("_Alpha 0.00", turbo[2]);
		// Z positions are compared to whole units. The ship travels 50 units in the second after
		// 2.5 s of boost, and 25 in the second that begins 0.75 s after the boost is released.
		Assert.Equal(50, Z(player[1]) - Z(player[0]), 0);
		Assert.Equal(25, Z(player[3]) - Z(player[2]), 0);
		Game.HeldAfterRecenter(screen, "Player");
	}

	static float Z(string shown) => Game.Position(shown)[2];

	[Fact]
	public void PassingARingAgainCountsItOnceWhileTheHudFollowsTheTimeBand()
	{
		string screen = Game.Play(Game.Saved(("VR", "0")), Start + "wait 2.5\naxis Vertical 1\nwait 6\naxis Vertical 0\nshow Ring_1\nshow RingSound\nwait 14\nshow\nshow Ship_UI\nshow Jet");
		// Ring_1 is rolled to 150 degrees. This slower run shows the UI_High_3 texture, where the
		// 13.53 s run showed UI_Max_3.
		Assert.Contains("rotation (0.00, 0.00, 150.00)", Game.Shown(screen, "Ring_1:")[0]);
		Assert.Contains("CardboardAudioSource playing", Game.Shown(screen, "RingSound:")[0]);
		Assert.Contains("ringsText: 6/6", screen);
		Assert.Contains("texture UI_High_3", Game.Shown(screen, "Ship_UI:")[0]);
		Assert.Contains("colour RGBA(0.078, 0.925, 0.698, 1.000)", Game.Shown(screen, "Jet:")[0]);
	}

	[Fact]
	public void MissedRingsCostTwoSecondsEachAndAWorseTimeKeepsTheBest()
	{
		string prefs = Game.Saved(("bestTime", "50"), ("SoundFX", "0"));
		// Turning the head 30 degrees for a third of a second steers past all six rings. The
		// penalty is therefore 6 × 2 = 12 and the adjusted time 60.0 + 12 = 72.0. With SoundFX
		// saved as 0, no ring sound plays.
		string screen = Game.Play(prefs, Start + "head 30 0 0\nwait 0.33\nhead 0 0 0\nwait 63\nshow\nshow RingSound");
		foreach (string text in new[] { "ringsText: 0/6", "timeText: 60.0", "penalty: 6 X 2", "adjusted: 72.0" })
			Assert.Contains(text, screen);
		Assert.DoesNotContain("New Record", screen);
		Assert.DoesNotContain("playing", screen);
		// This takes the same lock as Game.Saved, since PLAYER_PREFS and PlayerPrefs are shared by
		// every test in the process. The saved best of 50 is read back unchanged after the worse
		// run.
		lock (typeof(Game))
		{
			System.Environment.SetEnvironmentVariable("PLAYER_PREFS", prefs);
			PlayerPrefs.Load();
			Assert.Equal("50", GameSaver.Instance.Load("bestTime"));
		}
	}
}
