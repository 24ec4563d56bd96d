/*
 * Start button: onClick begins flight through the player's FreeShipController, then destroys
 * itself and the HelpText and DescriptionText objects; gaze events tint it yellow or white.
 */
using UnityEngine;

public class FreeFlyStart : MonoBehaviour {

	public GameObject player;

	public void onClick()
	{
		player.GetComponent<FreeShipController> ().StartGame ();
		
		Destroy (gameObject);
		Destroy (GameObject.Find ("HelpText"));
		Destroy (GameObject.Find ("DescriptionText"));
	}

	public void onGaze()
	{
		GetComponent<MeshRenderer> ().material.SetColor ("_Color", Color.yellow);
	}

	public void offGaze()
	{
		GetComponent<MeshRenderer> ().material.SetColor ("_Color", Color.white);
	}
}
