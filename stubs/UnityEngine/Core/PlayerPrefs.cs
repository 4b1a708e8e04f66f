// Stand-in for part of the Unity engine: PlayerPrefs (kept in memory, saved as playerprefs.json in a host-settable folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static string folder;
		static Store store;

		// Where playerprefs.json lives; setting it drops what is in memory and reads that folder's file on next use.
		public static string Folder
		{
			get { return folder ?? Application.persistentDataPath; }
			set { folder = value; store = null; }
		}

		public static string FilePath { get { return Path.Combine(Folder, "playerprefs.json"); } }

		static Store Data
		{
			get
			{
				if (store != null) return store;
				store = new Store();
				try
				{
					if (File.Exists(FilePath))
						store = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) ?? new Store();
				}
				catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not read " + FilePath + ": " + e.Message); }
				store.ints ??= new Dictionary<string, int>();
				store.floats ??= new Dictionary<string, float>();
				store.strings ??= new Dictionary<string, string>();
				return store;
			}
		}

		static void Remove(string key)
		{
			Data.ints.Remove(key);
			Data.floats.Remove(key);
			Data.strings.Remove(key);
		}

		public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Data.ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Data.floats.TryGetValue(key, out float v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value ?? ""; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Data.strings.TryGetValue(key, out string v) ? v : defaultValue; }
		public static bool HasKey(string key) { return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key); }
		public static void DeleteKey(string key) { Remove(key); }
		public static void DeleteAll()
		{
			Data.ints.Clear();
			Data.floats.Clear();
			Data.strings.Clear();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Folder);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
		}
	}
}
