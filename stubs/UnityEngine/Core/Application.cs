// Stand-in for part of the Unity engine: Application (scene loading through the host, URLs, paths).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static readonly List<string> OpenedURLs = new List<string>();
		// Set when a script calls Application.Quit; the host decides what to do.
		public static bool QuitRequested;

		static string data;
		static string persistent;

		public static string loadedLevelName { get; set; } = "";
		public static bool isPlaying { get; set; } = true;
		/// <summary>
		/// Fixed false, unlike Unity, which gives true inside the Editor.
		/// </summary>
		public static bool isEditor { get { return false; } }

		public static string dataPath
		{
			get { return data ?? AppContext.BaseDirectory.TrimEnd('/', '\\'); }
			set { data = value; }
		}
		public static string persistentDataPath
		{
			get { return persistent ?? Path.Combine(Path.GetTempPath(), "UnityStandIn"); }
			set { persistent = value; }
		}

		public static void LoadLevel(string name) { Engine.RequestLoad(name, false); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.RequestLoad(name, false);
			return new AsyncOperation();
		}
		public static void LoadLevelAdditive(string name) { Engine.RequestLoad(name, true); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			Engine.RequestLoad(name, true);
			return new AsyncOperation();
		}

		public static void OpenURL(string url)
		{
			// Unity opens the URL in the browser; this stub only records and prints it.
			OpenedURLs.Add(url);
			Console.WriteLine("OpenURL: " + url);
		}

		public static void Quit() { QuitRequested = true; }

		internal static void ResetState()
		{
			loadedLevelName = "";
			OpenedURLs.Clear();
			QuitRequested = false;
			isPlaying = true;
		}
	}
}
