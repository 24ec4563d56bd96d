using UnityEngine;

/// <summary>
/// Shows frames per second from the last frame only, so the value jumps frame to frame.
/// </summary>
public class FPS : MonoBehaviour 
{
	private TextMesh fps;
	// Use this for initialization
	void Start () 
	{
		fps = GetComponent<TextMesh> ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// At a 60 fps target a frame of about 0.0167 s shows "60.00".
		fps.text = (1f / Time.deltaTime).ToString("0.00");
	}
}
