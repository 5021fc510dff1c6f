// Stand-in for Stan's Assets iOS Native StoreKit (SA.IOSNative.StoreKit): an App Store that loads with the
// products listed in PaymentManager.Products and takes no payment. A purchase fails unless a test has called
// PaymentManager.SetPaidForTest for that product. Results arrive in the next frame.
using System;
using System.Collections.Generic;
using SA.Common.Models;
using SA.Common.Pattern;
using UniRx;

namespace SA.IOSNative.StoreKit
{
    public enum PurchaseState
    {
        Purchased,
        Restored,
        Deferred,
        Failed
    }

    public enum TransactionErrorCode
    {
        SKErrorUnknown,
        SKErrorPaymentNotAllowed,
        SKErrorPaymentNoPurchasesToRestore
    }

    /// <summary>
    /// A product as the store describes it.
    /// </summary>
    public class Product
    {
        public string Id { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }

        public float Price { get; set; }

        public string LocalizedPrice { get; set; }

        public string CurrencyCode { get; set; }

        public string CurrencySymbol { get; set; }
    }

    /// <summary>
    /// Outcome of a purchase transaction.
    /// </summary>
    public class PurchaseResult : Result
    {
        public PurchaseResult(string productIdentifier, PurchaseState state, Error error = null) : base(error)
        {
            ProductIdentifier = productIdentifier;
            State = state;
        }

        public string ProductIdentifier { get; private set; }

        public PurchaseState State { get; private set; }
    }

    /// <summary>
    /// Failed outcome of a restore, with its StoreKit error code.
    /// </summary>
    public class RestoreResult : Result
    {
        public RestoreResult(TransactionErrorCode code, string message) : base(new Error((int)code, message))
        {
            TransactionErrorCode = code;
        }

        public TransactionErrorCode TransactionErrorCode { get; private set; }
    }

    /// <summary>
    /// The App Store connection.
    /// </summary>
    public class PaymentManager : Singleton<PaymentManager>
    {
        public static event Action<Result> OnStoreKitInitComplete;
        public static event Action<PurchaseResult> OnTransactionComplete;
        public static event Action OnRestoreStarted;
        public static event Action<RestoreResult> OnRestoreComplete;

        private readonly List<Product> products = new List<Product>();
        private readonly HashSet<string> paidForTest = new HashSet<string>();

        /// <summary>
        /// The products the store offers; the game registers none, a test may add some.
        /// </summary>
        public List<Product> Products
        {
            get { return products; }
        }

        public bool IsStoreLoaded { get; private set; }

        public bool IsWaitingLoadResult { get; private set; }

        /// <summary>
        /// Loads the store (again on every call); OnStoreKitInitComplete reports success in the next frame.
        /// </summary>
        public void LoadStore(bool forceLoad = false)
        {
            IsWaitingLoadResult = true;
            MainThreadDispatcher.Post(_ =>
            {
                IsWaitingLoadResult = false;
                IsStoreLoaded = true;
                OnStoreKitInitComplete?.Invoke(new Result());
            }, null);
        }

        /// <summary>
        /// Answers OnTransactionComplete in the next frame: Failed, unless SetPaidForTest was called for the
        /// product, which this purchase then uses up.
        /// </summary>
        public void BuyProduct(string productId)
        {
            PurchaseResult result = paidForTest.Remove(productId)
                ? new PurchaseResult(productId, PurchaseState.Purchased)
                : new PurchaseResult(productId, PurchaseState.Failed,
                    new Error((int)TransactionErrorCode.SKErrorPaymentNotAllowed, "No payment was made"));
            MainThreadDispatcher.Post(_ => OnTransactionComplete?.Invoke(result), null);
        }

        /// <summary>
        /// Nothing was ever bought to keep: OnRestoreStarted, then a failed OnRestoreComplete, in the next frame.
        /// </summary>
        public void RestorePurchases()
        {
            MainThreadDispatcher.Post(_ =>
            {
                OnRestoreStarted?.Invoke();
                OnRestoreComplete?.Invoke(new RestoreResult(TransactionErrorCode.SKErrorPaymentNoPurchasesToRestore,
                    "No purchases to restore"));
            }, null);
        }

        /// <summary>
        /// Test hook (the game never calls it): the next BuyProduct of productId ends paid.
        /// </summary>
        public void SetPaidForTest(string productId)
        {
            paidForTest.Add(productId);
        }
    }
}
