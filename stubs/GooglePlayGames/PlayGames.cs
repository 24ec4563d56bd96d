// Stand-in for the Google Play Games plugin (PlayGamesPlatform, PlayGamesClientConfiguration, BasicApi.Multiplayer, the real-time client): a local user, kept scores and achievements, and a room that the host fills with other players.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);

	public class PlayGamesClientConfiguration
	{
		public InvitationReceivedDelegate InvitationDelegate { get; private set; }

		public class Builder
		{
			readonly PlayGamesClientConfiguration config = new PlayGamesClientConfiguration();

			public Builder WithInvitationDelegate(InvitationReceivedDelegate invitationDelegate)
			{
				config.InvitationDelegate = invitationDelegate;
				return this;
			}

			public PlayGamesClientConfiguration Build() => config;
		}
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Participant
	{
		public string ParticipantId { get; }
		public string DisplayName { get; }
		public Participant(string participantId, string displayName) { ParticipantId = participantId; DisplayName = displayName; }
		public override string ToString() => DisplayName + " (" + ParticipantId + ")";
	}

	public class Invitation
	{
		public string InvitationId { get; }
		public Participant Inviter { get; }
		public Invitation(string invitationId, Participant inviter) { InvitationId = invitationId; Inviter = inviter; }
	}

	public interface RealTimeMultiplayerListener
	{
		void OnRoomSetupProgress(float percent);
		void OnRoomConnected(bool success);
		void OnLeftRoom();
		void OnPeersConnected(string[] participantIds);
		void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;
		PlayGamesClientConfiguration config;
		readonly LocalUser user = new LocalUser();
		readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		readonly SortedSet<string> achievements = new SortedSet<string>();

		public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());
		public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance.config = configuration;

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser => user;
		public RealTimeClient RealTime { get; } = new RealTimeClient();
		internal InvitationReceivedDelegate InvitationDelegate => config?.InvitationDelegate;

		// A silent sign-in shows no screen, and with no account kept on this machine it only finds a user who is signed in.
		public void Authenticate(Action<bool> callback, bool silent)
		{
			if (silent)
				callback(user.authenticated);
			else
				user.Authenticate(callback);
		}

		public void SignOut() => user.authenticated = false;

		// Signed out, the service refuses a report.
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!user.authenticated)
			{
				callback(false);
				return;
			}
			scores[board] = score;
			Console.WriteLine("Play Games: score " + score + " posted to " + board);
			callback(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!user.authenticated)
			{
				callback(false);
				return;
			}
			if (progress >= 100)
				achievements.Add(achievementID);
			Console.WriteLine("Play Games: achievement " + achievementID + " at " + progress + "%");
			callback(true);
		}

		/// <summary>
		/// The stub writes the list to the console, while the plugin opens the Play Games
		/// achievements screen.
		/// </summary>
		public void ShowAchievementsUI() => Console.WriteLine("Play Games achievements: " + (achievements.Count == 0 ? "none" : string.Join(", ", achievements)));

		public void ShowLeaderboardUI() =>
			Console.WriteLine("Play Games leaderboards: " + (scores.Count == 0 ? "none" : string.Join(", ", scores.OrderBy(s => s.Key).Select(s => s.Key + " " + s.Value))));

		class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }
			public string userName => "Player";

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				callback(true);
			}
		}
	}

	// A room holds this player (p1) and those who join; it connects once it has the minimum of opponents.
	public class RealTimeClient
	{
		readonly Participant self = new Participant("p1", "Player");
		readonly List<Participant> room = new List<Participant>();
		RealTimeMultiplayerListener listener;
		uint minimum, maximum;
		bool connected;
		Invitation invitation;
		public readonly List<byte[]> sent = new List<byte[]>();

		/// <summary>
		/// The variant is ignored here, while the plugin matches only players with the same
		/// variant. No other players are found; only join commands fill the room.
		/// </summary>
		public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener) => Create(minOpponents, maxOpponents, listener);
		/// <summary>
		/// No invitation screen is shown, unlike the plugin; the room is set up as for a quick
		/// game.
		/// </summary>
		public void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener) => Create(minOpponents, maxOpponents, listener);

		void Create(uint minOpponents, uint maxOpponents, RealTimeMultiplayerListener roomListener)
		{
			listener = roomListener;
			minimum = minOpponents;
			maximum = maxOpponents;
			connected = false;
			room.Clear();
			room.Add(self);
			listener.OnRoomSetupProgress(20);
		}

		public void AcceptInvitation(string invitationId, RealTimeMultiplayerListener roomListener)
		{
			Invitation accepted = invitation;
			if (accepted == null || accepted.InvitationId != invitationId)
				return;
			invitation = null;
			Create(1, 3, roomListener);
			Join(accepted.Inviter.ParticipantId, accepted.Inviter.DisplayName);
		}

		public void AcceptFromInbox(RealTimeMultiplayerListener roomListener)
		{
			if (invitation != null)
				AcceptInvitation(invitation.InvitationId, roomListener);
		}

		public List<Participant> GetConnectedParticipants() => room.OrderBy(p => p.ParticipantId, StringComparer.Ordinal).ToList();
		public Participant GetSelf() => self;
		/// <summary>
		/// Nothing goes out and the reliable flag is ignored. The bytes are only recorded in sent
		/// for show to print.
		/// </summary>
		public void SendMessageToAll(bool reliable, byte[] data) => sent.Add(data);

		public void LeaveRoom()
		{
			RealTimeMultiplayerListener left = listener;
			listener = null;
			connected = false;
			room.Clear();
			left?.OnLeftRoom();
		}

		// The other players' side, driven by the host.
		public bool Join(string participantId, string displayName)
		{
			if (listener == null || room.Count > maximum || room.Any(p => p.ParticipantId == participantId))
				return false;
			room.Add(new Participant(participantId, displayName));
			if (connected)
				listener.OnPeersConnected(new[] { participantId });
			else if (room.Count - 1 >= minimum)
			{
				connected = true;
				listener.OnPeersConnected(room.Where(p => p != self).Select(p => p.ParticipantId).ToArray());
				listener.OnRoomConnected(true);
			}
			return true;
		}

		public void Invite(string participantId, string displayName)
		{
			invitation = new Invitation("invitation-" + participantId, new Participant(participantId, displayName));
			PlayGamesPlatform.Instance.InvitationDelegate?.Invoke(invitation, false);
		}

		public bool Deliver(string senderId, byte[] data)
		{
			if (!connected || !room.Any(p => p.ParticipantId == senderId))
				return false;
			listener.OnRealTimeMessageReceived(true, senderId, data);
			return true;
		}
	}
}
