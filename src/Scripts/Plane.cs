/*
 * Holds a plane through three points, with a name and its Wall. The normal, (B−A)×(C−A)
 * normalized, is computed once in the constructor and follows the points' winding. It is zero for
 * collinear points and is not updated if the points change later.
 */
using UnityEngine;

// плоскость по трем точкам (плоскость камеры, стены, области предмета)
public class Plane
{
	public Vector3 pointA;
	public Vector3 pointB;
	public Vector3 pointC;

	public Vector3 normal;

	public string planeName = string.Empty;

	public Wall wall;

	public Plane(Vector3 _pointA, Vector3 _pointB, Vector3 _pointC, string _planeName, Wall _wall)
	{
		pointA = _pointA;
		pointB = _pointB;
		pointC = _pointC;

		normal = Vector3.Cross(_pointB - _pointA, _pointC - _pointA).normalized;

		planeName = _planeName;
		wall = _wall;
	}
}
