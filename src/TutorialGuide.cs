/*
 * Steps the player through the tutorial text, using one of two scripts chosen by the saved "VR"
 * setting. index is the current step: NextIndex moves it and shows that step's text, and Hiding
 * shows only the Next, Back and Play buttons the step allows. Play hands control to
 * ShipTutorialController through StartPlaying, and the ship calls StopPlaying when an exercise is
 * finished, which advances past it. Die and Retry handle a crash.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialGuide : MonoBehaviour {
	/// <summary>
	/// The VR script has 17 steps, with exercises at indices 6, 10 and 15.
	/// </summary>
	private static string[] guideTextArray={"Welcome to Starboard\nTap the trigger on Next\nto select it",
		"Look at the recenter\nbutton on the bottom",
		"Pulling the cardboard\ntrigger will recalibrate\nyour display",
		"Test it out",
		"Your ship flys\nat a constant speed",
		"To steer the ship\ngaze in the direction\nyou want to turn and\nthe ship will fly in that direction",
		"Practice by flying\nthrough the rings",
		"Great",
		"Now lets pratice\nfiring",
		"Tap the trigger\non your cardboard to\nshoot",
		"Try shooting",
		"Look at the radar\nIt's the sphere\nin the dash",
		"The center\nrepresents your location",
		"The arrows\nrepresent the location\nof your enemies",
		"In this case\nit's a few asteroid",
		"Try blasting them\n with your laser",
		"Well Done"
	};
	/// <summary>
	/// The non-VR script has 15 steps, with exercises at indices 4, 8 and 13.
	/// </summary>
	private static string[] guideTextArrayNonVR={"Welcome to Starboard\nTap on Next\nto continue",
		"Your ship flys\nat a constant speed",
		"To steer the ship\nuse the left thumbstick",
		"The right thumbstick\nwill tilt the ship",
		"Practice by flying\nthrough the rings",
		"Great",
		"Now lets pratice\nfiring",
		"Tap the fire\nbutton to shoot",
		"Try shooting",
		"Look at the radar\nIt's the sphere\nin the dash",
		"The center\nrepresents your location",
		"The arrows\nrepresent the location\nof your enemies",
		"In this case\nit's a few asteroid",
		"Try blasting them\n with your laser",
		"Well Done"
	};

	public GameObject instruction;
	public GameObject play;
	public GameObject next;
	public GameObject back;
	public GameObject exit;
	public GameObject retryButton;
	/// <summary>
	/// One index serves whichever script is active. It is never clamped, so only the buttons Hiding
	/// shows keep it inside the array.
	/// </summary>
	private int index;
	private int guideSize;
	public GameObject player;
	private bool isVREnabled=true;
	// Use this for initialization
	void Start () {
		// Only a saved "0" selects the non-VR script; any other value keeps the VR default.
		if (GameSaver.Instance.Load ("VR") == "0") {
			isVREnabled = false;
			guideSize = guideTextArray.Length;
			instruction.GetComponent<TextMesh> ().text = guideTextArrayNonVR [0];
		} else {
			guideSize = guideTextArrayNonVR.Length;
			instruction.GetComponent<TextMesh> ().text = guideTextArray [0];
		}
		Hiding ();
	}

	private void Hiding(){
		// Play appears only on exercise steps, where Next is hidden. Back is hidden on the first
		// step and on each step that follows an exercise or the recenter step (VR 0, 4, 7, 11;
		// non-VR 0, 5, 9), so the player cannot go back into finished practice. The last step
		// shows only Exit.
		if (isVREnabled) {
			if (index == 0) {
				play.SetActive (false);
				back.SetActive (false);
				next.SetActive (true);
			} else if (index == 1) {
				play.SetActive (false);
				back.SetActive (true);
				next.SetActive (true);
			} else if (index == 2) {
				play.SetActive (false);
				back.SetActive (true);
				next.SetActive (true);
			} else if (index == 3) {
				play.SetActive (false);
				back.SetActive (true);
				// Step 3 hides Next because the player advances by recentering, which calls
				// Recentered.
				next.SetActive (false);
			} else if (index == 4) {
				play.SetActive (false);
				back.SetActive (false);
				next.SetActive (true);
			} else if (index == 5) {
				play.SetActive (false);
				back.SetActive (true);
				next.SetActive (true);
			} else if (index == 6) {
				play.SetActive (true);
				back.SetActive (true);
				next.SetActive (false);
			} else if (index == 7) {
				play.SetActive (false);
				back.SetActive (false);
				next.SetActive (true);
			} else if (index == 8) {
				play.SetActive (false);
				back.SetActive (true);
				next.SetActive (true);
			} else if (index == 9) {
				play.SetActive (false);
				back.SetActive (true);
				next.SetActive (true);
			} else if (index == 10) {
				play.SetActive (true);
				back.SetActive (true);
				next.SetActive (false);
			} else if (index == 11) {
				play.SetActive (false);
				back.SetActive (false);
				next.SetActive (true);
			} else if (index == 12) {
				play.SetActive (false);
				back.SetActive (true);
				next.SetActive (true);
			} else if (index == 13) {
				play.SetActive (false);
				back.SetActive (true);
				next.SetActive (true);
			} else if (index == 14) {
				play.SetActive (false);
				back.SetActive (true);
				next.SetActive (true);
			} else if (index == 15) {
				play.SetActive (true);
				back.SetActive (true);
				next.SetActive (false);
			} else if (index == 16) {
				exit.SetActive (true);
				play.SetActive (false);
				back.SetActive (false);
				next.SetActive (false);
			}
		} else {
			if (index == 0) {
				play.SetActive (false);
				back.SetActive (false);
				next.SetActive (true);
			} else if (index == 1 ) {
				play.SetActive (false);
				back.SetActive (true);
				next.SetActive (true);
			} else if (index == 2 ) {
				play.SetActive (false);
				back.SetActive (true);
				next.SetActive (true);
			} else if (index == 3 ) {
				play.SetActive (false);
				back.SetActive (true);
				next.SetActive (true);
			} else if (index == 4) {
				play.SetActive (true);
				back.SetActive (true);
				next.SetActive (false);
			} else if (index == 5) {
				play.SetActive (false);
				back.SetActive (false);
				next.SetActive (true);
			} else if (index == 6) {
				play.SetActive (false);
				back.SetActive (true);
				next.SetActive (true);
			} else if (index == 7) {
				play.SetActive (false);
				back.SetActive (true);
				next.SetActive (true);
			} else if (index == 8) {
				play.SetActive (true);
				back.SetActive (true);
				next.SetActive (false);
			} else if (index == 9) {
				play.SetActive (false);
				back.SetActive (false);
				next.SetActive (true);
			} else if (index == 10) {
				play.SetActive (false);
				back.SetActive (true);
				next.SetActive (true);
			} else if (index == 11) {
				play.SetActive (false);
				back.SetActive (true);
				next.SetActive (true);
			} else if (index == 12) {
				play.SetActive (false);
				back.SetActive (true);
				next.SetActive (true);
			} else if (index == 13) {
				play.SetActive (true);
				back.SetActive (true);
				next.SetActive (false);
			} else if (index == 14) {
				play.SetActive (false);
				exit.SetActive (true);
				back.SetActive (false);
				next.SetActive (false);
			}
		}
	}

	/// <summary>
	/// true moves one step forward and false one step back; the text is read from the active script
	/// before the buttons are updated.
	/// </summary>
	public void NextIndex(bool isForward){
		if (isForward) {
			index++;
		} else {
			index--;
		}
		Debug.Log ("Index" + index.ToString());
		if (isVREnabled) {
			instruction.GetComponent<TextMesh> ().text = guideTextArray [index];
		} else {
			instruction.GetComponent<TextMesh> ().text = guideTextArrayNonVR [index];
		}
		Hiding ();
	}
	//called when play button is hit
	public void StartPlaying(){
		//hide ui
		play.SetActive(false);
		back.SetActive(false);
		next.SetActive(false);
		instruction.SetActive (false);
		// Each exercise enables only what it needs: flying for the ring step, shooting for the
		// firing step, and both for the asteroid step. Any other index enables nothing.
		if (isVREnabled) {
			if (index == 6) {
				player.GetComponent<ShipTutorialController> ().CanFly = true;
			} else if (index == 10) {
				player.GetComponent<ShipTutorialController> ().CanShoot = true;
			} else if (index == 15) {
				player.GetComponent<ShipTutorialController> ().CanFly = true;
				player.GetComponent<ShipTutorialController> ().CanShoot = true;
			}
		} else {
			if (index == 4) {
				player.GetComponent<ShipTutorialController> ().CanFly = true;
			} else if (index == 8) {
				player.GetComponent<ShipTutorialController> ().CanShoot = true;
			} else if (index == 13) {
				player.GetComponent<ShipTutorialController> ().CanFly = true;
				player.GetComponent<ShipTutorialController> ().CanShoot = true;
			}
		}
		// Resets the dashboard texture so each exercise starts at stage 0.
		player.GetComponent<ShipTutorialController> ().ResetScore ();

	}

	public void StopPlaying(){
		//move on to next
		NextIndex (true);
		instruction.SetActive (true);
		player.GetComponent<ShipTutorialController> ().CanFly = false;
		player.GetComponent<ShipTutorialController> ().CanShoot = false;
		Hiding ();
	}

	public void EndGame(){
		player.GetComponent<ShipTutorialController> ().ExitGame ();
	}

	public void Recentered(){
		// Only the recenter practice step advances; recentering on any other step leaves it
		// unchanged.
		if (index == 3) {
			NextIndex (true);		
		}
	}

	public void Retry(){
		// Reloads build index 3 to restart the run.
		SceneManager.LoadScene (3);
	}
	public void Die(){
		//print a crashe text
		Handheld.Vibrate();
		instruction.SetActive(true);
		instruction.GetComponent<TextMesh> ().text = "Crashed";
		instruction.GetComponent<TextMesh> ().color = Color.red;

		//disable controls
		player.GetComponent<ShipTutorialController> ().CanFly = false;
		player.GetComponent<ShipTutorialController> ().CanShoot = false;
		//hide other uibuttons, show exit and retry
		play.SetActive(false);
		exit.SetActive(false);
		back.SetActive(false);
		next.SetActive(false);
		retryButton.SetActive(true);
	}
}
