/*
 * Runs a world-space main menu that reacts to touch raycasts, with an immediate-mode GUI overlay
 * for sign-in, VR, the lobby and settings. Start restores saved options and the saved menu
 * position from GameSaver. Update turns the first touch into an action chosen by the name of the
 * object hit, then eases the menu row and each item toward their targets. OnGUI draws whichever
 * overlay the settings, otherSettings, _showLobby, didSetup and showGUI flags select, and it sets
 * canClickS and canClickL to block world taps while an overlay is open. Choosing a level hides the
 * UI, lets OnGUI spawn one loading object, and loads the scene by build index after a delay.
 */
using UnityEngine;
using System.Collections.Generic;
using GooglePlayGames;

/// <summary>
/// Start registers this component as the multiplayer controller's lobbyListener;
/// SetLobbyStatusMessage, HideLobby and ShowLobby change the lobby state that OnGUI reads.
/// </summary>
public class MenuController : MonoBehaviour, MPLobbyListener {
	//Game object (COL) children - [positioning]
	private GameObject menuItems;
	
	//Camera
	private GameObject camera;
	/// <summary>
	/// Reference object whose distance to each menu item sets that item's fade in Update.
	/// </summary>
	private GameObject disAlpha;
	private float alpha;
	private Ray ray; 
	private RaycastHit hit;
	/// <summary>
	/// Target position for the menuItems root; Update eases the root toward it instead of moving it
	/// at once.
	/// </summary>
	private Vector3 newMenuPos;
	/// <summary>
	/// Horizontal page index, kept in 0..4 by the Right and Left taps; each step moves the target 3
	/// units along x.
	/// </summary>
	private int location;
	
	//Element Booleans
	private bool isMenuUp;
	private bool shouldClick;
	private bool moved;
	/// <summary>
	/// False until an alias has been entered; while false, OnGUI shows the alias prompt and blocks
	/// world taps.
	/// </summary>
	private bool didSetup;

	//Level Selection
	private int level;

	//multiplayer
	string _lobbyMessage;
	bool _showLobby;

	//logout button
	public Texture2D signOutButton;
	public TextMesh signOutText;

	//Scoreboard
	private Vector2 startPos;
	public Texture2D scoreTex;
	public TextMesh scoreText;
	
	//textBoxes
	public Texture2D VRTex;
	public Texture2D VRRedTex;
	public TextMesh VRText;
	public Texture2D lobbyTex;
	public TextMesh lobbyText;
	public TextMesh cancelText;
	public GUISkin myGUISkin;
	
	//Settings
	private bool settings;
	public Texture2D settingsTex;
	public TextMesh backText;

	//Loading VR
	private bool showVRGUI;
	private bool loadedVR;
	public GameObject loadVR;
	public GameObject loadingScreen;
	public Transform loadVRPointer;
	
	//Quality
	private List<bool> qualitySetting;
	public TextMesh qualityText;
	public Texture2D qualityFalse;
	public Texture2D qualityTrue;
	public TextMesh lowText;
	public TextMesh midText;
	public TextMesh highText;
	public TextMesh maxText;
	
	//Bloom
	private bool bloomToggle;
	public TextMesh bloomToggleText;
	public TextMesh bloomText;

	//Alias
	public TextMesh aliasText;
	public TextMesh aliasSetupText;
	private string aliasTextField;
	public TextMesh enterText;
	public Texture2D messageTex;

	//logo image	
	public GameObject logo;	
	public Transform logoPointer;
	/// <summary>
	/// canClickS is cleared while the settings overlay is drawn, and canClickL while the lobby or
	/// alias prompt is open; Update ignores taps unless both are true.
	/// </summary>
	private bool canClickS = true;
	private bool canClickL = true;
	
	//GUI - display or undisplay
	private bool showGUI = true;
	
	//back button
	public TextMesh backMenuText;
	public Texture2D backTex;
	
	//other
	private Vector3 right = Vector3.right;
	/// <summary>
	/// Vertical distance between the main row and the multiplayer row; every add or subtract of it
	/// must be paired with a change to isMenuUp.
	/// </summary>
	private float shiftHeight = 4.15f;
	private bool otherSettings;
	private bool creditsOrInstructions;
	public TextMesh creditText, instructionsText;
	public Texture2D creditsButton;

	//music
	public TextMesh MusicText;
	public TextMesh MusicToggleText;
	private bool musicToggle;
	
	//SoundFX
	public TextMesh SoundFXText;
	public TextMesh SoundFXToggleText;
	private bool soundFXToggle;

	//credits and other canvas
	public GameObject canvas;
	public GameObject instructionInfo;
	public GameObject creditInfo;
	
