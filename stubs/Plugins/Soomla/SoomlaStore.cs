// Stand-in for the Soomla store plug-in and the market's billing: a purchase goes unpaid unless MarketPays.
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
    public static class SoomlaStore
    {
        // Set only by a test: the market then takes the payment.
        public static bool MarketPays;

        private static readonly List<PurchasableVirtualItem> paidItems = new List<PurchasableVirtualItem>();

        public static void Initialize(IStoreAssets storeAssets)
        {
            foreach (VirtualGood good in storeAssets.GetGoods())
            {
                StoreInfo.Register(good);
            }
        }

        public static void RestoreTransactions()
        {
            StoreEvents.OnRestoreTransactionsStarted();
            // Replays only the items paid during this run, with empty payloads; Soomla asks the
            // market for past purchases instead.
            foreach (PurchasableVirtualItem item in paidItems.ToArray())
            {
                StoreEvents.OnItemPurchased(item, "");
            }
            StoreEvents.OnRestoreTransactionsFinished(true);
        }

        internal static void BuyMarketItem(PurchasableVirtualItem item, MarketItem product, string payload)
        {
            if (!MarketPays)
            {
                Debug.Log("Market: " + product.ProductId + " not paid");
                StoreEvents.OnMarketPurchaseCancelled(item);
                return;
            }

            Debug.Log("Market: " + product.ProductId + " paid " + product.MarketPriceAndCurrency);
            if (!paidItems.Contains(item))
            {
                paidItems.Add(item);
            }
            StoreEvents.OnItemPurchased(item, payload);
        }
    }
}
