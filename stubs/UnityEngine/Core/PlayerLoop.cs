// Stand-in for the Unity engine's player loop: runs frames (Start, Update, coroutines, LateUpdate, OnGUI for each
// event and for Repaint, end of frame, destroys) and drives them with input commands, one a line (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		static readonly List<Event> pending = new List<Event>();

		// Where the program's data and persistent data live (Unity's Application.dataPath and persistentDataPath).
		public static void Configure(string dataPath, string persistentDataPath)
		{
			Application.dataPath = dataPath;
			Application.persistentDataPath = persistentDataPath;
			PlayerPrefs.Reload();
		}

		// A prefab is an asset, not a scene object: its components sleep until Instantiate clones it into the scene.
		public static void MarkAsPrefab(GameObject prefab) { prefab.isAsset = true; }

		// Ends the running program: every object destroyed, time, input and GUI back to the start (for tests that start the program again).
		public static void Reset()
		{
			foreach (GameObject go in GameObject.all.ToArray()) Object.DestroyImmediate(go);
			MonoBehaviour.Scheduler.Clear();
			Object.ProcessDestroyQueue();
			Time.frameCount = 0;
			Time.time = 0f;
			Input.EndFrame();
			for (int i = 0; i < 3; i++) Input.buttonHeld[i] = false;
			GUI.lastFrame = new List<DrawnControl>();
			GUIUtility.hotControl = GUIUtility.keyboardControl = null;
			pending.Clear();
			Application.quitRequested = false;
			Screen.SetResolution(2048, 1382, false); // the window as at the first start (PC mode makes it smaller)
			PlayerPrefs.Reload();
		}

		public static bool QuitRequested { get { return Application.quitRequested; } }

		public static void Frame()
		{
			Time.frameCount++;
			Time.time += Time.frameStep;
			var live = MonoBehaviour.Scheduler.behaviours.ToArray();
			foreach (MonoBehaviour mb in live)
				if (mb && !mb.started && mb.isActiveAndEnabled) { mb.started = true; mb.Message("Start"); }
			Send(live, "Update");
			MonoBehaviour.Scheduler.Resume(false);
			Send(live, "LateUpdate");
			GUI.drawing = new List<DrawnControl>();
			pending.Add(new Event { type = EventType.Layout, screenMouse = GuiMouse });
			pending.Add(new Event { type = EventType.Repaint, screenMouse = GuiMouse });
			foreach (Event e in pending.ToArray())
			{
				if (e.type == EventType.MouseDown) GUIUtility.keyboardControl = null;
				Event.current = e;
				foreach (MonoBehaviour mb in live)
					if (mb && mb.isActiveAndEnabled && MonoBehaviour.FindMessage(mb.GetType(), "OnGUI") != null)
					{
						GUI.ResetState();
						mb.Message("OnGUI");
					}
			}
			pending.Clear();
			GUI.lastFrame = GUI.drawing;
			MonoBehaviour.Scheduler.Resume(true);
			Object.ProcessDestroyQueue();
			Input.EndFrame();
			// simulated time does not run ahead of the network: while a request is out, frames take their real time
			if (MonoBehaviour.Scheduler.WaitingForWeb) System.Threading.Thread.Sleep((int)(Time.frameStep * 1000));
		}

		static void Send(MonoBehaviour[] live, string message)
		{
			foreach (MonoBehaviour mb in live)
				if (mb && mb.started && mb.isActiveAndEnabled) mb.Message(message);
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count && !Application.quitRequested; i++) Frame();
		}

		static Vector2 GuiMouse { get { return new Vector2(Input.mouse.x, Screen.height - Input.mouse.y); } }

		static void MoveMouse(float x, float y) { Input.mouse = new Vector3(x, Screen.height - y, 0f); }

		static void Mouse(EventType type, int button, float x, float y)
		{
			MoveMouse(x, y);
			if (type == EventType.MouseDown) { Input.buttonDown[button] = Input.buttonHeld[button] = true; }
			if (type == EventType.MouseUp) { Input.buttonUp[button] = true; Input.buttonHeld[button] = false; }
			pending.Add(new Event { type = type, button = button, screenMouse = GuiMouse });
			Frame();
		}

		static void Key(KeyCode key, char character)
		{
			Input.keysDown.Add(key);
			Input.keysHeld.Add(key);
			if (character != '\0') Input.typed += character;
			pending.Add(new Event { type = EventType.KeyDown, keyCode = key, character = character, screenMouse = GuiMouse });
		}

		// Finds the k-th control of the last frame whose text or texture name contains the text.
		static bool FindControl(string text, int k, out Vector2 center)
		{
			center = Vector2.zero;
			foreach (DrawnControl c in GUI.lastFrame)
				if ((c.text != null && c.text.Contains(text)) || (c.image != null && c.image.Contains(text)))
					if (--k == 0) { center = c.rect.center; return true; }
			return false;
		}

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		// Runs one input command; returns false on `quit`.
		public static bool Execute(string line)
		{
			var m = Regex.Match(line.Trim(), "^(\\w+)\\s*(?:\"([^\"]*)\")?\\s*(.*)$");
			string command = m.Groups[1].Value, quoted = m.Groups[2].Success ? m.Groups[2].Value : null;
			string[] a = m.Groups[3].Value.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			switch (command)
			{
				case "frames": Frames(int.Parse(a[0])); break;
				case "wait": Frames((int)Math.Ceiling(F(a[0]) / Time.frameStep)); break;
				case "click":
				case "rclick":
					int button = command == "click" ? 0 : 1;
					Vector2 p;
					if (quoted != null)
					{
						if (!FindControl(quoted, a.Length > 0 ? int.Parse(a[0]) : 1, out p)) { Console.WriteLine("no control \"" + quoted + "\""); break; }
					}
					else p = new Vector2(F(a[0]), F(a[1]));
					Mouse(EventType.MouseDown, button, p.x, p.y);
					Mouse(EventType.MouseUp, button, p.x, p.y);
					break;
				case "press": Mouse(EventType.MouseDown, 0, F(a[0]), F(a[1])); break;
				case "move": Mouse(Input.buttonHeld[0] ? EventType.MouseDrag : EventType.Layout, 0, F(a[0]), F(a[1])); break;
				case "release": Mouse(EventType.MouseUp, 0, F(a[0]), F(a[1])); break;
				case "drag":
					float x1 = F(a[0]), y1 = F(a[1]), x2 = F(a[2]), y2 = F(a[3]);
					Mouse(EventType.MouseDown, 0, x1, y1);
					for (int i = 1; i <= 10; i++) Mouse(EventType.MouseDrag, 0, x1 + (x2 - x1) * i / 10f, y1 + (y2 - y1) * i / 10f);
					Mouse(EventType.MouseUp, 0, x2, y2);
					break;
				case "type":
					foreach (char c in quoted ?? "") Key(KeyCode.None, c);
					Frame();
					break;
				case "key":
					var key = (KeyCode)Enum.Parse(typeof(KeyCode), a[0]);
					Key(key, key == KeyCode.Backspace ? '\b' : key == KeyCode.Return ? '\n' : '\0');
					Frame();
					break;
				case "screen":
					Console.WriteLine("--- screen, frame " + Time.frameCount + " ---");
					Console.Write(GUI.DescribeLastFrame());
					break;
				case "quit": return false;
				default: Console.WriteLine("unknown command: " + line); break;
			}
			return !Application.quitRequested;
		}

		// Reads commands until `quit`, the end of the input, or Application.Quit.
		public static void Run(TextReader commands)
		{
			string line;
			while ((line = commands.ReadLine()) != null)
			{
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
				Console.WriteLine("> " + line.Trim());
				if (!Execute(line)) break;
			}
		}
	}
}
