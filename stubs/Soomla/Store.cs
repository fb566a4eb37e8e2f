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

    /// <summary>The store's listeners; a fresh player (a test) starts with none.</summary>
    public static class StoreEvents
    {
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
        public static Action<PurchasableVirtualItem> OnMarketRefund;
        public static Action<PurchasableVirtualItem, string> OnItemPurchased;
        public static Action<EquippableVG> OnGoodEquipped;
        public static Action<EquippableVG> OnGoodUnEquipped;
        public static Action<VirtualGood, UpgradeVG> OnGoodUpgrade;
        public static Action OnBillingSupported;
        public static Action OnBillingNotSupported;
        public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
        public static Action<PurchasableVirtualItem> OnItemPurchaseStarted;
        public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
        public static Action<VirtualGood, int, int> OnGoodBalanceChanged;
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
        public static Action OnRestoreTransactionsStarted;
        public static Action<bool> OnRestoreTransactionsFinished;
        public static Action OnSoomlaStoreInitialized;
        public static Action OnIabServiceStarted;
        public static Action OnIabServiceStopped;
    }

    public static class SoomlaStore
    {
        internal static readonly Dictionary<string, PurchasableVirtualItem> items = new Dictionary<string, PurchasableVirtualItem>();

        public static bool Initialize(IStoreAssets storeAssets)
        {
            // Only currency packs and goods are kept for BuyItem. The assets' currencies,
            // categories and version are never read.
            items.Clear();
            foreach (var pack in storeAssets.GetCurrencyPacks()) items[pack.ItemId] = pack;
            foreach (var good in storeAssets.GetGoods()) items[good.ItemId] = good;
            StoreEvents.OnSoomlaStoreInitialized?.Invoke();
            StoreEvents.OnBillingSupported?.Invoke();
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
            // An unknown id is logged and the call returns, where Soomla throws
            // VirtualItemNotFoundException.
            if (!SoomlaStore.items.TryGetValue(itemId, out var item))
            {
                Debug.LogError($"[Soomla] no item with id {itemId}");
                return;
            }
            Console.WriteLine($"[Soomla] purchase of {itemId} started");
            StoreEvents.OnMarketPurchaseStarted?.Invoke(item);
            if (!payNext)
            {
                Console.WriteLine($"[Soomla] purchase of {itemId} cancelled: not paid");
                StoreEvents.OnMarketPurchaseCancelled?.Invoke(item);
                return;
            }
            // The flag is cleared only here, so a call with an unknown id leaves it set for the
            // next purchase of a known id.
            payNext = false;
            // A paid purchase raises these two events with an empty payload and changes no
            // balance, so OnCurrencyBalanceChanged and OnGoodBalanceChanged never fire. Soomla
            // gives the item after a market purchase and reports the new balance.
            StoreEvents.OnMarketPurchase?.Invoke(item, "", new Dictionary<string, string>());
            StoreEvents.OnItemPurchased?.Invoke(item, "");
        }
    }
}
