using UnityEngine;

/// <summary>
/// On the tutorial's asteroids (tag MiniAsteroid): a laser hit takes the asteroid out of the scene,
/// Died tells the radar it is gone and Done records that the radar placed its death marker.
/// </summary>
public class ExplodeAsteroid : MonoBehaviour {

	private bool died;
	private bool done;

	// The object stays, inactive, so the radar can still read where it was.
	public void Hit(){
		died = true;
		gameObject.SetActive (false);
	}

	public bool Died {
		get { return died; }
	}

	public bool Done {
		get { return done; }
		set { done = value; }
	}
}
