/// <summary>
/// Lists the statistics events that can be reported; members are numbered from zero in order, so
/// inserting or reordering them shifts later values.
/// </summary>
public enum StatisticsAction {
  Dummy,
  Complete,
  ReportDonuts,
  ReportCar,
  ReportScore,
  ReportTimeBetweenSessions,
  SelectCar,
  BuyCar,
  PressRateUs,
  PressWinPrize,
  PressRewardedVideo,
  PressFreeGift,
  PressShareTop,
  PressShareBuy,
  PressShareSlotMachine,  
  PressOptions,
  PressChangeCarMainScreen,
  PressChangeCarResultScreen,
  InviteFriend,
}
