using UnityEngine;

/// <summary>
/// The menu: starts a game or opens the ranking, and shows a header page while it is open.
/// </summary>
public class UIMenu : UIController
{
	WebViewObject m_WebView = null;

	protected override void OnEnter()
	{
		ButtonLock = false;
		CreateHeaderWebView();
	}

	protected override void OnExit()
	{
		DestroyWebView();
	}

	public void CreateHeaderWebView()
	{
		DestroyWebView();
		m_WebView = App.CreateWebView(Property.ApiUrl + "ads/header?lang=" + ApplicationManager.CurrentLangQuery + "&app=" + Property.BundleIdentifier, OnEvent, true);
		if (m_WebView != null)
		{
			m_WebView.SetMargins(0, 0, 0, (int)(Screen.height * 0.85f));
		}
	}

	public void DestroyWebView()
	{
		if (m_WebView != null)
		{
			Destroy(m_WebView.gameObject);
			m_WebView = null;
		}
	}

	private void OnEvent(string message)
	{
		if (message.Contains("http"))
		{
			Application.OpenURL(message);
		}
	}

	void OnPushStart()
	{
		OnButtonPush(() =>
		{
			App.GameControl.GameStart();
		});
	}

	// Without a user name the name is registered first; the first send creates the user.
	void OnPushRanking()
	{
		OnButtonPush(() =>
		{
			if (!string.IsNullOrEmpty(SaveData.SystemSaveData.UserName))
			{
				OpenRanking();
				return;
			}
			App.UI.RegisterRanking.SetActionPushOKButton(() =>
			{
				App.Ranking.sendDataAndUserCreate(SaveData.SystemSaveData.UserName);
				OpenRanking();
			});
			App.UI.RegisterRanking.SetActionPushCancelButton(() => { ButtonLock = false; });
			App.UI.RegisterRanking.Open();
		});
	}

	private void OpenRanking()
	{
		App.State.Change(ApplicationManager.STATE.RANKING);
		App.UI.Ranking.Open();
	}
}
