// Stands in for the engine's physics step: each fixed step it moves bodies by their velocity,
// then finds the overlapping pairs of box colliders (3D with 3D, 2D with 2D) where at least one
// side has a rigidbody of its kind, and sends OnCollisionEnter/Stay/Exit (or the 2D messages) to
// both objects. Triggers take no part.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class CollisionWorld
	{
		// One overlapping pair, kept from one step to the next. A is the collider with the lower
		// instance id.
		sealed class Contact
		{
			public object A;
			public object B;
			// The rigidbodies as they were when last seen touching, so an exit can still name them.
			public Component BodyA;
			public Component BodyB;
			public Vector3 Point;
			public Vector3 NormalTowardsA;
		}

		sealed class PairComparer : IEqualityComparer<(object, object)>
		{
			public bool Equals((object, object) x, (object, object) y)
			{
				return ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2);
			}

			public int GetHashCode((object, object) pair)
			{
				return RuntimeHelpers.GetHashCode(pair.Item1) * 397 ^ RuntimeHelpers.GetHashCode(pair.Item2);
			}
		}

		static List<Contact> s_Touching3D = new List<Contact>();
		static List<Contact> s_Touching2D = new List<Contact>();

		internal static void Reset()
		{
			s_Touching3D = new List<Contact>();
			s_Touching2D = new List<Contact>();
		}

		internal static void Step()
		{
			MoveBodies();
			s_Touching3D = StepKind(s_Touching3D, false);
			s_Touching2D = StepKind(s_Touching2D, true);
		}

		static void MoveBodies()
		{
			float dt = Time.fixedDeltaTime;
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
			{
				if (body != null && !body.isKinematic && body.velocity != Vector3.zero)
					body.transform.position += body.velocity * dt;
			}
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
			{
				if (body != null && !body.isKinematic && body.velocity != Vector2.zero)
					body.transform.position += new Vector3(body.velocity.x, body.velocity.y, 0f) * dt;
			}
		}

		// Colliders of one kind (3D or 2D) with their rigidbodies and world boxes.
		static List<Contact> StepKind(List<Contact> previous, bool is2D)
		{
			List<Component> colliders = new List<Component>();
			List<Component> bodies = new List<Component>();
			List<Bounds> boxes = new List<Bounds>();
			if (is2D)
			{
				foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
				{
					if (c == null || !c.enabled || c.isTrigger)
						continue;
					colliders.Add(c);
					bodies.Add(c.attachedRigidbody);
					boxes.Add(c.bounds);
				}
			}
			else
			{
				foreach (Collider c in Object.FindObjectsOfType<Collider>())
				{
					if (c == null || !c.enabled || c.isTrigger)
						continue;
					colliders.Add(c);
					bodies.Add(c.attachedRigidbody);
					boxes.Add(c.bounds);
				}
			}
			int n = colliders.Count;
			List<Contact> current = new List<Contact>();
			for (int i = 0; i < n; i++)
			{
				for (int j = i + 1; j < n; j++)
				{
					if (bodies[i] == null && bodies[j] == null)
						continue;
					if (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j]))
						continue;
					if (colliders[i].gameObject == colliders[j].gameObject)
						continue;
					int a = i, b = j;
					if (colliders[a].GetInstanceID() > colliders[b].GetInstanceID())
					{
						a = j;
						b = i;
					}
					Contact contact = Overlap(colliders[a], boxes[a], colliders[b], boxes[b], is2D ? 2 : 3);
					if (contact != null)
					{
						contact.BodyA = bodies[a];
						contact.BodyB = bodies[b];
						current.Add(contact);
					}
				}
			}
			Dispatch(previous, current, is2D);
			return current;
		}

		// The contact of two boxes tested on their first `axes` axes, or null when they are apart.
		static Contact Overlap(object a, Bounds boxA, object b, Bounds boxB, int axes)
		{
			Vector3 minA = boxA.min, maxA = boxA.max, minB = boxB.min, maxB = boxB.max;
			Vector3 low = Vector3.zero, high = Vector3.zero;
			for (int axis = 0; axis < axes; axis++)
			{
				if (minA[axis] > maxB[axis] || maxA[axis] < minB[axis])
					return null;
				low[axis] = Mathf.Max(minA[axis], minB[axis]);
				high[axis] = Mathf.Min(maxA[axis], maxB[axis]);
			}
			Vector3 point = (low + high) * 0.5f;
			if (axes == 2)
				point.z = (boxA.center.z + boxB.center.z) * 0.5f;

			// The normal lies along the axis of least overlap, skipping flat boxes' empty axes.
			int best = -1;
			float bestDepth = float.PositiveInfinity;
			for (int pass = 0; pass < 2 && best < 0; pass++)
			{
				for (int axis = 0; axis < axes; axis++)
				{
					bool flat = boxA.size[axis] == 0f || boxB.size[axis] == 0f;
					if (pass == 0 && flat)
						continue;
					float depth = high[axis] - low[axis];
					if (depth < bestDepth)
					{
						bestDepth = depth;
						best = axis;
					}
				}
			}
			Vector3 normal = Vector3.zero;
			normal[best] = boxA.center[best] - boxB.center[best] < 0f ? -1f : 1f;
			return new Contact { A = a, B = b, Point = point, NormalTowardsA = normal };
		}

		static void Dispatch(List<Contact> previous, List<Contact> current, bool is2D)
		{
			PairComparer comparer = new PairComparer();
			HashSet<(object, object)> wasTouching = new HashSet<(object, object)>(comparer);
			foreach (Contact c in previous)
				wasTouching.Add((c.A, c.B));
			HashSet<(object, object)> isTouching = new HashSet<(object, object)>(comparer);
			foreach (Contact c in current)
				isTouching.Add((c.A, c.B));

			string suffix = is2D ? "2D" : "";
			foreach (Contact c in previous)
			{
				if (!isTouching.Contains((c.A, c.B)))
					Send(c, "OnCollisionExit" + suffix, is2D, false);
			}
			foreach (Contact c in current)
			{
				string message = wasTouching.Contains((c.A, c.B)) ? "OnCollisionStay" : "OnCollisionEnter";
				Send(c, message + suffix, is2D, true);
			}
		}

		// Tells each side about the other. A side that is gone or inactive is told nothing.
		static void Send(Contact c, string message, bool is2D, bool withContacts)
		{
			if (is2D)
			{
				Collider2D a = (Collider2D)c.A;
				Collider2D b = (Collider2D)c.B;
				Vector2 point = new Vector2(c.Point.x, c.Point.y);
				Vector2 normal = new Vector2(c.NormalTowardsA.x, c.NormalTowardsA.y);
				Rigidbody2D bodyA = (Rigidbody2D)c.BodyA;
				Rigidbody2D bodyB = (Rigidbody2D)c.BodyB;
				Collision2D toA = new Collision2D(b, bodyB,
					withContacts ? new[] { new ContactPoint2D(point, normal, a, b) } : new ContactPoint2D[0]);
				Collision2D toB = new Collision2D(a, bodyA,
					withContacts ? new[] { new ContactPoint2D(point, -normal, b, a) } : new ContactPoint2D[0]);
				Deliver(a, bodyA, message, toA);
				Deliver(b, bodyB, message, toB);
			}
			else
			{
				Collider a = (Collider)c.A;
				Collider b = (Collider)c.B;
				Rigidbody bodyA = (Rigidbody)c.BodyA;
				Rigidbody bodyB = (Rigidbody)c.BodyB;
				Collision toA = new Collision(b, bodyB,
					withContacts ? new[] { new ContactPoint(c.Point, c.NormalTowardsA, a, b) } : new ContactPoint[0]);
				Collision toB = new Collision(a, bodyA,
					withContacts ? new[] { new ContactPoint(c.Point, -c.NormalTowardsA, b, a) } : new ContactPoint[0]);
				Deliver(a, bodyA, message, toA);
				Deliver(b, bodyB, message, toB);
			}
		}

		static bool Alive(Component c)
		{
			return c != null && c.gameObject != null;
		}

		// The collider's object gets the message, and its rigidbody's object too when that is a
		// parent.
		static void Deliver(Component collider, Component body, string message, object collision)
		{
			if (!Alive(collider) || !collider.gameObject.activeInHierarchy)
				return;
			collider.gameObject.SendMessage(message, collision, SendMessageOptions.DontRequireReceiver);
			if (body != null && Alive(body) && body.gameObject != collider.gameObject && body.gameObject.activeInHierarchy)
				body.gameObject.SendMessage(message, collision, SendMessageOptions.DontRequireReceiver);
		}
	}
}
