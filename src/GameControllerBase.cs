/*
 * Runs a screen fade around each change in game flow, leaving the game's own texts and reactions
 * to overridable hooks. Each flow fades out and does its work while the screen is fully covered:
 * the state change, the caller's callback and the hook. Only then does it fade back in, so the
 * switch never shows. Share asks a hook to fill the chosen network's protected message field, then
 * escapes that text into the network's address and opens it. Facebook instead goes through
 * SendMessage and its own hooks. The two high scores live in PlayerPrefs under fixed keys, and the
 * inspector settings are exposed read-only.
 */
using UnityEngine;

/// <summary>
/// The app's side of a game controller: the fade flows around starting, retrying and leaving a game, share texts,
/// ranking settings and app settings. The game's controller fills in the hooks.
/// </summary>
public class GameControllerBase : MonoBehaviour
{
	public static GameControllerBase BaseInstance = null;

	public enum MARKET
	{
		GOOGLE_PLAY,
		AU_ONE,
		T_STORE,
	}

	/// <summary>
	/// Shown in the inspector; these defaults hold until the scene's saved values replace them.
	/// </summary>
	[System.Serializable]
	public class RankingModeInfo
	{
		public int APP_ID = 1;
		public RankingController.RANKING_TYPE Type = RankingController.RANKING_TYPE.HIGH_SCORE;
		public RankingController.SCORE_CONDITION Condition = RankingController.SCORE_CONDITION.HIGHSCORE;
		public RankingController.ORDER_TYPE Order = RankingController.ORDER_TYPE.DESC;
		public int RankingReadNum = 100;
	}

	public enum SNS
	{
		TWITTER,
		LINE,
		WHATSAPP,
		GOOGLE_PLUS,
		FACEBOOK,
	}

	/// <summary>
	/// Shared by every controller; MarketName gives the enum's name, e.g. "GOOGLE_PLAY".
	/// </summary>
	public static MARKET Market = MARKET.GOOGLE_PLAY;

	// Share addresses in SNS order; {0} takes the escaped text. Facebook shares through its plug-in.
	static readonly string[] m_ShareUrls = {
		"https://twitter.com/intent/tweet?text={0}",
		"http://line.me/R/msg/text/?{0}",
		"whatsapp://send?text={0}",
		"https://plus.google.com/share?text={0}",
	};

	[SerializeField]
	private RankingModeInfo m_RankingMode = new RankingModeInfo();
	[SerializeField]
	private SoundList m_SoundList = null;
	[SerializeField]
	private bool m_LandscapeMode = false;
	[SerializeField]
	private bool m_UseStageSelect = false;

	/// <summary>
	/// Empty until a create hook fills it; Share reads the field right after calling the hook for
	/// the same network.
	/// </summary>
	protected string m_TwitterMessage = string.Empty;
	protected string m_LineMessage = string.Empty;
	protected string m_WhatsAppMessage = string.Empty;
	protected string m_GooglePlusMessage = string.Empty;

	public RankingModeInfo RankingMode { get { return m_RankingMode; } }
	public SoundList SoundList { get { return m_SoundList; } }
	public bool LandscapeMode { get { return m_LandscapeMode; } }
	public bool UseStageSelect { get { return m_UseStageSelect; } }

	// The records of the normal and the extra mode are the scores sent to the two rankings.
	public int RankingHighScore
	{
		// PlayerPrefs returns 0 for a key never written, so a fresh install reads 0 for both
		// records.
		get { return PlayerPrefs.GetInt("HiScore"); }
		set { PlayerPrefs.SetInt("HiScore", value); }
	}

	public int RankingHighScore2
	{
		get { return PlayerPrefs.GetInt("ExHighScore"); }
		set { PlayerPrefs.SetInt("ExHighScore", value); }
	}

	public static MARKET GetMarketKind()
	{
		return Market;
	}

	public static string MarketName()
	{
		return Market.ToString();
	}

	//----------------------------------------
	//  Fade flows

	public void GameStart()
	{
		// The state change and hook wait for the fade-out to finish, so they happen under full
		// cover; the fade-in starts only after both.
		App.UI.FadeOut(() =>
		{
			App.State.Change(ApplicationManager.STATE.PLAY);
			OnCompleteGameStartFadeOut();
			App.UI.FadeIn(OnCompleteGameStartFadeIn);
		});
	}

	public void Retry(System.Action onFadeOut)
	{
		// The start hook runs before any fading, while the callback and fade-out hook run under
		// cover; unlike the other flows, the app state is left as it is.
		OnRequestRetryFadeStart();
		App.UI.FadeOut(() =>
		{
			if (onFadeOut != null) { onFadeOut(); }
			OnCompleteRetryFadeOut();
			App.UI.FadeIn(OnCompleteRetryFadeIn);
		});
	}

	public void ReturnTitle(System.Action onFadeOut)
	{
		OnRequestTitleFadeStart();
		// Title and stage select differ only in the hook called before the shared fade back to the
		// menu.
		ReturnMenu(onFadeOut);
	}

	public void StageSelect(System.Action onFadeOut)
	{
		OnRequestStageSelectFadeStart();
		ReturnMenu(onFadeOut);
	}

