/*
 * Logs every collision, and sends collision damage to the GameContoller on the GameManager object
 * when the hit object is tagged LevelCollider.
 */
using UnityEngine;

public class ColliderScript : MonoBehaviour {

	GameObject gameManager;

	// Use this for initialization
	void Start () {
		gameManager = GameObject.Find ("GameManager");
	}

	void OnCollisionEnter(Collision col){
		Debug.Log ("You crashed into: " + col.gameObject.name + " | Tag: " + col.gameObject.tag);
		if (col.gameObject.tag == "LevelCollider") {
			gameManager.GetComponent<GameContoller>().CollisionDamage();
		}
	}
}
