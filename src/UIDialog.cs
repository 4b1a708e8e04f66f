using UnityEngine;

/// <summary>
/// A message with yes and no buttons; the answer goes to the callback.
/// </summary>
public class UIDialog : UIController
{
	[SerializeField]
	private UILabel m_MessageLabel = null;

	System.Action<DIALOG_BUTTON> m_Callback = null;

	public void ShowYesNo(string message, System.Action<DIALOG_BUTTON> callback)
	{
		m_MessageLabel.text = message;
		m_Callback = callback;
		Open();
	}

	void OnPushYesButton()
	{
		Answer(DIALOG_BUTTON.YES);
	}

	void OnPushNoButton()
	{
		Answer(DIALOG_BUTTON.NO);
	}

	private void Answer(DIALOG_BUTTON button)
	{
		System.Action<DIALOG_BUTTON> callback = m_Callback;
		m_Callback = null;
		Close();
		if (callback != null) { callback(button); }
	}
}
