// Stand-in for NGUI's UIPanel: the panel that holds widgets. Kept here: its clipping rectangle
// (clipRange: centre x, centre y, width, height in the panel's local space) and its alpha.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange = Vector4.zero;
	public float alpha = 1f;
}
