// Stands in for UnityEngine.Physics: ray casts against the enabled 3D colliders of active objects,
// each taken as its world box (see Collider.bounds), honouring layer masks.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(new Ray(origin, direction), out hit, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}

		public static bool Raycast(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(ray, out hit, distance, layerMask);
		}

		// The nearest hit within distance; a ray that starts inside a box does not hit that box.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			bool found = false;
			foreach (RaycastHit hit in CastAll(ray, distance, layerMask))
			{
				if (!found || hit.distance < hitInfo.distance)
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		// Every hit within distance, nearest first.
		public static RaycastHit[] RaycastAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = CastAll(ray, distance, layerMask);
			// A stable sort keeps colliders at the same distance in scene order.
			RaycastHit[] sorted = hits.ToArray();
			int[] order = new int[sorted.Length];
			for (int i = 0; i < order.Length; i++)
				order[i] = i;
			System.Array.Sort(order, (x, y) =>
			{
				int c = sorted[x].distance.CompareTo(sorted[y].distance);
				return c != 0 ? c : x.CompareTo(y);
			});
			RaycastHit[] result = new RaycastHit[sorted.Length];
			for (int i = 0; i < order.Length; i++)
				result[i] = sorted[order[i]];
			return result;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(new Ray(origin, direction), distance, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Linecast(start, end, out hit, layerMask);
		}

		// The first collider met on the way from start to end.
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			Vector3 delta = end - start;
			float length = delta.magnitude;
			if (length <= 0f)
			{
				hitInfo = default(RaycastHit);
				return false;
			}
			return Raycast(new Ray(start, delta), out hitInfo, length, layerMask);
		}

		static List<RaycastHit> CastAll(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			if (ray.direction.sqrMagnitude == 0f)
				return hits;
			foreach (Collider collider in Object.FindObjectsOfType<Collider>())
			{
				if (collider == null || !collider.enabled)
					continue;
				if ((layerMask & (1 << collider.gameObject.layer)) == 0)
					continue;
				float distance;
				Vector3 normal;
				if (!IntersectBox(ray, collider.bounds, out distance, out normal))
					continue;
				if (distance > maxDistance)
					continue;
				hits.Add(new RaycastHit(ray.GetPoint(distance), normal, distance, collider));
			}
			return hits;
		}

		// Slab test of a ray against a box: the distance at which the ray enters it and the normal of
		// the face it enters through. A ray starting inside the box does not hit it.
		static bool IntersectBox(Ray ray, Bounds box, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Vector3 origin = ray.origin;
			Vector3 direction = ray.direction;
			Vector3 min = box.min;
			Vector3 max = box.max;
			float enter = float.NegativeInfinity;
			float exit = float.PositiveInfinity;
			int enterAxis = -1;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = origin[axis];
				float d = direction[axis];
				float lo = min[axis];
				float hi = max[axis];
				if (d == 0f)
				{
					if (o < lo || o > hi)
						return false;
					continue;
				}
				float t1 = (lo - o) / d;
				float t2 = (hi - o) / d;
				if (t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
				}
				if (t1 > enter)
				{
					enter = t1;
					enterAxis = axis;
				}
				if (t2 < exit)
					exit = t2;
				if (enter > exit)
					return false;
			}
			if (enterAxis < 0 || enter < 0f)
				return false;
			distance = enter;
			normal[enterAxis] = direction[enterAxis] > 0f ? -1f : 1f;
			return true;
		}
	}
}
