// Stand-in for the engine's camera (UnityEngine): a perspective projection from the camera's pose,
// vertical field of view and the screen size, written for this game's build.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		const float NearClip = 0.3f;

		public float fieldOfView { get; set; } = 60f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// The level's first enabled camera.
		public static Camera main
		{
			get
			{
				foreach (GameObject g in PlayerLoop.Scene())
				{
					Camera c = (Camera)g.GetComponent(typeof(Camera));
					if (c != null && c.enabled)
						return c;
				}
				return null;
			}
		}

		float TanHalfFov { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		// z is the depth along the camera's forward axis.
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = v.z * TanHalfFov;
			return new Vector3(0.5f + 0.5f * v.x / (h * aspect), 0.5f + 0.5f * v.y / h, v.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }

		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }

		// z is the depth along the camera's forward axis.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = p.z * TanHalfFov;
			Vector3 v = new Vector3((2 * p.x / Screen.width - 1) * h * aspect, (2 * p.y / Screen.height - 1) * h, p.z);
			return transform.position + transform.rotation * v;
		}

		// Starts on the near plane and points away from the camera through the screen point.
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(p.x, p.y, NearClip));
			return new Ray(near, near - transform.position);
		}
	}
}
