// Stands in for UnityEngine.Rigidbody2D: marks an object as moved by 2D physics, so its 2D
// colliders report collisions. A body that is not kinematic moves by its velocity each fixed
// step; there is no gravity and no collision response.
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public Vector2 velocity = Vector2.zero;

		public void MovePosition(Vector2 position)
		{
			transform.position = new Vector3(position.x, position.y, transform.position.z);
		}
	}
}
