// Stand-in for the Unity player: the frame loop (Engine) and UnityEngine's Time, Input, GUI, Screen, Application, QualitySettings, Handheld, Debug, PlayerPrefs, Resources and SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	// What the host drives: the scene's objects, one frame at a time, and the input of that frame.
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(MonoBehaviour behaviour, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly List<(Object target, float due)> destroys = new List<(Object, float)>();
		static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		public static Action<int> build;
		public static int scene = -1;
		internal static int pendingScene = -1;
		public static bool quit;
		public static Vector2? touch, click, typeAt;
		public static string typed;
		public static readonly List<string> drawn = new List<string>();
		public static int vibrations;
		static double clock;

		// Keeps an object and its children out of the scene, as a prefab.
		public static GameObject Prefab(GameObject prefab)
		{
			foreach (Transform t in Tree(prefab.transform))
				objects.Remove(t.gameObject);
			return prefab;
		}

		static IEnumerable<Transform> Tree(Transform t) => t.children.ToList().SelectMany(Tree).Prepend(t);

		internal static void Add(GameObject o) => objects.AddRange(Tree(o.transform).Select(t => t.gameObject));

		internal static IEnumerable<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

		public static void LoadScene(int index)
		{
			foreach (GameObject o in objects.ToList())
				Remove(o);
			invokes.Clear();
			destroys.Clear();
			contacts.Clear();
			pendingScene = -1;
			scene = index;
			build(index);
			foreach (MonoBehaviour b in Live<MonoBehaviour>())
				Send(b, "Awake");
		}

		// Calls a message found by name on the script, public or private, as Unity does.
		public static void Send(MonoBehaviour b, string message, params object[] args)
		{
			Type type = b.GetType();
			if (!messages.TryGetValue((type, message), out MethodInfo m))
				messages[(type, message)] = m = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args.Select(a => a.GetType()).ToArray(), null);
			m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		static bool Running(MonoBehaviour b) => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;

		public static void Frame()
		{
			Time.deltaTime = 1f / Application.targetFrameRate;
			Time.time = (float)(clock += Time.deltaTime);
			var behaviours = Live<MonoBehaviour>();
			foreach (MonoBehaviour b in behaviours)
				if (!b.started && Running(b))
				{
					b.started = true;
					Send(b, "Start");
				}
			foreach (MonoBehaviour b in behaviours)
				if (b.started && Running(b))
					Send(b, "Update");
			Contacts();
			Visibility();
			drawn.Clear();
			foreach (MonoBehaviour b in Live<MonoBehaviour>())
				if (Running(b))
					Send(b, "OnGUI");
			foreach (var invoke in invokes.Where(i => i.due <= Time.time + 1e-4f).OrderBy(i => i.due).ToList())
			{
				invokes.Remove(invoke);
				if (!invoke.behaviour.destroyed)
					Send(invoke.behaviour, invoke.method);
			}
			foreach (var d in destroys.Where(d => d.due <= Time.time + 1e-4f).ToList())
			{
				destroys.Remove(d);
				Remove(d.target);
			}
			if (pendingScene >= 0)
				LoadScene(pendingScene);
		}

		static void Remove(Object target)
		{
			if (target is GameObject o)
			{
				foreach (Transform t in Tree(o.transform))
				{
					objects.Remove(t.gameObject);
					t.gameObject.destroyed = true;
					foreach (Component c in t.gameObject.components)
						c.destroyed = true;
				}
				o.transform.Attach(null);
			}
			else if (target is Component c)
				c.gameObject.components.Remove(c);
			target.destroyed = true;
		}

		// Two colliders of different roots that begin to overlap tell the scripts on each collider's object and its root.
		static void Contacts()
		{
			var colliders = Live<Collider>().Select(c => (c, position: c.transform.position, radius: c.worldRadius, root: c.transform.root)).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					var (a, b) = (colliders[i], colliders[j]);
					if (a.root == b.root || (a.position - b.position).magnitude >= a.radius + b.radius)
						continue;
					now.Add((a.c, b.c));
					if (!contacts.Contains((a.c, b.c)))
					{
						Touch(a.c, b.c);
						Touch(b.c, a.c);
					}
				}
			contacts.Clear();
			contacts.UnionWith(now);
		}

		static void Touch(Collider self, Collider other)
		{
			bool trigger = self.isTrigger || other.isTrigger;
			foreach (GameObject o in new[] { self.gameObject, self.transform.root.gameObject }.Distinct())
				foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
					if (trigger)
						Send(b, "OnTriggerEnter", other);
					else
						Send(b, "OnCollisionEnter", new Collision(other));
		}

		static void Visibility()
		{
			var cameras = Live<Camera>().Where(c => c.enabled).ToList();
			foreach (Renderer r in Live<Renderer>())
			{
				bool seen = cameras.Any(c => c.Sees(r.transform.position));
				if (seen == r.isVisible)
					continue;
				r.isVisible = seen;
				foreach (MonoBehaviour b in r.gameObject.components.OfType<MonoBehaviour>().ToList())
					Send(b, seen ? "OnBecameVisible" : "OnBecameInvisible");
			}
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// Unity measures deltaTime from real frame time; here each frame advances by exactly 1 /
		/// Application.targetFrameRate.
		/// </summary>
		public static float deltaTime { get; internal set; } = 1f / 60;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		/// <summary>
		/// This stub reports at most one touch, always in the Began phase, in any frame where
		/// Engine.touch is set; Unity reports each finger through its phases.
		/// </summary>
		public static Touch[] touches => Engine.touch is Vector2 p ? new[] { new Touch { position = p, phase = TouchPhase.Began } } : new Touch[0];
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
	}

	public class GUISkin : Object
	{
	}

	// GUI rectangles run from the top left; a click or typed text reaches the first control drawn under it.
	public static class GUI
	{
		public static GUISkin skin;

		public static bool Button(Rect position, Texture image)
		{
			Engine.drawn.Add("button " + position + " " + image?.name);
			if (Engine.click is Vector2 p && position.Contains(p))
			{
				Engine.click = null;
				return true;
			}
			return false;
		}

		public static void DrawTexture(Rect position, Texture image) => Engine.drawn.Add("texture " + position + " " + image?.name);

		public static string TextField(Rect position, string text, int maxLength)
		{
			if (Engine.typeAt is Vector2 p && position.Contains(p))
			{
				Engine.typeAt = null;
				text = Engine.typed.Length > maxLength ? Engine.typed.Substring(0, maxLength) : Engine.typed;
			}
			Engine.drawn.Add("field " + position + " \"" + text + "\"");
			return text;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed in this stub; Unity reports the real screen size.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
	}

	public static class Application
	{
		/// <summary>
		/// Unity's default is -1, the platform's own rate; this stub starts at 60 and also takes
		/// its frame step from it.
		/// </summary>
		public static int targetFrameRate = 60;
		public static void Quit() => Engine.quit = true;
	}

	public static class QualitySettings
	{
		public static int vSyncCount;
		static int level = 2;
		/// <summary>
		/// applyExpensiveChanges is ignored and the index is only stored.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
		public static int GetQualityLevel() => level;
	}

	public static class Handheld
	{
		/// <summary>
		/// No device vibrates; the call is only counted.
		/// </summary>
		public static void Vibrate() => Engine.vibrations++;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
	}

	public static class Resources
	{
		/// <summary>
		/// Unity gives null when nothing is at the path; this stub always gives a 1 x 1 texture
		/// named by the path.
		/// </summary>
		public static Object Load(string path) => new Texture2D(1, 1) { name = path };
	}

	// Strings kept in prefs.json in the working directory, or the file that PLAYER_PREFS names.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> data;
		static string FilePath => Environment.GetEnvironmentVariable("PLAYER_PREFS") is string p && p != "" ? p : "prefs.json";

		// An empty file, as mktemp makes one, is an empty store.
		public static void Load()
		{
			string saved = File.Exists(FilePath) ? File.ReadAllText(FilePath) : "";
			data = saved.Trim() != "" ? JsonSerializer.Deserialize<Dictionary<string, string>>(saved) : new Dictionary<string, string>();
		}

		static Dictionary<string, string> Data
		{
			get
			{
				if (data == null)
					Load();
				return data;
			}
		}

		public static bool HasKey(string key) => Data.ContainsKey(key);
		public static string GetString(string key) => Data.TryGetValue(key, out string v) ? v : "";

		public static void SetString(string key, string value)
		{
			Data[key] = value;
			// Each set rewrites the whole file at once; Unity keeps changes in memory until
			// PlayerPrefs.Save or quit.
			File.WriteAllText(FilePath, JsonSerializer.Serialize(data));
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
	}
}
