/*
 * After the local player dies, drifts the ship forward while slowly turning it toward the world
 * origin, and lets the player move the Cardboard camera rig between the cockpit cameras of all
 * participants. Start builds an ordered list of participant IDs with the local player first and
 * maps each ID to a camera transform. Each trigger press steps through that list and reparents the
 * rig, and LerpCamera eases it onto the new camera over five seconds. When the game ends, the rig
 * is reparented to the local cockpit once.
 */
using UnityEngine;
using GooglePlayGames.BasicApi.Multiplayer;
using System.Collections.Generic;
using System;

public class PostDeathContoller : MonoBehaviour
{
	private static float rotateTime = 100f;
	private static float lerpTime = 5f;
	private float startTime;
	private bool crashed;
	private Dictionary<string, Transform> camTransforms;
	private List<string> players;
	private int location; //goes from 0-(size of player list), if 0, then this player
	private float startCamLerpTime;

	private GameContoller gameController;
	private Transform cardboardTrasform;
	private bool returnToShip;
	void Start ()
	{
		gameController = GameObject.Find ("GameManager").GetComponent<GameContoller> ();
		cardboardTrasform = GameObject.Find ("CardboardMain").transform;
		startTime = Time.time;
		location = 0;
		// The local ID goes in first so that location 0 means this player's own cockpit; the other
		// participants follow in the order the multiplayer list returns them.
		List<Participant> allPlayers = MultiplayerController.Instance.GetAllPlayers ();
		players = new List<string> (allPlayers.Count);
		string myID = gameObject.GetComponent<HealthController> ().getID ();
		players.Add (myID);
		for (int x = 0; x < allPlayers.Count; x++) {
			if (allPlayers [x].ParticipantId != myID) {
				players.Add (allPlayers [x].ParticipantId);
			}
		}
		camTransforms = new Dictionary<string, Transform> (players.Count);
		camTransforms [gameObject.GetComponent<HealthController> ().getID ()] = gameObject.GetComponent<PlayerController> ().camTransform;
		// Each enemy's EnemyController.myID becomes a key; a participant ID without a matching
		// tagged enemy gets no entry, and cycling onto it would throw on lookup.
		GameObject[] enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		foreach (GameObject i in enemies) {
			camTransforms [i.GetComponent<EnemyController> ().myID] = i.GetComponent<EnemyController> ().camTransform;
		}
	}
	
	void Update ()
	{

		if (!crashed) {
			// scale grows from 0 to 1 over 100 seconds, and each frame lerps from the current
			// rotation, so the turn tightens over time: 10 seconds in, each frame covers about a
			// tenth of the remaining angle.
			float scale = (Time.time - startTime) / rotateTime;
			if (scale <= 1)
				transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.LookRotation (-1 * transform.position), scale);
			// The ship keeps drifting at 30 units per second until a crash or the Crashed setter
			// stops it.
			gameObject.transform.position += Time.deltaTime * 30 * transform.forward;
		}
		if (!gameController.GameOver) {
			if (Cardboard.SDK.Triggered) {
				//keep track of loction and use values to set parent
				if (location < (players.Count - 1))
					location++;
				else {
					location = 0;
				}
				startCamLerpTime = Time.time;
				cardboardTrasform.parent = camTransforms [players [location]];
			}
		}
		LerpCamera ();
	}

	private void LerpCamera ()
	{
		// The start time is reset at every switch, so at 2.5 seconds each frame moves the rig
		// halfway to the target. After 5 seconds easing stops, and only the parent link keeps the
		// rig attached.
		float scale = (Time.time - startCamLerpTime) / lerpTime;
		if (scale <= 1) {
			cardboardTrasform.position = Vector3.Lerp (cardboardTrasform.position, camTransforms [players [location]].position, scale);
			cardboardTrasform.rotation = Quaternion.Lerp (cardboardTrasform.rotation, camTransforms [players [location]].rotation, scale);
		}
		if (gameController.GameOver && !returnToShip) {
			//reset back to cockpit
			startCamLerpTime = Time.time;
			cardboardTrasform.parent = camTransforms [players [0]];
			returnToShip = true;
		}
	}

	public bool Crashed {
		set { crashed = value; }
	}

	void OnTriggerEnter (Collider col)
	{
		Debug.Log ("You crashed into: " + col.gameObject.name);
		// A hit counts as a crash only when it is level geometry and HealthController already
		// reports death.
		if (col.gameObject.tag == "LevelCollider" && GetComponent<HealthController> ().isDead ()) {
			GameObject.Find ("CrashText").GetComponent<TextMesh> ().text = "Destroyed";
			crashed = true;
		}
	}

	public void Result (bool didWin)
	{
		// A loss leaves the crash text as it is.
		if (didWin) {
			GameObject.Find ("CrashText").GetComponent<TextMesh> ().text = "You Won!";
			GameObject.Find ("CrashText").GetComponent<TextMesh> ().color = Color.blue;
		}
	}
}
