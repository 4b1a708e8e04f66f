// Stands in for UnityEngine.Rigidbody: marks an object as moved by physics, so its colliders
// report collisions. A body that is not kinematic moves by its velocity each fixed step; there is
// no gravity and no collision response.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity = Vector3.zero;

		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}
	}
}
