// Stand-in for the engine's physics queries (UnityEngine): raycasts against box and mesh colliders,
// written for this game's build.
using System;

namespace UnityEngine
{
	public struct RaycastHit
	{
		readonly Collider hitCollider;

		internal RaycastHit(Collider collider)
		{
			hitCollider = collider;
		}

		public Collider collider { get { return hitCollider; } }
		public Transform transform { get { return hitCollider.transform; } }
	}

	public static class Physics
	{
		// Nearest enabled collider of the level within maxDistance; triggers are hit too.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			bool found = false;
			foreach (GameObject g in PlayerLoop.Scene())
				foreach (Component c in g.components)
				{
					Collider col = c as Collider;
					float d;
					if ((object)col != null && !col.destroyed && col.enabled && col.Hit(ray, out d) && d <= maxDistance)
					{
						maxDistance = d;
						hitInfo = new RaycastHit(col);
						found = true;
					}
				}
			return found;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// The collider's box in the object's local space; false when it has none.
		internal virtual bool LocalBox(out Bounds box)
		{
			box = default(Bounds);
			return false;
		}

		// Slab test in the object's local space, so its whole pose and scale apply; a ray starting
		// inside the box does not hit it.
		internal bool Hit(Ray ray, out float distance)
		{
			Bounds box;
			distance = 0;
			if (!LocalBox(out box) || box.size == Vector3.zero)
				return false;
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 dir = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 min = box.min, max = box.max;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float oi = Axis(o, i), di = Axis(dir, i), lo = Axis(min, i), hi = Axis(max, i);
				if (Math.Abs(di) < 1e-9f)
				{
					if (oi < lo || oi > hi)
						return false;
					continue;
				}
				float a = (lo - oi) / di, b = (hi - oi) / di;
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
			}
			distance = near;
			return near <= far && near >= 0;
		}

		static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override bool LocalBox(out Bounds box)
		{
			box = new Bounds(center, size);
			return true;
		}
	}

	// Hit as the bounds of the object's MeshFilter mesh.
	public class MeshCollider : Collider
	{
		internal override bool LocalBox(out Bounds box)
		{
			MeshFilter f = (MeshFilter)GetComponent(typeof(MeshFilter));
			box = f != null && f.mesh != null ? f.mesh.bounds : default(Bounds);
			return f != null && f.mesh != null;
		}
	}
}