	void Awake(){
		// With 30 frames per second, the 3 * Time.deltaTime easing factors in Update cover about a
		// tenth of the remaining distance each frame.
		Application.targetFrameRate = 30;
		QualitySettings.vSyncCount = 1;
		// The scene must contain an object named MenuItems; its starting position is the base for
		// every later menu shift.
		menuItems = GameObject.Find ("MenuItems");
		newMenuPos = menuItems.transform.position;
	}
	
	/// <summary>
	/// Runs after Awake, so menuItems and newMenuPos are already set when the saved page is applied
	/// to newMenuPos below.
	/// </summary>
	void Start () {
		// Setup reports whether the first-run alias step is done, and that decides whether OnGUI
		// shows the alias prompt.
		didSetup = GameSaver.Instance.Setup ();
		MultiplayerController.Instance.TrySilentSignIn ();
		camera = GameObject.Find ("Camera");
		disAlpha = GameObject.Find ("TranperentCenter");

		location = 0;

		isMenuUp = false;

		shouldClick = true;
		
		// Registers for lobby callbacks before any match can be started from the menu.
		MultiplayerController.Instance.lobbyListener = this;
		_showLobby = false;
		//gui based VR
		if (GameSaver.Instance.Load ("VR") == "1") {
			VRText.text = "VR: On";
		} 
		else {
			VRText.text = "VR: Off";
		}
		
		//restore saved menu position
		if(int.Parse(GameSaver.Instance.Load("menuLocationX")) > 0){
			// Restores the page left by the previous scene: for a saved X of 2 and a location of
			// 0, the target moves 6 units left and location becomes 2. int.Parse throws if the
			// stored value is not a whole number.
			newMenuPos -= (int.Parse (GameSaver.Instance.Load("menuLocationX")) - location) * 3 * right;
			location = int.Parse(GameSaver.Instance.Load("menuLocationX"));
		}
		// A positive saved Y means the multiplayer row was open, so the menu starts shifted down
		// by shiftHeight; the Back label is set at the end of Start.
		if(int.Parse(GameSaver.Instance.Load("menuLocationY")) > 0){
			isMenuUp = true;
			newMenuPos -= shiftHeight * Vector3.up;
		}
		// Resetting both keys makes the restore happen once: the next start opens on the first
		// page of the main row unless the keys are saved again.
		GameSaver.Instance.Save ("menuLocationX", "0");
		GameSaver.Instance.Save ("menuLocationY", "0");

		// Achievement checks run 3 seconds after start and are called by name, so renaming
		// UnlockAchievements would stop them without a compile error.
		Invoke ("UnlockAchievements", 3f);

		//array to keep track of quality # toggles
		qualitySetting = new List<bool> (4);
		// Five flags, one for each quality index 0..4; the capacity of 4 is only an initial size.
		// The saved quality index read next must be 0..4, or the indexer throws.
		for (int i = 0; i <= 4; i++) {
			qualitySetting.Add (false);
		}
		//update toggle
		qualitySetting[int.Parse(GameSaver.Instance.Load("quality"))] = true;
		//toggle bloom
		if (GameSaver.Instance.Load("bloom") == "1") {
			bloomToggle = true;
		}
		else {
			bloomToggle = false;
		}
		//toggle music
		if (GameSaver.Instance.Load("Music") == "1") {
			musicToggle = true;
		}
		else {
			musicToggle = false;
			// With music off, the camera's CardboardAudioListener starts disabled, the same
			// mapping the settings toggle uses.
			camera.GetComponent<CardboardAudioListener>().enabled = false;
		}
		//toggle sound fx
		if (GameSaver.Instance.Load("SoundFX") == "1") {
			soundFXToggle = true;
		}
		else {
			soundFXToggle = false;
		}

		// Seeds the text field shared by the first-run prompt and the settings screen.
		aliasTextField = GameSaver.Instance.Load ("alias");

		// Only the label is set here; the downward shift was applied while the saved Y was
		// restored.
		if (isMenuUp) {
			backMenuText.text = "Back";
		}
	}
	
