// Stand-in for NGUI's UIWidget: the base of every drawn NGUI element. Nothing is drawn here; the
// widget keeps its colour (alpha is the colour's a) and its depth so scripts and hosts can read them.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;

	/// <summary>The colour's alpha; setting it changes only color.a.</summary>
	public float alpha
	{
		get { return color.a; }
		set
		{
			Color c = color;
			c.a = value;
			color = c;
		}
	}
}
