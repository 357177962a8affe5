using System;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using GameAnalyticsSDK;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class Purchaser : MonoBehaviour, IStoreListener
{
    public Text textPanel;
    public GameObject msgPanel;
    /// <summary>
    /// Static, so the store connection made by the first Purchaser survives scene loads and later
    /// instances reuse it instead of initializing again.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    private static Purchaser buyer;                             // The Purchaser the store's answers go to.
    /// <summary>
    /// Reset to false by BuyProductID and set true only by ProcessPurchase for removeads.
    /// </summary>
    private bool purchaseResult;

    /// <summary>
    /// General product IDs used with AddProduct and WithID; the store-specific names below map them
    /// per store.
    /// </summary>
    private static string kProductIDRemoveAds = "removeads";
    private static string kProductIDConsumable = "consumable";
    private static string kProductIDNonConsumable = "nonconsumable";
    private static string kProductIDSubscription = "subscription";
    private static string kProductIDCyprusSkin = "cyprus_special_skin";

    private static string kProductNameAppleRemoveAds = "removeads";
    private static string kProductNameAppleConsumable = "com.unity3d.test.services.purchasing.consumable";
    private static string kProductNameAppleNonConsumable = "com.unity3d.test.services.purchasing.nonconsumable";
    private static string kProductNameAppleSubscription = "com.unity3d.test.services.purchasing.subscription";
    private static string kProductNameAppleCyprusSkin = "cyprus_special_skin";

    private static string kProductNameGooglePlayRemoveAds = "removeads";
    private static string kProductNameGooglePlayConsumable = "com.unity3d.test.services.purchasing.consumable";
    private static string kProductNameGooglePlayNonConsumable = "com.unity3d.test.services.purchasing.nonconsumable";
    private static string kProductNameGooglePlaySubscription = "com.unity3d.test.services.purchasing.subscription";
    private static string kProductNameGooglePlayCyprusSkin = "cyprus_special_skin";
    
    void Start()
    {
        // Initialization is asynchronous, so on the first run the controller is still null at the
        // second check and the flags are refreshed from OnInitialized instead.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
        if (m_StoreController != null)
        {
            UpdatePurchaseFlags();
        }
    }

    void UpdatePurchaseFlags()
    {
        // promo_skin is 1 once the skin has a receipt and 0 while it is still for sale.
        if(CheckSkinAvailable())
        {
            PlayerPrefs.SetInt("promo_skin", 0);
        }
        else
        {
            PlayerPrefs.SetInt("promo_skin", 1);
        }
        // The literal equals kProductIDRemoveAds. proVersion is rewritten from the receipt alone
        // each time, replacing whatever BuyRemoveAds stored.
        if(m_StoreController.products.WithID("removeads").receipt == null) //Checking whether the ads were removed
            PlayerPrefs.SetInt("proVersion", 0);
        else
            PlayerPrefs.SetInt("proVersion", 1);
    }

    /// <summary>
    /// Returns at once when already connected; otherwise the answer arrives later through
    /// OnInitialized or OnInitializeFailed.
    /// </summary>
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

        //Here we have all the IAP we want to create.
        builder.AddProduct(kProductIDRemoveAds, ProductType.NonConsumable, new IDs
        {
            { kProductNameGooglePlayRemoveAds, GooglePlay.Name }
        });
        // The remove-ads product and this skin are registered with a Google Play ID only.
        builder.AddProduct(kProductIDCyprusSkin, ProductType.NonConsumable, new IDs
        {
            { kProductNameGooglePlayCyprusSkin, GooglePlay.Name }
        });
        builder.AddProduct(kProductIDConsumable, ProductType.Consumable, new IDs
        {
            { kProductNameAppleConsumable,      AppleAppStore.Name },
            { kProductNameGooglePlayConsumable, GooglePlay.Name },
        });
        builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable, new IDs
        {
            { kProductNameAppleNonConsumable,       AppleAppStore.Name },
            { kProductNameGooglePlayNonConsumable,  GooglePlay.Name },
        });
        builder.AddProduct(kProductIDSubscription, ProductType.Subscription, new IDs
        {
            { kProductNameAppleSubscription,        AppleAppStore.Name },
            { kProductNameGooglePlaySubscription,   GooglePlay.Name },
        });

        UnityPurchasing.Initialize(this, builder);
    }

    // returns true if the skin has not been purchased.
    public bool CheckSkinAvailable()
    {
        // Requires the store to be initialized; m_StoreController is null until OnInitialized
        // runs.
        bool purchased = m_StoreController.products.WithID(kProductIDCyprusSkin).hasReceipt;
        return !purchased;
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyRemoveAds()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDRemoveAds);
        // purchaseResult is checked as soon as BuyProductID returns; it is true here only if
        // ProcessPurchase for removeads already ran on this instance after the reset.
        if (purchaseResult)
        {
            PlayerPrefs.SetInt("proVersion", 1);
            Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER", 100.0f, (bool success) => { });
            GameAnalytics.NewBusinessEventGooglePlay("USD", 693, "IAP", "RemoveAds", "NoAds", m_StoreController.products.WithID(kProductIDRemoveAds).receipt, null);
        }
    }

    // Buy the consumable product using its general identifier. Expect a response either 
    // through ProcessPurchase or OnPurchaseFailed asynchronously.
    public void BuyConsumable()
    {
        BuyProductID(kProductIDConsumable);
    }

    // Buy the non-consumable product using its general identifier. Expect a response either 
    // through ProcessPurchase or OnPurchaseFailed asynchronously.
    public void BuyNonConsumable()
    {
        BuyProductID(kProductIDNonConsumable);
    }

    // Buy the subscription product using its the general identifier. Expect a response either 
    // through ProcessPurchase or OnPurchaseFailed asynchronously.
    public void BuySubscription()
    {
        BuyProductID(kProductIDSubscription);
    }


    void BuyProductID(string productId)
    {
        // If the stores throw an unexpected exception, use try..catch to protect my logic here.
        purchaseResult = false;
        // purchaseResult is cleared above and buyer is set here before the purchase starts, so the
        // store's answer, delivered to the first listener, is forwarded to this instance.
        buyer = this;
        // Any exception is logged and swallowed; purchaseResult then stays false.
        try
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
        // Complete the unexpected exception handling ...
        catch (Exception e)
        {
            // ... by reporting any unexpected exception for later diagnosis.
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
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
            // Restored purchases arrive through ProcessPurchase, so they are routed to this
            // instance as well.
            buyer = this;

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions(
                (result) => {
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
        // Refreshes the PlayerPrefs flags as soon as receipts are available, which covers the
        // first Start that found no controller.
        UpdatePurchaseFlags();
    }


    /// <summary>
    /// Nothing is retried here; the static references stay null, so every later Start calls
    /// InitializePurchasing again.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Every product, recognized or not, is acknowledged with Complete, so the store will not
    /// deliver it again at the next launch.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // The store keeps its first listener; the answer goes on to the Purchaser that asked.
        if (buyer != this)
            return buyer.ProcessPurchase(args);
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal))
        {
            Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Or ... a non-consumable product has been purchased by this user.
        else if(String.Equals(args.purchasedProduct.definition.id, kProductIDRemoveAds, StringComparison.Ordinal))
        {
            // Only the remove-ads branch touches purchaseResult and the panel; proVersion itself
            // is written by BuyRemoveAds or UpdatePurchaseFlags.
            purchaseResult = true; //returns true if the purchase was made successfully
            //Text to display on the pannel after a successful purchase
            textPanel.text = "Thanks for your purchase";
            msgPanel.SetActive(true);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
        {
            Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Or ... a subscription product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
        {
            Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Or ... an unknown product has been purchased by this user. Fill in additional products here....
        else
        {
            Debug.Log(String.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Forwarded the same way as ProcessPurchase; purchaseResult is left false on this path.
        if (buyer != this)
        {
            buyer.OnPurchaseFailed(product, failureReason);
            return;
        }
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        textPanel.text = "Your purchase failed. Please try again later.";
        msgPanel.SetActive(true);
    }
}
