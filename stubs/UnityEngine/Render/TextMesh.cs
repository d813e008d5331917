// Stand-in for the Unity engine's TextMesh, TextAlignment and Font (stored settings; no glyphs are built).
namespace UnityEngine
{
	public enum TextAlignment { Left, Center, Right }

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public float characterSize { get; set; } = 1f;
		public float lineSpacing { get; set; } = 1f;
		public TextAnchor anchor { get; set; } = TextAnchor.UpperLeft;
		public TextAlignment alignment { get; set; } = TextAlignment.Left;
		public Color color { get; set; } = Color.white;

		// A TextMesh requires a MeshRenderer, which Unity adds with it.
		internal override void OnAdded()
		{
			if (GetComponent<MeshRenderer>() == null) gameObject.AddComponent<MeshRenderer>();
		}
	}
}
