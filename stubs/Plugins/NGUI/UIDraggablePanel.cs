// Stand-in for NGUI's UIDraggablePanel: a clipped panel whose contents can be scrolled. Nothing is
// dragged here; UpdateScrollbars sets the scroll bars from where the panel's clip window lies over
// its contents. Widgets have no size here, so the contents span the positions of the active
// UIWidgets below the panel (in the panel's local space).
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public UIScrollBar horizontalScrollBar;
	public UIScrollBar verticalScrollBar;

	UIPanel mPanel;
	bool mHasBounds;
	Vector3 mMin;
	Vector3 mMax;

	/// <summary>The UIPanel on the same object.</summary>
	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	public void UpdateScrollbars(bool recalculateBounds)
	{
		UIPanel p = panel;
		if (p == null) return;
		if (recalculateBounds || !mHasBounds) CalculateBounds();

		Vector4 clip = p.clipRange;
		if (verticalScrollBar != null)
		{
			// Vertical lists scroll from the top: 0 shows the top of the contents.
			float viewBottom = clip.y - clip.w * 0.5f;
			float viewTop = clip.y + clip.w * 0.5f;
			SetBar(verticalScrollBar, mMax.y - viewTop, mMax.y - mMin.y, viewTop - viewBottom);
		}
		if (horizontalScrollBar != null)
		{
			float viewLeft = clip.x - clip.z * 0.5f;
			float viewRight = clip.x + clip.z * 0.5f;
			SetBar(horizontalScrollBar, viewLeft - mMin.x, mMax.x - mMin.x, viewRight - viewLeft);
		}
	}

	void SetBar(UIScrollBar bar, float scrolled, float contentSize, float viewSize)
	{
		if (!mHasBounds || contentSize <= viewSize || contentSize <= 0f)
		{
			bar.barSize = 1f;
			bar.scrollValue = 0f;
			return;
		}
		bar.barSize = viewSize / contentSize;
		bar.scrollValue = scrolled / (contentSize - viewSize);
	}

	void CalculateBounds()
	{
		mHasBounds = false;
		for (int i = 0; i < transform.childCount; ++i) AddBounds(transform.GetChild(i));
	}

	void AddBounds(Transform t)
	{
		if (!t.gameObject.activeSelf) return;
		if (t.GetComponent<UIWidget>() != null)
		{
			Vector3 p = PositionInPanel(t);
			if (!mHasBounds)
			{
				mMin = p;
				mMax = p;
				mHasBounds = true;
			}
			else
			{
				mMin = new Vector3(Mathf.Min(mMin.x, p.x), Mathf.Min(mMin.y, p.y), Mathf.Min(mMin.z, p.z));
				mMax = new Vector3(Mathf.Max(mMax.x, p.x), Mathf.Max(mMax.y, p.y), Mathf.Max(mMax.z, p.z));
			}
		}
		for (int i = 0; i < t.childCount; ++i) AddBounds(t.GetChild(i));
	}

	Vector3 PositionInPanel(Transform t)
	{
		Vector3 p = t.localPosition;
		for (Transform a = t.parent; a != null && a != transform; a = a.parent)
			p = a.localRotation * Vector3.Scale(p, a.localScale) + a.localPosition;
		return p;
	}
}
