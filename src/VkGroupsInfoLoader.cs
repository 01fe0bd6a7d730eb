/*
 * Fetches several VK groups in one call, with the ids joined by commas, and deserializes the
 * response array into VKGroup objects.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using com.playGenesis.VkUnityPlugin;

public class VkGroupsInfoLoader : VkLoader
{
    public List<VKGroup> VkGroupList { get; private set; }

    public IEnumerator Load(params string[] groupIds)
    {
        return Send("groups.getById?group_ids=" + string.Join(",", groupIds));
    }

    protected override void Read(JsonElement response)
    {
        VkGroupList = response.Deserialize<List<VKGroup>>(JsonOptions);
    }
}
