/*
 * Keeps a wall corner at wall height and works out where its two adjoining walls meet. GetOffsets
 * needs both prevWall and nextWall set; otherwise it does nothing.
 */
using UnityEngine;

public class Point : MonoBehaviour
{
	public void UpdatePosition()
	{
		// Only the height changes, to roomCreator.wallsHeight; x and z stay as they are.
		base.transform.position = new Vector3(base.transform.position.x, this.links.roomCreator.wallsHeight, base.transform.position.z);
	}

	public void GetOffsets()
	{
		if (this.prevWall == null || this.nextWall == null)
		{
			return;
		}
		Vector3 intersection = Vector3.zero;
		// Each wall's line is moved by wallsWidth along its negative right axis, so the two
		// shifted faces are intersected rather than the wall axes.
		Vector3 prevStart = this.prevWall.wall_tr.position + this.prevWall.wall_tr.right * this.links.roomCreator.wallsWidth * -1f;
		Vector3 prevEnd = prevStart + this.prevWall.wall_tr.forward * this.prevWall.GetWallLength_base() * 2f;
		Vector3 nextStart = this.nextWall.wall_tr.position + this.nextWall.wall_tr.forward * this.nextWall.GetWallLength_base() + this.nextWall.wall_tr.right * this.links.roomCreator.wallsWidth * -1f;
		Vector3 nextEnd = nextStart - this.nextWall.wall_tr.forward * this.nextWall.GetWallLength_base() * 2f;
		Vector3 prevDirection = prevEnd - prevStart;
		Vector3 nextDirection = nextEnd - nextStart;
		// If the call reports no intersection, offsetPrev and offsetNext keep their earlier
		// values.
		if (TileCropTools.FindPointIntersectionOfTwoLines(out intersection, prevStart, prevDirection, nextStart, nextDirection, false))
		{
			// The local z of the meeting point, minus one, scaled by base length: local z 1.1 on a
			// length-4 wall gives 0.4.
			this.offsetPrev = (this.prevWall.wall_tr.InverseTransformPoint(intersection).z - 1f) * this.prevWall.GetWallLength_base();
			this.offsetNext = this.nextWall.wall_tr.InverseTransformPoint(intersection).z * this.nextWall.GetWallLength_base();
		}
	}

	public Links links;

	public Point prevPoint;

	public Point nextPoint;

	public Wall prevWall;

	public Wall nextWall;

	public float offsetPrev;

	public float offsetNext;
}
