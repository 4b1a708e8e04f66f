// Stand-in for the game's native platform bridge (the phone side of the app: network state, native
// message box, ads, installed apps, local notifications, analytics, review page, sound resume, user
// key). Every call is recorded in static fields that hosts and tests read and set. The user key is
// answered the way the native plug-in answers: a frame later, by sending "getUniqueId" with the key
// to the object named "RankingController". Reset() (also run by Engine.Reset) clears the record.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class Native
{
	/// <summary>A local notification the game asked for.</summary>
	public class Notification
	{
		public int id;
		public string title;
		public string message;
		public int delaySeconds;
	}

	/// <summary>Whether the phone is online (IsConnectedNetwork answers this).</summary>
	public static bool Network = true;

	/// <summary>The last native message box: title, text and button caption; null before any.</summary>
	public static string LastMessageTitle;
	public static string LastMessage;
	public static string LastMessageButton;
	/// <summary>How many message boxes were shown.</summary>
	public static int MessageCount;

	/// <summary>The ads switch, last set by enableAds.</summary>
	public static bool AdsEnabled = true;

	/// <summary>What getInstalledBrarovikApplicationCount answers.</summary>
	public static int InstalledAppCount;

	public static readonly List<Notification> Notifications = new List<Notification>();

	/// <summary>The paths given to TrackPageView, in order.</summary>
	public static readonly List<string> TrackedPages = new List<string>();

	/// <summary>How many times the review page was opened.</summary>
	public static int ReviewCount;

	/// <summary>What getSoundResume answers (non-zero: another app holds the sound).</summary>
	public static int SoundResume;

	/// <summary>How many times ProcessKillCommit was called.</summary>
	public static int ProcessKillCommitCount;

	/// <summary>The key getUserKey hands back.</summary>
	public static string UserKey = "user-0001";
	/// <summary>How many times getUserKey was called.</summary>
	public static int UserKeyRequests;

	static Bridge mBridge;

	static Native()
	{
		Engine.Resetting += Reset;
	}

	/// <summary>Puts every recorded and settable value back to its start.</summary>
	public static void Reset()
	{
		Network = true;
		LastMessageTitle = null;
		LastMessage = null;
		LastMessageButton = null;
		MessageCount = 0;
		AdsEnabled = true;
		InstalledAppCount = 0;
		Notifications.Clear();
		TrackedPages.Clear();
		ReviewCount = 0;
		SoundResume = 0;
		ProcessKillCommitCount = 0;
		UserKey = "user-0001";
		UserKeyRequests = 0;
		if (mBridge != null) Object.Destroy(mBridge.gameObject);
		mBridge = null;
	}

	public static bool IsConnectedNetwork()
	{
		return Network;
	}

	public static void ShowMessage(string title, string message, string button)
	{
		LastMessageTitle = title;
		LastMessage = message;
		LastMessageButton = button;
		MessageCount++;
		System.Console.WriteLine("Native.ShowMessage: " + title + " / " + message);
	}

	public static void enableAds(bool enable)
	{
		AdsEnabled = enable;
		System.Console.WriteLine("Native.enableAds: " + enable);
	}

	public static int getInstalledBrarovikApplicationCount()
	{
		return InstalledAppCount;
	}

	public static void registerLocalNotification(int id, string title, string message, int delaySeconds)
	{
		Notifications.Add(new Notification { id = id, title = title, message = message, delaySeconds = delaySeconds });
		System.Console.WriteLine("Native.registerLocalNotification: " + title + " / " + message + " / " + delaySeconds);
	}

	public static void TrackPageView(string path)
	{
		TrackedPages.Add(path);
		System.Console.WriteLine("Native.TrackPageView: " + path);
	}

	public static void goReview()
	{
		ReviewCount++;
	}

	public static int getSoundResume()
	{
		return SoundResume;
	}

	public static void ProcessKillCommit()
	{
		ProcessKillCommitCount++;
	}

	/// <summary>Asks for the user key; it arrives next frame as the message "getUniqueId" to the object named "RankingController".</summary>
	public static void getUserKey()
	{
		UserKeyRequests++;
		if (mBridge == null)
		{
			GameObject go = new GameObject("Native (bridge)");
			Object.DontDestroyOnLoad(go);
			mBridge = go.AddComponent<Bridge>();
		}
		mBridge.StartCoroutine(Bridge.SendUserKey(UserKey));
	}

	/// <summary>The hidden object that delivers the native side's answers a frame later.</summary>
	public class Bridge : MonoBehaviour
	{
		internal static IEnumerator SendUserKey(string key)
		{
			yield return null;
			GameObject receiver = GameObject.Find("RankingController");
			if (receiver != null) receiver.SendMessage("getUniqueId", key, SendMessageOptions.DontRequireReceiver);
			else Debug.LogWarning("Native.getUserKey: no object named RankingController to answer");
		}
	}
}
