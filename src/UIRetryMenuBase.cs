using UnityEngine;

/// <summary>
/// A screen with retry and return-to-title buttons; it closes once the screen has faded out.
/// </summary>
public class UIRetryMenuBase : UIController
{
	protected void OnPushRetry()
	{
		OnButtonPush(() =>
		{
			App.GameControl.Retry(CloseAndRelease);
		});
	}

	protected void OnPushReturnTitle()
	{
		OnButtonPush(() =>
		{
			App.GameControl.ReturnTitle(CloseAndRelease);
		});
	}

	private void CloseAndRelease()
	{
		Close();
		ButtonLock = false;
	}
}
