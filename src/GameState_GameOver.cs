/*
 * Builds the game-over screen when the state is entered, reading the stage, score and high scores
 * from PlayerPrefs. It picks which button to show, records and animates a new high score, and
 * unlocks the next mode when its condition is met. It then animates one to five rank stars
 * according to the score. Sparkles for stars after the first are timed with Invoke, and their
 * sound is muted while an unlock scene is loading. The button handlers load scenes by name.
 */
using UnityEngine;

public class GameState_GameOver : State<GameController>
{
	public GameObject NewRecord;
	public GameObject NewRecord2;
	public GameObject Score;
	public GameObject Particle;
	public GameObject[] Button;
	public GameObject[] Ribbon;
	
	private int score;
	private int hisocre;
	/// <summary>
	/// Minimum stage 1 score that sets IsNormalClear and loads the UnLock scene.
	/// </summary>
	private int UnLockScore = 500;
	private UILabel label;
	
	private int count;
	private UISprite sprite;
	public GameObject[] stars;
	public GameObject[] starsEffect;
	private UISprite Sprite1;
	private UISprite Sprite2;
	/// <summary>
	/// Set when an unlock scene is loaded in OnEnter; the delayed star effects then skip their
	/// sound.
	/// </summary>
	private bool unlockFlag;

	private bool m_Flag;

	public override void OnEnter(){
		PlayerPrefs.SetInt("Playing", 0);
		m_Flag = false;
		Debug.Log("game over");
		unlockFlag = false;
		string stageHiScore;
		// Stages 1 and 2 compare against different high-score keys and show Button[1]. Any other
		// stage, including the tutorial stage 0, shows Button[0] and uses the HiScore key.
		if(PlayerPrefs.GetInt("Stage") == 1)
		{
			stageHiScore = "HiScore";
			Button[0].active = false;
			Button[1].active = true;
		}
		else if(PlayerPrefs.GetInt("Stage") == 2)
		{
			stageHiScore = "ExHighScore";
			Button[0].active = false;
			Button[1].active = true;
		}
		else
		{
			stageHiScore = "HiScore";
			Button[0].active = true;
			Button[1].active = false;
		}
		score = PlayerPrefs.GetInt("Score", 0);
		label = GameObject.Find("EndScore").GetComponent<UILabel>();
		Sprite1 = NewRecord.GetComponent<UISprite>();
		Sprite2 = NewRecord2.GetComponent<UISprite>();
		// Stage 0 always takes this branch: it swaps the ribbon sprites and shows the record art
		// without saving a score. Other stages save only a strictly higher score; with a HiScore
		// of 300, a stage 1 score of 300 shows no record, while 301 saves and shows it.
		if(score > PlayerPrefs.GetInt(stageHiScore) || PlayerPrefs.GetInt("Stage") == 0)
		{
			if(PlayerPrefs.GetInt("Stage") == 0)
			{
				Ribbon[0].GetComponent<UISprite>().spriteName = "Clear_Ribbon1";
				Ribbon[1].GetComponent<UISprite>().spriteName = "Clear_Ribbon4";
				Ribbon[2].GetComponent<UISprite>().spriteName = "Clear_Ribbon3";
				Ribbon[3].GetComponent<UISprite>().spriteName = "Clear_Ribbon2";
				Ribbon[4].GetComponent<UISprite>().spriteName = "Clear_Ribbon4";
				Ribbon[5].GetComponent<UISprite>().spriteName = "Clear_Ribbon3";
			}
			else
			{
				PlayerPrefs.SetInt(stageHiScore, score);
			}
			NewRecord.active = true;
			// Both record images start scaled up and shrink to 360 over one second.
			NewRecord.transform.localScale = new Vector3(1080f, 1080f, 1f);
			iTween.ScaleTo(NewRecord, iTween.Hash("x", 360f, "y", 360f, "time", 1f));
			NewRecord2.active = true;
			NewRecord2.transform.localScale = new Vector3(801f, 441f, 1f);
			iTween.ScaleTo(NewRecord2, iTween.Hash("x", 360f, "y", 360f, "time", 1f));
			
			float sec = 0.8f;
			// Ribbons 1, 2, 4 and 5 collapse along one axis after 0.2 s and are destroyed at 1.2
			// s, when the 0.8 s tween has just ended; ribbons 0 and 3 stay.
			iTween.ScaleTo(Ribbon[1], iTween.Hash("y", 0.001f, "time", sec, "delay", 0.2f, "easetype", iTween.EaseType.linear));
			GameObject.Destroy(Ribbon[1], 1.2f);
			iTween.ScaleTo(Ribbon[2], iTween.Hash("x", 0.001f, "time", sec, "delay", 0.2f, "easetype", iTween.EaseType.linear));
			GameObject.Destroy(Ribbon[2], 1.2f);
			iTween.ScaleTo(Ribbon[4], iTween.Hash("y", 0.001f, "time", sec, "delay", 0.2f, "easetype", iTween.EaseType.linear));
			GameObject.Destroy(Ribbon[4], 1.2f);
			iTween.ScaleTo(Ribbon[5], iTween.Hash("x", 0.001f, "time", sec, "delay", 0.2f, "easetype", iTween.EaseType.linear));
			GameObject.Destroy(Ribbon[5], 1.2f);
			
		}
		else
		{
			NewRecord.active = false;
			NewRecord2.active = false;
		}
		
		
		// Each unlock happens only once, guarded by its PlayerPrefs flag, and its scene is loaded
		// additively on top of this one.
		if(PlayerPrefs.GetInt("Stage") == 0 && PlayerPrefs.GetInt("isTutorialClear") == 0)
		{
			PlayerPrefs.SetInt("isTutorialClear", 1);
			GameObject.Find("newSEController").SendMessage("sound2");
			UnityEngine.Application.LoadLevelAdditiveAsync("UnLockNormal");
			unlockFlag = true;
		}
		if(PlayerPrefs.GetInt("Stage") == 1 && PlayerPrefs.GetInt("IsNormalClear") == 0 && score >= UnLockScore)
		{
			PlayerPrefs.SetInt("IsNormalClear", 1);
			GameObject.Find("newSEController").SendMessage("sound2");
			UnityEngine.Application.LoadLevelAdditiveAsync("UnLock");
			unlockFlag = true;
		}
		
		// The tutorial is ranked as 1000, above every threshold, so it always shows all five
		// stars; this runs after the high-score check, so nothing stored changes.
		if(PlayerPrefs.GetInt("Stage") == 0)
		{
			score = 1000;
		}
		Rank(score);
	}

