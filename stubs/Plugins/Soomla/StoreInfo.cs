// Stand-in for the Soomla store plug-in: the registered items, by id.
using System.Collections.Generic;

namespace Soomla.Store
{
    public static class StoreInfo
    {
        private static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();

        internal static void Register(VirtualItem item)
        {
            items[item.ItemId] = item;
        }

        public static VirtualItem GetItemByItemId(string itemId)
        {
            return items[itemId];
        }
    }
}
