/*
 * Orders tile points ascending by the edge index of each point's next edge.
 */
using System.Collections.Generic; // Required to be able to use Icomparer

public class TilePointComparerByPositionForOrder : IComparer<TilePoint>
{

    public int Compare(TilePoint x, TilePoint y)
    {
        // Stays 0 when both next edges share an index, so those points count as equal.
        int result = 0;

        if (x.nextEdge.edgeIndex > y.nextEdge.edgeIndex)
        {
            result = 1;
        } else if (x.nextEdge.edgeIndex < y.nextEdge.edgeIndex)
        {
            result = -1;
        }
        return result;
    }
}
