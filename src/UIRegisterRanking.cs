/*
 * Lets the player enter a ranking name. On OK, a valid name is saved, the dialog closes and the
 * caller's OK action runs; an invalid name shows an alert and keeps the dialog open. Callers
 * supply the OK and cancel actions beforehand through the two setters. A dimmed background is
 * shown on enter and removed on exit. The privacy-policy path destroys the menu's header web view
 * while the policy page is open and recreates it on close.
 */
using UnityEngine;
using System.Text.RegularExpressions;

/// <summary>
/// ランキング
/// </summary>
public class UIRegisterRanking : UIController
{
	System.Action	m_PushOKButtonAction = null;
	System.Action	m_PushCancelButtonAction = null;
	
	[SerializeField]
	private UIInput			m_UIInput = null;
	[SerializeField]
	private GameObject			m_NameAlert = null;
	
	
	protected override void OnEnter()
	{
		// 背景
		if( App.UI != null ){
			App.UI.DispFade( 0.7f );
		}
	}
	
	protected override void OnExit()
	{
		// 背景
		if( App.UI != null ){
			App.UI.DispFade( 0.0f );
		}
	}

	/// <summary>
	/// Accepts only ASCII letters and digits, with at least one character: Player01 passes, while
	/// an empty name, a space or an accented letter fails; any surrogate character fails in the
	/// loop before the regex runs.
	/// </summary>
	private bool CheckInputName( string user_name )
	{
		// 値がなし
		if(user_name.Length == 0){ return false; }
		
		// 文字チェック
		for(int i = 0; i < user_name.Length; ++i){
			// サロゲートペアだったらエラー
			if(char.IsSurrogate(user_name, i)){ return false; }
		}
		
		// 正規表現で
		if((Regex.Match(user_name, "^[0-9A-Za-z]+$")).Success == false)
		{ return false; }
		
		
		
		return true;
	}
	
	void OnPushOKButton()
	{
		
		
		OnButtonPush(() =>
		{
			string name = m_UIInput.label.text;
 
			// 登録名称チェックをかける
			if(CheckInputName(name) == false){
				// アラートを出す
				NGUITools.SetActive(m_NameAlert, true);
				// Returning here keeps the dialog open; OnPushNameAlertOKButton later hides the
				// alert and releases ButtonLock.
				return;
			}

			// ButtonLock stays set after a valid name, and the dialog closes and the name is saved
			// before the OK action runs.
			ButtonLock = true;
			SaveData.SystemSaveData.UserName = name;
			SaveData.Save();
			Close();
			if(m_PushOKButtonAction != null){ m_PushOKButtonAction(); }
		});
	}
	
	void OnPushCancelButton()
	{
		OnButtonPush(() =>
		{
			Close();
			// Cancel saves nothing: it closes, releases ButtonLock and then runs the caller's
			// cancel action if one was set.
			ButtonLock = false;
			if(m_PushCancelButtonAction != null){ m_PushCancelButtonAction(); }
		});
	}
	
	// 無効なユーザ名が入った場合のアラート
	void OnPushNameAlertOKButton()
	{
		// 入力画面に戻す
		NGUITools.SetActive(m_NameAlert, false);
		ButtonLock = false;
	}
	
	public void	SetActionPushOKButton(System.Action action){
		m_PushOKButtonAction = action;
	}
	public void	SetActionPushCancelButton(System.Action action){
		m_PushCancelButtonAction = action;
	}



    #region PRIVACY POLICY

    private void OnPushPrivacyPlicy()
    {
        if (!Native.IsConnectedNetwork()) {
            Native.ShowMessage(
                App.UI.GetCommonMessage(Message.Common_msg.RANKING_NETWORK_ERROR_TITLE),
                App.UI.GetCommonMessage(Message.Common_msg.RANKING_NETWORK_ERROR_MESSAGE),
                App.UI.GetCommonMessage(Message.Common_msg.RANKING_USER_NAME_ERROR_BUTTONCAPTION));
            return;
        }

        OnButtonPush(() =>
        {
            // The header web view is removed before the policy view opens and is recreated in
            // OnCloseWevbiewPrivacyPlicy.
            App.UI.Menu.DestroyWebView();
            App.UI.PrivacyPolicy.Open();
            App.UI.PrivacyPolicy.SetCloseButtonEvent(gameObject, "OnCloseWevbiewPrivacyPlicy");
        });
    }

    private void OnCloseWevbiewPrivacyPlicy()
    {
        App.UI.PrivacyPolicy.Close();
        App.UI.Menu.CreateHeaderWebView();
        ButtonLock = false;
    }

    #endregion PRIVACY POLICY
}
