/*
 * Plays multiplayer sessions in which join, invite and msg commands act for the other players p2
 * to p4. It checks the lobby, the ready count, the messages the host prints as sent, the results
 * screen and the saved stats. Lobby reaches Quickmatch from the raised Multiplayer row, and Match
 * adds p2 joining plus three seconds for scene 2 to load. The tests then send R T from each peer
 * and press StartText to begin.
 */
using System.Linq;
using Xunit;

public class MultiplayerTests
{
	const string Lobby = "wait 3\ntap Right\nwait 1\ntap Multiplayer\ntap Left\nwait 1\ntap Quickmatch\n";
	internal const string Match = Lobby + "join p2 Bob\nwait 3\n";

	[Fact]
	public void AQuickmatchLobbyConnectsWhenAPlayerJoinsAndLoadsTheMatch()
	{
		// Quickmatch shows the lobby text and texture until p2 joins. About 2.2 s later scene 2 is
		// up with nobody ready, and this player's alias message has been sent.
		string screen = Game.Play(Game.Saved(), Lobby + "wait 0.1\nshow\njoin p2 Bob\nwait 0.1\nshow VRNotification(Clone)\nwait 2.1\nshow");
		var screens = Game.Shown(screen, "scene");
		Assert.Contains("lobbyText: Looking for other players", screens[0]);
		Assert.Contains("gui texture 320,288 640x144 lobbyTex", screens[0]);
		Assert.Contains("VRNotification(Clone): active", screen);
		Assert.StartsWith("scene 2 ", screens[1]);
		Assert.Contains("StatusText: Waiting for players 0/2", screens[1]);
		Assert.Contains("sent 1 A Player", screens[1]);
	}

	[Fact]
	public void AnInvitationIsAcceptedFromItsButtonAndTheLobbysCancelLeavesTheRoom()
	{
		string screen = Game.Play(Game.Saved(), "wait 3\ntap Right\nwait 1\ntap Multiplayer\nwait 1\ntap InviteMatch\nwait 0.1\nshow\nclick 640 640\njoin p2 Bob\n"
			+ "invite p3 Cy\nwait 0.1\nshow\nclick 640 690\nwait 3\nshow");
		var screens = Game.Shown(screen, "scene");
		Assert.Contains("lobbyText: Waiting for player(s) to accept", screens[0]);
		// The click at 640,640 leaves the invite lobby, so p2's join finds no room. Cy's
		// invitation then draws a 256×65 button at 512,655, and the click at 640,690 falls inside
		// it (512–768 by 655–720).
		Assert.Contains("no room is waiting for p2", screen);
		Assert.DoesNotContain("lobbyTex", screens[1]);
		Assert.Contains("gui button 512,655 256x65 messageTex", screens[1]);
		Assert.StartsWith("scene 2 ", screens[2]);
		Assert.Contains("StatusText: Waiting for players 0/2", screens[2]);
	}

	[Fact]
	public void AWholeMatchEndsWithTheResultsAndSavesTheKillsAndTheWin()
	{
		string screen = Game.Play(Game.Saved(("VR", "0")), Match + "msg p2 1 A Bob\npress StartText\nmsg p2 1 R T\nwait 0.1\nshow\n"
			+ "button Fire\nbutton Fire\nbutton Fire\nbutton Fire\nwait 0.1\nshow\nshow Smoke\nshow Explosion(Clone)\nwait 6\nshow\npress MainMenu\nwait 3\nshow\nshow MenuItems");
		var screens = Game.Shown(screen, "scene");
		Assert.DoesNotContain("StatusText", screens[0]);
		Assert.DoesNotContain("StartText", screens[0]);
		// Starting the match sends a spawn message for each slot, x -1 for slot 0 and x 1 for slot
		// 1. The four Fire presses send four D p2 hits and one K A.
		Assert.Contains("sent 1 S 0 -1.00 0.00 147.17", screens[1]);
		Assert.Contains("sent 1 S 1 1.00 0.00 147.17", screens[1]);
		// Sent lines are printed indented under the scene block. Removing the indent makes each
		// line its own block, so Shown can count them.
		Assert.Equal(4, Game.Shown(screens[1].Replace("\n  ", "\n"), "sent 1 D p2").Count);
		Assert.Contains("sent 1 K A", screens[1]);
		Assert.Contains("Smoke: active", screen);
		Assert.Contains("ParticleSystem playing", Game.Shown(screen, "Smoke:")[0]);
		Assert.Contains("Explosion(Clone): active", screen);
		foreach (string text in new[] { "CrashText: You Won!", "Name1: Player", "Score1: 1", "Name2: Bob", "Score2: 0", "MainMenu: Main Menu" })
			Assert.Contains(text, screens[2]);
		Assert.Contains("Play Games: score 1 posted to YOUR_KILLS_LEADERBOARD_ID", screen);
		Assert.Contains("Play Games: score 1 posted to YOUR_WINS_LEADERBOARD_ID", screen);
		Assert.Contains("scoreText: Ships Destroyed: 1 | Wins: 1", screens[3]);
		Assert.Contains("position (-3.00, -4.15, 0.00)", Game.Shown(screen, "MenuItems:")[0]);
	}

