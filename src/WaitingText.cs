/*
 * Shows how many participants are marked ready, for example "Waiting for players 2/4", using the
 * flags in GameContoller.PlayersReady. setText runs at start and is public, so it can be run
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

using GooglePlayGames.BasicApi.Multiplayer;

public class WaitingText : MonoBehaviour {

	GameContoller manager;
	// Use this for initialization
	void Start () {
		manager = GameObject.Find ("GameManager").GetComponent<GameContoller> ();
		setText ();
	}
	public void setText(){

		Dictionary<string,bool> ready = manager.PlayersReady;
		List<Participant> allPlayers = MultiplayerController.Instance.GetAllPlayers ();
		int num = 0;
		for (int x = 0; x < allPlayers.Count; x++) {
			// Every participant ID must be a key in PlayersReady, or this lookup throws.
			if (ready [allPlayers [x].ParticipantId]) {
				num++;
			}
		}
		GetComponent<TextMesh> ().text = "Waiting for players " + num + "/" + allPlayers.Count;
	}

}
