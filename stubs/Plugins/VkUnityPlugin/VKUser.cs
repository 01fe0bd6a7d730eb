// Stand-in for the VK sign-in plug-in: a VK user as the API describes it.
namespace com.playGenesis.VkUnityPlugin
{
    public class VKUser
    {
        public int id;
        public string first_name;
        public string last_name;
        public string photo_200;
    }
}
