/*
 * Checks that the save survives a restart, that custom data from another save version is dropped,
 * and how RewardManager's dialogs, reward timing, notifications and sharing behave. Results are
 * seen through the saved fields and through what Native and Application record: tracked pages,
 * scheduled notifications and opened URLs. Tracked counts how often one page was tracked.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveRewardShareTests
{
	const string UI = "/ApplicationManager/UI Root/";

	static int Tracked(string page)
	{
		return Native.TrackedPages.Count(p => p == page);
	}

	[Fact]
	public void SaveDataSurvivesRestart()
	{
		string dir = Harness.StartToMenu();
		Harness.Tap(UI + "Menu/Button Ranking");
		// The name is set on the input's label, not through UIInput.text, and registration with OK
		// still saves it.
		Harness.Find(UI + "RegisterRanking/Input/Label").GetComponent<UILabel>().text = "Tester";
		Harness.Tap(UI + "RegisterRanking/Button OK");
		CustomSaveData.save_field.tutorialFlag = true;
		CustomSaveData.Save();

		Harness.StartToMenu(dir);
		Assert.Equal("Tester", SaveData.SystemSaveData.UserName);
		// Each of the two starts counts as one play.
		Assert.Equal(2, SaveData.SystemSaveData.PlayCount);
		Assert.True(CustomSaveData.save_field.tutorialFlag);
	}

	[Fact]
	public void CustomDataOfAnotherVersionReadsAsDefaults()
	{
		string dir = Harness.StartToMenu();
		CustomSaveData.save_field.reviewFlag = true;
		CustomSaveData.Save();
		string version = Property.SAVE_VERSION;
		try
		{
			// With a changed version the stored custom data loads as null, so defaults are used;
			// the finally block restores the version for later tests.
			Property.SAVE_VERSION = version + "1";
			Harness.StartToMenu(dir);
			Assert.Null(SaveData.Load<CustomSaveData.SaveField>());
			Assert.False(CustomSaveData.save_field.reviewFlag);
		}
		finally
		{
			Property.SAVE_VERSION = version;
		}
	}

	[Fact]
	public void ReviewAndClearDialogsAnswerThroughTheirButtons()
	{
		Harness.StartToMenu();
		int ran = 0;
		RewardManager.I.ShowReviewRewardDialog(0.5f, "Rate it?", () => ran++);
		Harness.Frames(40);
		Harness.Tap(UI + "Dialog/Button Yes");
		// Yes opens the store page for this bundle, tracks the review page, runs the action and
		// closes the dialog.
		Assert.Equal("market://details?id=" + Property.BundleIdentifier, Application.OpenedURLs.Last());
		Assert.Equal(1, Tracked("/reward/review"));
		Assert.Equal(1, ran);
		Assert.Null(Harness.Find(UI + "Dialog"));

		// No on the clear dialog runs the action only.
		RewardManager.I.ShowClearDialog(0f, "Cleared!", () => ran++);
		Harness.Frames(2);
		Harness.Tap(UI + "Dialog/Button No");
		Assert.Equal(2, ran);
		// The store URL opened earlier is still the only URL, so No opened nothing.
		Assert.Single(Application.OpenedURLs);
		Assert.Equal(1, Tracked("/reward/review"));
	}

	[Fact]
	public void RewardTimingRules()
	{
		Harness.StartToMenu();
		RewardManager reward = RewardManager.I;
		int ran = 0;
		SaveData.SystemSaveData.PlayCount = 7;
		// A play count of 7 shows no dialog; 6 shows one, and a second call at 6 returns false.
		Assert.False(reward.ShowRewardDialog(() => ran++));
		SaveData.SystemSaveData.PlayCount = 6;
		Assert.True(reward.ShowRewardDialog(() => ran++));
		Assert.False(reward.ShowRewardDialog(() => ran++));
		Assert.Equal(2, ran);

		// The first installed count is the baseline; a rise rewards once.
		Native.InstalledAppCount = 2;
		reward.CheckInstalledPackage();
		Native.InstalledAppCount = 3;
		reward.CheckInstalledPackage();
		reward.CheckInstalledPackage();
		Assert.Equal(1, Tracked("/reward/install"));

		Program.Run("app pause");
		Native.Notification note = Native.Notifications.Single();
		Assert.Equal(Message.Get(Message.Game_msg.GAME_TITLE), note.title);
		Assert.Equal(Message.Get(Message.Game_msg.REMIND), note.message);
		// On pause, one reminder notification is scheduled a day later (86400 s).
		Assert.Equal(86400, note.delaySeconds);

		// A post pending for 30 s is rewarded on resume; one of 5 s is cleared; a second within a day is not rewarded.
		reward.SetSNSRewardMode();
		// Moving the post date 30 s back makes the post look 30 s old when the app resumes.
		SaveData.SystemSaveData.SNSPostDate = SaveData.SystemSaveData.SNSPostDate.AddSeconds(-30);
		Program.Run("app resume");
		Assert.Equal(1, Tracked("/reward/sns"));
		reward.SetSNSRewardMode();
		SaveData.SystemSaveData.SNSPostDate = SaveData.SystemSaveData.SNSPostDate.AddSeconds(-5);
		Program.Run("app resume");
		// A post only 5 s old is cleared, with no reward.
		Assert.Equal(default(DateTime), SaveData.SystemSaveData.SNSPostDate);
		reward.SetSNSRewardMode();
		SaveData.SystemSaveData.SNSPostDate = SaveData.SystemSaveData.SNSPostDate.AddSeconds(-30);
		Program.Run("app resume");
		Assert.Equal(1, Tracked("/reward/sns"));
	}

	[Fact]
	public void ShareResultToTwitter()
	{
		Harness.StartApp();
		Harness.StartRun();
		// What a stage-1 run of 350 leaves, then the result screen's share button.
		PlayerPrefs.SetInt("Stage", 1);
		PlayerPrefs.SetInt("Score", 350);
		// OnShare opens the share popup for the stored result, a stage-1 score of 350.
		GameController.I.SendMessage("OnShare");
		Harness.Frames(40);
		Harness.Tap("/Share/Scale/TWITTER");
		// the post starts the SNS reward
		Assert.NotEqual(default(DateTime), SaveData.SystemSaveData.SNSPostDate);
		string prefix = "https://twitter.com/intent/tweet?text=";
		Assert.StartsWith(prefix, Application.OpenedURLs.Last());
		// The text after the prefix is unescaped so it can be compared with the game's own
		// messages.
		string text = Uri.UnescapeDataString(Application.OpenedURLs.Last().Substring(prefix.Length));
		Assert.Contains(Message.Get(Message.Game_msg.COMMON_SNS_MSG_NORMAL) + "350" + Message.Get(Message.Game_msg.COMMON_SNS_MSG_NORMAL_AFTER), text);
		Assert.EndsWith(Message.Get(Message.Game_msg.SNS_HASH_TAG), text);

		Harness.Tap("/Share/Scale/FACEBOOK");
		// The Facebook button sets the store link and the result message on the Facebook object.
		Assert.Equal(Message.Get(Message.Game_msg.ANDROID_URL), Facebook.LinkURL);
		Assert.Equal(Message.Get(Message.Game_msg.RESULT_SNS_00_MSG), Facebook.Description);
	}
}
