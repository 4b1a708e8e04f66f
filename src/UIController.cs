using UnityEngine;

/// <summary>
/// Base of a screen: opening shows its object, closing hides it. A button action runs only while the lock is free,
/// and the lock stays held until the screen's code releases it.
/// </summary>
public class UIController : MonoBehaviour
{
	protected bool ButtonLock = false;

	public virtual void Open()
	{
		gameObject.SetActive(true);
		OnEnter();
	}

	public virtual void Close()
	{
		OnExit();
		gameObject.SetActive(false);
	}

	protected virtual void OnEnter()
	{
	}

	protected virtual void OnExit()
	{
	}

	protected void OnButtonPush(System.Action action)
	{
		if (ButtonLock)
		{
			return;
		}
		ButtonLock = true;
		action();
	}

	/// <summary>
	/// Points the button at the path under this screen to the handler of this screen.
	/// </summary>
	protected void AttachEventToButtonMessage(ref ButtonCallbackInfo info)
	{
		Transform button = transform.FindChild(info.Path);
		if (button == null)
		{
			Debug.LogWarning("Button not found: " + info.Path);
			return;
		}
		UIButtonMessage message = button.GetComponent<UIButtonMessage>();
		if (message == null)
		{
			message = button.gameObject.AddComponent<UIButtonMessage>();
		}
		message.target = gameObject;
		message.functionName = info.FunctionName;
	}
}
