using UnityEngine;

/// <summary>
/// What MultiplayerController tells the menu's lobby while a room is being set up.
/// </summary>
public interface MPLobbyListener {
	void SetLobbyStatusMessage(string message);
	void HideLobby();
	void ShowLobby();
	void LoadVRNotification(int levelChoice);
}
