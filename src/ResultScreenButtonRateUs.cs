/*
 * Result-screen button for rating the app, available while PlayerRateUs.isEnable is true. A click
 * logs the press, opens the store page for the app's bundle id and marks the app as rated.
 */
using UnityEngine;

public class ResultScreenButtonRateUs : ResultScreenButton
{
    public override bool isEnable
    {
        get
        {
            return PlayerRateUs.instance.isEnable;
        }
    }

    public override ButtonType type
    {
        get
        {
            return ButtonType.RateUs;
        }
    }

    public override void NotificationOnClick()
    {
        StatisticsManager.LogEvent(StatisticsAction.PressRateUs, StatisticsCategory.UserAction);

        if (Application.isEditor)
        {
            // In the editor this only logs; the URL is still opened and the rated flag set.
            Debug.LogError("RateUs is not implemented in editor");
        }

        string bundleId = Application.bundleIdentifier;
        Application.OpenURL(string.Format("market://details?id={0}", bundleId));

        PlayerRateUs.instance.isRated = true;
    }
}
