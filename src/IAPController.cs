/*
 * Tracks whether the remove-ads product has been bought and keeps that as a saved flag. Start
 * caches the product list from the billing settings, hooks the remove-ads button and the billing
 * callbacks, and asks the store for products. Three callbacks can unlock: a restored purchase, a
 * finished purchase, and a product query that reports a purchased product. Each of them turns off
 * AdController.ShowAd, stores the flag and raises OnFinishPurchasedRemoveAd. A purchase only
 * starts once a product query has returned products.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using System;
using UnityEngine.SceneManagement;

public class IAPController : MonoBehaviour
{
    private const string PurchasedRemoveAdsKey = "PurchasedRemoveAdsKey";
    /// <summary>
    /// Set only when a product query returns at least one product; it gates purchases and stops the
    /// re-requests on resume.
    /// </summary>
    public static bool isFinishedRequestBillingProduct = false;
    public static event Action OnFinishPurchasedRemoveAd;


    /// <summary>
    /// Reads the saved flag from PlayerPrefs on first access and caches it; only true is ever
    /// stored, and assigning false changes nothing.
    /// </summary>
    public static bool IsPurchasedRemoveAds
    {
        get
        {
            if (purchasedRemoveAds == -1)
            {
                purchasedRemoveAds = PlayerPrefs.GetInt(PurchasedRemoveAdsKey, 0);
            }
            return purchasedRemoveAds == 1;
        }

        set
        {
            if (value == true)
            {
                purchasedRemoveAds = 1;
                PlayerPrefs.SetInt(PurchasedRemoveAdsKey, purchasedRemoveAds);
            }
        }
    }

    private BillingProduct[] m_products;

    /// <summary>
    /// -1 means not yet loaded; afterwards it holds 0 or 1 as read from PlayerPrefs.
    /// </summary>
    static int purchasedRemoveAds = -1;

    bool firstRun = true;

    void Start()
    {
        m_products = NPSettings.Billing.Products;

        OnClickRemoveAds.OnClickRemoveAdButton += PerformPurchaseEvent;

        // Register for events
        Billing.DidFinishRequestForBillingProductsEvent += DidFinishRequestForBillingProductsEvent;
        Billing.DidFinishProductPurchaseEvent += OnDidFinishProductPurchase;

        // Request billing products at start
        NPBinding.Billing.RequestForBillingProducts(m_products);

        Billing.DidFinishRestoringPurchasesEvent += OnDidFinishRestoringPurchases;
    }

    void OnApplicationPause(bool isPause)
    {
        // The first pause callback is ignored; on later resumes, the product query is sent again
        // until one has succeeded.
        if (firstRun)
        {
            firstRun = false;
            return;
        }

        if (isPause == false && isFinishedRequestBillingProduct == false)
        {
            // Request billing products again
            NPBinding.Billing.RequestForBillingProducts(m_products);
        }
    }

    void OnDidFinishRestoringPurchases(BillingTransaction[] _transactions, string _error)
    {
        Utilities.DebugLog(string.Format("Received restore purchases response. Error = {0}.", _error.GetPrintableString()));
        if (_transactions != null)
        {
            for (int _iter = 0; _iter < _transactions.Length; _iter++)
            {
                Utilities.DebugLog("Received restore purchase response.");
                // Only a restore for one specific product identifier with a successful
                // verification unlocks; other restored transactions are skipped.
                if(_transactions[_iter] != null && _transactions[_iter].VerificationState == eBillingTransactionVerificationState.SUCCESS && _transactions[_iter].ProductIdentifier == "com.zalvovia.pyramid.removeads")
                {
                    Utilities.DebugLog("restore RemoveAd product");
                    AdController.ShowAd = false;
                    IsPurchasedRemoveAds = true;
                    if(OnFinishPurchasedRemoveAd != null)
                    {
                        OnFinishPurchasedRemoveAd();
                    }
                }
            }
        }
    }

    void OnDidFinishProductPurchase(BillingTransaction _transaction)
    {
        // Any verified transaction in the PURCHASED state unlocks, whatever its product
        // identifier.
        if(_transaction != null && _transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS && _transaction.TransactionState == eBillingTransactionState.PURCHASED)
        {
            Utilities.DebugLog("Purchased Transaction is successed. Unlock ad");
            AdController.ShowAd = false;
            IsPurchasedRemoveAds = true;
            if (OnFinishPurchasedRemoveAd != null)
            {
                OnFinishPurchasedRemoveAd();
            }

        }

        Utilities.DebugLog("Received product purchase response.");
        Utilities.DebugLog("Product Identifier = " + _transaction.ProductIdentifier);
        Utilities.DebugLog("Transaction State = " + _transaction.TransactionState);
        Utilities.DebugLog("Verification State = " + _transaction.VerificationState);
        Utilities.DebugLog("Transaction Date[UTC] = " + _transaction.TransactionDateUTC);
        Utilities.DebugLog("Transaction Date[Local] = " + _transaction.TransactionDateLocal);
        Utilities.DebugLog("Transaction Identifier = " + _transaction.TransactionIdentifier);
        Utilities.DebugLog("Transaction Receipt = " + _transaction.TransactionReceipt);
        Utilities.DebugLog("Error = " + _transaction.Error.GetPrintableString());

    }

    void DidFinishRequestForBillingProductsEvent(BillingProduct[] _products, string _error)
    {
        Utilities.DebugLog(string.Format("Billing products request finished. Error = {0}.", _error.GetPrintableString()));

        // Show billing products info
        if (_products != null && _products.Length > 0)
        {
            isFinishedRequestBillingProduct = true;
            // Every product in the reply that the store reports as purchased unlocks, so the event
            // can be raised once per such product.
            foreach (var _iter in _products)
            {
                if (NPBinding.Billing.IsProductPurchased(_iter))
                {
                    AdController.ShowAd = false;
                    IsPurchasedRemoveAds = true;
                    if (OnFinishPurchasedRemoveAd != null)
                    {
                        OnFinishPurchasedRemoveAd();
                    }
                }
                Utilities.DebugLog(_iter.ToString());
            }
        }
    }

    private void PerformPurchaseEvent()
    {
        if (isFinishedRequestBillingProduct == false)
        {
            Utilities.DebugLog("Haven't Finished Request Billing Product");
            return;
        }

        // Only the first configured product is ever bought here; a tap after it is bought just
        // logs and returns.
        if (NPBinding.Billing.IsProductPurchased(m_products[0]) == true)
        {
            Utilities.DebugLog(string.Format("{0} prodcut is already purchased.", m_products[0].ToString()));
            return;
        }

        Utilities.DebugLog("perform purchase for: " + m_products[0].ToString());
        NPBinding.Billing.BuyProduct(m_products[0]);

    }
}
