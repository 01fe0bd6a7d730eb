// Stand-in for the Google Play Games plug-in's UI: logs and keeps which leaderboard it would show.
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();

        public string shownLeaderboardId;

        public void ShowLeaderboardUI(string id)
        {
            shownLeaderboardId = id;
            Debug.Log("Google Play Games: leaderboard " + id);
        }
    }
}
