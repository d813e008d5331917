// Stand-in for TouchScript.Events.TouchEventArgs (the TouchScript plugin for Unity): the touch points that a
// TouchManager event (TouchesBegan, TouchesMoved, TouchesEnded) is about.
using System;
using System.Collections.Generic;

namespace TouchScript.Events
{
	public class TouchEventArgs : EventArgs
	{
		public List<TouchPoint> TouchPoints { get; private set; }

		public TouchEventArgs(List<TouchPoint> touchPoints)
		{
			TouchPoints = touchPoints;
		}
	}
}
