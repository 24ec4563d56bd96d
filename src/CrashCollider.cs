/*
 * A trigger hit by an object tagged "LevelCollider" plays the crash sound and calls
 * TimeManager.Die.
 */
using UnityEngine;

public class CrashCollider : MonoBehaviour 
{
	public CardboardAudioSource crashAudio;

	void OnTriggerEnter(Collider col)
	{
		Debug.Log ("Collision: " + col.gameObject.name );
		if (col.gameObject.tag == "LevelCollider") 
		{
			crashAudio.Play ();
			GameObject.Find ("TimeManager").GetComponent<TimeManager> ().Die();
		}
	}
}
