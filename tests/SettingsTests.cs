using System.IO;
using UnityEngine;
using Xunit;

public class SettingsTests
{
	[Fact]
	public void SetupSavesTheDefaultsAndTheNextLaunchReadsWhatWasSaved()
	{
		string prefs = Game.NewPrefs();
		System.Environment.SetEnvironmentVariable("PLAYER_PREFS", prefs);
		PlayerPrefs.Load();
		GameSaver.Instance.Setup();
		foreach (var (name, value) in new[] { ("kills", "0"), ("wins", "0"), ("bloom", "0"), ("VR", "1"), ("bestTime", "100.00"), ("menuLocationX", "0"), ("menuLocationY", "0"), ("tutorial", "0"), ("quality", "2"), ("alias", "Player"), ("SoundFX", "1"), ("Music", "1"), ("kill3achievement", "0"), ("kill2health4achievement", "0") })
			Assert.Equal(value, GameSaver.Instance.Load(name));
		GameSaver.Instance.Save("alias", "Bob");

		PlayerPrefs.Load();
		Assert.Equal("Bob", GameSaver.Instance.Load("alias"));
		Assert.Equal("1", GameSaver.Instance.Load("VR"));
		File.Delete(prefs);
	}
}
