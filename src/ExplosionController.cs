using UnityEngine;

public class ExplosionController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		// Grows by 20% every frame, so the growth rate depends on the frame rate.
		transform.localScale = 1.2f * transform.localScale;
	}
}
