using UnityEngine;

/// <summary>
/// One instance per component type, reachable through I once it has woken.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T I = null;

	void Awake()
	{
		I = this as T;
		Init();
	}

	protected virtual void Init()
	{
	}
}
