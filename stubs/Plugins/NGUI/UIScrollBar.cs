// Stand-in for NGUI's UIScrollBar: the scroll position (0 at the start, 1 at the end) and the size
// of the visible part, both clamped to 0..1.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	float mValue;
	float mSize = 1f;

	public float scrollValue
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}

	public float barSize
	{
		get { return mSize; }
		set { mSize = Mathf.Clamp01(value); }
	}
}
