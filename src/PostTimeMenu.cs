/*
 * Fills the results panel when spawned with rings passed out of total, raw seconds, missed rings
 * and adjusted time, which adds 2 seconds per missed ring; posts the adjusted time and saves it as
 * "bestTime" when lower. Buttons load scenes through TimeManager.
 */
using UnityEngine;

public class PostTimeMenu : MonoBehaviour {

	public TextMesh ringsText;
	public TextMesh timeText;
	public TextMesh penalty;
	public TextMesh adjusted;

	private GameObject manager;

	private static string leaderboardID = "YOUR_ADJUSTED_TIME_LEADERBOARD_ID";
	// Use this for initialization
	void Start () 
	{
		manager = GameObject.Find ("TimeManager");

		ringsText.text = manager.GetComponent<TimeManager> ().RingsPassed.ToString () + "/" + manager.GetComponent<TimeManager> ().RingSize.ToString ();
		timeText.text = manager.GetComponent<TimeManager>().Seconds.ToString("0.00");
		penalty.text = manager.GetComponent<TimeManager> ().Fails.ToString () + " X 2";
		// 40.5 s with 3 missed rings shows 46.50, and 46 is posted after the int cast truncates.
		float adjustedTime = manager.GetComponent<TimeManager> ().Seconds + (2 * manager.GetComponent<TimeManager> ().Fails);
		adjusted.text = adjustedTime.ToString ("0.00");

		MultiplayerController.Instance.PostScore(leaderboardID, (int)adjustedTime);

		// The saved "bestTime" must parse as a float for this check.
		if (adjustedTime < float.Parse(GameSaver.Instance.Load ("bestTime"))) {
			GameSaver.Instance.Save ("bestTime", adjustedTime.ToString());
			manager.GetComponent<TimeManager> ().NewRecord ();
		}
	}
	

	public void OnClick()
	{
		manager.GetComponent<TimeManager> ().MainMenu ();
	}

	public void Retry()
	{
		manager.GetComponent<TimeManager> ().Reload ();
	}
}
