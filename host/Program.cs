// The Unity player's part: builds the scenes, runs frames and takes a person's commands (design.md) from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace Host
{
	/// <summary>
	/// Reads standard input one line at a time and runs each line as a command. Two values carry
	/// over from one command to the next: the button being gazed at, and how many sent messages
	/// have already been printed.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// The Clickable that the last gaze command told Gaze(true), or null after a bare gaze. A
		/// trigger command presses it, and the next gaze command turns it off first.
		/// </summary>
		static Clickable gazed;
		/// <summary>
		/// Count of entries in the sent list already printed. Each show prints only the messages
		/// sent since the previous show.
		/// </summary>
		static int shownSent;

		public static void Main()
		{
			// The invariant culture means F and Bytes parse "0.5" with a dot on any machine. The
			// numbers that show prints are formatted the same way.
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			PlayerPrefs.Load();
			// The builder is assigned ahead of LoadScene(0). Scenes.Build turns index 0 into the
			// splash screen.
			Engine.build = Scenes.Build;
			Engine.LoadScene(0);
			string line;
			// Engine.quit is tested before each read, so once quit is set no further line is
			// consumed. The loop also ends when input runs out and ReadLine gives null.
			while (!Engine.quit && (line = Console.ReadLine()) != null)
				Run(line);
		}

		/// <summary>
		/// Runs exactly one frame between setting an input and clearing it, so the scripts see a
		/// tap, click, trigger or back press for that single frame only.
		/// </summary>
		static void Once(Action set, Action reset)
		{
			set();
			Engine.Frame();
			reset();
		}

		static void Run(string line)
		{
			// Anything after '#' is dropped, and runs of spaces give no empty words. For example,
			// "tap  Start # look" becomes ["tap", "Start"].
			string[] w = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				return;
			// Joins the words from index i back together with single spaces, so an object name
			// that contains spaces can be given.
			string Rest(int i) => string.Join(" ", w.Skip(i));
			// A missing or non-numeric word throws FormatException, which the catch below reports
			// as "can't read".
			float F(int i) => w.Length > i && float.TryParse(w[i], out float f) ? f : throw new FormatException();
			try
			{
				switch (w[0])
				{
				case "wait":
					// For example, "wait 1" at time 2 runs frames until Time.time reaches 2.9999.
					// The 1e-4 margin stops float rounding from adding one more frame.
					float end = Time.time + F(1);
					while (Time.time < end - 1e-4f && !Engine.quit)
						Engine.Frame();
					break;
				case "tap":
					GameObject seen = Active(Rest(1));
					// Uses the first enabled Camera on an active object, in the order of
					// Engine.objects.
					Camera eye = Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
					if (seen == null || eye == null)
						break;
					Vector3 point = eye.WorldToScreenPoint(seen.transform.position);
					// A point behind the camera (z <= 0) or outside the screen rectangle is
					// reported, and no touch is made.
					if (point.z <= 0 || point.x < 0 || point.x > Screen.width || point.y < 0 || point.y > Screen.height)
						Console.WriteLine(Rest(1) + " is not on the screen");
					else
						Once(() => Engine.touch = point, () => Engine.touch = null);
					break;
				case "click":
					Once(() => Engine.click = new Vector2(F(1), F(2)), () => Engine.click = null);
					break;
				case "type":
					// Only typeAt is cleared afterwards, so Engine.typed keeps the last text
					// typed.
					Once(() => { Engine.typeAt = new Vector2(F(1), F(2)); Engine.typed = Rest(3); }, () => Engine.typeAt = null);
					break;
				case "press":
				case "gaze":
					// A bare gaze looks away, at nothing.
					bool away = w.Length == 1 && w[0] == "gaze";
					Clickable button = away ? null : Active(Rest(1))?.GetComponent<Clickable>();
					if (button == null && !away)
						break;
					if (w[0] == "press")
						button.Press();
					else
					{
						// The previous target is told gaze off before the new one is told gaze on,
						// so only one button is gazed at a time.
						gazed?.Gaze(false);
						(gazed = button)?.Gaze(true);
					}
					// Unlike Once, nothing is reset after this frame.
					Engine.Frame();
					break;
				case "trigger":
					// The gaze input module clicks what is looked at, and the scripts read the trigger too.
					Once(() => { Cardboard.SDK.Triggered = true; if (gazed != null && gazed.gameObject.activeInHierarchy) gazed.Press(); }, () => Cardboard.SDK.Triggered = false);
					break;
				case "back":
					Once(() => Cardboard.SDK.BackButtonPressed = true, () => Cardboard.SDK.BackButtonPressed = false);
					break;
				case "head":
					// The command gives yaw first, so "head 90 10 0" becomes Euler(10, 90, 0). The
					// pose stays until the next head command or a Recenter.
					Cardboard.SDK.HeadPose.Orientation = Quaternion.Euler(F(2), F(1), F(3));
					break;
				case "axis":
					// The axis value stays set until another axis command changes it.
					CrossPlatformInputManager.axes[w[1]] = F(2);
					break;
				case "button":
					// The finger on the on-screen button, when it is shown, lifts at the next frame.
					Clickable held = GameObject.Find(w[1])?.GetComponent<Clickable>();
					// Clear empties every name in buttonsDown, not only this one.
					Once(() => { CrossPlatformInputManager.buttonsDown.Add(w[1]); held?.Hold(true); }, () => { CrossPlatformInputManager.buttonsDown.Clear(); held?.Invoke(nameof(Clickable.Release), 0); });
					break;
				case "join":
					if (!PlayGamesPlatform.Instance.RealTime.Join(w[1], Rest(2)))
						Console.WriteLine("no room is waiting for " + w[1]);
					break;
				case "invite":
					PlayGamesPlatform.Instance.RealTime.Invite(w[1], Rest(2));
					break;
				case "msg":
					// Everything after the sender id is packed into bytes by Bytes, so "msg p2 1 U
					// 0.5" gives bytes 1, 'U', then four float bytes.
					if (!PlayGamesPlatform.Instance.RealTime.Deliver(w[1], Bytes(w.Skip(2))))
						Console.WriteLine(w[1] + " is not in a connected room");
					break;
				case "show":
					if (w.Length == 1)
						ShowScreen();
					else
						ShowObject(Rest(1));
					break;
				case "quit":
					Engine.quit = true;
					break;
				default:
					Console.WriteLine("unknown command: " + w[0]);
					break;
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				// Only format and index errors are reported here. Any other exception leaves Run.
				Console.WriteLine("can't read: " + line);
			}
		}

		static GameObject Active(string name)
		{
			GameObject o = GameObject.Find(name);
			if (o == null)
				Console.WriteLine("no " + name + " here");
			return o;
		}

		// A token with a decimal point is a 4-byte float, a whole number 0-255 one byte, anything else its characters.
		static byte[] Bytes(IEnumerable<string> tokens) =>
			tokens.SelectMany(t => t.Contains('.') ? BitConverter.GetBytes(float.Parse(t)) : byte.TryParse(t, out byte b) ? new[] { b } : t.Select(c => (byte)c).ToArray()).ToArray();

		/// <summary>
		/// Byte 0 prints as a number and byte 1 as a type letter. After 'U' the rest are floats
		/// from byte 2. After 'S', byte 2 is a number and the floats start at byte 3. For example,
		/// [1, 'U', bytes of 1.5f] gives "1 U 1.50". Bytes left over, fewer than four, are not
		/// printed.
		/// </summary>
		static string Decode(byte[] m)
		{
			if (m.Length < 2)
				return string.Join(" ", m);
			char type = (char)m[1];
			string body = new string(m.Skip(2).Select(b => (char)b).ToArray());
			if (type == 'U' || type == 'S')
			{
				int first = type == 'U' ? 2 : 3;
				body = (type == 'S' ? m[2] + " " : "") + string.Join(" ", Enumerable.Range(0, (m.Length - first) / 4).Select(i => BitConverter.ToSingle(m, first + 4 * i).ToString("0.00")));
			}
			return m[0] + " " + type + " " + body;
		}

		static void ShowScreen()
		{
			Console.WriteLine("scene " + Engine.scene + " at " + Time.time.ToString("0.00") + " s, quality " + QualitySettings.GetQualityLevel() + ", vibrations " + Engine.vibrations);
			foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy))
			{
				TextMesh text = o.GetComponent<TextMesh>();
				Renderer r = o.GetComponent<Renderer>();
				// A text is listed only if it is non-empty and either has no renderer or has an
				// enabled renderer whose alpha is not zero.
				if (text != null && !string.IsNullOrEmpty(text.text) && (r == null || r.enabled && r.material.GetAlpha() != 0))
					Console.WriteLine("  " + o.name + ": " + text.text.Replace("\n", " / "));
			}
			foreach (string d in Engine.drawn)
				Console.WriteLine("  gui " + d);
			List<byte[]> sent = PlayGamesPlatform.Instance.RealTime.sent;
			for (int i = shownSent; i < sent.Count; i++)
			{
				int n = 1;
				// Consecutive messages with the same type byte fold into one line showing the last
				// of them. For example, three 'U' messages give "(x3, the last shown)". Messages
				// shorter than 2 bytes are never folded.
				while (i + 1 < sent.Count && sent[i + 1].Length > 1 && sent[i].Length > 1 && sent[i + 1][1] == sent[i][1])
				{
					i++;
					n++;
				}
				Console.WriteLine("  sent " + Decode(sent[i]) + (n > 1 ? " (x" + n + ", the last shown)" : ""));
			}
			shownSent = sent.Count;
		}

		static void ShowObject(string name)
		{
			// OrderBy on !activeInHierarchy puts active matches first. Inactive objects can still
			// be shown, unlike with Active, which goes through GameObject.Find.
			GameObject o = Engine.objects.Where(g => g.name == name).OrderBy(g => !g.activeInHierarchy).FirstOrDefault();
			if (o == null)
			{
				Console.WriteLine("no " + name + " here");
				return;
			}
			Transform t = o.transform;
			Console.WriteLine(name + ": " + (o.activeInHierarchy ? "active" : "inactive") + ", position " + t.position + ", rotation " + t.rotation.eulerAngles + ", scale " + t.localScale);
			Renderer r = o.GetComponent<Renderer>();
			if (r != null)
				Console.WriteLine("  " + (r.enabled ? "" : "hidden, ") + r.material);
			TextMesh text = o.GetComponent<TextMesh>();
			if (text != null)
				Console.WriteLine("  text \"" + (text.text ?? "").Replace("\n", " / ") + "\", " + text.color);
			if (o.GetComponents<Component>().Length > 1)
				Console.WriteLine("  " + string.Join(", ", o.GetComponents<Component>().Skip(1).Select(Describe)));
		}

		static string Describe(Component c)
		{
			// Flags are added in turn: "off" for a disabled behaviour, playing and muted for
			// audio, playing for particles, and the colour of an Image.
			string state = c is Behaviour b && !b.enabled ? " off" : "";
			if (c is CardboardAudioSource a)
				state += (a.isPlaying ? " playing" : "") + (a.mute ? " muted" : "");
			if (c is ParticleSystem p && p.isPlaying)
				state += " playing";
			if (c is UnityEngine.UI.Image i)
				state += " " + i.color;
			return c.GetType().Name + state;
		}
	}
}
