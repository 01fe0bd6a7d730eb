/*
 * Requests a VK app leaderboard with extended profiles. Each score item is joined to its profile
 * by user id, giving UserWithLevel rows.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using com.playGenesis.VkUnityPlugin;

public class VkAppLeaderboardLoader : VkLoader
{
    public List<UserWithLevel> UserWithLevelList { get; private set; }

    /// <summary>
    /// global false loads the signed-in user and its friends; entries come best score first.
    /// </summary>
    public IEnumerator Load(VkLeaderBoardType type, bool global)
    {
        return Send("apps.getLeaderboard?type=" + type + "&global=" + (global ? 1 : 0) + "&extended=1");
    }

    protected override void Read(JsonElement response)
    {
        // ToDictionary throws if the answer repeats a profile id.
        Dictionary<int, VKUser> profiles = response.GetProperty("profiles").Deserialize<List<VKUser>>(JsonOptions).ToDictionary(user => user.id);
        // The rows keep the order of the items array.
        UserWithLevelList = response.GetProperty("items").EnumerateArray().Select(item =>
        {
            // An item whose user has no profile in the answer throws KeyNotFoundException.
            VKUser user = profiles[item.GetProperty("user_id").GetInt32()];
            return new UserWithLevel { Id = user.id, Score = item.GetProperty("score").GetInt32(), FirstName = user.first_name, LastName = user.last_name };
        }).ToList();
    }
}
