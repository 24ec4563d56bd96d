/*
 * Plays the splash screen and the main menu through the host, checking scene numbers, menu texts
 * and the MenuItems row's position after taps, plus Play Games sign-in, leaderboards and
 * achievements. Positions are read from the MenuItems blocks each show prints, in script order.
 */
using Xunit;

public class MenuTests
{
	[Fact]
	public void TheSplashScreenGivesWayToTheMenuAfterTwoAndAHalfSeconds()
	{
		// NewPrefs only names a file, so this run starts with no saved settings. Scene 0 is still
		// up at 2.4 s and scene 1 is up by 3.0 s.
		var screens = Game.Shown(Game.Play(Game.NewPrefs(), "wait 2.4\nshow\nwait 0.6\nshow"), "scene");
		Assert.StartsWith("scene 0 ", screens[0]);
		Assert.StartsWith("scene 1 ", screens[1]);
		Assert.Contains("VRText: VR: On", screens[1]);
		Assert.Contains("scoreText: Ships Destroyed: 0 | Wins: 0", screens[1]);
		Assert.Contains("signOutText: Sign In", screens[1]);
	}

	[Fact]
	public void RightAndLeftScrollThreeUnitsAStepWithinTheFiveColumns()
	{
		var menu = Game.Shown(Game.Play(Game.Saved(), "wait 3\ntap Right\nwait 3\nshow MenuItems\ntap Left\ntap Left\nwait 3\nshow MenuItems\n"
			+ "tap Right\ntap Right\ntap Right\ntap Right\ntap Right\nwait 3\nshow MenuItems"), "MenuItems:");
		// Each Right moves the row by -3 and each Left by +3, within 0 to -12. One Right gives -3,
		// two Lefts stop at 0 rather than 3, and five Rights stop at -12 rather than -15.
		Assert.Contains("position (-3.00, 0.00, 0.00)", menu[0]);
		Assert.Contains("position (0.00, 0.00, 0.00)", menu[1]);
		Assert.Contains("position (-12.00, 0.00, 0.00)", menu[2]);
	}

	[Fact]
	public void MultiplayerSignsInAndRaisesTheRowThatBackOrTheBackButtonLowers()
	{
		string screen = Game.Play(Game.Saved(), "wait 3\ntap Right\nwait 1\ntap Multiplayer\nwait 3\nshow\nshow MenuItems\ntap Right\ntap Right\ntap Right\nwait 1\ntap Back\nwait 3\nshow\nshow MenuItems\n"
			+ "tap Left\ntap Left\ntap Left\nwait 1\ntap Multiplayer\nwait 3\nclick 1100 690\nwait 3\nshow MenuItems");
		var screens = Game.Shown(screen, "scene");
		var menu = Game.Shown(screen, "MenuItems:");
		Assert.Contains("backMenuText: Back", screens[0]);
		Assert.Contains("signOutText: Sign Out", screens[0]);
		// Tapping Multiplayer drops the row to y -4.15. Three Rights and then Back put it at x
		// -12, y 0. After three Lefts and Multiplayer, the click at 1100,690 returns it to -3, 0.
		Assert.Contains("position (-3.00, -4.15, 0.00)", menu[0]);
		Assert.DoesNotContain("backMenuText", screens[1]);
		Assert.Contains("position (-12.00, 0.00, 0.00)", menu[1]);
		Assert.Contains("position (-3.00, 0.00, 0.00)", menu[2]);
	}

