// Stand-in for the WebViewObject plug-in (a native web view laid over the game). Nothing is shown:
// the page keeps the address it was asked to load, its margins in pixels and its visibility.
// A link tapped on the page reaches the callback given to Init: the host calls CallFromJS(url).
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> mCallback;

	/// <summary>The last address given to LoadURL; null before.</summary>
	public string Url;
	public int Left;
	public int Top;
	public int Right;
	public int Bottom;
	public bool Visible;
	/// <summary>True once Init has been called.</summary>
	public bool Initialized;

	public void Init(Action<string> cb = null, bool transparent = false)
	{
		mCallback = cb;
		Initialized = true;
	}

	public void LoadURL(string url)
	{
		Url = url;
		Console.WriteLine("WebViewObject.LoadURL: " + url);
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		Left = left;
		Top = top;
		Right = right;
		Bottom = bottom;
	}

	public void SetVisibility(bool v)
	{
		Visible = v;
	}

	/// <summary>A message from the page (a tapped link's address): handed to the Init callback.</summary>
	public void CallFromJS(string message)
	{
		if (mCallback != null) mCallback(message);
	}
}
