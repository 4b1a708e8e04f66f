// Stand-in for NGUI's UIInput: a text field whose text lives in its UILabel. The host types by
// setting text (or value); scripts read either the input or its label.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;

	string mText = "";

	void Awake()
	{
		if (label == null) label = GetComponentInChildren<UILabel>();
	}

	public string text
	{
		get { return (label != null) ? label.text : mText; }
		set
		{
			mText = value ?? "";
			if (label != null) label.text = mText;
		}
	}

	public string value
	{
		get { return text; }
		set { text = value; }
	}
}
