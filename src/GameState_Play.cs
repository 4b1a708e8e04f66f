/*
 * Runs the play state of a two-player mirrored runner. On entry it finds or spawns both players,
 * resets the map, score and sliders, and then either opens the how-to panel and disables itself or
 * starts a one-second countdown. FixedUpdate moves player one along x by speed and sets player two
 * to the negated x. It also keeps the cameras on both players and, in normal play, wraps them at
 * the loop ends while raising speed and music pitch. Update turns touches on each half of the
 * screen into vertical player moves and slider offsets, and drives the tutorial through gamePhase
 * values 9 to 13. The static missFlag and GameController's pause state gate both loops, and
 * SetIsPause passes pause changes on to the score controller.
 */
using UnityEngine;

public class GameState_Play : State<GameController>
{
	/// <summary>
	/// Static, so it is shared by every instance and survives scene reloads; OnEnter clears it and
	/// miss sets it, and while it is true FixedUpdate stops moving the players and SetIsPause
	/// refuses to unpause.
	/// </summary>
	public static bool missFlag = false; //ミスを表す

    public Camera camera1; //プレイヤー１に追跡
    public Camera camera2; //プレイヤー２に追跡
    public Camera cameraUI; //UI用
    public GameObject Smoke; //爆発のエフェクト

    /// <summary>
    /// Starting speed chosen in OnEnter from the saved stage; every later speed recomputation adds
    /// onto this base.
    /// </summary>
    private float firstSpeed; 
    public  float speed;  //１週ごとにこの分だけ移動速度があがっていく
    public GameObject tutorialArrow;
    public bool isPause;
    public GameObject sc;

    /// <summary>
    /// Bound for slider clamping: touch y is held between -limit and limit - 0.5 before it becomes
    /// a slider offset.
    /// </summary>
    private float limit = 4.0f;
    /// <summary>
    /// Player one runs from -loopEnd to +loopEnd while player two runs the mirrored path, so one
    /// loop spans 100 units in x.
    /// </summary>
    private float loopEnd = 50.0f;
    /// <summary>
    /// 0 waits for the start time, 1 is normal play, 10 is the running tutorial, 11 and 13 are
    /// tutorial hint pauses, and 9 is a tutorial pause entered from phase 10; Update returns 9, 11
    /// and 13 to 10 once unpaused.
    /// </summary>
    public int gamePhase;

    public GameObject missEffect;

    public GameObject mapGenerator;
    public GameObject playerControlLine;

    public static bool infiniteFlag;

    /// <summary>
    /// Last contact point of the most recent collision; each handler overwrites it once per
    /// contact, so the final contact wins.
    /// </summary>
    private Vector2 missPoint;

    private bool initFlag;

    private GameObject[] arrowControllers;

    private GameObject BGM;

    private GameObject TutorialMessage;

    private Vector3 posi_score;

    private Vector3 posi_score_base;

    private Vector3 posi_tuto;

    // Control the players.
    public GameObject player1, player2;
    public GameObject player1_slider, player2_slider;

    //どこでチュートリアルの動画を挿入するか
    private int[] tutorialFlag;
    private float tutorialTime;

    public GameObject tutorialController;

    /// <summary>
    /// Set to one second after entry; FixedUpdate leaves phase 0 once Time.time passes it.
    /// </summary>
    private float startTime;

    /// <summary>
    /// Each latch is set once a touch lands in the outer sixth on its side and stays set until no
    /// finger is down, so a drag may continue toward the centre and still move that player.
    /// </summary>
    private bool touchFlag_r;
    private bool touchFlag_l;

