// Stands in for UnityEngine.Collider: the base of the 3D colliders the physics stand-in tests.
namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The world-space box of the collider (rotation is ignored).
		public abstract Bounds bounds { get; }

		// The rigidbody on this object or the nearest parent that has one, or null.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
					if (body != null)
						return body;
				}
				return null;
			}
		}
	}
}
