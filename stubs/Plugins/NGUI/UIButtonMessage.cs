// Stand-in for NGUI's UIButtonMessage: when its object is clicked, it sends functionName to the
// target object (its own object when target is null), and to the target's children too when
// includeChildren is set. The host clicks a button by sending "OnClick" to its object.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;
	public bool includeChildren = false;

	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;

		// A disabled UIButton on the same object blocks the click, as its switched-off collider would.
		UIButton button = GetComponent<UIButton>();
		if (button != null && !button.isEnabled) return;

		GameObject receiver = (target != null) ? target : gameObject;
		if (includeChildren) SendToHierarchy(receiver.transform);
		else receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}

	void SendToHierarchy(Transform t)
	{
		t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		for (int i = 0; i < t.childCount; ++i) SendToHierarchy(t.GetChild(i));
	}
}
