using UnityEngine;

/// <summary>
/// What MultiplayerController hands to the match: other players' messages and the confirmation of
/// leaving the room.
/// </summary>
public interface MPUpdateListener {
	void UpdateReceived(string senderId, byte[] data);
	void LeftRoomConfirmed();
}
