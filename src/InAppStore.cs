/*
 * Wraps the Soomla store in static methods. Init registers the given goods by item id, wraps them
 * in a StoreAssetsImpl with no currency packs and initializes SoomlaStore, after which purchases
 * are allowed. A component instance subscribes to Soomla store events in Awake and turns purchase
 * and cancel events into OnPurchaseEvent calls carrying the item id and a PurchaseResult. Init
 * must run before Purchase, which otherwise refuses. The inapps dictionary filled by Init backs
 * the id lookups in PurchaseVirtualGood and GetPriceByItem.
 */
using System;
using System.Collections.Generic;

using Soomla.Store;

using UnityEngine;

public class InAppStore : MonoBehaviour 
{
	private static bool inited;

	public static IStoreAssets storeAssets { get; private set; }

	static Dictionary<string, PurchasableVirtualItem> inapps = new Dictionary<string, PurchasableVirtualItem>();

	public static bool isInited
	{
		get
		{
			// True only once Init has gone through SoomlaStore.Initialize, which sets inited after
			// storeAssets.
			return inited && storeAssets != null;
		}
	}

	public delegate void OnPurchase(string pductId, PurchaseResult result);
	public static event OnPurchase OnPurchaseEvent;

	public static bool isCallForRestorePurchaseByUser { get; private set; }

	void Awake()
	{
		// The component is kept across scene loads only if it awakes before Init has set
		// storeAssets.
		if (storeAssets == null)
		{
			DontDestroyOnLoad(gameObject);
		}

		StoreEvents.OnItemPurchased += OnItemPurchased;
		StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
		StoreEvents.OnUnexpectedStoreError += OnUnexpectedStoreError;

		StoreEvents.OnRestoreTransactionsStarted += OnRestoreTransactionsStarted;
		StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;
	}

	void OnRestoreTransactionsStarted()
	{
		Debug.LogWarning("InAppStore OnRestoreTransactionsStarted ");
	}

	void OnRestoreTransactionsFinished(bool result)
	{
		Debug.LogWarning("InAppStore OnRestoreTransactionsFinished " + result);
	}

	static void OnUnexpectedStoreError(int val)
	{
		Debug.LogError("InAppStore OnUnexpectedStoreError " + val);
	}

	static void OnMarketPurchaseCancelled(PurchasableVirtualItem item)
	{
		Debug.LogWarning("InAppStore OnMarketPurchaseCancelled " + item.ItemId);
		NotifyResult(item.ItemId, PurchaseResult.Canceled);
	}

	static void OnItemPurchased(PurchasableVirtualItem item, string info)
	{
		Debug.LogWarning("InAppStore OnItemPurchased " + item.ItemId);
		NotifyResult(item.ItemId, PurchaseResult.Successfull);
	}

	static void NotifyResult(string id, PurchaseResult result)
	{
		// With no subscribers the result is dropped.
		if (OnPurchaseEvent != null)
		{
			OnPurchaseEvent(id, result);
		}
	}

	public enum PurchaseResult
	{
		None,
		Successfull,
		Canceled,
		VerificationError,
		NetworkError,
		Last
	}

	public class StoreAssetsImpl : IStoreAssets
	{
		public StoreAssetsImpl(VirtualCurrencyPack[] currencyPacks, VirtualGood[] goods)
		{
			this.currencyPacks = currencyPacks;
			this.goods = goods;
		}

		public int GetVersion()
		{
			return 11;
		}

		public VirtualGood[] GetGoods()
		{
			return goods;
		}

		public VirtualCurrencyPack[] GetCurrencyPacks()
		{
			return currencyPacks;
		}

		public VirtualCurrency[] GetCurrencies()
		{
			return new VirtualCurrency[0];
		}

		public VirtualCategory[] GetCategories()
		{
			return new VirtualCategory[0];
		}

		VirtualCurrencyPack[] currencyPacks;
		VirtualGood[] goods;
	}

	public static void Init(VirtualGood[] goods)
	{
		// Dictionary.Add throws on a duplicate item id, whether within goods or on a second Init,
		// before the store is initialized.
		foreach (VirtualGood item in goods)
		{
			inapps.Add(item.ItemId, item);
		}

		storeAssets = new StoreAssetsImpl(new VirtualCurrencyPack[0], goods);
		SoomlaStore.Initialize(storeAssets);
		inited = true;
	}

	public static bool PurchaseVirtualGood(string id, string payload)
	{
		PurchasableVirtualItem pvi;
		if (inapps.TryGetValue(id, out pvi))
		{
			return Purchase(pvi, payload);
		}

		Debug.LogError("No such product " + id);
		return false;
	}

	public static bool Purchase(PurchasableVirtualItem item, string payload)
	{
		if (!isInited)
		{
			Debug.LogError("InAppStore is not inited! return");
			return false;
		}

		// Returning true only reports that Buy was called; success or cancellation arrives later
		// through OnPurchaseEvent.
		item.Buy(payload);

		return true;
	}

	public static void RestorePurchases()
	{
		Debug.LogWarning("InAppStore RestorePurchases");
		isCallForRestorePurchaseByUser = true;
		SoomlaStore.RestoreTransactions();
	}

	private static PurchaseWithMarket GetPWM(string id)
	{
		// A failed lookup or cast is logged and yields null. An item whose purchase type is not
		// PurchaseWithMarket also yields null.
		try
		{
			var pvi = (PurchasableVirtualItem)StoreInfo.GetItemByItemId(id);
			return pvi.PurchaseType as PurchaseWithMarket;
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}

		return null;
	}

	private static MarketItem GetMarketByItem(PurchasableVirtualItem item)
	{
		if (item == null)
		{
			Debug.LogError("Item == null");
			return null;
		}

		return GetMarketByItem(item.ID);
	}

	private static MarketItem GetMarketByItem(string id)
	{
		var pwm = GetPWM(id);
		if (pwm == null)
		{
			return null;
		}
		return pwm.MarketItem;
	}

	public static string GetPriceByItem(PurchasableVirtualItem item)
	{
		var marketItem = GetMarketByItem(item);
		if (marketItem == null)
		{
			return null;
		}

		return marketItem.MarketPriceAndCurrency;
	}

	/// <summary>
	/// An unknown id gives an empty string, while a known item without market data gives null from
	/// the other overload.
	/// </summary>
	public static string GetPriceByItem(string id)
	{
		PurchasableVirtualItem item;
		if (inapps.TryGetValue(id, out item))
		{
			return GetPriceByItem(item);
		}

		Debug.LogError("No such product " + id);
		return string.Empty;
	}
}
