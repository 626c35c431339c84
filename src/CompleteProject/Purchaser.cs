using UnityEngine;
using UnityEngine.Purchasing;
using System;

namespace CompleteProject
{
    /// <summary>
    /// Sells the chest, bonus and ad-removal products through Unity IAP, checks each receipt and
    /// grants the matching reward on the GameSettings object.
    /// </summary>
    public class Purchaser : MonoBehaviour , IStoreListener
    {
        /// <summary>
        /// These general product IDs are also listed in OneOfThem and ValidPurchase. A product
        /// added here needs an entry in both, or its receipt is rejected and it grants nothing.
        /// </summary>
        private static string kProductIDConsumable_a = "chest_2";
        private static string kProductIDConsumable_b = "chest_7";
        private static string kProductIDConsumable_c = "chest_15";
        private static string kProductIDConsumable_d = "chest_40";
        private static string kProductIDConsumable_e = "bonus_7";
        private static string kProductIDConsumable_f = "bonus_30";
        private static string kProductIDConsumable_g = "remove_ads";
        private static string kProductIDConsumable_h = "arena_pass";

        // Apple App Store-specific product identifier for the first consumable product.
        private static string kProductNameAppleConsumable   = "diamond_1";

        // Google Play Store-specific product identifiers for the consumable products.
        private static string kProductNameGooglePlayConsumable_a = "chest_2";
        /// <summary>
        /// These must equal the product IDs set up in the Google Play console. Validation compares
        /// the receipt's productID with the general ID, so the two spellings have to stay the same.
        /// </summary>
        private static string kProductNameGooglePlayConsumable_b = "chest_7";
        private static string kProductNameGooglePlayConsumable_c = "chest_15";
        private static string kProductNameGooglePlayConsumable_d = "chest_40";
        private static string kProductNameGooglePlayConsumable_e = "bonus_7";
        private static string kProductNameGooglePlayConsumable_f = "bonus_30";
        private static string kProductNameGooglePlayConsumable_g = "remove_ads";
        private static string kProductNameGooglePlayConsumable_h = "arena_pass";

        public GameObject panelBought;
        public CheckBonusScript bonusScript;

        /// <summary>
        /// Static, so the store connection outlives this component and scene reloads. Start only
        /// initializes while it is still null.
        /// </summary>
        public static IStoreController m_StoreController;          // The Unity Purchasing system.
        public static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

        GameSettingsScript settings;

        void Awake()
        {
            // Requires an object named "GameSettings" in the scene. Without it, rewards in
            // ValidPurchase have no target.
            settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
        }

        void Start()
        {
            // If we haven't set up the Unity Purchasing reference
            if (m_StoreController == null)
            {
                // Begin to configure our connection to Purchasing
                InitializePurchasing();
            }

            // Overwrites whatever was assigned in the Inspector, so the scene must contain
            // "bought_chest" and "CheckBonus" objects.
            panelBought = GameObject.Find("bought_chest");
            bonusScript = GameObject.Find("CheckBonus").GetComponent<CheckBonusScript>();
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
            builder.AddProduct(kProductIDConsumable_a, ProductType.Consumable, new IDs(){{kProductNameAppleConsumable, AppleAppStore.Name },{kProductNameGooglePlayConsumable_a, GooglePlay.Name}});
            // The other products use their general identifier on the App Store as well.
            builder.AddProduct(kProductIDConsumable_b, ProductType.Consumable, new IDs(){{kProductIDConsumable_b, AppleAppStore.Name },{kProductNameGooglePlayConsumable_b, GooglePlay.Name}});
            builder.AddProduct(kProductIDConsumable_c, ProductType.Consumable, new IDs(){{kProductIDConsumable_c, AppleAppStore.Name },{kProductNameGooglePlayConsumable_c, GooglePlay.Name}});
            builder.AddProduct(kProductIDConsumable_d, ProductType.Consumable, new IDs(){{kProductIDConsumable_d, AppleAppStore.Name },{kProductNameGooglePlayConsumable_d, GooglePlay.Name}});
            builder.AddProduct(kProductIDConsumable_e, ProductType.Consumable, new IDs(){{kProductIDConsumable_e, AppleAppStore.Name },{kProductNameGooglePlayConsumable_e, GooglePlay.Name}});
            builder.AddProduct(kProductIDConsumable_f, ProductType.Consumable, new IDs(){{kProductIDConsumable_f, AppleAppStore.Name },{kProductNameGooglePlayConsumable_f, GooglePlay.Name}});
            builder.AddProduct(kProductIDConsumable_g, ProductType.NonConsumable, new IDs(){{kProductIDConsumable_g, AppleAppStore.Name },{kProductNameGooglePlayConsumable_g, GooglePlay.Name}});
            builder.AddProduct(kProductIDConsumable_h, ProductType.Consumable, new IDs(){{kProductIDConsumable_h, AppleAppStore.Name },{kProductNameGooglePlayConsumable_h, GooglePlay.Name}});
            // Initialization is asynchronous. Until OnInitialized runs, IsInitialized is false and
            // purchases and restores only log and return.
            UnityPurchasing.Initialize(this, builder);
        }


        bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        /// <summary>
        /// Consumable and non-consumable requests take the same path; the product type comes from
        /// the builder registration.
        /// </summary>
        public void BuyConsumable(string id)
        {
            BuyProductID(id);
        }

        public void BuyNonConsumable(string id) 
        {
            // Buy the non-consumable product using its general identifier. Expect a response either
            // through ProcessPurchase or OnPurchaseFailed asynchronously.
            BuyProductID(id);
        }

        public void BuySubscription()
        {
        }


        /// <summary>
        /// Unknown IDs, products not offered on this device's store, and calls made before
        /// initialization all only log. No failure callback fires for them.
        /// </summary>
        void BuyProductID(string productId)
        {
            // If Purchasing has been initialized ...
            try 
            {
                if (IsInitialized())
                {
                    // ... look up the Product reference with the general product identifier and the Purchasing 
                    // system's products collection.
                    Product product = m_StoreController.products.WithID(productId);

                    // If the look up found a product for this device's store and that product is ready to be sold ... 
                    if (product != null && product.availableToPurchase)
                    {
                        Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id)); // ... buy the product. Expect a response either 
                        m_StoreController.InitiatePurchase(product);
                    }
                    else
                    {
                        Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                    }
                }
                else
                {
                    // ... report the product look-up failure situation  
                    Debug.Log("BuyProductID FAIL. Not initialized.");
                }
            }
            catch (Exception e)
            {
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
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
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
        static Action<bool> mv;

        /// <summary>
        /// Both references are stored together, so IsInitialized stays false until this callback
        /// has run.
        /// </summary>
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Purchasing has succeeded initializing. Collect our Purchasing references.

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;
        }


        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }


        /// <summary>
        /// Grants content only when validPurchase survives the checks below. It always returns
        /// Complete, so the store treats the transaction as finished whether or not content was
        /// granted.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            // Stays true whenever no Google receipt is found in the result. Apple receipts are
            // only logged, never used to reject.
            bool validPurchase = true; // Presume valid for platforms with no R.V.

            // Unity IAP's validation logic is only included on these platforms.
            // Placed here so you can ensure proper behaviour in the Editor.
            var MyG = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);

            // Prepare the validator with the secrets we prepared in the Editor
            // obfuscation window.
            // On Google Play, AppleTangle data will be null, and vice versa.
            try
            {
                // On Google Play, result will have a single product Id.
                // On Apple stores, receipts contain multiple products.
                var result = MyG.Validate(e.purchasedProduct.receipt);
                // For informational purposes, we list the receipt(s)
                Debug.Log("Receipt is valid. Contents:");
                // An Apple receipt can list several products, so the loop runs once per entry. A
                // single failing Google entry rejects the whole purchase.
                foreach (IPurchaseReceipt productReceipt in result)
                {
                    Debug.Log(productReceipt.productID);
                    Debug.Log(productReceipt.purchaseDate);
                    Debug.Log(productReceipt.transactionID);

                    GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
                    if (null != google)
                    {
                        Debug.Log(google.purchaseState);
                        Debug.Log(google.purchaseToken);
                        // A Google entry must match the purchased product, be in the Purchased
                        // state, keep a consistent transaction ID, and name a product known to
                        // this class.
                        if( e.purchasedProduct.hasReceipt == false || productReceipt.productID != e.purchasedProduct.definition.id ||
                            google.purchaseState != GooglePurchaseState.Purchased || google.transactionID != productReceipt.transactionID || 
                            OneOfThem(productReceipt.productID) == false )
                        {
                            validPurchase = false;
                        }
                    }

                    AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;
                    if (null != apple)
                    {
                        Debug.Log(apple.originalTransactionIdentifier);
                        Debug.Log(apple.cancellationDate);
                        Debug.Log(apple.quantity);
                    }
                }
            }
            catch (IAPSecurityException)
            {
                // Only IAPSecurityException is caught here. Any other exception from Validate
                // leaves this method before anything is granted.
                Debug.Log("Invalid receipt, not unlocking content");
                validPurchase = false;
            }

            if (validPurchase) 
            {
                ValidPurchase( e );
            }
            return PurchaseProcessingResult.Complete;
        }


        /// <summary>
        /// Uses exact, case-sensitive comparison against the general IDs. Null or empty input
        /// returns false.
        /// </summary>
        bool OneOfThem(string value)
        {
            if(value == kProductIDConsumable_a) return true;
            if(value == kProductIDConsumable_b) return true;
            if(value == kProductIDConsumable_c) return true;
            if(value == kProductIDConsumable_d) return true;
            if(value == kProductIDConsumable_e) return true;
            if(value == kProductIDConsumable_f) return true;
            if(value == kProductIDConsumable_g) return true;
            if(value == kProductIDConsumable_h) return true;
            
            return false;
        }

        /// <summary>
        /// Maps a validated product ID to its reward. For example, chest_7 adds 12 to myNewChest
        /// and bonus_30 adds 14000.
        /// </summary>
        void ValidPurchase(PurchaseEventArgs args )
        {
            if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_a, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                
                // chest_2 grants 5. The number in a product ID is not the amount granted; compare
                // chest_15 (+25) and chest_40 (+65).
                settings.myNewChest += 5;
                if(panelBought)
                {
                    panelBought.SetActive(true);
                }
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_b, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

                settings.myNewChest += 12;
                if(panelBought)
                {
                    panelBought.SetActive(true);
                }
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_c, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

                settings.myNewChest += 25;
                if(panelBought)
                {
                    panelBought.SetActive(true);
                }
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_d, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

                settings.myNewChest += 65;
                if(panelBought)
                {
                    panelBought.SetActive(true);
                }
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_e, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                
                // Calls Active_bonus with the day count and product ID as strings; what they mean
                // is up to CheckBonusScript.
                bonusScript.Active_bonus("7", "bonus_7");
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_f, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                
                settings.myNewChest += 14000;
                bonusScript.Active_bonus("30", "bonus_30");
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_g, StringComparison.Ordinal))
            {
                // Only logs here; this branch grants nothing itself apart from the flag below.
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_h, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

                // The arena entry bought with real money opens the run on the arena panel.
                PanelArenaScript arena = FindObjectOfType<PanelArenaScript>();
                if (arena)
                {
                    arena.Valid_arena();
                }
                else
                {
                    settings.myArena = true;
                }
            }
            
            
            // Set for every validated purchase, including remove_ads and IDs that match no branch
            // above.
            PlayerPrefs.SetInt("purchase_done", 1);
            print("purschase valid");
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
            // this reason with the user to guide their troubleshooting actions.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        }
    }
}
