using System.Collections.Generic;
using UnityEngine;

// точка контура плитки при обрезке (вершина плитки или пересечение с контуром стены)
public class TilePoint
{
	public Vector3 position;
	public Vector3 positionLocal_tile;
	public Vector3 positionLocal_wall;

	public Tile tile;

	// линии контура стены, на которых лежит точка
	public List<Line> lines = new List<Line>();
	// две линии контура стены, в пересечении которых лежит точка
	public List<Line> doubleLines = new List<Line>();

	// сторона плитки, выходящая из точки, и сторона, входящая в нее
	public Line nextEdge;
	public Line prevEdge;

	public TilePoint(Vector3 _position, Line _line, Tile _tile)
	{
		position = _position;
		tile = _tile;

		if (_line != null)
			lines.Add(_line);
	}

	public TilePoint(TilePoint _tilePoint)
	{
		position = _tilePoint.position;
		positionLocal_tile = _tilePoint.positionLocal_tile;
		positionLocal_wall = _tilePoint.positionLocal_wall;

		tile = _tilePoint.tile;

		lines = new List<Line>(_tilePoint.lines);
		doubleLines = new List<Line>(_tilePoint.doubleLines);

		nextEdge = _tilePoint.nextEdge;
		prevEdge = _tilePoint.prevEdge;
	}
}
