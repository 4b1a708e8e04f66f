// Stand-in for NGUI's UIAnchor: keeps its object at a side of the screen plus a relative offset
// (a fraction of the screen size). Each frame the object is placed at that screen point as seen by
// uiCamera, keeping its own z. When uiCamera is not set, the first Camera among the object's parents
// is used (NGUI puts anchors under the UI camera); with no camera at all the object stays where it is
// and only the settings are kept.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	public Camera uiCamera;
	public Side side = Side.Center;
	public Vector2 relativeOffset = Vector2.zero;

	/// <summary>The side as a point of the screen, from (0, 0) bottom left to (1, 1) top right.</summary>
	public Vector2 sidePoint
	{
		get
		{
			float x = 0.5f, y = 0.5f;
			switch (side)
			{
				case Side.BottomLeft: x = 0f; y = 0f; break;
				case Side.Left: x = 0f; break;
				case Side.TopLeft: x = 0f; y = 1f; break;
				case Side.Top: y = 1f; break;
				case Side.TopRight: x = 1f; y = 1f; break;
				case Side.Right: x = 1f; break;
				case Side.BottomRight: x = 1f; y = 0f; break;
				case Side.Bottom: y = 0f; break;
			}
			return new Vector2(x, y);
		}
	}

	void Update()
	{
		if (uiCamera == null)
		{
			for (Transform t = transform.parent; t != null && uiCamera == null; t = t.parent)
				uiCamera = t.GetComponent<Camera>();
			if (uiCamera == null) return;
		}
		Vector2 p = sidePoint;
		Vector3 screen = new Vector3((p.x + relativeOffset.x) * Screen.width, (p.y + relativeOffset.y) * Screen.height, 0f);
		Vector3 world = uiCamera.ScreenToWorldPoint(screen);
		world.z = transform.position.z;
		transform.position = world;
	}
}