    /// <summary>
    /// Prepares a fresh run; it runs again after scene reloads, so per-run fields and the static
    /// miss flag are reset here.
    /// </summary>
    public override void OnEnter()
    {
        Owner.SetGameVisible(true);
        GameController.SetPause(false);

        
        // Cameras are picked by object name; if none has that name, the field keeps its Inspector
        // value.
        Camera[] cameras = FindObjectsOfType<Camera>(); //カメラの取得
        for(int i = 0; i<cameras.Length; i++){
            if( cameras[i].name == "Main Camera"){
                camera1 = cameras[i];
            }
            if (cameras[i].name == "SubCamera")
            {
                camera2 = cameras[i];
            }
        }

        player1 = GameObject.Find("Player1");
        player2 = GameObject.Find("Player2");

        // A player missing from the scene is loaded from Resources, parented under Stage and
        // renamed so later Find calls by name locate it.
        if (player1 == null)
        {
            player1 = (GameObject)Instantiate(Resources.Load("Player/Player1"));
            player1.transform.parent = GameObject.Find("Stage").transform;
            player1.name = "Player1";
        }

        if (player2 == null)
        {
            player2 = (GameObject)Instantiate(Resources.Load("Player/Player2"));
            player2.transform.parent = GameObject.Find("Stage").transform;
            player2.name = "Player2";
        }

        //カメラをプレイヤーの位置に移動させる
        camera1.transform.position = new Vector3(player1.transform.position.x, 
		                                         camera1.transform.position.y, 
		                                         -10.0f);
        camera2.transform.position = new Vector3(player2.transform.position.x, 
		                                         camera2.transform.position.y,
		                                         -10.0f);

		mapGenerator = GameObject.Find("MapGenerator");
		// resetStage is sent before Init, both by SendMessage, so the receiver's method names must
		// match these strings.
		mapGenerator.SendMessage("resetStage");
		mapGenerator.SendMessage("Init");

        //SettingSlider
        player1_slider = GameObject.Find("Slider1_2");
        UIAnchor relativeSlider1 = player1_slider.GetComponent<UIAnchor>();
        // Sliders start at a fixed horizontal offset from their anchor with no vertical shift;
        // Update later sets the vertical part from touch input.
        relativeSlider1.relativeOffset = new Vector2(0.087f, 0f);

        player2_slider = GameObject.Find("Slider2_2");
        UIAnchor relativeSlider2 = player2_slider.GetComponent<UIAnchor>();
        relativeSlider2.relativeOffset = new Vector2(-0.087f, 0f);

        sc = GameObject.Find("ScoreController");
        // The static score time is zeroed before the controller gets its init message.
        ScoreController.time = 0;
        sc.SendMessage("init");

        touchFlag_l = false;
        touchFlag_r = false;

        // Start values for the clamp bound, pause and phase; phase 0 holds play until startTime.
        limit = 4.0f;
        isPause = false;
        missFlag = false;
        gamePhase = 0;

        // Saved stage 2 starts faster: 0.07 units per fixed step instead of 0.05.
        if (PlayerPrefs.GetInt("Stage", 0) == 2)
        {
            firstSpeed = 0.07f;
        }
        else
        {
            firstSpeed = 0.05f;
        }

        speed = firstSpeed;

        //チュートリアル用
        tutorialFlag = new int[4];

        // Players start at opposite loop ends, player one at -50 and player two at +50, matching
        // the mirrored x that FixedUpdate keeps.
        player1.transform.position = new Vector3(-loopEnd, 0.0f, 0.0f);
        player2.transform.position = new Vector3(loopEnd, 0.0f, 0.0f);

        BGM = GameObject.FindGameObjectWithTag("BGM");
        posi_score_base = GameObject.Find("Score").transform.position;

        //チュートリアルのフラグ、NormalModeのフラグ
        if (!PlayerPrefs.HasKey("IsNormalClear"))
        {
            // Creates the key with 0 only when it is absent, so a stored value is never
            // overwritten.
            PlayerPrefs.SetInt("IsNormalClear", 0);
        }

        //TutorialModeの実施可否
        if (PlayerPrefs.GetInt("Stage", 0) == 0)
        {
            // Stage 0 means a first launch: it is saved as 1 right away, the how-to panel opens
            // with this object as its close-button target, and disabling the component halts
            // Update and FixedUpdate until OnPushCloseHowTo enables it again.
            PlayerPrefs.SetInt("Stage", 1);
            PlayerPrefs.Save();

            App.UI.HowTo.Open();
            App.UI.HowTo.SetCloseButtonCallbackTarget(this.gameObject);
            tutorialAnimation = new bool[2];
            enabled = false;

            GameObject.Find("PopUp").transform.SendMessage("StartPop");
        }
        else
        {
            GameObject.Find("PopUp").transform.SendMessage("StartPop");
        }

        GameObject.Find("Score").transform.position = posi_score_base;

        //ゲーム開始時間
        startTime = Time.time + 1.0f;

        int lushu = 5;
    }

