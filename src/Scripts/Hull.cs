using UnityEngine;

// данные меша обрезанной плитки
public class Hull
{
	public Vector3[] vertices;
	public int[] triangles;
	public Vector2[] uv;
}
