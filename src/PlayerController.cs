/*
 * Flies the local player's ship and handles what happens to it. Start attaches the Cardboard
 * camera rig to the ship and reads saved settings. Update moves the ship forward while flying is
 * enabled, steering by head pose or on-screen input, and fades the boundary barrier in as the ship
 * moves away from it. Trigger contacts report crashes and damage, and Die hands control to
 * PostDeathContoller.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

	GameObject gameManager;
	private Quaternion rot;
	Vector3 axis;
	float angle;
	float speed;
	private bool rotate;
	public Transform camTransform;
	GameObject cardboard;
	private bool fly;

	private bool crashed;
	private string alias;
    private bool isVREnabled;

	public Transform rightGunPointer;
	public Transform leftGunPointer;

	GameObject barrier;

	private CardboardAudioSource alertSound;
	private CardboardAudioSource crashSound;
	private CardboardAudioSource musicLeft;
	private CardboardAudioSource musicRight;
	private CardboardAudioSource zapSound;
	private bool canPlaySound = true;

	// Use this for initialization
	void Start () {
		cardboard = GameObject.Find ("CardboardMain");
		cardboard.transform.position = camTransform.position;
		cardboard.transform.rotation = camTransform.rotation;
		// Matching the rig's pose and then parenting it under camTransform makes the head-mounted
		// view follow the ship.
		cardboard.transform.parent = camTransform;
		gameManager = GameObject.Find ("GameManager");
		barrier = GameObject.Find("Barrier");
		rotate = true;
		fly = false;
		crashed = false;

		alertSound = transform.FindChild("AudioAlert").GetComponent<CardboardAudioSource>();
		crashSound = transform.FindChild("AudioCrash").GetComponent<CardboardAudioSource>();
		zapSound = transform.FindChild("AudioZap").GetComponent<CardboardAudioSource>();
		musicLeft = transform.FindChild("MusicLeft").GetComponent<CardboardAudioSource>();
		musicRight = transform.FindChild("MusicRight").GetComponent<CardboardAudioSource>();

		alias = GameSaver.Instance.Load ("alias");
        // Settings are stored as strings. Only "1" turns VR steering on, and only "0" mutes music
        // or sound effects, so any other value keeps the default.
        if (GameSaver.Instance.Load("VR") == "1")
        {
            isVREnabled = true;
        }
        else
        {
            isVREnabled = false;
        }

		if (GameSaver.Instance.Load ("Music") == "0") {
			musicLeft.mute = true;
			musicRight.mute = true;
		}
		if (GameSaver.Instance.Load ("SoundFX") == "0") {
			canPlaySound = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (fly) {
			Fly ();
		}

		BarrierAlphaChange ();
		//added for fps
		GameObject.Find ("FPS").GetComponent<TextMesh> ().text = (1.0f / Time.deltaTime).ToString("0.00");
	}

	private void Fly(){
        //read chosen preference VR or normal
        if(isVREnabled)
        { 
            rot = Cardboard.SDK.HeadPose.Orientation;
            rot.ToAngleAxis(out angle, out axis);
            // The head rotation, as an angle and axis, turns the ship by a twentieth of that angle
            // each frame about the same axis. For example, 40 degrees gives 2 degrees per frame.
            if (angle < 20.0f) {
                speed = 1.0f;
            } else {
                speed = angle / 20.0f;
            }
            if (rotate) {
                transform.rotation *= Quaternion.AngleAxis (angle / 20.0f, axis);
            }
            // In both modes the ship moves 32 units per second along its own forward direction.
            transform.localPosition += Time.deltaTime * 32f * transform.forward;
        }else
        {
            //use fingertilt to fly
            float rotateX = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal");
            float rotateY = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical");
            float rotateZ = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Tilt");
            // Inputs are applied as Euler angles in degrees on top of the current rotation, so a
            // held input keeps turning the ship every frame.
            transform.rotation = transform.rotation * Quaternion.Euler(new Vector3(-rotateY, rotateX, -rotateZ));
            transform.localPosition += Time.deltaTime * 32f * transform.forward;
        }
	}

	private void BarrierAlphaChange(){
		float alpha = 0.0f;
		// Within 180 units of the barrier it is fully transparent. Beyond that, alpha grows by 1
		// per 40 units and is capped at 1, so 200 units gives 0.5 and 220 or more gives 1.
		if (Vector3.Magnitude (transform.position - barrier.transform.position) < 180.0f) {
			alpha = 0.0f;
		} else {		
			alpha = (Vector3.Magnitude(transform.position - barrier.transform.position) - 180.0f) / 40f;
			if(alpha > 1.0f){
				alpha = 1.0f;
			}
		}
		barrier.GetComponent<Renderer> ().material.SetFloat ("_Alpha", alpha);
	}

	public void Die(){
		GameObject.Find("Ship_UI").SetActive(false);
		GameObject.Find ("Sphere").SetActive (false);
		TrailRenderer[] particles = GetComponentsInChildren<TrailRenderer> ();
		foreach (TrailRenderer par in particles) {
			par.enabled = false;
		}
		// The crashed flag tells PostDeathContoller whether death came from hitting the level.
		// Disabling this component then stops flying and barrier updates.
		this.gameObject.GetComponent<PostDeathContoller> ().enabled = true;
		this.gameObject.GetComponent<PostDeathContoller> ().Crashed = crashed;
		this.GetComponent<PlayerController> ().enabled = false;
		if (canPlaySound) {
			alertSound.Play ();
		}
	}

	public void StartGame(){
		gameManager.GetComponent<GameContoller>().SetMultiplayerReady(true);
		fly = true;
	}

	public void SetRotate(bool rot){
		rotate = rot;
	}

	public void SetFly(bool choice){
		fly = choice;
	}

	public void TakeDamage(int dmg){
		this.GetComponent<HealthController> ().TakeDamage (dmg);
		Handheld.Vibrate ();
	}

	public void Recentre(){
		Cardboard.SDK.Recenter ();
	}

	void OnTriggerEnter(Collider col){
		Debug.Log ("You crashed into: " + col.gameObject.name);
		if (col.gameObject.tag == "LevelCollider") {
			// The crash report and damage happen only while alive, so contacts after death only
			// play sounds.
			if(!GetComponent<HealthController>().isDead()){
				GameObject.Find ("CrashText").GetComponent<TextMesh> ().text = "Crashed";
				crashed = true;
				gameManager.GetComponent<GameContoller>().SendMyKill(false);
				gameManager.GetComponent<GameContoller>().CollisionDamage();
			}
			if (canPlaySound) {
				crashSound.Play ();
				alertSound.Stop ();
			}
		} else if (col.gameObject.tag == "BarrierCollider" || col.gameObject.tag == "ShipCollider") {
					if(!GetComponent<HealthController>().isDead()){
						GameObject.Find ("CrashText").GetComponent<TextMesh> ().text = "Crashed";
						// Barrier and ship contacts do damage like a level hit but leave the
						// crashed flag false.
						crashed = false;
						gameManager.GetComponent<GameContoller>().SendMyKill(false);
						gameManager.GetComponent<GameContoller>().CollisionDamage();
					}
					if(col.gameObject.tag == "BarrierCollider" && canPlaySound){
						zapSound.Play();
					}
					if(col.gameObject.tag == "ShipCollider" && canPlaySound){
						 crashSound.Play ();
					}
				}

	}

	public string Alias {
		get {
			return alias;
		}
	}

}
