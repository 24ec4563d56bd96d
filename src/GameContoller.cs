using UnityEngine;
using System;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;

/// <summary>
/// Owns one match. It spawns the players, sends and receives the byte messages over
/// MultiplayerController, tracks readiness, kills and aliases, and ends the game. Every message
/// starts with the protocol version byte and then an ASCII type letter.
/// </summary>
public class GameContoller : MonoBehaviour, MPUpdateListener
{
	public GameObject opponentPrefab;
	public GameObject playerPrefab;
	private GameObject localPlayer;
	public List<Transform> _spawningPoints;
	private bool _multiplayerReady;
	private string _myParticipantId;
	Dictionary<string, EnemyController> _opponentScripts;

	Dictionary<string, bool> playersReady;

	private bool isVREnabled;
	/// <summary>
	/// Ready message is 3 bytes: the version, 'R', then 'T' or 'F'.
	/// </summary>
	private int _readyMessageLength = 3;
	List<byte> _readyMessage;
	GameObject readyButton;
	GameObject statusText;
	TextMesh helpText;

	//Things to do with the Laser
	public GameObject laser;
	private int range = 400;
	/// <summary>
	/// Shoot message is 15 bytes: version, 'S', one side byte (1 = right), then three 4-byte floats
	/// for the end point (2 + 1 + 12).
	/// </summary>
	private int _shootMessageLength = 15;
	List<byte> _shootMessage;
	Transform rightNozzel, leftNozzel;
	bool fireSide;
	public	GameObject particle;
	public LayerMask layerMask;
	/// <summary>
	/// This is only the starting capacity. The damage payload is one byte per character of the
	/// participant ID, so the list grows for longer IDs.
	/// </summary>
	private int _damageMessageLength = 32;
	List<byte> _damageMessage;
	/// <summary>
	/// Update message is 30 bytes: version, 'U', then position x,y,z and rotation w,x,y,z as seven
	/// 4-byte floats (2 + 28). Received updates shorter than this are ignored.
	/// </summary>
	private int _updateMessageLength = 30;
	List<byte> _updateMessage;

	//Current Protocol Version
	private byte _protocolVersion = 1;
	float _nextBroadcastTime; // The next time to send our position towards the other player

	//Game Stat text files
	int deadPlayers;
	Dictionary<string, int> killList;
	/// <summary>
	/// Stat message is 3 bytes: version, 'K', then 'A' for a kill or 'S' for a death.
	/// </summary>
	private int _statMessageLength = 3;
	List<byte> _statMessage;
	public GameObject postMenu;

	private bool gameOver;
	Dictionary<string, string> aliasList;
	/// <summary>
	/// Starting capacity only. The alias message is version, 'A', then one byte per alias
	/// character.
	/// </summary>
	static readonly int _aliasMessageLength = 27;
	List<byte> _aliasMessage;
	private bool canPlayAudio = true;
	public GameObject explosion;

	//Audio Source
	private CardboardAudioSource leftLaserSound;
	private CardboardAudioSource rightLaserSound;

	//Identifiers for Google Play Game Services Leaderboards
	static string killBoard = "YOUR_KILLS_LEADERBOARD_ID";
	static string winBoard = "YOUR_WINS_LEADERBOARD_ID";

	void Awake ()
	{
		//Try and set the frame between 59 and 61
		Application.targetFrameRate = 60;
		// Unity only honours targetFrameRate when vSyncCount is 0.
		QualitySettings.vSyncCount = 0;                       // turns off syncs since Cardboard VR handles the timing
	}

