/// <summary>
/// An IScreen with no members of its own.
/// </summary>
public class VkFriendsRequestScreen : IScreen
{
}
