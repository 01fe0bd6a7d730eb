using System;
using UnityEngine.Advertisements;

public static class RewardedVideoManager
{
    private const string PlacementId = "rewardedVideo";

    /// <summary>
    /// The callback gets true only when the video was watched to the end.
    /// </summary>
    public static void Show(Action<bool> callback)
    {
        Advertisement.Show(PlacementId, new ShowOptions { resultCallback = result => callback(result == ShowResult.Finished) });
    }
}
