// Stand-in for the OpenIAB (OnePF) in-app billing plugin: a store that answers purchases and
// inventory queries on the next frame, as the plugin's message does. Purchases go unpaid unless a
// test sets StorePays, and prices are the ones a test puts in StorePrices.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
    public enum OptionsVerifyMode
    {
        VERIFY_EVERYTHING
    }

    public enum SearchStrategy
    {
        INSTALLER_THEN_BEST_FIT
    }

    public class Options
    {
        public int checkInventoryTimeoutMs;
        public int discoveryTimeoutMs;
        public bool checkInventory;
        public OptionsVerifyMode verifyMode;
        public string[] prefferedStoreNames;
        public string[] availableStoreNames;
        public Dictionary<string, string> storeKeys;
        public SearchStrategy storeSearchStrategy;
    }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
        public const string STORE_YANDEX = "com.yandex.store";
        public const string STORE_SLIDEME = "com.slideme.sam.manager";
    }

    /// <summary>
    /// This stub's purchase carries only the sku, unlike the plugin's, which also reports the
    /// order, token and signature of the purchase.
    /// </summary>
    public class Purchase
    {
        public string Sku { get; set; }

        public override string ToString()
        {
            return "Purchase " + Sku;
        }
    }

    public class SkuDetails
    {
        public string Sku { get; set; }
        public string Price { get; set; }
    }

    public class Inventory
    {
        private readonly Dictionary<string, SkuDetails> details = new Dictionary<string, SkuDetails>();

        public void AddSkuDetails(SkuDetails skuDetails)
        {
            details[skuDetails.Sku] = skuDetails;
        }

        /// <summary>
        /// Null when the store holds no such sku.
        /// </summary>
        public SkuDetails GetSkuDetails(string sku)
        {
            SkuDetails found;
            return details.TryGetValue(sku, out found) ? found : null;
        }

        public override string ToString()
        {
            return "Inventory of " + details.Count + " sku(s)";
        }
    }

    public static class OpenIABEventManager
    {
        // This store always supports billing and never consumes, so three events are never raised.
#pragma warning disable CS0067
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<Inventory> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;
        public static event Action<Purchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;
#pragma warning restore CS0067

        internal static void RaiseBillingSupported()
        {
            billingSupportedEvent?.Invoke();
        }

        internal static void RaiseQueryInventorySucceeded(Inventory inventory)
        {
            queryInventorySucceededEvent?.Invoke(inventory);
        }

        internal static void RaiseQueryInventoryFailed(string error)
        {
            queryInventoryFailedEvent?.Invoke(error);
        }

        internal static void RaisePurchaseSucceeded(Purchase purchase)
        {
            purchaseSucceededEvent?.Invoke(purchase);
        }

        internal static void RaisePurchaseFailed(int errorCode, string errorMessage)
        {
            purchaseFailedEvent?.Invoke(errorCode, errorMessage);
        }
    }

    public static class OpenIAB
    {
        /// <summary>
        /// When true the store takes the payment and purchases succeed. False by default.
        /// </summary>
        public static bool StorePays;

        /// <summary>
        /// Localized price for each sku the store holds, by sku.
        /// </summary>
        public static Dictionary<string, string> StorePrices = new Dictionary<string, string>();

        /// <summary>
        /// Store sku for each (sku, store name) pair given to mapSku.
        /// </summary>
        public static Dictionary<string, string> SkuMap = new Dictionary<string, string>();

        public static void mapSku(string sku, string storeName, string storeSku)
        {
            SkuMap[sku + "@" + storeName] = storeSku;
        }

        /// <summary>
        /// Options are ignored here and billingSupportedEvent is raised at once, before init
        /// returns, whereas the plugin answers only after it has bound to a store, and may raise
        /// billingNotSupportedEvent instead.
        /// </summary>
        public static void init(Options options)
        {
            OpenIABEventManager.RaiseBillingSupported();
        }

        /// <summary>
        /// developerPayload is ignored in this stub, while the plugin sends it to the store along
        /// with the purchase.
        /// </summary>
        public static void purchaseProduct(string sku, string developerPayload)
        {
            Debug.Log("Purchase attempted: " + sku);
            bool paid = StorePays;
            EngineLoop.Later(() =>
            {
                if (paid)
                {
                    OpenIABEventManager.RaisePurchaseSucceeded(new Purchase { Sku = sku });
                }
                else
                {
                    OpenIABEventManager.RaisePurchaseFailed(1, "Purchase of " + sku + " was not paid");
                }
            });
        }

        public static void queryInventory(string[] skus)
        {
            Inventory inventory = new Inventory();
            bool anyHeld = false;
            foreach (string sku in skus)
            {
                string price;
                if (StorePrices.TryGetValue(sku, out price))
                {
                    inventory.AddSkuDetails(new SkuDetails { Sku = sku, Price = price });
                    anyHeld = true;
                }
            }
            string error = "The store holds none of: " + string.Join(", ", skus);
            EngineLoop.Later(() =>
            {
                if (anyHeld)
                {
                    OpenIABEventManager.RaiseQueryInventorySucceeded(inventory);
                }
                else
                {
                    OpenIABEventManager.RaiseQueryInventoryFailed(error);
                }
            });
        }
    }
}
