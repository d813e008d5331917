// Stand-in for the Unity engine's MeshFilter (shared mesh, and the filter's own copy made on first access of .mesh).
namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		Mesh own;

		public Mesh sharedMesh { get; set; }

		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null) { sharedMesh = own = new Mesh(); return own; }
				if (sharedMesh != own)
				{
					own = (Mesh)sharedMesh.CloneObject();
					own.name = sharedMesh.name + " Instance";
					sharedMesh = own;
				}
				return own;
			}
			set { sharedMesh = own = value; }
		}

		// A clone refers to the same mesh and makes its own copy on its first access of .mesh, as in Unity.
		internal override Component CloneComponent()
		{
			var copy = (MeshFilter)base.CloneComponent();
			copy.own = null;
			return copy;
		}
	}
}
