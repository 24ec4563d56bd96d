/*
 * Toggles the local player's ready state on each click, colours the label cyan when ready and
 * white otherwise, and reports each change to GameContoller. Gaze events tint the button yellow
 * while it is looked at.
 */
using UnityEngine;

public class StartButton : MonoBehaviour {
	public GameObject player;

	private GameObject manager;
	private static Color maxColor =new Color(0.07450981f,0.8745098f,0.9254902f);
	private bool ready;
	// Use this for initialization
	void Start () {
		manager = GameObject.Find ("GameManager");
	
	}

	public void onClick(){
		// Each click flips the state, so a second click withdraws readiness.
		ready = !ready;
		if (ready) {
			GetComponent<TextMesh> ().color = maxColor;
			manager.GetComponent<GameContoller> ().sendMyStatus (true);
		} else {
			GetComponent<TextMesh> ().color = Color.white;
			manager.GetComponent<GameContoller> ().sendMyStatus (false);

		}
	}

	public void onGaze(){
		GetComponent<MeshRenderer> ().material.SetColor ("_Color", Color.yellow);
	}
	public void offGaze(){
		GetComponent<MeshRenderer> ().material.SetColor ("_Color", Color.white);
	}

	public bool Ready {
		get { return ready; }
	}
	
}
