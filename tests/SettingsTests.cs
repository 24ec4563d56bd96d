/*
 * Checks saved settings: the defaults GameSaver.Setup writes, the alias prompt on a first run, and
 * the settings screen's quality, sound, bloom, credits and instructions controls surviving a
 * restart. Settings waits out the splash, scrolls three columns and taps Settings.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SettingsTests
{
	const string Settings = "wait 3\ntap Right\ntap Right\ntap Right\nwait 1\ntap Settings\n";

	[Fact]
	public void SetupSavesTheDefaultsAndTheNextLaunchReadsWhatWasSaved()
	{
		// This locks as Game.Saved does, because PLAYER_PREFS and PlayerPrefs are shared across
		// the whole process.
		lock (typeof(Game))
		{
			string prefs = Game.NewPrefs();
			System.Environment.SetEnvironmentVariable("PLAYER_PREFS", prefs);
			PlayerPrefs.Load();
			// On a file with nothing saved, Setup returns false and writes these defaults. After
			// reloading the same file it returns true and keeps the saved alias rather than
			// resetting it.
			Assert.False(GameSaver.Instance.Setup());
			foreach (var (name, value) in new[] { ("kills", "0"), ("wins", "0"), ("bloom", "0"), ("VR", "1"), ("bestTime", "100.00"), ("menuLocationX", "0"), ("menuLocationY", "0"), ("tutorial", "0"), ("quality", "2"), ("alias", "Player"), ("SoundFX", "1"), ("Music", "1"), ("kill3achievement", "0"), ("kill2health4achievement", "0") })
				Assert.Equal(value, GameSaver.Instance.Load(name));
			GameSaver.Instance.Save("alias", "Bob");

			PlayerPrefs.Load();
			Assert.True(GameSaver.Instance.Setup());
			Assert.Equal("Bob", GameSaver.Instance.Load("alias"));
			Assert.Equal("1", GameSaver.Instance.Load("VR"));
			File.Delete(prefs);
		}
	}

	[Fact]
	public void TheFirstRunAsksForAnAliasBeforeTheMenuTakesTaps()
	{
		string prefs = Game.NewPrefs();
		// An empty prefs file makes the host ask for an alias, and while it does, the Right tap
		// leaves MenuItems at x 0. After Bob is typed and confirmed, Settings opens with a field
		// holding Bob, and a later launch skips the prompt.
		File.WriteAllText(prefs, "");
		string screen = Game.Play(prefs, "wait 3\ntap Right\nwait 1\nshow\nshow MenuItems\ntype 600 310 Bob\nclick 640 460\n" + Settings + "wait 0.2\nshow");
		var first = Game.Shown(screen, "scene");
		Assert.Contains("aliasSetupText: Enter an alias:", first[0]);
		Assert.Contains("position (0.00, 0.00, 0.00)", Game.Shown(screen, "MenuItems:")[0]);
		Assert.Contains("gui field 640,252 486x65 \"Bob\"", first[1]);
		string later = Game.Play(prefs, "wait 3\nshow");
		Assert.DoesNotContain("Enter an alias:", later);
	}

	[Fact]
	public void SettingsAreSavedAndThereAfterARestart()
	{
		string prefs = Game.Saved();
		Game.Play(prefs, Settings + "click 1000 170\nclick 500 390\nclick 900 390\ntype 800 280 Robert\nclick 640 640");
		// The first run changes the settings and the second starts from the same file, so these
		// checks see only what was saved.
		string screen = Game.Play(prefs, "wait 3\nshow Camera\n" + Settings + "wait 0.1\nshow");
		Assert.Contains("CardboardAudioListener off", Game.Shown(screen, "Camera:")[0]);
		string settings = Game.Shown(screen, "scene")[0];
		Assert.Contains("gui texture 832,144 256x65 qualityTrue", settings);
		Assert.Contains("MusicToggleText: Off", settings);
		Assert.Contains("SoundFXToggleText: Off", settings);
		Assert.Contains("\"Robert\"", settings);
	}

	[Fact]
	public void TheQualityButtonsSelectOneAtATimeAndApplyIt()
	{
		string settings = Game.Play(Game.Saved(), Settings + "click 300 170\nclick 1000 170\nwait 0.1\nshow");
		// After clicking 300,170 and then 1000,170, only the second button's texture is marked and
		// quality 3 is applied.
		Assert.Contains(", quality 3,", settings);
		Assert.Single(Regex.Matches(settings, "gui texture .* qualityTrue"));
		Assert.Contains("gui texture 832,144 256x65 qualityTrue", settings);
	}

	[Fact]
	public void BloomIsRefusedInVrAndTurnedOffWhenVrComesBack()
	{
		string screen = Game.Play(Game.Saved(), Settings + "click 300 280\nwait 0.1\nshow\nclick 640 640\n"
			+ "click 1100 30\ntap Settings\nclick 300 280\nwait 0.1\nshow Camera\nclick 640 640\nclick 1100 30\nwait 0.1\nshow\nshow Camera");
		var screens = Game.Shown(screen, "scene");
		var camera = Game.Shown(screen, "Camera:");
		Assert.Contains("bloomToggleText: Off", screens[0]);
		// Bloom is refused while VR is on. After 1100,30 turns VR off, bloom is enabled, and the
		// trailing comma matches BloomOptimized listed without "off". Turning VR back on disables
		// bloom again.
		Assert.Contains("BloomOptimized,", camera[0] + ",");
		Assert.Contains("VRText: VR: On", screens[1]);
		Assert.Contains("BloomOptimized off", camera[1]);
	}

	[Fact]
	public void TheCreditsAndInstructionsPagesOpenFromSettingsAndLeadBack()
	{
		// The click at 300,520 opens the credits and 900,520 opens the instructions, each closed
		// by 640,640. The last close returns to the settings screen with the Canvas inactive.
		string screen = Game.Play(Game.Saved(), Settings + "click 300 520\nwait 0.1\nshow\nshow CreditInfo\nclick 640 640\nclick 900 520\nwait 0.1\nshow InstructionInfo\nshow CreditInfo\nclick 640 640\nwait 0.1\nshow\nshow Canvas");
		var screens = Game.Shown(screen, "scene");
		Assert.DoesNotContain("qualityText", screens[0]);
		Assert.Contains("CreditInfo: active", screen);
		Assert.Contains("InstructionInfo: active", screen);
		Assert.Contains("CreditInfo: inactive", screen);
		Assert.Contains("qualityText: Quality", screens[1]);
		Assert.Contains("Canvas: inactive", screen);
	}
}
