// Stand-in for NGUI's UILabel: a text widget. The text is kept as set, including NGUI colour tags
// such as "[FF0000]name[-]".
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
}
