using System;
using System.Linq;
using Soomla.Store;

/// <summary>
/// Sells the library's cars through InAppStore; a bought or restored car is unlocked.
/// </summary>
public static class CarStore
{
    private static readonly double[] PricesByCarClass = { 0.99, 1.99, 2.99, 4.99 };

    private static bool _inited;

    private static void Init()
    {
        if (_inited)
        {
            return;
        }
        _inited = true;
        InAppStore.OnPurchaseEvent += OnPurchase;
        InAppStore.Init(PlayerCarLibrary.instance.CarsPrefabs.Select(car => (VirtualGood)new LifetimeVG(
            car.Title, car.Title, car.name,
            new PurchaseWithMarket(car.name, PricesByCarClass[Math.Min(Math.Max(car.CarClass, 1), PricesByCarClass.Length) - 1]))).ToArray());
    }

    private static void OnPurchase(string productId, InAppStore.PurchaseResult result)
    {
        if (result == InAppStore.PurchaseResult.Successfull)
        {
            PlayerProfile.instance.UnlockCar(productId);
        }
    }

    public static string GetCarPrice(PlayerCar car)
    {
        Init();
        return InAppStore.GetPriceByItem(car.name);
    }

    /// <summary>
    /// The callback gets the first result that the store reports for this car.
    /// </summary>
    public static void Purchase(string carName, Action<bool> callback)
    {
        Init();
        InAppStore.OnPurchase onResult = null;
        onResult = (productId, result) =>
        {
            if (productId == carName)
            {
                InAppStore.OnPurchaseEvent -= onResult;
                callback(result == InAppStore.PurchaseResult.Successfull);
            }
        };
        InAppStore.OnPurchaseEvent += onResult;
        if (!InAppStore.PurchaseVirtualGood(carName, string.Empty))
        {
            InAppStore.OnPurchaseEvent -= onResult;
            callback(false);
        }
    }
}
