/*
 * Animates a UI element's horizontal scale toward 1 or 0 over 0.2 seconds each time
 * ScaleCircleBackground is called. Once the scale drops below 0.05 the element collapses fully.
 */
using UnityEngine;

public class OvalScaler : MonoBehaviour {
	
	float xyCurrentScale;

	float xyStartScaleTime;

	float xyDestinationScale;
	float xyLerp;

	float xyFinalScale;
	static float xyScaleTime = 0.2f;

	void Start () {
		xyCurrentScale = 0;
	}
	
	// Update is called once per frame
	void Update () {
		xyLerp = Mathf.Min (1, (Time.time - xyStartScaleTime) / xyScaleTime);
		if (xyLerp <= 1) {
			// For example, 0.1 s into scaling up from 0 the blend is 0.5, so the width scale
			// becomes 0.5. Starting from xyFinalScale lets a reversal mid-animation continue from
			// the current width.
			xyFinalScale = xyLerp * xyDestinationScale + (1 - xyLerp) * xyCurrentScale;
			if (xyFinalScale < 0.05f){
				GetComponent<RectTransform> ().localScale = new Vector3 (0, 0, 1);
			}else{
				GetComponent<RectTransform> ().localScale = new Vector3 (xyFinalScale, 1, 1);
			}
		}
	}

	public void ScaleCircleBackground(bool direction){
		if(direction){
			Debug.Log ("Scaling Up");
			xyStartScaleTime = Time.time;
			xyDestinationScale = 1.0f;
			xyCurrentScale = xyFinalScale;
		}else{
			Debug.Log ("Scaling Down");
			xyStartScaleTime = Time.time;
			xyDestinationScale = 0.0f;
			xyCurrentScale = xyFinalScale;
		}
	}
}
