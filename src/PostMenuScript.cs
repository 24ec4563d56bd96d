/*
 * Fills the post-game scoreboard at startup. For each connected participant it writes a display
 * label and kill count into the names and scores text objects at the same index. GoToMainMenu
 * leaves the multiplayer game through the GameContoller.
 */
using UnityEngine;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.Multiplayer;

public class PostMenuScript : MonoBehaviour {

	public List<GameObject> names;
	public GameObject MainMenu;
	public List<GameObject> scores;
	private GameObject gameManager;
	private Dictionary<string, int> killList;
	private Dictionary<string, string> aliasList;

	// Use this for initialization
	void Start () {
		gameManager = GameObject.Find("GameManager");
		killList = gameManager.GetComponent<GameContoller>().GetKillList();
		aliasList = gameManager.GetComponent<GameContoller> ().AliasList;
		List<Participant> playerList = MultiplayerController.Instance.GetAllPlayers();
		int i = 0;
		foreach(Participant player in playerList){
			// The label is the display name's first word, such as Ace from "Ace Pilot". If that
			// word is Player, the stored alias is used instead, or the full display name when the
			// alias is also Player.
			int spaceIndex = player.DisplayName.IndexOf(" ");
			string firstName = spaceIndex >= 0 ? player.DisplayName.Substring(0, spaceIndex) : player.DisplayName;
			if(firstName != "Player"){
				names[i].GetComponent<TextMesh>().text = firstName;
				Debug.Log(names[i].GetComponent<TextMesh>().text + " Killed " + killList[player.ParticipantId].ToString() + " Player(s)");
			}else{
				if(aliasList[player.ParticipantId] != "Player"){
					names[i].GetComponent<TextMesh>().text = aliasList[player.ParticipantId];
				}else{
					names[i].GetComponent<TextMesh>().text = player.DisplayName;
				}
				Debug.Log(names[i].GetComponent<TextMesh>().text + " Killed " + killList[player.ParticipantId].ToString() + " Player(s)");
			}
			// Every participant needs a kill-list entry and a slot in both lists, or the
			// dictionary or list indexing throws.
			scores[i].GetComponent<TextMesh>().text = killList[player.ParticipantId].ToString();
			i++;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnGazed(){
	}

	public void OffGaze(){
	}

	public void GoToMainMenu(){
		gameManager.GetComponent<GameContoller>().LeaveMPGame();
	}
}