	[Fact]
	public void ReadyTogglesAndShortUnknownOrStrangersMessagesAreIgnored()
	{
		string screen = Game.Play(Game.Saved(), Match + "press StartText\nwait 0.1\nshow\npress StartText\nmsg p2 1\nmsg p2 1 R\nmsg p2 1 Z Z\nmsg p2 1 K A\nmsg p9 1 R T\nwait 0.1\nshow\n"
			+ "msg p2 1 R T\npress StartText\nwait 0.1\nshow");
		var screens = Game.Shown(screen, "scene");
		// One press readies this player (1/2, R T) and a second press withdraws it (0/2, R F). The
		// short, unknown and K messages from p2 leave the count at 0/2, and p9's message is
		// refused. Once p2 is ready and this player presses, the status text disappears as the
		// match starts.
		Assert.Contains("StatusText: Waiting for players 1/2", screens[0]);
		Assert.Contains("sent 1 R T", screens[0]);
		Assert.Contains("StatusText: Waiting for players 0/2", screens[1]);
		Assert.Contains("sent 1 R F", screens[1]);
		Assert.Contains("p9 is not in a connected room", screen);
		Assert.DoesNotContain("StatusText", screens[2]);
	}

	[Fact]
	public void UpdatesMoveOpponentsSmoothlyAndTheTargetMarkerStandsBesideTheHeadAndRecenterStopsTheHeadsTurn()
	{
		string screen = Game.Play(Game.Saved(), Match + "press StartText\nmsg p2 1 R T\nwait 1\nshow\nmsg p2 1 U 30.0 0.0 150.0 1.0 0.0 0.0 0.0\nwait 0.08\nshow Opponent(Clone)\n"
			+ "wait 0.2\nshow Opponent(Clone)\nshow Target(Clone)\nshow Head\nshow RadarPointer(Clone)\n" + Game.Recenter("Player(Clone)"));
		// During the one-second wait, the host prints one update line with a count of six or
		// seven.
		Assert.Matches(@"sent 1 U .* \(x[67],", Game.Shown(screen, "scene")[0]);
		// p2 reports x 30. The opponent is between 10 and 20 after 0.08 s and between 27 and 30
		// after 0.28 s, so it approaches the reported spot over several frames rather than
		// jumping.
		Assert.InRange(Game.Position(Game.Shown(screen, "Opponent(Clone):")[0])[0], 10, 20);
		Assert.InRange(Game.Position(Game.Shown(screen, "Opponent(Clone):")[1])[0], 27, 30);
		float[] target = Game.Position(Game.Shown(screen, "Target(Clone):")[0]), head = Game.Position(Game.Shown(screen, "Head:")[0]);
		// The target marker stands 3 units from the head, to one decimal place, and further along
		// z.
		Assert.Equal(3, System.MathF.Sqrt(target.Zip(head, (a, b) => (a - b) * (a - b)).Sum()), 1);
		Assert.True(target[2] > head[2]);
		Assert.Contains("RadarPointer(Clone): active", screen);
		Game.HeldAfterRecenter(screen, "Player(Clone)");
	}

	[Fact]
	public void AfterDeathTheTriggerCyclesTheCameraAndTheResultsShowAliasesAndKills()
	{
		string screen = Game.Play(Game.Saved(("alias", "Ace")), Lobby + "join p2 Bob\njoin p3 Player 3\nwait 3\nmsg p3 1 A Cy\npress StartText\nmsg p2 1 R T\nmsg p3 1 R T\nwait 0.2\n"
			+ "msg p2 1 D p1\nwait 0.1\nshow Ship_UI\nshow Trail\nmsg p2 1 D p1\nmsg p2 1 D p1\nmsg p2 1 D p1\nmsg p2 1 K A\nmsg p3 1 K S\nwait 0.1\nshow Player(Clone)\n"
			+ "trigger\nwait 5.5\nshow CardboardMain\ntrigger\ntrigger\nwait 5.5\nshow CardboardMain\nshow Player(Clone)\n"
			+ "msg p2 1 D p3\nmsg p2 1 D p3\nmsg p2 1 D p3\nmsg p2 1 D p3\nmsg p2 1 K A\nwait 5.5\nshow");
		Assert.Contains("texture UI_High_0", Game.Shown(screen, "Ship_UI:")[0]);
		Assert.Contains("texture Trail_High", Game.Shown(screen, "Trail:")[0]);
		Assert.Contains("PlayerController off", Game.Shown(screen, "Player(Clone):")[0]);
		// After this player dies, the trigger moves the camera rig to (0, 0.5, 150). Two more
		// triggers put it over this player's own ship in x and z.
		Assert.Contains("position (0.00, 0.50, 150.00)", Game.Shown(screen, "CardboardMain:")[0]);
		float[] rig = Game.Position(Game.Shown(screen, "CardboardMain:")[1]), ship = Game.Position(Game.Shown(screen, "Player(Clone):")[1]);
		Assert.Equal(ship[0], rig[0], 1);
		Assert.Equal(ship[2], rig[2], 1);
		// Each K A from a peer scores it one point and each K S costs one. Bob's two K A give 2
		// and Cy's K S gives -1. This player, named from the saved alias, stays at 0.
		foreach (string text in new[] { "Name1: Ace", "Score1: 0", "Name2: Bob", "Score2: 2", "Name3: Cy", "Score3: -1" })
			Assert.Contains(text, screen);
		Assert.DoesNotContain("You Won!", screen);
	}

