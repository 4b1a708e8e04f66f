// Stands in for UnityEngine.Collider2D: the base of the 2D colliders the physics stand-in tests.
namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;

		// The world-space rectangle of the collider as a box of zero depth at the object's z.
		public abstract Bounds bounds { get; }

		// The 2D rigidbody on this object or the nearest parent that has one, or null.
		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
					if (body != null)
						return body;
				}
				return null;
			}
		}
	}
}
