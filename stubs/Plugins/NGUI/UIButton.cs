// Stand-in for NGUI's UIButton. A disabled button takes no clicks: UIButtonMessage on the same
// object ignores OnClick while isEnabled is false (in NGUI the button's collider is switched off).
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}
