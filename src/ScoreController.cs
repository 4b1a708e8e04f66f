using UnityEngine;


public class ScoreController : MonoBehaviour {

	//表示用オブジェクトを取ってくれる
	private UILabel score_lb = null;
	private bool isPause ;
	private bool isPlaying ;

	//取得時間を蓄積
	public static int time = 0;
	// Coins taken this run, added on top of the distance.
	private static int coinBonus = 0;

	public Transform player1;


	void Start(){
		isPlaying = false;
		// Starts paused and not playing until setIsPlaying is received.
		isPause = true;//生成される前に停止すると
		time = 0;
		if(GameObject.Find ("Score") != null) {
			score_lb = GameObject.Find ("Score").GetComponent<UILabel>();
		}

	}
	
	void FixedUpdate(){

		if(GameController.CheckPause() == false && isPlaying == true)
		{
			if(player1 == null)
			{
				// Looks the player up by path until it exists; the score updates only from the
				// next step after it is found.
				player1 = GameObject.Find("/Game/Stage/Player1") == null ? null : GameObject.Find("/Game/Stage/Player1").transform;
			}
			else
			{
				// The score is rebuilt every step: loops times 100 plus x plus 50, plus the coins.
				time = MapGenerator.loopNum*100 + (int)player1.transform.position.x + 50 + coinBonus;
				score_lb.text = time.ToString("F0");
			}

		}
	}

	void Update()
	{
	}

	void init(){
		time = 0;
		coinBonus = 0;
		// Throws when no Score object exists.
		score_lb = GameObject.Find ("Score").GetComponent<UILabel>();	
		score_lb.text = time.ToString("F0");

	}

	public static void getCoin(){
		time += 50;
		coinBonus += 50;
	}

	//ここだけほかクラスでダメなのでごまかしで
	void setIsPause(bool isPause_)
	{
		isPause = isPause_;
	}
	
	/// <summary>
	/// Private and not called here, so it can only be reached by name, for example through
	/// SendMessage.
	/// </summary>
	void setIsPlaying(bool isPlaying_)
	{
		isPlaying = isPlaying_;
	}
}