	// Use this for initialization
	void Start ()
	{
		if(Cardboard.SDK.NativeDistortionCorrectionSupported){

		}

		// These buffers are reused for every send, and each sender clears its buffer first.
		_updateMessage = new List<byte>(_updateMessageLength);
		_shootMessage = new List<byte>(_shootMessageLength);
		_damageMessage = new List<byte>(_damageMessageLength);
		_statMessage = new List<byte>(_statMessageLength);
		_readyMessage = new List<byte>(_readyMessageLength);
		_aliasMessage = new List<byte>(_aliasMessageLength);

		//Configures the game based on game settings
		if (GameSaver.Instance.Load("VR") == "1") {
			isVREnabled = true;
			Cardboard.SDK.VRModeEnabled = true;
			GameObject.Find("MobileSingleStickControl").SetActive(false);
			//Sets Bloom in the Player Scene
			if(GameSaver.Instance.Load("bloom") == "1"){
				GameObject.Find("Main Camera Right").GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>().enabled = true;
				GameObject.Find("Main Camera Left").GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>().enabled = true;
			}
		} else {
			isVREnabled = false;
			Cardboard.SDK.VRModeEnabled = false;
			//Removes head Tracking from the Head
			CardboardHead head =  GameObject.Find ("Head").GetComponent <CardboardHead> ();
			head.trackPosition = false;
			head.trackRotation = false;
			GameObject.Find("Reticle").GetComponent<MeshRenderer>().enabled = false;
			//Sets Bloom in the Player Scene
			if(GameSaver.Instance.Load("bloom") == "1"){
				GameObject.Find("Main Camera").GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>().enabled = true;
			}
		}
		if(GameSaver.Instance.Load("SoundFX") == "0"){
			canPlayAudio = false;
		}

		// Must run after the VR flag is set, because setup clears the help text depending on
		// isVREnabled.
		SetupMultiplayerGame();
	}

