// Stand-in for the Unity engine's Renderer, MeshRenderer and Rendering.ShadowCastingMode (materials, bounds; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		List<Material> own = new List<Material>();

		public bool enabled { get; set; } = true;
		public bool receiveShadows { get; set; } = true;
		public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])shared.Clone(); }
			set { shared = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		// On first access a copy of the shared material becomes this renderer's own ("name (Instance)"), as in Unity.
		public Material material
		{
			get { return shared.Length > 0 ? Own(0) : null; }
			set { sharedMaterial = value; }
		}

		/// <summary>
		/// Read-only in this stub; Unity's Renderer.materials can also be assigned.
		/// </summary>
		public Material[] materials
		{
			get
			{
				var result = new Material[shared.Length];
				for (int i = 0; i < shared.Length; i++) result[i] = Own(i);
				return result;
			}
		}

		Material Own(int index)
		{
			Material m = shared[index];
			if (m == null || own.Contains(m)) return m;
			var copy = new Material(m) { name = m.name + " (Instance)" };
			own.Add(copy);
			return shared[index] = copy;
		}

		// World axis-aligned box of the MeshFilter's mesh through the transform.
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				if (filter == null || filter.sharedMesh == null) return new Bounds(transform.position, Vector3.zero);
				return Mesh.TransformBounds(transform.localToWorldMatrix, filter.sharedMesh.bounds);
			}
		}

		internal override Component CloneComponent()
		{
			var copy = (Renderer)base.CloneComponent();
			copy.shared = (Material[])shared.Clone();
			copy.own = new List<Material>();
			return copy;
		}
	}

	public class MeshRenderer : Renderer { }
}
