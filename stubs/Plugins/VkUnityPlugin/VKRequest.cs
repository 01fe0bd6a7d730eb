// Stand-in for the VK sign-in plug-in: one call to the VK API and its answer.
using System;

namespace com.playGenesis.VkUnityPlugin
{
    public class VKRequest
    {
        public string url;
        public Action<VKRequest> CallBackFunction;
        public string response;
        public string error;
    }
}
