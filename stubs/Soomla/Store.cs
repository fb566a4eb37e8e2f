// Stand-in for the Soomla Store billing plug-in (Soomla.Store). Billing is not rebuilt: a purchase
// starts and is cancelled, so nothing is ever bought. Only a test's own call to
// StoreInventory.PayNextPurchaseForTest lets the next purchase go through, as the market would.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
    public abstract class PurchaseType { }

    public class PurchaseWithMarket : PurchaseType
    {
        public readonly string ProductId;
        public readonly double Price;
        public PurchaseWithMarket(string productId, double price) { ProductId = productId; Price = price; }
    }

    public abstract class VirtualItem
    {
        public string Name, Description, ItemId;
        protected VirtualItem(string name, string description, string itemId) { Name = name; Description = description; ItemId = itemId; }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;
        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId) { PurchaseType = purchaseType; }
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount;
        public string CurrencyItemId;
        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { CurrencyAmount = currencyAmount; CurrencyItemId = currencyItemId; }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
    }
    public abstract class EquippableVG : VirtualGood
    {
        protected EquippableVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
    }
    public abstract class UpgradeVG : VirtualGood
    {
        protected UpgradeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
    }
    public abstract class VirtualCurrency : VirtualItem
    {
        protected VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
    }
    public class VirtualCategory { }

    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public static class StoreEvents
    {
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketRefund = delegate { };
        public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
        public static Action<EquippableVG> OnGoodEquipped = delegate { };
        public static Action<EquippableVG> OnGoodUnEquipped = delegate { };
        public static Action<VirtualGood, UpgradeVG> OnGoodUpgrade = delegate { };
        public static Action OnBillingSupported = delegate { };
        public static Action OnBillingNotSupported = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
        public static Action<PurchasableVirtualItem> OnItemPurchaseStarted = delegate { };
        public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
        public static Action<VirtualGood, int, int> OnGoodBalanceChanged = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
        public static Action OnRestoreTransactionsStarted = delegate { };
        public static Action<bool> OnRestoreTransactionsFinished = delegate { };
        public static Action OnSoomlaStoreInitialized = delegate { };
        public static Action OnIabServiceStarted = delegate { };
        public static Action OnIabServiceStopped = delegate { };
    }

    public static class SoomlaStore
    {
        internal static readonly Dictionary<string, PurchasableVirtualItem> items = new Dictionary<string, PurchasableVirtualItem>();

        public static bool Initialize(IStoreAssets storeAssets)
        {
            items.Clear();
            foreach (var pack in storeAssets.GetCurrencyPacks()) items[pack.ItemId] = pack;
            foreach (var good in storeAssets.GetGoods()) items[good.ItemId] = good;
            StoreEvents.OnSoomlaStoreInitialized();
            StoreEvents.OnBillingSupported();
            return true;
        }
    }

    public static class StoreInventory
    {
        static bool payNext;

        /// <summary>For tests only: the next purchase is paid, as if the player had bought it in the market.</summary>
        public static void PayNextPurchaseForTest() => payNext = true;

        public static void BuyItem(string itemId)
        {
            if (!SoomlaStore.items.TryGetValue(itemId, out var item))
            {
                Debug.LogError($"[Soomla] no item with id {itemId}");
                return;
            }
            Console.WriteLine($"[Soomla] purchase of {itemId} started");
            StoreEvents.OnMarketPurchaseStarted(item);
            if (!payNext)
            {
                Console.WriteLine($"[Soomla] purchase of {itemId} cancelled: not paid");
                StoreEvents.OnMarketPurchaseCancelled(item);
                return;
            }
            payNext = false;
            StoreEvents.OnMarketPurchase(item, "", new Dictionary<string, string>());
            StoreEvents.OnItemPurchased(item, "");
        }
    }
}