	public override void OnExit(){

	}
	
	void Update(){
		
		
	}
	
	/// <summary>
	/// Star 0 always appears, and each further star needs a higher score: 100, 200, 300 and 500.
	/// For a score of 250, stars 0 to 2 grow and spin with starts 0.3 s apart, and Effect2 and
	/// Effect3 fire at 0.3 and 0.6 s.
	/// </summary>
	void Rank(int score)
	{
		float sc = 50f;
		float rotNum = 5f;
		
		for(int i = 0; i < stars.Length; i++)
		{
			// Every star starts tiny, so stars that are not reached stay nearly invisible.
			stars[i].transform.localScale = new Vector3(.1f, .1f, .1f);
		}
		iTween.ScaleTo(stars[0], iTween.Hash("x", sc, "y", sc, "time", 2f));
		
		
		iTween.RotateTo(stars[0], iTween.Hash("z", 360f*rotNum, "time", 1f));
		
		
		GameObject.Find("newSEController").SendMessage("sound");
		starsEffect[0].active = true;
		GameObject.Destroy(starsEffect[0], 0.8f);
		if(score >= 100)
		{
			// 一定回数プレイしてたら レビューウィンドウだす
			if(SaveData.SystemSaveData.PlayCount > 3)
			{
				Native.goReview();	
			}
			iTween.ScaleTo(stars[1], iTween.Hash("x", sc, "y", sc, "time", 2f, "delay", .3f));
			iTween.RotateTo(stars[1], iTween.Hash("z", 360f*rotNum, "time", 1f, "delay", .3f));
			
			Invoke("Effect2", .3f);
			if(score >= 200)
			{
				iTween.ScaleTo(stars[2], iTween.Hash("x", sc, "y", sc, "time", 2f, "delay", .6f));
				iTween.RotateTo(stars[2], iTween.Hash("z", 360f*rotNum, "time", 1f, "delay", .6f));
				
				Invoke("Effect3", .6f);
				if(score >= 300)
				{
					iTween.ScaleTo(stars[3], iTween.Hash("x", sc, "y", sc, "time", 2f, "delay", .9f));
					iTween.RotateTo(stars[3], iTween.Hash("z", 360f*rotNum, "time", 1f, "delay", .9f));
					
					Invoke("Effect4", .9f);
					if(score >= 500)
					{
						iTween.ScaleTo(stars[4], iTween.Hash("x", sc, "y", sc, "time", 2f, "delay", 1.2f));
						iTween.RotateTo(stars[4], iTween.Hash("z", 360f*rotNum, "time", 1f, "delay", 1.2f));
						
						Invoke("Effect5", 1.2f);
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Effect2 to Effect5 each show and later destroy one sparkle, matching stars 1 to 4.
	/// </summary>
	void Effect2()
	{
		if(!unlockFlag)
		{
			GameObject.Find("newSEController").SendMessage("sound");
		}
		starsEffect[1].active = true;
		GameObject.Destroy(starsEffect[1], 0.8f);
	}
	void Effect3()
	{
		if(!unlockFlag)
		{
			GameObject.Find("newSEController").SendMessage("sound");
		}
		starsEffect[2].active = true;
		GameObject.Destroy(starsEffect[2], 0.8f);
	}
	void Effect4()
	{
		if(!unlockFlag)
		{
			GameObject.Find("newSEController").SendMessage("sound");
		}
		starsEffect[3].active = true;
		GameObject.Destroy(starsEffect[3], 0.8f);
	}
	void Effect5()
	{
		if(!unlockFlag)
		{
			GameObject.Find("newSEController").SendMessage("sound");
		}
		starsEffect[4].active = true;
		GameObject.Destroy(starsEffect[4], 0.8f);
	}
	
	void OnRetry()
	{
		// Reloading Play keeps the current Stage value, while OnPlay first sets it to 1.
		UnityEngine.Application.LoadLevel("Play");
	}
	void OnPlay()
	{
		PlayerPrefs.SetInt("Stage", 1);
		UnityEngine.Application.LoadLevel("Play");
	}
	void OnTitle()
	{
		UnityEngine.Application.LoadLevel("Title");
	}
	void OnShare()
	{
		// The share scene loads additively, leaving the result screen underneath.
		UnityEngine.Application.LoadLevelAdditiveAsync("Share");
	}
}
