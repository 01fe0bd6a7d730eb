/*
 * Joins a VK group; success shows afterwards only as a null Error.
 */
using System.Collections;

public class VkGroupJoinLoader : VkLoader
{
    public IEnumerator Join(string groupId)
    {
        return Send("groups.join?group_id=" + groupId);
    }
}