	/// <summary>
	/// Taps act only through colliders hit by the touch ray, and the easing and fading below run
	/// every frame whether or not a touch happened.
	/// </summary>
	void Update () {
		//Single Click
		if (Input.touchCount > 0) {
			// Only the first touch counts, and only in its Began phase, so holding or dragging
			// never repeats an action.
			Touch touch = Input.touches[0];
			if (touch.phase == TouchPhase.Began) {
				// The ray goes from the Camera component on the object named Camera through the
				// touch point.
				ray = camera.GetComponent<Camera> ().ScreenPointToRay (Input.GetTouch(0).position);
				
				// Taps are ignored while an overlay has cleared canClickS or canClickL; otherwise
				// the hit object's name picks the action.
				if (canClickS == true && canClickL == true && Physics.Raycast (ray, out hit)) {
					//right
					
					if (hit.transform.gameObject.name == "Right") {
						// Right moves the row left by 3 units to bring in the next page; at page 4
						// only the log line runs.
						if (location != 4) {
							newMenuPos -= 3 * right;
							location += 1;
						}
						Debug.Log ("You hit right");
					}
					//left
					else if (hit.transform.gameObject.name == "Left") {
						// Left mirrors Right and stops at page 0.
						if (location != 0) {
							newMenuPos += 3 * right;
							location -= 1;
						}
						Debug.Log ("You hit left");
					}
					//Single (tutorial)
					else if (hit.transform.name == "Tutorial") {
						// Tutorial loads build index 3 through the same delayed loading path that
						// FreeFly uses with index 4.
						LoadVRNotification (3);
					}
					//multi
					else if (hit.transform.gameObject.name == "Multiplayer") {
						// Starts sign-in and drops to the multiplayer row without waiting for the
						// result.
						SignIn ();
						newMenuPos -= shiftHeight * Vector3.up;
						isMenuUp = true;
						backMenuText.text = "Back";
					}
					//free fly
					else if (hit.transform.gameObject.name == "FreeFly") {
						FreeFly ();
					}
					//Settings
					else if (hit.transform.name == "Settings") {
						Settings ();
					}
					//back
					else if (hit.transform.gameObject.name == "Back") {
						// Back must undo exactly the shiftHeight that was subtracted when the
						// multiplayer row opened.
						newMenuPos += shiftHeight * Vector3.up;
						backMenuText.text = string.Empty;
						isMenuUp = false;
					}
					//multiplayer select
					else if (hit.transform.gameObject.name == "Quickmatch") {
						Quickmatch ();
					}
					//multiplayer select
					else if (hit.transform.gameObject.name == "InviteMatch") {
						InviteMatch ();
					}
					//Achievements
					else if (hit.transform.gameObject.name == "Achievements") {
						ShowAchievements ();
					}
					//leaderboards
					else if (hit.transform.gameObject.name == "Leaderboards") {
						ShowLeaderboards ();
					}
					//exit
					else if (hit.transform.gameObject.name == "Exit") {
						ExitGame();
					}
				}
			}
		}
		
		//move the menu items
		menuItems.transform.position = Vector3.Lerp (menuItems.transform.position, newMenuPos, 3 * Time.deltaTime);
		
		//if raycast front
		if (Physics.Raycast (camera.transform.position, transform.forward, out hit) && hit.transform.gameObject.tag == "MenuItem") {
			// The item straight ahead is found by a ray from the camera position along this
			// object's forward axis. It grows toward 1.2, moves forward to z 2.25 and turns 0.1
			// degree per frame. The reset loop below then pulls it back toward 1 at a lower rate,
			// so for small frame times its scale settles near 1.12 and this branch keeps running.
			if(hit.transform.localScale.x < 1.2f){
				hit.transform.localScale = Vector3.Lerp (hit.transform.localScale, new Vector3(1.2f, 1.2f, 1.2f), 3 * Time.deltaTime);
				hit.transform.position = Vector3.Lerp (hit.transform.position, new Vector3(hit.transform.position.x, hit.transform.position.y, 2.25f), 3 * Time.deltaTime);
				hit.transform.localRotation *= Quaternion.AngleAxis(0.1f, Vector3.down);
			}
		}
		
		//set all of menuItems' fields back to defaults
		foreach (GameObject o in GameObject.FindGameObjectsWithTag("MenuItem")){
			// Every MenuItem eases back toward scale 1 and z 2.5 each frame, which undoes the
			// hover once the ray leaves an item.
			o.transform.localScale = Vector3.Lerp (o.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), 2 * Time.deltaTime);
			o.transform.position = Vector3.Lerp (o.transform.position, new Vector3(o.transform.position.x, o.transform.position.y, 2.5f), 2 * Time.deltaTime);
			// The fade grows with distance from disAlpha: a distance of 2 gives 0.5, so _Alpha is
			// 0.5. Below 0.4 the item snaps to fully opaque, and from 3.6 on it becomes fully
			// transparent.
			alpha = Vector3.Magnitude(disAlpha.transform.position - o.transform.position)/4;
			if(alpha > .9f){
				alpha = 1;
			}
			else if(alpha < .1f){
				alpha = 0;
			}
			foreach(Renderer r in o.GetComponentsInChildren<Renderer>()){
				// Reading material gives each renderer its own material instance, so every child
				// of the item gets the same _Alpha; the value has an effect only if the shader has
				// that property.
				r.material.SetFloat("_Alpha", 1 - alpha);
			}
		}
	}
	
	/// <summary>
	/// OnGUI can run several times per frame, so the label assignments below are repeated on each
	/// pass and are written to give the same result every time.
	/// </summary>
	void OnGUI() {
		//GUI: displayed when screen is not opaque
		if (showGUI) {
			GUI.skin = myGUISkin;
			//main menu stuff
			if(!settings){
				//multiplayer
				if(_showLobby){
					cancelText.text = "Cancel";
					// While the lobby box is open, world taps are blocked. The cancel button below
					// and HideLobby clear it again.
					canClickL = false;
					GUI.DrawTexture(new Rect (Screen.width * 0.25f, Screen.height * 0.4f, Screen.width * 0.5f, Screen.height * 0.2f), lobbyTex);
					lobbyText.text = _lobbyMessage;
					// The cancel button leaves the game, cancels the pending slow-lobby notice and
					// restores world taps.
					if (GUI.Button (new Rect(Screen.width * 0.4f, Screen.height * 0.85f, Screen.width * 0.20f, Screen.height * 0.09f), VRRedTex)) {
						_showLobby = false;
						MultiplayerController.Instance.LeaveGame();
						CancelInvoke ("TakingTooLongNotice");
						canClickL = true;
						lobbyText.text = string.Empty;
						cancelText.text = string.Empty;
					}
				}

				//alias setup
				if(!didSetup){
					
					aliasSetupText.text = "Enter an alias:";
					enterText.text = "Enter";
					// The alias prompt blocks taps until Enter is pressed; the field accepts at
					// most 25 characters, and whatever it holds, even an empty string, is saved.
					canClickL = false;
					GUI.DrawTexture(new Rect (Screen.width * 0.25f, Screen.height * 0.25f, Screen.width * 0.5f, Screen.height * 0.3f), lobbyTex);
					aliasTextField = GUI.TextField (new Rect(Screen.width * 0.325f, Screen.height * 0.4f, Screen.width * 0.35f, Screen.height * 0.08f), aliasTextField, 25);
					if (GUI.Button (new Rect(Screen.width * 0.4f, Screen.height * 0.6f, Screen.width * 0.20f, Screen.height * 0.09f), VRTex)) {
						didSetup = true;
						canClickL = true;
						enterText.text = string.Empty;
						aliasSetupText.text = string.Empty;
						GameSaver.Instance.Save ("alias", aliasTextField);
					}
				}
				
				//sign out button
				if(MultiplayerController.Instance.IsAuthenticated()){
					// Sign-out is ignored while the lobby is open; if the multiplayer row is
					// showing, it is shifted back up so isMenuUp and the position stay in step.
					if (GUI.Button (new Rect(0, Screen.height-(Screen.height * 0.09f), Screen.width * 0.20f, Screen.height * 0.09f), VRTex)) {
						if(!_showLobby){
							SignOut ();
							if(isMenuUp){
								newMenuPos += shiftHeight * Vector3.up;
								isMenuUp = false;
							}
						}
					}
					signOutText.text = "Sign Out";
				}
				else{
					if (GUI.Button (new Rect(0, Screen.height-(Screen.height * 0.09f), Screen.width * 0.20f, Screen.height * 0.09f), VRTex)) {
						if(!_showLobby){
							SignIn();
						}
					}
					signOutText.text = "Sign In";
				}
				
				//leaderboards
				if (GUI.Button (new Rect(Screen.width * -0.011f, Screen.height * 0f, Screen.width * 0.43f, Screen.height * 0.09f), scoreTex)) {
					// This top-left leaderboard button also does nothing while the lobby is open.
					if(!_showLobby){
						ShowLeaderboards ();
					}
				}
				
				//back
				if (isMenuUp && GUI.Button (new Rect(Screen.width - Screen.width * 0.20f, Screen.height * 0.91f, Screen.width * 0.20f, Screen.height * 0.09f), backTex)) {
					// Same shift as the world Back item, and it also clears that item's label.
					newMenuPos += shiftHeight * Vector3.up;
					isMenuUp = false;
					backMenuText.text = string.Empty;
				}

				//gui based VR
				if (GameSaver.Instance.Load ("VR") == "1") {
					// The VR button reads the saved value on each pass, so its texture and label
					// follow storage. Turning VR on also forces bloom off in storage, in the
					// toggle state and on the camera.
					if (GUI.Button (new Rect(Screen.width - Screen.width * 0.20f, Screen.height * 0f, Screen.width * 0.20f, Screen.height * 0.09f), VRTex)) {
						GameSaver.Instance.Save ("VR", "0");
						VRText.text = "VR: Off";
					}
				} 
				else {
					if (GUI.Button (new Rect(Screen.width - Screen.width * 0.20f, Screen.height * 0f, Screen.width * 0.20f, Screen.height * 0.09f), VRRedTex)) {
						GameSaver.Instance.Save ("VR", "1");
						GameSaver.Instance.Save ("bloom", "0");
						bloomToggle = false;
						camera.GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>().enabled = false;
						VRText.text = "VR: On";
					}
				}
				
				//invitation
				if(MultiplayerController.Instance.IncomingInvitation != null && GUI.Button (new Rect(Screen.width * 0.40f, Screen.height * 0.91f, Screen.width * 0.20f, Screen.height * 0.09f), messageTex)){
					// Shown only while the multiplayer controller reports an incoming invitation.
					MultiplayerController.Instance.ShowInbox();
				}
				
				//score text
				canClickS = true;
				// Reaching the main-menu branch turns back on the world taps that the settings
				// branch blocked; the counters are shown as their stored strings without parsing.
				scoreText.text = "Ships Destroyed: " + GameSaver.Instance.Load("kills") + " | Wins: " + GameSaver.Instance.Load("wins");
			}

			//settings menu stuff
			else{
				// A full-screen settings backdrop; clearing the main labels and canClickS keeps
				// the world menu inactive behind it.
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), settingsTex);
				VRText.text = string.Empty;
				scoreText.text = string.Empty;
				signOutText.text = string.Empty;
				cancelText.text = "Back";
				canClickS = false;
				
				//credits, instructions, settings ...
				if(!otherSettings){
					
					//back
					if (GUI.Button (new Rect(Screen.width * 0.4f, Screen.height * 0.85f, Screen.width * 0.20f, Screen.height * 0.09f), VRRedTex)) {
						// Back from settings clears every settings label, restores the VR label,
						// saves the alias typed in the settings field and shows again the
						// Hide-tagged meshes that Settings turned off.
						settings = false;
						qualityText.text = string.Empty;
						lowText.text = string.Empty;
						midText.text = string.Empty;
						highText.text = string.Empty;
						maxText.text = string.Empty;
						bloomText.text = string.Empty;
						bloomToggleText.text = string.Empty;
						aliasText.text = string.Empty;
						cancelText.text = string.Empty;
						MusicText.text = string.Empty;
						MusicToggleText.text = string.Empty;
						SoundFXText.text = string.Empty;
						SoundFXToggleText.text = string.Empty;
						creditText.text = string.Empty;
						instructionsText.text = string.Empty;

						if (GameSaver.Instance.Load ("VR") == "1") {
							VRText.text = "VR: On";
						} 
						else {
							VRText.text = "VR: Off";
						}

						GameSaver.Instance.Save("alias", aliasTextField);
						
						//reshow hideaway gameobj
						foreach (GameObject g in GameObject.FindGameObjectsWithTag("Hide")){
							g.GetComponent<MeshRenderer>().enabled = true;
						}
					}
					
					//quality region
					Debug.Log ("Quality[0]: " + qualitySetting[0]);
					//deselect others
					if(!qualitySetting[0]){
						// Each quality slot is a button only while it is unselected; the selected
						// slot is drawn as a plain texture, so clicking it does nothing. Choosing
						// a slot clears all five flags, selects one, applies that level with
						// expensive changes and saves the index. Only indices 0 to 3 have a
						// button.
						if (GUI.Button (new Rect(Screen.width * 0.2f, Screen.height * 0.2f, Screen.width * 0.20f, Screen.height * 0.09f), qualityFalse)) {
							for(int i = 0; i <= 4; i++){
								qualitySetting[i] = false;
							}
							//select just this
							qualitySetting[0] = true;
							QualitySettings.SetQualityLevel(0, true);
							GameSaver.Instance.Save ("quality", "0");
						}
					}
					else{
						GUI.DrawTexture(new Rect (Screen.width * 0.2f, Screen.height * 0.2f, Screen.width * 0.20f, Screen.height * 0.09f), qualityTrue);
					}
					if(!qualitySetting[1]){
						if (GUI.Button (new Rect(Screen.width * 0.35f, Screen.height * 0.2f, Screen.width * 0.20f, Screen.height * 0.09f), qualityFalse)) {
							for(int i = 0; i <= 4; i++){
								qualitySetting[i] = false;
							}
							//select just this
							qualitySetting[1] = true;
							QualitySettings.SetQualityLevel(1, true);
							GameSaver.Instance.Save ("quality", "1");
						}
					}
					else{
						GUI.DrawTexture(new Rect (Screen.width * 0.35f, Screen.height * 0.2f, Screen.width * 0.20f, Screen.height * 0.09f), qualityTrue);
					}
					if(!qualitySetting[2]){
						if (GUI.Button (new Rect(Screen.width * 0.5f, Screen.height * 0.2f, Screen.width * 0.20f, Screen.height * 0.09f), qualityFalse)) {
							for(int i = 0; i <= 4; i++){
								qualitySetting[i] = false;
							}
							//select just this
							qualitySetting[2] = true;
							QualitySettings.SetQualityLevel(2, true);
							GameSaver.Instance.Save ("quality", "2");
						}
					}
					else{
						GUI.DrawTexture(new Rect (Screen.width * 0.5f, Screen.height * 0.2f, Screen.width * 0.20f, Screen.height * 0.09f), qualityTrue);
					}
					if(!qualitySetting[3]){
						if (GUI.Button (new Rect(Screen.width * 0.65f, Screen.height * 0.2f, Screen.width * 0.20f, Screen.height * 0.09f), qualityFalse)) {
							for(int i = 0; i <= 4; i++){
								qualitySetting[i] = false;
							}
							//select just this
							qualitySetting[3] = true;
							QualitySettings.SetQualityLevel(3, true);
							GameSaver.Instance.Save ("quality", "3");
						}
					}
					else{
						GUI.DrawTexture(new Rect (Screen.width * 0.65f, Screen.height * 0.2f, Screen.width * 0.20f, Screen.height * 0.09f), qualityTrue);
					}
					
					//bloom
					if (!bloomToggle) {
						// GUI.Button runs first, so the click is used even when VR is on, but
						// bloom then stays off, which keeps VR and bloom from being on together.
						if (GUI.Button (new Rect (Screen.width * 0.175f, Screen.height * 0.35f, Screen.width * 0.2f, Screen.height * 0.09f), qualityFalse) && GameSaver.Instance.Load("VR") != "1") {
							bloomToggle = true;
							bloomToggleText.text = "On";
							GameSaver.Instance.Save ("bloom", "1");
							camera.GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>().enabled = true;
						}
					}
					else {
						if (GUI.Button (new Rect (Screen.width * 0.175f, Screen.height * 0.35f, Screen.width * 0.2f, Screen.height * 0.09f), qualityTrue)) {
							bloomToggle = false;
							bloomToggleText.text = "Off";
							GameSaver.Instance.Save ("bloom", "0");
							camera.GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>().enabled = false;
						}
					}
					
					//Music
					if(!musicToggle){
						// The music toggle switches the camera's CardboardAudioListener as well as
						// the saved flag, matching what Start applies.
						if (GUI.Button (new Rect(Screen.width * 0.32f, Screen.height * 0.5f, Screen.width * 0.2f, Screen.height * 0.09f), qualityFalse)) {
							MusicToggleText.text = "On";
							GameSaver.Instance.Save ("Music", "1");
							camera.GetComponent<CardboardAudioListener>().enabled = true;
							musicToggle = true;
						}
					}
					else{
						if (GUI.Button (new Rect(Screen.width * 0.32f, Screen.height * 0.5f, Screen.width * 0.2f, Screen.height * 0.09f), qualityTrue)) {
							MusicToggleText.text = "Off";
							GameSaver.Instance.Save ("Music", "0");
							camera.GetComponent<CardboardAudioListener>().enabled = false;
							musicToggle = false;
						}
					}
					
					//Sound FX
					if(!soundFXToggle){
						// The sound effects toggle only changes the saved flag and the label here.
						if (GUI.Button (new Rect(Screen.width * 0.64f, Screen.height * 0.5f, Screen.width * 0.2f, Screen.height * 0.09f), qualityFalse)) {
							soundFXToggle = true;
							SoundFXToggleText.text = "On";
							GameSaver.Instance.Save ("SoundFX", "1");
						}
					}
					else{
						if (GUI.Button (new Rect(Screen.width * 0.64f, Screen.height * 0.5f, Screen.width * 0.2f, Screen.height * 0.09f), qualityTrue)) {
							soundFXToggle = false;
							SoundFXToggleText.text = "Off";
							GameSaver.Instance.Save ("SoundFX", "0");
						}
					}
					// Edits the same aliasTextField as the first-run prompt; the value is saved
					// when settings are left by Back.
					aliasTextField = GUI.TextField (new Rect (Screen.width * 0.50f, Screen.height * 0.35f, Screen.width * 0.38f, Screen.height * 0.09f), aliasTextField, 25);
					
					//credits, instructions buttons
					if (GUI.Button (new Rect(Screen.width * 0.1f, Screen.height * 0.63f, Screen.width * 0.20f * 1.777f, Screen.height * 0.20f), creditsButton)) {
						// Credits opens the canvas with only the credit panel active, sets
						// otherSettings so the settings controls stop drawing, and blanks every
						// settings label so none show through.
						canvas.SetActive(true);
						creditInfo.SetActive(true);
						instructionInfo.SetActive(false);
						creditsOrInstructions = true;
						otherSettings = true;
						qualityText.text = string.Empty;
						lowText.text = string.Empty;
						midText.text = string.Empty;
						highText.text = string.Empty;
						maxText.text = string.Empty;
						bloomText.text = string.Empty;
						bloomToggleText.text = string.Empty;
						MusicText.text = string.Empty;
						MusicToggleText.text = string.Empty;
						SoundFXText.text = string.Empty;
						SoundFXToggleText.text = string.Empty;
						aliasText.text = string.Empty;
						instructionsText.text = string.Empty;
						creditText.text = string.Empty;
						cancelText.text = "Back";
					}
					// Instructions works like credits but activates the instruction panel.
					if (GUI.Button (new Rect(Screen.width * 0.52f, Screen.height * 0.63f, Screen.width * 0.20f * 1.777f, Screen.height * 0.20f), creditsButton)) {
						canvas.SetActive(true);
						instructionInfo.SetActive(true);
						creditInfo.SetActive(false);
						creditsOrInstructions = false;
						otherSettings = true;
						qualityText.text = string.Empty;
						lowText.text = string.Empty;
						midText.text = string.Empty;
						highText.text = string.Empty;
						maxText.text = string.Empty;
						bloomText.text = string.Empty;
						bloomToggleText.text = string.Empty;
						MusicText.text = string.Empty;
						MusicToggleText.text = string.Empty;
						SoundFXText.text = string.Empty;
						SoundFXToggleText.text = string.Empty;
						aliasText.text = string.Empty;
						instructionsText.text = string.Empty;
						creditText.text = string.Empty;
						cancelText.text = "Back";
					}
				}
				//escape settings
				else if (GUI.Button (new Rect(Screen.width * 0.4f, Screen.height * 0.85f, Screen.width * 0.20f, Screen.height * 0.09f), VRRedTex)) {
					// Returning from credits or instructions runs Settings again to restore the
					// labels, then hides the canvas.
					otherSettings = false;
					Settings ();
					canvas.SetActive(false);
				}
			}
		}
		//show gui loading screen
		else {
			// Once LoadVRNotification has cleared showGUI, one loading object is spawned at
			// loadVRPointer: the VR version when VR is saved as on, otherwise the plain screen.
			// LoadVRNotification set loadedVR to false, so flipping it here stops further copies
			// on later passes.
			if(showVRGUI && !loadedVR){
				if(GameSaver.Instance.Load("VR") == "1"){
					Debug.Log ("Loading VR Screen");
					GameObject o = Instantiate (loadVR, loadVRPointer.position, loadVRPointer.rotation) as GameObject;
					Debug.Log ("Loaded VR Screen");
					o.transform.localScale = new Vector3 (0.2f, 0.2f, 1);
					Debug.Log ("Transformed VR Screen");
				} 
				else {
					Debug.Log ("Loading loading Screen");
					GameObject o = Instantiate (loadingScreen, loadVRPointer.position, loadVRPointer.rotation) as GameObject;
					Debug.Log ("Loaded loading Screen");
					o.transform.localScale = new Vector3 (0.2f, 0.2f, 1);
					Debug.Log ("Transformed loading Screen");
				}
				loadedVR = !loadedVR;
			}
		}
	}
	
	//lobby waiting notice
	void TakingTooLongNotice()
	{
		// Invoked by name after a delay from Quickmatch or InviteMatch; it only replaces the
		// message and leaves the lobby open.
		this._lobbyMessage = "There aren't many players online";
	}
	
	//show GUI
	void ShowGUI(){
		showGUI = true;
	}
	
	//sign out
	public void SignOut() {
		MultiplayerController.Instance.SignOut();
	}

	public void SignIn() {
		MultiplayerController.Instance.SignIn();
	}
	
	//go to multiplayer lobby
	void Quickmatch(){
		// The lobby opens before matchmaking starts, so OnGUI shows the connecting message at
		// once.
		_showLobby = true;
		_lobbyMessage = "Connecting to the server";
		MultiplayerController.Instance.StartMatchMaking();
		// If matchmaking has not finished, the lobby text changes after 60 seconds. Cancelling the
		// lobby cancels it.
		Invoke ("TakingTooLongNotice", 60f);
	}
	
	//freefly vr
	void FreeFly(){
		LoadVRNotification (4);
	}
	
	/// <summary>
	/// Replaces the text the lobby overlay shows on its next pass.
	/// </summary>
	public void SetLobbyStatusMessage(string message)
	{
		_lobbyMessage = message;
		Debug.Log ("Message received: " + message);
	}
	
	/// <summary>
	/// Closes the lobby overlay and lets world taps through again.
	/// </summary>
	public void HideLobby()
	{
		_lobbyMessage = string.Empty;
		_showLobby = false;
		canClickL = true;
	}
	
	/// <summary>
	/// Only reopens the overlay; OnGUI clears canClickL once it draws the lobby.
	/// </summary>
	public void ShowLobby()
	{
		_showLobby = true;
	}
	
	//go to multiplayer lobby
	void InviteMatch(){
		// Invite matches wait 180 seconds before the slow notice, three times the quick-match
		// wait.
		MultiplayerController.Instance.StartInviteMatch();
		
		_showLobby = true;
		_lobbyMessage = "Waiting for player(s) to accept";
		Invoke ("TakingTooLongNotice", 180f);
	}
	
	void ShowLeaderboards(){
		MultiplayerController.Instance.Leaderboards();
	}

	void ShowAchievements(){
		MultiplayerController.Instance.Achievements();
	}
	
	//show settings
	void Settings(){
		// Entering settings fills the labels from the saved flags and hides the Hide-tagged
		// meshes, and Back in OnGUI reverses both. Each Hide-tagged object needs a MeshRenderer.
		settings = true;
		qualityText.text = "Quality";
		lowText.text = "Low";
		midText.text = "Mid";
		highText.text = "High";
		maxText.text = "Max";
		bloomText.text = "Bloom";
		if (GameSaver.Instance.Load ("bloom") == "1") {
			bloomToggleText.text = "On";
		} 
		else {
			bloomToggleText.text = "Off";
		}
		MusicText.text = "Music";
		if (GameSaver.Instance.Load ("Music") == "1") {
			MusicToggleText.text = "On";
		} 
		else {
			MusicToggleText.text = "Off";
		}
		SoundFXText.text = "SoundFX";
		if (GameSaver.Instance.Load ("SoundFX") == "1") {
			SoundFXToggleText.text = "On";
		} 
		else {
			SoundFXToggleText.text = "Off";
		}
		instructionsText.text = "Instructions";
		creditText.text = "Credits";
		aliasText.text = "Alias";
		
		//hide hideaway gameobj
		foreach (GameObject g in GameObject.FindGameObjectsWithTag("Hide")){
			g.GetComponent<MeshRenderer>().enabled = false;
		}
	}
	
	//exit application
	void ExitGame(){
		Application.Quit();
	}
	
	//load the chosen VR scene
	public void LoadVRNotification(int levelChoice){
		//don't show normal GUI
		showGUI = false;
		//hide all buttons
		foreach (GameObject g in GameObject.FindGameObjectsWithTag("MenuUI")){
			// World buttons tagged MenuUI are deactivated so they cannot be tapped while the scene
			// change is pending.
			g.SetActive(false);
		}
		// Resetting loadedVR lets OnGUI spawn exactly one loading object. With showGUI cleared,
		// OnGUI switches to that branch, and the scene with build index levelChoice loads 2.15
		// seconds later.
		loadedVR = false;
		showVRGUI = true;
		level = levelChoice;
		Invoke ("LoadMultiplayerLevel", 2.15f);
	}
	
	//load the chosen scene
	void LoadMultiplayerLevel(){
		// level is a build index that LoadVRNotification sets before this is invoked.
		UnityEngine.SceneManagement.SceneManager.LoadScene(level);
	}

	//achievement ids
	private static string killOneAchievement = "ACHIEVEMENT_ID_KILL_ONE";
	private static string kill20Achievement = "ACHIEVEMENT_ID_KILL_20";
	private static string winOneAchievement = "ACHIEVEMENT_ID_WIN_ONE";
	private static string win10Achievement = "ACHIEVEMENT_ID_WIN_10";
	private static string timeTrialAchievement = "ACHIEVEMENT_ID_TIME_TRIAL";
	private static string tutorialAchievement = "ACHIEVEMENT_ID_TUTORIAL";
	private static string kill3Achievement = "ACHIEVEMENT_ID_KILL_3";
	private static string kill2health4Achivement = "ACHIEVEMENT_ID_KILL2_HEALTH4";
	
	/// <summary>
	/// Unlocks each achievement whose stored value meets its threshold: 20 and 1 kills, 1 and 10
	/// wins, and positive tutorial and special-kill flags. It runs on every menu start, so the same
	/// unlock can be requested again. Each stored value must parse, or the method throws and skips
	/// the remaining checks.
	/// </summary>
	void UnlockAchievements(){
		if(int.Parse(GameSaver.Instance.Load("kills")) >= 20){
			MultiplayerController.Instance.UnlockAchievement(kill20Achievement);
		}
		if(int.Parse(GameSaver.Instance.Load("kills")) >= 1){
			MultiplayerController.Instance.UnlockAchievement(killOneAchievement);
		}
		if(int.Parse(GameSaver.Instance.Load("wins")) >= 1){
			MultiplayerController.Instance.UnlockAchievement(winOneAchievement);
		}
		if(int.Parse(GameSaver.Instance.Load("wins")) >= 10){
			MultiplayerController.Instance.UnlockAchievement(win10Achievement);
		}
		if(int.Parse(GameSaver.Instance.Load("tutorial")) > 0){
			MultiplayerController.Instance.UnlockAchievement(tutorialAchievement);
		}
		if(int.Parse(GameSaver.Instance.Load("kill3achievement")) > 0){
			MultiplayerController.Instance.UnlockAchievement(kill3Achievement);
		}
		if(int.Parse (GameSaver.Instance.Load("kill2health4achievement")) > 0){
			MultiplayerController.Instance.UnlockAchievement(kill2health4Achivement);
		}
		// The time-trial achievement needs a stored best time under 35, read as a float.
		if(float.Parse(GameSaver.Instance.Load("bestTime")) < 35){
			MultiplayerController.Instance.UnlockAchievement(timeTrialAchievement);
		}
	}
}
