/*
 * Drives the ranking registration dialog and the ranking screen through the harness: it taps UI
 * paths, steps frames and reads labels, and it inspects what the test server stores. Send posts
 * scores straight through App.Ranking.sendData2 to fill the server with other players. Stored
 * reads raw server data over HTTP, apart from the game. Every test first calls ToMenu, which
 * empties Harness.Server. Tests that change Property.ApiUrl, Native.Network or Property.release
 * set them back before ending, because later tests share those statics.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using UnityEngine;
using Xunit;

public class RankingTests
{
	const string UI = "/ApplicationManager/UI Root/";
	const string REG = UI + "RegisterRanking/";
	const string RANK = UI + "Ranking/";
	/// <summary>
	/// Row objects are named with a two-digit index, so row 3 is "Item_03" under this grid.
	/// </summary>
	const string GRID = "DraggablePanel/Grid/Item_";

	// At the menu with an empty server; a name as if registered before.
	static string ToMenu(string name = null)
	{
		// Clearing comes after the start, so nothing stored by an earlier test or by startup
		// remains; a null name makes the ranking button open the registration dialog first.
		string save = Harness.StartToMenu();
		Harness.Server.Clear();
		SaveData.SystemSaveData.UserName = name;
		return save;
	}

	static void TypeName(string name)
	{
		// The name goes straight into the input's text, which skips typing; the one frame after OK
		// lets the dialog react, either closing or showing NameAlert.
		Harness.Find(REG + "Input").GetComponent<UIInput>().text = name;
		Harness.Tap(REG + "Button OK");
		Harness.Frames(1);
	}

	// A result without playing.
	static void Result(int stage, int score)
	{
		// Two frames let the result screen record the score before it is closed, so a high score
		// exists without a run.
		Harness.ShowResult(stage, score);
		Harness.Frames(2);
		App.UI.GameOver.Close();
	}

	/// <summary>
	/// rankingId 0 is the list under "Tab Normal" and 1 the one under "Tab Hard", as Showing's
	/// "Hard 50" row proves; data picks the row's record icon, so in Showing "5" gives U104 its
	/// Record5.
	/// </summary>
	static void Send(string key, int score, string name, string data, int rankingId = 0)
	{
		App.Ranking.sendData2(key, score, name, data, rankingId);
	}

	static void Push(string button, int frames = 3)
	{
		// Tab presses keep the default three frames so the lists can load; the Weekly, Top and
		// MyRanking buttons are given one frame.
		Harness.Tap(RANK + button);
		Harness.Frames(frames);
	}

	static string Text(string path)
	{
		GameObject go = Harness.Find(RANK + path);
		// Null when the object is absent, so callers can assert that a label is hidden; labels may
		// carry color tags like "[FFFFFF]...[-]".
		return go == null ? null : go.GetComponent<UILabel>().text;
	}

	// "name score" of the shown row, null when hidden
	static string Row(int i)
	{
		// Returns "name score"; the player's own row carries color tags, e.g. "[FFFFFF]Player1[-]
		// [FFFFFF]300[-]", while other rows read plainly, e.g. "Other 400".
		string row = GRID + i.ToString("D2");
		return Harness.Find(RANK + row) == null ? null : Text(row + "/Name") + " " + Text(row + "/Score");
	}

	// The game's API address then leads to a port where no server answers.
	static void PointAtAStoppedServer()
	{
		// A server is started only to obtain a real local URL, then stopped, so the next request
		// to it fails. Callers must set Property.ApiUrl back to Harness.Server.Url.
		RankingServer stopped = new RankingServer();
		stopped.Start();
		Property.ApiUrl = stopped.Url;
		stopped.Stop();
	}

	static string Stored(int rankingId)
	{
		using (HttpClient client = new HttpClient())
		{
			FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string> { { "app_id", "1" }, { "ranking_id", rankingId.ToString() } });
			// Blocks on .Result for the raw response body, which tests search for a name or for
			// "\"status\":false" when nothing is stored.
			return client.PostAsync(Harness.Server.Url + "ranking/get", form).Result.Content.ReadAsStringAsync().Result;
		}
	}

	[Fact]
	public void Registering()
	{
		string save = ToMenu();
		// With no name saved, the ranking button opens the registration dialog, and Cancel removes
		// it.
		Harness.Tap(UI + "Menu/Button Ranking");
		Harness.Tap(REG + "Button Cancel");
		Assert.Null(Harness.Find(UI + "RegisterRanking"));
		Harness.Tap(UI + "Menu/Button Ranking");
		// With the network off, the policy button shows the native error message and no policy
		// page.
		Native.Network = false;
		Harness.Tap(REG + "Button Policy");
		Assert.Equal("Network error", Native.LastMessageTitle);
		Native.Network = true;
		Harness.Tap(REG + "Button Policy");
		Harness.Tap(UI + "PrivacyPolicy/Button Close");
		Assert.Null(Harness.Find(UI + "PrivacyPolicy"));

		TypeName("Player1");
		Assert.Null(Harness.Find(UI + "RegisterRanking"));
		Assert.Equal(ApplicationManager.STATE.RANKING, App.State.CurrentStateNo);
		// Forty frames give the first send and the following read time to finish.
		Harness.Frames(40);
		// the first send made the user, with 0 in both rankings
		Assert.Equal("[FFFFFF]Player1[-] [FFFFFF]0[-]", Row(0));
		Assert.Equal("SCORE : [FFFFFF]0[-]", Text("MyHighScore"));
		Assert.Equal("RANK : [FFFFFF]1[-]", Text("MyRank"));
		Push("Tab Hard");
		Push("Button Weekly", 1);
		Push("Button Top", 1);
		Assert.Equal("[FFFFFF]Player1[-] [FFFFFF]0[-]", Row(0));
		// A fresh save field reloaded from disk proves that the registered name was written.
		SaveData.SystemSaveData = new SaveData.SystemSaveField();
		SaveData.Load();
		Assert.Equal("Player1", SaveData.SystemSaveData.UserName);
	}

	[Fact]
	public void NameRules()
	{
		ToMenu();
		Harness.Tap(UI + "Menu/Button Ranking");
		// Each name is refused: empty, punctuation, a space, non-ASCII letters, CJK characters,
		// and a character beyond U+FFFF.
		foreach (string name in new[] { "", "abc!", "Player 1", "Ünal", "名前", "\U0001D400" })
		{
			TypeName(name);
			Assert.NotNull(Harness.Find(REG + "NameAlert"));
			Harness.Tap(REG + "NameAlert/Button OK");
			Assert.Null(Harness.Find(REG + "NameAlert"));
		}
		// No refused name is saved, so the player stays unregistered.
		Assert.Null(SaveData.SystemSaveData.UserName);
	}

	[Fact]
	public void SendingAndReading()
	{
		ToMenu("Player1");
		Result(1, 300);
		// The lower second result must not replace 300 as the stage-1 best.
		Result(1, 150);
		Harness.Tap(UI + "Menu/Button Ranking");
		Harness.Frames(40);
		// no hard point yet: 0 is sent
		Assert.Contains("Player1", Stored(1));
		// A lone entry is place 1 in total, which gives TRACK_RECORD.MASTER.
		Assert.Equal("[FFFFFF]Player1[-] [FFFFFF]300[-]", Row(0));
		Assert.Null(Row(1));
		Assert.Equal("RANK : [FFFFFF]1[-]", Text("MyRank"));
		Assert.Equal(SaveData.TRACK_RECORD.MASTER, SaveData.SystemSaveData.TrackRecord);

		Send("user-0002", 400, "Other", "-1");
		Harness.Frames(2);
		Push("Tab Normal");
		// Other's 400 pushes Player1 to place 2, yet the better record earned earlier is not
		// lowered.
		Assert.Equal("Other 400", Row(0));
		Assert.Equal("[FFFFFF]Player1[-] [FFFFFF]300[-]", Row(1));
		Assert.Equal("RANK : [FFFFFF]2[-]", Text("MyRank"));
		Assert.Equal(SaveData.TRACK_RECORD.MASTER, SaveData.SystemSaveData.TrackRecord);

		// Stage 2 counts toward the hard list, so its 200 becomes Player1's hard score.
		Result(2, 200);
		Push("Tab Hard");
		Assert.Equal("[FFFFFF]Player1[-] [FFFFFF]200[-]", Row(0));
		Assert.Equal("SCORE : [FFFFFF]200[-]", Text("MyHighScore"));
	}

	[Fact]
	public void Showing()
	{
		ToMenu("Player1");
		// The local high score is what gets sent on opening, so 250 becomes Player1's normal
		// score.
		PlayerPrefs.SetInt("HiScore", 250);
		// A clock eight days back gives Old's entry a date outside the weekly list while keeping
		// it in the top list.
		Harness.Server.Clock = () => DateTime.UtcNow.AddDays(-8);
		Send("old", 5000, "Old", "0");
		Harness.Frames(2);
		Harness.Server.Clock = null;
		for (int i = 1; i <= 104; ++i)
		{
			// 104 users score 1001 to 1104, all above 250; the data (i % 11) varies their record
			// icons.
			Send("k" + i, 1000 + i, "U" + i.ToString("D3"), (i % 11).ToString());
		}
		Send("hard", 50, "Hard", "-1", 1);
		Harness.Frames(2);
		Harness.Tap(UI + "Menu/Button Ranking");
		Harness.Frames(40);

		// weekly first: medals for 1 to 3, then the place; track record icons; 100 rows
		Assert.NotNull(Harness.Find(RANK + "Button Weekly/On"));
		Assert.Equal("U104 1104", Row(0));
		Assert.NotNull(Harness.Find(RANK + GRID + "00/Rank/Rank1"));
		Assert.NotNull(Harness.Find(RANK + GRID + "00/Record5"));
		Assert.NotNull(Harness.Find(RANK + GRID + "01/Rank/Rank2"));
		Assert.NotNull(Harness.Find(RANK + GRID + "02/Rank/Rank3"));
		Assert.Null(Harness.Find(RANK + GRID + "02/Rank/RankLabel"));
		Assert.Equal("4", Text(GRID + "03/Rank/RankLabel"));
		Assert.NotNull(Row(99));
		Assert.Equal("NAME : [FFFFFF]Player1[-]", Text("MyName"));
		// The place counts the total list: Old plus the 104 users are above 250, so 105 + 1 = 106.
		Assert.Equal("RANK : [FFFFFF]106[-]", Text("MyRank"));
		Assert.Equal("SCORE : [FFFFFF]250[-]", Text("MyHighScore"));

		Push("Button Top", 1);
		Assert.NotNull(Harness.Find(RANK + "Button Top/On"));
		Assert.Null(Harness.Find(RANK + "Button Weekly/On"));
		Assert.Equal("Old 5000", Row(0));
		// around me: from place 56
		Push("Button MyRanking", 1);
		Assert.Equal("U050 1050", Row(0));
		Assert.Equal("56", Text(GRID + "00/Rank/RankLabel"));
		Push("Button Weekly", 1);
		Assert.Equal("U104 1104", Row(0));

		Push("Tab Hard");
		Assert.Equal("Hard 50", Row(0));
		// Player1 had no hard score, so 0 was sent and sits under Hard 50 at place 2.
		Assert.Equal("[FFFFFF]Player1[-] [FFFFFF]0[-]", Row(1));
		Assert.Equal("RANK : [FFFFFF]2[-]", Text("MyRank"));
		Push("Tab Normal");
		Assert.Equal("U104 1104", Row(0));

		// Seventy frames let the screen close and return to the menu.
		Push("Button Close", 70);
		Assert.Equal(ApplicationManager.STATE.MENU, App.State.CurrentStateNo);
		Assert.Null(Harness.Find(UI + "Ranking"));
		Assert.NotNull(Harness.Find(UI + "Menu"));
	}

	[Fact]
	public void ReadingWithoutAWeeklyPlace()
	{
		ToMenu("Player1");
		// Player1's 300 in both lists is dated outside the week, so it only counts in the top
		// lists.
		Harness.Server.Clock = () => DateTime.UtcNow.AddDays(-8);
		Send("user-0001", 300, "Player1", "-1");
		Send("user-0001", 300, "Player1", "-1", 1);
		Harness.Frames(2);
		Harness.Server.Clock = null;
		Send("w1", 200, "W1", "-1");
		Send("w2", 100, "W2", "-1", 1);
		Harness.Frames(2);
		// the send is lost offline, the reading comes later
		Native.Network = false;
		Harness.Tap(UI + "Menu/Button Ranking");
		Harness.Frames(40);
		Native.Network = true;
		Push("Tab Normal");
		Assert.Equal("W1 200", Row(0));
		// Place 1 comes from the total list, where 300 beats W1's 200, though Player1 has no
		// weekly entry.
		Assert.Equal("RANK : [FFFFFF]1[-]", Text("MyRank"));
		Push("Tab Hard");
		Push("Button Top", 1);
		Assert.Equal("[FFFFFF]Player1[-] [FFFFFF]300[-]", Row(0));

		// a failed reading leaves the hard tab with the hard lists
		Push("Tab Normal");
		PointAtAStoppedServer();
		Push("Tab Hard");
		Property.ApiUrl = Harness.Server.Url;
		Push("Button Weekly", 1);
		// W2 is the only weekly hard entry, so seeing it proves the hard data is still held.
		Assert.Equal("W2 100", Row(0));
	}

	[Fact]
	public void TrackRecordRules()
	{
		ToMenu("Player1");
		Harness.Server.Clock = () => DateTime.UtcNow.AddDays(-8);
		// Old's 5000 stays in the total list only, so Player1 can be third in the week but fourth
		// overall.
		Send("old", 5000, "Old", "0");
		Harness.Frames(2);
		Harness.Server.Clock = null;
		for (int i = 1; i <= 11; ++i)
		{
			// W1 to W11 score 100 to 1100 in both lists; Player1's 50 falls below all eleven,
			// hence weekly place 12.
			Send("w" + i, 100 * i, "W" + i, "-1");
			Send("w" + i, 100 * i, "W" + i, "-1", 1);
		}
		Send("user-0001", 50, "Player1", "-1");
		Harness.Frames(2);
		Harness.Tap(UI + "Menu/Button Ranking");
		Harness.Frames(40);
		// weekly place 12: none
		Assert.Equal(SaveData.TRACK_RECORD.NONE, SaveData.SystemSaveData.TrackRecord);

		// weekly place 3 (total 4)
		Send("user-0001", 950, "Player1", "-1");
		Harness.Frames(2);
		Push("Tab Normal");
		Assert.Equal(SaveData.TRACK_RECORD.THIRD, SaveData.SystemSaveData.TrackRecord);
		Assert.NotNull(Harness.Find(RANK + "Panel Middle/Icon/Sprite (rank_03)"));

		// weekly place 5 keeps the better third
		Send("w8", 2000, "W8", "-1");
		// With W8 and W9 above, 950 drops to weekly place 5.
		Send("w9", 2001, "W9", "-1");
		Harness.Frames(2);
		Push("Tab Normal");
		Assert.Equal(SaveData.TRACK_RECORD.THIRD, SaveData.SystemSaveData.TrackRecord);

		// first in total: master, kept over weekly places
		Send("user-0001", 6000, "Player1", "-1");
		Harness.Frames(2);
		Push("Tab Normal");
		Assert.Equal(SaveData.TRACK_RECORD.MASTER, SaveData.SystemSaveData.TrackRecord);
		Send("w7", 7000, "W7", "-1");
		Harness.Frames(2);
		Push("Tab Normal");
		Assert.Equal(SaveData.TRACK_RECORD.MASTER, SaveData.SystemSaveData.TrackRecord);
	}

	[Fact]
	public void ErrorAnswers()
	{
		ToMenu("Player1");
		// 300 is the score the send will use once the network is back.
		PlayerPrefs.SetInt("HiScore", 300);
		// offline: the send waits, the reading shows the message
		Native.Network = false;
		Harness.Tap(UI + "Menu/Button Ranking");
		Harness.Frames(40);
		Assert.Equal("Network error", Native.LastMessageTitle);
		Native.Network = true;
		// Nothing was stored, so the server answers "\"status\":false" for the normal list.
		Assert.Contains("\"status\":false", Stored(0));

		PointAtAStoppedServer();
		Native.LastMessageTitle = null;
		Push("Tab Normal");
		Assert.Equal("Network error", Native.LastMessageTitle);
		Property.ApiUrl = Harness.Server.Url;

		// a name the server refuses
		SaveData.SystemSaveData.UserName = "Player 1";
		Native.LastMessageTitle = null;
		App.Ranking.sendData();
		Harness.Frames(2);
		Assert.Equal("Network error", Native.LastMessageTitle);
		Assert.Contains("\"status\":false", Stored(0));

		// no ranking on the server: outside a release the lists are made up
		Property.release = false;
		try
		{
			Push("Tab Normal");
			Assert.StartsWith("WWWWW", Row(0));
		}
		finally
		{
			// Release mode is restored even if the assertion fails, because later tests share this
			// static.
			Property.release = true;
		}
	}
}
