// Stand-in for TouchScript's TouchManager together with its MouseInput source (the TouchScript plugin for Unity).
// Each frame, in Update, the left mouse button of the Unity stand-in becomes one touch point, as TouchScript's
// mouse input makes it: button down -> TouchesBegan, moved while held -> TouchesMoved, button up -> TouchesEnded.
// Positions are screen coordinates (origin bottom left), as Input.mousePosition gives them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TouchScript
{
	public class TouchManager : MonoBehaviour
	{
		public event EventHandler<Events.TouchEventArgs> TouchesBegan;
		public event EventHandler<Events.TouchEventArgs> TouchesMoved;
		public event EventHandler<Events.TouchEventArgs> TouchesEnded;

		public int TouchPointsCount { get { return touchPoints.Count; } }

		readonly List<TouchPoint> touchPoints = new List<TouchPoint>();
		TouchPoint mousePoint;
		int nextId;

		void Update()
		{
			Vector3 mp = Input.mousePosition;
			Vector2 position = new Vector2(mp.x, mp.y);

			if (Input.GetMouseButtonDown(0))
			{
				if (mousePoint != null) End();
				mousePoint = new TouchPoint(nextId++, position);
				touchPoints.Add(mousePoint);
				Raise(TouchesBegan, mousePoint);
			}
			else if (mousePoint != null && Input.GetMouseButton(0))
			{
				if (mousePoint.Position != position)
				{
					mousePoint.PreviousPosition = mousePoint.Position;
					mousePoint.Position = position;
					Raise(TouchesMoved, mousePoint);
				}
			}

			if (mousePoint != null && Input.GetMouseButtonUp(0)) End();
		}

		void End()
		{
			TouchPoint ended = mousePoint;
			mousePoint = null;
			touchPoints.Remove(ended);
			Raise(TouchesEnded, ended);
		}

		void Raise(EventHandler<Events.TouchEventArgs> handler, TouchPoint touchPoint)
		{
			if (handler != null) handler(this, new Events.TouchEventArgs(new List<TouchPoint> { touchPoint }));
		}
	}
}
