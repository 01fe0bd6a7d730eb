// Stand-in for the Soomla store plug-in: the items a store sells.
namespace Soomla.Store
{
    public class VirtualItem
    {
        public string Name;
        public string Description;

        public VirtualItem(string name, string description, string itemId)
        {
            Name = name;
            Description = description;
            ItemId = itemId;
        }

        public string ItemId { get; private set; }

        public string ID
        {
            get { return ItemId; }
        }
    }

    public class PurchasableVirtualItem : VirtualItem
    {
        public PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId)
        {
            PurchaseType = purchaseType;
            purchaseType.AssociatedItem = this;
        }

        public PurchaseType PurchaseType { get; private set; }

        public void Buy(string payload)
        {
            PurchaseType.Buy(payload);
        }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    /// <summary>
    /// Not a VirtualItem here, unlike Soomla, where a currency is a virtual item.
    /// </summary>
    public class VirtualCurrency
    {
    }

    public class VirtualCurrencyPack
    {
    }

    public class VirtualCategory
    {
    }
}