	/// <summary>
	/// Updates the game like a normal game class and also checks to see if any input was sent from the user interface
	/// </summary>
	void Update ()
	{
		//Starts the game once all players have pushed the button
		if (_multiplayerReady) {

			//Verifies the player hasn't died or the game hasn't ended and that only player movement is being sent before the game begins
			SendPositionMessage ();
			// The position is sent before this check, so peers keep receiving it after we die or
			// the game ends. Only shooting is blocked.
			if (!localPlayer.GetComponent<HealthController> ().isDead () && !gameOver) {
				//Checks for Input between VR and  Mobile Buttons
				if (isVREnabled) {
					if (Cardboard.SDK.Triggered) {
						Shoot ();
					}
				} else if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown ("Fire")) {
					Shoot ();
				}
			}
		}
		// Checked whether or not the match has started, so the player can leave from the waiting
		// screen.
		if (Cardboard.SDK.BackButtonPressed) {
			LeaveMPGame ();
		}
	}

	//Setup the GameScene
	private void SetupMultiplayerGame ()
	{
		//All Objects are useable and variable is in use
		MultiplayerController.Instance.updateListener = this;
		_myParticipantId = MultiplayerController.Instance.GetMyParticipantId ();
		//get the players in the group
		List<Participant> allPlayers = MultiplayerController.Instance.GetAllPlayers ();
		Debug.Log ("Players: " + allPlayers.Count);
		//Dictionaries for the players
		_opponentScripts = new Dictionary<string, EnemyController> (allPlayers.Count - 1);
		aliasList = new Dictionary<string, string> (allPlayers.Count);
		playersReady = new Dictionary<string, bool> (allPlayers.Count);
		killList = new Dictionary<string, int> (allPlayers.Count);

		// Instantiate the player and the enemies
		for (int i = 0; i < allPlayers.Count; i++) {
			string participantId = allPlayers [i].ParticipantId;
			// Spawn points are picked in participant order, so _spawningPoints needs at least as
			// many entries as there are players.
			Transform t = _spawningPoints [i];

			//Spawn the Player
			if (participantId == _myParticipantId) {
				localPlayer = Instantiate (playerPrefab, t.position, t.rotation) as GameObject;

				localPlayer.GetComponent<HealthController> ().SetID (participantId);
				// Provider pointers for the rays
				rightNozzel = localPlayer.GetComponent<PlayerController> ().rightGunPointer;
				leftNozzel = localPlayer.GetComponent<PlayerController> ().leftGunPointer;
				//false = left, true = right
				fireSide = false;
				//Prep killlist for player
				killList [participantId] = 0; // Init
		
			} else { //Spawn the Enemy as an enemy for now.
				GameObject newEnemy = Instantiate (opponentPrefab, t.position, t.rotation) as GameObject;
				newEnemy.GetComponent<HealthController> ().SetID (participantId);
			
				EnemyController enemyScript = newEnemy.GetComponent<EnemyController> ();
				enemyScript.myID = participantId;
				_opponentScripts [participantId] = enemyScript;
				//prep killlist for players
				killList [participantId] = 0; // Init
		
			}
		}
		// Relies on the loop having found our own participant ID; otherwise localPlayer is still
		// null here.
		leftLaserSound = localPlayer.transform.FindChild ("AudioLeft").GetComponent<CardboardAudioSource> ();
		rightLaserSound = localPlayer.transform.FindChild ("AudioRight").GetComponent<CardboardAudioSource> ();

		//Preps the Ready system by creating a slot for each player and assigning False as they are not ready
		for (int i = 0; i < allPlayers.Count; i++) {
			playersReady [allPlayers [i].ParticipantId] = false;
		}
		//Assign the the help text 
		statusText = GameObject.Find ("StatusText");
		readyButton = GameObject.Find ("StartText");
		helpText = GameObject.Find ("HelpText").GetComponent<TextMesh> ();
		if (!isVREnabled) {
			helpText.text = "";
		}
		//Setup Radar
		localPlayer.GetComponent<Radar> ().Setup ();
		//Sends player alias to fellow players
		_aliasMessage.Clear ();
		// Broadcast once during setup. Receivers only accept it before the match starts.
		_aliasMessage.Add (_protocolVersion);
		_aliasMessage.Add ((byte)'A');
		string name = GameSaver.Instance.Load ("alias");
		//Adjusts local leaderboard to contain player alias
		aliasList [_myParticipantId] = name;
		// Each char is cut to its low byte, so only characters up to 255 survive the round trip.
		foreach (char c in name.ToCharArray())
		{
			_aliasMessage.Add ((byte)c);
			Debug.Log (c);
		}
		byte[] m = _aliasMessage.ToArray();
		MultiplayerController.Instance.SendMyUpdate (m);
	}

	//Called whenever a player sends messages
	public void UpdateReceived (string SenderID, byte[] update)
	{
		// Every message needs at least the version byte and the type byte. The version byte is not
		// read here.
		if (update == null || update.Length < 2) {
			return;
		}
		char type = (char)update [1];
		// Before the match starts, only 'R' and 'A' are handled. After it starts, only 'U', 'S',
		// 'D' and 'K' are handled. Any other type is dropped silently.
		if (_multiplayerReady) {
			if (type == 'U') { // Update 
				EnemyController player;
				if (update.Length >= _updateMessageLength && _opponentScripts.TryGetValue (SenderID, out player) && player != null) {
					Vector3 position;
					// Floats start at offset 2 and are 4 bytes apart: position at 2, 6 and 10,
					// rotation at 14, 18, 22 and 26.
					position.x = BitConverter.ToSingle (update, 2);
					position.y = BitConverter.ToSingle (update, 6);
					position.z = BitConverter.ToSingle (update, 10);
			
					Quaternion rotation;
					rotation.w = BitConverter.ToSingle (update, 14);
					rotation.x = BitConverter.ToSingle (update, 18);
					rotation.y = BitConverter.ToSingle (update, 22);
					rotation.z = BitConverter.ToSingle (update, 26);
					player.setLocation (position.x, position.y, position.z,
					                   rotation.w, rotation.x, rotation.y, rotation.z);
				}
			} else if (type == 'S') { // Shoot

				EnemyController laserShooter;
				if (update.Length >= _shootMessageLength && _opponentScripts.TryGetValue (SenderID, out laserShooter) && laserShooter != null) {
					Vector3 endPoint;
					// Byte 2 is the side flag, so the floats start at offset 3.
					endPoint.x = BitConverter.ToSingle (update, 3);
					endPoint.y = BitConverter.ToSingle (update, 7);
					endPoint.z = BitConverter.ToSingle (update, 11);
					bool rightFire = BitConverter.ToBoolean (update, 2);
			
					laserShooter.Shoot (rightFire, endPoint);
				}
			} else if (type == 'D') { //Damage
				// The target ID is every byte after the type, one char per byte, mirroring
				// SendDamageMessage.
				char[] id = new char[update.Length - 2];
				// Receive participant ID
				for (int i = 0; i < id.Length; ++i) {
					id [i] = (char)update [i + 2];
				}
				string participantID = new string (id);

				//Take Damage if the player is our id
				if (participantID == _myParticipantId) {
					localPlayer.GetComponent<PlayerController> ().TakeDamage (1);
				} else { // Pass on the damage to the correct script
					EnemyController enemyScript;
					if (_opponentScripts.TryGetValue (participantID, out enemyScript) && enemyScript != null) {
						enemyScript.TakeDamage (1);
					}
				}
			} else if (type == 'K') { // Keeps track of the other players in the game and eventually passes through to the menu
				if (update.Length < _statMessageLength || !killList.ContainsKey (SenderID)) {
					return;
				}
				// Only 'A' adds a kill. Any other byte is counted as a death.
				char c = (char)update [2];
				if (c == 'A') {
					killList [SenderID]++;
				} else {
					killList [SenderID]--;
				}

			}
			//Set the Game in Waiting Mode to let players click when they are ready
		} else {
			if (type == 'R') {
				// Ready flags from senders that were not in the participant list at setup are
				// ignored.
				if (update.Length < _readyMessageLength || !playersReady.ContainsKey (SenderID)) {
					return;
				}
				//Updates the game status with a variable
				char a = (char)update [2];
				if (a == 'T') {
					playersReady [SenderID] = true;
				} else {
					playersReady [SenderID] = false;
				}
				Debug.Log (SenderID + " is ready: " + update [2]);
				//Run a ready check
				CheckToStartGame ();
				//Recieve the aliases of the other players and begins gathering the aliases into list to use in the leaderboard
			} else if (type == 'A') {
				char[] id = new char[update.Length - 2];
				// Receive participant ID
				for (int i = 0; i < id.Length; ++i) {
					id [i] = (char)update [i + 2];
				}
				string alias = new string (id);
				Debug.Log (alias);
				EnemyController aliasOwner;
				// An alias is stored only for a known opponent. Our own entry is set in
				// SetupMultiplayerGame.
				if (_opponentScripts.TryGetValue (SenderID, out aliasOwner) && aliasOwner != null) {
					aliasOwner.Alias = alias;
					aliasList [SenderID] = alias;
				}
			}
		}

	}

	//Enabled the start of the game  by setting the ready variable to true
	public void SetMultiplayerReady (bool choice)
	{
		_multiplayerReady = choice;
	}

	//Sends a ready message to players and begins message flashes if statement to start the game
	public void sendMyStatus (bool ready)
	{
		// Recorded locally first so the check below counts our own state.
		playersReady [_myParticipantId] = ready;
		_readyMessage.Clear();
		_readyMessage.Add(_protocolVersion);
		_readyMessage.Add((byte)'R');
		if (ready) {
			_readyMessage.Add ((byte)'T');
		} else {
			_readyMessage.Add ((byte)'F');
		}
		byte[] m = _readyMessage.ToArray();
		MultiplayerController.Instance.SendMyUpdate (m);
		CheckToStartGame ();

	}

	//Checks if all players are ready and if they are it destroys:
	//	- the title
	// 	- the status text 
	// 	- the play button
	//	- I also current start the game once the statement is run to avoid seeing above boolean variable
	private void CheckToStartGame ()
	{
		statusText.GetComponent<WaitingText> ().setText ();
		List<Participant> allPlayers = MultiplayerController.Instance.GetAllPlayers ();
		int readyPlayers = 0;
		//checks the ready players to determine if all players are ready
		for (int i = 0; i < allPlayers.Count; ++i) {
			// The indexer throws if a participant has no entry, so playersReady must hold every ID
			// that GetAllPlayers returns.
			if (playersReady [allPlayers [i].ParticipantId]) {
				readyPlayers++;
			}
		}
		//If the ready players is greater than or equal to the number of players it's time to begin
		if (readyPlayers >= allPlayers.Count) {
			Debug.Log ("Starting Game");
			Destroy (statusText);
			Destroy (readyButton);
			_multiplayerReady = true;
			localPlayer.GetComponent<PlayerController> ().SetFly (true);
			helpText.text = "";
		}
	}

	//Helper Method to gather ready players
	public Dictionary<string, bool> PlayersReady {
		get {
			return playersReady;
		}
	}

	//Updates the position of the player's 3d Model / if it exists
	void SendPositionMessage ()
	{
		// At most one update every 0.16 s, which is about 6.25 per second, no matter the frame
		// rate.
		if (Time.time > _nextBroadcastTime) {
			// Create the update data
			_updateMessage.Clear();
			_updateMessage.Add(_protocolVersion);
			_updateMessage.Add((byte)'U');
			// BitConverter uses the platform's byte order, so sender and receiver must share it
			// for the floats to decode.
			_updateMessage.AddRange(BitConverter.GetBytes(localPlayer.transform.position.x));
			_updateMessage.AddRange(BitConverter.GetBytes(localPlayer.transform.position.y));
			_updateMessage.AddRange(BitConverter.GetBytes(localPlayer.transform.position.z));

			_updateMessage.AddRange(BitConverter.GetBytes(localPlayer.transform.rotation.w));
			_updateMessage.AddRange(BitConverter.GetBytes(localPlayer.transform.rotation.x));
			_updateMessage.AddRange(BitConverter.GetBytes(localPlayer.transform.rotation.y));
			_updateMessage.AddRange(BitConverter.GetBytes( localPlayer.transform.rotation.z));
			byte[] m = _updateMessage.ToArray();
			MultiplayerController.Instance.SendMyUpdate (m);
			//Send time incremented about six times per second
			_nextBroadcastTime = Time.time + 0.16f;
		}
	}

	//Shooting function
	void Shoot(){
		//start with the Right Side
		if (fireSide) {
			//play sound
			if(canPlayAudio){
				rightLaserSound.Play ();
			}
			RaycastHit hit;
			if (Physics.Raycast (rightNozzel.position, rightNozzel.forward, out hit, range)) {
				//Check if its a player
				if (hit.transform.gameObject.tag == "ShipCollider") {
					//check, if kill, removed enemy from here and adds it to killing code
					if(hit.transform.parent.gameObject.GetComponent<HealthController>().getHealth() == 1){
						SendMyKill(true);
					}
					hit.transform.parent.gameObject.GetComponent<EnemyController> ().TakeDamage (1);
					SendDamageMessage(hit.transform.parent.gameObject.GetComponent<EnemyController> ().myID);

				}
				SendShootMessage (true, hit.point);
				CreateLaser (rightNozzel, hit.point);
				CreateParticle (hit.point, hit.normal);

			} else {
				// On a miss the beam ends at full range, for example 400 units along the nozzle's
				// forward direction.
				SendShootMessage (true, rightNozzel.position + (range * rightNozzel.forward));
				CreateLaser (rightNozzel, rightNozzel.position + (range * rightNozzel.forward));
			}
			fireSide = false; //change the side next time
		} else { //The Left Side
			if(canPlayAudio){
				leftLaserSound.Play ();
			}
			RaycastHit hit;
			if (Physics.Raycast (leftNozzel.position, leftNozzel.forward, out hit, range)) { 
				//Check if its a player
				if (hit.transform.gameObject.tag == "ShipCollider") {
					//check, if kill, removed enemy from here and adds it to killing code
					if(hit.transform.parent.gameObject.GetComponent<HealthController>().getHealth() == 1){
						SendMyKill(true);
					}
					hit.transform.parent.gameObject.GetComponent<HealthController>().TakeDamage (1);
					SendDamageMessage(hit.transform.parent.gameObject.GetComponent<HealthController> ().getID());

				}
				SendShootMessage (false, hit.point);
				CreateLaser (leftNozzel, hit.point);
				CreateParticle (hit.point, hit.normal);
			} else {
				SendShootMessage (false, leftNozzel.position + (range * leftNozzel.forward));
				CreateLaser (leftNozzel, leftNozzel.position + (range * leftNozzel.forward));
			}
			fireSide = true; //change the side next time

		}
	}

	//Sends the shoot information based to other players to process
	void SendShootMessage(bool side, Vector3 end){
		_shootMessage.Clear();
		_shootMessage.Add(_protocolVersion);
		_shootMessage.Add((byte)'S');
		if (side) {
			_shootMessage.Add ((byte)1);
		} else {
			_shootMessage.Add ((byte)0);
		}
		_shootMessage.AddRange(BitConverter.GetBytes(end.x));
		_shootMessage.AddRange(BitConverter.GetBytes(end.y));
		_shootMessage.AddRange(BitConverter.GetBytes(end.z));
		byte[] m = _shootMessage.ToArray();
		MultiplayerController.Instance.SendMyUpdate (m);
	}

	//Instantiates a laser prefab based on the 
	//	Eyepiece that shot
	//	Where it hit
	//It is destoryed after 1 second
	void CreateLaser(Transform start, Vector3 end){
		// The laser is spawned at the nozzle and stretched to the end point. It removes itself
		// after 1 second.
		GameObject tempLaser = Instantiate (laser, start.position , start.rotation) as GameObject;
		tempLaser.GetComponent<LaserScript> ().SetLength (start.position, end);
		Destroy (tempLaser, 1f);
	}

	//Instantiates a particle prefab based on the 
	//	Point that was hit
	//	Normal of face the was hit
	//It is destoryed after 1 second
	void CreateParticle(Vector3 point, Vector3 normal){
		// Rotates the prefab's up axis onto the surface normal so the effect faces out from the
		// surface that was hit.
		GameObject tempParticle = Instantiate (particle, point, Quaternion.FromToRotation (Vector3.up, normal)) as GameObject;
		Destroy (tempParticle, 1f);
	}

	//Sends a message to another player if it collides to take damage
	void SendDamageMessage(string participantID){
		_damageMessage.Clear();
		_damageMessage.Add(_protocolVersion);
		_damageMessage.Add((byte)'D');
		foreach (char c in participantID.ToCharArray())
		{
			_damageMessage.Add ((byte) c);
		}
		byte[] m = _damageMessage.ToArray();
		MultiplayerController.Instance.SendMyUpdate (m);
	}
		
		
	// The following lines sends messages to the other players 
	// to destroy a prefab of a GameObject
	public void CollisionDamage(){

		// Sends one damage message per health point, so peers remove the same total as we do. The
		// loop only ends if TakeDamage(1) lowers health.
		while(localPlayer.GetComponent<HealthController>().getHealth() > 0){
			SendDamageMessage(_myParticipantId );
			localPlayer.GetComponent<PlayerController>().TakeDamage(1);
		}
	}

	// Instantitates an explosion prefab and destorys the player or a enemy player
	public void Destroy(string Id){
		if (Id == _myParticipantId) {
			localPlayer.GetComponent<PlayerController> ().Die ();
		} else {
			// Id must be a known opponent, or the dictionary indexer throws.
			_opponentScripts [Id].Die ();
			GameObject tempExplosion = Instantiate(explosion, _opponentScripts[Id].transform.position, _opponentScripts[Id].transform.rotation) as GameObject;
			Destroy (tempExplosion, 2f);
		}
	}

	//Helper method to manage a player's stats
	public void SendMyKill(bool isAdd){
		//Adds one when the player gets a killing shot
		if (isAdd) {
			localPlayer.GetComponent<HealthController>().addKill();
			// Our own total in killList mirrors what peers record from the 'K' message below.
			killList [_myParticipantId]++;
			_statMessage.Clear ();
			_statMessage.Add (_protocolVersion);
			_statMessage.Add ((byte)'K');
			_statMessage.Add ((byte)'A');
			byte[] m = _statMessage.ToArray ();
			MultiplayerController.Instance.SendMyUpdate (m);
		} else { //Removes one when the player dies
			killList [_myParticipantId]--;
			_statMessage.Clear ();
			_statMessage.Add (_protocolVersion);
			_statMessage.Add ((byte)'K');
			_statMessage.Add ((byte)'S');
			byte[] m = _statMessage.ToArray ();
			MultiplayerController.Instance.SendMyUpdate (m);
		}
	}

	//Method that checks the status of the game to determine 
	//if the game should end after each destroy
	public void CheckGameState(){
		int dead = 0;
		List <Participant> allPlayers = MultiplayerController.Instance.GetAllPlayers ();
		for (int i = 0; i < allPlayers.Count; i++) {
			if (allPlayers [i].ParticipantId == _myParticipantId) {
				if (localPlayer.GetComponent<HealthController> ().isDead ()) {
					dead++;
				}
			} else {
                if (_opponentScripts[allPlayers [i].ParticipantId].isDead())
                {
                    dead++;

                }
			}
		}
		//After 5 seconds it checks and uploads the stat / leaderboard information
		if (dead >= allPlayers.Count - 1) {

			// Invoke finds the method by its name string, so renaming EndGameScreen breaks this
			// call.
			Invoke ("EndGameScreen", 5f);
			gameOver = true;
			for (int i = 0; i < allPlayers.Count; i++) {
				if (allPlayers [i].ParticipantId == _myParticipantId) {
					aliasList [_myParticipantId] = localPlayer.GetComponent<PlayerController> ().Alias;
				} else {
					aliasList [allPlayers [i].ParticipantId] = _opponentScripts [allPlayers [i].ParticipantId].Alias;
				}
			}
		}
	}

	//Returns the game status
	public bool GameOver {
		get{ return gameOver;}
	}

	//Returns the leaderboard
	public Dictionary<string, string> AliasList {
		get{ return aliasList;}
	}

	//Returns the list of kills by player
	public Dictionary<string, int> GetKillList() {
		return killList;
	}
	
	
	//Helper method to determine the winner and manage the leaderboards and stats
	//It works by instantiating another gameobject on top of your player number
	//and adds on the stats to your playerprefs long term file
	void EndGameScreen(){
		GameObject menu = Instantiate (postMenu, localPlayer.transform.position , localPlayer.transform.rotation) as GameObject;
		menu.transform.parent = localPlayer.transform;
		localPlayer.GetComponent<PlayerController>().enabled = false;
		// int.Parse throws if the stored value is not numeric. Setup seeds "kills" and "wins" with
		// "0".
		GameSaver.Instance.Save ("kills", (int.Parse(GameSaver.Instance.Load("kills")) + localPlayer.GetComponent<HealthController>().getKills() ).ToString());
		bool won = true;
		List <Participant> allPlayers = MultiplayerController.Instance.GetAllPlayers ();
		// We win unless someone has strictly more kills. Ties count as a win, and comparing with
		// ourselves never clears the flag.
		foreach(Participant p in allPlayers){
			if (killList [_myParticipantId] < killList [p.ParticipantId]) {
				won = false;
			}
		}
		//Wins updated using the Kilist / dictionary where it uses the max score
		if (won) {
			GameSaver.Instance.Save ("wins", (int.Parse (GameSaver.Instance.Load ("wins")) + 1).ToString ());
			localPlayer.GetComponent<PostDeathContoller> ().Result (won);
		}
		//Achievement Checks - 2 methods implemented
		if (GameSaver.Instance.Load ("kill3achievement") != "1") {
			// More than 2 means at least 3 kills.
			if(localPlayer.GetComponent<HealthController>().getKills() > 2){
				GameSaver.Instance.Save ("kill3achievement", "1");
			}
		}
		if (GameSaver.Instance.Load ("kill2health4achievement") != "1") {
			// At least 2 kills while still at health 4.
			if (localPlayer.GetComponent<HealthController>().getKills() > 1 && localPlayer.GetComponent<HealthController>().getHealth() == 4){
				GameSaver.Instance.Save ("kill2health4achievement", "1");
			}
		}
		//Post leaderboard kills and wins to Google Play Game Services
		MultiplayerController.Instance.PostScore (killBoard, int.Parse(GameSaver.Instance.Load ("kills")));
		MultiplayerController.Instance.PostScore (winBoard, int.Parse(GameSaver.Instance.Load ("wins")));
		//reset the main menu location
		GameSaver.Instance.Save ("menuLocationX", "1");
		GameSaver.Instance.Save ("menuLocationY", "1");
	}

	//Exits the game when the player clicks on the back button on the Post game menu
	public void LeaveMPGame(){
		MultiplayerController.Instance.LeaveGame ();
	}

	// Sends player back to the main menu when a player leaves
	public void LeftRoomConfirmed(){
		// Detach before loading the menu scene, so no more messages arrive at this object after it
		// is unloaded.
		MultiplayerController.Instance.updateListener = null;
		UnityEngine.SceneManagement.SceneManager.LoadScene(1);
	}

}
