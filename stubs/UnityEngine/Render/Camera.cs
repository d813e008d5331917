// Stand-in for the Unity engine's Camera and CameraClearFlags (stored settings, real projection math; Render draws nothing).
using System;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	// Looks along transform.forward, y up; screen and viewport origin at the bottom left.
	public class Camera : Behaviour
	{
		float? fixedAspect;
		RenderTexture target;

		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public Color backgroundColor { get; set; } = new Color(49f / 255f, 77f / 255f, 121f / 255f, 5f / 255f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public int cullingMask { get; set; } = -1;

		// Normalized viewport rectangle on the target.
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		// A camera renders every frame, which creates its target texture; the stand-in renders nothing, so an enabled
		// camera's target counts as created when it is assigned.
		public RenderTexture targetTexture
		{
			get { return target; }
			set
			{
				target = value;
				if (value != null && gameObject != null && isActiveAndEnabled) value.created = true;
			}
		}

		Vector2 TargetSize { get { return target != null ? new Vector2(target.width, target.height) : new Vector2(Screen.width, Screen.height); } }

		public Rect pixelRect
		{
			get
			{
				Vector2 size = TargetSize;
				Rect r = rect;
				float x0 = Mathf.Clamp01(r.xMin), y0 = Mathf.Clamp01(r.yMin), x1 = Mathf.Clamp01(r.xMax), y1 = Mathf.Clamp01(r.yMax);
				return new Rect(x0 * size.x, y0 * size.y, (x1 - x0) * size.x, (y1 - y0) * size.y);
			}
			set
			{
				Vector2 size = TargetSize;
				rect = new Rect(value.x / size.x, value.y / size.y, value.width / size.x, value.height / size.y);
			}
		}

		// Width over height of the pixel rectangle, unless set.
		public float aspect
		{
			get
			{
				if (fixedAspect.HasValue) return fixedAspect.Value;
				Rect p = pixelRect;
				return p.height > 0f ? p.width / p.height : 1f;
			}
			set { fixedAspect = value; }
		}

		public void Render()
		{
			if (target != null) target.created = true;
		}

		// Camera space with +z forward (the transform's rotation and position; scale is ignored, as Unity does).
		Vector3 ToCamera(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }

		// Half the view's height and width at distance 1 (perspective) or in world units (orthographic).
		Vector2 HalfExtent
		{
			get
			{
				float halfHeight = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
				return new Vector2(halfHeight * aspect, halfHeight);
			}
		}

		// z is the distance along the camera's forward.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = ToCamera(position);
			Vector2 half = HalfExtent;
			float divide = orthographic ? 1f : c.z;
			return new Vector3((c.x / (divide * half.x) + 1f) / 2f, (c.y / (divide * half.y) + 1f) / 2f, c.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
		}

		// The ray starts on the near clip plane, as in Unity.
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector2 half = HalfExtent;
			float nx = (position.x * 2f - 1f) * half.x, ny = (position.y * 2f - 1f) * half.y;
			Quaternion rotation = transform.rotation;
			if (orthographic)
				return new Ray(transform.position + rotation * new Vector3(nx, ny, nearClipPlane), rotation * Vector3.forward);
			var direction = new Vector3(nx, ny, 1f);
			return new Ray(transform.position + rotation * (direction * nearClipPlane), rotation * direction);
		}

	}
}
