/*
 * Wraps the Google Play Games real-time multiplayer API behind one lazily created instance,
 * covering sign-in, matchmaking, invitations, message exchange, leaving, leaderboards and
 * achievements. The instance itself is the listener passed to every room call, so room events come
 * back through its callback methods. These report progress to lobbyListener and forward incoming
 * data and room exit to updateListener. Both listeners are public fields set from outside.
 * lobbyListener is cleared once a room connects, and after that status messages go only to the
 * log.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using System.Collections.Generic;

public class MultiplayerController : RealTimeMultiplayerListener {
	public MPLobbyListener lobbyListener;
	public MPUpdateListener updateListener;
	/// <summary>
	/// Quick games and invitation screens ask for one to three opponents, so rooms hold two to four
	/// players.
	/// </summary>
	private uint minimumOpponents = 1;
	private uint maximumOpponents = 3;
	private uint gameVariation = 0;
	private Invitation mIncomingInvitation;

	/// <summary>
	/// The constructor is private so only Instance creates one. Building it configures Play Games
	/// with the invitation callback and activates it as the Social platform.
	/// </summary>
	private MultiplayerController(){
		/* Inititalize play service login stuff here */
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder ()
			.WithInvitationDelegate (OnInvitationReceived)
			.Build ();
		PlayGamesPlatform.InitializeInstance (config);
		PlayGamesPlatform.Activate ();
	}
	//this return variable is for static property, not to be confused with other instance var
	private static MultiplayerController _instance = null;

	private void ShowMPStatus (string message){
		Debug.Log (message);
		if (lobbyListener != null) {
			lobbyListener.SetLobbyStatusMessage (message);
		}
	}

	public static MultiplayerController Instance {
		get { 
			if (_instance == null) {
				_instance = new MultiplayerController ();
			}
			return _instance; 
		}
	}

	public void OnRoomSetupProgress (float percent){
		// The cast truncates, so any value from 20 up to just below 21 shows the searching message
		// instead of a percentage.
		if ((int)percent == 20) {
			ShowMPStatus ("Looking for other players");
		} else {
			ShowMPStatus ("We are " + percent + "% done with setup");
		}
	}

	public void OnRoomConnected(bool success){
		if (success) {
			ShowMPStatus ("We are connected to the room! I would probably start our game now.");
			lobbyListener.HideLobby ();
			lobbyListener.LoadVRNotification(2);
			// Clearing the lobby listener here stops later status messages from reaching the lobby
			// after it is hidden.
			lobbyListener = null;
		} else {
			ShowMPStatus ("Uh-oh. Encountered some error connecting to the room.");
		}
	}

	public void OnLeftRoom(){
		ShowMPStatus ("We have left the room.");
		if (updateListener != null) {
			updateListener.LeftRoomConfirmed ();
		}
	}

	public void OnParticipantLeft (Participant participant){
		ShowMPStatus ("Player " + participant + " has left.");
	}

	public void OnPeersConnected (string[] participantIds){
		foreach (string participantId in participantIds) {
			ShowMPStatus ("Player " + participantId + " has joined.");
		}
	}

	public void OnPeersDisconnected (string[] participantIds){
		foreach (string participantId in participantIds) {
			ShowMPStatus ("Player " + participantId + " has left.");
		}
	}

	public void OnRealTimeMessageReceived (bool isReliable, string senderId, byte[] data){
		if (updateListener != null) {
			updateListener.UpdateReceived (senderId, data);
		}
	}

	/*
	 * Signin code
	 */
	public bool IsAuthenticated(){
		return PlayGamesPlatform.Instance.localUser.authenticated;
	}

	public void SignIn(){
		if (!PlayGamesPlatform.Instance.localUser.authenticated) {
			PlayGamesPlatform.Instance.localUser.Authenticate ((bool success) => {
				if (success) {
					Debug.Log ("Signed in");
				} else {
					Debug.Log ("Couldn't sign in");
				}
			});
		}
	}

	//signin where user sees no screen
	public void TrySilentSignIn(){
		if (!PlayGamesPlatform.Instance.localUser.authenticated) {
			// Passing true asks for a silent sign-in, in which no sign-in screen is shown.
			PlayGamesPlatform.Instance.Authenticate ((bool success) => {
				if (success) {
					Debug.Log ("Silently signed in! Welcome " + PlayGamesPlatform.Instance.localUser.userName);
				} else {
					Debug.Log ("Oh... we're not signed in.");
				}
			}, true);
		} else {
			Debug.Log ("We're already signed in");
		}
	}

	public void SignOut(){
		PlayGamesPlatform.Instance.SignOut ();
	}

	/*
	 * initate game methods
	 */
	public void StartMatchMaking(){
		PlayGamesPlatform.Instance.RealTime.CreateQuickGame (minimumOpponents, maximumOpponents, gameVariation, this);
	}

	public void StartInviteMatch(){
		PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen (minimumOpponents, maximumOpponents, gameVariation, this);
		ShowMPStatus ("Waiting for player(s) to accept");
	}

	public void OnInvitationReceived (Invitation invitation, bool shouldAutoAccept){
		Debug.Log ("Received invitation | " + shouldAutoAccept.ToString ());
		if (shouldAutoAccept) {
			if (lobbyListener != null) {
				lobbyListener.ShowLobby ();
			}
			PlayGamesPlatform.Instance.RealTime.AcceptInvitation (invitation.InvitationId, this);
			ShowMPStatus ("Accepting Invitation");
		} else {
			// An invitation that is not auto-accepted is kept so it can be read through
			// IncomingInvitation and accepted later.
			mIncomingInvitation = invitation;
		}
	}

	public Invitation IncomingInvitation{
		get { return mIncomingInvitation; }
	}

	public void ShowInbox (){
		PlayGamesPlatform.Instance.RealTime.AcceptFromInbox (this);
	}

	public static void AcceptInvitation (string invitationId){
		// Unlike the instance methods, this passes _instance directly, so Instance must have been
		// read at least once before it is called.
		PlayGamesPlatform.Instance.RealTime.AcceptInvitation (invitationId, _instance);
	}

	/*
	 * list box helper methods
	 */
	public List<Participant> GetAllPlayers (){
		return PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants ();
	}

	public string GetMyParticipantId(){
		return PlayGamesPlatform.Instance.RealTime.GetSelf ().ParticipantId;
	}

	/*
	 * i/o messaging comms
	 */
	public void SendMyUpdate (byte[] update){
		// The false argument sends the update unreliably to every other participant.
		PlayGamesPlatform.Instance.RealTime.SendMessageToAll (false, update);
	}

	/*
	 * leaving game
	 */
	public void LeaveGame(){
		PlayGamesPlatform.Instance.RealTime.LeaveRoom ();
	}
	public void Leaderboards(){
		Social.ShowLeaderboardUI ();
	}
	public void PostScore(string id,int value){
		Social.ReportScore (value, id, (bool success) => {
		});
	}
	public void Achievements(){
		Social.ShowAchievementsUI ();
	}
	public void UnlockAchievement(string id){
		// Progress 100 marks the achievement as fully unlocked. The result of the report is
		// ignored.
		Social.ReportProgress (id, 100.0, (bool success) => {	
		});

	}

	private void LoadMultiplayerLevel(){
		UnityEngine.SceneManagement.SceneManager.LoadScene (1);
	}
}
