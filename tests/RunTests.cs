/*
 * Plays normal, extra and first runs through the harness, steering the two balls with touches and
 * stepping frames to check score, movement, loops, mode records and the miss. P1 and P2 look their
 * balls up again on each use, since scenes reload and a missed ball is removed. Touch turns flat
 * x, y pairs into simultaneous touches. Loop moves Player1 just short of x 50 so that two frames
 * carry it through a loop. StartNormal saves the tutorial as cleared before starting the run.
 */
using UnityEngine;
using Xunit;

public class RunTests
{
	const string HowToClose = "/ApplicationManager/UI Root/HowTo/Button Close";

	static Transform P1 { get { return Harness.Find("/Game/Stage/Player1").transform; } }
	static Transform P2 { get { return Harness.Find("/Game/Stage/Player2").transform; } }
	static string Label(string path) { return Harness.Find(path).GetComponent<UILabel>().text; }
	static int Score { get { return int.Parse(Label("/UI Root (2D)/Score")); } }
	static AudioSource Source(string path) { return Harness.Find(path).GetComponent<AudioSource>(); }

	static void Touch(params float[] xy)
	{
		// Values come in x, y pairs; with an odd count the last value is dropped.
		Vector2[] touches = new Vector2[xy.Length / 2];
		for (int i = 0; i < touches.Length; ++i) { touches[i] = new Vector2(xy[2 * i], xy[2 * i + 1]); }
		Input.SetTouches(touches);
	}

	// Moves Player1 just before the loop end; the run sets Player2 from it.
	static void Loop()
	{
		// 49.98 is just under the loop end at 50, so the two frames cross it once.
		P1.position = new Vector3(49.98f, P1.position.y, 0);
		Harness.Frames(2);
	}

	// A normal run from a save that has cleared the tutorial.
	static void StartNormal()
	{
		Harness.StartApp();
		PlayerPrefs.SetInt("isTutorialClear", 1);
		Harness.StartRun();
		Harness.Frames(60);
	}

	[Fact]
	public void NormalRunSteersCollectsAndLoops()
	{
		Harness.StartApp();
		PlayerPrefs.SetInt("isTutorialClear", 1);
		Harness.Tap("/Title/Button Normal");
		Harness.Frames(2);
		Assert.Equal(GameController.STATE.WAIT, GameController.I.GetCurrentStateNo());
		Assert.Equal(ApplicationManager.STATE.MENU, App.State.CurrentStateNo);
		UISprite fade = Harness.Find("/ApplicationManager/UI Root/Fade").GetComponent<UISprite>();
		Assert.Equal(0f, fade.alpha);
		Harness.Tap("/ApplicationManager/UI Root/Menu/Button Start");
		// Thirty frames after Start the fade covers the screen; after another 110 frames it has
		// cleared and play has begun.
		Harness.Frames(30);
		Assert.True(fade.alpha > 0.9f);
		Harness.Frames(110);
		Assert.Equal(0f, fade.alpha);
		Assert.Null(Harness.Find("/ApplicationManager/UI Root/Menu"));
		Assert.Equal(GameController.STATE.PLAY, GameController.I.GetCurrentStateNo());
		Assert.True(P1.position.x > -50f);
		// Player2 runs mirrored, at the negative of Player1's x.
		Assert.Equal(-P1.position.x, P2.position.x, 3);
		int score = Score;
		Harness.Frames(20);
		Assert.True(Score > score);

		// Steering: world y = (screenY - 960) / 192; the slider follows its ball
		Transform slider1 = Harness.Find("Slider1_2").transform, slider2 = Harness.Find("Slider2_2").transform;
		float s1 = slider1.position.y, s2 = slider2.position.y;
		// Touches at screen x 60 steer Player1 and at x 1020 Player2; y 1344 gives (1344 - 960) /
		// 192 = 2.
		Touch(60, 1344);
		Harness.Frames(2);
		Assert.Equal(2f, P1.position.y, 3);
		Assert.Equal(0f, P2.position.y, 3);
		Assert.True(slider1.position.y > s1);
		// y 576 gives (576 - 960) / 192 = -2.
		Touch(1020, 576);
		Harness.Frames(2);
		Assert.Equal(-2f, P2.position.y, 3);
		Assert.True(slider2.position.y < s2);

		// Player1 takes the coin of the first set at (-35, -2.5): 50 more than the distance, and its sound
		Touch(60, 480, 1020, 960);
		while (P1.position.x < -30f) { Harness.Frames(1); }
		Harness.Frames(1);
		// The distance is x + 50, since the run starts at -50, plus 50 for the coin.
		Assert.Equal((int)P1.position.x + 50 + 50, Score);
		Assert.Contains(Source("SoundEffectController").OneShots, c => c.name.EndsWith("coin"));
		Input.ClearTouches();

		// Loops: the next set shows, a banner pops up, at loop 2 the BGM pitch goes to 1.05, the odd cycle mirrors
		GameObject[] sets = Singleton<MapGenerator>.I.StageSets.ConvertAll(set => set.gameObject).ToArray();
		Loop();
		Assert.Equal(1, MapGenerator.loopNum);
		// The loop carries Player1 back to the start near -50.
		Assert.True(P1.position.x < -49f);
		Assert.False(sets[0].activeSelf);
		Assert.True(sets[1].activeSelf);
		Assert.NotNull(GameObject.Find("LevelUp(Clone)"));
		AudioSource bgm = GameObject.FindGameObjectWithTag("BGM").GetComponent<AudioSource>();
		Loop();
		Assert.True(sets[2].activeSelf);
		Assert.Equal(1f, bgm.pitch);
		Harness.Frames(110);
		Assert.Equal(1.05f, bgm.pitch, 3);
		Loop();
		Assert.True(sets[0].activeSelf);
		// On the third loop the first set comes back mirrored, with x scale -1.
		Assert.Equal(-1f, sets[0].transform.localScale.x);
		// The three loops add 300 on top of the distance and the coin.
		Assert.Equal(300 + (int)P1.position.x + 50 + 50, Score);
	}

