// The game's five scenes, built as the Unity editor held them: what the scripts find by name or tag, with every public field set. Plain: no art, no layout beyond what the jobs need.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace Host
{
	// The event system's part: what a press on this object calls, and the gaze messages of its target, as the editor's event triggers would.
	public class Clickable : MonoBehaviour
	{
		/// <summary>
		/// The object whose public method named by click Press calls with args. With target or
		/// click null, Press does nothing.
		/// </summary>
		public MonoBehaviour target;
		public string click;
		public object[] args;
		// Told true and false through its method toggle: a button's background while the button is gazed at, a stick button's tint while it is held.
		public MonoBehaviour toggled;
		/// <summary>
		/// The name of the method on toggled that Hold calls with true or false.
		/// </summary>
		public string toggle;
		// Told SetRotate(false) while the button is gazed at and SetRotate(true) when the gaze leaves: a ship that turns with the head.
		public MonoBehaviour steered;

		public void Press() => Call(target, click, args);

		public void Gaze(bool on)
		{
			// onGaze/offGaze is looked up first. OnGazed/OffGaze is tried only when the first name
			// is not a public method of the target.
			Call(target, on ? "onGaze" : "offGaze", null, on ? "OnGazed" : "OffGaze");
			Call(steered, "SetRotate", new object[] { !on });
			// Hold(on) also drives the background, so scaling in or out follows the gaze.
			Hold(on);
		}

		public void Hold(bool on) => Call(toggled, toggle, new object[] { on });
		public void Release() => Hold(false);

		static void Call(MonoBehaviour target, string method, object[] arguments, string other = null)
		{
			// GetMethod finds public methods only. A target with two overloads of the name makes
			// it throw AmbiguousMatchException.
			MethodInfo m = method == null || target == null ? null : target.GetType().GetMethod(method) ?? (other == null ? null : target.GetType().GetMethod(other));
			// DoNotWrapExceptions lets an exception from the game script reach the caller as
			// itself, not wrapped in TargetInvocationException.
			m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
		}
	}

	/// <summary>
	/// Scene builders that create every object by name and tag, then wire the scripts' public
	/// fields to these objects or to prefabs handed to the engine.
	/// </summary>
	static class Scenes
	{
		public static void Build(int index)
		{
			// An index outside 0 to 4 builds nothing.
			switch (index)
			{
			case 0: Add<SplashScreen>(Obj("SplashScreen")); break;
			case 1: Menu(); break;
			case 2: Match(); break;
			case 3: Tutorial(); break;
			case 4: FreeFlight(); break;
			}
		}

		/// <summary>
		/// Position and rotation are local to the parent; with no parent the object sits at the
		/// scene root. The default tag is "Untagged".
		/// </summary>
		static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
		{
			var o = new GameObject(name) { tag = tag };
			o.transform.parent = parent?.transform;
			o.transform.localPosition = new Vector3(x, y, z);
			o.transform.localRotation = Quaternion.identity;
			return o;
		}

		static T Add<T>(GameObject o) where T : Component, new() => o.AddComponent<T>();

		/// <summary>
		/// The MeshRenderer gives the object a Renderer, which ShowScreen and ShowObject read.
		/// </summary>
		static GameObject Mesh(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
		{
			GameObject o = Obj(name, parent, x, y, z, tag);
			Add<MeshRenderer>(o);
			return o;
		}

		/// <summary>
		/// Triggers are used for the ships, rings and finish. Solid ones are used for walls,
		/// asteroids, menu items and the opponent's ShipCollider.
		/// </summary>
		static GameObject Solid(string name, float radius, bool trigger, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
		{
			GameObject o = Mesh(name, parent, x, y, z, tag);
			Collider c = Add<Collider>(o);
			c.radius = radius;
			c.isTrigger = trigger;
			return o;
		}

		/// <summary>
		/// The text object sits at the parent's origin and carries a MeshRenderer, so show lists it
		/// only while that renderer is enabled and visible.
		/// </summary>
		static TextMesh Text(string name, string text, GameObject parent = null, string tag = "Untagged")
		{
			TextMesh t = Add<TextMesh>(Mesh(name, parent, tag: tag));
			t.text = text;
			return t;
		}

		/// <summary>
		/// Returns the button's object so the call can be wrapped by Scaled or Toggles.
		/// </summary>
		static GameObject Click(TextMesh button, MonoBehaviour target, string click, params object[] args)
		{
			Clickable c = Add<Clickable>(button.gameObject);
			c.target = target;
			c.click = click;
			c.args = args;
			return button.gameObject;
		}

		// A UI object, whose transform is a RectTransform.
		static GameObject UI(string name, GameObject parent)
		{
			// The parent must not be null, since its transform is read directly.
			var o = new GameObject(name, typeof(RectTransform));
			o.transform.parent = parent.transform;
			return o;
		}

		static GameObject Toggles(GameObject button, MonoBehaviour toggled, string toggle)
		{
			// An existing Clickable is reused, so a button made by Click keeps its press target
			// and gains the toggle.
			Clickable c = button.GetComponent<Clickable>() ?? Add<Clickable>(button);
			c.toggled = toggled;
			c.toggle = toggle;
			return button;
		}

		// A gazed button's background (CircleScaler, OvalScaler), which the event trigger scales in while the button is looked at.
		static GameObject Scaled<T>(GameObject button) where T : MonoBehaviour, new() => Toggles(button, Add<T>(UI(button.name + "Background", button)), "ScaleCircleBackground");

		// The ship's Recenter button, with its background.
		static Clickable Recenter(MonoBehaviour ship) => Scaled<OvalScaler>(Click(Text("Recenter", "Recenter", ship.gameObject), ship, "Recentre")).GetComponent<Clickable>();

		static CardboardAudioSource Audio(string name, GameObject parent = null) => Add<CardboardAudioSource>(Obj(name, parent));

		/// <summary>
		/// The object, with its component, is passed to Engine.Prefab, and what that returns is
		/// what the scripts' prefab fields hold.
		/// </summary>
		static GameObject Prefab<T>(string name) where T : Component, new()
		{
			GameObject o = Mesh(name);
			Add<T>(o);
			return Engine.Prefab(o);
		}

		// The public text and texture fields left empty get a text object or a blank texture named after the field.
		static void Fill(Component c, GameObject parent = null, string tag = "Untagged")
		{
			// GetFields returns public instance fields only. A field already set is left alone,
			// and only TextMesh, Texture2D and GUISkin fields are filled. For example, a null
			// TextMesh field named X gets an empty text object named X, with the given parent and
			// tag.
			foreach (FieldInfo f in c.GetType().GetFields())
			{
				if (f.GetValue(c) != null)
					continue;
				if (f.FieldType == typeof(TextMesh))
					f.SetValue(c, Text(f.Name, "", parent, tag));
				else if (f.FieldType == typeof(Texture2D))
					f.SetValue(c, new Texture2D(1, 1) { name = f.Name });
				else if (f.FieldType == typeof(GUISkin))
					f.SetValue(c, new GUISkin());
			}
		}

		// The Cardboard rig: its head, the main camera and the two eyes, the reticle; and the on-screen sticks with their button.
		static Camera Rig(GameObject parent, string button)
		{
			// Head sits under CardboardMain and carries the tag Local.
			GameObject head = Obj("Head", Obj("CardboardMain", parent), tag: "Local");
			Add<CardboardHead>(head);
			Camera main = null;
			foreach (string name in new[] { "Main Camera", "Main Camera Left", "Main Camera Right" })
			{
				GameObject eye = Obj(name, head);
				Camera c = Add<Camera>(eye);
				// The ?? keeps the first camera made, so "Main Camera" is returned, and it is the
				// one BuildingLights gets in free flight.
				main = main ?? c;
				Add<BloomOptimized>(eye).enabled = false;
			}
			Mesh("Reticle", head, 0, 0, 2);
			// The on-screen button is named after the argument ("Fire" or "Boost"). That is the
			// name the button command passes to GameObject.Find, and Hold then calls onPresed on
			// its GUIButtonPressed.
			GameObject pressed = UI(button, Obj("MobileSingleStickControl"));
			Add<Image>(pressed);
			Toggles(pressed, Add<GUIButtonPressed>(pressed), "onPresed");
			return main;
		}

		static void Menu()
		{
			GameObject camera = Obj("Camera");
			Add<Camera>(camera);
			Add<CardboardAudioListener>(camera);
			Add<BloomOptimized>(camera).enabled = false;
			Obj("TranperentCenter", z: 2.5f);
			GameObject items = Obj("MenuItems", tag: "MenuUI");
			string[] names = { "Tutorial", "Multiplayer", "FreeFly", "Settings", "Exit", "Quickmatch", "InviteMatch", "Achievements", "Leaderboards", "Back" };
			// Ten items in two rows of five, 3 apart. For example, i = 7 (Achievements) sits at x
			// 6, y 4.15, z 2.5, under MenuItems and tagged MenuItem.
			for (int i = 0; i < names.Length; i++)
				Solid(names[i], 0.5f, false, items, 3 * (i % 5), i < 5 ? 0 : 4.15f, 2.5f, "MenuItem");
			foreach (string arrow in new[] { "Right", "Left" })
			{
				GameObject o = Solid(arrow, 0.3f, false, null, arrow == "Right" ? 2 : -2, -1.2f, 2.5f, "MenuUI");
				// The Clickable has no click name, so a press does nothing. Only the gaze messages
				// reach ButtonAnimation.
				Add<Clickable>(o).target = Add<ButtonAnimation>(o);
			}
			Add<EarthRotate>(Mesh("Earth", null, 0, -4, 8, "Hide"));
			MenuController menu = Add<MenuController>(Obj("MenuController"));
			// Fill runs before the fields below are set. Those fields are GameObject and
			// Transform, which Fill never touches. Its text objects go to the scene root tagged
			// MenuUI.
			Fill(menu, tag: "MenuUI");
			menu.logo = Mesh("Logo", null, 0, 1.5f, 3, "Hide");
			menu.logoPointer = Obj("LogoPointer", null, 0, 1.5f, 3).transform;
			menu.loadVR = Prefab<ScreenAnimation>("VRNotification");
			menu.loadingScreen = Prefab<ScreenAnimation>("LoadingScreen");
			menu.loadVRPointer = Obj("LoadPointer", null, 0, 0, 2).transform;
			menu.canvas = Obj("Canvas");
			menu.instructionInfo = Obj("InstructionInfo", menu.canvas);
			menu.creditInfo = Obj("CreditInfo", menu.canvas);
			// The canvas is made inactive only after its two children are built. ShowObject still
			// finds them, since it also matches inactive objects.
			menu.canvas.SetActive(false);
		}

		static GameObject Laser()
		{
			GameObject laser = Obj("Laser");
			// The line starts disabled.
			Add<LineRenderer>(laser).enabled = false;
			Add<LaserScript>(laser);
			return Engine.Prefab(laser);
		}

		static GameObject Particle()
		{
			GameObject particle = Obj("Particle");
			Add<ParticleSystem>(particle);
			return Engine.Prefab(particle);
		}

		static void Match()
		{
			GameContoller game = Add<GameContoller>(Obj("GameManager"));
			game._spawningPoints = new List<Transform>();
			// Four spawn points 150 units out on the x and z axes. LookRotation(-p) turns each
			// toward the origin, so the point at z -150 faces along +z.
			foreach (Vector3 p in new[] { new Vector3(0, 0, -150), new Vector3(0, 0, 150), new Vector3(-150, 0, 0), new Vector3(150, 0, 0) })
			{
				GameObject spawn = Obj("SpawnPoint", null, p.x, p.y, p.z);
				spawn.transform.rotation = Quaternion.LookRotation(-p);
				game._spawningPoints.Add(spawn.transform);
			}
			game.laser = Laser();
			game.particle = Particle();
			game.explosion = Prefab<ExplosionController>("Explosion");

			GameObject post = Obj("PostMenu");
			PostMenuScript results = Add<PostMenuScript>(post);
			results.names = new List<GameObject>();
			results.scores = new List<GameObject>();
			// Four rows, Name1 to Name4 and Score1 to Score4, as children of PostMenu, in matching
			// list order.
			for (int i = 1; i <= 4; i++)
			{
				results.names.Add(Text("Name" + i, "", post).gameObject);
				results.scores.Add(Text("Score" + i, "", post).gameObject);
			}
			results.MainMenu = Click(Text("MainMenu", "Main Menu", post), results, "GoToMainMenu");
			// The whole results panel, with its Main Menu button, becomes the post menu prefab.
			game.postMenu = Engine.Prefab(post);

			// The player is a trigger of radius 2. The finished object becomes the player prefab,
			// with PostDeathContoller disabled and seven audio children.
			GameObject player = Solid("Player", 2, true);
			PlayerController control = Add<PlayerController>(player);
			HealthController health = Add<HealthController>(player);
			Radar radar = Add<Radar>(player);
			Add<ColliderScript>(player);
			Add<PostDeathContoller>(player).enabled = false;
			foreach (string name in new[] { "AudioLeft", "AudioRight", "AudioAlert", "AudioCrash", "AudioZap", "MusicLeft", "MusicRight" })
				Audio(name, player);
			// The gun pointers sit 1 unit to each side and 1 forward of the ship.
			control.rightGunPointer = Obj("RightGun", player, 1, 0, 1).transform;
			control.leftGunPointer = Obj("LeftGun", player, -1, 0, 1).transform;
			control.camTransform = Obj("CockpitCamera", player, 0, 0.5f).transform;
			health.jet = Mesh("Jet", player, 0, 0, -1);
			health.UI = Mesh("Ship_UI", player, 0, 0, 0.5f);
			radar.center = Obj("Sphere", player, 0, -0.5f, 1).transform;
			radar.pointer = Engine.Prefab(Mesh("RadarPointer"));
			radar.localPlayer = player;
			Add<TrailRenderer>(Obj("Trail", player, 0, 0, -1));
			// The Recenter button calls Recentre on the controller, and gazing at it stops the
			// ship turning with the head.
			Recenter(control).steered = control;
			game.playerPrefab = Engine.Prefab(player);

			// The opponent is tagged Enemy. Its ShipCollider child, radius 3, is a separate solid,
			// and it fires the same laser prefab as the game.
			GameObject opponent = Mesh("Opponent", tag: "Enemy");
			EnemyController enemy = Add<EnemyController>(opponent);
			Add<HealthController>(opponent).jet = Mesh("Jet", opponent, 0, 0, -1);
			enemy.laser = game.laser;
			enemy.rightGunPointer = Obj("RightGun", opponent, 1, 0, 1).transform;
			enemy.leftGunPointer = Obj("LeftGun", opponent, -1, 0, 1).transform;
			enemy.camTransform = Obj("CockpitCamera", opponent, 0, 0.5f).transform;
			Solid("ShipCollider", 3, false, opponent, tag: "ShipCollider");
			enemy.smoke = Obj("Smoke", opponent);
			Add<ParticleSystem>(enemy.smoke);
			// The smoke starts inactive.
			enemy.smoke.SetActive(false);
			Add<TrailRenderer>(Obj("Trail", opponent, 0, 0, -1));
			enemy.targetPrefab = Prefab<TargetController>("Target");
			game.opponentPrefab = Engine.Prefab(opponent);

			// The rig is built at the scene root with a Fire button. Its three cameras are the
			// only Camera components in this scene.
			Rig(null, "Fire");
			Add<WaitingText>(Text("StatusText", "").gameObject);
			StartButton ready = Add<StartButton>(Text("StartText", "Ready").gameObject);
			ready.player = game.playerPrefab;
			// Looking at Ready and pulling the trigger calls onClick on StartButton, which holds
			// the player prefab.
			Click(ready.GetComponent<TextMesh>(), ready, "onClick");
			Text("HelpText", "Look at Ready and pull the trigger");
			Text("CrashText", "");
			Add<FPS>(Text("FPS", "").gameObject);
			GameObject barrier = Mesh("Barrier");
			// Six barrier walls of radius 40, 260 units out along each axis, for example at (260,
			// 0, 0).
			foreach (Vector3 p in new[] { Vector3.right, -Vector3.right, Vector3.up, -Vector3.up, Vector3.forward, -Vector3.forward })
				Solid("BarrierWall", 40, false, barrier, 260 * p.x, 260 * p.y, 260 * p.z, "BarrierCollider");
			Solid("Asteroid", 20, false, null, 0, 30, 0, "LevelCollider");
		}

		static void Tutorial()
		{
			// The tutorial ship is untagged, unlike the free-flight Player.
			GameObject ship = Solid("Ship", 2, true);
			ShipTutorialController control = Add<ShipTutorialController>(ship);
			TutorialGuide guide = Add<TutorialGuide>(Obj("Guide"));
			guide.instruction = Text("Instruction", "").gameObject;
			// Next and Back both call NextIndex, with true and false respectively.
			guide.next = Scaled<CircleScaler>(Click(Text("Next", "Next"), guide, "NextIndex", true));
			guide.back = Scaled<CircleScaler>(Click(Text("Back", "Back"), guide, "NextIndex", false));
			guide.play = Scaled<OvalScaler>(Click(Text("Play", "Play"), guide, "StartPlaying"));
			guide.exit = Scaled<OvalScaler>(Click(Text("Exit", "Exit"), guide, "EndGame"));
			guide.retryButton = Scaled<OvalScaler>(Click(Text("Retry", "Retry"), guide, "Retry"));
			// Exit and Retry start inactive.
			guide.exit.SetActive(false);
			guide.retryButton.SetActive(false);
			guide.player = ship;
			control.guide = guide;
			control.laser = Laser();
			control.particle = Particle();
			control.rightNozzel = Obj("RightNozzle", ship, 1, 0, 1).transform;
			control.leftNozzel = Obj("LeftNozzle", ship, -1, 0, 1).transform;
			control.leftLaserSound = Audio("AudioLeft", ship);
			control.rightLaserSound = Audio("AudioRight", ship);
			control.audioLeft = Audio("MusicLeft", ship);
			control.audioRight = Audio("MusicRight", ship);
			Add<TutorialCrash>(ship).crashAudio = Audio("AudioCrash", ship);
			control.center = Obj("Sphere", ship, 0, -0.5f, 1).transform;
			control.pointer = Engine.Prefab(Mesh("RadarPointer"));
			control.deathMarker = Engine.Prefab(Mesh("DeathMarker"));
			Mesh("Ship_UI", ship, 0, 0, 0.5f);
			Recenter(control);
			// The rig is a child of the ship, so its cameras and reticle move with it.
			Rig(ship, "Fire");
			// Rings 50 apart along z, from Ring1 at 50 to Ring4 at 200.
			for (int i = 1; i <= 4; i++)
				Solid("Ring" + i, 8, true, null, 0, 0, 50 * i, "Ring");
			// Three asteroids at z 650, 660 and 670, tagged MiniAsteroid, each with an
			// ExplodeAsteroid.
			for (int i = 0; i < 3; i++)
				Add<ExplodeAsteroid>(Solid("Asteroid" + (i + 1), 4, false, null, 0, 0, 650 + 10 * i, "MiniAsteroid"));
			Solid("Wall", 20, false, null, 100, 0, 45, "LevelCollider");
		}

		static void FreeFlight()
		{
			TimeManager manager = Add<TimeManager>(Obj("TimeManager"));
			// The two music sources sit at the scene root, not under the player.
			CardboardAudioSource musicLeft = Audio("MusicLeft"), musicRight = Audio("MusicRight");
			GameObject player = Solid("Player", 2, true, tag: "Player");
			FreeShipController ship = Add<FreeShipController>(player);
			Add<CrashCollider>(player).crashAudio = Audio("AudioCrash", player);
			ship.turboText = Text("TurboText", "Turbo", player).gameObject;
			// Alpha 0 keeps the Turbo text out of show until a script raises it.
			ship.turboText.GetComponent<MeshRenderer>().material.SetFloat("_Alpha", 0);
			ship.jet = Mesh("Jet", player, 0, 0, -1);
			ship.musicLeft = musicLeft;
			ship.musicRight = musicRight;
			ship.VRHelpText = Text("VRHelpText", "Pull the trigger to boost");
			Mesh("Ship_UI", player, 0, 0, 0.5f);
			Recenter(ship).steered = ship;
			manager.smoke = Obj("Smoke", player);
			Add<ParticleSystem>(manager.smoke);
			manager.smoke.SetActive(false);
			Camera camera = Rig(player, "Boost");
			manager.helpText = Text("HelpText", "Look at Start and pull the trigger");
			manager.crashedDisplay = Text("CrashedDisplay", "");
			Text("DescriptionText", "Fly through the rings as fast as you can");
			FreeFlyStart start = Add<FreeFlyStart>(Text("StartButton", "Start").gameObject);
			start.player = player;
			Click(start.GetComponent<TextMesh>(), start, "onClick");
			// Rings Ring_1 to Ring_6 at z 50 to 300, each with one RingSound source.
			for (int i = 1; i <= 6; i++)
			{
				GameObject ring = Solid("Ring_" + i, 8, true, null, 0, 0, 50 * i, "Ring");
				Add<RingController>(ring).AudioList = new List<CardboardAudioSource> { Audio("RingSound", ring) };
			}
			// The finish sits at z 350, past the last ring at 300.
			Add<EndTimeTrial>(Solid("Finish", 10, true, null, 0, 0, 350));
			Add<BuildingLights>(Solid("Building", 20, false, null, 100, 0, 25, "LevelCollider")).m_Camera = camera;

			GameObject post = Obj("PostTimeMenu");
			PostTimeMenu results = Add<PostTimeMenu>(post);
			// The text fields Fill creates become children of the post menu object, so they are
			// part of its prefab.
			Fill(results, post);
			Click(Text("MainMenu", "Main Menu", post), results, "OnClick");
			Click(Text("Retry", "Retry", post), results, "Retry");
			manager.postMenu = Engine.Prefab(post);
			// The crash menu also has Retry and MainMenu objects, so names repeat across the two
			// menus.
			GameObject crash = Obj("CrashMenu");
			Click(Text("Retry", "Retry", crash), manager, "Reload");
			Click(Text("MainMenu", "Main Menu", crash), manager, "MainMenu");
			manager.crashMenu = Engine.Prefab(crash);
		}
	}
}
