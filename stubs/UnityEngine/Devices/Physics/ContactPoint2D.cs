// Stands in for UnityEngine.ContactPoint2D: where two 2D colliders touch.
namespace UnityEngine
{
	public struct ContactPoint2D
	{
		Vector2 m_Point;
		Vector2 m_Normal;
		Collider2D m_Collider;
		Collider2D m_OtherCollider;

		internal ContactPoint2D(Vector2 point, Vector2 normal, Collider2D collider, Collider2D otherCollider)
		{
			m_Point = point;
			m_Normal = normal;
			m_Collider = collider;
			m_OtherCollider = otherCollider;
		}

		// The middle of the overlap of the two rectangles.
		public Vector2 point { get { return m_Point; } }
		// Points from the other collider towards this one, along the axis of least overlap.
		public Vector2 normal { get { return m_Normal; } }
		// This object's collider.
		public Collider2D collider { get { return m_Collider; } }
		public Collider2D otherCollider { get { return m_OtherCollider; } }
	}
}
