// Stand-in for NGUI's NGUITools: the helper calls the game makes (activating objects and their
// children, adding a prefab instance under a parent, an inclusive random range).
using UnityEngine;

public static class NGUITools
{
	/// <summary>Activates or deactivates the object.</summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		go.SetActive(state);
	}

	/// <summary>Activates or deactivates each direct child of the object, leaving the object itself.</summary>
	public static void SetActiveChildren(GameObject go, bool state)
	{
		if (go == null) return;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) t.GetChild(i).gameObject.SetActive(state);
	}

	/// <summary>
	/// Instantiates the prefab under the parent with local position zero, no rotation, scale one and
	/// the parent's layer; returns the new object.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		if (prefab == null) return null;
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>A random integer from min to max, both included (through the engine's seeded Random).</summary>
	public static int RandomRange(int min, int max)
	{
		if (min >= max) return min;
		return Random.Range(min, max + 1);
	}
}
