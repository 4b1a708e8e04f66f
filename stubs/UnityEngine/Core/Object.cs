// Stand-in for part of the Unity engine: Object (identity, null-when-destroyed, Destroy, Instantiate, find by type).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal static void ResetIds() { nextId = 0; }

		readonly int instanceId = ++nextId;
		string objectName = "";
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value ?? ""; }
		}

		public int GetInstanceID() { return instanceId; }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }
		public override int GetHashCode() { return instanceId; }
		public override string ToString() { return name; }

		// ---- destruction ----
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.ScheduleDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj, true); }
		/// <summary>
		/// allowDestroyingAssets is ignored in this stub, so an asset is destroyed either way;
		/// Unity refuses to destroy an asset unless this flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		// ---- finding ----
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (Object o in Engine.FindActive(typeof(T))) list.Add((T)o);
			return list.ToArray();
		}
		public static Object[] FindObjectsOfType(Type type) { return Engine.FindActive(type).ToArray(); }
		public static T FindObjectOfType<T>() where T : Object
		{
			var all = Engine.FindActive(typeof(T));
			return all.Count > 0 ? (T)all[0] : null;
		}
		public static Object FindObjectOfType(Type type)
		{
			var all = Engine.FindActive(type);
			return all.Count > 0 ? all[0] : null;
		}

		// ---- cloning ----
		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			return Cloner.Clone(original, null, null);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			return Cloner.Clone(original, position, rotation);
		}
	}

	// Copies objects the way Instantiate does: a whole GameObject hierarchy, or a single non-scene object.
	static class Cloner
	{
		const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
			if (srcRoot == null) return CloneLoose(original);

			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component src, Component dst)>();
			var createdObjects = new List<GameObject>();
			GameObject dstRoot = CloneNode(srcRoot, null, map, pairs, createdObjects);
			dstRoot.name = srcRoot.name + "(Clone)";
			Transform st = srcRoot.transform, dt = dstRoot.transform;
			dt.localPos = position ?? st.position;
			dt.localRot = rotation ?? st.rotation;

			foreach (var (src, dst) in pairs) CopyFields(src, dst, src.GetType(), map);
			foreach (var go in createdObjects)
				foreach (var c in go.components.ToArray()) c.OnStandInCreated();
			// Awake/OnEnable now that the whole hierarchy holds its values.
			foreach (var go in createdObjects)
				if (go.activeInHierarchy) go.RunActivation(true);
			return map.TryGetValue(original, out object result) ? (Object)result : dstRoot;
		}

		static GameObject CloneNode(GameObject src, Transform parent, Dictionary<object, object> map,
			List<(Component, Component)> pairs, List<GameObject> created)
		{
			var dst = new GameObject(src.name);
			created.Add(dst);
			map[src] = dst;
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.isStatic = src.isStatic;
			dst.activeSelfField = src.activeSelf;
			Transform st = src.transform, dt = dst.transform;
			map[st] = dt;
			if (parent != null) dt.AttachTo(parent);
			dt.localPos = st.localPos;
			dt.localRot = st.localRot;
			dt.localScl = st.localScl;
			foreach (var c in src.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.owner = dst;
				if (copy is Behaviour b) b.enabledField = ((Behaviour)c).enabledField;
				dst.components.Add(copy);
				Engine.Register(copy);
				map[c] = copy;
				pairs.Add((c, copy));
			}
			foreach (Transform child in st.children.ToArray())
				CloneNode(child.gameObject, dt, map, pairs, created);
			return dst;
		}

		static Object CloneLoose(Object original)
		{
			var copy = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, copy, original.GetType(), new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
			copy.name = original.name + "(Clone)";
			return copy;
		}

		// Engine-owned state lives in these classes and is never copied.
		static bool IsCoreType(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
				|| t == typeof(Transform) || t == typeof(object) || t == typeof(ScriptableObject);
		}

		/// <summary>
		/// Every instance field below the engine base classes is copied here, private and
		/// [NonSerialized] ones included; Unity's Instantiate copies only serialized fields and
		/// leaves the rest at their initializer values.
		/// </summary>
		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && !IsCoreType(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(InstanceFields))
					f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map, int depth)
		{
			// A null field stays null in this stub's copy; Unity gives a null field of a
			// [Serializable] class type a new default instance.
			if (value == null) return null;
			if (value is Object uo) return map.TryGetValue(uo, out object m) ? m : uo;
			if (value is Delegate del) return Rebind(del, map);
			Type t = value.GetType();
			// Structs are returned as they are, so a hierarchy reference held inside a struct
			// still points at the original; Unity remaps such references inside serialized structs
			// too.
			if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType) return value;
			if (depth > 16) return value;
			if (value is Array arr)
			{
				var copy = (Array)arr.Clone();
				if (arr.Rank == 1 && NeedsMapping(t.GetElementType()))
					for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType)
			{
				Type def = t.GetGenericTypeDefinition();
				if (def == typeof(List<>))
				{
					var list = (IList)Activator.CreateInstance(t);
					bool mapElements = NeedsMapping(t.GetGenericArguments()[0]);
					foreach (object e in (IList)value) list.Add(mapElements ? CopyValue(e, map, depth + 1) : e);
					return list;
				}
				// Other containers are copied (not shared with the original), element for element.
				if (def == typeof(Dictionary<,>) || def == typeof(HashSet<>) || def == typeof(Queue<>))
					return Activator.CreateInstance(t, value);
				if (def == typeof(Stack<>))
				{
					var items = new List<object>();
					foreach (object e in (IEnumerable)value) items.Add(e);
					items.Reverse();
					object stack = Activator.CreateInstance(t);
					MethodInfo push = t.GetMethod("Push");
					foreach (object e in items) push.Invoke(stack, new[] { e });
					return stack;
				}
			}
			if (IsUserSerializable(t))
			{
				// An instance reached twice maps to one copy here, so shared references and cycles
				// carry over; Unity's plain serialization gives each field its own separate copy.
				if (map.TryGetValue(value, out object done)) return done;
				var copy = Activator.CreateInstance(t, true);
				map[value] = copy;
				CopyFieldsDeep(value, copy, t, map, depth + 1);
				return copy;
			}
			return value;
		}

		// A delegate bound to an object of the copied hierarchy is bound to that object's copy.
		static Delegate Rebind(Delegate d, Dictionary<object, object> map)
		{
			Delegate result = null;
			foreach (Delegate part in d.GetInvocationList())
			{
				Delegate p = part;
				if (part.Target != null && map.TryGetValue(part.Target, out object target))
					p = Delegate.CreateDelegate(part.GetType(), target, part.Method, false) ?? part;
				result = Delegate.Combine(result, p);
			}
			return result;
		}

		static void CopyFieldsDeep(object src, object dst, Type type, Dictionary<object, object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(InstanceFields))
					f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
		}

		static bool NeedsMapping(Type element)
		{
			return typeof(Object).IsAssignableFrom(element) || element == typeof(object) || IsUserSerializable(element);
		}

		// A [Serializable] class of the game or a plug-in (not a .NET library type) is copied by value, as Unity does.
		static bool IsUserSerializable(Type t)
		{
			if (t == null || !t.IsClass || typeof(Object).IsAssignableFrom(t)) return false;
			if (!t.IsDefined(typeof(SerializableAttribute), false)) return false;
			string asm = t.Assembly.GetName().Name ?? "";
			return !(asm.StartsWith("System") || asm == "mscorlib" || asm == "netstandard" || asm.StartsWith("Microsoft"));
		}
	}
}
