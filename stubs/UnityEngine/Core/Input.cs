// Stand-in for the Unity engine: Input (the scripted mouse and keyboard of the player loop), KeyCode, Touch,
// TouchScreenKeyboard, LayerMask.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Delete = 127,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, LeftControl = 306
	}

	public static class Input
	{
		internal static Vector3 mouse;
		internal static readonly bool[] buttonHeld = new bool[3], buttonDown = new bool[3], buttonUp = new bool[3];
		internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		internal static string typed = "";
		internal static float scroll;

		// Screen coordinates: origin bottom left, as in Unity.
		public static Vector3 mousePosition { get { return mouse; } }

		public static bool GetMouseButton(int button) { return buttonHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return buttonDown[button]; }
		public static bool GetMouseButtonUp(int button) { return buttonUp[button]; }
		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool anyKey { get { return keysHeld.Count > 0 || buttonHeld[0] || buttonHeld[1] || buttonHeld[2]; } }
		public static string inputString { get { return typed; } }
		public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? scroll : 0f; }

		// Called by the player loop after each frame: what was pressed or released this frame is over.
		internal static void EndFrame()
		{
			for (int i = 0; i < 3; i++) buttonDown[i] = buttonUp[i] = false;
			keysDown.Clear();
			keysHeld.Clear();
			typed = "";
			scroll = 0f;
		}
	}

	public struct Touch { }

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, EmailAddress }

	// The Android keyboard: the program opens it only on Android, which this machine is not.
	public class TouchScreenKeyboard
	{
		public string text;
		public bool done, wasCanceled;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			return new TouchScreenKeyboard { text = text };
		}
	}

	// Each layer name gets its own index, as the project's scene sets them up.
	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		int mask;

		public int value { get { return mask; } set { mask = value; } }

		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int m) { return new LayerMask { mask = m }; }

		public static int NameToLayer(string layerName)
		{
			int index = names.IndexOf(layerName);
			if (index >= 0) return index;
			if (names.Count >= 32) return -1;
			names.Add(layerName);
			return names.Count - 1;
		}

		public static string LayerToName(int layer) { return layer >= 0 && layer < names.Count ? names[layer] : ""; }
	}
}