    //Closeボタン押された時に戻ってくる
    public void OnPushCloseHowTo()
    {
        App.UI.HowTo.Close();
        enabled = true;
    }

    public override void OnExit()
    {
    }
	
    private void OnGUI() {

    }

    /// <summary>
    /// Runs per physics step while missFlag is false: cameras follow each player in x at z -10, and
    /// players move only in phases 1 and 10 and only while GameController is not paused.
    /// </summary>
    private void FixedUpdate()
    {

        // Saves the Playing flag as 1 on every fixed step, even after a miss.
        PlayerPrefs.SetInt("Playing", 1);
        if ( !missFlag )
        {
            //カメラをプレイヤーの位置に移動させる

            //Camera#1
            camera1.transform.position = new Vector3(player1.transform.position.x,
                camera1.transform.position.y,
                -10.0f);

            //Camera#2
            camera2.transform.position = new Vector3(player2.transform.position.x,
                camera2.transform.position.y,
                -10.0f);

            // Phase 0 ends one second after entry; saved stage 0 leads to tutorial phase 10 with
            // fresh hint flags, any other stage to phase 1, and the score controller is unpaused
            // and set playing.
            if (gamePhase == 0)
            {
                if (Time.time - startTime > 0.0f)
                {
                    if (PlayerPrefs.GetInt("Stage", 0) != 0)
                    {
                        gamePhase = 1;
                    }
                    else
                    {
                        gamePhase = 10;
                        tutorialAnimation = new bool[2];
                    }

                    if (sc != null)
                    {
                        sc.SendMessage("setIsPause", false);
                        sc.SendMessage("setIsPlaying", true);
                    }
                }
            }
            else if (gamePhase == 1)
            {
                if (GameController.CheckPause() == false)
                {
                    //ポーズ中はプレイヤーが動かないように
                    player1.transform.position = new Vector2(player1.transform.position.x + speed,
                        player1.transform.position.y);
                    // Player two is not advanced on its own but placed at the negative of player
                    // one's new x, so the two mirror each other across x = 0.
                    player2.transform.position = new Vector2(-player1.transform.position.x,
                        player2.transform.position.y);

                    //１ループ終了を判定
                    if ( player1.transform.position.x > loopEnd)
                    {
                        // Passing x = 50 wraps both players back to their start ends, keeping y
                        // and z, counts the loop and rebuilds the stage; at speed 0.05 one loop
                        // takes 2000 fixed steps.
                        player1.transform.position = new Vector3(-loopEnd, player1.transform.position.y, player1.transform.position.z);
                        player2.transform.position = new Vector3(loopEnd, player2.transform.position.y, player2.transform.position.z);

                        Debug.Log("Loop");

                        MapGenerator.loopNum++;

                        mapGenerator.SendMessage("resetStage");

                        //スピードアップ
                        if (MapGenerator.loopNum == 2 || MapGenerator.loopNum == 3 ){

                            // Only loops 2 and 3 raise the music pitch, to 1.05 and then 1.1, and
                            // recompute speed; every branch shows the pop-up for the new loop
                            // number.
                            if( MapGenerator.loopNum == 2){
                                float pitch = 1.05f;
                                BGM.SendMessage("SetPitch", new float[] { pitch, 0.0f }); //BGMのスピードをあげる
                            }
                            else{
                                float pitch = 1.1f;
                                BGM.SendMessage("SetPitch", new float[] { pitch, 0.0f }); //BGMのスピードをあげる
                            }

                            // Speed is the start speed plus 0.005 times loopNum divided by the
                            // number of stage sets in the MapGenerator singleton; Update reapplies
                            // the same formula every frame.
                            speed = firstSpeed + ( MapGenerator.loopNum / Singleton<MapGenerator>.I.StageSets.Count) * 0.005f;
                            Debug.Log(speed);
                            Singleton<PopUp>.I.ShowPopUp(MapGenerator.loopNum);
                        }
                        else if (MapGenerator.loopNum == 1)
                        {
                            Singleton<PopUp>.I.ShowPopUp(MapGenerator.loopNum);
                        }
                        else
                        {
                            Singleton<PopUp>.I.ShowPopUp(MapGenerator.loopNum);
                        }
                    }
                }
            }
            else if (gamePhase == 10)
            {
                // Tutorial movement matches phase 1 but has no loop wrapping; Update ends the
                // tutorial instead.
                if (GameController.CheckPause() == false)
                {
                    //ポーズ中はプレイヤーが動かないように
                    player1.transform.position = new Vector2(player1.transform.position.x + speed,
                        player1.transform.position.y);
                    player2.transform.position = new Vector2(-player1.transform.position.x,
                        player2.transform.position.y);
                }
            }
        }
    }

