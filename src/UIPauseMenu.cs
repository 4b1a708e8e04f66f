/*
 * Drives the pause menu: on wake it binds each listed child button to a handler name, and on open
 * it hides whichever of two button panels does not match the stage-select setting. The
 * recommend-app, privacy-policy and how-to handlers open a sub-screen inside OnButtonPush and
 * register this object as that screen's close target. ButtonLock is cleared only in the matching
 * close handler. The two web-view handlers check the network first and show a message instead when
 * offline. Closing unpauses the game, restores Time.timeScale to 1 and notifies the game
 * controller by message.
 */
using UnityEngine;

public class UIPauseMenu : UIRetryMenuBase {

	GameObject m_PanelButton;
	GameObject m_PanelButtonStageSelect;

	/// <summary>
	/// Pairs of child path and handler name; Title and Home share one handler, and the names must
	/// match handler methods exactly because they are passed as strings.
	/// </summary>
	private ButtonCallbackInfo[] m_ButtonInfo = {

		new ButtonCallbackInfo("Panel Button/Button Title","OnPushReturnTitle"),
		new ButtonCallbackInfo("Panel Button/Button Home","OnPushReturnTitle"),
		new ButtonCallbackInfo("Panel Button/Button Retry","OnPushRetry"),
		new ButtonCallbackInfo("Panel Button/HowTo","OnPushHowTo"),
		new ButtonCallbackInfo("Panel Button/RecommendApplication","OnPushRecommendApplication"),
		new ButtonCallbackInfo("Panel Button/Pricy","OnPushPrivacyPlicy"),
		new ButtonCallbackInfo("Panel Front/Button Close","OnPushClose"),
	};

	void Awake()
	{


		for(int i = 0; i < m_ButtonInfo.GetLength(0); ++i){

			AttachEventToButtonMessage(ref m_ButtonInfo[i]);
		}

		// Transform.FindChild returns null for a missing path, so both panels must exist under
		// this object before .gameObject is read.
		m_PanelButton = transform.FindChild("Panel Button").gameObject;
		m_PanelButtonStageSelect = transform.FindChild("Panel Button StageSelect").gameObject;
		
	}
	
	public override void Open()
	{
		base.Open();
		// Only one panel is hidden here; the other keeps whatever active state it already had.
		if (App.GameControl.UseStageSelect) {
			NGUITools.SetActive(m_PanelButton, false);
		} else {
			NGUITools.SetActive(m_PanelButtonStageSelect, false);
		}
	}

    #region WEBVIEW

    private void OnPushRecommendApplication()
	{
		if( !Native.IsConnectedNetwork() ){
			Native.ShowMessage(
				App.UI.GetCommonMessage(Message.Common_msg.RANKING_NETWORK_ERROR_TITLE),
				App.UI.GetCommonMessage(Message.Common_msg.RANKING_NETWORK_ERROR_MESSAGE),
				App.UI.GetCommonMessage(Message.Common_msg.RANKING_USER_NAME_ERROR_BUTTONCAPTION) );
			return;
		}

		// Two markets open an external page in the browser instead of the in-app recommendation
		// web view, and no close handler is involved for them.
		if (GameControllerBase.GetMarketKind()==GameControllerBase.MARKET.AU_ONE) {
			Application.OpenURL ("http://ac.ebis.ne.jp/tr_set.php?argument=YOUR_TRACKING_ARGUMENT&ai=YOUR_AD_ID");
		
		}else if (GameControllerBase.GetMarketKind()==GameControllerBase.MARKET.T_STORE) {		
			Application.OpenURL ("http://m.publisher.example/");
		}else{
			OnButtonPush(() => 
			{
				App.UI.RecommendApp.Open();
				// The web view's close button is routed back to OnCloseWevbiew on this object,
				// which closes the view and releases ButtonLock.
				App.UI.RecommendApp.SetCloseButtonEvent( gameObject, "OnCloseWevbiew" );
			});
		}
	}

	private void OnEvent( string message )
	{
		// Only messages containing http are treated as links and opened in the external browser;
		// anything else is ignored.
		if( message.Contains("http") ){
			Application.OpenURL( message );
		}
	}
	
	private void OnCloseWevbiew()
	{
		App.UI.RecommendApp.Close();
		ButtonLock = false;
	}

	private void OnPushPrivacyPlicy()
	{
		if( !Native.IsConnectedNetwork() ){
			Native.ShowMessage(
				App.UI.GetCommonMessage(Message.Common_msg.RANKING_NETWORK_ERROR_TITLE),
				App.UI.GetCommonMessage(Message.Common_msg.RANKING_NETWORK_ERROR_MESSAGE),
				App.UI.GetCommonMessage(Message.Common_msg.RANKING_USER_NAME_ERROR_BUTTONCAPTION) );
			return;
		}

		OnButtonPush(() =>
		{
			App.UI.PrivacyPolicy.Open();
			App.UI.PrivacyPolicy.SetCloseButtonEvent( gameObject, "OnCloseWevbiewPrivacyPlicy" );
		});
	}
	
	private void OnCloseWevbiewPrivacyPlicy()
	{
		App.UI.PrivacyPolicy.Close();
		ButtonLock = false;
	}

    #endregion WEBVIEW

    #region HOW TO

    private void OnPushHowTo()
	{
		OnButtonPush(() => {
			App.UI.HowTo.Open();
			App.UI.HowTo.SetCloseButtonCallbackTarget(gameObject);
		});
	}
	/// <summary>
	/// Pairs with OnPushHowTo: clears the background fade to 0, closes the how-to screen and
	/// releases ButtonLock.
	/// </summary>
	private void OnPushCloseHowTo()
	{
		App.UI.DispFade(0.0f);
		App.UI.HowTo.Close();
		ButtonLock=false;
	}

    #endregion HOW TO


	void OnPushClose()
	{
		// The game is unpaused and time restored at once, before the close work is passed through
		// OnButtonPush.
		GameController.SetPause(false);
		Time.timeScale = 1.0f;
        OnButtonPush(() => {
            App.UI.PauseMenu.Close();
			App.GameControl.SendMessage("OnRequestClosePauseMenu");
			ButtonLock = false;
        });
	}
}
