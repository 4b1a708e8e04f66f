/*
 * Drives one game scene as a state machine. Awake publishes the instance and hides the UI and
 * stage roots. Start loads the custom save, registers a state class for each STATE value except
 * NUM, and enters WAIT. The base class's fade callbacks move it on: to INIT after the start
 * fade-out, and through GameClear to INIT or WAIT after a retry or title fade-out. Pausing is
 * shared through the static Pause flag and Time.timeScale, which several callbacks set back to 1.
 * The other overrides build the share texts for each network from localized messages.
 */
using UnityEngine;

public class GameController : GameControllerBase
{

	public static bool Pause;

	public Camera MainCamera;
	public GameObject UIRoot;
	public GameObject StageRoot;
	public static bool GameStartFlag =false;
	

    /// <summary>
    /// Holds the state objects registered in Start; ChangeState and GetCurrentStateNo both go
    /// through it.
    /// </summary>
    StateManager<STATE, GameController> m_StateManager = new StateManager<STATE, GameController>();
   
	
	void Awake()
	{
		// Assigned in Awake, which Unity runs before any Start, so instance lookups made from
		// other Start methods already see it.
		I = this;
        GameControllerBase.BaseInstance = this;
		// The UI and stage roots stay hidden until SetGameVisible(true) is called; a null root is
		// skipped.
		SetGameVisible(false);
	}

	// Use this for initialization
	void Start()
	{
		// The save record is loaded before any state is entered, so states can read
		// CustomSaveData.save_field.
		CustomSaveData.Load();
        m_StateManager.AddState(STATE.WAIT, typeof(GameState_Wait), this);
        m_StateManager.AddState(STATE.INIT, typeof(GameState_Init), this);
        m_StateManager.AddState(STATE.START, typeof(GameState_Start), this);
        m_StateManager.AddState(STATE.PLAY, typeof(GameState_Play), this);
        m_StateManager.AddState(STATE.PAUSE, typeof(GameState_Pause), this);
        m_StateManager.AddState(STATE.CLEAR, typeof(GameState_Clear), this);
		m_StateManager.AddState(STATE.GAMEOVER, typeof(GameState_GameOver), this);
		ChangeState(STATE.WAIT);

	}
	
	
	// アクセサ
	public enum STATE
	{
		WAIT = 0,
		INIT,
		START,
		PLAY,
		PAUSE,
		CLEAR,
		GAMEOVER,
		/// <summary>
		/// NUM is a count marker and has no state registered for it.
		/// </summary>
		NUM,
	}
	
	public static GameController I = null;

    public static GameController GetInstance()
    {
        return I;
    }
	
	public void GameClear(){
		Reset();	
		ChangeState(STATE.WAIT);
	}
	
	public void SetGameVisible(bool visible)
	{

		if(this.UIRoot != null)
		{
			UIRoot.SetActive(visible);
		}
		if(StageRoot != null)
		{
			StageRoot.SetActive(visible);
		}
	}
	
	// ポーズメソッド(androidバックキーから帰ってきた時を想定）
	private void OnApplicationPause(bool pause)
	{
    }

	// やめた時
	private void OnApplicationQuit() {
		Native.ProcessKillCommit();
	}
	
