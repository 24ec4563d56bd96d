/*
 * Plays the tutorial through its instruction screens, first with VR on and then off. It checks the
 * instruction texts, each step's sounds and effects, the crash screen and the tutorial
 * achievement.
 */
using Xunit;

public class TutorialTests
{
	[Fact]
	public void TheWholeCourseInVrEndsWithWellDoneAndExitSavesIt()
	{
		string screen = Game.Play(Game.Saved(), "wait 3\nclick 100 690\ntap Tutorial\nwait 3\ngaze Next\ntrigger\npress Next\npress Next\nshow\nhead 20 0 0\ngaze Recenter\ntrigger\npress Next\npress Next\npress Play\nwait 7\nshow Ship_UI\nwait 2\nshow\n"
			+ "press Next\npress Next\npress Next\npress Play\ntrigger\nshow AudioLeft\nshow AudioRight\nshow Particle(Clone)\ntrigger\ntrigger\nwait 0.5\nshow\n"
			+ "press Next\npress Next\npress Next\npress Next\npress Play\nwait 2\ntrigger\nwait 0.1\nshow Particle(Clone)\nshow Asteroid1\nshow DeathMarker(Clone)\ntrigger\ntrigger\nwait 1.2\nshow\npress Exit\nwait 3.5\nshow");
		var screens = Game.Shown(screen, "scene");
		Assert.Contains("Instruction: Test it out", screens[0]);
		Assert.DoesNotContain("Next: Next", screens[0]);
		Assert.Contains("texture UI_Max_2", Game.Shown(screen, "Ship_UI:")[0]);
		Assert.Contains("Instruction: Great", screens[1]);
		Assert.Contains("CardboardAudioSource playing", Game.Shown(screen, "AudioLeft:")[0]);
		Assert.DoesNotContain("playing", Game.Shown(screen, "AudioRight:")[0]);
		// Each Next press steps one instruction and Play starts the flight. In the second flight,
		// the first trigger plays only AudioLeft and leaves no Particle(Clone); in the third, a
		// trigger leaves one active.
		Assert.Equal("no Particle(Clone) here", Game.Shown(screen, "no Particle")[0].Trim());
		Assert.Contains("Instruction: Look at the radar", screens[2]);
		Assert.Contains("Particle(Clone): active", screen);
		Assert.Contains("Asteroid1: inactive", screen);
		Assert.Contains("DeathMarker(Clone): active", screen);
		Assert.Contains("Instruction: Well Done", screens[3]);
		Assert.Contains("Exit: Exit", screens[3]);
		Assert.StartsWith("scene 1 ", screens[4]);
		// Exit, pressed after Well Done, returns to scene 1 within 3.5 s, and the tutorial
		// achievement is posted.
		Assert.Contains("Play Games: achievement ACHIEVEMENT_ID_TUTORIAL at 100%", screen);
	}

	[Fact]
	public void FlyingIntoTheLevelShowsCrashedInRedWithOnlyRetry()
	{
		string screen = Game.Play(Game.Saved(("VR", "0")), "wait 3\ntap Tutorial\nwait 3\npress Next\npress Next\npress Next\npress Next\npress Play\n"
			+ "axis Horizontal 1\nwait 3\naxis Horizontal 0\nwait 3\nshow\nshow Instruction\npress Retry\nwait 0.1\nshow");
		var screens = Game.Shown(screen, "scene");
		Assert.Contains("Instruction: Crashed", screens[0]);
		Assert.Contains("Retry: Retry", screens[0]);
		Assert.DoesNotContain("Play: Play", screens[0]);
		Assert.DoesNotContain("Back: Back", screens[0]);
		// The crash instruction is pure red, and Retry returns the tutorial to its Welcome
		// instruction.
		Assert.Contains("RGBA(1.000, 0.000, 0.000, 1.000)", Game.Shown(screen, "Instruction:")[0]);
		Assert.Contains("Instruction: Welcome", screens[1]);
	}
}
