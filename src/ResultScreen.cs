/*
 * Shows the end-of-game results: the score, the top score, up to three status labels and one
 * universal button. The labels are the free gift timer, the donuts still needed for a prize and
 * the reward video timer. The universal button stands in for whichever ResultScreenButton has the
 * lowest enabled type. Awake wires the buttons, builds the lookup by type and records the starting
 * positions of the three label groups as slots. OnEnable fills in the scores and calls Update at
 * once, and Update then rechecks the labels and buttons every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class ResultScreen : IScreen
{                
    [SerializeField] UILabel        scoreTxt;
    [SerializeField] FormatLabel    topScoreTxt;

    [Space(10)]
    [SerializeField] Animator labelsAnimator;
    [SerializeField] GameObject freeGiftTimerGroup;
    [SerializeField] GameObject collectDotunsGroup;
    [SerializeField] GameObject earnDotunsGroup;

    [Space(10)]
    [SerializeField] Animator positonResultAnimator;

    [SerializeField] UIButton universalBtn;

    [SerializeField] UIButton restartBtn;
    
    [SerializeField] List<ResultScreenButton> buttons = new List<ResultScreenButton>();
    
    /// <summary>
    /// Filled in Awake from buttons. Two buttons with the same type make Dictionary.Add throw
    /// there.
    /// </summary>
    Dictionary<ResultScreenButton.ButtonType, ResultScreenButton> buttonsDict = new Dictionary<ResultScreenButton.ButtonType, ResultScreenButton>();

    /// <summary>
    /// Slots in the order free gift, prize, video. Visible labels are packed into them from the
    /// first, so if only the prize label shows, it takes slot 0.
    /// </summary>
    List<Vector3> localLabelPositions = new List<Vector3>();


    void Awake()
    {
        // Restart waits 0.3 seconds before switching the screen.
        restartBtn.onClick.Add(new EventDelegate(() => { StartCoroutine(WaitAndRestart()); }));
        universalBtn.onClick.Add(new EventDelegate(UniversalButtonClick));

        foreach (var button in buttons)
        {
            buttonsDict.Add(button.type, button);
        }

        localLabelPositions.Add(freeGiftTimerGroup.transform.localPosition);
        localLabelPositions.Add(collectDotunsGroup.transform.localPosition);
        localLabelPositions.Add(earnDotunsGroup.transform.localPosition);
    }

    IEnumerator WaitAndRestart()
    {
        yield return new WaitForSeconds(0.3f);

        ScreenButton.SetScreen(ScreenType.MainAndRestart);
    }

    void OnEnable()
    {
        int score = GamePlay.score;
        bool newBestResult = GamePlay.isBestResult;

        if (newBestResult)
        {
            sound.PlaySound(SoundEffect.MenuNewBestAppear);
            sound.PlaySound(SoundEffect.MenuClickShare);
        }

        scoreTxt.text   = score.ToString();
        topScoreTxt.text = PlayerProfile.instance.TopScore.ToString();

        // Called directly so the labels and the button are set before the first frame is drawn.
        Update();
    }

    ResultScreenButton GetCurrentUniversalButton()
    {
        // Walks the types from None up to but not including BlockBegin, so a lower value wins. If
        // WinPrize (1) and RateUs (4) are both enabled, WinPrize is returned; if none is enabled,
        // null.
        for (ResultScreenButton.ButtonType i = ResultScreenButton.ButtonType.None; i < ResultScreenButton.ButtonType.BlockBegin; i++)
        {
            if (buttonsDict.ContainsKey(i) && buttonsDict[i].isEnable)
            {
                return buttonsDict[i];
            }
        }

        return null;
    }

    void UniversalButtonUpdate()
    {
        ResultScreenButton resultButton = GetCurrentUniversalButton();
        var newState = resultButton != null;
        universalBtn.gameObject.SetActive(newState);
        // Runs only on a change. Advancing the animator by 100 seconds finishes the position
        // transition at once instead of animating it.
        if (newState != positonResultAnimator.GetBool("ButtonOn"))
        {
            positonResultAnimator.SetBool("ButtonOn", newState);
            positonResultAnimator.Update(100);
        }        

        foreach (var button in buttons)
        {
            // Only the chosen button's object stays active, and SetActive is called only where the
            // state differs.
            bool isActive = button == resultButton;
            if (button.gameObject.activeSelf != isActive)
            {
                button.gameObject.SetActive(isActive);
            }
        }
    }

    void UniversalButtonClick()
    {
        ResultScreenButton resultButton = GetCurrentUniversalButton();

        // The button is fetched again at click time, and the Unity null test skips the click when
        // none is enabled.
        if (resultButton)
        {
            resultButton.NotificationOnClick();
        }
    }

    void Update()
    {
        // Counts the visible labels and also indexes the next free slot; its final value, 0 to 3,
        // goes to labelsAnimator.
        int gameObjIndexToRelocate = 0;

        // The free gift timer shows only while the gift is not yet available and
        // PlayerFreeGift.instance exists.
        bool freeGiftNeedToDisplay = PlayerFreeGift.instance && !PlayerFreeGift.instance.isEnableGift; 
        freeGiftTimerGroup.SetActive(freeGiftNeedToDisplay);
        if (freeGiftNeedToDisplay)
        {
            freeGiftTimerGroup.transform.localPosition = localLabelPositions[gameObjIndexToRelocate];
            ++gameObjIndexToRelocate;

            var freeGiftLabel = freeGiftTimerGroup.GetComponentInChildren<FormatLabel>();
            freeGiftLabel.text = PlayerFreeGift.instance.ToStringTimer();         
        }

        // Shown while the count is above zero.
        bool prizeNeedToDisplay = PlayerPrize.donutsNeededForPrize > 0;
        collectDotunsGroup.SetActive(prizeNeedToDisplay);
        if (prizeNeedToDisplay)
        {
            collectDotunsGroup.transform.localPosition = localLabelPositions[gameObjIndexToRelocate];
            ++gameObjIndexToRelocate;

            var collectDonutsLabel = collectDotunsGroup.GetComponentInChildren<FormatLabel>();
            collectDonutsLabel.text = PlayerPrize.donutsNeededForPrize.ToString();
        }

        // Same rule as the free gift label, applied to the reward video.
        bool videoTimerNeedToDisplay = PlayerRewardVideo.instance && !PlayerRewardVideo.instance.isEnableGift; 
        earnDotunsGroup.SetActive(videoTimerNeedToDisplay);
        if (videoTimerNeedToDisplay)
        {
            earnDotunsGroup.transform.localPosition = localLabelPositions[gameObjIndexToRelocate];
            ++gameObjIndexToRelocate;

            var earnDonutsLabel = earnDotunsGroup.GetComponentInChildren<FormatLabel>();
            earnDonutsLabel.text = PlayerRewardVideo.instance.ToStringTimer();
        }

        labelsAnimator.SetInteger("labelsNum", gameObjIndexToRelocate);
        UniversalButtonUpdate();
    }
}
