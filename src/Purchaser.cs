/*
 * Registers the game's in-app products with Unity Purchasing and routes completed purchases to the
 * shop screen. The store controller and extension provider are static, so every Purchaser shares
 * them; they are set only when the store calls OnInitialized, and Start initializes only while the
 * controller is still missing. The Buy methods all funnel into BuyProductID, which starts an
 * asynchronous purchase. The store then calls ProcessPurchase, which matches the product ID and
 * calls the matching ScreenManager shopScreen handler, or calls OnPurchaseFailed. RestorePurchases
 * acts only on Apple platforms.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class Purchaser : MonoBehaviour, IStoreListener
{
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    /// <summary>
    /// Product IDs are sent to the store and compared ordinally in ProcessPurchase, so each must
    /// exactly match the ID configured in the store.
    /// </summary>
    public static string oneHundredCoinsIDConsumable = "com.feedthecatgame.buy100coins";
    public static string threeHundredCoinsIDConsumable = "com.feedthecatgame.buy300coins";
    public static string maxPlusOneIDConsumable = "com.feedthecatgame.max1";
    public static string kProductIDConsumable = "consumable";
    public static string noADSIDNonConsumable = "com.feedthecatgame.noads";
    public static string addFreeContinueIDNonConsumable = "com.feedthecatgame.adfreecontinue";
    public static string noADSFreeContinueIDNonConsumable = "com.feedthecatgame.noadsadfreecontinue";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";
    /// <summary>
    /// Store-specific IDs mapped onto the generic subscription product in InitializePurchasing.
    /// </summary>
    private static string kProductNameAppleSubscription =
        "com.unity3d.subscription.new";
    private static string kProductNameGooglePlaySubscription =
        "com.unity3d.subscription.original";
    void Start()
    {
        // Skips initialization when another instance already received a controller; after a failed
        // initialization the controller stays null, so the next Purchaser's Start tries again.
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

        // StandardPurchasingModule chooses the store for the current platform.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());


        builder.AddProduct(kProductIDConsumable, ProductType.Consumable);
        builder.AddProduct(oneHundredCoinsIDConsumable, ProductType.Consumable);
        builder.AddProduct(threeHundredCoinsIDConsumable, ProductType.Consumable);
        builder.AddProduct(maxPlusOneIDConsumable, ProductType.Consumable);

        builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);
        builder.AddProduct(noADSFreeContinueIDNonConsumable, ProductType.NonConsumable);
        builder.AddProduct(noADSIDNonConsumable, ProductType.NonConsumable);
        builder.AddProduct(addFreeContinueIDNonConsumable, ProductType.NonConsumable);

        // One subscription product whose ID is swapped per store, using the Apple ID on the App
        // Store and the Google Play ID on Google Play.
        builder.AddProduct(kProductIDSubscription, ProductType.Subscription, new IDs
        {
            { kProductNameAppleSubscription, AppleAppStore.Name },
            { kProductNameGooglePlaySubscription, GooglePlay.Name },
        });


        // Asynchronous: the result comes back through OnInitialized or OnInitializeFailed on this
        // object.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Both references are set together in OnInitialized, so either one being null means
        // initialization has not succeeded yet.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void Buy100Coins()
    {
        BuyProductID(oneHundredCoinsIDConsumable);
    }

    public void Buy300Coins()
    {
        BuyProductID(threeHundredCoinsIDConsumable);
    }

    public void BuyMaxPlusOneLife()
    {
        BuyProductID(maxPlusOneIDConsumable);
    }

    public void BuyNoADS()
    {
        BuyProductID(noADSIDNonConsumable);
    }

    public void BuyFreeContinue()
    {
        BuyProductID(addFreeContinueIDNonConsumable);
    }

    public void BuyConsumable()
    {
        BuyProductID(kProductIDConsumable);
    }
    public void BuyNoAdsAndFreeContinue()
    {
        BuyProductID(noADSFreeContinueIDNonConsumable);
    }

    private void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            // The next check covers both an ID not registered in InitializePurchasing and a
            // product the store marks as unavailable.
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // The outcome arrives later in ProcessPurchase or OnPurchaseFailed.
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


    public void RestorePurchases()
    {     
        if (!IsInitialized())
        {         
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
        // Only Apple platforms get an explicit restore; restored transactions come back through
        // ProcessPurchase, and this callback only logs whether the restore request succeeded.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {          
            Debug.Log("RestorePurchases started ...");
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) => {            
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {         
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    /// <summary>
    /// Stores the references in the static fields so later Purchaser instances reuse them and
    /// IsInitialized turns true.
    /// </summary>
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
    /// IsInitialized stays false, so purchase and restore calls log a failure until an
    /// initialization succeeds.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check InitializationFailureReason for more information.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        // Generic IDs such as kProductIDConsumable only log; the coin, life and ad products call
        // the shop screen handler that grants them.
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal))
        {     
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
    }
        else if (String.Equals(args.purchasedProduct.definition.id, oneHundredCoinsIDConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            ScreenManager.Instance.shopScreen.OnBuying100Coins();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, threeHundredCoinsIDConsumable, StringComparison.Ordinal))
        {
            ScreenManager.Instance.shopScreen.OnBuying300Coins();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, maxPlusOneIDConsumable, StringComparison.Ordinal))
        {
            ScreenManager.Instance.shopScreen.OnMaxPlusOne();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, noADSFreeContinueIDNonConsumable, StringComparison.Ordinal))
        {
            ScreenManager.Instance.shopScreen.OnBuyingNoAdsAndFreeContinue();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, noADSIDNonConsumable, StringComparison.Ordinal))
        {
            ScreenManager.Instance.shopScreen.OnBuyingNoAds();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, addFreeContinueIDNonConsumable, StringComparison.Ordinal))
        {
            ScreenManager.Instance.shopScreen.OnBuyingFreeContinue();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
       else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
        {  
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }


        // Complete is returned for every product, recognized or not, which tells Unity Purchasing
        // the purchase is finished so it is not delivered again.
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// Logs the store-specific ID; no game state changes on a failed purchase.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }

}
