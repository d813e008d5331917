// Stand-in for the Unity engine: the immediate-mode GUI. Controls are hit-tested against the scripted mouse
// (inside BeginGroup offsets and GUI.matrix) and each Repaint records what was drawn, for the `screen` command.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class DrawnControl
	{
		public string kind, text, image;
		public Rect rect;
		public bool enabled;

		public override string ToString()
		{
			var s = new StringBuilder(kind);
			s.AppendFormat(" [{0:0},{1:0},{2:0},{3:0}]", rect.x, rect.y, rect.width, rect.height);
			if (!string.IsNullOrEmpty(text)) s.Append(" \"" + text.Replace("\n", "\\n") + "\"");
			if (!string.IsNullOrEmpty(image)) s.Append(" (" + image + ")");
			if (!enabled) s.Append(" disabled");
			return s.ToString();
		}
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static bool enabled = true;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static GUISkin skin = new GUISkin();

		struct Group { public Vector2 offset; public Rect clip; }
		static readonly Stack<Group> groups = new Stack<Group>();
		static Vector2 offset;
		static Rect clip = new Rect(-1e6f, -1e6f, 2e6f, 2e6f);

		static readonly System.Text.RegularExpressions.Regex richTextTag = new System.Text.RegularExpressions.Regex("</?(color|size|b|i)(=[^>]*)?>");

		internal static List<DrawnControl> drawing = new List<DrawnControl>();
		internal static List<DrawnControl> lastFrame = new List<DrawnControl>();

		// Set at the start of each OnGUI call, as Unity resets its GUI state.
		internal static void ResetState()
		{
			color = Color.white;
			enabled = true;
			matrix = Matrix4x4.identity;
			groups.Clear();
			offset = Vector2.zero;
			clip = new Rect(-1e6f, -1e6f, 2e6f, 2e6f);
		}

		internal static Vector2 ToLocal(Vector2 screenPoint)
		{
			Vector3 p = matrix.inverse.MultiplyPoint3x4(new Vector3(screenPoint.x, screenPoint.y, 0f));
			return new Vector2(p.x, p.y) - offset;
		}

		static bool MouseIn(Rect r)
		{
			Vector2 local = ToLocal(Event.current.screenMouse);
			return r.Contains(local) && clip.Contains(local + offset);
		}

		static Rect Absolute(Rect r) { return new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height); }

		static void Record(string kind, Rect r, GUIContent content, GUIStyle style)
		{
			Rect a = Absolute(r);
			if (!a.Overlaps(clip)) return;
			Vector3 p1 = matrix.MultiplyPoint3x4(new Vector3(a.xMin, a.yMin, 0f)), p2 = matrix.MultiplyPoint3x4(new Vector3(a.xMax, a.yMax, 0f));
			Texture image = content != null ? content.image : null;
			if (image == null && style != null) image = style.normal.background;
			drawing.Add(new DrawnControl
			{
				kind = kind,
				rect = Rect.MinMaxRect(Mathf.Min(p1.x, p2.x), Mathf.Min(p1.y, p2.y), Mathf.Max(p1.x, p2.x), Mathf.Max(p1.y, p2.y)),
				text = content != null ? richTextTag.Replace(content.text ?? "", "") : null,
				image = image != null ? image.name : null,
				enabled = enabled
			});
		}

		static string Key(string kind, Rect r) { return kind + Absolute(r).ToString(); }

		// Press on the control, release inside it: true on the release.
		static bool Click(string kind, Rect r)
		{
			Event e = Event.current;
			if (e.type == EventType.MouseDown && enabled && MouseIn(r))
			{
				GUIUtility.hotControl = Key(kind, r);
				e.Use();
			}
			else if (e.type == EventType.MouseUp && enabled && GUIUtility.hotControl == Key(kind, r)) // a disabled control takes no input
			{
				GUIUtility.hotControl = null;
				e.Use();
				return MouseIn(r);
			}
			return false;
		}

		static GUIContent Content(string text) { return new GUIContent(text); }
		static GUIContent Content(Texture image) { return new GUIContent(image); }

		/// <summary>
		/// A call without a style passes GUIStyle.none here; Unity draws with the matching style of
		/// GUI.skin, such as skin.button, skin.label or skin.box.
		/// </summary>
		public static bool Button(Rect position, string text) { return Button(position, Content(text), GUIStyle.none); }
		public static bool Button(Rect position, Texture image) { return Button(position, Content(image), GUIStyle.none); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, Content(text), style); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, Content(image), style); }

		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			if (Event.current.type == EventType.Repaint) Record("Button", position, content, style);
			return Click("Button", position);
		}

		public static bool RepeatButton(Rect position, string text, GUIStyle style) { return RepeatButton(position, Content(text), style); }
		public static bool RepeatButton(Rect position, Texture image, GUIStyle style) { return RepeatButton(position, Content(image), style); }

		// True while it is held down with the mouse inside it.
		public static bool RepeatButton(Rect position, GUIContent content, GUIStyle style)
		{
			Event e = Event.current;
			string key = Key("RepeatButton", position);
			if (e.type == EventType.Repaint) Record("RepeatButton", position, content, style);
			if (e.type == EventType.MouseDown && enabled && MouseIn(position))
			{
				GUIUtility.hotControl = key;
				e.Use();
				return true;
			}
			if (e.type == EventType.MouseUp && enabled && GUIUtility.hotControl == key)
			{
				GUIUtility.hotControl = null;
				e.Use();
				return false;
			}
			return enabled && GUIUtility.hotControl == key && MouseIn(position);
		}

		public static void Label(Rect position, string text) { Label(position, Content(text), GUIStyle.none); }
		public static void Label(Rect position, Texture image) { Label(position, Content(image), GUIStyle.none); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, Content(text), style); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Label(position, Content(image), style); }

		public static void Label(Rect position, GUIContent content, GUIStyle style)
		{
			if (Event.current.type == EventType.Repaint) Record("Label", position, content, style);
		}

		public static void Box(Rect position, string text) { Box(position, Content(text), GUIStyle.none); }
		public static void Box(Rect position, Texture image) { Box(position, Content(image), GUIStyle.none); }
		public static void Box(Rect position, string text, GUIStyle style) { Box(position, Content(text), style); }
		public static void Box(Rect position, Texture image, GUIStyle style) { Box(position, Content(image), style); }

		public static void Box(Rect position, GUIContent content, GUIStyle style)
		{
			if (Event.current.type == EventType.Repaint) Record("Box", position, content, style);
		}

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image, scaleMode, true); }

		/// <summary>
		/// scaleMode and alphaBlend are ignored and only the rect is recorded; Unity uses them to
		/// fit and blend the texture.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
		{
			if (Event.current.type == EventType.Repaint) Record("Texture", position, Content(image), null);
		}

		public static string TextField(Rect position, string text) { return TextField(position, text, -1, GUIStyle.none); }
		public static string TextField(Rect position, string text, GUIStyle style) { return TextField(position, text, -1, style); }
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return EditText("TextField", position, text, maxLength, style); }

		public static string TextArea(Rect position, string text) { return TextArea(position, text, GUIStyle.none); }
		public static string TextArea(Rect position, string text, GUIStyle style) { return EditText("TextArea", position, text, -1, style); }

		// A click gives the field the keyboard; typed characters go into it.
		static string EditText(string kind, Rect position, string text, int maxLength, GUIStyle style)
		{
			Event e = Event.current;
			string key = Key(kind, position);
			text = text ?? "";
			if (e.type == EventType.Repaint) Record(kind, position, Content(text), style);
			else if (e.type == EventType.MouseDown && enabled && MouseIn(position))
			{
				GUIUtility.keyboardControl = key;
				e.Use();
			}
			else if (e.type == EventType.KeyDown && enabled && GUIUtility.keyboardControl == key)
			{
				if (e.keyCode == KeyCode.Backspace) { if (text.Length > 0) text = text.Substring(0, text.Length - 1); }
				else if (e.character == '\n' && kind == "TextArea") text += "\n";
				else if (e.character >= ' ') text += e.character;
				if (maxLength >= 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
				e.Use();
			}
			return text;
		}

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			if (Event.current.type == EventType.Repaint) Record(value ? "Toggle(on)" : "Toggle(off)", position, Content(text), style);
			return Click("Toggle", position) ? !value : value;
		}

		/// <summary>
		/// The slider and thumb styles are ignored and nothing records them; Unity draws the track
		/// and thumb with them.
		/// </summary>
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			return Slider("HorizontalSlider", position, value, leftValue, rightValue, true);
		}

		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue, GUIStyle slider, GUIStyle thumb)
		{
			return Slider("VerticalSlider", position, value, topValue, bottomValue, false);
		}

		static float Slider(string kind, Rect position, float value, float start, float end, bool horizontal)
		{
			Event e = Event.current;
			string key = Key(kind, position);
			if (e.type == EventType.Repaint) Record(kind, position, Content(value.ToString("0.##")), null);
			bool press = e.type == EventType.MouseDown && enabled && MouseIn(position);
			if (press) GUIUtility.hotControl = key;
			if (press || (e.type == EventType.MouseDrag && GUIUtility.hotControl == key))
			{
				Vector2 local = ToLocal(e.screenMouse);
				float t = horizontal ? (local.x - position.x) / position.width : (local.y - position.y) / position.height;
				value = start + Mathf.Clamp01(t) * (end - start);
				e.Use();
			}
			else if (e.type == EventType.MouseUp && GUIUtility.hotControl == key)
			{
				GUIUtility.hotControl = null;
				e.Use();
			}
			return value;
		}

		public static void BeginGroup(Rect position) { BeginGroup(position, GUIContent.none, GUIStyle.none); }
		public static void BeginGroup(Rect position, string text) { BeginGroup(position, Content(text), GUIStyle.none); }
		public static void BeginGroup(Rect position, string text, GUIStyle style) { BeginGroup(position, Content(text), style); }
		public static void BeginGroup(Rect position, GUIStyle style) { BeginGroup(position, GUIContent.none, style); }

		public static void BeginGroup(Rect position, GUIContent content, GUIStyle style)
		{
			if (Event.current.type == EventType.Repaint && (style.normal.background != null || !string.IsNullOrEmpty(content.text)))
				Record("Group", position, content, style);
			groups.Push(new Group { offset = offset, clip = clip });
			Rect a = Absolute(position);
			offset = new Vector2(a.x, a.y);
			clip = Rect.MinMaxRect(Mathf.Max(clip.xMin, a.xMin), Mathf.Max(clip.yMin, a.yMin), Mathf.Min(clip.xMax, a.xMax), Mathf.Min(clip.yMax, a.yMax));
		}

		public static void EndGroup()
		{
			Group g = groups.Pop();
			offset = g.offset;
			clip = g.clip;
		}

		// The text of the last frame's controls, one a line, for the `screen` command.
		public static string DescribeLastFrame()
		{
			var s = new StringBuilder();
			foreach (DrawnControl c in lastFrame) s.AppendLine(c.ToString());
			return s.ToString();
		}
	}

	public static class GUIUtility
	{
		/// <summary>
		/// Here these are strings built from a control's kind and absolute rect, so two controls of
		/// one kind at the same place share one. Unity's are public ints from
		/// GUIUtility.GetControlID.
		/// </summary>
		internal static string hotControl, keyboardControl;

		/// <summary>
		/// A plain string that starts empty; Unity reads and writes the system clipboard.
		/// </summary>
		public static string systemCopyBuffer = "";

		/// <summary>
		/// pivotPoint is used as given; Unity first converts it out of the current group's space,
		/// so inside BeginGroup the two turn about different points.
		/// </summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Matrix4x4 rotation = Matrix4x4.TRS(new Vector3(pivotPoint.x, pivotPoint.y, 0f), Quaternion.Euler(0f, 0f, angle), Vector3.one)
				* Matrix4x4.TRS(new Vector3(-pivotPoint.x, -pivotPoint.y, 0f), Quaternion.identity, Vector3.one);
			GUI.matrix = rotation * GUI.matrix;
		}
	}
}
