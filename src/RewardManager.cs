/*
 * Decides when reward prompts appear and grants rewards for new installs, store reviews and social
 * posts, keeping its timing state in SaveData.SystemSaveData. A social-post reward is a two-step
 * flow: SetSNSRewardMode stamps the post time, and when the app resumes, OnApplicationPause either
 * calls AddSNSReward (which rate-limits through SNSRewardDate) or clears the stamp. Every grant
 * ends in AddReward, which only records a page view at "/reward/" plus the kind.
 */
using UnityEngine;
using System.Collections;

public class RewardManager : Singleton<RewardManager> {
    public int RewardIntervalBootCount;
    public float LocalPushNotificationIntervalDay;
    public float SNSFeedRewardIntervalDay = 1;
    public int SNSFeedRewardSuccessSeconds = 20;
    public int RewardCountForSNSFeed = 3;
    public int RewardCountForReview = 3;
    public int RewardCountForInstall = 3;
    bool m_IsRewardDialogDisplayed;
    bool m_IsPushedSNSButton;

    public bool ShowRewardDialog(OnPressedOK action) {
        // Shows at most once per session, on boots whose count divides evenly: with
        // RewardIntervalBootCount 5, PlayCount 10 returns true, and PlayCount 11 runs action and
        // returns false. On true, action is not run here. RewardIntervalBootCount must be nonzero,
        // because a modulo by zero throws.
        if (SaveData.SystemSaveData.PlayCount % RewardIntervalBootCount == 0 && !m_IsRewardDialogDisplayed) {
            m_IsRewardDialogDisplayed = true;
            return true;
        } else {
            action();
            return false;
        }
    }

    public void CheckInstalledPackage() {
        var installCount = Native.getInstalledBrarovikApplicationCount();
        // A stored count of 0 means no baseline yet, so the first check records the count without
        // a reward. Later, only a rise grants one; a lower count is not stored.
        if (SaveData.SystemSaveData.InstalledAppCount == 0) {
            SaveData.SystemSaveData.InstalledAppCount = installCount;
        } else if (installCount > SaveData.SystemSaveData.InstalledAppCount) {
            SaveData.SystemSaveData.InstalledAppCount = installCount;
            AddReward(RewardCountForInstall, "install");
        }
        SaveData.Save();
    }

    public void OnApplicationPause(bool isPaused) {
        if (isPaused) {
            if (App.UI != null) {
                // Converts days to seconds: 1.5 days gives 1.5 × 86400 = 129600.
                int delaySeconds = (int)(LocalPushNotificationIntervalDay * 60f * 60f * 24f);
                Native.registerLocalNotification(0, App.UI.GetGameMessage(Message.Game_msg.GAME_TITLE), App.UI.GetGameMessage(Message.Game_msg.REMIND), delaySeconds);
            }
        } else if ((System.DateTime.Now - SaveData.SystemSaveData.SNSPostDate).TotalSeconds > SNSFeedRewardSuccessSeconds) {
            AddSNSReward();
        } else {
            // Coming back within SNSFeedRewardSuccessSeconds (20 by default) cancels the pending
            // post, so no reward is granted.
            SaveData.SystemSaveData.SNSPostDate = System.DateTime.MinValue;
        }
    }

    public void ShowReviewRewardDialog(float delay, string message, System.Action action) {
        StartCoroutine(_ShowReviewRewardDialog(delay, message, action));
    }

    IEnumerator _ShowReviewRewardDialog(float delay, string message, System.Action action) {
        yield return new WaitForSeconds(delay);

        App.UI.Dialog.ShowYesNo(message, (button) => {
            if (button == DIALOG_BUTTON.YES) {
                Application.OpenURL(string.Format("market://details?id={0}", Property.BundleIdentifier));
                AddReward(RewardCountForReview, "review");
                action();
            }
        });

    }

    public void ShowClearDialog(float delay, string message, System.Action action) {
        StartCoroutine(_ShowClearDialog(delay, message, action));
    }

    IEnumerator _ShowClearDialog(float delay, string message, System.Action action) {
        yield return new WaitForSeconds(delay);

        App.UI.Dialog.ShowYesNo(message, (button) => {
            if (button == DIALOG_BUTTON.YES) {
                Application.OpenURL(string.Format("market://details?id={0}", Property.BundleIdentifier));
                AddReward(RewardCountForReview, "review");
                action();
            }

            // Unlike the review dialog, this one also runs action on NO.
            if(button == DIALOG_BUTTON.NO) {
            	action();
            }
        });

    }

    public void SetSNSRewardMode() {
        SaveData.SystemSaveData.SNSPostDate = System.DateTime.Now;
        SaveData.Save();
    }

    public void AddSNSReward() {
        // The first reward ever only stamps SNSRewardDate and then grants. Later ones need
        // SNSFeedRewardIntervalDay to have passed, e.g. 86400 seconds for 1 day.
        if (SaveData.SystemSaveData.SNSPostDate == default(System.DateTime)) {
            return;
        } else {
            if (SaveData.SystemSaveData.SNSRewardDate == default(System.DateTime)) {
                SaveData.SystemSaveData.SNSRewardDate = System.DateTime.Now;
            } else {
                var requiredSeconds = (int) (86400f * SNSFeedRewardIntervalDay);
                if ((System.DateTime.Now - SaveData.SystemSaveData.SNSRewardDate).TotalSeconds < requiredSeconds) {
                    return;
                }
            }
        }

        // Clearing the post stamp before saving means a second resume cannot grant the same post
        // twice.
        SaveData.SystemSaveData.SNSPostDate = System.DateTime.MinValue;
        SaveData.SystemSaveData.SNSRewardDate = System.DateTime.Now;
        SaveData.Save();
        AddReward(RewardCountForSNSFeed, "sns");
    }

    public void AddReward(int RewardCount, string kind) {
        Native.TrackPageView("/reward/" + kind);
    }
}
