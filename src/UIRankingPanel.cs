/*
 * Draws one ranking row: a medal sprite for ranks 1 to 3 or a numbered label otherwise, the name
 * and score text, and at most one track record icon. On the player's own row, the name and score
 * are wrapped in a hex colour tag. The row's drag-panel component is cached in Awake and exposed
 * through a property.
 */
using UnityEngine;

/// <summary>
/// ランキング描画Panelの制御
/// </summary>
public class UIRankingPanel : MonoBehaviour
{
	/// <summary>
	/// Size of the icon array; a track_record value is used directly as an index into
	/// m_TrackRecords.
	/// </summary>
	private const int MAX_TRACK_RECORD_NUM = 11;
	
	[SerializeField]
	private	UILabel				m_NameLabel				= null;
	[SerializeField]
	private UILabel				m_ScoreLabel			= null;
	[SerializeField]
	private	GameObject			m_RankParentObject		= null;
	[SerializeField]
	private UILabel				m_RankLabel				= null;
	[SerializeField]
	private	UISprite			m_TopRankSprite			= null;
	[SerializeField]
	private	UISprite			m_SecondRankSprite		= null;
	[SerializeField]
	private UISprite			m_ThirdRankSprite		= null;
	[SerializeField]
	private UISprite[]			m_TrackRecords			= new UISprite[MAX_TRACK_RECORD_NUM];
	
	private	UIDragPanelContents m_DragPanelContents		= null;
	
	[SerializeField]
	private UnityEngine.Color m_MyScoreColor = Color.white;
	
	void Awake()
	{
		m_DragPanelContents = gameObject.GetComponent<UIDragPanelContents>();
	}
	
	/// <summary>
	/// 表示の更新
	/// </summary>
	/// <param name="rank">ランキング</param>
	/// <param name="name">名前</param>
	public void	SetRankScore(int rank, string name, string score, 
		SaveData.TRACK_RECORD track_record = SaveData.TRACK_RECORD.NONE, bool mine = false)
	{
		
		// All rank children are hidden first, so a reused row never keeps the medal or label from
		// its previous rank.
		NGUITools.SetActiveChildren(m_RankParentObject, false);
		Debug.Log(m_TopRankSprite.gameObject);

		switch(rank){
		case 1:
			NGUITools.SetActive(m_TopRankSprite.gameObject, true);
			break;
		case 2:
			NGUITools.SetActive(m_SecondRankSprite.gameObject, true);
			break;
		case 3:
			NGUITools.SetActive(m_ThirdRankSprite.gameObject, true);
			break;
		default:
			NGUITools.SetActive(m_RankLabel.gameObject, true);
			// Ranks below 1 also take this branch; rank 7, for example, shows 7 followed by the
			// common rank suffix.
			m_RankLabel.text = rank.ToString()+App.UI.GetCommonMessage(Message.Common_msg.RANKING_RANK);
			break;
		}
		
		// 自分の場合の色特殊化
		if(mine){

			
			// 色を16進文字列に変換
			int n_red	 = (int)(m_MyScoreColor.r * 255);
			int n_green	 = (int)(m_MyScoreColor.g * 255);
			int n_blue	 = (int)(m_MyScoreColor.b * 255);
			string red		= n_red.ToString("X2");
			string green	= n_green.ToString("X2");
			string blue		= n_blue.ToString("X2");
			string colorSelf = "["+red + green + blue+"]";
		
			
			// A colour of (1, 0.5, 0) becomes [FF7F00]: 0.5 * 255 = 127.5 truncates to 127, which
			// is 7F.
			m_NameLabel.text		= colorSelf + name+"[-]";
			m_ScoreLabel.text		= colorSelf + score+"[-]";

		}
		// それ以外
		else{
			m_NameLabel.text	= name;
			m_ScoreLabel.text	= score;
		}
		
	
		
		// Every icon is hidden on each call, so NONE leaves the row with no icon and a reused row
		// keeps no old one.
		foreach(UISprite sprite in m_TrackRecords){
			NGUITools.SetActive(sprite.gameObject, false);
		}
		// トラックレコードがある場合だけアクティブ化
		if(track_record != SaveData.TRACK_RECORD.NONE){
			NGUITools.SetActive(m_TrackRecords[(int)track_record].gameObject, true);
		}
		
		
	}
	
	// ドラッグパネルが隣接する生成物
	public UIDragPanelContents DragPanelContents
	{
		get
		{
			return m_DragPanelContents;
		}
	}
	
}
