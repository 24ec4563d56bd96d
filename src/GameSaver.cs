using UnityEngine;
using System;
using System.Linq;                                   // Added for basic encryption


//This class handles loading and saving data through PlayerPrefs.
//It uses a rotate-by-13 Caesar Cipher to obscure the names and values passed to the save and load methods
public class GameSaver
{

	private static readonly string PasswordHash = "PLACEHOLDER_PASSWORD";
	private static readonly string SaltKey = "PLACEHOLDER_SALT";
	private static readonly string VIKey = "PLACEHOLDER_IV_KEY";


	//for basic encryption, move the letters by...
	static Func<char, char> js = s => (char)(s >= 'a' && s <= 'z' ? s + 13 > 'z' ? s - 13 : s + 13 : s >= 'A' && s <= 'Z' ? s + 13 > 'Z' ? s - 13 : s + 13 : s);
	static System.Random rand = new System.Random();

    private static GameSaver _instance = null;
	
    public static GameSaver Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameSaver();
            }
            return _instance;
        }
    }

	//Saves a data string with an encrypted name value pair to the harddisk
	//Name must be the playerprefabname
    public void Save(string name, string value)
    {
		string v = Encrypt(value);
		string n = Encrypt (name);
		PlayerPrefs.SetString(n, v);

    }

	//Loads the data name value pair as a string from the disk
	//Name must be the playerprefab name, which are values like: kills, wins, etc
    public string Load(string name){
		string n = Encrypt(name);
		// A missing key makes GetString return "", and that comes back unchanged, so callers
		// comparing with "1" treat it as off.
		string s = Encrypt(PlayerPrefs.GetString (n));
        return s;
    }

	//Sets up a new users settings. This method checks that each setting has been 
	//already set up. This is required to increase compatibilty between new "versions"
	//of the game since the user's prefs do not change.
	//Kills, Wins - stats
	//bloom - bloom post processing, off by default
	//VR - VR mode on by default
	//bestTime - not used legacy from the levels game
	//menuLocationX - resets the main menu start screen to 0,0
	//quality - changes the detail of the main menu by increasing the number of cubes in the head star ball
	//alias - resets player names to player
	//SoundFX - on by default
	//Music - on by default
	//kill3 - stat 
	//kill2health4 - stat
	public bool Setup(){
		// Each key is written only if absent, so existing values survive. Returns false only when
		// no alias was stored yet.
		bool change = true; // For alias check
		if (!PlayerPrefs.HasKey (Encrypt("kills"))) {
			Save ("kills", "0");
		}
		if (!PlayerPrefs.HasKey (Encrypt("wins"))) {
			Save ("wins", "0");
		}
		if (!PlayerPrefs.HasKey (Encrypt("bloom"))) {
			Save ("bloom", "0");
		}
		if (!PlayerPrefs.HasKey (Encrypt("VR"))) {
			Save ("VR", "1");
		}
		if (!PlayerPrefs.HasKey (Encrypt("bestTime"))) {
			Save ("bestTime", "100.00");
		}
		if (!PlayerPrefs.HasKey (Encrypt("menuLocationX"))) {
			// menuLocationY is seeded only together with X, so its presence depends on X being
			// absent.
			Save ("menuLocationX", "0");
			Save ("menuLocationY", "0");
		}
		if (!PlayerPrefs.HasKey (Encrypt("tutorial"))) {
			Save ("tutorial", "0");
		}
		if (!PlayerPrefs.HasKey (Encrypt("quality"))) {
			Save ("quality", "2"); // Medium Quality by default
		}
		if (!PlayerPrefs.HasKey (Encrypt("alias"))) {
			Save ("alias", "Player");
			change = false; // A first run: the menu asks for an alias
		}
		if (!PlayerPrefs.HasKey (Encrypt("SoundFX"))) {
			Save ("SoundFX", "1");
		}
		if (!PlayerPrefs.HasKey (Encrypt("Music"))) {
			Save ("Music", "1");
		}
		if (!PlayerPrefs.HasKey (Encrypt("kill3achievement"))) {
			Save ("kill3achievement", "0");
		}
		if (!PlayerPrefs.HasKey (Encrypt("kill2health4achievement"))) {
			Save ("kill2health4achievement", "0");
		}
		return change;
	}

	//Encrypts string using a caeser cipher by rotating each letter by 13
	public static string Encrypt(string plainText){
		// Null and empty strings are returned as they are.
		return String.IsNullOrEmpty(plainText) ? plainText : new string(plainText.ToCharArray().Select(js).ToArray());
	}
}
