/*
 * Finishes the run: a Player-tagged collider entering this trigger calls ReceiveEndGame on the
 * TimeManager object.
 */
using UnityEngine;

public class EndTimeTrial : MonoBehaviour {

	GameObject manager;

	// Use this for initialization
	void Start () {

		manager = GameObject.Find ("TimeManager");
	}
	

	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag=="Player")
		{
			manager.GetComponent<TimeManager> ().ReceiveEndGame ();

		}
	}
}
