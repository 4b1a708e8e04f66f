// Stand-in for part of the Unity engine: Component and Behaviour.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner != null ? owner.transform : null; } }

		public override string name
		{
			get { return owner != null ? owner.name : base.name; }
			set { if (owner != null) owner.name = value; else base.name = value; }
		}
		public string tag
		{
			get { return owner != null ? owner.tag : "Untagged"; }
			set { if (owner != null) owner.tag = value; }
		}
		public bool CompareTag(string tag) { return owner != null && owner.CompareTag(tag); }

		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() where T : Component { return owner.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return owner.GetComponents(type); }
		public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return owner.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return owner.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return owner.GetComponentsInChildren(type, includeInactive); }

		public Renderer renderer { get { return owner.GetComponent<Renderer>(); } }
		public AudioSource audio { get { return owner.GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return owner.GetComponent<Rigidbody>(); } }
		public ParticleSystem particleSystem { get { return owner.GetComponent<ParticleSystem>(); } }
		public Collider collider { get { return owner.GetComponent<Collider>(); } }
		public Camera camera { get { return owner.GetComponent<Camera>(); } }

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
		public void BroadcastMessage(string methodName) { owner.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { owner.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { owner.BroadcastMessage(methodName, parameter, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { owner.BroadcastMessage(methodName, options); }

		// Hooks for other stand-in components (same assembly): after the component is attached (AddComponent or
		// Instantiate, before Awake) and when it is destroyed (after OnDestroy).
		internal virtual void OnStandInCreated() { }
		internal virtual void OnStandInDestroyed() { }
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;

		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				if (this is MonoBehaviour mb && !destroyed && owner != null && owner.activeInHierarchy)
				{
					if (value) Engine.AwakeAndEnable(mb); else Engine.DisableBehaviour(mb);
				}
			}
		}

		public bool isActiveAndEnabled { get { return enabledField && owner != null && owner.activeInHierarchy; } }
	}
}
