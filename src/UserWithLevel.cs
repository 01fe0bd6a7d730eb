/// <summary>
/// One row of a VK app leaderboard.
/// </summary>
public class UserWithLevel
{
    public int Id { get; set; }
    public int Score { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
}