	public void SetFaceBookData(){
		Facebook.LinkName = App.UI.GetGameMessage(Message.Game_msg.GAME_TITLE);
		Facebook.LinkURL = App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL);
	}

	public void ApplyPause(){

			STATE state = this.GetCurrentStateNo();

			App.Sound.PlaySE("OK");
			// A time scale of 0 freezes time-scaled updates while the pause menu is open;
			// OnRequestClosePauseMenu sets it back to 1.
			Time.timeScale = 0.0f;
			App.UI.PauseMenu.Open();

			Pause = true;
			ChangeState(GameController.STATE.PAUSE);
	}

    protected override void OnRequestCreateTwitterMessage()
    {
		// Built as the common message, a space, the Android URL, a line feed, then the hash tag.
		m_TwitterMessage = App.UI.GetGameMessage(Message.Game_msg.COMMON_SNS_MSG) + " " +
						   App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL)    +
                           App.UI.GetCommonMessage(Message.Common_msg.LINE_FEED)  +
						   App.UI.GetGameMessage(Message.Game_msg.SNS_HASH_TAG);
    }

    protected override void OnRequestCreateResultTwitterMessage()
    {
		Message.Game_msg msg;
		Message.Game_msg msg2;

		// The Stage preference picks the wording: 0 uses the tutorial text with COMMON_NULL after
		// the score, 1 the normal texts, and any other value, such as 2, the extra texts.
		if(PlayerPrefs.GetInt("Stage") == 0)
		{
			msg = Message.Game_msg.COMMON_SNS_MSG_TUTORIAL;
			msg2 = Message.Game_msg.COMMON_NULL;
			
		}
		else if(PlayerPrefs.GetInt("Stage") == 1)
		{
			msg = Message.Game_msg.COMMON_SNS_MSG_NORMAL;
			msg2 = Message.Game_msg.COMMON_SNS_MSG_NORMAL_AFTER;
		}
		else
		{
			msg = Message.Game_msg.COMMON_SNS_MSG_EXTRA;
			msg2 = Message.Game_msg.COMMON_SNS_MSG_EXTRA_AFTER;
		}
		// The integer score is appended directly between the two texts, so a score of 120 on stage
		// 1 gives the normal prefix, 120, the normal suffix, then the URL, a line feed and the
		// hash tag.
		m_TwitterMessage = App.UI.GetGameMessage(msg)  + PlayerPrefs.GetInt("Score")    +App.UI.GetGameMessage(msg2) +
						   App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL)    +
                           App.UI.GetCommonMessage(Message.Common_msg.LINE_FEED)  +
						   App.UI.GetGameMessage(Message.Game_msg.SNS_HASH_TAG);
    }
 
    /// <summary>
    /// The LINE, WhatsApp and Google+ texts all use this pattern: a message, a space and the
    /// Android URL, with RESULT_SNS_00_MSG for the result versions.
    /// </summary>
    protected override void OnRequestCreateLineMessage()
    {
		m_LineMessage = App.UI.GetGameMessage(Message.Game_msg.COMMON_SNS_MSG) + " " + App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL);
    }

    protected override void OnRequestCreateResultLineMessage()
    {
		m_LineMessage = App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_00_MSG) + " " + App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL);
    }

    protected override void OnRequestCreateWhatsAppMessage()
    {
		m_WhatsAppMessage = App.UI.GetGameMessage(Message.Game_msg.COMMON_SNS_MSG) + " " + App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL);
    }

    protected override void OnRequestCreateResultWhatsAppMessage()
    {
		m_WhatsAppMessage = App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_00_MSG) + " " + App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL);
    }

    protected override void OnRequestCreateGooglePlusMessage()
    {
		m_GooglePlusMessage = App.UI.GetGameMessage(Message.Game_msg.COMMON_SNS_MSG) + " " + App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL);
    }

    protected override void OnRequestCreateResultGooglePlusMessage()
    {
		m_GooglePlusMessage = App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_00_MSG) + " " + App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL);
    }

    /// <summary>
    /// Only the description is set here; the link name and URL come from SetFaceBookData.
    /// </summary>
    protected override void OnRequestCreateFacebookInfo()
    {
        Facebook.Description = App.UI.GetGameMessage(Message.Game_msg.COMMON_SNS_MSG);
    }

    protected override void OnRequestCreateResultFacebookInfo()
    {
        Facebook.Description = App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_00_MSG);
    }

	protected override void OnCompleteGameStartFadeOut()
	{
		// After the start fade-out, INIT runs Reset and moves on to START on its first update.
		m_StateManager.Change(STATE.INIT);
	}

	protected override void OnCompleteGameStartFadeIn()
	{
		GameStartFlag = true;
	}
	
	protected override void OnRequestRetryFadeStart()
	{
		// Restores normal time in case the retry was requested from the pause menu while the time
		// scale was 0.
		Time.timeScale = 1.0f;
		App.Sound.StopBGM(string.Empty, 1.0f, SoundManager.SOUND_KIND.BGM_00);
	}

	protected override void OnCompleteRetryFadeIn()
	{
	}

	protected override void OnCompleteRetryFadeOut()
	{
		// ゲームをポーズ解除状態にしておく
		Time.timeScale = 1.0f;

		SetPause(false);

		// GameClear resets and enters WAIT; the INIT change that follows replaces it, so a retry
		// runs through INIT and START again.
		GameClear();
		
		ChangeState(STATE.INIT);
	}
    protected override void OnRequestTitleFadeStart()
    {
		Time.timeScale = 1.0f;
	    App.Sound.StopBGM(string.Empty, 1.0f, SoundManager.SOUND_KIND.BGM_00);
    }

	protected override void OnRequestStageSelectFadeStart()
    {
		Time.timeScale = 1.0f;
	    App.Sound.StopBGM(string.Empty, 1.0f, SoundManager.SOUND_KIND.BGM_00);
    }
	
	protected override void OnCompleteTitleFadeOut()
	{
		// ゲームをポーズ解除状態にしておく
		//広告をオン
		Native.enableAds(true);

		// Clears the flag only; the time scale was already set to 1 by OnRequestTitleFadeStart
		// when the fade began.
		SetPause(false);

		GameClear();

		// ここでタイトルへ
		ChangeState(GameController.STATE.WAIT);
	}


    protected override void OnRequestClosePauseMenu()
    {
        Time.timeScale = 1.0f;
		Debug.Log("timescale:" + Time.timeScale);
    }
	
	protected override int OnRequestEncordRankingSendData()
	{
		return 0;
	}
	
	protected override string OnRequestDecordRankingRecieveData(int data)
	{
		return string.Empty;
	}
	
	public static void SetPause(bool pause){
		// The flag is written only once an instance exists, so calls made before Awake are
		// ignored.
		if(GameController.I != null){
			Pause = pause;
		}
	}

	public static bool CheckPause(){
		return Pause;
	}

	// ステートを変更する
	public void ChangeState(STATE state){
		m_StateManager.Change(state);
	}
	
	public STATE GetCurrentStateNo(){
		return m_StateManager.CurrentStateNo;
	}
	
	// リセット
	public void Reset(){		
	}

	/// <summary>
	/// ポーズボタンが押されたり、ポーズイベントを強制的に設定する
	/// </summary>
	private void OnPushPause() {
		// Unlike ApplyPause, this plays no sound and does not switch to the PAUSE state.
		GameController.SetPause(true);
		Time.timeScale = 0.0f;

		App.UI.PauseMenu.Open();
	}

}
