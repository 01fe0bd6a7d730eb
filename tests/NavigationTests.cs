/*
 * Checks ScreenController's screen history: selecting screens builds it, the back button and
 * Escape step back through it, EnableBackButtonInput(false) blocks both, and SelectScreen with
 * true leaves nothing to go back to.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class NavigationTests
{
    private readonly GameScene scene = new GameScene();

    private UIButton backButton
    {
        get { return GameScene.Get<UIButton>(ScreenController.instance, "backButton"); }
    }

    [Fact]
    public void BestScreenNextShowsTheResultScreen()
    {
        scene.Start();
        ScreenController.instance.SelectScreen<BestScreen>(true);

        GameScene.Click(GameScene.Get<UIButton>(scene.bestScreen, "next"));

        Assert.False(scene.bestScreen.gameObject.activeSelf);
        Assert.True(scene.resultScreen.gameObject.activeSelf);
        Assert.Contains("t=screenview&cd=ResultScreen", GameScene.Get<GoogleAnalyticsV3>(scene.analytics, "googleAnalytic").hits);
    }

    [Fact]
    public void BackButtonAndEscapeReturnToThePreviousScreens()
    {
        scene.Start();
        ScreenController.instance.SelectScreen<OptionsScreen>();
        ScreenController.instance.SelectScreen<LeaderBoardScreen>();

        GameScene.Click(backButton);
        Assert.True(scene.optionsScreen.gameObject.activeSelf);
        Assert.False(scene.leaderBoardScreen.gameObject.activeSelf);

        // Escape is read on the next frame, and takes options back to main.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.True(scene.mainScreen.gameObject.activeSelf);
        Assert.False(scene.optionsScreen.gameObject.activeSelf);
    }

    [Fact]
    public void BackIsIgnoredWhileBackInputIsOff()
    {
        scene.Start();
        ScreenController.instance.SelectScreen<OptionsScreen>();
        ScreenController.instance.EnableBackButtonInput(false);

        GameScene.Click(backButton);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.True(scene.optionsScreen.gameObject.activeSelf);

        ScreenController.instance.EnableBackButtonInput(true);
        GameScene.Click(backButton);
        Assert.True(scene.mainScreen.gameObject.activeSelf);
    }

    [Fact]
    public void ClearHistoryLeavesNothingToGoBackTo()
    {
        scene.Start();
        ScreenController.instance.SelectScreen<OptionsScreen>();
        // true clears the history, so back from the result screen has nowhere to go and the result
        // screen stays active.
        ScreenController.instance.SelectScreen<ResultScreen>(true);

        GameScene.Click(backButton);

        Assert.True(scene.resultScreen.gameObject.activeSelf);
        Assert.False(scene.optionsScreen.gameObject.activeSelf);
    }
}