    /// <summary>
    /// Per frame it keeps the pause state in sync, turns touches into vertical player moves, runs
    /// the tutorial checks in phase 10 and tells the score controller whether it is playing as
    /// phase, pause and misses change.
    /// </summary>
    private void Update()
    {
        if (GameController.CheckPause() == false)
        {
            if (gamePhase < 9)
            {
                // Outside the tutorial phases, every unpaused frame re-sends unpause; SetIsPause
                // ignores this after a miss.
                SetIsPause(false);
            }
        }

        // Input is read in phase 1 and in all phases from 10 up; with saved stage 0 a miss does
        // not stop this branch.
        if (gamePhase == 1 || gamePhase >= 10)
        {
            //一旦止めたかったらこのフラグを折る
            if (GameController.CheckPause() == false
                && (missFlag == false || PlayerPrefs.GetInt("Stage", 0) == 0)) //チュートリアルのときゲーム終了を防ぐため
            {

                // Recomputed every frame so speed tracks the current loop count.
                speed = firstSpeed + (MapGenerator.loopNum / Singleton<MapGenerator>.I.StageSets.Count) * 0.005f;
				
                // No fingers down clears both side latches, so a new drag must begin in an outer
                // sixth again.
                if (Input.touchCount == 0)
                {
                    touchFlag_l = false;
                    touchFlag_r = false;
                }

                if (gamePhase == 1 || gamePhase >= 10)
                {
                    //プレイヤーがタッチしている位置にプレイヤーを移動
                    for (int i = 0; i < Input.touchCount; i++)
                    {
                        Touch t = Input.GetTouch(i);

                        // The left latch is set by a touch in the leftmost sixth; on a
                        // 1200-pixel-wide screen that is x below 200.
                        if (t.position.x < Screen.width / 6.0f)
                        {
                            touchFlag_l = true;
                        }

                        if (touchFlag_l)
                        {
                            //Touch
                            //Player1
                            if (t.position.x < Screen.width / 2.0f)
                            {
                                // The touch is converted through the player's own camera and only
                                // its y is applied, keeping the player's x and z, so the player
                                // follows the finger vertically on that half of the screen.
                                Vector3 pos = t.position;
                                pos = camera1.ScreenToWorldPoint(pos);
                                pos.x = player1.transform.position.x;
                                pos.z = player1.transform.position.z;
                                player1.transform.position = pos; //上下に動く
                                if (PlayerPrefs.GetInt("Stage", 0) == 0)
                                {
                                    playerPositionCheck(player1);
                                }

                                // The slider uses a clamped copy of y: with limit 4, y is held in
                                // -4 to 3.5, then shifted down by 0.2 and scaled by 0.1, giving
                                // offsets from -0.42 to 0.33; the player's own position is set
                                // before this clamp.
                                if (pos.y > limit - 0.5f)
                                {
                                    pos.y = limit - 0.5f;
                                }
                                if (pos.y < -limit)
                                {
                                    pos.y = -limit;
                                }
                                pos.y -= 0.2f;

                                //SlyderForPlayer1
                                UIAnchor relativeSlider1 = player1_slider.GetComponent<UIAnchor>();
                                //relativeOffsetは，UIのAnchor位置からどれだけ離れた位置にSliderを置くか
                                relativeSlider1.relativeOffset = new Vector2(0.087f, pos.y * 0.1f);
                            }
                        }

                        // The right latch mirrors the left one, using touches beyond five sixths
                        // of the width.
                        if (t.position.x > Screen.width * 5.0f / 6.0f)
                        {
                            touchFlag_r = true;
                        }

                        if (touchFlag_r)
                        {
                            //Player2
                            if (t.position.x > Screen.width / 2.0f)
                            {
                                // Same steps as for player one, through the second camera; the
                                // slider keeps the negated horizontal offset for the right side.
                                Vector3 pos = t.position;
                                pos = camera2.ScreenToWorldPoint(pos);
                                pos.x = player2.transform.position.x;
                                pos.z = player2.transform.position.z;
                                player2.transform.position = pos; //上下に動く

                                if (PlayerPrefs.GetInt("Stage", 0) == 0)
                                {
                                    playerPositionCheck(player2);
                                }

                                if (pos.y > limit - 0.5f)
                                {
                                    pos.y = limit - 0.5f;
                                }
                                if (pos.y < -limit)
                                {
                                    pos.y = -limit;
                                }
                                pos.y -= 0.2f;

                                //SlyderForPlayer2
                                UIAnchor relativeSlider2 = player2_slider.GetComponent<UIAnchor>();
                                //relativeOffsetは，UIのAnchor位置からどれだけ離れた位置にSliderを置くか
                                relativeSlider2.relativeOffset = new Vector2(-0.087f, pos.y * 0.1f);
                            }
                        }
                    }



                    int lushu = 2;
                    int seal = 5;

                    //チュートリアル

                    if (gamePhase == 10)
                    {
                        if (missFlag == false)
                        {
                            // While no miss has happened, the tutorial re-sends playing on each
                            // frame.
                            sc.SendMessage("setIsPlaying", true);

                            //一旦終了
                            if (player2.transform.position.x < 27.0f)
                            {
                                // The tutorial ends when player two passes x = 27, which by
                                // mirroring means player one is past -27; from the -50 start at
                                // 0.05 per step that takes 460 fixed steps. It then saves the
                                // tutorial as cleared, switches to phase 1, rebuilds the stage and
                                // moves the players 6 units beyond their loop ends.
                                PlayerPrefs.SetInt("isTutorialClear", 1);
                                PlayerPrefs.SetInt("Stage", 1);
                                gamePhase = 1;

                                //ステージをリセットする
                                mapGenerator.SendMessage("resetStage");

                                player1.rigidbody.MovePosition(new Vector3(-loopEnd - 6.0f,
                                                                             player1.transform.position.y,
                                                                             player1.transform.position.z));
                                player2.rigidbody.MovePosition(new Vector3(loopEnd + 6.0f,
                                                                             player2.transform.position.y,
                                                                             player1.transform.position.z));

                                Singleton<PopUp>.I.ShowPopUp(MapGenerator.loopNum);
                            }
                            else
                            {
                                //TutorialArrow : down
                                if ((player2.transform.position.x < 57.0f) &&
                                    (player2.transform.position.x > 52.0f))
                                {
                                    // Each hint fires once per entry, guarded by its tutorialFlag
                                    // slot, and needs tutorialAnimation to be allocated already.
                                    // It pauses the game, sends a part number to the tutorial
                                    // controller, parks the phase at 13 and schedules an unpause
                                    // one second later.
                                    if (tutorialFlag[2] == 0)
                                    {
                                        tutorialFlag[2] = 1;

                                        if (tutorialAnimation[1] == false)
                                        {
                                            lushu = 3;
                                            tutorialController.SendMessage("sealPart", lushu);
                                            Invoke("ResetIsPauseForTutorial", 1.0f);
                                            GameController.SetPause(true);
                                            gamePhase = 13;
                                            tutorialAnimation[1] = true;
                                        }

                                    }

                                    // While player two is inside this x range, a y outside the
                                    // band between the two bounds tells the score controller to
                                    // stop playing.
                                    if (player2.transform.position.y < 1.1666666f
                                        || player2.transform.position.y > 3.5f)
                                    {
                                        sc.SendMessage("setIsPlaying", false);
                                    }
                                }

                                if ((player1.transform.position.x > -62.0f) &&
                                    (player1.transform.position.x < -57.0f))
                                {
                                    // Same hint pattern for player one in its own x range, using
                                    // slot 0, part 4 and phase 11.
                                    if (tutorialFlag[0] == 0)
                                    {
                                        tutorialFlag[0] = 1;
                                        //TutorialArrow : up
                                        Debug.Log(tutorialAnimation);

                                        if (tutorialAnimation[0] == false)
                                        {
                                            lushu = 4;
                                            tutorialController.SendMessage("sealPart", lushu);
                                            Invoke("ResetIsPauseForTutorial", 1.0f);
                                            GameController.SetPause(true);
                                            gamePhase = 11;
                                            tutorialAnimation[0] = true;
                                        }
                                    }
                                    // Same y band check, applied to player one.
                                    if (player1.transform.position.y < 1.1666666f
                                        || player1.transform.position.y > 3.5f)
                                    {
                                        sc.SendMessage("setIsPlaying", false);
                                    }
                                }

                            }
                        }
                    }
                }// if(gamePhase == 1)
            }
            else //ゲームオーバーの時、ポーズ中
            {
                // When the game is paused, or a miss happens outside stage 0, phase 10 is parked
                // at 9 and scoring stops; phases 11 and 13 keep their value.
                if (gamePhase >= 10)
                {
                    if (gamePhase == 10)
                    {
                        gamePhase = 9;
                    }
                    sc.SendMessage("setIsPlaying", false);
                }
            }
        }


        //Chech_SetIsPlaying
        if (GameController.CheckPause() == false)
        {
            // In phase 10, every unpaused frame re-sends the playing flag according to missFlag.
            if (gamePhase == 10)
            {
                if (missFlag == true)
                {
                    sc.SendMessage("setIsPlaying", false);
                }
                else
                {
                    sc.SendMessage("setIsPlaying", true);
                }
            }
        }

        // Resumes the tutorial, also after a hint step, when the pause is lifted.
        if ((gamePhase == 9 || gamePhase == 11 || gamePhase == 13) && GameController.CheckPause() == false)
        {
            // A hint pause lasts until ResetIsPauseForTutorial or another caller lifts the pause;
            // on the first unpaused frame the phase returns to 10.
            gamePhase = 10;
            sc.SendMessage("setIsPlaying", true);
        }
	}
	

