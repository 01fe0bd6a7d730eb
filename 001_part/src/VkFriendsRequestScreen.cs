public class VkFriendsRequestScreen : IScreen
{
}
