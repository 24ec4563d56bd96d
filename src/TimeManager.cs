/*
 * Times one ring course and decides how it ends. Start applies saved sound, VR and bloom settings
 * and counts "Ring"-tagged objects; StartGame maps Ring_1 to Ring_N to a passed flag and starts
 * the clock. Update tracks elapsed seconds, refreshes the ship's HUD once per 15-second band and
 * ends the run past 60 seconds. ReceiveEndGame finishes a run, counting missed rings and spawning
 * results two seconds later; Die handles a crash.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;

public class TimeManager : MonoBehaviour {


	private float _seconds;

	private float startTime;
    private float actualStartTime;
	private float endTime;
    private bool gameReady = false;

	private Dictionary<GameObject, bool> RingList;
	private int ringListSize;
	private int ringsPassed;

	public GameObject postMenu;
	public GameObject crashMenu;
	private GameObject player;
    private GameObject UI;

	public TextMesh crashedDisplay;
	public TextMesh helpText;

	/// <summary>
	/// Each flag makes RunGame call UpdateUI only once per time band.
	/// </summary>
	private bool low = false;
	private bool mid = false;
	private bool high = false;

	public GameObject smoke;

	/// <summary>
	/// Rings still unpassed when EndGame runs; PostTimeMenu adds 2 seconds for each.
	/// </summary>
	private int numOfFails = 0;

	private bool canPlaySFX = true;

	string leaderboard = "YOUR_TIME_LEADERBOARD_ID";

	void Awake()
	{
		Application.targetFrameRate = 60;
		QualitySettings.vSyncCount = 0;
	}

	// Use this for initialization
	void Start () 
	{
		Application.targetFrameRate = 60;
		QualitySettings.vSyncCount = 0;

		if (GameSaver.Instance.Load ("Music") == "1") 
		{
			GameObject.Find ("MusicLeft").GetComponent<CardboardAudioSource> ().Play ();
			GameObject.Find ("MusicRight").GetComponent<CardboardAudioSource> ().Play ();
		}
		if (GameSaver.Instance.Load ("SoundFX") == "0") 
		{
			canPlaySFX = false;
		}

		if (Cardboard.SDK.NativeDistortionCorrectionSupported)
		{
			Debug.Log ("Using native distortion");
		}
		startTime = Time.time;
		gameReady = false;
		
		// StartGame looks rings up as Ring_1 to Ring_N with N from this count, so each such name
		// must exist, since a null key makes the dictionary indexer throw.
		ringListSize = GameObject.FindGameObjectsWithTag ("Ring").Length;

		if (GameSaver.Instance.Load ("VR") == "1") 
		{
			Cardboard.SDK.VRModeEnabled = true;

			if (GameSaver.Instance.Load("bloom") == "1")
			{
				GameObject.Find ("Main Camera Right").GetComponent<BloomOptimized> ().enabled = true;
				GameObject.Find ("Main Camera Left").GetComponent<BloomOptimized> ().enabled = true;
			}
		} else 
		{
			Cardboard.SDK.VRModeEnabled = false;
			if (GameSaver.Instance.Load ("bloom") == "1") 
			{
				GameObject.Find ("Main Camera").GetComponent<BloomOptimized> ().enabled = true;
			}
			helpText.text = string.Empty;
		}
	}

	public void StartGame()
	{
		helpText.text = string.Empty;

		RingList = new Dictionary<GameObject, bool> (ringListSize);
		for(int i = 1; i <= ringListSize; i++)
		{
			RingList[GameObject.Find("Ring_" + i.ToString())] = false;
		}
		ringsPassed = 0;
		player = GameObject.Find("Player");
        UI = GameObject.Find("Ship_UI");
        actualStartTime = Time.time;
        gameReady = true;
	}
	
	// Update is called once per frame
	void Update () {

        if (gameReady)
        {
            RunGame();
        }

		// The back button loads scene 1 through MainMenu, and the second check also saves
		// menuLocationX "2" before loading it.
		if (Cardboard.SDK.BackButtonPressed) {
			MainMenu ();
		}

		if (Cardboard.SDK.BackButtonPressed) 
		{
			GameSaver.Instance.Save ("menuLocationX", "2");
			UnityEngine.SceneManagement.SceneManager.LoadScene (1);
		}
	}



    void RunGame()
    {

        startTime = Time.time;
        // Elapsed run time; startTime here is just the current time.
        _seconds = startTime - actualStartTime;

        // At 31 s the Mid branch fires, refreshes the HUD and sets mid, so later frames between 30
        // and 45 s do nothing; under 15 s only ring passes refresh it.
        if (Seconds <= 30 && Seconds > 15) 
		{
			if (!high) {
				player.GetComponent<FreeShipController> ().UpdateUI ();
				high = true;
			}
		}
		else if (Seconds <= 45 && Seconds > 30) 
		{
			if (!mid) {
				player.GetComponent<FreeShipController> ().UpdateUI ();
				mid = true;
			}
		}
		else if (Seconds <= 60 && Seconds > 45) 
		{
			if (!low) {
				player.GetComponent<FreeShipController> ().UpdateUI ();
				low = true;
			}
		}
		else if (Seconds > 60) 
		{
			// ReceiveEndGame clears gameReady, so RunGame and this branch stop after one call.
			ReceiveEndGame ();
		}
    }

	public void passedThrough(GameObject ring)
	{
		Debug.Log ("Ring Passed");
		// Passing the same ring again is ignored, so ringsPassed counts distinct rings.
		if (!RingList [ring]) {
			RingList [ring] = true;
			ringsPassed++;
			player.GetComponent<FreeShipController> ().UpdateUI ();
		}
	}

	public void ReceiveEndGame()
	{
		// The clock freezes now at endTime, while EndGame runs two seconds later.
		Invoke ("EndGame", 2f);
		gameReady = false;
		endTime = _seconds;
	}

	void EndGame()
	{
		_seconds = endTime;
		player.GetComponent<FreeShipController> ().GameEnded ();

		MultiplayerController.Instance.PostScore(leaderboard, (int)(endTime * 1000));

		foreach (GameObject ring in GameObject.FindGameObjectsWithTag("Ring")) 
		{
			if (!RingList [ring])
			{
				numOfFails++;
			}
		}

		// Parented to the player so the menu appears at the ship and moves with it; ship control
		// is then disabled.
		GameObject newPostMenu = Instantiate (postMenu, player.transform.position, player.transform.rotation) as GameObject;
		newPostMenu.transform.parent = player.transform;
		player.GetComponent<FreeShipController> ().enabled = false;
		GameSaver.Instance.Save ("menuLocationX", "2");
	}

	public void NewRecord()
	{
		crashedDisplay.text = "New Record";
		crashedDisplay.color = Color.blue;
	}

	/// <summary>
	/// Crash ending: vibrates, hides the HUD, freezes the time, shows smoke and the crash menu;
	/// missed rings are not counted here.
	/// </summary>
	public void Die()
	{
		Handheld.Vibrate ();
		player.GetComponent<FreeShipController> ().GameEnded ();
		gameReady = false;
		UI.SetActive (false);
		endTime = _seconds;
		_seconds = endTime;


		smoke.SetActive (true);
		player.GetComponent<FreeShipController> ().enabled = false;
		Instantiate (crashMenu, player.transform.position, player.transform.rotation);
		crashedDisplay.text = "Crashed";
		GameSaver.Instance.Save ("menuLocationX", "2");
	}

	public void MainMenu()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene (1);
	}

	public void Reload()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene (4);
	}

	public float Seconds
	{
		get
		{
			return _seconds;
		}
	}

	public int RingsPassed
	{
		get
		{
			return ringsPassed;
		}
	}

	public int RingSize
	{
		get
		{
			return ringListSize;
		}
	}

	public int Fails
	{
		get
		{
			return numOfFails;
		}
	}

	public bool CanPlay
	{
		get
		{
			return canPlaySFX;
		}
	}
}
