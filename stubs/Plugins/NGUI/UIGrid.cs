// Stand-in for NGUI's UIGrid (vertical arrangement): Reposition lays the active children out in one
// column, sorted by name, each cellHeight below the one before, starting at the grid's origin. The
// grid also repositions itself once when it starts.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	void Start()
	{
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			if (child.gameObject.activeSelf) children.Add(child);
		}
		children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		for (int i = 0; i < children.Count; ++i)
		{
			Transform t = children[i];
			t.localPosition = new Vector3(0f, -cellHeight * i, t.localPosition.z);
		}
	}
}
