using UnityEngine;

/// <summary>
/// A state is a component on its owner's object; only the current state is enabled.
/// </summary>
public class State<T> : MonoBehaviour where T : Component
{
	public T Owner;

	public virtual void OnEnter()
	{
	}

	public virtual void OnExit()
	{
	}
}
