using UnityEngine;

/// <summary>
/// Fades the material in by raising "_Alpha" 0.1 per second until it passes 0.5, about five
/// seconds.
/// </summary>
public class ScreenAnimation : MonoBehaviour {


	private float alpha;
	// Use this for initialization
	void Start () {
		alpha = 0f;
	}
	
	// Update is called once per frame
	void Update () {
		if (alpha <= .5f) {
			GetComponent<MeshRenderer> ().material.SetFloat ("_Alpha", alpha);
			alpha += .1f * Time.deltaTime;
		}
	}
}
