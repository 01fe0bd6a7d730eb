/*
 * Lets the player browse a horizontally scrolled list of cars, select an unlocked one or buy a
 * locked one. The scroll view's x offset divided by the grid cell width gives a fractional
 * selection index. LateUpdate uses that index every frame to place, scale and tint the nearby 3D
 * cars, switch between the select and buy buttons, and refresh the name, counter, price and stat
 * indicators. OnEnable builds the car instances and placeholder grid cells and restores the saved
 * selection, and OnDisable removes the placeholders. A successful purchase locks the list behind a
 * popup, and tapping the popup restores the list after a short delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CarSelectScreen : IScreen
{
    /// <summary>
    /// Stat bar built from up to MaxValue child objects named with integers; a value of n shows the
    /// first n children and hides the rest.
    /// </summary>
    private class Indicator
    {
        public const int MaxValue = 9;

        private GameObject[] _items = new GameObject[MaxValue];

        private int _value;

        public Indicator(GameObject root)
        {
            foreach (Transform item in root.transform)
            {
                int itemIndex = -1;
                // Children whose names are not integers are ignored; a name above MaxValue is
                // logged and skipped, and a child named n fills slot n - 1.
                if (int.TryParse(item.name, out itemIndex))
                {
                    if (itemIndex > MaxValue)
                    {
                        Debug.LogWarning("Items limit for indicator exceeded: " + root.name);
                    }
                    else
                    {
                        _items[itemIndex - 1] = item.gameObject;
                    }
                }
            }

            // Once collection is done, each of the nine slots left empty is reported with its
            // zero-based slot index.
            for(int i = 0; i < _items.Length; ++i)
            {
                if(_items[i] == null)
                {
                    Debug.LogError("Missing indicator item with index: " + i + ", ("  + root.name + ")");
                }
            }
            
            SetValue(0, true);
        }

        public void Update()
        {
        }

        public void SetValue(int val, bool immediateUpdate = false)
        {
            // An out-of-range value is logged and leaves the current display unchanged.
            if (val < 0 || val > MaxValue)
            {
                Debug.LogError("Argument out of range: " + val + " [0; " + MaxValue);
                return;
            }

            _value = val;

            // For example, val 3 activates slots 0 to 2 and deactivates slots 3 to 8.
            for (int i = 0; i < MaxValue; ++i)
            {
                _items[i].SetActive(i < val);
            }
        }
    }

    [SerializeField] private UILabel _carNameTxt = null;
    [SerializeField] private UILabel _currentCarIndexTxt = null;
    [SerializeField] private UIButton _selectCarButton = null;
    [SerializeField] private UIButton _buyCarButton = null;
    [SerializeField] private UIButton _carButton = null;
    [SerializeField] private UILabel _buyCarPriceTxt;

    [SerializeField] private UIScrollView _carListScrollView = null;
    [SerializeField] private UIGrid _carListGrid = null;
    [SerializeField] private AnimatedColor _carListFadeNode = null;

    [SerializeField] private AnimationCurve _deltaX = new AnimationCurve();
    [SerializeField] private AnimationCurve _scale = new AnimationCurve();
    [SerializeField] private Color _lockedCarsTint = new Color(0, 1, 1);

    [Header("Buy Car")]
	[SerializeField] private Animator buyCarAnimator = null;
    [SerializeField] private GameObject colliderPopUp=null;
    [SerializeField] private GameObject carListDrag= null;

    [Header("Indicators")]
    [SerializeField] private GameObject _speedIndicatorRoot = null;
    [SerializeField] private GameObject _hpIndicatorRoot = null;
    [SerializeField] private GameObject _agilityIndicatorRoot = null;
    [SerializeField] private GameObject _rarityIndicatorRoot = null;

    private CarCameraUI _carCameraUI
    {
        get
        {
            return CarCameraUIHolder.Get(CarCameraUI.ScreenType.CarSelectedScreen);
        }
    }

    private bool _inited = false;
    private int _lastCarIndex = 0;

    private Indicator speedIndicator;
    private Indicator hpIndicator;
    private Indicator agilityIndicator;
    private Indicator rarityIndicator;
    
    private int currentCarIndex
    {
        get
        {
            // Rounds the fractional scroll position to the nearest car and clamps it into the
            // list, so scrolling past either end still names the first or last car; for example,
            // 2.6 gives 3.
            return Mathf.Clamp(Mathf.RoundToInt(CurrentSelectionIndex()), 0, PlayerCarLibrary.instance.Cars.Count - 1);
        }
    }

    private GameObject currentCar
    {
        get
        {
            return PlayerCarLibrary.instance.Cars[currentCarIndex];
        }
    }
    
    /// <summary>
    /// Feeds the centered car's stat values into the four bars, and sets every bar to zero when
    /// there is no car or no values for its name.
    /// </summary>
    private void ValidateIndicators(bool immediate)
    {
        PlayerCar.IndicatorValues values = null;
        if (currentCar != null)
        {
            values = PlayerCarLibrary.instance.GetIndicatorValues(currentCar.name);
        }

        speedIndicator.SetValue(values != null ? values.speed : 0, immediate);
        hpIndicator.SetValue(values != null ? values.vitality : 0, immediate);
        agilityIndicator.SetValue(values != null ? values.agility : 0, immediate);
        rarityIndicator.SetValue(values != null ? values.rarity : 0, immediate);
    }

    private void Awake()
    {
        _selectCarButton.onClick.Add(new EventDelegate(OnSelectCarButtonClick));
        _buyCarButton.onClick.Add(new EventDelegate(OnBuyCarClick));

        // A click and a press on the popup collider both run the same handler, and the press
        // handler ignores the press state.
        UIEventListener.Get(colliderPopUp).onClick += onColliderPopUpClick;
        UIEventListener.Get(colliderPopUp).onPress += (GameObject go, bool state)  => { onColliderPopUpClick(go); };
        colliderPopUp.SetActive(false);

        speedIndicator = new Indicator(_speedIndicatorRoot);
        hpIndicator = new Indicator(_hpIndicatorRoot);
        agilityIndicator = new Indicator(_agilityIndicatorRoot);
        rarityIndicator = new Indicator(_rarityIndicatorRoot);
    }

    private void Start ()
    {
        // Unity calls OnEnable before Start on the first activation, so OnEnable returns early
        // until this flag is set and Start then calls it directly; later reactivations run it as
        // usual.
        _inited = true;
        OnEnable();
    }

    private void OnEnable()
    {
        if (!_inited)
        {
            return;
        }
        
        carListDrag.SetActive(true);
        _carCameraUI.Enable();
        _carCameraUI.carList.InstantiateAllCars();
        // Each instantiated car is laid out one cell width apart, and an empty NGUI widget is
        // added under the grid for each car, so the grid and its center-on-child component have
        // one child per car to snap to.
        for (int i = 0; i < _carCameraUI.carList.instantiatedListCount; ++i)
        {
            GameObject car = _carCameraUI.carList.GetCarFromInstantiatedList(i);
            car.transform.localPosition = new Vector3(i * _carListGrid.cellWidth, 0, -20);
            // Placeholder names are zero-padded to two digits, such as CarPlace03.
            GameObject carPlace = new GameObject(string.Format("CarPlace{0,2:00}", i), typeof(UIWidget));
            carPlace.layer = LayerMask.NameToLayer("NGUI");
            UIWidget uiWidget = carPlace.GetComponent<UIWidget>();
            uiWidget.transform.parent = _carListGrid.transform;
        }

        List<GameObject> cars = PlayerCarLibrary.instance.Cars;

        // Stays -1 when the saved car name matches no entry in the list.
        int selectCarIndex = -1;
        for (int i = 0; i < cars.Count; ++i)
        {
            if (cars[i].name == PlayerProfile.instance.SelectedCar)
            {
                selectCarIndex = i;
                break;
            }
        }

        // Shifting the scroll view left by index times cell width makes CurrentSelectionIndex
        // return that index; for example, index 2 with a cell width of 200 gives x = -400.
        _carListScrollView.transform.localPosition = new Vector3(-selectCarIndex * _carListGrid.cellWidth, 0, 0);
        _carListGrid.Reposition();
        _carListGrid.GetComponent<UICenterOnChild>().Recenter();

        // Recorded so the first LateUpdate does not count the restored position as a scroll.
        _lastCarIndex = selectCarIndex;

        ValidateIndicators(true);
    }

    private void OnDisable()
    {
        _carCameraUI.Disable();
        // Removes the placeholders added in OnEnable so they do not pile up across repeated
        // enables.
        _carListGrid.transform.DestroyAllChildren();
    }

    private void LateUpdate ()
    {
        List<GameObject> cars = PlayerCarLibrary.instance.Cars;
        List<PlayerCar> carsPrefabs = PlayerCarLibrary.instance.CarsPrefabs;

        float centerIndex = CurrentSelectionIndex();
        // Only cars within two positions of the center are laid out; for example, centerIndex 3.4
        // gives minI 1 and maxI 5, each clamped to the list.
        int minI = Mathf.Clamp(Mathf.RoundToInt(centerIndex - 2), 0, cars.Count - 1);
        int maxI = Mathf.Clamp(Mathf.RoundToInt(centerIndex + 2), 0, cars.Count - 1);
        // While the list fade node is fully opaque, deltaY is 0; at alpha 0 it reaches 25, which
        // lifts the cars and widens their horizontal spread by up to 0.25 * 25 + 1 = 7.25 times.
        float deltaY = (1 - _carListFadeNode.color.a) * 25;
        for (int i = minI; i <= maxI; ++i)
        {
            // Halving the distance from the center maps the window of two cars on each side onto
            // about -1 to 1 for both curves; for example, i = 5 at center 3.4 evaluates them at
            // 0.8.
            float centerDelta = (i - centerIndex) / 2;
            float deltaX = _deltaX.Evaluate(centerDelta);
            float scale = _scale.Evaluate(centerDelta);

            // Cars, CarsPrefabs and the instantiated list are all read with the same index, so all
            // three must hold the cars in the same order.
            GameObject car = _carCameraUI.carList.GetCarFromInstantiatedList(i);
            car.transform.localPosition = _carCameraUI.pivot.localPosition + new Vector3(deltaX * (0.25f * deltaY + 1), deltaY);
            car.transform.localScale = new Vector3(scale, scale, scale);
            CarRenderer renderer = car.GetComponentInChildren<CarRenderer>();

            if (renderer != null)
            {
                if (PlayerProfile.instance.IsCarLocked(car.name))
                {
                    renderer.colorTint = _lockedCarsTint;
                }
                else
                {
                    renderer.colorTint = new Color(1f, 1f, 1f, 1f);
                }
            }
        }

        // Cars outside the window are moved 10000 units up rather than deactivated.
        for (int i = 0; i < cars.Count; ++i)
        {
            if (i >= minI && i <= maxI)
            {
                continue;
            }

            GameObject car = _carCameraUI.carList.GetCarFromInstantiatedList(i);
            car.transform.position = new Vector3(0, 10000, 0);
        }

        int carIndex = Mathf.Clamp(Mathf.RoundToInt(CurrentSelectionIndex()), 0, cars.Count - 1);
        bool currentCarIsLocked = PlayerProfile.instance.IsCarLocked(cars[carIndex].name);
        _selectCarButton.gameObject.SetActive(!currentCarIsLocked);
        _buyCarButton.gameObject.SetActive(currentCarIsLocked);
        // The car button's handler is replaced every frame, so tapping the car itself buys it when
        // it is locked and selects it when it is unlocked.
        _carButton.onClick.Clear();
        _carButton.onClick.Add(currentCarIsLocked ? new EventDelegate(OnBuyCarClick) : new EventDelegate(OnSelectCarButtonClick));
        _carNameTxt.text = carsPrefabs[carIndex].Title;
        // Shows the number of unlocked cars over the total, not the position of the centered car.
        _currentCarIndexTxt.text = string.Format("{0}/{1}", PlayerProfile.instance.UnlockedCarCount, cars.Count);

        // The price label updates only when the centered car changes; the scroll sound plays then
        // if a SoundManager exists.
        if (carIndex != _lastCarIndex)
        {
            if (SoundManager.instance)
            {
                SoundManager.instance.PlaySfx2D(SoundEffect.MenuCarScroll, false);
            }
            _buyCarPriceTxt.text = CarStore.GetCarPrice(carsPrefabs[carIndex]);
        }

        _lastCarIndex = carIndex;

        ValidateIndicators(false);

    }

    private float CurrentSelectionIndex()
    {
        // Fractional index of the car at the center; x = -300 with a cell width of 150 gives 2.0,
        // and positions between cells give fractions.
        return -_carListScrollView.transform.localPosition.x / _carListGrid.cellWidth;
    }

    private void OnSelectCarButtonClick()
    {
        ScreenController.instance.EnableBackButtonInput(true);

        // Saves the selection only when it differs from the stored one, then restarts gameplay and
        // returns to the main screen.
        if (PlayerProfile.instance.SelectedCar != currentCar.name)
        {
            PlayerProfile.instance.SelectCar(currentCar.name, true);
        }
        GamePlay.instance.Restart();
        ScreenController.instance.SelectScreen<MainScreen>(true);
        StatisticsManager.LogEvent(StatisticsAction.SelectCar, StatisticsCategory.UserAction, currentCar.name, 0);
    }
    
    private void OnBuyCarClick()
    {
        // The result arrives through OnPurcaseResult; a failed purchase changes nothing on screen.
        CarStore.Purchase(currentCar.name, OnPurcaseResult);
    }

    private void OnPurcaseResult(bool success)
    {
        if (success)
        {
            StatisticsManager.LogEvent(StatisticsAction.BuyCar, StatisticsCategory.Payment, currentCar.name, 0);
            FacebookHelper.AppEvent("BuyCar_" + currentCar.name);
            // On success the back button is disabled, only the bought car is shown, the buy
            // animation starts, and the popup collider plus the disabled drag object keep the list
            // from scrolling until the player taps.
            ScreenController.instance.EnableBackButtonInput(false);
            PlayerCarLibrary.instance.SetVisibleCarList(false);
            PlayerCarLibrary.instance.SetVisibleCar(currentCar, true, true);

            buyCarAnimator.SetBool("buy",true);
            colliderPopUp.SetActive(true);
            carListDrag.SetActive(false);
        }
    }

    private void onColliderPopUpClick(GameObject go)
    {
        // The animation flag and the collider are reset at once, while the coroutine restores the
        // car list, the back button and dragging after the delay.
        StartCoroutine(SetVisibleCarNumerator());
		buyCarAnimator.SetBool("buy",false);
        colliderPopUp.SetActive(false);
    }

    IEnumerator SetVisibleCarNumerator() 
    {
        // WaitForSeconds runs on scaled time, so this delay stretches when the time scale is
        // lowered.
        yield return new WaitForSeconds(0.3f);
        PlayerCarLibrary.instance.SetVisibleCarList(true);
        ScreenController.instance.EnableBackButtonInput(true);
        carListDrag.SetActive(true);
    }
}
