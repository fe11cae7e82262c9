using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Purchaser connects the game to Unity IAP and credits coins or ad-free status when the store
/// confirms a purchase.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    public static Purchaser purchaseMan;

    /// <summary>
    /// These references are static, so they outlive scene loads and a later instance skips
    /// initialising again.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// These identifiers must match the products configured in each store. They are read both when
    /// building the catalogue and when matching purchases.
    /// </summary>
    public static string PRODUCT_1_DOLLAR = "coins_1_dollar";
    public static string PRODUCT_3_DOLLAR = "coins_3_dollars";
    public static string PRODUCT_5_DOLLAR = "coins_5_dollars";
    public static string PRODUCT_10_DOLLAR = "coins_10_dollars";
    public static string PRODUCT_20_DOLLAR = "coins_20_dollars";
    public static string PRODUCT_AD_FREE = "ad_free";

    void Awake()
    {
        // purchaseMan always points at the most recently awakened instance.
        purchaseMan = this;
    }

    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.

        builder.AddProduct(PRODUCT_1_DOLLAR, ProductType.Consumable);
        builder.AddProduct(PRODUCT_3_DOLLAR, ProductType.Consumable);
        builder.AddProduct(PRODUCT_5_DOLLAR, ProductType.Consumable);
        builder.AddProduct(PRODUCT_10_DOLLAR, ProductType.Consumable);
        builder.AddProduct(PRODUCT_20_DOLLAR, ProductType.Consumable);
        // Coin packs are consumable and can be bought repeatedly. Ad-free is non-consumable, so
        // the store can restore it.
        builder.AddProduct(PRODUCT_AD_FREE, ProductType.NonConsumable);

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void Buy_Product_1_Dollar()
    {
        BuyProductID(PRODUCT_1_DOLLAR);
    }

    public void Buy_Product_3_Dollar()
    {
        BuyProductID(PRODUCT_3_DOLLAR);
    }

    public void Buy_Product_5_Dollar()
    {
        BuyProductID(PRODUCT_5_DOLLAR);
    }

    public void Buy_Product_10_Dollar()
    {
        BuyProductID(PRODUCT_10_DOLLAR);
    }

    public void Buy_Product_20_Dollar()
    {
        BuyProductID(PRODUCT_20_DOLLAR);
    }

    public void Buy_Ad_Free()
    {
        BuyProductID(PRODUCT_AD_FREE);
    }

    /// <summary>
    /// A failure here is only logged, and nothing is reported back to the caller.
    /// </summary>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// After a failure the controller stays null, so every buy only logs "Not initialized", and a
    /// later Start tries again.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Packs credit 400, 1500, 3300, 7000 and 18500 coins. Returning Complete tells the store the
    /// purchase is finished, so the credit must be stored before returning. An interrupted run
    /// never returns Complete, and the store delivers the purchase again later.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_1_DOLLAR, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerMaker.maker.MyMoney += 400;
        }
        else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_3_DOLLAR, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerMaker.maker.MyMoney += 1500;
        }
        else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_5_DOLLAR, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerMaker.maker.MyMoney += 3300;
        }
        else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_10_DOLLAR, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerMaker.maker.MyMoney += 7000;
        }
        else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_20_DOLLAR, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerMaker.maker.MyMoney += 18500;
        }
        else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_AD_FREE, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // A restored ad-free purchase arrives here again. Setting the flag twice has the same
            // effect as once.
            PlayerMaker.maker.SaveAdFree();
            PlayerMaker.maker.IsAdFree = true;
        }
        // Or ... an unknown product has been purchased by this user.
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Coins are saved after every purchase, including unrecognised ones.
        PlayerMaker.maker.SaveCoins();
        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// A failed purchase leaves the coin balance and the ad-free flag unchanged.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }
}