	[Fact]
	public void FlyingIntoTheBarrierWithMusicOffAndSoundOnZapsAndKillsThisPlayer()
	{
		string screen = Game.Play(Game.Saved(("VR", "0"), ("Music", "0")), Match + "show MusicLeft\npress StartText\nmsg p2 1 R T\nmsg p2 1 U 50.0 0.0 150.0 1.0 0.0 0.0 0.0\nwait 12\nshow\nshow AudioZap\nwait 5\nshow");
		// Saved Music 0 mutes MusicLeft while sound effects stay on. With p2 at x 50, after 12 s
		// this player has hit the barrier, sent K S and D p1 with a count of four, and the zap
		// plays. The results then show -1.
		Assert.Contains("CardboardAudioSource muted", Game.Shown(screen, "MusicLeft:")[0]);
		var screens = Game.Shown(screen, "scene");
		Assert.Contains("CrashText: Crashed", screens[0]);
		Assert.Contains("sent 1 K S", screens[0]);
		Assert.Contains("sent 1 D p1 (x4", screens[0]);
		Assert.Contains("CardboardAudioSource playing", Game.Shown(screen, "AudioZap:")[0]);
		Assert.Contains("Score1: -1", screens[1]);
		Assert.DoesNotContain("You Won!", screens[1]);
	}

	[Fact]
	public void AShipThatDiesCrashingIntoTheLevelStaysWhereItCrashed()
	{
		string screen = Game.Play(Game.Saved(("VR", "0")), Match + "press StartText\nmsg p2 1 R T\naxis Vertical 1\nwait 0.18\naxis Vertical 0\nwait 6\nshow Player(Clone)\nwait 1\nshow Player(Clone)");
		var ship = Game.Shown(screen, "Player(Clone):");
		Assert.Contains("PlayerController off", ship[0]);
		// A ship that crashed into the level has PlayerController off and keeps exactly the same
		// position a second later.
		Assert.Equal(Game.Position(ship[0]), Game.Position(ship[1]));
	}

	[Fact]
	public void ThreeKillsAtFullHealthSaveBothKillAchievementFlags()
	{
		// p3 and then p4 are each placed at z 100, shot four times and moved away, and four more
		// shots follow. The result is three kills, Score1 3, which posts both kill achievements.
		string screen = Game.Play(Game.Saved(("VR", "0")), Lobby + "join p2 Bob\njoin p3 Cy\njoin p4 Player 4\nwait 3\npress StartText\nmsg p2 1 R T\nmsg p3 1 R T\nmsg p4 1 R T\n"
			+ "msg p3 1 U 0.0 0.0 100.0 1.0 0.0 0.0 0.0\nwait 0.2\nmsg p3 1 U 0.0 0.0 100.0 1.0 0.0 0.0 0.0\nwait 0.2\nbutton Fire\nbutton Fire\nbutton Fire\nbutton Fire\nmsg p3 1 U 0.0 100.0 0.0 1.0 0.0 0.0 0.0\n"
			+ "msg p4 1 U 0.0 0.0 100.0 1.0 0.0 0.0 0.0\nwait 0.2\nmsg p4 1 U 0.0 0.0 100.0 1.0 0.0 0.0 0.0\nwait 0.2\nbutton Fire\nbutton Fire\nbutton Fire\nbutton Fire\nmsg p4 1 U 0.0 -100.0 0.0 1.0 0.0 0.0 0.0\nwait 0.2\n"
			+ "button Fire\nbutton Fire\nbutton Fire\nbutton Fire\nwait 5.2\nshow\nshow Name4\npress MainMenu\nwait 3.2");
		Assert.Contains("Score1: 3", screen);
		Assert.Contains("text \"\"", Game.Shown(screen, "Name4:")[0]);
		Assert.Contains("CrashText: You Won!", screen);
		Assert.Contains("Play Games: achievement ACHIEVEMENT_ID_KILL_3 at 100%", screen);
		Assert.Contains("Play Games: achievement ACHIEVEMENT_ID_KILL2_HEALTH4 at 100%", screen);
	}
}
