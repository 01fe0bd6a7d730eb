using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using com.playGenesis.VkUnityPlugin;

public class VkUsersLoader : VkLoader
{
    public List<VKUser> VkUserList { get; private set; }

    /// <summary>
    /// userIds is a comma list; null loads the signed-in user.
    /// </summary>
    public IEnumerator Load(string userIds = null)
    {
        return Send("users.get?" + (userIds == null ? "" : "user_ids=" + userIds + "&") + "fields=photo_200");
    }

    protected override void Read(JsonElement response)
    {
        VkUserList = response.Deserialize<List<VKUser>>(JsonOptions);
    }
}
