/*
 * In-game score display. Start caches the two labels. Each frame, Update resets the high-score
 * display while the score label reads 0, and while NewRecord is hidden it swaps in NewRecord once
 * the score beats the stored high score. Stage 0 counts that high score as 0, so any positive
 * score shows NewRecord. OnPause pauses the first "Player"-tagged object's GameState_Play, sets
 * timeScale to 0 and loads the Pause scene additively.
 */
using UnityEngine;

public class Stage : MonoBehaviour {
	public GameObject Score;
	public GameObject HiScore;
	public GameObject NewRecord;
	private Renderer spritePlate;
	private UILabel uiScore;
	private UILabel uiHiScore;
		
	public void OnInit() {
		if (PlayerPrefs.GetInt ("IsTitle") == 1 && PlayerPrefs.GetInt ("Stage") != 0) {
			PlayerPrefs.SetInt("IsTitle",0);
		}

		string stageHiScore;
		if (PlayerPrefs.GetInt ("Stage") == 1) {
			stageHiScore = "HiScore";
		} else {
			stageHiScore = "ExHighScore";
		}

		uiHiScore.text =  "" + PlayerPrefs.GetInt (stageHiScore);
		NewRecord.SetActive(false);
		HiScore.SetActive(true);
	}
	// Use this for initialization
	void Start () {
		uiScore = Score.GetComponent<UILabel> ();
		uiHiScore = HiScore.GetComponent<UILabel> ();
	}
	
	// Update is called once per frame
	void Update () {
		// The score label must always hold an integer; int.Parse throws on anything else.
		if (int.Parse (uiScore.text) == 0) {
			OnInit();

		}
		
		if(NewRecord.active == false){
			string stageHiScore;
			if (PlayerPrefs.GetInt ("Stage") == 1) {
				stageHiScore = "HiScore";
			} else {
				stageHiScore = "ExHighScore";
			}

			int hiScore = PlayerPrefs.GetInt(stageHiScore);
			if(PlayerPrefs.GetInt ("Stage") == 0)
				hiScore = 0;

			if(int.Parse (uiScore.text) > hiScore){
				NewRecord.SetActive(true);
				HiScore.SetActive(false);
				// NewRecord scales to 260 by 34 over 1 s, then after 1.2 s shrinks to 0.8 of its
				// size.
				iTween.ScaleTo(NewRecord,iTween.Hash("x",260f, "y", 34f, "time", 1f));
				iTween.ScaleBy(NewRecord,iTween.Hash("x",0.8f, "y", 0.8f,  "time", 1f,"delay",1.2f));
			}
		}
	}
	
	void OnPause() {

		GameObject[] go = GameObject.FindGameObjectsWithTag ("Player");
		for(int i=0; i<1; i++) {
			go [i].GetComponent<GameState_Play> ().SetIsPause (true);
		}
		Time.timeScale = 0;
		Application.LoadLevelAdditiveAsync ("Pause");
	}
}
