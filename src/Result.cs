/*
 * Result screen. Update waits for the "ResultState" pref to become 1, then runs OnInit and OnStart
 * once. OnStart reads Stage and Score from PlayerPrefs and shows the score. On a new stage high
 * score it saves the record, submits it to the ranking when a user name exists, and plays the
 * record and ribbon animations; in the tutorial (stage 0) it always plays them. It then records
 * clears and unlocks, chooses which button to show, and calls Rank. Rank reveals stars by score
 * through delayed Invoke callbacks.
 */
using UnityEngine;

public class Result : MonoBehaviour {

	public GameObject	NewRecord;
	public GameObject	NewRecord2;
	public GameObject	Score;
	public GameObject[]	Button;
	public GameObject[] Ribbon;
	public GameObject Unlock;
	public GameObject UnlockFade;
	public GameObject Fire;

	private int		score;
	private int		hisocre;
	private UILabel	label;
	private int		count;
	private UISprite sprite;
	
	public GameObject[] stars;
	public GameObject[] starsEffect;
	private UISprite Sprite1;
	private UISprite Sprite2;
	
	/// <summary>
	/// Set when the unlock panel opens; while true, Effect2 to Effect5 skip their star sound.
	/// </summary>
	private bool unlockFlag;
	/// <summary>
	/// A first stage-1 result at or above this score sets IsNormalClear and opens the unlock panel.
	/// </summary>
	private int UnLockScore = 500;
	
