/*
 * Plays the crash sound and has the tutorial guide end the run when the ship hits level geometry.
 */
using UnityEngine;
  
public class TutorialCrash : MonoBehaviour {
	public CardboardAudioSource crashAudio;


	
	void OnTriggerEnter (Collider col)
	{
		Debug.Log ("Collision: " + col.gameObject.name);
		if (col.gameObject.tag == "LevelCollider") {
			crashAudio.Play();
			GameObject.Find ("Guide").GetComponent<TutorialGuide> ().Die ();
		}
	}
}
