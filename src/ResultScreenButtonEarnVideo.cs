/*
 * Result-screen button for rewarded video. It is available while PlayerRewardVideo reports its
 * gift enabled, and a click logs the press to statistics and Facebook and then shows the video.
 */
using UnityEngine;

public class ResultScreenButtonEarnVideo : ResultScreenButton
{
    public override bool isEnable
    {
        get
        {
            return PlayerRewardVideo.instance.isEnableGift;
        }
    }

    public override ButtonType type
    {
        get
        {
            return ButtonType.EarnVideo;
        }
    }

    public override void NotificationOnClick()
    {
        StatisticsManager.LogEvent(StatisticsAction.PressRewardedVideo, StatisticsCategory.UserAction);
        FacebookHelper.AppEvent("PressRewardedVideo");                

        RewardedVideoManager.Show(onShowVideo);
    }

    void onShowVideo(bool result)
    {
        // Only a finished view collects the reward and notifies the containers, passing
        // EarnVideoTimer.
        if (result)
        {
            PlayerRewardVideo.instance.Collect();
            NotifyChangeType(ButtonType.EarnVideoTimer);
        }
    }
}
