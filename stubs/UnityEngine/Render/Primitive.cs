// Stand-in for the Unity engine's PrimitiveType and GameObject.CreatePrimitive (Unity's unit cube).
namespace UnityEngine
{
	/// <summary>
	/// Only Cube exists here, with Unity's value 3; Unity also has Sphere, Capsule, Cylinder, Plane
	/// and Quad.
	/// </summary>
	public enum PrimitiveType { Cube = 3 }

	public sealed partial class GameObject
	{
		static Material defaultMaterial;

		// A cube of side 1 around the origin, with Unity's vertices, uv and triangles; a MeshRenderer with the
		// default material and a BoxCollider that fits it.
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			// The type argument is not read, so every call builds the cube.
			float h = 0.5f;
			// Each call makes a new mesh, while Unity gives all cubes one shared built-in mesh.
			var mesh = new Mesh { name = "Cube" };
			mesh.vertices = new[]
			{
				new Vector3(h, -h, h), new Vector3(-h, -h, h), new Vector3(h, h, h), new Vector3(-h, h, h),
				new Vector3(h, h, -h), new Vector3(-h, h, -h), new Vector3(h, -h, -h), new Vector3(-h, -h, -h),
				new Vector3(h, h, h), new Vector3(-h, h, h), new Vector3(h, h, -h), new Vector3(-h, h, -h),
				new Vector3(h, -h, -h), new Vector3(h, -h, h), new Vector3(-h, -h, h), new Vector3(-h, -h, -h),
				new Vector3(-h, -h, h), new Vector3(-h, h, h), new Vector3(-h, h, -h), new Vector3(-h, -h, -h),
				new Vector3(h, -h, -h), new Vector3(h, h, -h), new Vector3(h, h, h), new Vector3(h, -h, h)
			};
			mesh.uv = new[]
			{
				new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1),
				new Vector2(0, 1), new Vector2(1, 1), new Vector2(0, 1), new Vector2(1, 1),
				new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 0), new Vector2(1, 0),
				new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0),
				new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0),
				new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0)
			};
			mesh.triangles = new[] { 0, 2, 3, 0, 3, 1, 8, 4, 5, 8, 5, 9, 10, 6, 7, 10, 7, 11, 12, 13, 14, 12, 14, 15, 16, 17, 18, 16, 18, 19, 20, 21, 22, 20, 22, 23 };
			mesh.RecalculateNormals();
			var go = new GameObject("Cube");
			go.AddComponent<MeshFilter>().sharedMesh = mesh;
			if (defaultMaterial == null) defaultMaterial = new Material(Shader.Find("Standard")) { name = "Default-Material" };
			go.AddComponent<MeshRenderer>().sharedMaterial = defaultMaterial;
			go.AddComponent<BoxCollider>();
			return go;
		}
	}
}
