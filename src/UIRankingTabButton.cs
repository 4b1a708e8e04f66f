/*
 * Shows a ranking tab as selected or not by toggling its on and off images, which are always
 * opposite; the label is shown in both states.
 */
using UnityEngine;

/// <summary>
/// ランキング画面のタブUIの制御
/// </summary>
public class UIRankingTabButton : MonoBehaviour {

	[SerializeField]
	private GameObject m_Label = null;
	[SerializeField]
	private GameObject m_OnButton = null;
	[SerializeField]
	private GameObject m_OffButton = null;

	public void	SetActiveButton( bool active )
	{
		
		NGUITools.SetActive( m_Label, true );
		NGUITools.SetActive( m_OnButton, active );
		NGUITools.SetActive( m_OffButton, !active );
	}
}
