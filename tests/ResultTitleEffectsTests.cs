/*
 * Checks the result screen, the game over panel, the title intro and several timed effects by
 * stepping frames and reading scene objects, saved values and recorded sounds. StartInRun starts
 * the app and a run and closes the how-to, so tests begin in play. Shown, Stars and Scale read
 * what exists and how far it has grown; Stars counts Star1 to Star5 under a root. Frame counts in
 * the tests are the moments each animation is expected to have reached; at 60 frames a second, 12
 * frames are 0.2 s and 30 frames 0.5 s.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultTitleEffectsTests
{
	const string Screen = "/ApplicationManager/UI Root/GameOver/";
	const string Panel = "/UI Root (2D)/GameOverPanel/";

	static void StartInRun()
	{
		Harness.StartApp();
		Harness.StartRun();
		Harness.Tap("/ApplicationManager/UI Root/HowTo/Button Close");
		Harness.Frames(5);
	}


	static bool Shown(string path)
	{
		return Harness.Find(path) != null;
	}

	static int Stars(string root = Screen)
	{
		// Only the Star1 to Star5 objects present are counted, so hidden stars are excluded.
		return Enumerable.Range(1, 5).Count(i => Shown(root + "Star" + i));
	}

	static float Scale(string path)
	{
		return Harness.Find(path).transform.localScale.x;
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		// A tolerance of 1e-3 allows for float error in computed positions.
		Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual);
	}

	[Fact]
	public void ResultShowsScoreStarsAndRecord()
	{
		StartInRun();
		AudioSource se = Harness.Find("/newSEController").GetComponent<AudioSource>();
		Harness.ShowResult(1, 350);
		Assert.Equal("350", Harness.Find(Screen + "Score").GetComponent<UILabel>().text);
		Assert.True(Shown(Screen + "NewRecord") && Shown(Screen + "NewRecord2"));
		// A stage-1 result updates HiScore.
		Assert.Equal(350, PlayerPrefs.GetInt("HiScore"));
		Assert.Equal("Result_Ribbon1", Harness.Find(Screen + "Ribbon1").GetComponent<UISprite>().spriteName);
		Harness.Frames(19);
		// Two sounds by frame 19 and four by frame 72 pin the timing of the result's sound
		// effects.
		Assert.Equal(2, se.OneShots.Count);
		Harness.Frames(53);
		Assert.Equal(4, se.OneShots.Count);
		Assert.False(Shown(Screen + "Ribbon2"));
		Harness.Frames(150);
		Assert.Equal(4, Stars());
		// After 222 frames every shown star has finished growing to a scale of 50.
		Assert.All(Enumerable.Range(1, 4), i => Assert.Equal(50f, Scale(Screen + "Star" + i), 3));

		// The next run's result, after retry: two stars, no badge, the record kept
		Harness.Tap(Screen + "Button Retry");
		Harness.Frames(80);
		Assert.Equal(GameController.STATE.PLAY, GameController.I.GetCurrentStateNo());
		Assert.False(Shown(Screen + "Score"));
		Harness.ShowResult(1, 120);
		// 120 lies between 100 and 199, which gives two stars.
		Assert.Equal(2, Stars());
		Assert.False(Shown(Screen + "NewRecord"));
		Assert.Equal(350, PlayerPrefs.GetInt("HiScore"));
	}

	[Fact]
	public void StarThresholdsTutorialAndReview()
	{
		StartInRun();
		// Each pair is score and stars: under 100 gives 1, 100 to 199 gives 2, 200 to 299 gives 3,
		// 300 to 499 gives 4, and 500 or more gives 5; the final 40 checks that the count goes
		// back down.
		foreach (var (score, stars) in new[] { (0, 1), (99, 1), (100, 2), (199, 2), (200, 3), (299, 3), (300, 4), (499, 4), (500, 5), (40, 1) })
		{
			Harness.ShowResult(2, score);
			Assert.Equal(stars, Stars());
		}
		Assert.Equal(500, PlayerPrefs.GetInt("ExHighScore"));
		// Stage 2 keeps its own best in ExHighScore and leaves HiScore untouched.
		Assert.Equal(0, PlayerPrefs.GetInt("HiScore"));
		// Review: once on the first score over 200, once more at 100 or more after more than three plays
		Assert.Equal(1, Native.ReviewCount);
		// Four plays is more than three, so the next result of 100 or more can ask once more.
		SaveData.SystemSaveData.PlayCount = 4;
		Harness.ShowResult(2, 100);
		Harness.ShowResult(2, 100);
		Assert.Equal(2, Native.ReviewCount);

		// The tutorial: clear ribbons and five stars for any score, then stage 1
		Harness.ShowResult(0, 10);
		Assert.Equal(5, Stars());
		Assert.Equal("Clear_Ribbon1", Harness.Find(Screen + "Ribbon1").GetComponent<UISprite>().spriteName);
		Assert.True(Shown(Screen + "Button Next") && !Shown(Screen + "Button Retry"));
		Assert.Equal(1, PlayerPrefs.GetInt("Stage"));
		Assert.Equal(1, PlayerPrefs.GetInt("isTutorialClear"));
	}

	[Fact]
	public void UnlockAtFiveHundredInNormalOnce()
	{
		StartInRun();
		AudioSource se = Harness.Find("/newSEController").GetComponent<AudioSource>();
		Harness.ShowResult(2, 600);
		// Neither 600 on stage 2 nor 499 on stage 1 unlocks; the unlock needs 500 or more on stage
		// 1.
		Harness.ShowResult(1, 499);
		Harness.Frames(60);
		Assert.False(Shown(Screen + "Unlock") || Shown(Screen + "UnlockFade"));
		Assert.Equal(0, PlayerPrefs.GetInt("IsNormalClear"));

		int sounds = se.OneShots.Count;
		Harness.ShowResult(1, 520);
		Assert.True(Shown(Screen + "Unlock") && Shown(Screen + "UnlockFade") && Shown(Screen + "Fire"));
		Assert.Equal(1, PlayerPrefs.GetInt("IsNormalClear"));
		Harness.Frames(60);
		Assert.False(Shown(Screen + "Fire"));
		// Exactly one sound is added by the unlock.
		Assert.Equal(1, se.OneShots.Count - sounds);
		Harness.Tap(Screen + "Unlock/Button Back");
		Harness.Frames(13);
		Assert.False(Shown(Screen + "Unlock"));

		Harness.ShowResult(1, 530);
		// IsNormalClear is already 1, so a second high score shows no unlock.
		Assert.False(Shown(Screen + "Unlock"));
		Application.LoadLevel("Title");
		Harness.Frames(1);
		// The saved flag swaps the locked Extra button on the title for the open one.
		Assert.True(Shown("/Title/Button Extra") && !Shown("/Title/Button Extra Lock"));
	}

	[Fact]
	public void GameOverAndClearStates()
	{
		StartInRun();
		PlayerPrefs.SetInt("Stage", 1);
		// These saved values stand in for what a run leaves, so the GAMEOVER state shows a stage-1
		// result of 600.
		PlayerPrefs.SetInt("Score", 600);
		GameController.I.ChangeState(GameController.STATE.GAMEOVER);
		Harness.Frames(1);
		// 600 on stage 1 shows the unlock popup at the root, a new record, and Retry rather than
		// Play.
		Assert.True(Shown("/UnLock") && Shown(Panel + "NewRecord") && Shown(Panel + "Button Retry") && !Shown(Panel + "Button Play"));
		Assert.Equal(600, PlayerPrefs.GetInt("HiScore"));
		Harness.Frames(30);
		Assert.Equal(1f, Scale("/UnLock/Scale"), 3);
		Harness.Tap("/UnLock/Scale/Button Back");
		Harness.Frames(13);
		// Thirteen frames after Back, both the popup and its backdrop are gone.
		Assert.False(Shown("/UnLock") || Shown("/UnLock Backdrop"));
		Harness.Tap(Panel + "Button Share");
		Harness.Frames(1);
		Assert.True(Shown("/Share"));
		Harness.Tap(Panel + "Button Retry");
		// Retry loads the Play scene at once.
		Assert.Equal("Play", Application.loadedLevelName);

		// The tutorial's first game over: the normal mode's unlock, and the play button
		Harness.Frames(1);
		// The game is made visible again before the next state change on the reloaded scene.
		GameController.I.SetGameVisible(true);
		PlayerPrefs.SetInt("Stage", 0);
		GameController.I.ChangeState(GameController.STATE.GAMEOVER);
		Harness.Frames(1);
		Assert.True(Shown("/UnLockNormal") && Shown(Panel + "Button Play"));
		Harness.Tap(Panel + "Button Play");
		// Play moves the save from the tutorial to stage 1.
		Assert.Equal(1, PlayerPrefs.GetInt("Stage"));
		Harness.Frames(1);

		// A clear shows the clear result with its value
		GameController.I.ChangeState(GameController.STATE.CLEAR);
		Harness.Frames(2);
		// The clear result always shows 100, with five stars and the clear ribbon.
		Assert.Equal("100", Harness.Find(Screen + "Score").GetComponent<UILabel>().text);
		Assert.Equal(5, Stars());
		Assert.Equal("Clear_Ribbon1", Harness.Find(Screen + "Ribbon1").GetComponent<UISprite>().spriteName);
		Assert.Equal(1, PlayerPrefs.GetInt("Stage"));

		GameController.I.SetGameVisible(true);
		GameController.I.ChangeState(GameController.STATE.GAMEOVER);
		Harness.Tap(Panel + "Button Title");
		Assert.Equal("Title", Application.loadedLevelName);
	}

	[Fact]
	public void TitleIntroSkipAndLocks()
	{
		Harness.StartApp();
		UISprite logo = Harness.Find("/Title/Logo").GetComponent<UISprite>();
		// A fresh save starts with Extra locked.
		Assert.True(Shown("/Title/Button Extra Lock") && !Shown("/Title/Button Extra"));
		Harness.Frames(179);
		// At frame 179 the center piece is at full height and Left1 is still off to the left.
		Assert.Equal(1f, Harness.Find("/Title/Center").transform.localScale.y);
		Assert.True(Harness.Find("/Title/Left1").transform.position.x < -1.5f);
		Harness.Frames(60);
		Assert.Equal(0f, logo.alpha);
		// By frame 239 the logo is hidden and the center is shrinking.
		Assert.True(Harness.Find("/Title/Center").transform.localScale.y < 0.1f);
		Harness.Frames(2);
		Near(new Vector3(-0.616f, 7.03f, 0), Harness.Find("/Title/Blue").transform.position);
		Harness.Frames(116);
		// Until frame 357 the intro pieces remain and the logo is still fading in; by frame 361
		// the fade is done and the pieces are removed.
		Assert.True(Shown("/Title/Blue") && logo.alpha < 1f);
		Harness.Frames(4);
		Assert.Equal(1f, logo.alpha);
		Assert.False(Shown("/Title/Blue") || Shown("/Title/Red") || Shown("/Title/Center"));

		Harness.StartApp();
		Harness.Frames(60);
		Harness.Tap("/Title/Button Skip");
		// Skip shows the logo at full alpha at once and cancels every pending Invoke of Title.
		Assert.Equal(1f, Harness.Find("/Title/Logo").GetComponent<UISprite>().alpha);
		Assert.False(Harness.Find("/Title").GetComponent<Title>().IsInvoking());
		Harness.Frames(1);
		// The intro pieces are removed one frame after the skip.
		Assert.False(Shown("/Title/Blue") || Shown("/Title/Left1"));
		Harness.Tap("/Title/Button Extra Lock");
		Harness.Frames(30);
		Assert.Equal(1f, Scale("/Title/LockFade"), 3);
		Harness.Tap("/Title/Lock/Button Back");
		Harness.Frames(13);
		Assert.False(Shown("/Title/Lock") || Shown("/Title/LockFade"));
		Harness.Tap("/Title/Button Normal Lock");
		Harness.Frames(61);
		// The normal lock popup takes 61 frames to reach full scale.
		Assert.Equal(1f, Scale("/LockNormal/Scale"), 3);
	}

	[Fact]
	public void EffectsEndOnTime()
	{
		StartInRun();
		// The burst a miss makes: three waves of eight pieces, 0.3 s apart, each piece 1.6 out at 0.12 after 0.5 s
		GameObject prefab = Harness.Find("/Game/Stage/MapGenerator/StageSet1/WallL").GetComponent<wall>().gameOver_b;
		GameObject burst = (GameObject)Object.Instantiate(prefab, new Vector3(3, 1, 0), Quaternion.identity);
		Harness.Frames(1);
		Assert.Equal(8, burst.transform.childCount);
		Harness.Frames(30);
		// After 31 frames (0.5 s) the first piece is 1.6 above the start at y 1, so y is 2.6.
		Near(new Vector3(3, 2.6f, 0), burst.transform.GetChild(0).position);
		Assert.Equal(0.12f, burst.transform.GetChild(0).localScale.x, 4);
		// A second wave at 0.3 s (18 frames) and a third at 0.6 s (36 frames) bring the count to
		// 16 and then 24.
		Assert.Equal(16, burst.transform.childCount);
		Harness.Frames(6);
		Assert.Equal(24, burst.transform.childCount);
		burst.GetComponent<GameOver>().SetPlayer(true);
		Assert.Equal(new Color(0.30588236f, 0.6901961f, 0.9098039f), prefab.GetComponent<GameOver>().pattern2.GetComponent<SpriteRenderer>().color);

		// Help grows while time stands still, and closing it restarts time and removes it after 0.2 s
		Time.timeScale = 0;
		Application.LoadLevelAdditive("Help");
		// The popup grows to full scale in 30 frames even with timeScale 0.
		Harness.Frames(30);
		Assert.Equal(1f, Scale("/Help/Scale"), 3);
		Harness.Tap("/Help/Scale/Button Back");
		Harness.Frames(11);
		// Eleven frames after Back it is still there; by frame 13 it is gone, about 0.2 s.
		Assert.True(Shown("/Help"));
		Harness.Frames(2);
		Assert.False(Shown("/Help") || Shown("/Help Backdrop"));

		// A wall of pattern 7 grows up when its player comes near, pulls back when it leaves, and replays for the other
		Engine.Reset();
		GameObject player = new GameObject("Player1");
		GameObject other = new GameObject("Player2");
		GameObject wallObject = new GameObject("Wall", typeof(SpriteRenderer), typeof(moveWall));
		wallObject.transform.position = new Vector3(-20, 0, 0);
		wallObject.transform.localScale = new Vector3(1, 2, 1);
		wallObject.SendMessage("setPattern", 7);
		// With no player nearby, the wall stays at its start position.
		Engine.Step(3);
		Near(new Vector3(-20, 0, 0), wallObject.transform.position);
		// Player1 is placed 4 units from the wall at x -20.
		player.transform.position = new Vector3(-24, 0, 0);
		Engine.Step(21);
		Near(new Vector3(-20, 1, 0), wallObject.transform.position);
		// The wall has risen by 1 and its height has doubled from 2 to 4.
		Assert.Equal(4f, wallObject.transform.localScale.y);
		player.transform.position = new Vector3(-40, 0, 0);
		Engine.Step(24);
		// After the player leaves, 24 steps bring the height back to 2.
		Assert.Equal(2f, wallObject.transform.localScale.y);
		other.transform.position = new Vector3(-20, 0, 0);
		Engine.Step(24);
		// Player2 at the wall makes it grow to 4 again.
		Assert.Equal(4f, wallObject.transform.localScale.y);
	}
}
