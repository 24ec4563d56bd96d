/*
 * Draws radar arrows for every "Enemy" object inside a sphere on the local player. Setup must run
 * before Update does anything: it creates one pointer per enemy, and Update then pairs pointer x
 * with enemy x every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.Multiplayer;

public class Radar : MonoBehaviour {


	public Transform center;
	public GameObject pointer;
	private List<GameObject> pointerList;
	private List<GameObject> enemyList;
	private int length;
	private Quaternion antiRot;

	public GameObject localPlayer;
	private bool initialized;
	// Use this for initialization
	void Start () {
		antiRot = center.transform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
		if (initialized) {
			for (int x = 0; x < pointerList.Count; x++) {
				// The world offset is divided by 2500 and clamped to 0.15: an enemy 300 units away
				// sits at 0.12, and one 1000 away is held at the rim, 0.15.
				pointerList [x].transform.localPosition = Vector3.ClampMagnitude ((enemyList [x].transform.position - localPlayer.transform.position) / 2500, .15f);
				pointerList [x].transform.localRotation = enemyList [x].transform.rotation;
			}
			// Restores the world rotation captured in Start, so the sphere keeps a fixed
			// orientation while the ship turns.
			center.transform.rotation = antiRot;
		}
	}

	//done only when the match has started
	public void Setup(){
		GameObject[] enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		//setup enemy list
		foreach (GameObject i in enemies) {
			length++;
		}
		enemyList = new List<GameObject> (length);
		foreach (GameObject i in enemies) {
			enemyList.Add (i);
		}
		//setup arrow list
		pointerList = new List<GameObject> (length);
		for (int x = 0; x < length; x++) {
			pointerList.Add (Instantiate (pointer, center.position, center.rotation) as GameObject);
			pointerList [x].transform.parent = center;

		}

		initialized = true;
	}
}
