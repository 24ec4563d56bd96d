using UnityEngine;

public class EarthRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Spins about its own forward axis at one degree per second.
		transform.RotateAround (transform.position, transform.forward, Time.deltaTime * 1f);
		
	}
}
