// Stand-in for the Unity engine: GUIStyle, GUIStyleState, GUIContent, RectOffset, GUISkin, text anchors and scale modes.
using System;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public class RectOffset
	{
		public int left, right, top, bottom;

		public RectOffset() { }

		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left; this.right = right; this.top = top; this.bottom = bottom;
		}

		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
	}

	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public string tooltip = "";

		public GUIContent() { }
		public GUIContent(string text) { this.text = text ?? ""; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text ?? ""; this.image = image; }

		public static readonly GUIContent none = new GUIContent();
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public RectOffset padding = new RectOffset(), margin = new RectOffset(), border = new RectOffset();
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			normal = Copy(other.normal); hover = Copy(other.hover); active = Copy(other.active);
			padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
			margin = new RectOffset(other.margin.left, other.margin.right, other.margin.top, other.margin.bottom);
			border = new RectOffset(other.border.left, other.border.right, other.border.top, other.border.bottom);
			font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap;
		}

		static GUIStyleState Copy(GUIStyleState s) { return new GUIStyleState { background = s.background, textColor = s.textColor }; }

		/// <summary>
		/// A new style on every call, so changes to it are not seen by later callers; Unity returns
		/// one shared instance.
		/// </summary>
		public static GUIStyle none { get { return new GUIStyle { name = "none" }; } }

		// A simple text measure: each character is a little over half the font size wide, each line 1.2 font sizes high.
		float Size { get { return fontSize > 0 ? fontSize : 13; } }

		float LineWidth(string line) { return line.Length * Size * 0.55f; }

		/// <summary>
		/// content.image is ignored and only the text is measured; Unity also makes room for the
		/// image.
		/// </summary>
		public Vector2 CalcSize(GUIContent content)
		{
			string text = content.text ?? "";
			float width = 0f;
			string[] lines = text.Split('\n');
			foreach (string line in lines) width = Math.Max(width, LineWidth(line));
			return new Vector2(width + padding.horizontal, lines.Length * Size * 1.2f + padding.vertical);
		}

		public float CalcHeight(GUIContent content, float width)
		{
			string text = content.text ?? "";
			float inner = Math.Max(1f, width - padding.horizontal);
			int lines = 0;
			foreach (string line in text.Split('\n'))
				lines += wordWrap ? Math.Max(1, (int)Math.Ceiling(LineWidth(line) / inner)) : 1;
			return lines * Size * 1.2f + padding.vertical;
		}
	}

	public class GUISettings
	{
		public Color cursorColor = Color.black;
	}

	public class GUISkin : Object
	{
		public GUISettings settings = new GUISettings();
	}
}
