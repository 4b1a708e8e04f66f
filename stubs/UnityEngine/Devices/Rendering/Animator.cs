// Stands in for UnityEngine.Animator: there is no state machine; it keeps the parameters the
// scripts set. A trigger stays set until it is reset.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		Dictionary<string, int> m_Ints = new Dictionary<string, int>();
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();

		public void SetBool(string name, bool value) { m_Bools[name] = value; }
		public bool GetBool(string name) { bool v; return m_Bools.TryGetValue(name, out v) && v; }

		public void SetTrigger(string name) { m_Bools[name] = true; }
		public void ResetTrigger(string name) { m_Bools[name] = false; }

		public void SetInteger(string name, int value) { m_Ints[name] = value; }
		public int GetInteger(string name) { int v; return m_Ints.TryGetValue(name, out v) ? v : 0; }

		public void SetFloat(string name, float value) { m_Floats[name] = value; }
		public float GetFloat(string name) { float v; return m_Floats.TryGetValue(name, out v) ? v : 0f; }

		// A clone keeps the original's values in its own tables.
		internal override void OnStandInCreated()
		{
			m_Bools = new Dictionary<string, bool>(m_Bools);
			m_Ints = new Dictionary<string, int>(m_Ints);
			m_Floats = new Dictionary<string, float>(m_Floats);
		}
	}
}
