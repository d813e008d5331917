using UnityEngine;

// отрезок от pointA до pointB (сторона плитки, линия контура стены, линия на экране)
public class Line
{
	public Vector3 pointA;
	public Vector3 pointB;

	public string lineName = string.Empty;

	// номер стороны плитки (-1 - не сторона плитки)
	public int edgeIndex = -1;

	public Line(Vector3 _pointA, Vector3 _pointB)
	{
		pointA = _pointA;
		pointB = _pointB;
	}

	public Line(Vector3 _pointA, Vector3 _pointB, int _edgeIndex)
	{
		pointA = _pointA;
		pointB = _pointB;
		edgeIndex = _edgeIndex;
	}
}
