/*
 * Uses Unity's Social API for sign-in state, authentication and achievements, but opens
 * leaderboards by id through the Google Play Games platform.
 */
using System;
using GooglePlayGames;
using UnityEngine;

public class SocialHelper : SingletonMonoBehaviour<SocialHelper>
{
    public bool isSignIn
    {
        get
        {
            return Social.localUser.authenticated;
        }
    }

    public void SignIn(Action<bool> onSignIn)
    {
        Social.localUser.Authenticate(onSignIn);
    }

    public void ShowAchievementsUI()
    {
        Social.ShowAchievementsUI();
    }

    public void ShowLeaderboardUI(string id)
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI(id);
    }
}
