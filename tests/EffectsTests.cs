/*
 * Drives three sessions through Game.Play and checks how scene decorations change between
 * successive shows of the same object: the menu arrow and Earth before free flight, the loading
 * screen, the building lights and the boost image, the tutorial's gaze circles, and an explosion
 * in a match. Each show of an object prints one block, so Game.Shown returns them in script order
 * and the indexes below follow the show commands.
 */
using Xunit;

public class EffectsTests
{
	[Fact]
	public void TheScenesDecorationsGrowTurnFadeAndTintAsTheirScriptsSay()
	{
		string flight = Game.Play(Game.Saved(("VR", "0")), "wait 3\nshow Right\nshow Earth\nwait 5\nshow Right\nshow Earth\ngaze Right\nshow Right\ngaze Left\nshow Right\n"
			+ "wait 5\nshow Right\n" + FreeFlightTests.FreeFly + "wait 0.5\nshow LoadingScreen(Clone)\nwait 1\nshow LoadingScreen(Clone)\nwait 3\nshow Building\nwait 1\nshow Building\n"
			+ "press StartButton\naxis Horizontal 1\nwait 1\nshow Building\nbutton Boost\nshow Boost\nwait 0.1\nshow Boost");
		// With VR off, the arrow's height grows from 0.05 at three seconds to 0.55 five seconds
		// later, which is 0.1 per second. Earth turns from 0.5 to 5.5 degrees over the same five
		// seconds, one degree per second. Gazing Right tints the arrow yellow, and gazing Left
		// restores white.
		var arrow = Game.Shown(flight, "Right:");
		Assert.Contains("scale (1.00, 0.05, 1.00)", arrow[0]);
		Assert.Contains("scale (1.00, 0.55, 1.00)", arrow[1]);
		Assert.Contains("colour RGBA(1.000, 0.920, 0.016", arrow[2]);
		Assert.Contains("colour RGBA(1.000, 1.000, 1.000", arrow[3]);
		Assert.Contains("scale (1.00, 1.00, 1.00)", arrow[4]);
		var earth = Game.Shown(flight, "Earth:");
		Assert.Contains("rotation (0.00, 0.00, 0.50)", earth[0]);
		Assert.Contains("rotation (0.00, 0.00, 5.50)", earth[1]);
		var loading = Game.Shown(flight, "LoadingScreen(Clone):");
		Assert.Contains("_Alpha 0.05", loading[0]);
		Assert.Contains("_Alpha 0.15", loading[1]);
		// Falling at 0.75, a second later rising from 0 (a frame short of 0.25); then turned with the ship.
		var lights = Game.Shown(flight, "Building:");
		Assert.Contains("rotation (0.00, 0.00, 0.00)", lights[0]);
		Assert.Contains("_Alpha 0.75", lights[0]);
		Assert.Contains("_Alpha 0.22", lights[1]);
		Assert.Contains("rotation (0.00, 60.00, 0.00)", lights[2]);
		var boost = Game.Shown(flight, "Boost:");
		Assert.Contains("Image RGBA(0.500, 0.800, 0.800, 1.000)", boost[0]);
		Assert.Contains("Image RGBA(1.000, 1.000, 1.000, 1.000)", boost[1]);

		// The tutorial's Next circle is empty until gazed at and full after 0.3 s. A tenth of a
		// second after the gaze moves to Recenter it has shrunk to 0.56, while the Recenter oval
		// has reached 0.67 wide. After 0.2 s more the circle is gone and the oval is full.
		string tutorial = Game.Play(Game.Saved(), "wait 3\ntap Tutorial\nwait 3\nshow NextBackground\ngaze Next\nwait 0.3\nshow NextBackground\n"
			+ "gaze Recenter\nwait 0.1\nshow NextBackground\nshow RecenterBackground\nwait 0.2\nshow NextBackground\nshow RecenterBackground");
		var circle = Game.Shown(tutorial, "NextBackground:");
		var oval = Game.Shown(tutorial, "RecenterBackground:");
		Assert.Contains("scale (0.00, 0.00, 1.00)", circle[0]);
		Assert.Contains("scale (1.00, 1.00, 1.00)", circle[1]);
		Assert.Contains("scale (0.56, 0.56, 1.00)", circle[2]);
		Assert.Contains("scale (0.67, 1.00, 1.00)", oval[0]);
		Assert.Contains("scale (0.00, 0.00, 1.00)", circle[3]);
		Assert.Contains("scale (1.00, 1.00, 1.00)", oval[1]);

		string match = Game.Play(Game.Saved(("VR", "0")), MultiplayerTests.Match + "msg p2 1 A Bob\npress StartText\nmsg p2 1 R T\n"
			+ "wait 0.1\nshow FPS\nbutton Fire\nbutton Fire\nbutton Fire\nbutton Fire\nshow Explosion(Clone)\nwait 0.016\nshow Explosion(Clone)");
		// The FPS text reads 60.00 in the match, and a fresh explosion grows from scale 1 to 1.2
		// within one 0.016 s frame.
		Assert.Contains("text \"60.00\"", match);
		var explosion = Game.Shown(match, "Explosion(Clone):");
		Assert.Contains("scale (1.00, 1.00, 1.00)", explosion[0]);
		Assert.Contains("scale (1.20, 1.20, 1.20)", explosion[1]);
	}
}
