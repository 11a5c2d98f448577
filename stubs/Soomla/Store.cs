// Stand-in for the Soomla store (billing): a purchase is not paid. BuyMarketItem raises no event and
// credits nothing; only a test's own call to SoomlaStore.PayForTest raises the purchase event.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
    /// <summary>The catalogue a game hands to SoomlaStore.Initialize.</summary>
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    /// <summary>A currency of the catalogue (the game's catalogue has none).</summary>
    public class VirtualCurrency
    {
    }

    /// <summary>A pack of a currency (the game's catalogue has none).</summary>
    public class VirtualCurrencyPack
    {
    }

    /// <summary>A category of goods (the game's catalogue has none).</summary>
    public class VirtualCategory
    {
    }

    /// <summary>How an item is bought.</summary>
    public abstract class PurchaseType
    {
    }

    /// <summary>The market's listing of a product: the catalogue price; no localized price is fetched.</summary>
    public class MarketItem
    {
        public MarketItem(string productId, double price)
        {
            ProductId = productId;
            Price = price;
            MarketPriceAndCurrency = string.Empty;
        }

        public string ProductId { get; private set; }
        public double Price { get; private set; }
        public string MarketPriceAndCurrency { get; private set; }
    }

    /// <summary>Bought with real money through the platform market.</summary>
    public class PurchaseWithMarket : PurchaseType
    {
        public PurchaseWithMarket(string productId, double price)
        {
            MarketItem = new MarketItem(productId, price);
        }

        public MarketItem MarketItem { get; private set; }
    }

    /// <summary>An item of the catalogue that has a purchase type.</summary>
    public abstract class PurchasableVirtualItem
    {
        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
        {
            Name = name;
            Description = description;
            ItemId = itemId;
            PurchaseType = purchaseType;
        }

        public string Name { get; private set; }
        public string Description { get; private set; }
        public string ItemId { get; private set; }
        public PurchaseType PurchaseType { get; private set; }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    /// <summary>A good used up once bought.</summary>
    public class SingleUseVG : VirtualGood
    {
        public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    /// <summary>The catalogue given to SoomlaStore.Initialize.</summary>
    public static class StoreInfo
    {
        private static readonly List<PurchasableVirtualItem> _items = new List<PurchasableVirtualItem>();

        internal static void SetStoreAssets(IStoreAssets storeAssets)
        {
            _items.Clear();
            _items.AddRange(storeAssets.GetGoods());
        }

        /// <summary>The catalogue item sold through the market under productId; throws when there is none.</summary>
        public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId)
        {
            foreach (var item in _items)
            {
                var market = item.PurchaseType as PurchaseWithMarket;
                if (market != null && market.MarketItem.ProductId == productId)
                {
                    return item;
                }
            }
            throw new KeyNotFoundException("No item in the store catalogue has the product id " + productId);
        }
    }

    public static class StoreEvents
    {
        /// <summary>A market purchase was paid: the item and the payload given with the purchase.</summary>
        public static event Action<PurchasableVirtualItem, string> OnMarketPurchase;

        internal static void RaiseMarketPurchase(PurchasableVirtualItem item, string payload)
        {
            var handler = OnMarketPurchase;
            if (handler != null)
            {
                handler(item, payload);
            }
        }
    }

    public static class SoomlaStore
    {
        private static readonly Dictionary<string, string> _pendingPayloads = new Dictionary<string, string>();

        public static void Initialize(IStoreAssets storeAssets)
        {
            StoreInfo.SetStoreAssets(storeAssets);
        }

        public static void StartIabServiceInBg()
        {
        }

        public static void StopIabServiceInBg()
        {
        }

        /// <summary>Starts a market purchase. It is never paid here: no event, nothing credited.</summary>
        public static void BuyMarketItem(string productId, string payload)
        {
            _pendingPayloads[productId] = payload;
        }

        /// <summary>
        /// For tests only: pays for the catalogue item sold under productId, raising
        /// StoreEvents.OnMarketPurchase for it with the payload of the last BuyMarketItem of that
        /// product (null if none). Throws when the catalogue has no such product.
        /// </summary>
        public static void PayForTest(string productId)
        {
            var item = StoreInfo.GetPurchasableItemWithProductId(productId);
            string payload;
            _pendingPayloads.TryGetValue(productId, out payload);
            _pendingPayloads.Remove(productId);
            StoreEvents.RaiseMarketPurchase(item, payload);
        }
    }
}
