using UnityEngine;

/// <summary>
/// Shortcuts to the app's lasting parts.
/// </summary>
public static class App
{
	public static UIManager UI { get { return ApplicationManager.I == null ? null : ApplicationManager.I.UI; } }
	public static SoundManager Sound { get { return ApplicationManager.I == null ? null : ApplicationManager.I.Sound; } }
	public static RankingController Ranking { get { return ApplicationManager.I == null ? null : ApplicationManager.I.Ranking; } }
	public static GameControllerBase GameControl { get { return GameControllerBase.BaseInstance; } }
	public static StateManager<ApplicationManager.STATE, ApplicationManager> State { get { return ApplicationManager.I.State; } }

	public static WebViewObject CreateWebView(string url, System.Action<string> callback, bool visible)
	{
		if (Property.WebviewDisable)
		{
			return null;
		}
		WebViewObject webView = new GameObject("WebViewObject").AddComponent<WebViewObject>();
		webView.Init(callback);
		webView.LoadURL(url);
		webView.SetVisibility(visible);
		return webView;
	}
}
