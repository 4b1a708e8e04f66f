// Stands in for UnityEngine.Collision2D: what an object is told about the object it collides with
// in 2D.
namespace UnityEngine
{
	public class Collision2D
	{
		readonly Collider2D m_Collider;
		readonly Rigidbody2D m_Rigidbody;
		readonly ContactPoint2D[] m_Contacts;

		internal Collision2D(Collider2D other, Rigidbody2D otherBody, ContactPoint2D[] contacts)
		{
			m_Collider = other;
			m_Rigidbody = otherBody;
			m_Contacts = contacts;
		}

		public Collider2D collider { get { return m_Collider; } }
		public Rigidbody2D rigidbody { get { return m_Rigidbody; } }
		public GameObject gameObject { get { return m_Rigidbody != null ? m_Rigidbody.gameObject : m_Collider.gameObject; } }
		public Transform transform { get { return m_Rigidbody != null ? m_Rigidbody.transform : m_Collider.transform; } }
		public ContactPoint2D[] contacts { get { return m_Contacts; } }
	}
}
