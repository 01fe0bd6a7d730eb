/// <summary>
/// The VK leaderboard types; the names are the API's "type" values.
/// </summary>
public enum VkLeaderBoardType
{
    level,
    points,
    score
}