	/// <summary>
	/// Re-enables ribbons 1, 2, 4, 5 and Fire before each run, because RibbonFalse and FireFalse
	/// hide them after the previous result.
	/// </summary>
	private void OnInit() {
		Ribbon [5].SetActive (true);
		Ribbon [4].SetActive (true);
		Ribbon [1].SetActive (true);
		Ribbon [2].SetActive (true);
		Fire.SetActive (true);
	}
	// Use this for initialization
	private void OnStart() {
		unlockFlag = false;
		string stageHiScore;
		// Only stage 2 reads "ExHighScore"; stages 1 and 0 and any other value read "HiScore".
		if (PlayerPrefs.GetInt ("Stage") == 1) {
			stageHiScore = "HiScore";
		} else if (PlayerPrefs.GetInt ("Stage") == 2) {
			stageHiScore = "ExHighScore";
		} else {
			stageHiScore = "HiScore";
		}

		score = PlayerPrefs.GetInt ("Score",0);
		Score.GetComponent<UILabel> ().text = score.ToString ();

		// レビュー
		if(PlayerPrefs.GetInt("REVIEW_FLAG",0)==0 && score > 200){
			// The flag is written before the prompt so the review request is made once per
			// install.
			PlayerPrefs.SetInt("REVIEW_FLAG",1);
			Native.goReview();
		}
		
		Sprite1 = NewRecord.GetComponent<UISprite>();
		Sprite2= NewRecord2.GetComponent<UISprite>();
		
		//ハイスコアの時のみリボンとアニメ
		if(score > PlayerPrefs.GetInt (stageHiScore) || PlayerPrefs.GetInt ("Stage") == 0){
			// The tutorial always takes this branch, uses the Clear ribbon sprites and saves no
			// high score; other stages get here only by beating their record.
			if( PlayerPrefs.GetInt ("Stage") == 0){
				Ribbon [0].GetComponent<UISprite> ().spriteName = "Clear_Ribbon1";
				Ribbon [1].GetComponent<UISprite> ().spriteName = "Clear_Ribbon4";
				Ribbon [2].GetComponent<UISprite> ().spriteName = "Clear_Ribbon3";
				Ribbon [3].GetComponent<UISprite> ().spriteName = "Clear_Ribbon2";
				Ribbon [4].GetComponent<UISprite> ().spriteName = "Clear_Ribbon4";
				Ribbon [5].GetComponent<UISprite> ().spriteName = "Clear_Ribbon3";
			}else{
				Ribbon [0].GetComponent<UISprite> ().spriteName = "Result_Ribbon1";
				Ribbon [1].GetComponent<UISprite> ().spriteName = "Result_Ribbon3";
				Ribbon [2].GetComponent<UISprite> ().spriteName = "Result_Ribbon4";
				Ribbon [3].GetComponent<UISprite> ().spriteName = "Result_Ribbon2";
				Ribbon [4].GetComponent<UISprite> ().spriteName = "Result_Ribbon3";
				Ribbon [5].GetComponent<UISprite> ().spriteName = "Result_Ribbon4";
				// Stage 1 stores the record locally and in RankingHighScore. Upload needs a
				// non-empty UserName and a point other than ERROR_SCORE. The create-ranking
				// message is sent before that check, so it still goes out for an error score.
				if (PlayerPrefs.GetInt ("Stage") == 1) {
					PlayerPrefs.SetInt ("HiScore", score);
					App.GameControl.RankingHighScore = score;
					
					if (!string.IsNullOrEmpty (SaveData.SystemSaveData.UserName)) {
						SaveData.SystemSaveData.CurrentRankingPoint = App.GameControl.RankingHighScore;
						App.GameControl.SendMessage ("OnRequestCreateRankingData");
						//エラーデータ以外ならサーバーに送信
						if (SaveData.SystemSaveData.CurrentRankingPoint != RankingController.ERROR_SCORE) {
							App.Ranking.sendData ();
						}
					}
				} else if (PlayerPrefs.GetInt ("Stage") == 2) {
					// Stage 2 mirrors stage 1 with the ExHighScore key, the second ranking point
					// and sendDataHard.
					PlayerPrefs.SetInt ("ExHighScore", score);
					App.GameControl.RankingHighScore2 = score;
					
					if (!string.IsNullOrEmpty (SaveData.SystemSaveData.UserName)) {
						SaveData.SystemSaveData.CurrentRankingPoint2 = App.GameControl.RankingHighScore2;
						App.GameControl.SendMessage ("OnRequestCreateRankingData");
						//エラーデータ以外ならサーバーに送信
						if (SaveData.SystemSaveData.CurrentRankingPoint2 != RankingController.ERROR_SCORE) {
							App.Ranking.sendDataHard ();
						}
					}
				}
			}


			
			// Both record labels start at three times their size and shrink to normal over 1 s.
			NewRecord.SetActive(true);
			NewRecord.transform.localScale = new Vector3(3, 3, 1);
			iTween.ScaleTo(NewRecord,iTween.Hash("x", 1f, "y", 1f, "time", 1f));
			NewRecord2.SetActive(true);
			NewRecord2.transform.localScale = new Vector3(3, 3, 1);
			iTween.ScaleTo(NewRecord2,iTween.Hash("x", 1f, "y", 1f, "time", 1f));

			//リボン演出
			float ribbonTime = 0.8f;
			// Ribbons 1 and 4 flatten vertically and ribbons 2 and 5 narrow horizontally, to 0.001
			// over 0.8 s after a 0.2 s delay, so they finish at 1.0 s. RibbonFalse at 1.2 s hides
			// them after that; ribbons 0 and 3 stay.
			Ribbon[1].transform.localScale = new Vector3(300,145,1);
			iTween.ScaleTo(Ribbon[1], iTween.Hash ("y", 0.001f, "time", ribbonTime, "delay", 0.2f, "easetype", iTween.EaseType.linear));
			Ribbon [2].transform.localScale = new Vector3(214,208,1);
			iTween.ScaleTo(Ribbon [2], iTween.Hash ("x", 0.001f,"time", ribbonTime, "delay", 0.2f, "easetype", iTween.EaseType.linear));

			Ribbon[4].transform.localScale = new Vector3(300,145,1);
			iTween.ScaleTo(Ribbon[4], iTween.Hash ("y", 0.001f,"time", ribbonTime,"delay", 0.2f, "easetype", iTween.EaseType.linear));
			Ribbon[5].transform.localScale = new Vector3(214,208,1);
			iTween.ScaleTo(Ribbon[5], iTween.Hash ("x", 0.001f,"time", ribbonTime, "delay", 0.2f, "easetype", iTween.EaseType.linear));

			Invoke ("RibbonFalse", 1.2f);
		}
		else{
			NewRecord.SetActive(false);
			NewRecord2.SetActive(false);
		}
		
		// Marks the tutorial cleared once.
		if (PlayerPrefs.GetInt ("Stage") == 0 && PlayerPrefs.GetInt ("isTutorialClear") == 0)
			PlayerPrefs.SetInt ("isTutorialClear",1);
			
		// The one-time unlock needs stage 1, no earlier clear and a score of at least 500: 499
		// does not unlock, 500 does.
		if (PlayerPrefs.GetInt ("Stage") == 1 && PlayerPrefs.GetInt ("IsNormalClear") == 0 && score >= UnLockScore) {
			PlayerPrefs.SetInt ("IsNormalClear",1);
			OnUnlock ();
			unlockFlag = true;
		}
		// After the tutorial, Stage is saved as 1 so the next play is the normal stage, and
		// Button[0] shows instead of Button[1]. The score passed to Rank becomes 1000, above every
		// threshold, so all five stars appear.
		if (PlayerPrefs.GetInt ("Stage") == 0) {
			PlayerPrefs.SetInt ("Stage",1);
			PlayerPrefs.Save ();
			Button [0].SetActive (true);
			Button [1].SetActive (false);

			score = 1000;
		}
		else {
			Button [1].SetActive (true);
			Button [0].SetActive (false);
		}

		Rank (score);
	}
	
