// Stand-in for the Unity engine: Event (the GUI events the player loop sends to OnGUI) and EventType.
namespace UnityEngine
{
	public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12 }

	public class Event
	{
		public static Event current;

		public EventType type;
		public int button;
		public KeyCode keyCode;
		public char character;
		internal Vector2 screenMouse;

		// In the space of the current group, as in Unity.
		public Vector2 mousePosition { get { return GUI.ToLocal(screenMouse); } }

		public void Use() { type = EventType.Used; }
	}
}
