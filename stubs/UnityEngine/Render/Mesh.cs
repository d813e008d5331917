// Stand-in for the Unity engine's Mesh and CombineInstance (vertex data, normals, bounds, combining).
using System;

namespace UnityEngine
{
	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public sealed class Mesh : Object
	{
		Vector3[] verts = new Vector3[0], norms = new Vector3[0];
		/// <summary>
		/// Only the first uv set exists here, while a Unity mesh also holds further uv sets and
		/// vertex colors, which are neither stored nor combined.
		/// </summary>
		Vector2[] uvs = new Vector2[0];
		Vector4[] tans = new Vector4[0];
		int[] tris = new int[0];

		public Bounds bounds { get; set; }

		public int vertexCount { get { return verts.Length; } }

		// Arrays are copied in and out, as Unity does.
		public Vector3[] vertices
		{
			get { return (Vector3[])verts.Clone(); }
			set
			{
				value = value ?? new Vector3[0];
				foreach (int i in tris)
					if (i >= value.Length)
					{
						Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array.");
						return;
					}
				if (value.Length != verts.Length)
				{
					if (norms.Length > 0) Array.Resize(ref norms, value.Length);
					if (uvs.Length > 0) Array.Resize(ref uvs, value.Length);
					if (tans.Length > 0) Array.Resize(ref tans, value.Length);
				}
				verts = (Vector3[])value.Clone();
			}
		}

		public Vector3[] normals { get { return (Vector3[])norms.Clone(); } set { norms = Channel(value, norms, "normals"); } }

		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = Channel(value, uvs, "uv"); } }

		public Vector4[] tangents { get { return (Vector4[])tans.Clone(); } set { tans = Channel(value, tans, "tangents"); } }

		T[] Channel<T>(T[] value, T[] current, string channel)
		{
			if (value == null || value.Length == 0) return new T[0];
			if (value.Length == verts.Length) return (T[])value.Clone();
			Debug.LogError("Mesh." + channel + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
			return current;
		}

		// Assigning triangles recalculates the bounds, as in Unity.
		public int[] triangles
		{
			get { return (int[])tris.Clone(); }
			set
			{
				value = value ?? new int[0];
				if (value.Length % 3 != 0) { Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3."); return; }
				foreach (int i in value)
					if (i < 0 || i >= verts.Length) { Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices."); return; }
				tris = (int[])value.Clone();
				RecalculateBounds();
			}
		}

		public void RecalculateBounds()
		{
			if (verts.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			Vector3 min = verts[0], max = verts[0];
			foreach (Vector3 v in verts) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
			var b = new Bounds();
			b.SetMinMax(min, max);
			bounds = b;
		}

		// Each vertex gets the normalized sum of the normals of the triangles that use it (area weighted).
		public void RecalculateNormals()
		{
			var sum = new Vector3[verts.Length];
			for (int t = 0; t + 2 < tris.Length; t += 3)
			{
				Vector3 n = Vector3.Cross(verts[tris[t + 1]] - verts[tris[t]], verts[tris[t + 2]] - verts[tris[t]]);
				for (int k = 0; k < 3; k++) sum[tris[t + k]] += n;
			}
			for (int i = 0; i < sum.Length; i++) sum[i] = Unit(sum[i]);
			norms = sum;
		}

		internal static Vector3 Unit(Vector3 v)
		{
			double m = Math.Sqrt((double)v.x * v.x + (double)v.y * v.y + (double)v.z * v.z);
			return m > 1e-30 ? new Vector3((float)(v.x / m), (float)(v.y / m), (float)(v.z / m)) : Vector3.zero;
		}

		public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }

		// One sub-mesh is kept (the stand-in has no sub-meshes); channels missing in some of the meshes are filled with zeros.
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			int count = 0, triCount = 0;
			bool anyNormals = false, anyUv = false, anyTangents = false;
			foreach (CombineInstance c in combine)
			{
				if (c.mesh == null) continue;
				count += c.mesh.verts.Length;
				triCount += c.mesh.tris.Length;
				anyNormals |= c.mesh.norms.Length > 0;
				anyUv |= c.mesh.uvs.Length > 0;
				anyTangents |= c.mesh.tans.Length > 0;
			}
			var v = new Vector3[count];
			var n = new Vector3[anyNormals ? count : 0];
			var uv0 = new Vector2[anyUv ? count : 0];
			var tg = new Vector4[anyTangents ? count : 0];
			var t = new int[triCount];
			int vo = 0, to = 0;
			foreach (CombineInstance c in combine)
			{
				Mesh m = c.mesh;
				if (m == null) continue;
				Matrix4x4 matrix = useMatrices ? c.transform : Matrix4x4.identity;
				Matrix4x4 normalMatrix = matrix.inverse.transpose;
				for (int i = 0; i < m.verts.Length; i++)
				{
					v[vo + i] = matrix.MultiplyPoint3x4(m.verts[i]);
					if (m.norms.Length > 0) n[vo + i] = Unit(normalMatrix.MultiplyVector(m.norms[i]));
					if (m.uvs.Length > 0) uv0[vo + i] = m.uvs[i];
					if (m.tans.Length > 0)
					{
						Vector3 d = Unit(matrix.MultiplyVector(m.tans[i]));
						tg[vo + i] = new Vector4(d.x, d.y, d.z, m.tans[i].w);
					}
				}
				for (int i = 0; i < m.tris.Length; i++) t[to + i] = m.tris[i] + vo;
				vo += m.verts.Length;
				to += m.tris.Length;
			}
			verts = v; norms = n; uvs = uv0; tans = tg; tris = t;
			RecalculateBounds();
		}

		internal Vector3[] rawVertices { get { return verts; } }
		internal int[] rawTriangles { get { return tris; } }

		internal override Object CloneObject()
		{
			var copy = (Mesh)FreshCopy();
			copy.verts = (Vector3[])verts.Clone();
			copy.norms = (Vector3[])norms.Clone();
			copy.uvs = (Vector2[])uvs.Clone();
			copy.tans = (Vector4[])tans.Clone();
			copy.tris = (int[])tris.Clone();
			return copy;
		}

		// World axis-aligned box of a local box seen through a matrix (its eight corners).
		internal static Bounds TransformBounds(Matrix4x4 m, Bounds local)
		{
			Vector3 c = local.center, e = local.extents;
			var result = new Bounds(m.MultiplyPoint3x4(c), Vector3.zero);
			for (int i = 0; i < 8; i++)
				result.Encapsulate(m.MultiplyPoint3x4(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
			return result;
		}
	}
}
