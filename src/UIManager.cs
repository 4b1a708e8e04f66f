using UnityEngine;
using System.Collections;

/// <summary>
/// The app's screens, the fade over them and the texts they show.
/// </summary>
public class UIManager : MonoBehaviour
{
	private const float FADE_TIME = 0.5f;

	[SerializeField]
	private UISprite m_FadeSprite = null;
	[SerializeField]
	private UIRetryMenuBase m_GameOver = null;
	[SerializeField]
	private UIPauseMenu m_PauseMenu = null;
	[SerializeField]
	private UIHowTo m_HowTo = null;
	[SerializeField]
	private UIMenu m_Menu = null;
	[SerializeField]
	private UIDialog m_Dialog = null;
	[SerializeField]
	private UIRanking m_Ranking = null;
	[SerializeField]
	private UIRegisterRanking m_RegisterRanking = null;
	[SerializeField]
	private UIPrivacyPolicy m_PrivacyPolicy = null;
	[SerializeField]
	private UIRecommendApp m_RecommendApp = null;

	public UIRetryMenuBase GameOver { get { return m_GameOver; } }
	public UIPauseMenu PauseMenu { get { return m_PauseMenu; } }
	public UIHowTo HowTo { get { return m_HowTo; } }
	public UIMenu Menu { get { return m_Menu; } }
	public UIDialog Dialog { get { return m_Dialog; } }
	public UIRanking Ranking { get { return m_Ranking; } }
	public UIRegisterRanking RegisterRanking { get { return m_RegisterRanking; } }
	public UIPrivacyPolicy PrivacyPolicy { get { return m_PrivacyPolicy; } }
	public UIRecommendApp RecommendApp { get { return m_RecommendApp; } }

	public string GetCommonMessage(Message.Common_msg id)
	{
		return Message.Get(id);
	}

	public string GetGameMessage(Message.Game_msg id)
	{
		return Message.Get(id);
	}

	/// <summary>
	/// Shows the result screen with the given score; a clear shows as the tutorial's clear (clear ribbons, five stars).
	/// </summary>
	public void CreateResult(string value, int level, bool clear)
	{
		PlayerPrefs.SetInt("Score", int.Parse(value));
		if (clear)
		{
			PlayerPrefs.SetInt("Stage", 0);
		}
		PlayerPrefs.SetInt("ResultState", 1);
		m_GameOver.Open();
	}

	//----------------------------------------
	//  Fade (runs in real time, so it also works while the game is paused)

	public void DispFade(float alpha)
	{
		m_FadeSprite.alpha = alpha;
	}

	public void FadeIn(System.Action onComplete)
	{
		StartCoroutine(Fade(0.0f, onComplete));
	}

	public void FadeOut(System.Action onComplete)
	{
		StartCoroutine(Fade(1.0f, onComplete));
	}

	private IEnumerator Fade(float to, System.Action onComplete)
	{
		float from = m_FadeSprite.alpha;
		for (float time = 0.0f; time < FADE_TIME; time += Time.unscaledDeltaTime)
		{
			m_FadeSprite.alpha = Mathf.Lerp(from, to, time / FADE_TIME);
			yield return null;
		}
		m_FadeSprite.alpha = to;
		if (onComplete != null) { onComplete(); }
	}
}
