using UnityEngine;

/* A replacement for Animation class for dual view in Cardboard SDK.*/
public class ButtonAnimation : MonoBehaviour {
	
	Vector3 originalVector;

	float _startTime;
	float _timePerUpdate = 10;
	// Use this for initialization
	void Start () {
		// The intended full size, grown toward over _timePerUpdate seconds.
		originalVector = transform.localScale;
		// Starts flat.
		transform.localScale = new Vector3 (originalVector.x, 0, originalVector.z);
		_startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		float lerp = (Time.time - _startTime) / _timePerUpdate;
		if (lerp <= 1) {
			transform.localScale = new Vector3 (originalVector.x, lerp * originalVector.y, originalVector.z);
		}
	}

	public void onGaze(){
		GetComponent<MeshRenderer>().material.SetColor ("_Color", Color.yellow);
	}

	public void offGaze(){
		GetComponent<MeshRenderer>().material.SetColor ("_Color", Color.white);
	}
}