	void RibbonFalse(){
		Ribbon [5].SetActive (false);
		Ribbon [4].SetActive (false);
		Ribbon [1].SetActive (false);
		Ribbon [2].SetActive (false);
	}
	
	/// <summary>
	/// Star 0 always appears; stars 1 to 4 need at least 100, 200, 300 and 500, each nested in the
	/// one before and delayed a further 0.3 s. A score of 250 shows stars 0, 1 and 2. Each star
	/// grows from 0.01 to 50 over 2 s and spins five turns in 1 s.
	/// </summary>
	void Rank(int score){
		float scale = 50;
		float rota = 5;
		
		stars[0].transform.localScale = new Vector3(0.01f,0.01f,0.01f);
		stars[1].transform.localScale = new Vector3(0.01f,0.01f,0.01f);
		stars[2].transform.localScale = new Vector3(0.01f,0.01f,0.01f);
		stars[3].transform.localScale = new Vector3(0.01f,0.01f,0.01f);
		stars[4].transform.localScale = new Vector3(0.01f,0.01f,0.01f);
		
		stars[1].SetActive(false);
		stars[2].SetActive(false);
		stars[3].SetActive(false);
		stars[4].SetActive(false);
		
		iTween.ScaleTo(stars[0],iTween.Hash("x", scale, "y", scale, "time", 2f));
		iTween.RotateTo(stars[0],iTween.Hash("z", 360f * rota, "time", 1f));
		
		// The first star's sound plays even while unlockFlag is set.
		GameObject.Find("newSEController").SendMessage("sound");
		starsEffect[0].SetActive(true);
		Invoke("EffectFalse1", 0.6f);
		
		if(score >= 100){
			// This second review prompt uses its own "isReview" key and also needs more than three
			// plays.
			if(PlayerPrefs.GetInt("isReview",0) == 0 && SaveData.SystemSaveData.PlayCount > 3){
				PlayerPrefs.SetInt("isReview",1);
				Native.goReview();
			}
			stars[1].SetActive(true);
			iTween.ScaleTo(stars[1],iTween.Hash("x", scale, "y", scale, "time", 2f, "delay", 0.3f));
			iTween.RotateTo(stars[1],iTween.Hash("z", 360f * rota, "time", 1f, "delay", 0.3f));
			
			// Each Invoke delay equals that star's tween delay, so its effect appears as the star
			// starts.
			Invoke("Effect2", 0.3f);
			
			if(score >= 200){
				stars[2].SetActive(true);
				iTween.ScaleTo(stars[2],iTween.Hash("x", scale, "y", scale, "time", 2f, "delay", 0.6f));
				iTween.RotateTo(stars[2],iTween.Hash("z", 360f * rota, "time", 1f, "delay", 0.6f));
				
				Invoke("Effect3", 0.6f);
				
				if(score >= 300){
					stars[3].SetActive(true);
					iTween.ScaleTo(stars[3],iTween.Hash("x", scale, "y", scale,  "time", 2f, "delay", 0.9f));
					iTween.RotateTo(stars[3],iTween.Hash("z", 360f * rota, "time", 1f, "delay", 0.9f));
					
					Invoke("Effect4", 0.9f);
					
					if(score >= 500){
						stars[4].SetActive(true);
						iTween.ScaleTo(stars[4],iTween.Hash("x", scale, "y", scale,  "time", 2f, "delay", 1.2f));
						iTween.RotateTo(stars[4],iTween.Hash("z", 360f * rota, "time", 1f, "delay", 1.2f));
						
						Invoke("Effect5", 1.2f);
					}
				}
			}
		}	
	}
	
