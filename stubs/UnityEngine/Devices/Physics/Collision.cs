// Stands in for UnityEngine.Collision: what an object is told about the object it collides with.
namespace UnityEngine
{
	public class Collision
	{
		readonly Collider m_Collider;
		readonly Rigidbody m_Rigidbody;
		readonly ContactPoint[] m_Contacts;

		internal Collision(Collider other, Rigidbody otherBody, ContactPoint[] contacts)
		{
			m_Collider = other;
			m_Rigidbody = otherBody;
			m_Contacts = contacts;
		}

		public Collider collider { get { return m_Collider; } }
		public Rigidbody rigidbody { get { return m_Rigidbody; } }
		// The other object's rigidbody object if it has one, else its collider's object.
		public GameObject gameObject { get { return m_Rigidbody != null ? m_Rigidbody.gameObject : m_Collider.gameObject; } }
		public Transform transform { get { return m_Rigidbody != null ? m_Rigidbody.transform : m_Collider.transform; } }
		public ContactPoint[] contacts { get { return m_Contacts; } }
	}
}
