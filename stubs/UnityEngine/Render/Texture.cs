// Stand-in for the Unity engine's Texture, RenderTexture, WebCamTexture and their enums (FilterMode, RenderTextureFormat).
namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear, Trilinear }

	public enum RenderTextureFormat { Default = 7 }

	public class Texture : Object
	{
		internal int w, h;

		public int width { get { return w; } }
		public int height { get { return h; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public int anisoLevel { get; set; } = 1;

		protected Texture() { }
	}

	// Nothing is rendered into it: reading it gives blank pixels.
	public class RenderTexture : Texture
	{
		internal bool created;

		public static RenderTexture active { get; set; }

		public int antiAliasing { get; set; } = 1;

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			w = width;
			h = height;
		}

		public bool Create() { created = true; return true; }

		public void Release() { created = false; }

		public bool IsCreated() { return created; }
	}

	// A device camera: this machine has none, so it stays at Unity's 16 x 16 placeholder with blank pixels.
	public class WebCamTexture : Texture
	{
		public WebCamTexture() { w = h = 16; }

		public int videoRotationAngle { get { return 0; } }

		public void Play() { }

		public void Stop() { }

		public Color[] GetPixels() { return new Color[w * h]; }
	}
}
