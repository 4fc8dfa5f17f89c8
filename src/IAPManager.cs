/*
 * Wraps Unity IAP for the game's unlockable products: it registers the products listed in
 * iapProducts, initializes the store, and offers coroutines that show a preloader, start a
 * purchase and wait until it resolves. The store calls ProcessPurchase, which starts VerifPurchase
 * to send the receipt, a device-derived value and a hash to the game server; content unlocks when
 * the reply equals the MD5 of the device identifier. The waitingResult and success fields carry
 * the outcome between store callbacks, verification and the waiting coroutines. Existing receipts
 * are re-verified after initialization, and Apple platforms can restore purchases behind a timed
 * preloader.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using SimpleJSON;
using System.Collections;
using I2.Loc;

public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so the store connection outlives this component and is shared by every instance;
    /// Start initializes only while it is still null.
    /// </summary>
    private static IStoreController m_StoreController;      
    private static IExtensionProvider m_StoreExtensionProvider; 

    /// <summary>
    /// Product ids as registered with the builder, used by the fixed Buy coroutines and matched in
    /// ProcessPurchase and VerifPurchase.
    /// </summary>
    private static string kProductIDCustoNormal = "customization_unlock";                 
    private static string kProductIDCustoSpecial = "customization_special";               
    private static string kProductIDCharacterSpecial = "character_special";               

    private static string kProductNameAppleCustoNormal = "customization_unlock";              
    private static string kProductNameAppleCustoSpecial = "customization_special";
    private static string kProductNameAppleCharacterSpecial = "character_special"; 

    private static string kProductNameGooglePlayCustoNormal = "customization_unlock";         
    private static string kProductNameGooglePlayCustoSpecial = "customization_special";
    private static string kProductNameGooglePlayCharacterSpecial = "character_special";

    [System.Serializable]
    public class InAppProduct
    {
        public string productIdName;
        public string productNameApple;
        public string productNameGoogle;
        public bool consumable;
        public bool custo = false;
        public string custoName;
    }
    /// <summary>
    /// Filled in the Inspector; each entry becomes one store product, and entries flagged custo
    /// also map their id to the PlayerPrefs key unlocked on success.
    /// </summary>
    public InAppProduct[] iapProducts;

    /// <summary>
    /// BuyProductID sets waitingResult true and success false; store callbacks and VerifPurchase
    /// clear waitingResult, which ends the polling in the Buy coroutines.
    /// </summary>
    public bool waitingResult = false;
    public bool success;

    /// <summary>
    /// Deadline in unscaled time that RestorePurchasesPreloader waits for; the restore callback
    /// pushes it later.
    /// </summary>
    private float restoreEndTime;
    private bool restoreSuccess;
    /// <summary>
    /// Maps a store product id to the PlayerPrefs key set to 1 once that product is verified.
    /// </summary>
    private Dictionary<string, string> custoId;

    void Start()
    {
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

        // Dictionary.Add throws on a repeated key, so two custo entries with the same
        // productIdName stop the loop before UnityPurchasing.Initialize runs.
        custoId = new Dictionary<string, string>();

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.Configure<IGooglePlayConfiguration>().SetPublicKey("GOOGLE_PLAY_PUBLIC_KEY_PLACEHOLDER");

        foreach (var product in iapProducts)
        {
            // Entries with an empty Apple name are registered for Google Play only; the Google id
            // is always lowercased, the Apple id passed as is.
            if (product.productNameApple != string.Empty)
            {
                builder.AddProduct(product.productIdName, product.consumable ? UnityEngine.Purchasing.ProductType.Consumable : UnityEngine.Purchasing.ProductType.NonConsumable,
                    new IDs {
                        { product.productNameApple, AppleAppStore.Name },
                        { product.productNameGoogle.ToLower(), GooglePlay.Name }
                    });
            }
            else
            {
                builder.AddProduct(product.productIdName, product.consumable ? UnityEngine.Purchasing.ProductType.Consumable : UnityEngine.Purchasing.ProductType.NonConsumable,
                    new IDs {
                        { product.productNameGoogle.ToLower(), GooglePlay.Name }
                    });
            }

            if (product.custo)
            {
                custoId.Add(product.productIdName, product.custoName);
            }
        }

        // Asynchronous: OnInitialized or OnInitializeFailed is called later, and IsInitialized
        // stays false until the first one sets the store fields.
        UnityEngine.Purchasing.UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public IEnumerator BuyCustoNormal()
    {
        GlobalScript.ShowPreloader();

        BuyProductID(kProductIDCustoNormal);
        // Yields one frame before polling; if BuyProductID failed it has already cleared
        // waitingResult and the loop exits at once.
        yield return null;
        while (waitingResult)
        {
            yield return null;
        }

        GlobalScript.HidePreloader();
    }

    public IEnumerator BuyCusto(string id)
    {
        GlobalScript.ShowPreloader();

        BuyProductID(id);
        yield return null;
        while (waitingResult)
        {
            yield return null;
        }

        GlobalScript.HidePreloader();
    }

    public IEnumerator BuyCustoSpecial()
    {
        GlobalScript.ShowPreloader();

        BuyProductID(kProductIDCustoSpecial);
        yield return null;
        while (waitingResult)
        {
            yield return null;
        }

        GlobalScript.HidePreloader();
    }

    public IEnumerator BuyFullVersion()
    {
        GlobalScript.ShowPreloader();

        BuyProductID("lih_premium");
        yield return null;
        while (waitingResult)
        {
            yield return null;
        }

        GlobalScript.HidePreloader();

        // Only this purchase reports failure to the player, as a popup with the localized error
        // title and no message.
        if (!success)
        {
            AndroidMessage.Create(ScriptLocalization.GetOrTerm("EDITOR_ERROR", "Error"), string.Empty);
        }
    }

    public IEnumerator BuySpecialCharacter()
    {
        GlobalScript.ShowPreloader();

        BuyProductID(kProductIDCharacterSpecial);
        yield return null;
        while (waitingResult)
        {
            yield return null;
        }

        GlobalScript.HidePreloader();
    }

    /// <summary>
    /// Uses m_StoreController directly, so it is only valid after initialization; ProductExists
    /// checks that first and returns false instead of throwing.
    /// </summary>
    public string GetProductInfo(string productId)
    {
        var product = m_StoreController.products.WithID(productId);
        return product != null ? product.metadata.localizedPriceString : string.Empty;
    }

    public bool ProductExists(string productId)
    {
        if (!IsInitialized())
        {
            return false;
        }

        try
        {
            return m_StoreController.products.WithID(productId) != null;
        }
        catch
        {
            return false;
        }
    }

    void BuyProductID(string productId)
    {
        // Reset before any check so every early exit below leaves success false; each failure path
        // also clears waitingResult so waiting coroutines do not spin forever.
        success = false;
        waitingResult = true;

        try
        {
            if (IsInitialized())
            {
                var product = m_StoreController.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    waitingResult = false;
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                waitingResult = false;
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (System.Exception e)
        {
            waitingResult = false;
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // Started first because the coroutine resets restoreSuccess and sets a 4-second
            // deadline before its first yield; the callback then overrides both. Called at t=100,
            // the deadline is 104; a callback at t=102 moves it to 117 and marks success.
            StartCoroutine(RestorePurchasesPreloader());

            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) => {

                restoreEndTime = Time.unscaledTime + 15;
                restoreSuccess = true;

                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    /// <summary>
    /// Stores the controller and extensions that IsInitialized checks, then re-verifies products
    /// that already hold a receipt.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");


        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        CheckPurchases();
    }

    public void CheckPurchases()
    {
        // A receipt the store already holds is verified by the server like a new purchase.
        foreach (var item in iapProducts)
        {
            var product = m_StoreController.products.WithID(item.productIdName);
            if (product != null && product.hasReceipt)
                StartCoroutine(VerifPurchase(new PurchaseEventArgs(product)));
        }
    }

    /// <summary>
    /// Combines the device identifier with two salts through XorWith; the result is sent as the dev
    /// field and is part of the hashed parameters.
    /// </summary>
    string GetHex()
    {
        var id = SystemInfo.deviceUniqueIdentifier;
        var salt = "SALT_PLACEHOLDER_1";
        var salt2 = "SALT_PLACEHOLDER_2";

        return id.XorWith(salt2.XorWith(salt));
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {

    }

    /// <summary>
    /// Returns Complete at once, before the server answers; ids that are neither custo items, the
    /// special character nor lih_premium end the wait with failure.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (custoId.ContainsKey(args.purchasedProduct.definition.id))
        {
            StartCoroutine(VerifPurchase(args));
        }        
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDCharacterSpecial, System.StringComparison.Ordinal))
        {
            StartCoroutine(VerifPurchase(args));
        }
        else if (string.Equals(args.purchasedProduct.definition.id, "lih_premium", System.StringComparison.Ordinal))
        {
            StartCoroutine(VerifPurchase(args));
        }
        else
        {
            success = false;
            waitingResult = false;
        }

        return PurchaseProcessingResult.Complete;
    }

    public IEnumerator VerifPurchase(PurchaseEventArgs args)
    {
        // SortedDictionary keeps the keys in sorted order (data, dev, sig), so the form fields and
        // the hash input always come in the same order.
        var dicParams = new SortedDictionary<string, string>();

        if (args.purchasedProduct.hasReceipt)
        {
            var node = JSON.Parse(args.purchasedProduct.receipt);
            // The receipt's Payload is itself a JSON string, parsed again to take its signature
            // and json fields.
            var payload = (string)node["Payload"];

            node = JSON.Parse(payload);
            var temp = (string)node["signature"];
            dicParams.Add("sig", temp);
            temp = (string)node["json"];
            dicParams.Add("data", temp);

            dicParams.Add("dev", GetHex());

            var form = new WWWForm();

            foreach (var kvp in dicParams)
            {
                // Empty values go out as NULL in the form, while MakeHash below receives dicParams
                // with the values unchanged.
                form.AddField(kvp.Key, string.IsNullOrEmpty(kvp.Value) ? "NULL" : kvp.Value);
            }

            form.AddField("hash", LihServerCommunication.Instance.MakeHash(dicParams));

            var www = new WWW(LihServerCommunication.lihServerMain + "/iapVerification.php", form);

            yield return www;

            // Accepts only replies longer than 10 bytes and shorter than 40 characters, a range a
            // 32-character MD5 hex string falls in; each unlock also requires the reply to equal
            // the MD5 of the lowercased device identifier.
            if (www.size > 10 && www.text.Length < 40)
            {
                if (custoId.ContainsKey(args.purchasedProduct.definition.id) && 
                    LihServerCommunication.Md5(SystemInfo.deviceUniqueIdentifier.ToLower()) == www.text)
                {
                    PlayerPrefsSerializer.SetInt(custoId[args.purchasedProduct.definition.id], 1);
                    PlayerPrefsSerializer.Save();
                }
                else if (string.Equals(args.purchasedProduct.definition.id, kProductIDCharacterSpecial, System.StringComparison.Ordinal) &&
                         LihServerCommunication.Md5(SystemInfo.deviceUniqueIdentifier.ToLower()) == www.text)
                {
                    SaveUtilities.UnlockPMCF();
                }
                else if (string.Equals(args.purchasedProduct.definition.id, "lih_premium", System.StringComparison.Ordinal) &&
                         LihServerCommunication.Md5(SystemInfo.deviceUniqueIdentifier.ToLower()) == www.text)
                {
                    SaveUtilities.UnlockFull();
                }
                else
                {
                    success = false;
                    waitingResult = false;
                }                                               
            }
            else
            {
                success = false;
                waitingResult = false;
            }

            waitingResult = false;
            // success ends up as that MD5 comparison alone, whatever branch ran above.
            success = LihServerCommunication.Md5(SystemInfo.deviceUniqueIdentifier.ToLower()) == www.text;
        }
        else
        {
            // A product without a receipt cannot be verified and counts as failed.
            success = false;
        }

        waitingResult = false;

        yield return null;
    }


    /// <summary>
    /// success stays false from BuyProductID, so the waiting coroutine sees a failure.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        waitingResult = false;
    }

    public IEnumerator RestorePurchasesPreloader()
    {
        GlobalScript.ShowPreloader();

        restoreSuccess = false;
        restoreEndTime = Time.unscaledTime + 4;

        // Polls every frame; the restore callback can move restoreEndTime later while this loop
        // runs, extending the wait.
        while (Time.unscaledTime < restoreEndTime)
        {
            yield return null;
        }

        GlobalScript.HidePreloader();

        if (restoreSuccess)
        {
            IOSMessage.Create(ScriptLocalization.GetOrTerm("PURCHASES_RESTORED", "Purchases restored!"), string.Empty);
        }
    }
}
