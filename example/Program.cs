using System;
using System.IO;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host: does the engine's part (scenes, input, frames) and reads commands, one a line.
/// Settings: RANKING_API_URL (the ranking server's address; without it a local stand-in server is started on
/// 127.0.0.1) and SAVE_DIR (where the save data file is kept; default ./save).
/// </summary>
public static class Program
{
	static readonly List<Vector2> m_Touches = new List<Vector2>();
	static RankingServer m_Server;

	public static int Main(string[] args)
	{
		string apiUrl = Environment.GetEnvironmentVariable("RANKING_API_URL");
		if (string.IsNullOrEmpty(apiUrl))
		{
			m_Server = new RankingServer();
			m_Server.Start();
			apiUrl = m_Server.Url;
		}
		Start(apiUrl, Environment.GetEnvironmentVariable("SAVE_DIR") ?? "save");

		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) { continue; }
			Console.WriteLine("> " + line);
			if (!Run(line)) { break; }
		}
		Engine.Quit();
		if (m_Server != null) { m_Server.Stop(); }
		return 0;
	}

	/// <summary>
	/// Starts the app at its title, as the engine starts a build with its first scene.
	/// </summary>
	public static void Start(string apiUrl, string saveDir)
	{
		Engine.Reset();
		Property.ApiUrl = apiUrl;
		Directory.CreateDirectory(saveDir);
		PlayerPrefs.Folder = Path.GetFullPath(saveDir);
		Application.dataPath = AppContext.BaseDirectory;
		Engine.SceneLoader = Scenes.Load;
		Application.LoadLevel("Title");
		Engine.Step(1);
	}

	public static bool Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string rest = line.Substring(words[0].Length).Trim();
		switch (words[0])
		{
		case "frames":
			Engine.Step(int.Parse(words[1]));
			break;
		case "touch":
			m_Touches.Clear();
			for (int i = 1; i + 1 < words.Length; i += 2)
			{
				m_Touches.Add(new Vector2(Number(words[i]), Number(words[i + 1])));
			}
			Input.SetTouches(m_Touches.ToArray());
			break;
		case "release":
			Input.ClearTouches();
			break;
		case "tap":
			Tap(rest);
			break;
		case "show":
			Show(rest);
			break;
		case "type":
			Type(rest);
			break;
		case "pref":
			Console.WriteLine(rest + " = " + (PlayerPrefs.HasKey(rest) ? Pref(rest) : "(none)"));
			break;
		case "userkey":
			// the phone hands the app another user key
			Native.UserKey = words[1];
			Native.getUserKey();
			break;
		case "server":
			// "server stop": the stand-in ranking server goes away
			if (words[1] == "stop" && m_Server != null) { m_Server.Stop(); }
			break;
		case "network":
			Native.Network = words[1] == "on";
			break;
		case "app":
			Engine.SendToAll("OnApplicationPause", words[1] == "pause");
			break;
		case "state":
			Console.WriteLine("game " + (GameController.I == null ? "-" : GameController.I.GetCurrentStateNo().ToString())
				+ ", app " + (ApplicationManager.I == null ? "-" : App.State.CurrentStateNo.ToString())
				+ ", timeScale " + Time.timeScale + ", time " + Time.time.ToString("F2"));
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("Unknown command " + words[0]);
			break;
		}
		return true;
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static string Pref(string key)
	{
		string text = PlayerPrefs.GetString(key, null);
		return string.IsNullOrEmpty(text) ? PlayerPrefs.GetInt(key).ToString() : text;
	}

	/// <summary>
	/// A tap on a button is its click, which its button message forwards.
	/// </summary>
	public static void Tap(string path)
	{
		GameObject button = GameObject.Find(path);
		if (button == null)
		{
			Console.WriteLine("Nothing to tap at " + path);
			return;
		}
		button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// "PATH = TEXT" types the text into the input field at that path.
	/// </summary>
	public static void Type(string rest)
	{
		int split = rest.IndexOf(" =");
		GameObject go = split < 0 ? null : GameObject.Find(rest.Substring(0, split));
		UIInput input = go == null ? null : go.GetComponent<UIInput>();
		if (input == null)
		{
			Console.WriteLine("No input at " + rest);
			return;
		}
		input.text = rest.Substring(split + 2).Trim();
	}

	public static void Show(string path)
	{
		GameObject go = GameObject.Find(path);
		if (go == null)
		{
			Console.WriteLine(path + ": not found or inactive");
			return;
		}
		string text = path + ": active " + go.activeInHierarchy + ", position " + go.transform.position;
		UILabel label = go.GetComponent<UILabel>();
		UISprite sprite = go.GetComponent<UISprite>();
		if (label != null) { text += ", text \"" + label.text + "\""; }
		if (sprite != null) { text += ", sprite " + sprite.spriteName + ", alpha " + sprite.alpha; }
		AudioSource audio = go.GetComponent<AudioSource>();
		if (audio != null) { text += ", sound " + (audio.isPlaying ? "playing" : "stopped") + ", volume " + audio.volume + ", pitch " + audio.pitch; }
		Console.WriteLine(text);
	}
}
