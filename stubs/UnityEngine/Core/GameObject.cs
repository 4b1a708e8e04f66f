// Stand-in for part of the Unity engine: GameObject (components, activation, tags, finding, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool keepOnLoad;
		internal bool assetRoot;
		readonly Transform transformField;
		string tagField = "Untagged";

		/// <summary>
		/// Any int is accepted here, while Unity's layer property refuses values outside 0 to 31.
		/// </summary>
		public int layer;
		public bool isStatic;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transformField = new Transform();
			transformField.owner = this;
			components.Add(transformField);
			Engine.Register(this);
			Engine.Register(transformField);
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return transformField; } }
		public GameObject gameObject { get { return this; } }

		public string tag
		{
			get { return tagField; }
			// Any string is accepted as a tag here, and null or empty becomes Untagged, while
			// Unity rejects tags that are not defined in its tag list.
			set { tagField = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}
		public bool CompareTag(string tag) { return tagField == tag; }

		// ---- activation ----
		public bool activeSelf { get { return activeSelfField; } }
		public bool active { get { return activeSelfField; } set { SetActive(value); } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !activeSelfField) return false;
				Transform p = transformField.parentField;
				return p == null ? !assetRoot : p.gameObject.activeInHierarchy;
			}
		}
		internal bool IsAsset { get { return transformField.root.gameObject.assetRoot; } }

		public void SetActive(bool value)
		{
			if (activeSelfField == value || destroyed) return;
			var subtree = CollectSubtree();
			var before = Engine.ActiveStates(subtree);
			activeSelfField = value;
			Engine.ApplyActivationChanges(subtree, before);
		}

		internal List<GameObject> CollectSubtree()
		{
			var list = new List<GameObject>();
			void Walk(Transform t)
			{
				list.Add(t.gameObject);
				foreach (Transform c in t.children) Walk(c);
			}
			Walk(transformField);
			return list;
		}

		// Awake (once) and OnEnable when the object becomes active in the hierarchy; OnDisable and coroutine stop when it stops.
		internal void RunActivation(bool on)
		{
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (on)
				{
					if (!activeInHierarchy) return;
					Engine.AwakeAndEnable(mb);
				}
				else
				{
					Engine.DisableBehaviour(mb);
					Engine.StopCoroutines(mb, null);
				}
			}
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			if (destroyed) throw new InvalidOperationException("AddComponent on a destroyed GameObject");
			if (componentType == typeof(Transform)) return transformField;
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent: " + componentType + " is not a component type that can be added");
				return null;
			}
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (need != null && !need.IsAbstract && GetComponent(need) == null) AddComponent(need);
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.owner = this;
			components.Add(c);
			Engine.Register(c);
			c.OnStandInCreated();
			if (c is MonoBehaviour mb && activeInHierarchy) Engine.AwakeAndEnable(mb);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : Component
		{
			var list = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T t) list.Add(t);
			return list.ToArray();
		}
		public Component[] GetComponents(Type type)
		{
			var list = new List<Component>();
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type type)
		{
			var all = ComponentsInChildren(type, false);
			return all.Count > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			var all = ComponentsInChildren(typeof(T), includeInactive);
			var result = new T[all.Count];
			for (int i = 0; i < result.Length; i++) result[i] = (T)all[i];
			return result;
		}
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return ComponentsInChildren(type, includeInactive).ToArray();
		}

		List<Component> ComponentsInChildren(Type type, bool includeInactive)
		{
			var list = new List<Component>();
			foreach (GameObject go in CollectSubtree())
			{
				if (!includeInactive && !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			return list;
		}

		// ---- shortcuts ----
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		// ---- messages ----
		public void SendMessage(string methodName) { Engine.Send(this, methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, options); }
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in CollectSubtree())
				if (go.activeInHierarchy || go == this)
					received |= Engine.Deliver(go, methodName, parameter);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		// ---- finding ----
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.IndexOf('/') < 0)
			{
				foreach (GameObject go in Engine.Objects)
					if (go.name == name && go.activeInHierarchy) return go;
				return null;
			}
			bool fromRoot = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.Objects)
			{
				if (go.destroyed || go.name != parts[0]) continue;
				if (fromRoot && go.transformField.parentField != null) continue;
				GameObject found = WalkPath(go.transformField, parts, 1);
				if (found != null) return found;
			}
			return null;
		}

		static GameObject WalkPath(Transform t, string[] parts, int index)
		{
			if (index == parts.Length) return t.gameObject.activeInHierarchy ? t.gameObject : null;
			foreach (Transform c in t.children)
			{
				if (c.gameObject.name != parts[index]) continue;
				GameObject found = WalkPath(c, parts, index + 1);
				if (found != null) return found;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (GameObject go in Engine.Objects)
				if (go.tagField == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.Objects)
				if (go.tagField == tag && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
	}
}
