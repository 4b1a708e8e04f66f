// Stand-in for part of the Unity engine: Transform (hierarchy; local and world position, rotation, scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 localPos;
		internal Quaternion localRot = Quaternion.identity;
		internal Vector3 localScl = Vector3.one;
		internal Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		// Re-links the hierarchy only (no world-value keeping, no activation messages).
		internal void AttachTo(Transform newParent)
		{
			if (parentField != null) parentField.children.Remove(this);
			parentField = newParent;
			if (newParent != null) newParent.children.Add(this);
		}

		// ---- local values ----
		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		// ---- world values ----
		public Vector3 position
		{
			get { return parentField == null ? localPos : parentField.TransformPoint(localPos); }
			set { localPos = parentField == null ? value : parentField.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentField == null ? localRot : parentField.rotation * localRot; }
			set { localRot = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Multiplies the chain of local scales component by component and ignores parent rotation;
		/// Unity derives lossyScale from the world matrix, so under a rotated, unevenly scaled
		/// parent the two differ.
		/// </summary>
		public Vector3 lossyScale { get { return parentField == null ? localScl : Vector3.Scale(parentField.lossyScale, localScl); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPos + localRot * Vector3.Scale(localScl, p);
			return parentField == null ? v : parentField.TransformPoint(v);
		}
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = parentField == null ? p : parentField.InverseTransformPoint(p);
			return Divide(Quaternion.Inverse(localRot) * (q - localPos), localScl);
		}
		public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }

		static Vector3 Divide(Vector3 v, Vector3 s)
		{
			return new Vector3(s.x != 0 ? v.x / s.x : 0, s.y != 0 ? v.y / s.y : 0, s.z != 0 ? v.z / s.z : 0);
		}

		// ---- hierarchy ----
		public Transform parent
		{
			get { return parentField; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent) { SetParent(newParent, true); }
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (IsNull(newParent)) newParent = null;
			if (newParent == parentField) return;
			if (newParent != null && newParent.IsChildOf(this))
			{
				Debug.LogError("Cannot make " + name + " a child of its own descendant " + newParent.name);
				return;
			}
			var subtree = owner.CollectSubtree();
			var before = Engine.ActiveStates(subtree);
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			AttachTo(newParent);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				if (newParent == null) localScl = ws;
				else
				{
					Vector3 ps = newParent.lossyScale;
					localScl = new Vector3(ps.x != 0 ? ws.x / ps.x : localScl.x, ps.y != 0 ? ws.y / ps.y : localScl.y, ps.z != 0 ? ws.z / ps.z : localScl.z);
				}
			}
			Engine.ApplyActivationChanges(subtree, before);
		}

		public bool IsChildOf(Transform ancestor)
		{
			for (Transform t = this; t != null; t = t.parentField)
				if (t == ancestor) return true;
			return false;
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentField != null) t = t.parentField;
				return t;
			}
		}

		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An index outside 0 to childCount - 1 throws the List's ArgumentOutOfRangeException here,
		/// where Unity throws a UnityException.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }

		// Walks child names separated by '/'; inactive children are found too.
		public Transform Find(string name)
		{
			if (name == null) return null;
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.owner.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public void DetachChildren()
		{
			foreach (Transform c in children.ToArray()) c.parent = null;
		}

		/// <summary>
		/// The loop runs over a copy of the child list taken when it starts, so children added or
		/// moved meanwhile don't change it; Unity's enumerator reads childCount and GetChild live
		/// at each step.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		// ---- moving ----
		public void Rotate(Vector3 eulerAngles) { localRot = localRot * Quaternion.Euler(eulerAngles); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
		public void Rotate(Vector3 axis, float angle) { localRot = localRot * Quaternion.AngleAxis(angle, axis); }
		public void Translate(Vector3 translation) { position = position + rotation * translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
	}
}