	/// <summary>
	/// Effect2 to Effect5 share one pattern: optional sound, then the matching effect shown for 0.6
	/// s until its EffectFalse callback hides it.
	/// </summary>
	private void Effect2(){
		if(!unlockFlag)
			GameObject.Find("newSEController").SendMessage("sound");
		starsEffect[1].SetActive(true);
		Invoke("EffectFalse2", 0.6f);
	}
	
	private void Effect3(){
		if(!unlockFlag)
			GameObject.Find("newSEController").SendMessage("sound");
		starsEffect[2].SetActive(true);
		Invoke("EffectFalse3", 0.6f);
	}
	
	private void Effect4(){
		if(!unlockFlag)
			GameObject.Find("newSEController").SendMessage("sound");
		starsEffect[3].SetActive(true);
		Invoke("EffectFalse4", 0.6f);
	}
	
	private void Effect5(){
		if(!unlockFlag)
			GameObject.Find("newSEController").SendMessage("sound");
		starsEffect[4].SetActive(true);
		Invoke("EffectFalse5", 0.6f);
	}
	private void EffectFalse1(){
		starsEffect[0].SetActive(false);
	}
	
	private void EffectFalse2(){
		starsEffect[1].SetActive(false);
	}
	
	private void EffectFalse3(){
		starsEffect[2].SetActive(false);
	}
	
	private void EffectFalse4(){
		starsEffect[3].SetActive(false);
	}
	
	private void EffectFalse5(){
		starsEffect[4].SetActive(false);
	}

	// Update is called once per frame
	void Update () {
		// ResultState is a one-shot trigger. It is reset before OnInit and OnStart, so the result
		// runs once each time it is set to 1.
		if (PlayerPrefs.GetInt ("ResultState") == 1) {
			PlayerPrefs.SetInt ("ResultState",0);
			OnInit ();
			OnStart ();
		}
	}
	
	/// <summary>
	/// The unlock panel grows from 0.001 to full size over 0.5 s; Fire is hidden 1 s later.
	/// </summary>
	public void OnUnlock(){
		Unlock.SetActive (true);
		UnlockFade.SetActive (true);
		UnlockFade.transform.localScale = new Vector3 (0.001f, 0.001f, 1f);
		iTween.ScaleTo (UnlockFade,iTween.Hash ("x",1f,"y",1f,"time",0.5f));
		Invoke ("FireFalse",1f);
	}

	void FireFalse(){
		Fire.SetActive (false);
	}

	void onUnlockBack(){
		// This reverses OnUnlock: the panel shrinks over 0.2 s and UnlockFalse hides both objects
		// just as the shrink ends.
		iTween.ScaleTo (UnlockFade, iTween.Hash ("x",0.001f,"y",0.001f,"time",0.2f));
		Invoke ("UnlockFalse", 0.2f);
	}
	
	void UnlockFalse(){
		Unlock.SetActive (false);
		UnlockFade.SetActive (false);
	}
}
