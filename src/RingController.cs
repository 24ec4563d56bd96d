/*
 * Ring gate: a Player-tagged collider passing through reports the ring to TimeManager, spins it at
 * 180 degrees per second for two seconds, and plays each idle clip in AudioList if both sound
 * settings allow.
 */
using UnityEngine;
using System.Collections.Generic;

public class RingController : MonoBehaviour {
	
	GameObject manager;
	bool rotate;
	public List<CardboardAudioSource> AudioList;

	bool canPlay = true;

	// Use this for initialization
	void Start () {
		manager = GameObject.Find ("TimeManager");
		canPlay = GameObject.Find ("Player").GetComponent<FreeShipController> ().PlaySoundFX;
	}

	void Update()
	{
		if (rotate) 
		{
			transform.RotateAround (transform.position, transform.forward, Time.deltaTime * 180f);
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag=="Player")
		{
			manager.GetComponent<TimeManager> ().passedThrough (gameObject);

			rotate = true;

			// Invoked by name, so renaming StopRotation would stop the spin from ending.
			Invoke ("StopRotation", 2);

			if (canPlay) 
			{
				foreach (CardboardAudioSource audio in AudioList) 
				{
					if (!audio.isPlaying && manager.GetComponent<TimeManager> ().CanPlay) 
					{
						audio.Play ();
					}
				}
			}

		}
	}

	void StopRotation()
	{
		rotate = false;
	}
}