	private void ReturnMenu(System.Action onFadeOut)
	{
		App.UI.FadeOut(() =>
		{
			if (onFadeOut != null) { onFadeOut(); }
			OnCompleteTitleFadeOut();
			// The callback and hook run before the switch to MENU; the fade-in that follows has no
			// completion callback.
			App.State.Change(ApplicationManager.STATE.MENU);
			App.UI.FadeIn(null);
		});
	}

	//----------------------------------------
	//  Sharing

	// The Share scene's buttons are named by their network and share the result of the run.
	void OnPushShareButton(GameObject button)
	{
		// Enum.Parse is case-sensitive and throws ArgumentException for a name that is no SNS
		// member, e.g. "LINE" parses but "Line" does not.
		Share((SNS)System.Enum.Parse(typeof(SNS), button.name), true);
	}

	public void Share(SNS network, bool result)
	{
		string message = null;
		switch (network)
		{
		case SNS.TWITTER:
			if (result) { OnRequestCreateResultTwitterMessage(); } else { OnRequestCreateTwitterMessage(); }
			message = m_TwitterMessage;
			break;
		case SNS.LINE:
			if (result) { OnRequestCreateResultLineMessage(); } else { OnRequestCreateLineMessage(); }
			message = m_LineMessage;
			break;
		case SNS.WHATSAPP:
			if (result) { OnRequestCreateResultWhatsAppMessage(); } else { OnRequestCreateWhatsAppMessage(); }
			message = m_WhatsAppMessage;
			break;
		case SNS.GOOGLE_PLUS:
			if (result) { OnRequestCreateResultGooglePlusMessage(); } else { OnRequestCreateGooglePlusMessage(); }
			message = m_GooglePlusMessage;
			break;
		case SNS.FACEBOOK:
			// Facebook returns here, so it never indexes m_ShareUrls, which has no entry for it;
			// SendMessage reaches any SetFaceBookData on this object's components and is skipped
			// silently when none exists.
			SendMessage("SetFaceBookData", SendMessageOptions.DontRequireReceiver);
			if (result) { OnRequestCreateResultFacebookInfo(); } else { OnRequestCreateFacebookInfo(); }
			return;
		}
		// The reward mode is set only once a RewardManager has woken.
		if (RewardManager.I != null) RewardManager.I.SetSNSRewardMode();
		// The enum value picks the address, e.g. LINE is 1; EscapeDataString turns a space into
		// %20 so the whole text stays one query value.
		Application.OpenURL(string.Format(m_ShareUrls[(int)network], System.Uri.EscapeDataString(message)));
	}

	// A point that cannot be a score (below zero) is marked with the error score, so it is not sent.
	private void OnRequestCreateRankingData()
	{
		// Each point is checked on its own: a point of -5 becomes ERROR_SCORE, while 0 is kept.
		if (SaveData.SystemSaveData.CurrentRankingPoint < 0)
		{
			SaveData.SystemSaveData.CurrentRankingPoint = RankingController.ERROR_SCORE;
		}
		if (SaveData.SystemSaveData.CurrentRankingPoint2 < 0)
		{
			SaveData.SystemSaveData.CurrentRankingPoint2 = RankingController.ERROR_SCORE;
		}
	}

	//----------------------------------------
	//  Hooks

	protected virtual void OnRequestCreateTwitterMessage() { }
	/// <summary>
	/// Share calls the Result variant of a pair when its result flag is true and the plain one
	/// otherwise, then reads that network's field.
	/// </summary>
	protected virtual void OnRequestCreateResultTwitterMessage() { }
	protected virtual void OnRequestCreateLineMessage() { }
	protected virtual void OnRequestCreateResultLineMessage() { }
	protected virtual void OnRequestCreateWhatsAppMessage() { }
	protected virtual void OnRequestCreateResultWhatsAppMessage() { }
	protected virtual void OnRequestCreateGooglePlusMessage() { }
	protected virtual void OnRequestCreateResultGooglePlusMessage() { }
	protected virtual void OnRequestCreateFacebookInfo() { }
	protected virtual void OnRequestCreateResultFacebookInfo() { }

	/// <summary>
	/// Called by the fade flows at the moments their names give; each does nothing unless
	/// overridden.
	/// </summary>
	protected virtual void OnCompleteGameStartFadeOut() { }
	protected virtual void OnCompleteGameStartFadeIn() { }
	protected virtual void OnRequestRetryFadeStart() { }
	protected virtual void OnCompleteRetryFadeOut() { }
	protected virtual void OnCompleteRetryFadeIn() { }
	protected virtual void OnRequestTitleFadeStart() { }
	protected virtual void OnCompleteTitleFadeOut() { }
	protected virtual void OnRequestStageSelectFadeStart() { }
	protected virtual void OnRequestClosePauseMenu() { }

	/// <summary>
	/// By default these return 0 and an empty string.
	/// </summary>
	protected virtual int OnRequestEncordRankingSendData() { return 0; }
	protected virtual string OnRequestDecordRankingRecieveData(int data) { return string.Empty; }
}
