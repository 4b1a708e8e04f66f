using UnityEngine;

/// <summary>
/// The how-to screen; its close button sends OnPushCloseHowTo to the target that opened it.
/// </summary>
public class UIHowTo : UIController
{
	[SerializeField]
	private UIButtonMessage m_CloseButtonMessage = null;

	public void SetCloseButtonCallbackTarget(GameObject target)
	{
		m_CloseButtonMessage.target = target;
		m_CloseButtonMessage.functionName = "OnPushCloseHowTo";
	}
}
