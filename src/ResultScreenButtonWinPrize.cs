/*
 * Result-screen button offered when there are enough donuts and a locked car exists; a click logs
 * the press and opens the slot machine screen.
 */
using UnityEngine;

public class ResultScreenButtonWinPrize : ResultScreenButton
{
    public override bool isEnable
    {
        get
        {
            return PlayerPrize.isEnoughDonuts && PlayerProfile.instance.ExistLockedCar;
        }
    }

    public override ButtonType type
    {
        get
        {
            return ButtonType.WinPrize;
        }
    }

    public override void NotificationOnClick()
    {
        StatisticsManager.LogEvent(StatisticsAction.PressWinPrize, StatisticsCategory.UserAction);

        ScreenController.instance.SelectScreen<SlotMachineScreen>();
    }
}
