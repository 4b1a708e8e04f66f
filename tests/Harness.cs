using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's app as a fresh process would, and drives it.
/// </summary>
public static class Harness
{
	static RankingServer s_Server;

	public static RankingServer Server
	{
		get
		{
			if (s_Server == null)
			{
				s_Server = new RankingServer();
				s_Server.Start();
			}
			return s_Server;
		}
	}

	/// <summary>
	/// A fresh start at the title; saveDir keeps the save data of an earlier start, null starts without any.
	/// </summary>
	public static string StartApp(string saveDir = null)
	{
		if (saveDir == null)
		{
			saveDir = Path.Combine(Path.GetTempPath(), "duo-tests", Guid.NewGuid().ToString("N"));
		}
		typeof(SceneManager).GetField("m_Semaphore", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		SaveData.SystemSaveData = new SaveData.SystemSaveField();
		CustomSaveData.save_field = new CustomSaveData.SaveField();
		GameState_Play.infiniteFlag = false;
		MapGenerator.loopNum = 0;
		GameControllerBase.Market = GameControllerBase.MARKET.GOOGLE_PLAY;
		Native.Reset();
		Program.Start(Server.Url, saveDir);
		return saveDir;
	}

	/// <summary>
	/// From the title into a running game: the play button, then the menu's start and its fades.
	/// </summary>
	public static void StartRun(string button = "/Title/Button Normal")
	{
		Tap(button);
		Frames(2);
		Tap("/ApplicationManager/UI Root/Menu/Button Start");
		Frames(80);
	}

	/// <summary>
	/// A fresh start, then the title's play button: the Play scene with the app's lasting objects, at the menu.
	/// </summary>
	public static string StartToMenu(string saveDir = null)
	{
		saveDir = StartApp(saveDir);
		Tap("/Title/Button Normal");
		Frames(2);
		return saveDir;
	}

	// The result screen of a stage's run, as the UI manager opens it.
	public static void ShowResult(int stage, int score)
	{
		PlayerPrefs.SetInt("Stage", stage);
		App.UI.CreateResult(score.ToString(), 0, false);
		Frames(1);
	}

	public static void Frames(int count)
	{
		Engine.Step(count);
	}

	public static void Tap(string path)
	{
		Assert.True(GameObject.Find(path) != null, "nothing to tap at " + path);
		Program.Tap(path);
	}

	public static GameObject Find(string path)
	{
		return GameObject.Find(path);
	}
}
