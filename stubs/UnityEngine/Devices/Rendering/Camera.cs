// Stands in for UnityEngine.Camera: nothing is drawn; it maps between screen and world space
// (orthographic, or perspective by field of view) over its viewport rect on the screen.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		// The viewport as fractions of the screen; (0, 0, 1, 1) is the whole screen.
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		// The enabled camera of an active object tagged "MainCamera", else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera cam in Object.FindObjectsOfType<Camera>())
				{
					if (!cam.enabled)
						continue;
					if (cam.CompareTag("MainCamera"))
						return cam;
					if (first == null)
						first = cam;
				}
				return first;
			}
		}

		// The viewport in pixels.
		public Rect pixelRect
		{
			get
			{
				float w = Screen.width, h = Screen.height;
				float x0 = Mathf.Clamp01(rect.x), y0 = Mathf.Clamp01(rect.y);
				float x1 = Mathf.Clamp01(rect.x + rect.width), y1 = Mathf.Clamp01(rect.y + rect.height);
				return new Rect(x0 * w, y0 * h, (x1 - x0) * w, (y1 - y0) * h);
			}
		}

		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }

		public float aspect
		{
			get
			{
				Rect p = pixelRect;
				return p.height > 0f ? p.width / p.height : 1f;
			}
		}

		// Half the visible height at the given distance in front of the camera.
		float HalfHeightAt(float distance)
		{
			if (orthographic)
				return orthographicSize;
			return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
		}

		// x and y in pixels, z the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect p = pixelRect;
			float halfPixels = p.height > 0f ? p.height * 0.5f : 1f;
			float halfHeight = HalfHeightAt(position.z);
			Vector3 local = new Vector3(
				(position.x - (p.x + p.width * 0.5f)) / halfPixels * halfHeight,
				(position.y - (p.y + p.height * 0.5f)) / halfPixels * halfHeight,
				position.z);
			return transform.position + transform.rotation * local;
		}

		// x and y in pixels, z the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			float halfPixels = p.height > 0f ? p.height * 0.5f : 1f;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = HalfHeightAt(local.z);
			if (halfHeight == 0f)
				halfHeight = float.Epsilon;
			return new Vector3(
				p.x + p.width * 0.5f + local.x / halfHeight * halfPixels,
				p.y + p.height * 0.5f + local.y / halfHeight * halfPixels,
				local.z);
		}

		// Orthographic: from the screen point on the camera's plane, straight along its forward.
		// Perspective: from the screen point on the near plane, away from the camera.
		public Ray ScreenPointToRay(Vector3 position)
		{
			if (orthographic)
			{
				Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0f));
				return new Ray(origin, transform.rotation * Vector3.forward);
			}
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(near, near - transform.position);
		}
	}
}
