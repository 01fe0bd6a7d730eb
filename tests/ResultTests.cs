/*
 * Exercises the result screen and what hangs off it: score labels, the stacked info labels,
 * restart timing, the universal button that offers one action, the free gift screen's donut
 * count-up and the button manager's three slots. Open starts the scene and selects ResultScreen
 * with history cleared. Helpers read fields by name; Universal runs a frame first, then reports
 * the one active button type, or BlockBegin when the universal button is hidden.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using BT = ResultScreenButton.ButtonType;

public class ResultTests
{
    private readonly GameScene scene = new GameScene();

    private static T F<T>(Object o, string f)
    {
        return GameScene.Get<T>(o, f);
    }

    private string Label(string group)
    {
        // Reads the text of the FormatLabel on the named group.
        return F<UILabel>(F<GameObject>(scene.resultScreen, group).GetComponent<FormatLabel>(), "_label").text;
    }

    private float Slot(string group)
    {
        var go = F<GameObject>(scene.resultScreen, group);
        // A hidden group reads as 0, so a 0 in the assertions means that group isn't shown.
        return go.activeSelf ? go.transform.localPosition.y : 0;
    }

    private BT Universal()
    {
        EngineHost.Frame();
        // Exactly one ResultScreenButton may be active; BlockBegin is used here to mean no button
        // at all.
        return F<UIButton>(scene.resultScreen, "universalBtn").gameObject.activeSelf
            ? F<List<ResultScreenButton>>(scene.resultScreen, "buttons").Single(b => b.gameObject.activeSelf).type : BT.BlockBegin;
    }

    private void ClickUniversal()
    {
        GameScene.Click(F<UIButton>(scene.resultScreen, "universalBtn"));
    }

    private void Open()
    {
        scene.Start();
        ScreenController.instance.SelectScreen<ResultScreen>(true);
    }

    private static int Donuts
    {
        get { return PlayerProfile.instance.donuts; }
    }

    [Fact]
    public void ShowsScoreTopScoreAndNewBestSounds()
    {
        scene.Start();
        // A top score of 2 and three enemy hits make the run a new best, so the crash leads to the
        // best screen, and its next button to the result screen with score 3 and top 3; the clips
        // played are exactly MenuNewBestAppear and then MenuClickShare.
        PlayerProfile.instance.TopScore = 2;
        GamePlay.instance.StartGame();
        for (int i = 0; i < 3; i++)
        {
            GamePlay.instance.NotifyHitEnemy();
        }
        GamePlay.instance.NotifyTrafficAccident();
        GamePlay.instance.NotifyCarStopped();
        GameScene.Click(F<UIButton>(scene.bestScreen, "next"));

        Assert.True(scene.resultScreen.gameObject.activeSelf);
        Assert.Equal("3", F<UILabel>(scene.resultScreen, "scoreTxt").text);
        Assert.Equal("3", F<UILabel>(F<FormatLabel>(scene.resultScreen, "topScoreTxt"), "_label").text);
        Assert.Equal(new[] { "MenuNewBestAppear", "MenuClickShare" }, EngineHost.PlayedClips.Select(c => c.name));
    }

    [Fact]
    public void LabelsShowWhenTheyApplyStackedFromTheTop()
    {
        Open();
        // At first only the collect group shows, at -100, with 1000 donuts to collect.
        Assert.Equal(new[] { 0, -100f, 0 }, new[] { Slot("freeGiftTimerGroup"), Slot("collectDotunsGroup"), Slot("earnDotunsGroup") });
        Assert.Equal("1000", Label("collectDotunsGroup"));

        // After the collects the donuts are 100, the collect label drops to 900 (1000 minus 100),
        // and all three groups stack at -100, -200 and -300 with the animator's labelsNum at 3.
        PlayerFreeGift.instance.Collect();
        PlayerFreeGift.instance.Collect();
        PlayerRewardVideo.instance.Collect();
        EngineHost.Frame();
        Assert.Equal(100, Donuts);
        Assert.Equal(new[] { -100f, -200f, -300f }, new[] { Slot("freeGiftTimerGroup"), Slot("collectDotunsGroup"), Slot("earnDotunsGroup") });
        Assert.Equal("03:59:59", Label("freeGiftTimerGroup"));
        Assert.Equal("900", Label("collectDotunsGroup"));
        Assert.Equal(3, F<Dictionary<string, object>>(F<Animator>(scene.resultScreen, "labelsAnimator"), "_parameters")["labelsNum"]);
    }

    [Fact]
    public void RestartAfterPointThreeSecondsRestartsOnMainScreen()
    {
        Open();
        var car = Object.FindObjectOfType<PlayerCar>();
        GameScene.Click(F<UIButton>(scene.resultScreen, "restartBtn"));
        // The restart fires between 0.26 s and 0.32 s: then the main screen is shown, the old car
        // is destroyed and a new one exists.
        EngineHost.Run(0.26f);
        Assert.True(scene.resultScreen.gameObject.activeSelf);
        EngineHost.Run(0.06f);
        Assert.True(scene.mainScreen.gameObject.activeSelf);
        Assert.False(scene.resultScreen.gameObject.activeSelf);
        Assert.False(car);
        Assert.True(Object.FindObjectOfType<PlayerCar>());
    }

    [Fact]
    public void UniversalButtonFollowsPriority()
    {
        Open();
        // The universal button prefers, in order: win prize at 1000 donuts, the reward video, the
        // free gift, rate us, then nothing once rated.
        PlayerProfile.instance.ChangeDonuts(1000);
        Assert.Equal(BT.WinPrize, Universal());
        PlayerProfile.instance.ChangeDonuts(-1000);
        Assert.Equal(BT.EarnVideo, Universal());
        PlayerRewardVideo.instance.Collect();
        Assert.Equal(BT.FreeGiftEnable, Universal());
        PlayerFreeGift.instance.Collect();
        Assert.Equal(BT.RateUs, Universal());
        PlayerRateUs.instance.isRated = true;
        Assert.Equal(BT.BlockBegin, Universal());
    }

    [Fact]
    public void EarnVideoRewardsOnlyAFinishedVideo()
    {
        Open();
        try
        {
            // Advertisement.result is static, so finally restores Finished for later tests; a
            // skipped video gives no donuts, a finished one gives 50 and uses up the video gift.
            Advertisement.result = UnityEngine.Advertisements.ShowResult.Skipped;
            ClickUniversal();
            Assert.Equal(0, Donuts);
            Advertisement.result = UnityEngine.Advertisements.ShowResult.Finished;
            ClickUniversal();
            Assert.Equal(50, Donuts);
            Assert.False(PlayerRewardVideo.instance.isEnableGift);
        }
        finally
        {
            Advertisement.result = UnityEngine.Advertisements.ShowResult.Finished;
        }
    }

    [Fact]
    public void FreeGiftOpensGiftScreen()
    {
        Open();
        PlayerRewardVideo.instance.Collect();
        // The frame in Universal refreshes the button to the free gift before the click, which
        // opens the gift screen with PlayerFreeGift as its model.
        Universal();
        ClickUniversal();
        Assert.True(scene.freeGiftScreen.gameObject.activeSelf);
        Assert.Same(PlayerFreeGift.instance, FreeGiftScreen.giftModel);
    }

    [Fact]
    public void RateUsOpensStoreAndMarksRated()
    {
        Open();
        PlayerRewardVideo.instance.Collect();
        PlayerFreeGift.instance.Collect();
        Universal();
        // Rate us opens the store page for Application.bundleIdentifier and marks the app rated.
        ClickUniversal();
        Assert.Equal("market://details?id=" + Application.bundleIdentifier, EngineHost.OpenedURL);
        Assert.True(PlayerRateUs.instance.isRated);
    }

    [Fact]
    public void WinPrizeNeedsFullCostAndLockedCar()
    {
        Open();
        // 999 donuts isn't enough: the video is offered and the label shows 1 left; at 1000 the
        // prize is offered, the collect group hides, and the click opens SlotMachineScreen.
        PlayerProfile.instance.ChangeDonuts(999);
        Assert.Equal(BT.EarnVideo, Universal());
        Assert.Equal("1", Label("collectDotunsGroup"));
        PlayerProfile.instance.ChangeDonuts(1);
        Assert.Equal(BT.WinPrize, Universal());
        Assert.False(F<GameObject>(scene.resultScreen, "collectDotunsGroup").activeSelf);
        ClickUniversal();
        Assert.NotNull(Object.FindObjectOfType<SlotMachineScreen>());
    }

    private DonutsTweener OpenGift()
    {
        Open();
        FreeGiftScreen.giftModel = PlayerFreeGift.instance;
        ScreenController.instance.SelectScreen<FreeGiftScreen>();
        EngineHost.Frame();
        GameScene.Click(F<GameObject>(scene.freeGiftScreen, "touchAreaGetGift").transform);
        return F<DonutsTweener>(scene.freeGiftScreen, "donutsTweener");
    }

    [Fact]
    public void GiftTapPlaysCountsUpInTwoSecondsAndReturns()
    {
        var tweener = OpenGift();
        Assert.True(F<FreeGiftController2d>(scene.freeGiftScreen, "giftController").isPlaying);
        // A second tap at 1 s awards 50 donuts within 0.55 s. The count-up takes 2 s, so it stands
        // near half, 25, after 1 s and at 50 after 2 s; 0.5 s later the result screen is back, and
        // the donuts are still 50.
        EngineHost.Run(1f);
        GameScene.Click(F<GameObject>(scene.freeGiftScreen, "touchAreaGetGift").transform);
        EngineHost.Run(0.55f);
        Assert.Equal(50, Donuts);
        EngineHost.Run(1f);
        Assert.InRange(tweener.value, 23, 27);
        EngineHost.Run(1f);
        Assert.Equal(50, tweener.value);
        Assert.True(scene.freeGiftScreen.gameObject.activeSelf);
        EngineHost.Run(0.5f);
        Assert.True(scene.resultScreen.gameObject.activeSelf);
        Assert.Equal(50, Donuts);
    }

    [Fact]
    public void StopAreaSkipsToOneSecondCountUp()
    {
        var tweener = OpenGift();
        EngineHost.Run(0.5f);
        // Tapping the stop area awards the 50 donuts at once and shortens the count-up to 1 s:
        // near 25 after 0.5 s, 50 after 1 s.
        GameScene.Click(F<GameObject>(scene.freeGiftScreen, "touchAreaStopAnimation").transform);
        Assert.Equal(50, Donuts);
        EngineHost.Run(0.5f);
        Assert.InRange(tweener.value, 23, 27);
        EngineHost.Run(0.5f);
        Assert.Equal(50, tweener.value);
        EngineHost.Run(1.6f);
        Assert.True(scene.resultScreen.gameObject.activeSelf);
        Assert.Equal(50, Donuts);
    }

    private static bool On(Animator a)
    {
        return a.GetBool("onselect");
    }

    [Fact]
    public void ManagerShowsDistinctTypesAndOneHighlight()
    {
        Open();
        var m = scene.resultButtonManager;
        var c = new[] { "topButton", "middleButton", "bottomButton" }.Select(f => F<ResultScreenButtonContainer>(m, f)).ToArray();
        var share = F<Animator>(m, "animatorFXShareButton");
        var restart = F<Animator>(m, "animatorFXRestartButton");
        // Builds "type,type,type" from each slot's active button, with * after the highlighted
        // slot, then " share" or " restart" when that effect is on; an empty slot gives an empty
        // entry.
        System.Func<string> state = () => string.Join(",", c.Select(x => F<List<ResultScreenButton>>(x, "_buttons").Where(b => b.gameObject.activeSelf)
            .Select(b => b.type.ToString()).SingleOrDefault() + (On(F<Animator>(x, "_fxAnimator")) ? "*" : ""))) + (On(share) ? " share" : "") + (On(restart) ? " restart" : "");

        System.Action<int> clickSlot = i => GameScene.Click(F<List<ResultScreenButton>>(c[i], "_buttons").Single(b => b.gameObject.activeSelf));

        m.ActivateTopButton(true);
        Assert.Equal("EarnVideo*,FreeGiftEnable,RateUs", state());
        // Using the top video gives 50 donuts, and the remaining types move up, leaving the bottom
        // slot empty.
        clickSlot(0);
        Assert.Equal(50, Donuts);
        Assert.Equal("FreeGiftEnable*,RateUs,", state());
        // An old last-collect time makes the reward video available again; with false the top slot
        // stays empty and the highlight moves to the middle one.
        PlayerPrefs.SetString("PlayerRewardVideoLastCollect", "2000-01-01T00:00:00Z");
        m.ActivateTopButton(false);
        Assert.Equal(",EarnVideo*,FreeGiftEnable", state());
        clickSlot(1);
        Assert.Equal(",FreeGiftEnable*,RateUs", state());
        PlayerFreeGift.instance.Collect();
        PlayerRateUs.instance.isRated = true;
        // With no offers left, true highlights restart and false highlights share; clicking the
        // share button moves the highlight to restart.
        m.ActivateTopButton(true);
        Assert.Equal(",, restart", state());
        m.ActivateTopButton(false);
        Assert.Equal(",, share", state());
        GameScene.Click(scene.resultScreen.GetComponentInChildren<ShareButton>());
        Assert.Equal(",, restart", state());
    }
}
