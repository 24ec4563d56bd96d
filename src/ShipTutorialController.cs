/*
 * Drives the player's ship in the tutorial scene. It reads saved settings to choose VR or touch
 * controls, and it flies and fires once TutorialGuide enables that through CanFly and CanShoot.
 * Three practice counters (shots fired, rings passed, asteroids destroyed) each move the dashboard
 * texture through the same three stages. When a counter reaches its last stage, PauseGame calls
 * back into the guide to end the exercise. A radar sphere shows arrows for the tutorial asteroids
 * and replaces each arrow with a marker once its asteroid dies.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.CrossPlatformInput;

public class ShipTutorialController : MonoBehaviour
{
	Quaternion  rot;
	Vector3 axis;
	float angle;
	float speed;
	private bool rotate;
	private bool fly;
	public GameObject laser;
	private bool canShoot;
	public Transform rightNozzel;
	public Transform leftNozzel;
	private bool fireSide;
	public GameObject particle;
	private GameObject manager;
	public CardboardAudioSource leftLaserSound;
	public CardboardAudioSource rightLaserSound;
	public CardboardAudioSource audioLeft;
	public CardboardAudioSource audioRight;
	private bool soundFX = true;
	private int range = 400;
	private GameObject UI;
	private int numberOfRingsPassed;
	private int numberOfShots;
	private int numOfAsteroidsDestroyed;

	private bool isVREnabled;
	private CardboardHead head;

	public TutorialGuide guide;

	public Transform center;
	private GameObject[] pointerList;
	private GameObject[] asteroidList;
	private Quaternion antiRot;
	public GameObject pointer;

	public GameObject deathMarker;

	void Start ()
	{
		// Saved settings are strings, and only "1" turns VR on. Any other value takes the non-VR
		// path, which switches Cardboard rendering off and freezes head tracking so the single
		// camera simply follows the ship.
		if (GameSaver.Instance.Load ("VR") == "1") {
			isVREnabled = true;
			GameObject.Find ("MobileSingleStickControl").SetActive (false);
			if (GameSaver.Instance.Load ("bloom") == "1") {
				GameObject.Find ("Main Camera Right").GetComponent<BloomOptimized> ().enabled = true;
				GameObject.Find ("Main Camera Left").GetComponent<BloomOptimized> ().enabled = true;
			}
		} else {
			isVREnabled = false;
			Cardboard.SDK.VRModeEnabled = false;
			head = GameObject.Find ("Head").GetComponent<CardboardHead> ();
			head.trackPosition = false;
			head.trackRotation = false;
			GameObject.Find ("Reticle").GetComponent<MeshRenderer> ().enabled = false;
			if (GameSaver.Instance.Load ("bloom") == "1") {
				GameObject.Find ("Main Camera").GetComponent<BloomOptimized> ().enabled = true;
			}
		
		}
		// Music and sound effects stay on unless they are saved as "0".
		if (GameSaver.Instance.Load ("Music") == "0") {
			audioLeft.mute=true;
			audioRight.mute=true;
		}
		if (GameSaver.Instance.Load ("SoundFX") == "0") {
			soundFX = false;
		}

		// Rotation is allowed, but flight and firing stay off until the guide's Play step enables
		// them.
		rotate = true;
		fly = false;
		canShoot = false;
		manager = GameObject.Find ("TimeManager");
		UI = GameObject.Find ("Ship_UI");
		// The "MiniAsteroid" objects must already be in the scene, because SetupRadar collects
		// them only here.
		SetupRadar ();
	}

	void Update ()
	{

		if (fly) {
			Fly ();
		}

		if (canShoot) {
			if (isVREnabled) {
				if (Cardboard.SDK.Triggered) {
					Shoot ();
				}

			} else {
				if (CrossPlatformInputManager.GetButtonDown ("Fire")) {
					Shoot ();
				}
			}
		}

		if (Cardboard.SDK.BackButtonPressed) {
			// The back button leaves to build index 1, the same scene ExitGame loads.
			SceneManager.LoadScene (1);
		}

		UpdateRadar ();
	}

	void Fly ()
	{
		if (isVREnabled) {
			// The head orientation is split into an angle and an axis, and the ship turns about
			// that axis by a twentieth of the angle each frame. A head turned 40 degrees adds 2
			// degrees per frame, and a centred head gives no turn.
			rot = Cardboard.SDK.HeadPose.Orientation;
			
			rot.ToAngleAxis (out angle, out axis);
		
			if (angle < 20)
				speed = 1f;
			else
				speed = angle / 20;
			if (rotate)
				transform.rotation *= Quaternion.AngleAxis (angle / 20, axis);
			transform.localPosition += Time.deltaTime * 25 * transform.forward;
		
		} else {
			float h = CrossPlatformInputManager.GetAxis ("Horizontal");
			float v = CrossPlatformInputManager.GetAxis ("Vertical");
			float tilt = CrossPlatformInputManager.GetAxis ("Tilt");
			// Axis values are used directly as degrees per frame: vertical pitches, horizontal
			// yaws and tilt rolls.
			transform.rotation *= Quaternion.Euler (new Vector3 (-v, h, -tilt));
			transform.localPosition += Time.deltaTime * 25 * transform.forward;
		}
	
	}
		
	void Shoot ()
	{
		// Shots alternate between nozzles: when fireSide is true the right nozzle fires and the
		// flag flips to false, so successive shots go right, left, right.
		RaycastHit hit;
	
		if (fireSide) {
			if (soundFX)
				rightLaserSound.Play ();
			// Rays reach 400 units; a miss still draws a full-length beam along the nozzle's
			// forward direction.
			if (Physics.Raycast (rightNozzel.position, rightNozzel.forward, out hit, range)) {
			
				CreateLaser (rightNozzel, hit.point);
				CreateParticle (hit.point, hit.normal);

				//check to see if we hit asteroid
				if (hit.transform.gameObject.tag == "MiniAsteroid") {
					// A MiniAsteroid hit is counted here as well, so during the asteroid exercise
					// both the shot counter and the asteroid counter set the same dashboard
					// texture.
					hit.transform.gameObject.GetComponent<ExplodeAsteroid> ().Hit (); //bypass normal hit
					DestroyedAsteroid ();
				}

			} else {
				CreateLaser (rightNozzel, rightNozzel.position + range * rightNozzel.forward);
			}
			fireSide = false;
		} else {
			if (soundFX)
				leftLaserSound.Play ();
			if (Physics.Raycast (leftNozzel.position, leftNozzel.forward, out hit, range)) {
			
				CreateLaser (leftNozzel, hit.point);
				CreateParticle (hit.point, hit.normal);

				//check to see if we hit asteroid
				if (hit.transform.gameObject.tag == "MiniAsteroid") {
					hit.transform.gameObject.GetComponent<ExplodeAsteroid> ().Hit (); //bypass normal hit
					DestroyedAsteroid ();
				}


			} else {
				CreateLaser (leftNozzel, leftNozzel.position + range * leftNozzel.forward);
			}
			fireSide = true;
		}
		// Shot counts above three leave the texture unchanged; ResetScore resets the texture but
		// not this count.
		numberOfShots++;
		if (numberOfShots == 1) {
			//move to yellow
			Texture t = Resources.Load ("UI_Max_1") as Texture;
			UI.GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", t);
		} else if (numberOfShots == 2) {
			//move to red
			Texture t = Resources.Load ("UI_Max_2") as Texture;
			UI.GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", t);
		} else if (numberOfShots == 3) {
			Texture t = Resources.Load ("UI_Max_3") as Texture;
			UI.GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", t);
			// The third shot ends the shooting exercise after 0.3 seconds, which leaves the last
			// beam visible.
			Invoke ("PauseGame", .3f);
		}
	}

	void CreateLaser (Transform start, Vector3 end)
	{
		GameObject go = Instantiate (laser, start.position, start.rotation) as GameObject;
		go.GetComponent<LaserScript> ().SetLength (start.position, end);
		// Beams and impact effects both remove themselves after one second.
		Destroy (go, 1f);
	}

	void CreateParticle (Vector3 point, Vector3 normal)
	{
		// Turns the effect's up axis onto the surface normal, so it faces away from the surface
		// that was hit.
		GameObject go = Instantiate (particle, point, Quaternion.FromToRotation (Vector3.up, normal)) as GameObject;
		Destroy (go, 1);
	}

	/// <summary>
	/// Maps rings passed to dashboard stages: the first ring changes nothing, rings 2, 3 and 4 set
	/// stages 1 to 3, and the fourth ring pauses the exercise after one second.
	/// </summary>
	private void RingGame ()
	{
		//show progress to user
		if (numberOfRingsPassed == 2) {
			//move from white to yellow
			Texture t = Resources.Load ("UI_Max_1") as Texture;
			UI.GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", t);
		} else if (numberOfRingsPassed == 3) {
			//move from yellow to red
			Texture t = Resources.Load ("UI_Max_2") as Texture;
			UI.GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", t);
		} else if (numberOfRingsPassed == 4) {
			Texture t = Resources.Load ("UI_Max_3") as Texture;
			UI.GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", t);
			//pause at the end
			Invoke ("PauseGame", 1f);
		}
		
	}

	/// <summary>
	/// Hands control back to TutorialGuide.StopPlaying, which advances the step and turns flying
	/// and shooting off.
	/// </summary>
	private void PauseGame ()
	{
		guide.StopPlaying ();
	}

	public void ResetScore ()
	{
		//move to white
		Texture t = Resources.Load ("UI_Max_0") as Texture;
		UI.GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", t);
	}





	public bool CanFly {
		set { fly = value; }
	}

	public bool CanRotate {
		set { rotate = value; }
	}

	public bool CanShoot {
		set { canShoot = value; }
	}

	//not static
	public void Recentre ()
	{
		// Recentres the Cardboard view and then tells the guide, which advances only while it is
		// on its recenter step.
		Cardboard.SDK.Recenter ();
		guide.Recentered ();
	}

	void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.tag == "Ring") {
			PassedRing ();
		}
	}

	public void PassedRing ()
	{
		numberOfRingsPassed++;
		RingGame ();
	}

	public void DestroyedAsteroid ()
	{
		numOfAsteroidsDestroyed++;
		// The first, second and third destroyed asteroids set stages 1 to 3, and the third ends
		// the exercise after one second.
		if (numOfAsteroidsDestroyed == 1) {
			//move to yellow
			Texture t = Resources.Load ("UI_Max_1") as Texture;
			UI.GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", t);
		} else if (numOfAsteroidsDestroyed == 2) {
			//move to red
			Texture t = Resources.Load ("UI_Max_2") as Texture;
			UI.GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", t);
		} else if (numOfAsteroidsDestroyed == 3) {
			Texture t = Resources.Load ("UI_Max_3") as Texture;
			UI.GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", t);
			Invoke ("PauseGame", 1f);
		}

	}

	public void ExitGame ()
	{
		// Marks the tutorial as done in the saved settings before leaving.
		GameSaver.Instance.Save ("tutorial", "1");
		SceneManager.LoadScene (1);
	}

	private void SetupRadar ()
	{
		//get all asteroids
		asteroidList = new GameObject[3];
		int i = 0;
		foreach (GameObject ast in GameObject.FindGameObjectsWithTag("MiniAsteroid")) {
			Debug.Log ("Asteroid Found");
			asteroidList [i] = ast;
			i++;
		}
		//setup arrow list
		pointerList = new GameObject[asteroidList.Length];
		for (int x = 0; x < asteroidList.Length; x++) {
			pointerList [x] = Instantiate (pointer, center.position, center.rotation) as GameObject;
			pointerList [x].transform.parent = center;
			pointerList [x].transform.localPosition = Vector3.ClampMagnitude ((asteroidList [x].transform.position - center.transform.position) / 2500, .15f);
			// An angle of 0 gives the identity rotation whatever the axis, so each pointer starts
			// aligned with the center.
			pointerList [x].transform.localRotation = Quaternion.AngleAxis (0, asteroidList [x].transform.position - transform.position);

		}
			
		antiRot = center.transform.rotation;
	}

	private void UpdateRadar ()
	{
		for (int x = 0; x < asteroidList.Length; x++) {
			// Each slot moves through three states. While the asteroid is alive, its arrow tracks
			// it. Just after it dies, the arrow is swapped once for a death marker and Done is set
			// so the swap does not repeat. Once done, the marker keeps following the asteroid's
			// position and rotation.
			if (!asteroidList [x].GetComponent<ExplodeAsteroid> ().Died) {
				pointerList [x].transform.localPosition = Vector3.ClampMagnitude ((asteroidList [x].transform.position - center.transform.position) / 2500, .15f);
				pointerList [x].transform.localRotation = Quaternion.AngleAxis (0, asteroidList [x].transform.position - transform.position);
			} else if (!asteroidList [x].GetComponent<ExplodeAsteroid> ().Done) {
				Destroy (pointerList [x]);
				pointerList [x] = Instantiate (deathMarker, center.position, center.rotation) as GameObject;
				pointerList [x].transform.parent = center;
				asteroidList [x].GetComponent<ExplodeAsteroid> ().Done = true;
			} else {
				//keep asteroid in the same place
				pointerList [x].transform.localPosition = Vector3.ClampMagnitude ((asteroidList [x].transform.position - center.transform.position) / 2500, .15f);
				pointerList [x].transform.localRotation = asteroidList [x].transform.rotation;
			}
			
		}
		
		// Restores the rotation captured after setup, so the sphere keeps its world orientation
		// while the ship turns.
		center.transform.rotation = antiRot;
	}
}
