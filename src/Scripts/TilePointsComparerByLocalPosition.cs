using System.Collections.Generic;
using UnityEngine;

// упорядочивает вершины плитки по обходу вокруг ее центра (по локальной позиции в плитке)
public class TilePointsComparerByLocalPosition : IComparer<TilePoint>
{
	public int Compare(TilePoint x, TilePoint y)
	{
		float angleX = Mathf.Atan2(x.positionLocal_tile.y - 0.5f, x.positionLocal_tile.x - 0.5f);
		float angleY = Mathf.Atan2(y.positionLocal_tile.y - 0.5f, y.positionLocal_tile.x - 0.5f);

		return angleX.CompareTo(angleY);
	}
}
