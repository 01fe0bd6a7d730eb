/*
 * Loads the current VK user and then the app leaderboard, either global or friends, and fills the
 * current-user stats panel and the user list. Loading is the entry point: it restarts the load
 * coroutine and flips the two mode-switch animators. Callers poll IsLoading and Error, because the
 * result is reported through these flags rather than returned.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class LeaderBoardVkBoard : MonoBehaviour
{
    private const string AnimatorButtonOnKey = "ButtonOn";

    VkUsersLoader usersLoader;
    VkAppLeaderboardLoader appLeaderboardLoader;

    [SerializeField] LeaderBoardListNames usersList;
    [SerializeField] LeaderBoardUserStats userStats;
    [SerializeField] VkLeaderBoardType leaderBoardType;

    [SerializeField] Animator animatorLeaderboardFriendsSwitchButton;
    [SerializeField] Animator animatorLeaderboardGlobalSwitchButton;

    private bool _isLoading;
    private string _error;
    private Coroutine _loadingAsyncRoutine;
    private bool _isGlobal;

    public bool IsLoading
    {
        get
        {
            return _isLoading;
        }
    }

    public string Error
    {
        get
        {
            return _error;
        }
    }

    /// <summary>
    /// The user is fetched first, because SetToUi treats that list's first entry as the current
    /// user. The first error ends the load with _error set and IsLoading false, leaving both panels
    /// hidden.
    /// </summary>
    public IEnumerator LoadingAsync(bool isGlobal)
    {
        _isGlobal = isGlobal;

        _isLoading = true;
        _error = null;

        userStats.gameObject.SetActive(false);
        usersList.gameObject.SetActive(false);

        usersLoader = new VkUsersLoader();

        yield return usersLoader.Load(null);

        if (!string.IsNullOrEmpty(usersLoader.Error))
        {
            _error = usersLoader.Error;
            _isLoading = false;
            yield break;
        }

        appLeaderboardLoader = new VkAppLeaderboardLoader();

        yield return appLeaderboardLoader.Load(leaderBoardType, isGlobal);

        if (!string.IsNullOrEmpty(appLeaderboardLoader.Error))
        {
            _error = appLeaderboardLoader.Error;
            _isLoading = false;
            yield break;
        }

        // _isLoading stays true through SetToUi, including its extra friends fetch, so pollers
        // wait until the panels are filled.
        yield return SetToUi();

        _isLoading = false;
    }

    public IEnumerator SetToUi()
    {
        if (usersLoader.VkUserList == null || usersLoader.VkUserList.Count == 0)
        {
            Debug.LogError("vk user not loaded!");
            yield break;
        }

        if (appLeaderboardLoader.UserWithLevelList == null || appLeaderboardLoader.UserWithLevelList.Count == 0)
        {
            Debug.LogError("vk leaderboard not loaded!");
            yield break;
        }

        // Treated as the current user: the users load was made with a null argument, and its first
        // entry is used.
        var currentUser = usersLoader.VkUserList[0];

        var currentUserStats = appLeaderboardLoader.UserWithLevelList.FirstOrDefault((user) => { return user.Id == currentUser.id; });

        bool isHaveCurrentUserPlace = true;

        // Not found on the global board: the score is taken from the friends board, but the global
        // place stays unknown. If that load fails too, the profile's top score is shown below.
        if (currentUserStats == null && _isGlobal)
        {
            VkAppLeaderboardLoader friendsScoreLoader = new VkAppLeaderboardLoader();
            yield return friendsScoreLoader.Load(leaderBoardType, false);

            if (friendsScoreLoader.UserWithLevelList != null)
                currentUserStats = friendsScoreLoader.UserWithLevelList.FirstOrDefault((user) => { return user.Id == currentUser.id; });
            isHaveCurrentUserPlace = false;
        }

        if (currentUserStats != null)
        {
            // Starting at -2 makes the shown place -1 when there is no global place, the same
            // value used for a missing user. A user at index 0 shows place 1.
            int currentUserPlace = -2;

            if (isHaveCurrentUserPlace)
                currentUserPlace = appLeaderboardLoader.UserWithLevelList.IndexOf(currentUserStats);

            userStats.SetStat(
                string.Format("{0} {1}", currentUser.first_name, currentUser.last_name),
                currentUserPlace + 1,
                currentUserStats.Score);
        }
        else
        {
            userStats.SetStat(
                string.Format("{0} {1}", currentUser.first_name, currentUser.last_name),
                -1,
                PlayerProfile.instance.TopScore);
        }

        userStats.gameObject.SetActive(true);
        usersList.gameObject.SetActive(true);

        usersList.SetUsers(appLeaderboardLoader.UserWithLevelList);
    }

    /// <summary>
    /// Stops the previous load so only one coroutine writes _isLoading and _error.
    /// </summary>
    public void Loading(bool isGlobal)
    {
        _isLoading = true;

        try
        {
            if (_loadingAsyncRoutine != null)
                StopCoroutine(_loadingAsyncRoutine);
        }
        catch (Exception)
        { }

        _loadingAsyncRoutine = StartCoroutine(LoadingAsync(isGlobal));

        // Global mode turns on the friends button and friends mode turns on the global button,
        // which leaves the switch to the other board active.
        animatorLeaderboardGlobalSwitchButton.SetBool(AnimatorButtonOnKey, !isGlobal);
        animatorLeaderboardFriendsSwitchButton.SetBool(AnimatorButtonOnKey, isGlobal);
    }
}
