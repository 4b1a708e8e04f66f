using UnityEngine;

/// <summary>
/// Holds the app's lasting parts and the app state: the menu, a game, or the ranking.
/// </summary>
public class ApplicationManager : Singleton<ApplicationManager>
{
	public enum STATE
	{
		MENU,
		PLAY,
		RANKING,
	}

	[SerializeField]
	private UIManager m_UI = null;
	[SerializeField]
	private SoundManager m_Sound = null;
	[SerializeField]
	private RankingController m_Ranking = null;

	StateManager<STATE, ApplicationManager> m_StateManager = new StateManager<STATE, ApplicationManager>();

	public static string CurrentLangQuery { get { return "en"; } }

	public UIManager UI { get { return m_UI; } }
	public SoundManager Sound { get { return m_Sound; } }
	public RankingController Ranking { get { return m_Ranking; } }
	public StateManager<STATE, ApplicationManager> State { get { return m_StateManager; } }

	protected override void Init()
	{
		DontDestroyOnLoad(gameObject);

		// Each start of the app counts as one boot.
		SaveData.Load();
		SaveData.SystemSaveData.PlayCount++;
		SaveData.Save();

		m_StateManager.AddState(STATE.MENU, typeof(ApplicationState_Menu), this);
		m_StateManager.AddState(STATE.PLAY, typeof(ApplicationState_Idle), this);
		m_StateManager.AddState(STATE.RANKING, typeof(ApplicationState_Idle), this);
	}

	void Start()
	{
		m_StateManager.Change(STATE.MENU);
	}

	// A game scene loaded again while the app lasts (a retry or the title from the Pause scene) starts from the menu.
	void OnLevelWasLoaded(int level)
	{
		if (App.GameControl != null)
		{
			m_StateManager.Change(STATE.MENU);
		}
	}
}
