/*
 * Drives a remote player's ship from network updates. setLocation stores the current pose as the
 * start and the received pose as the goal, and Update blends between them over a fixed window.
 * Shooting spawns short-lived laser beams from either gun. Damage and death checks go to the
 * HealthController on the same object, and a target marker exists only while the model is on
 * screen.
 */
using UnityEngine;

/*Attached to the pilot game object. It controls the behaviour
 *of the enemy and the updates about the enemy.
 */
public class EnemyController : MonoBehaviour {
	
	Vector3 _startPos; 
	Vector3 _desPos;
	Quaternion _startRot;
	Quaternion _desRot;

	float _lastUpdateTime;
	/// <summary>
	/// Length in seconds of each blend. Once more than 0.16 s has passed since the last
	/// setLocation, Update stops moving the ship until the next update arrives.
	/// </summary>
	float _timePerUpdate = 0.16f;
	public GameObject laser;
	public Transform rightGunPointer;
	public Transform leftGunPointer;
	public string myID;

	private string alias;
	public Transform camTransform;
	public GameObject smoke;
	public GameObject targetPrefab;
	private GameObject myTarget;

	// Use this for initialization
	void Start () {
		_startPos = this.transform.position;
		_startRot = this.transform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
		// For example, 0.08 s after an update lerp is 0.5, which puts the ship halfway along both
		// the path and the rotation.
		float lerp = (Time.time - _lastUpdateTime) / _timePerUpdate;
		
		if (lerp <= 1) {
			transform.position = Vector3.Lerp (_startPos, _desPos, lerp);
			transform.rotation = Quaternion.Slerp (_startRot, _desRot, lerp);
		}
	}

	public void Shoot(bool fireSide, Vector3 end){
		if(fireSide){
			CreateLaser(rightGunPointer, end);
		}else{
			CreateLaser(leftGunPointer, end);
		}
	}

	void CreateLaser(Transform start, Vector3 end){
		GameObject laserInst = Instantiate (laser, start.position, start.rotation) as GameObject;
		laserInst.GetComponent<LaserScript> ().SetLength (start.position, end);
		Destroy (laserInst, 1f);
	}

	public void setLocation(float posX, float posY, float posZ, float rotW, float rotX, float rotY, float rotZ){
		_startPos = this.transform.position;
		_startRot = this.transform.rotation;
		_desPos = new Vector3 (posX, posY, posZ);
		// Unity's Quaternion constructor takes x, y, z, w, so the w value that is passed first
		// goes last here.
		_desRot = new Quaternion (rotX, rotY, rotZ, rotW);
		_lastUpdateTime = Time.time;
	}

	public void TakeDamage(int dmg){
		this.GetComponent<HealthController> ().TakeDamage (dmg);
	}

	public bool isDead(){
		return this.GetComponent<HealthController> ().isDead();
	}

	public void Die(){
		//disable trail Particles
		TrailRenderer[] particles = GetComponentsInChildren<TrailRenderer> ();
		foreach (TrailRenderer par in particles) {
				par.enabled = false;
			
		}
		smoke.SetActive (true);
		smoke.GetComponent<ParticleSystem> ().Play ();
	}

	//If the enemy model is in Cardboards view
	void OnBecameVisible(){
		// The marker is spawned at the object tagged Local and parented to it, then told which
		// enemy transform to follow. OnBecameInvisible destroys it again.
		myTarget = Instantiate(targetPrefab, GameObject.FindGameObjectWithTag("Local").transform.position, GameObject.FindGameObjectWithTag("Local").transform.rotation) as GameObject;
		myTarget.transform.parent = GameObject.FindGameObjectWithTag("Local").transform;
		myTarget.GetComponent<TargetController>().EnemyTransform = this.gameObject.transform;
	}

	//If the enemy model goes out of Cardboards view
	void OnBecameInvisible(){
		Destroy (myTarget);
	}


	public string Alias {
		get {
			return alias;
		}
		set {
			alias = value;
		}
	}

	public Transform CamTrasform {
		get {
			return camTransform;
		}
	}
}
