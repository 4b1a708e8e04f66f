// Stand-in for NGUI's UIDragPanelContents: marks an object whose dragging scrolls a draggable panel.
// Nothing is dragged here; it only finds the UIDraggablePanel among its parents when none is set.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void Start()
	{
		if (draggablePanel != null) return;
		for (Transform t = transform.parent; t != null; t = t.parent)
		{
			draggablePanel = t.GetComponent<UIDraggablePanel>();
			if (draggablePanel != null) break;
		}
	}
}
