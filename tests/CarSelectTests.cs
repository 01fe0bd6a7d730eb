/*
 * Exercises the car select screen and the in-app store end to end. Each test builds a GameScene,
 * starts it, opens the screen through ScreenController and advances the engine with
 * EngineHost.Frame or EngineHost.Run, then reads the screen's private fields by name through
 * GameScene.Get. Input is simulated by moving the scroll view, by GameScene.Click and by
 * SendMessage. SoomlaStore.MarketPays decides whether a market purchase goes through; it and the
 * purchase handler are static, so they are reset in finally blocks and cannot leak into later
 * tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class CarSelectTests
{
    /// <summary>
    /// xUnit makes a new instance of this class for each test, so every test gets its own scene,
    /// which stays unstarted until Start or Open.
    /// </summary>
    private readonly GameScene scene = new GameScene();

    /// <summary>
    /// Reads a field of the car select screen by its name; the type argument must match the field's
    /// declared type.
    /// </summary>
    private T F<T>(string field)
    {
        return GameScene.Get<T>(scene.carSelectScreen, field);
    }

    private string Text(string field)
    {
        return F<UILabel>(field).text;
    }

    /// <summary>
    /// Accepts a field holding either a component or a GameObject and reports the owning object's
    /// activeSelf, so an inactive parent does not make it false.
    /// </summary>
    private bool On(string field)
    {
        var o = F<UnityEngine.Object>(field);
        return (o is Component ? ((Component)o).gameObject : (GameObject)o).activeSelf;
    }

    /// <summary>
    /// Counts the active direct children of an indicator root; enumerating a Transform yields its
    /// direct children only, so a speed of 3 means three active bars.
    /// </summary>
    private int Bar(string root)
    {
        return F<GameObject>(root).transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);
    }

    /// <summary>
    /// Finds the first direct child named CarRenderer on the car at that library index; First
    /// throws if there is none.
    /// </summary>
    private bool Shown(int car)
    {
        return scene.library.Cars[car].transform.Cast<Transform>().First(t => t.name == "CarRenderer").gameObject.activeSelf;
    }

    private List<string> Hits
    {
        get { return GameScene.Get<GoogleAnalyticsV3>(scene.analytics, "googleAnalytic").hits; }
    }

    /// <summary>
    /// Tests that set up the profile call scene.Start themselves before Open, so Start runs twice
    /// for them. The frame lets the newly selected screen update before anything is asserted.
    /// </summary>
    private void Open()
    {
        scene.Start();
        ScreenController.instance.SelectScreen<CarSelectScreen>();
        EngineHost.Frame();
    }

    /// <summary>
    /// The first test shows the geometry: x = -200 centres the second car (index 1) and x = 0 the
    /// first.
    /// </summary>
    private void Scroll(float x)
    {
        F<UIScrollView>("_carListScrollView").transform.localPosition = new Vector3(x, 0, 0);
        EngineHost.Frame();
    }

    /// <summary>
    /// Scrolls to the second car, Interceptor, before pressing buy. MarketPays is put back to false
    /// even when the click throws.
    /// </summary>
    private void Buy(bool pays)
    {
        Open();
        Scroll(-200);
        SoomlaStore.MarketPays = pays;
        try
        {
            GameScene.Click(F<UIButton>("_buyCarButton"));
        }
        finally
        {
            SoomlaStore.MarketPays = false;
        }
    }

    [Fact]
    public void OpeningShowsTheSelectedCarScrollingAnotherClosingClears()
    {
        scene.Start();
        // Selecting Interceptor before Open makes the screen open centred on it, at x = -200.
        PlayerProfile.instance.SelectCar("Interceptor", false);
        Open();
        var camera = GameScene.Get<Camera>(CarCameraUIHolder.Get(CarCameraUI.ScreenType.CarSelectedScreen), "_camera");
        var grid = F<UIGrid>("_carListGrid").transform;
        Assert.Equal(2, grid.childCount);
        Assert.Equal(-200, F<UIScrollView>("_carListScrollView").transform.localPosition.x);
        // Interceptor's bars in order: speed 3, hit points 1, agility 5, rarity 6.
        Assert.Equal(new[] { 3, 1, 5, 6 }, new[] { "_speedIndicatorRoot", "_hpIndicatorRoot", "_agilityIndicatorRoot", "_rarityIndicatorRoot" }.Select(Bar));
        Assert.Equal("Interceptor", Text("_carNameTxt"));
        Assert.Equal("1/2", Text("_currentCarIndexTxt"));
        Assert.Equal(new Color(0, 1, 1), scene.library.Cars[1].GetComponentInChildren<CarRenderer>().colorTint);
        Assert.True(Shown(1));
        // Cars are laid out left to right in library order.
        Assert.True(scene.library.Cars[0].transform.localPosition.x < scene.library.Cars[1].transform.localPosition.x);
        // Interceptor starts locked, so only the buy button is shown.
        Assert.True(On("_buyCarButton") && !On("_selectCarButton"));

        // Back at the first car, Police, which is unlocked: select replaces buy, and scrolling
        // plays MenuCarScroll.
        Scroll(0);
        Assert.Equal("Police", Text("_carNameTxt"));
        Assert.Equal("$0.99", Text("_buyCarPriceTxt"));
        Assert.Equal("MenuCarScroll", EngineHost.PlayedClips.Last().name);
        Assert.Equal(1, Bar("_speedIndicatorRoot"));
        Assert.True(On("_selectCarButton") && !On("_buyCarButton"));

        // Leaving the screen disables the camera, hides the car and empties the grid; returning
        // rebuilds all of them.
        ScreenController.instance.SelectScreen<MainScreen>();
        Assert.False(camera.enabled || Shown(1));
        Assert.Equal(0, grid.childCount);
        ScreenController.instance.SelectScreen<CarSelectScreen>();
        Assert.True(camera.enabled);
        Assert.Equal(2, grid.childCount);
    }

    [Fact]
    public void SelectingAnUnlockedCarRestartsTheRaceWithIt()
    {
        scene.Start();
        PlayerProfile.instance.UnlockCar("Interceptor");
        Open();
        Scroll(-200);

        // Selecting an unlocked car saves it to PlayerPrefs, spawns a PlayerCar with its name,
        // returns to the main screen and sends an analytics event.
        GameScene.Click(F<UIButton>("_selectCarButton"));

        Assert.Equal("Interceptor", PlayerPrefs.GetString("SelectedCar"));
        Assert.Equal("Interceptor", UnityEngine.Object.FindObjectOfType<PlayerCar>().name);
        Assert.True(scene.mainScreen.gameObject.activeSelf);
        Assert.Contains("t=event&ec=UserAction&ea=SelectCar&el=Interceptor&ev=0", Hits);
    }

    [Fact]
    public void BuyingALockedCarUnlocksItOnlyWhenPaid()
    {
        // Taken as a baseline so that only the Facebook events logged by this test's purchases are
        // compared.
        int events = FB.loggedEvents.Count;
        // A declined payment leaves the car locked, logs nothing and shows no popup.
        Buy(false);
        Assert.True(PlayerProfile.instance.IsCarLocked("Interceptor"));
        Assert.Equal(events, FB.loggedEvents.Count);
        Assert.False(On("colliderPopUp"));

        Buy(true);
        var animator = F<Animator>("buyCarAnimator");
        Assert.False(PlayerProfile.instance.IsCarLocked("Interceptor"));
        Assert.Equal(new[] { "BuyCar_Interceptor" }, FB.loggedEvents.Skip(events));
        Assert.Contains("t=event&ec=Payment&ea=BuyCar&el=Interceptor&ev=0", Hits);
        // After payment only the bought car is shown, the buy animation runs and the popup is up,
        // while list dragging and the back button are turned off.
        Assert.True(Shown(1) && !Shown(0) && animator.GetBool("buy") && On("colliderPopUp"));
        Assert.False(On("carListDrag") || GameScene.Get<bool>(ScreenController.instance, "_backButtonInput"));

        // Closing the popup restores things in stages: at 0.26 s car 0 and dragging are still off;
        // by 0.32 s (0.26 + 0.06) they are back, along with back button input.
        GameScene.Click(F<GameObject>("colliderPopUp").transform);
        Assert.False(animator.GetBool("buy") || On("colliderPopUp"));
        EngineHost.Run(0.26f);
        Assert.False(Shown(0) || On("carListDrag"));
        EngineHost.Run(0.06f);
        Assert.True(Shown(0) && On("carListDrag") && GameScene.Get<bool>(ScreenController.instance, "_backButtonInput"));
    }

    [Fact]
    public void InAppStoreSellsPricesAndRestoresTheCars()
    {
        scene.Start();
        CarStore.GetCarPrice(scene.library.CarsPrefabs[0]);
        Assert.Equal("$2.99", InAppStore.GetPriceByItem("Interceptor"));
        var results = new List<InAppStore.PurchaseResult>();
        InAppStore.OnPurchase handler = (id, result) => results.Add(result);
        InAppStore.OnPurchaseEvent += handler;
        try
        {
            // A known id returns true even when the market declines; the outcome arrives through
            // OnPurchaseEvent as Canceled, then as Successfull once MarketPays is set.
            Assert.True(InAppStore.PurchaseVirtualGood("Interceptor", ""));
            Assert.Equal(InAppStore.PurchaseResult.Canceled, results.Last());
            SoomlaStore.MarketPays = true;
            InAppStore.PurchaseVirtualGood("Interceptor", "");
            Assert.Equal(InAppStore.PurchaseResult.Successfull, results.Last());
        }
        finally
        {
            SoomlaStore.MarketPays = false;
            InAppStore.OnPurchaseEvent -= handler;
        }

        // A fresh scene starts with Interceptor locked again despite the purchase, and
        // RestorePurchases unlocks it.
        var next = new GameScene();
        next.Start();
        Assert.True(PlayerProfile.instance.IsCarLocked("Interceptor"));
        InAppStore.RestorePurchases();
        Assert.False(PlayerProfile.instance.IsCarLocked("Interceptor"));
    }

    [Fact]
    public void IndicatorUsesOnlyChildrenNamedOneToNine()
    {
        // The two extra children are added before the screen first opens and start active, as new
        // objects are.
        foreach (var name in new[] { "10", "Glow" })
        {
            new GameObject(name).transform.parent = F<GameObject>("_speedIndicatorRoot").transform;
        }
        Open();
        // Police has speed 1, so only bar "1" of the one-to-nine bars stays on; "10" and "Glow"
        // are left as they were.
        Assert.Equal(new[] { "1", "10", "Glow" }, F<GameObject>("_speedIndicatorRoot").transform.Cast<Transform>()
            .Where(t => t.gameObject.activeSelf).Select(t => t.name));
    }

    [Fact]
    public void CentredIndexIsClampedToTheList()
    {
        Open();
        // Scrolling past either end clamps to the nearest car: 500 gives Police and -5000 gives
        // Interceptor, which is still locked.
        Scroll(500);
        Assert.Equal("Police", Text("_carNameTxt"));
        Scroll(-5000);
        Assert.Equal("Interceptor", Text("_carNameTxt"));
        Assert.True(On("_buyCarButton"));
    }

    [Fact]
    public void StoreRejectsUnknownIdsAndASecondInit()
    {
        scene.Start();
        bool? paid = null;
        // For an unknown id the purchase callback reports false before Purchase returns, and the
        // price lookup gives an empty string.
        CarStore.Purchase("Tank", result => paid = result);
        Assert.False(paid);
        Assert.False(InAppStore.PurchaseVirtualGood("Tank", ""));
        Assert.Equal("", InAppStore.GetPriceByItem("Tank"));
        // A second Init throws ArgumentException and leaves the prices from the first Init in
        // place.
        Assert.Throws<ArgumentException>(() => InAppStore.Init(InAppStore.storeAssets.GetGoods()));
        Assert.Equal("$0.99", InAppStore.GetPriceByItem("Police"));
    }

    [Fact]
    public void PopupClosesOnPress()
    {
        Buy(true);
        // Pressing the popup closes it just as a click does; after 0.32 s dragging is back.
        F<GameObject>("colliderPopUp").SendMessage("OnPress", true);
        Assert.False(On("colliderPopUp"));
        EngineHost.Run(0.32f);
        Assert.True(On("carListDrag"));
    }
}
