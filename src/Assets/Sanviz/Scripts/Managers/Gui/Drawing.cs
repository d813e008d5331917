/*
 * Draws straight lines in screen space over a camera view during OnGUI. DrawLine projects two
 * world points through the camera. When clipping is on, it cuts off the part of the segment behind
 * the camera, and ClipToRect then trims the rest to the camera's pixel rectangle. The result is
 * shifted into GUI coordinates and drawn as a tinted 1x1 white texture, stretched and rotated
 * along the segment. GUI.matrix and GUI.color are restored after every line.
 */
using UnityEngine;

// Линии поверх 3D-вида в OnGUI: швы между плитками и рамка выделенной плитки
public class Drawing : MonoBehaviour
{
	/// <summary>
	/// White 1x1 texture made on first use and reused; GUI.color supplies the actual line color.
	/// </summary>
	private Texture2D lineTex;

	// _cameraOffset - смещение области камеры на экране (снизу слева), когда камера рисует в RenderTexture окна
	public void DrawLine(Camera _camera, Vector3 _pointA, Vector3 _pointB, Color _color, float _width, bool _clipping, Vector2 _cameraOffset)
	{
		// Draws only in the Repaint pass, so the other OnGUI events in a frame do not draw the
		// line again.
		if (_camera == null || Event.current.type != EventType.Repaint)
		{
			return;
		}

		Vector3 a = _camera.WorldToScreenPoint(_pointA);
		Vector3 b = _camera.WorldToScreenPoint(_pointB);
		if (_clipping)
		{
			// отсекаем часть отрезка за камерой
			float near = 0.01f;
			// Screen z is the depth in front of the camera; a segment lying wholly behind the near
			// limit is not drawn.
			if (a.z < near && b.z < near)
			{
				return;
			}
			if (a.z < near)
			{
				// Depth changes linearly along the segment. With a.z = -1 and b.z = 3, t = 1.01 /
				// 4 ≈ 0.25, so the new a sits at depth 0.01.
				a = _camera.WorldToScreenPoint(Vector3.Lerp(_pointA, _pointB, (near - a.z) / (b.z - a.z)));
			}
			else if (b.z < near)
			{
				b = _camera.WorldToScreenPoint(Vector3.Lerp(_pointB, _pointA, (near - b.z) / (a.z - b.z)));
			}
		}

		Vector2 screenA = new Vector2(a.x, a.y);
		Vector2 screenB = new Vector2(b.x, b.y);
		// The pixel rectangle is given in screen coordinates, so clipping happens before the
		// offset and the flip to GUI space.
		if (_clipping && !ClipToRect(ref screenA, ref screenB, _camera.pixelRect))
		{
			return;
		}

		// экранные координаты (снизу вверх) в координаты GUI (сверху вниз)
		Vector2 guiA = new Vector2(screenA.x + _cameraOffset.x, Screen.height - (screenA.y + _cameraOffset.y));
		Vector2 guiB = new Vector2(screenB.x + _cameraOffset.x, Screen.height - (screenB.y + _cameraOffset.y));
		Vector2 delta = guiB - guiA;
		// Segments that shrink to almost a point are skipped, so Atan2 never gets a zero vector.
		if (delta.magnitude < 0.01f)
		{
			return;
		}

		if (lineTex == null)
		{
			lineTex = new Texture2D(1, 1);
			lineTex.name = "line";
			lineTex.SetPixel(0, 0, Color.white);
			lineTex.Apply();
		}

		Matrix4x4 matrix = GUI.matrix;
		Color color = GUI.color;
		GUI.color = _color;
		// Rotates the GUI around guiA, so a horizontal rectangle starting there lies along the
		// segment, centred on it by half the width.
		GUIUtility.RotateAroundPivot(Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg, guiA);
		GUI.DrawTexture(new Rect(guiA.x, guiA.y - _width / 2f, delta.magnitude, _width), lineTex);
		// Restores the matrix and color, so later GUI drawing is neither rotated nor tinted.
		GUI.matrix = matrix;
		GUI.color = color;
	}

	// Отсечение отрезка прямоугольником (Лианг-Барски); false, если отрезок целиком снаружи
	private bool ClipToRect(ref Vector2 _a, ref Vector2 _b, Rect _rect)
	{
		// Liang–Barsky: the segment is a + d·t for t in 0..1. Each edge gives p (its direction
		// component) and q (the distance of a from that edge inside the rectangle).
		Vector2 d = _b - _a;
		float[] p = { -d.x, d.x, -d.y, d.y };
		float[] q = { _a.x - _rect.xMin, _rect.xMax - _a.x, _a.y - _rect.yMin, _rect.yMax - _a.y };
		float t0 = 0f;
		float t1 = 1f;
		for (int i = 0; i < 4; i++)
		{
			// A segment parallel to an edge lies wholly outside when q < 0; otherwise that edge
			// imposes no limit.
			if (p[i] == 0f)
			{
				if (q[i] < 0f)
				{
					return false;
				}
				continue;
			}
			float t = q[i] / p[i];
			// Negative p means the segment enters through this edge and raises t0; positive p
			// means it leaves and lowers t1. For (-10,5)→(10,5) against a rectangle from x = 0, t
			// = -10 / -20 = 0.5.
			if (p[i] < 0f)
			{
				t0 = Mathf.Max(t0, t);
			}
			else
			{
				t1 = Mathf.Min(t1, t);
			}
		}
		// If the entry comes after the exit, no part of the segment is inside the rectangle.
		if (t0 > t1)
		{
			return false;
		}
		// Keeps the original start point, because _a is overwritten before _b is computed from it.
		Vector2 a = _a;
		_a = a + d * t0;
		_b = a + d * t1;
		return true;
	}
}
