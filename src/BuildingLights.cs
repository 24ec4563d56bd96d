/*
 * Keeps the object facing the same way as m_Camera and loops its material's "_Alpha", fading from
 * 1 to 0 and back in from 0 to 1, with each ramp lasting lerpTime seconds.
 */
using UnityEngine;

public class BuildingLights : MonoBehaviour 
{
	public Camera m_Camera;

	private float startTime;
	private bool isIncreasing;
	private bool done;
	private float lerpTime = 1f;

	void Start () 
	{
		isIncreasing = false;
		done = true;
	}
	
	void Update () 
	{
		transform.LookAt (transform.position + m_Camera.transform.rotation * Vector3.forward, m_Camera.transform.rotation * Vector3.up);
		// done restarts the ramp clock on the frame after a ramp finishes, so each fade starts at
		// lerp 0.
		if (done) 
		{
			startTime = Time.time;
			done = false;
		}
		if (!isIncreasing) 
		{
			done = false;
			float lerp = (Time.time - startTime)/lerpTime;
			if (lerp <= 1)
			{
				GetComponent<MeshRenderer> ().material.SetFloat ("_Alpha", 1.0f - lerp);
			}
			else 
			{
				done = true;
				isIncreasing = true;
			}
		} 
		else
		{
			done = false;
			float lerp = (Time.time - startTime)/lerpTime;
			if (lerp <= 1)
			{
				GetComponent<MeshRenderer> ().material.SetFloat ("_Alpha", lerp);
			}
			else 
			{
				done = true;
				isIncreasing = false;
			}
		}
	}
}
