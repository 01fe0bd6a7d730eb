// Stand-in for the VK sign-in plug-in: a VK group as the API describes it.
namespace com.playGenesis.VkUnityPlugin
{
    public class VKGroup
    {
        public int id;
        public string name;
        public int is_member;
    }
}
