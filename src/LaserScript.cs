using UnityEngine;

public class LaserScript : MonoBehaviour {

	private Vector3 startPos;

	public void SetLength(Vector3 start, Vector3 end){
		GetComponent<LineRenderer> ().enabled = true;
		startPos = start;
		GetComponent<LineRenderer> ().SetPosition (0, start);
		GetComponent<LineRenderer> ().SetPosition (1, end);
	}

	// Update is called once per frame
	void Update () {
		GetComponent<LineRenderer> ().SetPosition (0, startPos);
		// Moves the tail 2 units forward per frame so the beam seems to travel toward its fixed
		// end.
		startPos += 2f * transform.forward;
	}
}