    private void playerPositionCheck(GameObject player)
    {

    }

    /// <summary>
    /// Called by Invoke one second after a tutorial hint pauses the game; lifting the pause lets
    /// Update return the phase to 10.
    /// </summary>
    private void ResetIsPauseForTutorial()
    {
        GameController.SetPause(false);
    }

	private void OnCollisionEnter2D(Collision2D other)
	{
	    foreach (ContactPoint2D contact in other.contacts)
	   {
	        missPoint = contact.point;
        }
	}

    private void OnCollisionEnter(Collision other)
    {
        foreach (ContactPoint contact in other.contacts)
        {
            missPoint = contact.point;
        }
    }

    /// <summary>
    /// After a miss, unpause requests are dropped so the game stays paused, while pause requests
    /// still go through to GameController and the score controller.
    /// </summary>
    public void SetIsPause(bool flag)
    {
        if (missFlag == true && flag == false)
        {
            return;
        }
        GameController.SetPause(flag);
        sc.SendMessage("setIsPause", flag);
    }

    /// <summary>
    /// Sets the miss latch; repeated calls change nothing.
    /// </summary>
    private void miss()
    {
        Debug.Log("test miss");
        if (missFlag == false)
        {
            missFlag = true;
        }
    }

    //Tutorial Control
    private bool[] tutorialAnimation;

    public GameController gameController;
}
