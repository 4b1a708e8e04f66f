using UnityEngine;
using System.Collections.Generic;

public class StateManager<S, T> where T : Component
{
	Dictionary<S, State<T>> m_States = new Dictionary<S, State<T>>();
	State<T> m_Current = null;
	S m_CurrentStateNo;

	public S CurrentStateNo { get { return m_CurrentStateNo; } }

	/// <summary>
	/// A state component the scene already put on the owner is used with its settings; otherwise one is added.
	/// </summary>
	public void AddState(S id, System.Type type, T owner)
	{
		State<T> state = owner.GetComponent(type) as State<T>;
		if (state == null)
		{
			state = owner.gameObject.AddComponent(type) as State<T>;
		}
		state.Owner = owner;
		state.enabled = false;
		m_States[id] = state;
	}

	public void Change(S id)
	{
		if (m_Current != null)
		{
			m_Current.OnExit();
			m_Current.enabled = false;
		}
		m_Current = m_States[id];
		m_CurrentStateNo = id;
		m_Current.enabled = true;
		m_Current.OnEnter();
	}
}
