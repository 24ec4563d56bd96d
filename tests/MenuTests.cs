using Xunit;

public class MenuTests
{
	[Fact]
	public void TheSplashScreenGivesWayToTheMenuAfterTwoAndAHalfSeconds()
	{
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
		var menu = Game.Shown(Game.Play(Game.NewPrefs(), "wait 3\ntap Right\nwait 3\nshow MenuItems\ntap Left\ntap Left\nwait 3\nshow MenuItems\n"
			+ "tap Right\ntap Right\ntap Right\ntap Right\ntap Right\nwait 3\nshow MenuItems"), "MenuItems:");
		Assert.Contains("position (-3.00, 0.00, 0.00)", menu[0]);
		Assert.Contains("position (0.00, 0.00, 0.00)", menu[1]);
		Assert.Contains("position (-12.00, 0.00, 0.00)", menu[2]);
	}

	[Fact]
	public void MultiplayerSignsInAndRaisesTheRowThatBackOrTheBackButtonLowers()
	{
		string screen = Game.Play(Game.NewPrefs(), "wait 3\ntap Multiplayer\nwait 3\nshow\nshow MenuItems\ntap Back\nwait 3\nshow\nshow MenuItems\n"
			+ "tap Multiplayer\nwait 3\nclick 1100 690\nwait 3\nshow MenuItems");
		var screens = Game.Shown(screen, "scene");
		var menu = Game.Shown(screen, "MenuItems:");
		Assert.Contains("backMenuText: Back", screens[0]);
		Assert.Contains("signOutText: Sign Out", screens[0]);
		Assert.Contains("position (0.00, -4.15, 0.00)", menu[0]);
		Assert.DoesNotContain("backMenuText", screens[1]);
		Assert.Contains("position (0.00, 0.00, 0.00)", menu[1]);
		Assert.Contains("position (0.00, 0.00, 0.00)", menu[2]);
	}

	[Fact]
	public void TheLookedAtItemGrowsAndTurnsWhileTheOthersFadeWithTheirDistance()
	{
		string screen = Game.Play(Game.NewPrefs(), "wait 3\nshow Tutorial\nshow Multiplayer\nshow FreeFly\ntap Right\nwait 3\nshow Tutorial");
		var tutorial = Game.Shown(screen, "Tutorial:");
		Assert.Contains("scale (1.11", tutorial[0]);
		Assert.DoesNotContain("rotation (0.00, 0.00, 0.00)", tutorial[0]);
		Assert.Contains("_Alpha 1.00", tutorial[0]);
		Assert.Contains("_Alpha 0.25", Game.Shown(screen, "Multiplayer:")[0]);
		Assert.Contains("_Alpha 0.00", Game.Shown(screen, "FreeFly:")[0]);
		Assert.Contains("scale (1.00, 1.00, 1.00)", tutorial[1]);
		Assert.Contains("_Alpha 0.25", tutorial[1]);
	}

	[Fact]
	public void ExitEndsTheProgram()
	{
		Assert.Equal("", Game.Play(Game.NewPrefs(), "wait 3\ntap Exit\nshow"));
	}
}
