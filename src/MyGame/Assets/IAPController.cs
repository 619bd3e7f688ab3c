/*
 * Registers the game's purchasable products with Unity IAP, starts purchases and restores, and
 * applies each completed purchase to the shared UserData singleton. Start begins initialization,
 * and IsInitialized blocks buying and restoring until OnInitialized has stored the store
 * controller and extension provider. Those two references are static, so every instance shares
 * them. As the IStoreListener, the class receives asynchronous callbacks: ProcessPurchase grants
 * gems, tower flags, item quantities and ad removal and raises IAPProcess events, while failures
 * of initialization or purchase are only logged.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;


public class IAPController : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Non-consumable ids. Each is registered under the same string for Google Play and the Apple
    /// App Store, and ProcessPurchase matches purchases back to these fields by exact,
    /// case-sensitive comparison.
    /// </summary>
    public static string kProductIDNonConsumableRemoveAds = "com.eldarix.kingdomwars.towerdefense.noads";
    public static string kProductIDNonConsumableTower2 = "com.eldarix.kingdomwars.towerdefense.tower2_1.99";
    public static string kProductIDNonConsumableTower3 = "com.eldarix.kingdomwars.towerdefense.tower3_2.99";
    public static string kProductIDNonConsumableTower4 = "com.eldarix.kingdomwars.towerdefense.tower3_3.99";


    /// <summary>
    /// Consumable gem ids. For the gem products that have a branch in ProcessPurchase, the number
    /// in the field name matches the gems that branch adds.
    /// </summary>
    public static string kProductIDConsumableGem1000 = "com.eldarix.kingdomwars.towerdefense.gem_1.99";
    public static string kProductIDConsumableGem1500 = "com.eldarix.kingdomwars.towerdefense.gem_2.99";
    public static string kProductIDConsumableGem2500 = "com.eldarix.kingdomwars.towerdefense.gem_4.49";
    public static string kProductIDConsumableGem3500 = "com.eldarix.kingdomwars.towerdefense.gem_4.99";
    public static string kProductIDConsumableGem8000 = "com.eldarix.kingdomwars.towerdefense.gem_9.99";
    public static string kProductIDConsumableGem20000 = "com.eldarix.kingdomwars.towerdefense.gem_19.99";

    /// <summary>
    /// Bundle ids registered as consumables. What each grants is set only by its branch in
    /// ProcessPurchase; for example, PackageTower4 adds 1500 gems, 10 of each of the first two
    /// items and tower flag 2.
    /// </summary>
    public static string kProductIDConsumablePackageTower7 = "com.eldarix.kingdomwars.towerdefense.package_6.99";
    public static string kProductIDConsumablePackageTower4 = "com.eldarix.kingdomwars.towerdefense.package_3.99";
    public static string kProductIDConsumablePackageTower8 = "com.eldarix.kingdomwars.towerdefense.package_7.99";
    public static string kProductIDConsumablePackageTower12 = "com.eldarix.kingdomwars.towerdefense.package_11.99";
    public static string kProductIDConsumablePackageTower16 = "com.eldarix.kingdomwars.towerdefense.package_15.99";
    public static string kProductIDConsumablePackageTower25 = "com.eldarix.kingdomwars.towerdefense.package_24.99";


    /// <summary>
    /// Only OnInitialized sets these, and it sets both together; both non-null is the state
    /// IsInitialized checks. Because they are static, one successful initialization covers every
    /// IAPController instance.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Points at the most recently started instance; each Start overwrites it.
    /// </summary>
    public static IAPController m_Instance;

    private static System.Action<bool> restoreAction;

    // Use this for initialization
    void Start()
    {
        m_Instance = this;
        // Skips initialization when an earlier instance already finished it. If initialization
        // failed or is still pending, the controller is null, so this instance calls
        // InitializePurchasing again.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    /// <summary>
    /// Builds the product catalog and hands it to Unity IAP, or returns at once if already
    /// initialized. The hand-off is asynchronous, so IsInitialized stays false until OnInitialized
    /// runs.
    /// </summary>
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // StandardPurchasingModule selects the store for the current platform.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Each AddProduct declares an id, its product type and the same id as the store-specific
        // id on both stores. NonConsumable products can be restored; consumables can be bought
        // again once ProcessPurchase returns Complete.
        builder.AddProduct(kProductIDNonConsumableRemoveAds, ProductType.NonConsumable, new IDs
{
    { kProductIDNonConsumableRemoveAds, GooglePlay.Name },
    { kProductIDNonConsumableRemoveAds, AppleAppStore.Name }
});
        builder.AddProduct(kProductIDNonConsumableTower2, ProductType.NonConsumable, new IDs
{
    { kProductIDNonConsumableTower2, GooglePlay.Name },
    { kProductIDNonConsumableTower2, AppleAppStore.Name }
});
        builder.AddProduct(kProductIDNonConsumableTower3, ProductType.NonConsumable, new IDs
{
    { kProductIDNonConsumableTower3, GooglePlay.Name },
    { kProductIDNonConsumableTower3, AppleAppStore.Name }
});
        builder.AddProduct(kProductIDNonConsumableTower4, ProductType.NonConsumable, new IDs
{
    { kProductIDNonConsumableTower4, GooglePlay.Name },
    { kProductIDNonConsumableTower4, AppleAppStore.Name }
});
        // From here on every product is consumable: the gem packs and the bundles.
        builder.AddProduct(kProductIDConsumableGem1000, ProductType.Consumable, new IDs
{
    { kProductIDConsumableGem1000, GooglePlay.Name },
    { kProductIDConsumableGem1000, AppleAppStore.Name }
});
        builder.AddProduct(kProductIDConsumableGem2500, ProductType.Consumable, new IDs
{
    { kProductIDConsumableGem2500, GooglePlay.Name },
    { kProductIDConsumableGem2500, AppleAppStore.Name }
});
        builder.AddProduct(kProductIDConsumableGem3500, ProductType.Consumable, new IDs
{
    { kProductIDConsumableGem3500, GooglePlay.Name },
    { kProductIDConsumableGem3500, AppleAppStore.Name }
});
        builder.AddProduct(kProductIDConsumableGem8000, ProductType.Consumable, new IDs
{
    { kProductIDConsumableGem8000, GooglePlay.Name },
    { kProductIDConsumableGem8000, AppleAppStore.Name }
});
        builder.AddProduct(kProductIDConsumableGem20000, ProductType.Consumable, new IDs
{
    { kProductIDConsumableGem20000, GooglePlay.Name },
    { kProductIDConsumableGem20000, AppleAppStore.Name }
});
        builder.AddProduct(kProductIDConsumablePackageTower7, ProductType.Consumable, new IDs
{
    { kProductIDConsumablePackageTower7, GooglePlay.Name },
    { kProductIDConsumablePackageTower7, AppleAppStore.Name }
});

        builder.AddProduct(kProductIDConsumablePackageTower4, ProductType.Consumable, new IDs
{
    { kProductIDConsumablePackageTower4, GooglePlay.Name },
    { kProductIDConsumablePackageTower4, AppleAppStore.Name }
});

        builder.AddProduct(kProductIDConsumablePackageTower8, ProductType.Consumable, new IDs
{
    { kProductIDConsumablePackageTower8, GooglePlay.Name },
    { kProductIDConsumablePackageTower8, AppleAppStore.Name }
});

        builder.AddProduct(kProductIDConsumablePackageTower12, ProductType.Consumable, new IDs
{
    { kProductIDConsumablePackageTower12, GooglePlay.Name },
    { kProductIDConsumablePackageTower12, AppleAppStore.Name }
});

        builder.AddProduct(kProductIDConsumablePackageTower16, ProductType.Consumable, new IDs
{
    { kProductIDConsumablePackageTower16, GooglePlay.Name },
    { kProductIDConsumablePackageTower16, AppleAppStore.Name }
});

        builder.AddProduct(kProductIDConsumablePackageTower25, ProductType.Consumable, new IDs
{
    { kProductIDConsumablePackageTower25, GooglePlay.Name },
    { kProductIDConsumablePackageTower25, AppleAppStore.Name }
});


        // Results arrive later through OnInitialized or OnInitializeFailed on this listener.
        UnityPurchasing.Initialize(this, builder);
    }



    /// <summary>
    /// True only after OnInitialized has stored both static references.
    /// </summary>
    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    /// <summary>
    /// Starts a purchase for the given id if the store is ready and the product is known and
    /// available; otherwise it only logs. The outcome arrives later through ProcessPurchase or
    /// OnPurchaseFailed, not as a return value.
    /// </summary>
    public void BuyProductID(string productId)
    {
        try
        {
            if (IsInitialized())
            {
                // WithID returns null for an id that is not in the registered catalog, and the
                // next check turns that into a logged failure.
                Product product = m_StoreController.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (System.Exception e)
        {
            // Any exception from the store call is logged and swallowed, so callers get no signal
            // of failure.
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }


    /// <summary>
    /// Asks Apple's store to resend earlier transactions. Restored items reach the game through
    /// ProcessPurchase; the callback only reports whether the request succeeded.
    /// </summary>
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring is requested only on iPhone and macOS players; every other platform just logs
        // that it is unsupported.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    /// <summary>
    /// Stores the controller and extensions in the static fields, which makes IsInitialized true
    /// for all instances.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// Only logs. The static controller stays null, so purchases and restores keep failing with
    /// "Not initialized" until a later Start retries.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Applies the content of a completed or restored purchase by matching its id ordinally against
    /// the fields above. Every recognized product also sets IsNoAds and raises NoAdsSuccess, and
    /// only the three single-tower products raise Success as well. It always returns Complete,
    /// which tells Unity IAP the transaction is finished so it is not delivered again, even for an
    /// id that no branch matches.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumableRemoveAds, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Singleton<UserData>.Instance.IsNoAds = true;
            ApplicationEvent.IAPProcess.NoAdsSuccess.Invoke();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumableTower2, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // The single-tower products set pTowerData flags 2, 4 and 6 respectively, and several
            // bundles below set the same flags. Setting a flag that is already true changes
            // nothing.
            Singleton<UserData>.Instance.pTowerData[2] = true;
            Singleton<UserData>.Instance.IsNoAds = true;
            ApplicationEvent.IAPProcess.NoAdsSuccess.Invoke();
            ApplicationEvent.IAPProcess.Success.Invoke();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumableTower3, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Singleton<UserData>.Instance.pTowerData[4] = true;
            Singleton<UserData>.Instance.IsNoAds = true;
            ApplicationEvent.IAPProcess.NoAdsSuccess.Invoke();
            ApplicationEvent.IAPProcess.Success.Invoke();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumableTower4, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Singleton<UserData>.Instance.pTowerData[6] = true;
            Singleton<UserData>.Instance.IsNoAds = true;
            ApplicationEvent.IAPProcess.NoAdsSuccess.Invoke();
            ApplicationEvent.IAPProcess.Success.Invoke();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumableGem1000, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // The grant uses +=, so a second Gem1000 purchase adds another 1000 on top of the
            // first.
            Singleton<UserData>.Instance.Gem += 1000;
            Singleton<UserData>.Instance.IsNoAds = true;
            ApplicationEvent.IAPProcess.NoAdsSuccess.Invoke();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumableGem2500, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Singleton<UserData>.Instance.Gem += 2500;
            Singleton<UserData>.Instance.IsNoAds = true;
            ApplicationEvent.IAPProcess.NoAdsSuccess.Invoke();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumableGem3500, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Singleton<UserData>.Instance.Gem += 3500;
            Singleton<UserData>.Instance.IsNoAds = true;
            ApplicationEvent.IAPProcess.NoAdsSuccess.Invoke();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumableGem8000, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Singleton<UserData>.Instance.Gem += 8000;
            Singleton<UserData>.Instance.IsNoAds = true;
            ApplicationEvent.IAPProcess.NoAdsSuccess.Invoke();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumableGem20000, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Singleton<UserData>.Instance.Gem += 20000;
            Singleton<UserData>.Instance.IsNoAds = true;
            ApplicationEvent.IAPProcess.NoAdsSuccess.Invoke();
        }

        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumablePackageTower7, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // This bundle grants all three tower flags but no gems or items.
            Singleton<UserData>.Instance.pTowerData[2] = true;
            Singleton<UserData>.Instance.pTowerData[4] = true;
            Singleton<UserData>.Instance.pTowerData[6] = true;
            Singleton<UserData>.Instance.IsNoAds = true;
            ApplicationEvent.IAPProcess.NoAdsSuccess.Invoke();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumablePackageTower4, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // PackageTower4, PackageTower8 and PackageTower12 each pair one tower flag with gems
            // and an equal count of items at quantityOfItem indices 0 and 1. This one gives flag
            // 2, 1500 gems and 10 of each.
            Singleton<UserData>.Instance.pTowerData[2] = true;
            Singleton<UserData>.Instance.Gem += 1500;
            Singleton<UserData>.Instance.UserItemData.quantityOfItem[0] += 10;
            Singleton<UserData>.Instance.UserItemData.quantityOfItem[1] += 10;
            Singleton<UserData>.Instance.IsNoAds = true;
            ApplicationEvent.IAPProcess.NoAdsSuccess.Invoke();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumablePackageTower8, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Singleton<UserData>.Instance.pTowerData[4] = true;
            Singleton<UserData>.Instance.Gem += 3500;
            Singleton<UserData>.Instance.UserItemData.quantityOfItem[0] += 20;
            Singleton<UserData>.Instance.UserItemData.quantityOfItem[1] += 20;
            Singleton<UserData>.Instance.IsNoAds = true;
            ApplicationEvent.IAPProcess.NoAdsSuccess.Invoke();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumablePackageTower12, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Singleton<UserData>.Instance.pTowerData[6] = true;
            Singleton<UserData>.Instance.Gem += 8000;
            Singleton<UserData>.Instance.UserItemData.quantityOfItem[0] += 50;
            Singleton<UserData>.Instance.UserItemData.quantityOfItem[1] += 50;
            Singleton<UserData>.Instance.IsNoAds = true;
            ApplicationEvent.IAPProcess.NoAdsSuccess.Invoke();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumablePackageTower16, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // PackageTower16 gives all three tower flags and 100 of each item and sets IsX2Gem,
            // but adds no gems. PackageTower25 below gives 20000 gems instead of the items.
            Singleton<UserData>.Instance.pTowerData[2] = true;
            Singleton<UserData>.Instance.pTowerData[4] = true;
            Singleton<UserData>.Instance.pTowerData[6] = true;
            Singleton<UserData>.Instance.UserItemData.quantityOfItem[0] += 100;
            Singleton<UserData>.Instance.UserItemData.quantityOfItem[1] += 100;
            Singleton<UserData>.Instance.IsX2Gem = true;
            Singleton<UserData>.Instance.IsNoAds = true;
            ApplicationEvent.IAPProcess.NoAdsSuccess.Invoke();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumablePackageTower25, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Singleton<UserData>.Instance.pTowerData[2] = true;
            Singleton<UserData>.Instance.pTowerData[4] = true;
            Singleton<UserData>.Instance.pTowerData[6] = true;
            Singleton<UserData>.Instance.Gem += 20000;
            Singleton<UserData>.Instance.IsX2Gem = true;
            Singleton<UserData>.Instance.IsNoAds = true;
            ApplicationEvent.IAPProcess.NoAdsSuccess.Invoke();
        }

        else
        {
            // Unknown ids grant nothing but still reach the Complete return below.
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// Only logs the store-specific id and the reason; no event is raised, so the UI gets no
    /// failure notice from this class.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }


}
