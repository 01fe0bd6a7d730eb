/*
 * Drives the leaderboard and options screens of a fresh GameScene through button clicks, simulated
 * time and a scriptable VkApi, and checks what each screen shows. The constructor seeds three
 * users, one friend, two groups and "level" scores before scene.Start(), so every test begins
 * logged out with user 1 as the current player. Screen fields are reached by name through F, which
 * wraps GameScene.Get; C clicks a named UIButton, and Open selects a screen and then runs 0.2 s so
 * responses without delay have arrived. Row and List turn the VK board's player row and ranked
 * list into strings for comparison.
 */
using System.IO;
using com.playGenesis.VkUnityPlugin;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class LeaderBoardTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own GameScene and its own
    /// seeded VkApi.
    /// </summary>
    private readonly GameScene scene = new GameScene();
    private readonly VkApi vk;
    private LeaderBoardScreen L { get { return scene.leaderBoardScreen; } }
    private OptionsScreen O { get { return scene.optionsScreen; } }
    /// <summary>
    /// The VK board inside the leaderboard screen; Row and List read their labels from it.
    /// </summary>
    private LeaderBoardVkBoard B { get { return F<LeaderBoardVkBoard>(L, "vkLeaderBoard"); } }
    /// <summary>
    /// The loading popup's GameObject, whose activeSelf tells whether a load is pending or has
    /// failed.
    /// </summary>
    private GameObject Popup { get { return F<LeaderBoardLoadingPopup>(L, "loadingPopup").gameObject; } }
    private GameObject Container { get { return F<GameObject>(L, "leaderboardContainer"); } }

    public LeaderBoardTests()
    {
        vk = scene.vk;
        // User 1 is the player Row reports: with score 5 he is third of three globally and second
        // of the two on the friends board.
        vk.userId = 1;
        vk.AddUser(1, "Ivan", "Petrov", null);
        vk.AddUser(2, "Anna", "Ivanova", null);
        vk.AddUser(3, "Oleg", "Sidorov", null);
        vk.AddFriend(2);
        vk.AddGroup(1001, "Games", false);
        vk.AddGroup(1002, "Ours", false);
        // Scores 5, 7 and 9 give the global order Oleg, Anna, Ivan that the list assertions
        // expect.
        vk.SetScore(1, "level", 5);
        vk.SetScore(2, "level", 7);
        vk.SetScore(3, "level", 9);
        // Seeding comes first, so the scene starts against users, groups and scores that already
        // exist.
        scene.Start();
    }

    /// <summary>
    /// Reads the named field of o as T through GameScene.Get; the tests use it for fields of
    /// screens, boards and popups.
    /// </summary>
    private static T F<T>(Object o, string f)
    {
        return GameScene.Get<T>(o, f);
    }

    private static void C(Object o, string f)
    {
        GameScene.Click(F<UIButton>(o, f));
    }

    /// <summary>
    /// Running 0.2 s after the switch lets load requests without response delay finish; tests that
    /// need finer timing call SelectScreen and EngineHost.Run themselves.
    /// </summary>
    private static void Open<T>() where T : IScreen
    {
        ScreenController.instance.SelectScreen<T>();
        EngineHost.Run(0.2f);
    }

    private string Row()
    {
        var s = F<LeaderBoardUserStats>(B, "userStats");
        // Gives "name|place|score", e.g. "Ivan Petrov|3|5" for the seeded global board.
        return F<UILabel>(s, "nameLabel").text + "|" + F<UILabel>(s, "placeLabel").text + "|" + F<UILabel>(s, "scoreLabel").text;
    }

    private string List()
    {
        // The whole list is one label, one "place. name - score" entry per line.
        return F<UILabel>(F<LeaderBoardListNames>(B, "usersList"), "label").text;
    }

    /// <summary>
    /// Options fields may hold a GameObject or a Component; the fallback takes the component's
    /// GameObject, and activeSelf reads that object's own flag only.
    /// </summary>
    private bool Shown(string f)
    {
        var v = F<Object>(O, f);
        return (v as GameObject ?? ((Component)v).gameObject).activeSelf;
    }

    [Fact]
    public void LoggedOutLoginShowsBoards()
    {
        Open<LeaderBoardScreen>();
        Assert.False(Container.activeSelf);
        Assert.True(F<Animator>(L, "vkButtonsAnimator").GetBool("on"));

        C(L, "vkLoginButton");

        Assert.True(vk.IsUserLoggedIn);
        Assert.True(Container.activeSelf);
        Assert.Equal("Ivan Petrov|3|5", Row());
    }

    [Fact]
    public void LoggedInLoadsGlobalBoardWithLatePopup()
    {
        vk.Login();
        // With a 0.2 s delay per response, the popup is still hidden at 0.1 s and shown at 0.2 s,
        // so it appears only for a slow load; 0.5 s later the answer is in and it is hidden again.
        vk.responseDelay = 0.2f;
        ScreenController.instance.SelectScreen<LeaderBoardScreen>();
        EngineHost.Run(0.1f);
        Assert.False(Popup.activeSelf);
        EngineHost.Run(0.1f);
        Assert.True(Popup.activeSelf);

        EngineHost.Run(0.5f);
        Assert.False(Popup.activeSelf);
        Assert.Equal("Ivan Petrov|3|5", Row());
        Assert.Equal("1. Oleg Sidorov - 9\n2. Anna Ivanova - 7\n3. Ivan Petrov - 5", List());
    }

    [Fact]
    public void FriendsAndGlobalButtonsSwitchBoards()
    {
        vk.Login();
        Open<LeaderBoardScreen>();

        // On the friends board only user 1 and friend 2 count, so Ivan's 5 is second behind Anna's
        // 7 and Oleg is absent.
        C(L, "leaderboardFriendsButton");
        Assert.Equal("Ivan Petrov|2|5", Row());
        Assert.Equal("1. Anna Ivanova - 7\n2. Ivan Petrov - 5", List());

        C(L, "leaderboardGlobalButton");
        Assert.Equal("Ivan Petrov|3|5", Row());
    }

    [Fact]
    public void FailedLoadOffersRetry()
    {
        vk.Login();
        // Disconnected before the screen opens, the load fails and the popup's retry element is
        // shown.
        vk.isConnected = false;
        Open<LeaderBoardScreen>();
        EngineHost.Run(0.2f);
        var popup = F<LeaderBoardLoadingPopup>(L, "loadingPopup");
        Assert.True(F<GameObject>(popup, "retry").activeSelf);

        // Reconnecting and pressing retry reloads the board and hides the popup.
        vk.isConnected = true;
        C(popup, "retryButton");
        EngineHost.Run(0.2f);

        Assert.False(Popup.activeSelf);
        Assert.Equal("Ivan Petrov|3|5", Row());
    }

    [Fact]
    public void JoinedGroupOpensItsPage()
    {
        // Re-adding group 1001 with true makes its join button open the group page at once, with
        // the board container still shown.
        vk.AddGroup(1001, "Games", true);
        vk.Login();
        Open<LeaderBoardScreen>();

        C(L, "vkJoinGamesVkGroupButon");

        Assert.Equal("https://vk.com/club1001", EngineHost.OpenedURL);
        Assert.True(Container.activeSelf);
    }

    [Theory]
    [InlineData("vkJoinGamesVkGroupButon", "animatorvkJoinGamesVkGroup", "animatorvkJoinOurGroup", "vkJoinVkGamesConfirmButton", 1001)]
    [InlineData("vkJoinOurVkGroupButon", "animatorvkJoinOurGroup", "animatorvkJoinGamesVkGroup", "vkJoinOurConfirmButton", 1002)]
    public void ConfirmDialogJoinsTheGroup(string join, string dialog, string other, string confirm, int id)
    {
        vk.Login();
        Open<LeaderBoardScreen>();
        var back = F<UIButton>(ScreenController.instance, "backButton").gameObject;

        C(L, join);
        // An open dialog sets only its own IsOn flag, disables the global board button and hides
        // the shared back button.
        Assert.True(F<Animator>(L, dialog).GetBool("IsOn"));
        Assert.False(F<Animator>(L, other).GetBool("IsOn"));
        Assert.False(F<UIButton>(L, "leaderboardGlobalButton").enabled);
        Assert.False(back.activeSelf);

        // Confirming while disconnected shows the loading popup and opens no page; after
        // reconnecting, retry completes the join, opens the group page, closes the dialog and
        // restores both buttons.
        vk.isConnected = false;
        C(L, confirm);
        EngineHost.Run(0.2f);
        Assert.True(Popup.activeSelf);
        Assert.Null(EngineHost.OpenedURL);

        vk.isConnected = true;
        C(F<LeaderBoardLoadingPopup>(L, "loadingPopup"), "retryButton");
        EngineHost.Run(0.2f);

        Assert.Equal("https://vk.com/club" + id, EngineHost.OpenedURL);
        Assert.False(F<Animator>(L, dialog).GetBool("IsOn"));
        Assert.True(back.activeSelf);
        Assert.True(F<UIButton>(L, "leaderboardGlobalButton").enabled);
    }

    [Fact]
    public void CancelReturnsToBoards()
    {
        vk.Login();
        Open<LeaderBoardScreen>();
        C(L, "vkJoinOurVkGroupButon");

        // Cancelling closes the dialog, brings the board and the global button back and opens no
        // page.
        C(L, "vkJoinOurUnConfirmButton");

        Assert.False(F<Animator>(L, "animatorvkJoinOurGroup").GetBool("IsOn"));
        Assert.True(Container.activeSelf);
        Assert.True(F<UIButton>(L, "leaderboardGlobalButton").enabled);
        Assert.Null(EngineHost.OpenedURL);
    }

    [Fact]
    public void FriendsRequestButtonLogsInThenOpensScreen()
    {
        Open<LeaderBoardScreen>();
        // Logged out, the first click only logs in and shows the board; the second click opens
        // VkFriendsRequestScreen.
        C(L, "vkRequestFriendButton");
        Assert.True(vk.IsUserLoggedIn);
        Assert.True(Container.activeSelf);

        C(L, "vkRequestFriendButton");
        Assert.True(Object.FindObjectOfType<VkFriendsRequestScreen>());
    }

    [Fact]
    public void GooglePlayButtonShowsBoard()
    {
        Open<LeaderBoardScreen>();
        // shownLeaderboardId sits on the static PlayGamesPlatform instance, so finally clears it
        // even when the assertion fails, keeping it from later tests.
        try
        {
            C(L, "googlePlayButton");
            Assert.NotNull(PlayGamesPlatform.Instance.shownLeaderboardId);
        }
        finally
        {
            PlayGamesPlatform.Instance.shownLeaderboardId = null;
        }
    }

    [Theory]
    [InlineData(true, "Ivan Petrov|?|4")]
    [InlineData(false, "Ivan Petrov|?|0")]
    public void PlayerMissingFromGlobalTakesFriendsScore(bool friendsAnswer, string row)
    {
        EngineHost.SetField(B, "leaderBoardType", VkLeaderBoardType.points);
        vk.SetScore(3, "points", 9);
        vk.Login();
        vk.responseDelay = 0.5f;
        ScreenController.instance.SelectScreen<LeaderBoardScreen>();
        EngineHost.Run(1.25f);
        vk.SetScore(1, "points", 4); // between the two answers
        vk.isConnected = friendsAnswer;
        EngineHost.Run(1f);

        Assert.Equal(row, Row());
        Assert.Equal("1. Oleg Sidorov - 9", List());
        Assert.False(Popup.activeSelf);
    }

    [Fact]
    public void EmptyBoardLeavesPanelsHidden()
    {
        // No user has a "score" value, so the loaded board is empty: player row, list and popup
        // all stay hidden.
        EngineHost.SetField(B, "leaderBoardType", VkLeaderBoardType.score);
        vk.Login();
        Open<LeaderBoardScreen>();

        Assert.False(F<LeaderBoardUserStats>(B, "userStats").gameObject.activeSelf);
        Assert.False(F<LeaderBoardListNames>(B, "usersList").gameObject.activeSelf);
        Assert.False(Popup.activeSelf);
    }

    [Fact]
    public void SoundAndMusicToggles()
    {
        Open<OptionsScreen>();
        C(O, "soundBtn");
        EngineHost.Frame();
        Assert.False(SoundManager.IsSoundEnable);
        Assert.True(Shown("soundOff"));
        Assert.False(Shown("soundOn"));
        C(O, "soundBtn");
        Assert.Equal("MenuMusicOn", EngineHost.PlayedClips[^1].name);

        C(O, "musicBtn");
        EngineHost.Frame();
        Assert.False(SoundManager.IsMusicEnable);
        Assert.True(F<AudioSource>(scene.sound, "_musicSource").mute);
        Assert.Equal("MenuMusicOff", EngineHost.PlayedClips[^1].name);
        Assert.True(Shown("musicOff"));
        Assert.False(Shown("musicOn"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void VkLoginShowsProfileAndLogoutHidesIt(bool localPhoto)
    {
        var path = Path.GetTempFileName();
        vk.AddUser(1, "Ivan", "Petrov", localPhoto ? path : "https://vk.com/photo.jpg");
        Open<OptionsScreen>();
        Assert.False(Shown("vkProfileContainer"));

        C(O, "vkLoginButton");
        EngineHost.Frame();
        Assert.True(Shown("vkProfileContainer"));
        Assert.False(Shown("vkLoginButton"));
        Assert.Equal("Petrov Ivan", F<UILabel>(O, "vkProfileLabel").text);
        Assert.Equal(localPhoto, Shown("vkAvatarTexture"));
        Assert.Equal(localPhoto ? path : null, F<UITexture>(O, "vkAvatarTexture").mainTexture?.name);

        C(O, "vkLogoutButton");
        Assert.False(vk.IsUserLoggedIn);
        Assert.True(Shown("vkLoginButton"));
        Assert.False(Shown("vkProfileContainer"));
        Assert.False(Shown("vkAvatarTexture"));
        File.Delete(path);
    }

    [Fact]
    public void GoogleSignInShowsAchievements()
    {
        Open<OptionsScreen>();
        Assert.False(Shown("achievementsBtn"));

        C(O, "signInGoogleBtn");
        Assert.True(Shown("achievementsBtn"));
        Assert.False(Shown("signInGoogleBtn"));

        var output = System.Console.Out;
        var log = new StringWriter();
        System.Console.SetOut(log);
        try
        {
            C(O, "achievementsBtn");
        }
        finally
        {
            System.Console.SetOut(output);
        }
        Assert.Contains("ShowAchievementsUI", log.ToString());
    }

    [Fact]
    public void InviteFriendsOpensRequestScreen()
    {
        Open<OptionsScreen>();
        C(O, "vkInviteFriendsButton");
        Assert.True(Object.FindObjectOfType<VkFriendsRequestScreen>());
    }

    [Fact]
    public void LoaderErrorsShowRetryAndHideProfile()
    {
        vk.userId = 9;
        vk.Login();
        Open<LeaderBoardScreen>();
        Assert.True(Popup.activeSelf);
        vk.userId = 1;
        C(L, "leaderboardFriendsButton");
        EngineHost.Run(0.2f);
        Assert.False(Popup.activeSelf);

        vk.userId = 9;
        C(L, "leaderboardGlobalButton");
        EngineHost.Run(0.2f);
        Assert.True(Popup.activeSelf);

        Open<OptionsScreen>();
        Assert.False(Shown("vkProfileContainer"));
    }

    [Fact]
    public void ProfileIsReusedForSameUser()
    {
        vk.Login();
        Open<OptionsScreen>();
        vk.isConnected = false;
        O.gameObject.SendMessage("OnApplicationFocus", true);
        Assert.True(Shown("vkProfileContainer"));
    }

    [Fact]
    public void HiddenScreensIgnoreLogin()
    {
        Open<LeaderBoardScreen>();
        Open<OptionsScreen>();
        Open<MainScreen>();

        vk.Login();

        Assert.False(Container.activeSelf);
        Assert.True(Shown("vkLoginButton"));
    }
}
