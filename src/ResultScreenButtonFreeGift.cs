/*
 * Result-screen button for the free gift, available while the gift is enabled.
 */
using UnityEngine;

public class ResultScreenButtonFreeGift : ResultScreenButton
{
    public override ButtonType type
    {
        get
        {
            return ButtonType.FreeGiftEnable;
        }
    }

    public override bool isEnable
    {
        get
        {
            return PlayerFreeGift.instance.isEnableGift;
        }
    }

    public override void NotificationOnClick()
    {
        StatisticsManager.LogEvent(StatisticsAction.PressFreeGift, StatisticsCategory.UserAction);
     
        // The model goes into the static field before the switch, so FreeGiftScreen has it when it
        // opens.
        FreeGiftScreen.giftModel = PlayerFreeGift.instance;
        ScreenController.instance.SelectScreen<FreeGiftScreen>();
    }
}
