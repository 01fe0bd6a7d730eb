/*
 * Shows a free gift when the gift model reports one is available. Tapping the gift area plays the
 * gift animation with the donut amount. When the animation finishes, or a tap on the stop area
 * cuts it short, the donut counter counts up from zero and the gift is collected. A second
 * animation callback hides the donut display and moves to the result screen. The static giftModel
 * is read on Start, on enable and every frame, so it has to be set before the screen starts.
 */
using UnityEngine;

public interface IHaveGift
{
    bool isEnableGift { get; }
    int donutsGift { get; }
    void Collect();
    string ToStringTimer();
}

public class FreeGiftScreen : IScreen
{         
	[SerializeField]
	private FreeGiftController2d giftController = null;

    [Space(10)]
    [SerializeField]
	private UIButton nextButton = null;
	[SerializeField]
	private UIButton winPrizeButton = null;
    [SerializeField]
    private GameObject touchAreaGetGift = null;
    [SerializeField]
    private GameObject touchAreaStopAnimation = null;

    [Header("Donuts")]
    [SerializeField]
    private GameObject donutsRoot = null;
    [SerializeField]
    private GameObject donutsSunlight = null;
    [SerializeField]
    private DonutsTweener donutsTweener = null;

    [Header("Timer")]
    [SerializeField]
    private GameObject timerRoot = null;
	[SerializeField]
	private UILabel timerLabel = null;

    private bool _inited = false;

    /// <summary>
    /// Static, so every instance of this screen shares one model.
    /// </summary>
    public static IHaveGift giftModel { get; set; }

    private bool isEnableGift
    {
        get
        {
            return giftModel.isEnableGift;
        }
    }

    private int donuts
    {
        get
        {
            return giftModel.donutsGift;
        }
    }

    private void Awake()
    {
        UIEventListener.Get(touchAreaGetGift).onClick += onTouchAreaGetGiftClick;
        UIEventListener.Get(touchAreaStopAnimation).onClick += (GameObject go) => { StopAnimationAndCollectGift(); };
    }

    private void CollectGift()
    {
        giftModel.Collect();
    }

	private void Start() 
	{
        _inited = true;
        Repaint();
	}

    private void onFinishedTween()
    {
        ActivateDonutsRoot(false);
        ScreenController.instance.SelectScreen<ResultScreen>(true);
    }

    private void onTouchAreaGetGiftClick(GameObject go)
    {
        if (giftController.isPlaying)
        {
            Debug.LogError("onTouchAreaGetGiftClick giftController is playing already!!");
            return;
        }
        StartGiftAnimation();
        // Hiding the touch area right after starting keeps a second tap from starting the
        // animation again.
        touchAreaGetGift.SetActive(false);
    }

    private void StopAnimationAndCollectGift()
    {
        giftController.StopAnimation();
        OnFinishPlay(true);
    }

    private void StartGiftAnimation()
    {
        ActivateDonutsRoot(true);
        // Holds the counter at the full amount while the animation plays.
        donutsTweener.value = donuts;
        donutsTweener.from = donuts;
        donutsTweener.to = donuts;
        giftController.Play(donuts,
                            ()=>
                            {
                                OnFinishPlay();
                            }, 
                            ()=>
                            {
                                onFinishedTween();
                            });
    }

    private void OnFinishPlay(bool increaceSpeed = false)
    {
        donutsTweener.tweenFactor = 0;
        donutsTweener.from = 0;
        donutsTweener.to = donuts;
        // A tap on the stop area halves the count-up to one second, and ignoring the time scale
        // keeps it running even when the time scale is zero.
        donutsTweener.duration = increaceSpeed ? 1f : 2f;
        donutsTweener.ignoreTimeScale = true;
        // Clears onFinished so no earlier handler runs when this count-up ends.
        donutsTweener.onFinished.Clear();
        
        donutsTweener.PlayForward();
        // The model is updated right after the tween starts, so the following Repaint reflects
        // whether another gift is available.
        CollectGift();

        
        Repaint();
    }

    void OnEnable()
    {
        if (_inited)
        {
            Repaint();
        }
    }
    
    private void LateUpdate()
    {
        // The stop area can be tapped only while the gift animation is playing.
        touchAreaStopAnimation.SetActive(giftController.isPlaying);
        if (giftController.isPlaying)
        {
            return;
        }

        // While idle with a gift available, the donut display is hidden and the get-gift area is
        // shown again every frame.
        if (isEnableGift)
		{
            ActivateDonutsRoot(false);
            Repaint();
        }
	}

    private void Repaint()
    {
        touchAreaGetGift.SetActive(isEnableGift);
    }
    
    private void ActivateDonutsRoot(bool activate)
    {
        donutsRoot.SetActive(activate);
        donutsSunlight.SetActive(activate);
    }

    private string ToStringTimer()
    {
        return giftModel.ToStringTimer();
    }
}