	[Fact]
	public void ExtraModeRunsFasterWithItsOwnRecord()
	{
		string save = Harness.StartApp();
		PlayerPrefs.SetInt("IsNormalClear", 1);
		PlayerPrefs.SetInt("HiScore", 123);
		PlayerPrefs.SetInt("ExHighScore", 345);
		PlayerPrefs.Save();
		// Restarting from the saved folder makes the stored flags and scores take effect.
		Harness.StartApp(save);
		Harness.StartRun("/Title/Button Extra");
		Assert.Null(Harness.Find("/ApplicationManager/UI Root/HowTo"));
		Harness.Frames(60);
		Assert.Equal(2, PlayerPrefs.GetInt("Stage"));
		// In extra mode the high score label shows ExHighScore, not HiScore.
		Assert.Equal("345", Label("/UI Root (2D)/HiScore"));
		float x = P1.position.x;
		Harness.Frames(10);
		// Ten frames move Player1 by 0.7, the pace of extra mode.
		Assert.Equal(0.7f, P1.position.x - x, 3);
	}

	[Fact]
	public void FirstRunOpensHowToAndWaitsForIt()
	{
		string save = Harness.StartApp();
		Harness.StartRun();
		Assert.Equal(GameController.STATE.PLAY, GameController.I.GetCurrentStateNo());
		Assert.NotNull(Harness.Find("/ApplicationManager/UI Root/HowTo"));
		Harness.Frames(120);
		// While the how-to stays open, the run is held: no movement and no score for 120 frames.
		Assert.Equal(-50f, P1.position.x);
		Assert.Equal("0", Label("/UI Root (2D)/Score"));
		Harness.Tap(HowToClose);
		Assert.Null(Harness.Find("/ApplicationManager/UI Root/HowTo"));
		Harness.Frames(120);
		Assert.True(P1.position.x > -50f);
		Assert.Equal(-P1.position.x, P2.position.x, 3);

		// The next start plays stage 1 without the how-to
		Harness.StartApp(save);
		Harness.StartRun();
		Assert.Null(Harness.Find("/ApplicationManager/UI Root/HowTo"));
		// After the first run, the save starts the game at stage 1.
		Assert.Equal(1, PlayerPrefs.GetInt("Stage"));
	}

	[Fact]
	public void WallHitEndsTheRunUnlessInfinite()
	{
		StartNormal();
		// Invincible: both balls pass the first set's walls at (+-20, 2.5)
		GameState_Play.infiniteFlag = true;
		// y 1440 gives (1440 - 960) / 192 = 2.5, the height of the walls.
		Touch(60, 1440, 1020, 1440);
		while (P1.position.x < -18f) { Harness.Frames(1); }
		Assert.False(GameState_Play.missFlag);
		Assert.Equal(2.5f, P2.position.y, 3);

		// Player1 alone back before its wall, now without the flag
		GameState_Play.infiniteFlag = false;
		// Only Player2's touch remains; Player1 keeps its height of 2.5 and is placed 2 units
		// before its wall at -20.
		Touch(1020, 960);
		Harness.Frames(1);
		P1.position = new Vector3(-22f, P1.position.y, 0);
		int frames = 0;
		while (!GameState_Play.missFlag) { Harness.Frames(1); frames++; }
		Assert.True(frames < 30);
		// On the miss the elapsed time is saved as the run's score.
		Assert.Equal(ScoreController.time, PlayerPrefs.GetInt("Score"));
		Harness.Frames(13);
		Assert.NotNull(GameObject.Find("GameOver_b(Clone)"));
		Assert.Null(GameObject.Find("/Game/Stage/Player1"));
		Assert.NotNull(GameObject.Find("/Game/Stage/Player2"));
		// After the miss Player1 is removed, the burst is spawned, Player2 remains, and the game
		// is paused.
		Assert.True(GameController.CheckPause());
		Assert.Contains(Source("GameOverSEController").OneShots, c => c.name.EndsWith("gameover"));
		float x2 = P2.position.x;

		// The result screen after 1.8 s
		frames = 13;
		while (Harness.Find("/ApplicationManager/UI Root/GameOver") == null) { Harness.Frames(1); frames++; }
		// 107 to 110 frames is about 1.8 s at 60 frames a second.
		Assert.InRange(frames, 107, 110);
		Assert.Equal(1, PlayerPrefs.GetInt("ResultState"));
		// The pause keeps Player2 from moving until the result screen appears.
		Assert.Equal(x2, P2.position.x);
	}
}
