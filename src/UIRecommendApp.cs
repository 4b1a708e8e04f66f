/*
 * Shows a recommended-apps list in a web view whose URL carries the language, bundle identifier,
 * orientation and market, and hides ads while it is open. Links the page reports that contain http
 * are opened in the external browser. Closing destroys the view and restores ads, and the opener
 * sets which object and method the close button calls.
 */
using UnityEngine;
using System;


public class UIRecommendApp : UIController
{
    WebViewObject   m_WebView;
	
	private string display_name = "portrait";

	[SerializeField]
	private UIButtonMessage m_CloseButtonMessage = null;

	public override void Open()
	{
		string window = "portrait";
		if(App.GameControl.LandscapeMode){
			window = "landscape";
		}
		
		m_WebView = App.CreateWebView(Property.ApiUrl + "ads/pickuplist?lang=" + ApplicationManager.CurrentLangQuery + "&app=" + Property.BundleIdentifier+ "&window=" + window+"&market=" + GameControllerBase.MarketName() , OnEvent, true);
		if (m_WebView != null) {
			var rate = 0.2f;
			if(App.GameControl.LandscapeMode){
				rate = 0.1f;
			}
			// Bottom margin is a share of screen width: at 720 px wide it is 144 in portrait or 72
			// in landscape.
			var height = (int)(Screen.width * rate);
			m_WebView.SetMargins(0, 0, 0, height);
		}
		Native.enableAds(false);
		
		// When offline, the message is shown but the web view is still created and the screen
		// still opens.
		if( !Native.IsConnectedNetwork() ){
				Native.ShowMessage(
					App.UI.GetCommonMessage(Message.Common_msg.RANKING_NETWORK_ERROR_TITLE),
					App.UI.GetCommonMessage(Message.Common_msg.RANKING_NETWORK_ERROR_MESSAGE),
					App.UI.GetCommonMessage(Message.Common_msg.RANKING_USER_NAME_ERROR_BUTTONCAPTION) );
			}

		base.Open();
		
	}
	
	private void OnEvent( string message )
	{
		if( message.Contains("http") ){
			Application.OpenURL( message );
		}
	}



	public override void Close()
	{
		if( m_WebView != null )
		{
			Destroy( m_WebView.gameObject );
		}
		
		Native.enableAds(true);

		
		
		base.Close();
	}
	
	//----------------------------------------
	//
	//  ボタン
		public void SetCloseButtonEvent( GameObject target, string func_name )
	{
		if( m_CloseButtonMessage == null ){ return; }
		m_CloseButtonMessage.target = target;
		m_CloseButtonMessage.functionName = func_name;
	}
}
