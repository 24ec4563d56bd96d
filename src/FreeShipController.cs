/*
 * Flies the player ship. Start reads the saved "VR", "Music" and "SoundFX" settings to choose
 * head-tilt or on-screen stick steering and to mute music, but nothing moves until StartGame sets
 * fly and starts the TimeManager clock. Each frame Fly turns the ship from input and pushes it
 * forward at thrust, while Update ramps thrust between 25 and 50 after each boost toggle.
 * TimeManager calls UpdateUI to swap the HUD texture and tints.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class FreeShipController : MonoBehaviour {

	private Quaternion rot;
    private Vector3 axis;
	private float angle;
	private float speed;
	private bool rotate;
	private bool fly;
	/// <summary>
	/// Current forward speed in units per second; Update blends it between normalthrust and
	/// turboThrust whenever boost is toggled.
	/// </summary>
	private float thrust = 25f;
	private float normalthrust = 25f;
	private float turboThrust = 50f;
	/// <summary>
	/// Seconds for the ramp up to turbo; decelerateTime is the ramp back down.
	/// </summary>
	private float accelerateTime = 2f;
	private float decelerateTime = 0.5f;

    private GameObject manager;
    private GameObject UI;
	private int ringsPassed;
	private int ringListSize;

	private static Color highColor = new Color ((20f / 255f), (236f / 255f), (178f / 255f));
	private static Color midColor = new Color ((236f / 255f), (223f / 255f), (20f / 255f));
	private static Color lowColor = new Color ((236f / 255f), (71f / 255f), (20f / 255f));

	public GameObject turboText;
	public GameObject jet;

	public CardboardAudioSource musicLeft;
	public CardboardAudioSource musicRight;

	private bool isVREnabled;
	CardboardHead head;
	public TextMesh VRHelpText;

	private bool playSoundFX = true;

	// Use this for initialization
	void Start()
	{
		// Settings come back as strings; only an exact "1" turns on VR steering, and any other
		// value selects stick control.
		if (GameSaver.Instance.Load ("VR") == "1") 
		{
			isVREnabled = true;
			GameObject.Find ("MobileSingleStickControl").SetActive (false);
		}
		else 
		{
			isVREnabled = false;
			// Without VR the head camera stops tracking, so the view follows the ship alone, and
			// the gaze reticle and VR help text are hidden.
			head = GameObject.Find ("Head").GetComponent<CardboardHead> ();
			head.trackPosition = false;
			head.trackRotation = false;
			GameObject.Find ("Reticle").GetComponent<MeshRenderer>().enabled = false;
			VRHelpText.text = string.Empty;
		}
			
		// Only an exact "0" mutes; any other saved value leaves music on.
		if (GameSaver.Instance.Load ("Music") == "0") 
		{
			musicLeft.mute = true;
			musicRight.mute = true;
		}

		if (GameSaver.Instance.Load ("SoundFX") == "0") 
		{
			playSoundFX = false;
		}

		rotate = true;
		fly = false;
		manager = GameObject.Find ("TimeManager");
        UI = GameObject.Find("Ship_UI");
		ringsPassed = 0;
	}
	
	// Update is called once per frame
	void Update () {

		if (fly) {
			Fly ();
		}

		// The boost ramp runs every frame, even before flying starts. With boost toggled at 10 s,
		// at 11 s lerp is 0.5, thrust is 25·0.5 + 50·0.5 = 37.5 and the turbo text alpha is 0.5;
		// once lerp passes 1 the block is skipped and thrust keeps its last value.
		if (isThrusted) 
		{
			float lerp = (Time.time - shiftTime) / accelerateTime;
			if (lerp <= 1) 
			{
				thrust = normalthrust * (1f - lerp) + turboThrust * lerp;
				turboText.GetComponent<MeshRenderer> ().material.SetFloat ("_Alpha", lerp);
			}
		} 
		else 
		{
			// Slowing is four times faster: 0.25 s after boost is switched off lerp is 0.5 and
			// thrust is again 37.5.
			float lerp = (Time.time - shiftTime) / decelerateTime;
			if (lerp <= 1) 
			{
				thrust = normalthrust * lerp + turboThrust * (1f - lerp);
				turboText.GetComponent<MeshRenderer> ().material.SetFloat ("_Alpha", 1f - lerp);
			}
		}
	}

	void Fly()
	{
		
		if (isVREnabled) 
		{
			// Head pose as angle and axis; the ship turns angle/20 degrees per frame about that
			// axis in its own frame, so a 40-degree head tilt turns it 2 degrees each frame.
			rot = Cardboard.SDK.HeadPose.Orientation;
			rot.ToAngleAxis (out angle, out axis);
			if (angle < 20) {
				speed = 1;
			} else {
				speed = angle / 20;
			}
			if (rotate) {
				transform.rotation *= Quaternion.AngleAxis (angle / 20, axis);
			}

			// Forward motion is scaled by deltaTime, so speed is thrust units per second at any
			// frame rate.
			transform.localPosition += Time.deltaTime * thrust * transform.forward;

			// Each trigger flips boost and restamps shiftTime, so Update's ramp starts again from
			// the moment of the toggle.
			if (Cardboard.SDK.Triggered) 
			{
				isThrusted = !isThrusted;
				if (isThrusted) 
				{
					shiftTime = Time.time;
				} 
				else 
				{
					shiftTime = Time.time;
				}
			}


		} else 
		{
			// Stick vertical pitches, horizontal yaws and tilt rolls, applied in the ship's own
			// frame as degrees per frame rather than per second; boost makes turning 1.5 times
			// sharper.
			float mobileHorizontal = CrossPlatformInputManager.GetAxis ("Horizontal");
			float mobileVertical = CrossPlatformInputManager.GetAxis ("Vertical");
			float mobileTilt = CrossPlatformInputManager.GetAxis ("Tilt");

			if (CrossPlatformInputManager.GetButtonDown ("Boost")) 
			{
				isThrusted = !isThrusted;
				if (isThrusted)
				{
					shiftTime = Time.time;
				} 
				else
				{
					shiftTime = Time.time;
				}
			}

			if (isThrusted)
			{
				transform.rotation *= Quaternion.Euler (1.5f * new Vector3 (-mobileVertical, mobileHorizontal, -mobileTilt));
			}
			else
			{
				transform.rotation *= Quaternion.Euler (new Vector3 (-mobileVertical, mobileHorizontal, -mobileTilt));
			}

			transform.localPosition += Time.deltaTime * thrust * transform.forward;
		}
	}

	public void ScaleOvalBackground(bool direction)
	{
		
	}

	/// <summary>
	/// Called by FreeFlyStart; until then Fly never runs and the TimeManager clock is not started.
	/// </summary>
	public void StartGame()
	{
		fly = true;
		manager.GetComponent<TimeManager> ().StartGame ();
	}

	public void SetRotate(bool rot)
	{
		rotate = rot;
	}

	/// <summary>
	/// Boost state and the time of the last toggle, shared by Update's ramp and Fly's input
	/// handling.
	/// </summary>
	private bool isThrusted;
	private float shiftTime;

	/// <summary>
	/// Picks the HUD texture "UI_&lt;Max|High|Mid|Low&gt;_&lt;stage&gt;" from ring progress and
	/// elapsed seconds. Stages split the ring count by integer division: with 12 rings, 0–4 passed
	/// is stage 0, 5–8 stage 1, 9–11 stage 2 and all 12 stage 3. Time bands are (0,15] Max, (15,30]
	/// High, (30,45] Mid and (45,60] Low. Max keeps the current tint, and a time of 0 or above 60
	/// changes nothing.
	/// </summary>
	public void UpdateUI()
	{
		ringsPassed = manager.GetComponent<TimeManager> ().RingsPassed;
		ringListSize = manager.GetComponent<TimeManager> ().RingSize;

		float time = manager.GetComponent<TimeManager> ().Seconds;

		if (ringsPassed >= 0 && ringsPassed <= ringListSize / 3) 
		{
			if (time <= 15 && time > 0) 
			{
				Texture img = Resources.Load ("UI_Max_0") as Texture;
				UI.GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", img);
			} 
			else if (time <= 30 && time > 15) 
			{
				Texture img = Resources.Load ("UI_High_0") as Texture;
				UI.GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", img);
				turboText.GetComponent<MeshRenderer> ().material.color = highColor;
				jet.GetComponent<MeshRenderer> ().material.color = highColor;
			}
			else if (time <= 45 && time > 30) 
			{
				Texture img = Resources.Load ("UI_Mid_0") as Texture;
				UI.GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", img);
				turboText.GetComponent<MeshRenderer> ().material.color = midColor;
				jet.GetComponent<MeshRenderer> ().material.color = midColor;
			}
			else if (time <= 60 && time > 45) 
			{
				Texture img = Resources.Load ("UI_Low_0") as Texture;
				UI.GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", img);
				turboText.GetComponent<MeshRenderer> ().material.color = lowColor;
				jet.GetComponent<MeshRenderer> ().material.color = lowColor;
			}

		} 
		else if (ringsPassed > ringListSize / 3 && ringsPassed <= 2 * ringListSize / 3) 
		{
			if (time <= 15 && time > 0)
			{
				Texture img = Resources.Load ("UI_Max_1") as Texture;
				UI.GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", img);
			} 
			else if (time <= 30 && time > 15) 
			{
				Texture img = Resources.Load ("UI_High_1") as Texture;
				UI.GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", img);
				turboText.GetComponent<MeshRenderer> ().material.color = highColor;
				jet.GetComponent<MeshRenderer> ().material.color = highColor;
			}
			else if (time <= 45 && time > 30) 
			{
				Texture img = Resources.Load ("UI_Mid_1") as Texture;
				UI.GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", img);
				turboText.GetComponent<MeshRenderer> ().material.color = midColor;
				jet.GetComponent<MeshRenderer> ().material.color = midColor;
			}
			else if (time <= 60 && time > 45) 
			{
				Texture img = Resources.Load ("UI_Low_1") as Texture;
				UI.GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", img);
				turboText.GetComponent<MeshRenderer> ().material.color = lowColor;
				jet.GetComponent<MeshRenderer> ().material.color = lowColor;
			}

		} 
		else if (ringsPassed > 2 * ringListSize / 3 && ringsPassed < ringListSize) 
		{
			if (time <= 15 && time > 0) 
			{
				Texture img = Resources.Load ("UI_Max_2") as Texture;
				UI.GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", img);
			} 
			else if (time <= 30 && time > 15)
			{
				Texture img = Resources.Load ("UI_High_2") as Texture;
				UI.GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", img);
				turboText.GetComponent<MeshRenderer> ().material.color = highColor;
				jet.GetComponent<MeshRenderer> ().material.color = highColor;
			}
			else if (time <= 45 && time > 30) 
			{
				Texture img = Resources.Load ("UI_Mid_2") as Texture;
				UI.GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", img);
				turboText.GetComponent<MeshRenderer> ().material.color = midColor;
				jet.GetComponent<MeshRenderer> ().material.color = midColor;
			}
			else if (time <= 60 && time > 45) 
			{
				Texture img = Resources.Load ("UI_Low_2") as Texture;
				UI.GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", img);
				turboText.GetComponent<MeshRenderer> ().material.color = lowColor;
				jet.GetComponent<MeshRenderer> ().material.color = lowColor;
			}

		} 
		else if (ringsPassed == ringListSize) 
		{
			if (time <= 15 && time > 0) 
			{
				Texture img = Resources.Load ("UI_Max_3") as Texture;
				UI.GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", img);
			} 
			else if (time <= 30 && time > 15) 
			{
				Texture img = Resources.Load ("UI_High_3") as Texture;
				UI.GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", img);
				turboText.GetComponent<MeshRenderer> ().material.color = highColor;
				jet.GetComponent<MeshRenderer> ().material.color = highColor;
			}
			else if (time <= 45 && time > 30) 
			{
				Texture img = Resources.Load ("UI_Mid_3") as Texture;
				UI.GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", img);
				turboText.GetComponent<MeshRenderer> ().material.color = midColor;
				jet.GetComponent<MeshRenderer> ().material.color = midColor;
			}
			else if (time <= 60 && time > 45) 
			{
				Texture img = Resources.Load ("UI_Low_3") as Texture;
				UI.GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", img);
				turboText.GetComponent<MeshRenderer> ().material.color = lowColor;
				jet.GetComponent<MeshRenderer> ().material.color = lowColor;
			}

		}
	}

	public void Recentre()
	{
		Cardboard.SDK.Recenter ();
	}

	/// <summary>
	/// Called by TimeManager at the end of a run or a crash to remove the turbo text.
	/// </summary>
	public void GameEnded()
	{
		Destroy (turboText);
	}

	public bool PlaySoundFX
	{
		get
		{
			return playSoundFX;
		}
	}
}
