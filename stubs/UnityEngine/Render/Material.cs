// Stand-in for the Unity engine's Material and Shader (stored properties by name; shaders are names only).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		Shader() { }

		public static Shader Find(string name)
		{
			if (!found.TryGetValue(name, out Shader s)) found[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

		public Shader shader { get; set; }

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			CopyProperties(source);
		}

		void CopyProperties(Material source)
		{
			textures = new Dictionary<string, Texture>(source.textures);
			colors = new Dictionary<string, Color>(source.colors);
			vectors = new Dictionary<string, Vector4>(source.vectors);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		// Kept as "_MainTex_ST" (scale in xy, offset in zw), as Unity does.
		public Vector2 mainTextureScale
		{
			get { Vector4 st = MainST; return new Vector2(st.x, st.y); }
			set { Vector4 st = MainST; vectors["_MainTex_ST"] = new Vector4(value.x, value.y, st.z, st.w); }
		}

		public Vector2 mainTextureOffset
		{
			get { Vector4 st = MainST; return new Vector2(st.z, st.w); }
			set { Vector4 st = MainST; vectors["_MainTex_ST"] = new Vector4(st.x, st.y, value.x, value.y); }
		}

		Vector4 MainST { get { return vectors.TryGetValue("_MainTex_ST", out Vector4 st) ? st : new Vector4(1f, 1f, 0f, 0f); } }

		public void SetTexture(string name, Texture value) { textures[name] = value; }

		public Texture GetTexture(string name) { return textures.TryGetValue(name, out Texture t) ? t : null; }

		public void SetColor(string name, Color value) { colors[name] = value; }

		// Unset: white for "_Color" (the shaders' default), else what Unity gives for a missing property.
		public Color GetColor(string name)
		{
			if (colors.TryGetValue(name, out Color c)) return c;
			return name == "_Color" ? Color.white : Color.clear;
		}

		public void SetVector(string name, Vector4 value) { vectors[name] = value; }

		// The stand-in knows no shader's property list: a property exists once it has been set.
		public bool HasProperty(string name) { return textures.ContainsKey(name) || colors.ContainsKey(name) || vectors.ContainsKey(name); }

		internal override Object CloneObject()
		{
			var copy = (Material)FreshCopy();
			copy.CopyProperties(this);
			return copy;
		}
	}
}
