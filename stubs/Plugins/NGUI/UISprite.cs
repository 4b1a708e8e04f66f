// Stand-in for NGUI's UISprite: a widget that shows one sprite of an atlas, known here by its name.
using UnityEngine;

public class UISprite : UIWidget
{
	public string spriteName = "";
}
