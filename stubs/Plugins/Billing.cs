// Stand-in for the Native Plugins billing service: a store that takes no payment. Product requests
// are answered with the products asked for, every purchase is refused, nothing is ever purchased or
// restored, and nothing is kept across runs.
using System;
using System.Linq;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public enum eBillingTransactionState
    {
        PURCHASED,
        FAILED,
        RESTORED
    }

    public enum eBillingTransactionVerificationState
    {
        NOT_CHECKED,
        SUCCESS,
        FAILED
    }

    public class BillingProduct
    {
        public string ProductIdentifier { get; private set; }

        public BillingProduct (string productIdentifier)
        {
            ProductIdentifier = productIdentifier;
        }

        public override string ToString ()
        {
            return "BillingProduct " + ProductIdentifier;
        }
    }

    public class BillingTransaction
    {
        public string ProductIdentifier { get; set; }
        public eBillingTransactionState TransactionState { get; set; }
        public eBillingTransactionVerificationState VerificationState { get; set; }
        public DateTime TransactionDateUTC { get; set; }
        public DateTime TransactionDateLocal { get; set; }
        public string TransactionIdentifier { get; set; }
        public string TransactionReceipt { get; set; }
        public string Error { get; set; }
    }

    public class Billing
    {
        public static event Action<BillingProduct[], string> DidFinishRequestForBillingProductsEvent;
        public static event Action<BillingTransaction> DidFinishProductPurchaseEvent;
        public static event Action<BillingTransaction[], string> DidFinishRestoringPurchasesEvent;

        /// <summary>
        /// Echoes the requested products back one frame later with no error, where the plug-in
        /// would ask the platform store for them.
        /// </summary>
        public void RequestForBillingProducts (BillingProduct[] _products)
        {
            Debug.Log ("Billing: products requested: " + string.Join (", ", _products.Select (_product => _product.ProductIdentifier)));
            Host.Later (() => {
                if (DidFinishRequestForBillingProductsEvent != null)
                    DidFinishRequestForBillingProductsEvent (_products, null);
            });
        }

        public bool IsProductPurchased (BillingProduct _product)
        {
            return false;
        }

        /// <summary>
        /// Fails every purchase one frame later with a fixed error and no store dialog, where the
        /// plug-in runs the platform store's purchase flow.
        /// </summary>
        public void BuyProduct (BillingProduct _product)
        {
            Debug.Log ("Billing: purchase refused: " + _product.ProductIdentifier);
            DateTime _now = DateTime.Now;
            BillingTransaction _transaction = new BillingTransaction {
                ProductIdentifier = _product.ProductIdentifier,
                TransactionState = eBillingTransactionState.FAILED,
                VerificationState = eBillingTransactionVerificationState.FAILED,
                TransactionDateUTC = _now.ToUniversalTime (),
                TransactionDateLocal = _now,
                Error = "The stand-in store takes no payment."
            };
            Host.Later (() => {
                if (DidFinishProductPurchaseEvent != null)
                    DidFinishProductPurchaseEvent (_transaction);
            });
        }

        public void RestorePurchases ()
        {
            Debug.Log ("Billing: restore purchases: nothing to restore");
            Host.Later (() => {
                if (DidFinishRestoringPurchasesEvent != null)
                    DidFinishRestoringPurchasesEvent (new BillingTransaction[0], null);
            });
        }
    }
}
