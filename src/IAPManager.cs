/*
 * Wraps Unity Purchasing for consumable gem packs and keeps one scene-wide instance. Start fills
 * two maps keyed by ShopConsumableProduct: one holds store IDs and one holds reward amounts. It
 * then starts Unity Purchasing with every mapped ID, and OnInitialized keeps the controller and
 * extensions in static fields. BuyProductPack stores a spawn point and a callback, then
 * BuyProductID sets isRealPurchase and starts the store purchase. ProcessPurchase or
 * OnPurchaseFailed later uses that shared state: a flagged purchase is matched back to its enum,
 * rewards are granted and data saved, and the callback runs once before it is cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Set by the first instance to wake; any later instance destroys its own GameObject in Awake.
    /// </summary>
    public static IAPManager Instance { get; private set; }


    //*********************************************************************// PUBLIC PRODUCTS

    /// Set your product IDs of the consumables Android and IOS you will be
    /// using.
    public static string PRODUCT_STARTER_PACK = "com.valdatro.medievalclicker.newstarterpack";
    /// <summary>
    /// These IDs are copied into consumablesProducts in Start, so changing them afterwards does not
    /// change which products are registered or bought.
    /// </summary>
    public static string PRODUCT_COMMON_PACK = "com.valdatro.medievalclicker.commonpack";

    public static string PRODUCT_RARE_PACK = "com.valdatro.medievalclicker.rarepack";
    public static string PRODUCT_EPIC_PACK = "com.valdatro.medievalclicker.epicpack";
    public static string PRODUCT_LEGENDARY_PACK = "com.valdatro.medievalclicker.legendarypack";
    public static string PRODUCT_MYTHIC_PACK = "com.valdatro.medievalclicker.mythicpack";

    /// <summary>
    /// Only StarterPack through MythicPack get store IDs in Start. Video has a reward but no ID, so
    /// BuyProductPack ignores it, and Ticket and FollowTwiter have neither. None marks an unmatched
    /// purchase in ProcessPurchase.
    /// </summary>
    public enum ShopConsumableProduct
    {
        None,
        StarterPack,
        CommonPack,
        RarePack,
        EpicPack,
        LegendaryPack,
        MythicPack,

        Video,
        Ticket,
        FollowTwiter
    }

    //*********************************************************************// PRIVATES

    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// Its keys decide which products are registered with the store, which can be bought and which
    /// can be priced.
    /// </summary>
    private Dictionary<ShopConsumableProduct, string> consumablesProducts = new Dictionary<ShopConsumableProduct, string>();
    /// <summary>
    /// Amounts passed to CoinSpawner.Gems; GetProductReward also reads them, so Video's 5 is
    /// reported even though Video cannot be bought here.
    /// </summary>
    private Dictionary<ShopConsumableProduct, float> consumablesRewards = new Dictionary<ShopConsumableProduct, float>();

    /// <summary>
    /// Set for each purchase by BuyProductPack and read in ProcessPurchase as the place where the
    /// gems appear.
    /// </summary>
    private Transform currentSpawnPoint;

    /// <summary>
    /// Pending callback: ProcessPurchase calls it with true, OnPurchaseFailed with false, and both
    /// clear it so it fires once.
    /// </summary>
    private Action<bool> shopAction;


    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            Debug.Log("Instanciado IAPManager");

        }
        else
        {
            Destroy(gameObject);
        }

    }

    // Start is called before the first frame update
    void Start()
    {

        // Add consumables rewards
        consumablesRewards.Add(ShopConsumableProduct.Video, 5.0f);

        // BuyProductPack requires a pack's key in both maps, so a pack added to only one of them
        // cannot be bought.
        consumablesProducts.Add(ShopConsumableProduct.StarterPack, PRODUCT_STARTER_PACK);
        consumablesRewards.Add(ShopConsumableProduct.StarterPack, 1500.0f);

        consumablesProducts.Add(ShopConsumableProduct.CommonPack, PRODUCT_COMMON_PACK);
        consumablesRewards.Add(ShopConsumableProduct.CommonPack, 250.0f);

        consumablesProducts.Add(ShopConsumableProduct.RarePack, PRODUCT_RARE_PACK);
        consumablesRewards.Add(ShopConsumableProduct.RarePack, 1100.0f);

        consumablesProducts.Add(ShopConsumableProduct.EpicPack, PRODUCT_EPIC_PACK);
        consumablesRewards.Add(ShopConsumableProduct.EpicPack, 6000.0f);

        consumablesProducts.Add(ShopConsumableProduct.LegendaryPack, PRODUCT_LEGENDARY_PACK);
        consumablesRewards.Add(ShopConsumableProduct.LegendaryPack, 15000.0f);

        consumablesProducts.Add(ShopConsumableProduct.MythicPack, PRODUCT_MYTHIC_PACK);
        consumablesRewards.Add(ShopConsumableProduct.MythicPack, 37500.0f);


        // The controller is static, so the store is not initialized again if an earlier instance
        // already did it.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Iterate and add all consumables
        foreach(ShopConsumableProduct p in consumablesProducts.Keys)
        {
            // Every key in consumablesProducts is registered as consumable, so this must run after
            // Start has filled the map.
            builder.AddProduct(consumablesProducts[p], ProductType.Consumable);
        }

        // Initialization is asynchronous; until OnInitialized runs, IsInitialized is false and
        // BuyProductID only logs a failure.
        UnityPurchasing.Initialize(this, builder);
    }


    bool IsInitialized()
    {
        // Both static fields are assigned together in OnInitialized.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    /// <summary>
    /// Returns without calling the callback when the product lacks an ID or a reward, for example
    /// None or Video.
    /// </summary>
    public void BuyProductPack(ShopConsumableProduct product, Transform spawnPoint, Action<bool> callback=null)
    {
        // No product to buy
        if (!consumablesProducts.ContainsKey(product) || !consumablesRewards.ContainsKey(product))
        {
            return;
        }

        // Overwrites any earlier values, so only the latest purchase's spawn point and callback
        // are used.
        currentSpawnPoint = spawnPoint;
        shopAction = callback;
        BuyProductID(consumablesProducts[product]);
    }

    void BuyProductID(string productId)
    {

        if (IsInitialized())
        {
            // Marks the next ProcessPurchase as coming from a purchase started here;
            // ProcessPurchase and OnPurchaseFailed reset it.
            isRealPurchase = true;

            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                // The result arrives later through ProcessPurchase or OnPurchaseFailed.
                m_StoreController.InitiatePurchase(product);
            }

            else
            {
                // Neither the callback nor isRealPurchase is touched on this path.
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }

        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            // Begin the asynchronous process of restoring purchases. 
            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });

            // Runs right after the restore is started, before its asynchronous result is logged.
            Blocker.RemoveMissionBlock();

        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        // Stored in static fields so they outlive this instance and make IsInitialized true.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    bool isRealPurchase;

    /// <summary>
    /// Purchases not flagged by BuyProductID are completed without granting anything. Otherwise the
    /// ID is matched back to its enum, gems and any pack extras are granted, the callback gets
    /// true, data is saved, and the purchase is completed.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        //No real purcharse
        if (!isRealPurchase)
            return PurchaseProcessingResult.Complete;

        // Cleared before granting, so a second call without a new BuyProductID grants nothing.
        isRealPurchase = false;

        ShopConsumableProduct sProduct = ShopConsumableProduct.None;

        // Search for purchased product
        foreach(ShopConsumableProduct p in consumablesProducts.Keys)
        {
            // String.Equals on two strings is an ordinal, case-sensitive match against each
            // registered ID.
            if(String.Equals(args.purchasedProduct.definition.id, consumablesProducts[p]))
            {
                sProduct = p;
                break;
            }
        }

        // Grant coins
        if ( (sProduct != ShopConsumableProduct.None ) && consumablesProducts.ContainsKey(sProduct) && consumablesRewards.ContainsKey(sProduct))
        {
            Debug.Log("Acabas de comprar un: " + sProduct);

            // When no ShopController exists, the shop panel is loaded first, because
            // UpdateAllSkins below needs one.
            if(ShopController.Instance == null)
            {
                ObjectLoader.Instance.LoadSceneObjectForced("ShopPanel");
            }

            // Grant Coins
            Blocker.Block(2.3f);

            // For example, a RarePack spawns 1100 gems at the spawn point stored by
            // BuyProductPack.
            CoinSpawner.Gems(consumablesRewards[sProduct], currentSpawnPoint.position, false);
            ShopController.Instance.UpdateAllSkins();

            // Especiales
            switch(sProduct)
            {
                // Extras on top of the gems: EpicPack and LegendaryPack set the pro flag in both
                // managers, and MythicPack also sets the mythic flag and reloads skin data.
                case ShopConsumableProduct.StarterPack:
                    DataManager.Instance.GetStarterPack();
                    break;
                case ShopConsumableProduct.EpicPack:
                case ShopConsumableProduct.LegendaryPack:
                    DataManager.Instance.ProVersion = GlobalManager.Instance.proVersion = true;
                    break;
                case ShopConsumableProduct.MythicPack:
                    DataManager.Instance.ProVersion = GlobalManager.Instance.proVersion = DataManager.Instance.MythicPack =  GlobalManager.Instance.mythicPack = true;

                    GlobalManager.Instance.skinController.LoadSkinData(false);
                    ShopController.Instance.UpdateAllSkins();
                    break;
            }
        }



        // Callback
        if (shopAction != null)
        {
            // Runs even when no enum matched, still reporting true.
            shopAction(true);
            shopAction = null;
        }


        // Runs on every flagged purchase, whether or not anything was granted.
        DataManager.SaveAllUserData();

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Clears the flag so a later unflagged ProcessPurchase grants nothing.
        isRealPurchase = false;

        // Callback
        if (shopAction != null)
        {
            shopAction(false);
            shopAction = null;
        }

        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }


    public string GetProductPrice(ShopConsumableProduct product)
    {
        // No product to buy
        if (m_StoreController == null || consumablesProducts == null || !consumablesProducts.ContainsKey(product))
        {
            // Returned as text before the store is initialized or for unmapped products such as
            // Video.
            return "NULL";
        }

        // The store's localized price string for the product's mapped ID.
        return m_StoreController.products.WithID(consumablesProducts[product]).metadata.localizedPriceString;
    }


    public float GetProductReward(ShopConsumableProduct product)
    {
        // No product to buy
        if (m_StoreController == null || consumablesRewards == null || !consumablesRewards.ContainsKey(product))
        {
            // Also returned before OnInitialized, even for products that have a reward.
            return 0.0f;
        }

        return consumablesRewards[product];
    }

}
