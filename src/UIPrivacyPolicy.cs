/*
 * Shows the privacy policy page in a web view whose URL carries the current language and bundle
 * identifier as query parameters. Ads are hidden while it is open, and closing destroys the view
 * and re-enables them. The object that opens it sets which target and method the close button
 * calls.
 */
using UnityEngine;
using System;


public class UIPrivacyPolicy : UIController
{
	public const string POLICY_URL = "http://www.publisher.example/app/privacypolicy/";



    WebViewObject   m_WebView;
	
	[SerializeField]
	private UIButtonMessage         m_CloseButtonMessage = null;

	public override void Open()
	{
		m_WebView = App.CreateWebView(POLICY_URL + "?lang=" + ApplicationManager.CurrentLangQuery + "&app=" + Property.BundleIdentifier, OnEvent, true);
		if (m_WebView != null) {
			var rate = 0.2f;
			if(App.GameControl.LandscapeMode){
				rate = 0.1f;
			}
			// Bottom margin is a share of screen width: at 1080 px wide it is 216 in portrait or
			// 108 in landscape.
			var height = (int)(Screen.width * rate);
			m_WebView.SetMargins(0, 0, 0, height);
		}
		
		Native.enableAds(false);
		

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