	[Fact]
	public void TheLookedAtItemGrowsAndTurnsWhileTheOthersFadeWithTheirDistance()
	{
		string screen = Game.Play(Game.Saved(), "wait 3\nshow Tutorial\nshow Multiplayer\nshow FreeFly\ntap Right\nwait 3\nshow Tutorial");
		var tutorial = Game.Shown(screen, "Tutorial:");
		// At column 0 Tutorial is the looked-at item: scaled 1.11, turned and fully opaque.
		// Multiplayer, one column away, has alpha 0.25 and FreeFly, two away, has 0. After one
		// Right, Tutorial becomes the item one away, at scale 1 and alpha 0.25.
		Assert.Contains("scale (1.11", tutorial[0]);
		Assert.DoesNotContain("rotation (0.00, 0.00, 0.00)", tutorial[0]);
		Assert.Contains("_Alpha 1.00", tutorial[0]);
		Assert.Contains("_Alpha 0.25", Game.Shown(screen, "Multiplayer:")[0]);
		Assert.Contains("_Alpha 0.00", Game.Shown(screen, "FreeFly:")[0]);
		Assert.Contains("scale (1.00, 1.00, 1.00)", tutorial[1]);
		Assert.Contains("_Alpha 0.25", tutorial[1]);
	}

	[Fact]
	public void ExitEndsTheProgramOnceItIsOnTheScreen()
	{
		// Four Rights from 0 reach column -12, where Exit is. The first Exit tap only prints the
		// message. The second ends the host before the final show prints anything, so the message
		// is the whole output.
		Assert.Equal("Exit is not on the screen\n", Game.Play(Game.Saved(), "wait 3\ntap Exit\ntap Right\ntap Right\ntap Right\ntap Right\nwait 1\ntap Exit\nshow"));
	}
}

public class PlayGamesMenuTests
{
	[Fact]
	public void SignInAndOutThroughTheButtonAndShowTheLeaderboardsAndAchievements()
	{
		string screen = Game.Play(Game.Saved(), "wait 3\nclick 100 690\nwait 0.1\nshow\nclick 100 30\ntap Right\nwait 1\ntap Multiplayer\ntap Right\nwait 1\ntap Achievements\ntap Right\nwait 1\ntap Leaderboards\nclick 100 690\nwait 0.1\nshow");
		var screens = Game.Shown(screen, "scene");
		Assert.Contains("signOutText: Sign Out", screens[0]);
		// Clicking 100,690 signs in and clicking it again signs out; while signed in, the
		// leaderboards are listed twice, both times empty.
		Assert.Equal(2, Game.Shown(screen, "Play Games leaderboards: none").Count);
		Assert.Contains("Play Games achievements: none", screen);
		Assert.Contains("signOutText: Sign In", screens[1]);
	}

	[Fact]
	public void ThreeSecondsInAchievementsUnlockFromTheSavedStatsWhenSignedInAndTheScoreLineShowsThem()
	{
		const string Achievements = "tap Right\nwait 1\ntap Multiplayer\ntap Right\nwait 1\ntap Achievements";
		string prefs = Game.Saved(("kills", "20"), ("wins", "1"), ("tutorial", "1"), ("kill3achievement", "1"), ("bestTime", "34.5"));
		string signedOut = Game.Play(prefs, "wait 6\n" + Achievements);
		Assert.DoesNotContain("Play Games: achievement", signedOut);
		Assert.Contains("Play Games achievements: none", signedOut);
		string screen = Game.Play(prefs, "wait 3\nclick 100 690\nwait 2.4\nshow\nwait 0.2\n" + Achievements);
		Assert.Contains("scoreText: Ships Destroyed: 20 | Wins: 1", screen);
		// Sign-in happens at about 3 s, and nothing unlocks before the scoreText block printed 2.4
		// s later. By the Achievements tap, all six achievements matching the saved kills, wins,
		// tutorial, kill3 flag and best time are listed.
		Assert.DoesNotContain("Play Games: achievement", screen.Substring(0, screen.IndexOf("scoreText")));
		Assert.Contains("Play Games achievements: ACHIEVEMENT_ID_KILL_20, ACHIEVEMENT_ID_KILL_3, ACHIEVEMENT_ID_KILL_ONE, ACHIEVEMENT_ID_TIME_TRIAL, ACHIEVEMENT_ID_TUTORIAL, ACHIEVEMENT_ID_WIN_ONE", screen);
	}
}
