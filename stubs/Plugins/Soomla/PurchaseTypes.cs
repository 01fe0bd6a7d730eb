// Stand-in for the Soomla store plug-in: how an item is paid for, and its product in the market.
using System.Globalization;

namespace Soomla.Store
{
    public abstract class PurchaseType
    {
        public PurchasableVirtualItem AssociatedItem;

        public abstract void Buy(string payload);
    }

    public class PurchaseWithMarket : PurchaseType
    {
        public MarketItem MarketItem;

        public PurchaseWithMarket(string productId, double price)
        {
            MarketItem = new MarketItem(productId, price);
        }

        public override void Buy(string payload)
        {
            SoomlaStore.BuyMarketItem(AssociatedItem, MarketItem, payload);
        }
    }

    public class MarketItem
    {
        public string ProductId;
        public string MarketPriceAndCurrency;

        public MarketItem(string productId, double price)
        {
            ProductId = productId;
            // This stub builds the price text itself: 0.99 gives "$0.99". In Soomla, the market's
            // own price string fills this field.
            MarketPriceAndCurrency = "$" + price.ToString("0.00", CultureInfo.InvariantCulture);
        }
    }
}
