/// <summary>
/// Statistics categories, numbered from zero in order, so Debug is the default value.
/// </summary>
public enum StatisticsCategory {
  Debug,
  Event,
  Quest,
  Race,
  TimeLine,
  UserAction,
  Payment,
  VK,
}
