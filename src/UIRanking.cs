/*
 * Runs the ranking screen for two modes, normal (rankingMode 0) and hard, each with its own player
 * record and weekly, top-100 and my-ranking lists. Start submits the player's stored high scores
 * when a user name exists, builds a pool of 100 row panels in the grid and caches the scroll
 * panel's starting position. UpdateRanking and UpdateRanking2 store the lists; UpdateRanking also
 * fills the player labels and shows the weekly list. The tab handlers reset the scroll position
 * and refill the pooled rows from the list that matches the current mode and tab.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ランキング
/// </summary>
public class UIRanking : UIController
{
	/// <summary>
	/// Size of the row pool: longer lists show only their first 100 entries, and shorter ones leave
	/// the remaining rows hidden.
	/// </summary>
	private const int RANKING_LIST_NUM = 100;

	/// <summary>
	/// Scroll panel clip centre Y and local Y captured in Start; ResetRankingDisp restores both to
	/// scroll back to the top.
	/// </summary>
	private float	m_OriginalClippingCenter_y;
	private float	m_OriginalLocalPosition_y;
	
	[SerializeField]
	private	GameObject			m_RankingPanel_Prefab	= null;
	[SerializeField]
	private	GameObject			m_NormalLabel	= null;
	[SerializeField]
	private	GameObject			m_HardLabel	= null;
	[SerializeField]
	private	UILabel				m_MyNameLabel	= null;
	[SerializeField]
	private UILabel				m_MyRankLabel	= null;
	[SerializeField]
	private UILabel				m_MyHighScoreLabel	= null;
	[SerializeField]
	private UIRankingTabButton	m_TopLankerButton	= null;
	[SerializeField]
	private UIRankingTabButton	m_WeeklyButton		= null;
	[SerializeField]
	private UIRankingTabButton	m_MyRankingButton	= null;

	private	UIGrid					m_UIGrid = null;		
	private	UIDraggablePanel		m_DraggablePanel = null;
	/// <summary>
	/// Slots stay null if a panel fails to instantiate.
	/// </summary>
	private UIRankingPanel[]		m_RankingPanelList = new UIRankingPanel[RANKING_LIST_NUM];

	/// <summary>
	/// 0 selects the normal-mode lists and record, and any other value selects the hard ones; set
	/// by OnPushNormal and OnPushHard.
	/// </summary>
	private int rankingMode = 0;
	private UISprite NormalSprite;
	private UISprite HardSprite;
	
	private RankingData						 m_MyRankingData = null;
	private List<RankingData>				 m_WeeklyRankingList = null;
	private List<RankingData>				 m_Top100RankingList = null;
	private List<RankingData>				 m_MyRankingList = null;

	private RankingData						 m_MyRankingDataHard = null;
	private List<RankingData>				 m_WeeklyRankingListHard = null;
	private List<RankingData>				 m_Top100RankingListHard = null;
	private List<RankingData>				 m_MyRankingListHard = null;
	
	[SerializeField]
	private UnityEngine.Color m_MyScoreColor = Color.white;
	
	/// <summary>
	/// One icon per track record value; slot i holds the child whose name carries i as two digits,
	/// e.g. rank_03 for 3.
	/// </summary>
	private GameObject[] m_MyTrackRecords = new GameObject[(int)SaveData.TRACK_RECORD.MAX_NUM];


	/// <summary>
	/// The weekly tab is marked as selected to match UpdateRanking, which fills the rows from the
	/// weekly list; data is requested only after the fade-in completes.
	/// </summary>
	protected override void OnEnter()
	{
		m_WeeklyButton.SetActiveButton(true);
		m_MyRankingButton.SetActiveButton(false);
		m_TopLankerButton.SetActiveButton(false);
		App.UI.FadeIn(this.OnCompleteFade);
	}

	void OnCompleteFade()
	{
		App.Ranking.getData();
	}

	// Use this for initialization
	void Start()
	{
		Debug.Log("data1");

		// Each of the two blocks runs only with a registered name. It copies that mode's high
		// score into save data, asks the game controller to create ranking data, and sends only
		// when the score differs from the error value.
		if (!string.IsNullOrEmpty(SaveData.SystemSaveData.UserName)) {
			
			SaveData.SystemSaveData.CurrentRankingPoint = App.GameControl.RankingHighScore;
			App.GameControl.SendMessage("OnRequestCreateRankingData");
			if (SaveData.SystemSaveData.CurrentRankingPoint != RankingController.ERROR_SCORE) {
				App.Ranking.sendData();
			}	
		}

		Debug.Log("data2");
		if (!string.IsNullOrEmpty(SaveData.SystemSaveData.UserName)) {
			
			SaveData.SystemSaveData.CurrentRankingPoint2 = App.GameControl.RankingHighScore2;
			App.GameControl.SendMessage("OnRequestCreateRankingData");
			if (SaveData.SystemSaveData.CurrentRankingPoint2 != RankingController.ERROR_SCORE) {
				App.Ranking.sendDataHard();
			}	
		}

		Debug.Log("data2 end");

		Transform grid_transform = transform.FindChild("DraggablePanel/Grid");

		if(grid_transform != null){
			// 生成
			for(int i = 0; i < RANKING_LIST_NUM; ++i){
				// Panelを生成
				GameObject ranking_panel = NGUITools.AddChild(grid_transform.gameObject, m_RankingPanel_Prefab);
				if(ranking_panel != null){
					// D2 formatting gives Item_00 to Item_99, so the rows keep their index order
					// when the grid sorts by name.
					ranking_panel.name = "Item_" + i.ToString("D2");
					UIRankingPanel panel_controller = ranking_panel.GetComponent<UIRankingPanel>();
					m_RankingPanelList[i] = panel_controller;
				}
			}
			
			Transform draggable_panel_transform = transform.FindChild("DraggablePanel");
			if( draggable_panel_transform != null){
				m_DraggablePanel = draggable_panel_transform.gameObject.GetComponent<UIDraggablePanel>();
				if(m_DraggablePanel != null){
					// Captured before any list is shown, so these are the top-of-list values that
					// ResetRankingDisp returns to.
					m_OriginalClippingCenter_y = m_DraggablePanel.panel.clipRange.y;
					m_OriginalLocalPosition_y = m_DraggablePanel.transform.localPosition.y;
					if(m_DraggablePanel.verticalScrollBar != null && m_DraggablePanel.horizontalScrollBar != null){
				
						m_DraggablePanel.UpdateScrollbars(true);
						m_DraggablePanel.verticalScrollBar.scrollValue = 0.0f;
					
					}

				}
			}
			
			m_UIGrid = grid_transform.gameObject.GetComponent<UIGrid>();
			if(m_UIGrid != null){
				// All 100 rows are laid out once before being hidden; ChangeRankingMode
				// repositions again whenever the visible rows change.
				m_UIGrid.Reposition();
			}
			
			foreach(UIRankingPanel panel in m_RankingPanelList){
				// 一時Staticにしておいて座標系をキャッシュさせる
				panel.gameObject.isStatic = true;
				NGUITools.SetActive(panel.gameObject, false);
			}
		}
		Transform my_panel_transform = transform.FindChild("Panel Middle/Icon");
 
		if(my_panel_transform != null){
			for(int i = 0; i < (int)SaveData.TRACK_RECORD.MAX_NUM; ++i){
				m_MyTrackRecords[i] = my_panel_transform.FindChild("Sprite (rank_" + i.ToString("D2") + ")").gameObject;
				if(m_MyTrackRecords[i] != null){
					// Icons start hidden; UpdateRanking, ChangeText and ChangeTextHard show the
					// one for the saved track record.
					NGUITools.SetActive(m_MyTrackRecords[i], false);
				}
			}
		}
		NormalSprite = m_NormalLabel.GetComponent<UISprite>();
		HardSprite = m_HardLabel.GetComponent<UISprite>();

	}
	
	
	
	void OnPushClose()
	{
		OnButtonPush(() =>
		{
			App.UI.FadeOut(() => {
				App.State.Change(ApplicationManager.STATE.MENU);
				Close();
				App.UI.FadeIn(() => {
					ButtonLock = false;
				});
			});
		
		});
	}

	/// <summary>
	/// Stores the normal-mode data, refreshes the player's name, rank and score labels and fills
	/// the rows from the weekly list.
	/// </summary>
	public void UpdateRanking(ref RankingData my_rank_data ,List<RankingData> weekly_list ,List<RankingData> top_100_list ,List<RankingData> my_list , int total_count)
	{
		m_MyRankingData				= my_rank_data;
		m_WeeklyRankingList			= weekly_list;
		m_Top100RankingList			= top_100_list;
		m_MyRankingList				= my_list;

		// 自分у݂̐F16i
		string red		= ((int)(m_MyScoreColor.r * 255)).ToString("X2");
		string green	= ((int)(m_MyScoreColor.g * 255)).ToString("X2");
		string blue		= ((int)(m_MyScoreColor.b * 255)).ToString("X2");
		string colorSelf = "["+red + green + blue+"]";

		// 自分の情報を更新
		m_MyNameLabel.text = App.UI.GetCommonMessage(Message.Common_msg.NAME)+ " " + colorSelf + SaveData.SystemSaveData.UserName+"[-]";
		// ランキングデータが存在しない場合
		if(my_rank_data.rank > 0 && 10000 > my_rank_data.rank){
			// Ranks from 1 to 9999 show the number and the rank suffix; 0, negative ranks and
			// ranks of 10000 or more, e.g. 12000, show OUT OF RANGE.
			m_MyRankLabel.text = App.UI.GetCommonMessage(Message.Common_msg.RANK)+" " +colorSelf + my_rank_data.rank.ToString() + App.UI.GetCommonMessage(Message.Common_msg.RANKING_RANK) + "[-]";
		}
		else{
			m_MyRankLabel.text = App.UI.GetCommonMessage(Message.Common_msg.RANK)+string.Empty +colorSelf + "OUT OF RANGE" + "[-]";
		}
		// The score label follows the current mode, while the rank always comes from the
		// normal-mode record passed in.
		if (rankingMode == 0) {
			m_MyHighScoreLabel.text = "SCORE : " + colorSelf + SaveData.SystemSaveData.CurrentRankingPoint + "[-]";
		} else {
			m_MyHighScoreLabel.text = "SCORE : " + colorSelf + SaveData.SystemSaveData.CurrentRankingPoint2 + "[-]";
		}

		// 自分のトラックレコードアイコンを足す
		if((int)SaveData.SystemSaveData.TrackRecord > -1 && (int)SaveData.SystemSaveData.TrackRecord < (int)SaveData.TRACK_RECORD.MAX_NUM && m_MyTrackRecords[(int)SaveData.SystemSaveData.TrackRecord] != null) {		
			// The saved record is checked against 0 to MAX_NUM-1 before indexing, so an
			// out-of-range value shows no icon.
			NGUITools.SetActive(m_MyTrackRecords[(int)SaveData.SystemSaveData.TrackRecord], true);
		}

		ChangeRankingMode(weekly_list);

	}

	/// <summary>
	/// Only stores the hard-mode data; labels are drawn by ChangeTextHard and rows by the tab
	/// handlers.
	/// </summary>
	public void UpdateRanking2(ref RankingData my_rank_data ,List<RankingData> weekly_list ,List<RankingData> top_100_list ,List<RankingData> my_list , int total_count)
	{
		m_MyRankingDataHard				= my_rank_data;
		m_WeeklyRankingListHard			= weekly_list;
		m_Top100RankingListHard			= top_100_list;
		m_MyRankingListHard				= my_list;
	}

	/// <summary>
	/// Redraws the player labels from the stored normal-mode record, so UpdateRanking must have set
	/// m_MyRankingData first.
	/// </summary>
	public void ChangeText()
	{
	
		// 自分у݂̐F16i
		string red		= ((int)(m_MyScoreColor.r * 255)).ToString("X2");
		string green	= ((int)(m_MyScoreColor.g * 255)).ToString("X2");
		string blue		= ((int)(m_MyScoreColor.b * 255)).ToString("X2");
		string colorSelf = "["+red + green + blue+"]";
		
		// 自分の情報を更新
		// ランキングデータが存在しない場合
		if(m_MyRankingData.rank > 0 && 10000 > m_MyRankingData.rank){
			m_MyRankLabel.text = App.UI.GetCommonMessage(Message.Common_msg.RANK)+" " +colorSelf + m_MyRankingData.rank.ToString() + App.UI.GetCommonMessage(Message.Common_msg.RANKING_RANK) + "[-]";
		}
		else{
			m_MyRankLabel.text = App.UI.GetCommonMessage(Message.Common_msg.RANK)+string.Empty +colorSelf + "OUT OF RANGE" + "[-]";
		}
		m_MyHighScoreLabel.text = "SCORE : " + colorSelf + SaveData.SystemSaveData.CurrentRankingPoint + "[-]";
		
		// 自分のトラックレコードアイコンを足す
		if((int)SaveData.SystemSaveData.TrackRecord > -1 && (int)SaveData.SystemSaveData.TrackRecord < (int)SaveData.TRACK_RECORD.MAX_NUM && m_MyTrackRecords[(int)SaveData.SystemSaveData.TrackRecord] != null) {		
			NGUITools.SetActive(m_MyTrackRecords[(int)SaveData.SystemSaveData.TrackRecord], true);
		}
		
	
	}
	
	/// <summary>
	/// Hard-mode counterpart of ChangeText: it reads m_MyRankingDataHard, set by UpdateRanking2,
	/// and the second stored score.
	/// </summary>
	public void ChangeTextHard()
	{
	
		// 自分у݂̐F16i
		string red		= ((int)(m_MyScoreColor.r * 255)).ToString("X2");
		string green	= ((int)(m_MyScoreColor.g * 255)).ToString("X2");
		string blue		= ((int)(m_MyScoreColor.b * 255)).ToString("X2");
		string colorSelf = "["+red + green + blue+"]";
		
		// 自分の情報を更新
		// ランキングデータが存在しない場合
		if(m_MyRankingDataHard.rank > 0 && 10000 > m_MyRankingDataHard.rank){
			m_MyRankLabel.text = App.UI.GetCommonMessage(Message.Common_msg.RANK)+" " +colorSelf + m_MyRankingDataHard.rank.ToString() + App.UI.GetCommonMessage(Message.Common_msg.RANKING_RANK) + "[-]";
		}
		else{
			m_MyRankLabel.text = App.UI.GetCommonMessage(Message.Common_msg.RANK)+string.Empty +colorSelf + "OUT OF RANGE" + "[-]";
		}
		m_MyHighScoreLabel.text = "SCORE : " + colorSelf + SaveData.SystemSaveData.CurrentRankingPoint2 + "[-]";
		
		// 自分のトラックレコードアイコンを足す
		if((int)SaveData.SystemSaveData.TrackRecord > -1 && (int)SaveData.SystemSaveData.TrackRecord < (int)SaveData.TRACK_RECORD.MAX_NUM && m_MyTrackRecords[(int)SaveData.SystemSaveData.TrackRecord] != null) {		
			NGUITools.SetActive(m_MyTrackRecords[(int)SaveData.SystemSaveData.TrackRecord], true);
		}
		
		
	}

	/// <summary>
	/// A null list leaves the rows unchanged. Otherwise rows at index list.Count and above are
	/// hidden; e.g. a 30-entry list shows Item_00 to Item_29 and hides the other 70.
	/// </summary>
	private void ChangeRankingMode(List<RankingData> list)
	{
		if(list == null){
			return;
		}

		for(int i = 0; i < RANKING_LIST_NUM; ++i){
			m_RankingPanelList[i].gameObject.isStatic = false;
				if(list.Count <= i){
				// Panelを無効化
				NGUITools.SetActive(m_RankingPanelList[i].gameObject, false);
			}
			else{
				// Panelを有効化
				NGUITools.SetActive(m_RankingPanelList[i].gameObject, true);

				SaveData.TRACK_RECORD track_record = SaveData.TRACK_RECORD.NONE;
				int iRecord;
				// A track record that does not parse as an integer falls back to NONE, so the row
				// shows no icon.
				if (int.TryParse(list[i].track_record, out iRecord)) {
					track_record = (SaveData.TRACK_RECORD)iRecord;
				}
				// 自分のデータかどうか
				bool is_mine = false;
				// A row counts as the player's only when both its name and its score match the
				// record for the current mode.
				if(rankingMode==0){
					is_mine =(list[i].name == m_MyRankingData.name && list[i].score == m_MyRankingData.score);
				}
				else{
					is_mine =(list[i].name == m_MyRankingDataHard.name && list[i].score == m_MyRankingDataHard.score);
				}
				
				m_RankingPanelList[i].SetRankScore(list[i].rank, list[i].name , list[i].score , track_record ,is_mine );
			}
		}

		// The grid is repositioned while the rows are non-static, and only then are they marked
		// static again.
		m_UIGrid.Reposition();
		for(int i = 0; i < RANKING_LIST_NUM; ++i){
			m_RankingPanelList[i].gameObject.isStatic = true;
		}
		
	}

	/// <summary>
	/// Deselects all three tabs and scrolls back to the top by restoring both the panel's local Y
	/// and its clip centre Y saved in Start.
	/// </summary>
	private void ResetRankingDisp()
	{
		m_WeeklyButton.SetActiveButton(false);
		m_MyRankingButton.SetActiveButton(false);
		m_TopLankerButton.SetActiveButton(false);

		m_DraggablePanel.transform.localPosition = new Vector3(
			m_DraggablePanel.transform.localPosition.x,
			m_OriginalLocalPosition_y,
			m_DraggablePanel.transform.localPosition.z
		);
		
		
		m_DraggablePanel.panel.clipRange = new Vector4(
			m_DraggablePanel.panel.clipRange.x,
			m_OriginalClippingCenter_y,
			m_DraggablePanel.panel.clipRange.z,
			m_DraggablePanel.panel.clipRange.w
		);

	}
		  
	
	/// <summary>
	/// Requests normal-mode data, switches the mode and brings the normal label sprite in front by
	/// giving it the higher depth.
	/// </summary>
	private void OnPushNormal()
	{
		App.Ranking.getData();
		rankingMode = 0;
		NormalSprite.depth = 2;
		HardSprite.depth = 1;
	}

	private void OnPushHard()
	{
		App.Ranking.getDataHard();
		rankingMode = 1;
		NormalSprite.depth = 1;
		HardSprite.depth = 2;
	}

	
	
	/// <summary>
	/// Each tab handler resets the scroll position, marks its own tab as selected and fills the
	/// rows from its list for the current mode.
	/// </summary>
	private void OnPushMyRanking()
	{
		ResetRankingDisp();
		m_MyRankingButton.SetActiveButton(true);
		ChangeRankingMode(rankingMode == 0 ? m_MyRankingList : m_MyRankingListHard);
	}
	
	
	private void OnPushWeeklyRanking()
	{
		ResetRankingDisp();
		m_WeeklyButton.SetActiveButton(true);
		ChangeRankingMode(rankingMode == 0 ? m_WeeklyRankingList : m_WeeklyRankingListHard);
	}
	

	
	
	private void OnPushTopRankerRanking()
	{
		ResetRankingDisp();
		m_TopLankerButton.SetActiveButton(true);
		ChangeRankingMode(rankingMode == 0 ? m_Top100RankingList : m_Top100RankingListHard);
	}
	
}
