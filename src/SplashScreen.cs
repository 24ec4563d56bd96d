/*
 * Shows the splash scene for 2.5 seconds, then loads build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
		Invoke ("LoadMenu", 2.5f);
	}

	private void LoadMenu(){
		SceneManager.LoadScene (1);
	}
}
