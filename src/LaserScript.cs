using UnityEngine;

public class LaserScript : MonoBehaviour {

	private Vector3 startPos;
	private Vector3 endPos;

	public void SetLength(Vector3 start, Vector3 end){
		GetComponent<LineRenderer> ().enabled = true;
		startPos = start;
		endPos = end;
		GetComponent<LineRenderer> ().SetPosition (0, start);
		GetComponent<LineRenderer> ().SetPosition (1, end);
	}

	// Update is called once per frame
	void Update () {
		GetComponent<LineRenderer> ().SetPosition (0, startPos);
		// Moves the tail 120 units a second toward the fixed end, so the beam seems to travel
		// there, and stops it at the end.
		startPos += Vector3.ClampMagnitude (endPos - startPos, 120f * Time.deltaTime);
	}
}
