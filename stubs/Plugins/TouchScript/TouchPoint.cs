// Stand-in for TouchScript's TouchPoint (the TouchScript plugin for Unity): one touch, with its id and its
// screen position in this frame and the last.
using UnityEngine;

namespace TouchScript
{
	public class TouchPoint
	{
		public int Id { get; private set; }
		public Vector2 Position { get; internal set; }
		public Vector2 PreviousPosition { get; internal set; }

		internal TouchPoint(int id, Vector2 position)
		{
			Id = id;
			Position = position;
			PreviousPosition = position;
		}
	}
}
