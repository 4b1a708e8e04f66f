/*
 * End-to-end checks of pausing a run, driven by Harness taps and frame steps from a fresh app
 * start. Most tests pause with the HUD's pause button and try the pause menu's buttons: close,
 * retry, title, the how-to panel, the web pages and their button lock, the offline message, and
 * the market and orientation variants. The last test uses the separate Pause scene instead.
 */
using UnityEngine;
using Xunit;

public class PauseTests
{
	const string Menu = "/ApplicationManager/UI Root/PauseMenu/";
	const string Buttons = Menu + "Panel Button/";

	/// <summary>
	/// The player's x tells whether the run is moving.
	/// </summary>
	static float X()
	{
		return Harness.Find("/Game/Stage/Player1").transform.position.x;
	}

	// A run past its start delay, paused through the HUD's pause button.
	static void StartPausedRun()
	{
		Harness.StartApp();
		PlayerPrefs.SetInt("isTutorialClear", 1);
		Harness.StartRun();
		Harness.Frames(90);
		Harness.Tap("/UI Root (2D)/Pause Button");
		Harness.Frames(1);
	}

	static int Pages()
	{
		// Counts the open web views.
		return Object.FindObjectsOfType<WebViewObject>().Length;
	}

	[Fact]
	public void PauseAndClose()
	{
		StartPausedRun();
		// While paused, time stops and the player does not move over ten frames.
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(Harness.Find(Buttons + "Button Retry"));
		Assert.Null(Harness.Find(Menu + "Panel Button StageSelect"));
		float x = X();
		Harness.Frames(10);
		Assert.Equal(x, X());

		Harness.Tap(Buttons + "HowTo");
		// The how-to panel opens and closes without any frame being stepped.
		Harness.Tap("/ApplicationManager/UI Root/HowTo/Button Close");
		Assert.Null(Harness.Find("/ApplicationManager/UI Root/HowTo"));
		Harness.Tap(Menu + "Panel Front/Button Close");
		// Closing the menu restores time and clears the pause, and the player moves on.
		Harness.Frames(10);
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(Harness.Find(Menu));
		Assert.False(GameController.CheckPause());
		Assert.True(X() > x);
	}

	[Fact]
	public void Retry()
	{
		StartPausedRun();
		Harness.Tap(Buttons + "Button Retry");
		// After the retry's 80 frames the run restarts at x -50 with a score of 0, and it moves
		// again after 70 more frames.
		Harness.Frames(80);
		Assert.Equal(GameController.STATE.PLAY, GameController.I.GetCurrentStateNo());
		Assert.Null(Harness.Find(Menu));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(-50f, X());
		Assert.Equal("0", Harness.Find("/UI Root (2D)/Score").GetComponent<UILabel>().text);
		Harness.Frames(70);
		Assert.True(X() > -50f);
	}

