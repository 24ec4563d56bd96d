/*
 * Animates the RectTransform's x and y scale toward 1 or 0 over 0.3 seconds; ScaleCircleBackground
 * picks the target and restarts the ramp from the last scale written.
 */
using UnityEngine;

public class CircleScaler : MonoBehaviour {

	private float xyCurrentScale = 0;
	private float xyStartScaleTime;
	private float xyDestinationScale;
	private static float xyScaleTime = 0.3f;

	private float xyLerp;
	private float xyFinalScale;

	// Use this for initialization
	void Start () {
		xyCurrentScale = 0;
	}

	// Update is called once per frame
	void Update () {
		// Capped at 1, so the scale is still written and holds the target once the ramp ends; 0.15
		// s into scaling up from 0 gives lerp 0.5 and scale 0.5.
		xyLerp = Mathf.Min (1, (Time.time - xyStartScaleTime) / xyScaleTime);
		if (xyLerp <= 1) {
			xyFinalScale = (xyLerp * xyDestinationScale) + ((1 - xyLerp) * xyCurrentScale);
			transform.GetComponent<RectTransform>().localScale = new Vector3 (xyFinalScale, xyFinalScale, 1);
		}
	}

	public void ScaleCircleBackground(bool direction)
	{
		if (direction) 
		{
			Debug.Log ("Scaling Up");
			xyDestinationScale = 1;
			xyStartScaleTime = Time.time;
			xyCurrentScale = xyFinalScale;
		} 
		else
		{
			Debug.Log ("Scaling Down");
			xyDestinationScale = 0;
			xyStartScaleTime = Time.time;
			xyCurrentScale = xyFinalScale;
		}
	}
}