	[Fact]
	public void Title()
	{
		StartPausedRun();
		Harness.Tap(Buttons + "Button Title");
		Harness.Frames(80);
		// Title leaves the run in WAIT and puts the app back at its menu.
		Assert.Equal(GameController.STATE.WAIT, GameController.I.GetCurrentStateNo());
		Assert.Equal(ApplicationManager.STATE.MENU, App.State.CurrentStateNo);
		Assert.NotNull(Harness.Find("/ApplicationManager/UI Root/Menu/Button Start"));
		Assert.Null(Harness.Find(Menu));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void WebPages()
	{
		StartPausedRun();
		Harness.Tap(Buttons + "RecommendApplication");
		WebViewObject page = Object.FindObjectOfType<WebViewObject>();
		// The page URL carries language, app, window and market; a portrait page has Bottom 216,
		// against 108 in landscape.
		Assert.Equal(Property.ApiUrl + "ads/pickuplist?lang=en&app=com.example.duo&window=portrait&market=GOOGLE_PLAY", page.Url);
		Assert.Equal(216, page.Bottom);
		Assert.True(page.Visible);
		// Ads are off while a page shows and come back on once it is closed.
		Assert.False(Native.AdsEnabled);
		// A link passed up from the page's script is opened outside the app.
		page.CallFromJS("http://apps.example/1");
		Assert.Contains("http://apps.example/1", Application.OpenedURLs);
		Harness.Tap("/ApplicationManager/UI Root/RecommendApp/Button Close");
		Harness.Frames(1);
		Assert.Equal(0, Pages());
		Assert.True(Native.AdsEnabled);

		Harness.Tap(Buttons + "Pricy");
		page = Object.FindObjectOfType<WebViewObject>();
		Assert.Equal(UIPrivacyPolicy.POLICY_URL + "?lang=en&app=com.example.duo", page.Url);
		Assert.False(Native.AdsEnabled);
		Harness.Tap("/ApplicationManager/UI Root/PrivacyPolicy/Button Close");
		Harness.Frames(1);
		Assert.Equal(0, Pages());
		Assert.True(Native.AdsEnabled);
	}

	// A locked button does nothing; the lock is held until the page's close releases it.
	[Fact]
	public void ButtonLock()
	{
		StartPausedRun();
		Harness.Tap(Buttons + "RecommendApplication");
		// The second tap and the how-to tap are ignored while the page holds the lock.
		Harness.Tap(Buttons + "RecommendApplication");
		Harness.Tap(Buttons + "HowTo");
		Assert.Equal(1, Pages());
		Assert.Null(Harness.Find("/ApplicationManager/UI Root/HowTo"));
		Harness.Tap("/ApplicationManager/UI Root/RecommendApp/Button Close");
		Harness.Tap(Buttons + "HowTo");
		Assert.NotNull(Harness.Find("/ApplicationManager/UI Root/HowTo"));
	}

	// Offline, neither page opens and the lock stays free.
	[Fact]
	public void OfflineShowsTheNetworkMessage()
	{
		StartPausedRun();
		// Each tap shows the network error message once, so two taps give a count of two.
		Native.Network = false;
		Harness.Tap(Buttons + "RecommendApplication");
		Harness.Tap(Buttons + "Pricy");
		Harness.Frames(1);
		Assert.Equal(2, Native.MessageCount);
		Assert.Equal(Message.Get(Message.Common_msg.RANKING_NETWORK_ERROR_TITLE), Native.LastMessageTitle);
		Assert.Equal(Message.Get(Message.Common_msg.RANKING_NETWORK_ERROR_MESSAGE), Native.LastMessage);
		Assert.Equal(0, Pages());
		Harness.Tap(Buttons + "HowTo");
		Assert.NotNull(Harness.Find("/ApplicationManager/UI Root/HowTo"));
	}

	[Fact]
	public void MarketAndOrientation()
	{
		StartPausedRun();
		// In these two markets the button opens a URL outside the app instead of a web view.
		GameControllerBase.Market = GameControllerBase.MARKET.AU_ONE;
		Harness.Tap(Buttons + "RecommendApplication");
		GameControllerBase.Market = GameControllerBase.MARKET.T_STORE;
		Harness.Tap(Buttons + "RecommendApplication");
		Assert.Equal(2, Application.OpenedURLs.Count);
		Assert.StartsWith("http://ac.ebis.ne.jp/tr_set.php", Application.OpenedURLs[0]);
		Assert.Equal("http://m.publisher.example/", Application.OpenedURLs[1]);
		Assert.Equal(0, Pages());

		GameControllerBase.Market = GameControllerBase.MARKET.GOOGLE_PLAY;
		// Sets GameController's m_LandscapeMode, which changes the window value and the page's
		// Bottom.
		Scenes.Set(GameController.I, "m_LandscapeMode", true);
		Harness.Tap(Buttons + "RecommendApplication");
		WebViewObject page = Object.FindObjectOfType<WebViewObject>();
		Assert.EndsWith("&window=landscape&market=GOOGLE_PLAY", page.Url);
		Assert.Equal(108, page.Bottom);
	}

	// The Pause scene: back resumes the run, help opens, retry and title reload their scenes into a playable app.
	[Fact]
	public void PauseScene()
	{
		Harness.StartApp();
		PlayerPrefs.SetInt("isTutorialClear", 1);
		Harness.StartRun();
		Harness.Frames(90);
		Harness.Tap("/UI Root (2D)/Pause Scene Button");
		Harness.Frames(1);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(GameController.CheckPause());
		Harness.Tap("/Pause/Button Help");
		Harness.Frames(1);
		Assert.NotNull(Harness.Find("/Help"));
		Harness.Tap("/Help/Scale/Button Back");
		Harness.Frames(20);
		float x = X();
		Harness.Tap("/Pause/Button Back");
		Harness.Frames(10);
		Assert.Null(Harness.Find("/Pause"));
		Assert.Equal(1f, Time.timeScale);
		Assert.True(X() > x);

		Harness.Tap("/UI Root (2D)/Pause Scene Button");
		// Retry in the Pause scene keeps it showing for 8 frames and has it gone by 11, with the
		// app back at its menu rather than in a run.
		Harness.Tap("/Pause/Button Retry");
		Harness.Frames(8);
		Assert.NotNull(Harness.Find("/Pause"));
		Harness.Frames(3);
		Assert.Null(Harness.Find("/Pause"));
		Assert.Equal(ApplicationManager.STATE.MENU, App.State.CurrentStateNo);
		Harness.Tap("/ApplicationManager/UI Root/Menu/Button Start");
		Harness.Frames(80);
		Assert.Equal(GameController.STATE.PLAY, GameController.I.GetCurrentStateNo());

		Harness.Tap("/UI Root (2D)/Pause Scene Button");
		Harness.Tap("/Pause/Button Title");
		// After 11 frames Title shows the title scene, and a new run can start from there.
		Harness.Frames(11);
		Assert.NotNull(Harness.Find("/Title"));
		Harness.StartRun();
		Assert.Equal(GameController.STATE.PLAY, GameController.I.GetCurrentStateNo());
	}
}
