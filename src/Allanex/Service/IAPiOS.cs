/*
 * Adapts the StoreKit PaymentManager to the shared IAP base. Connect loads the store, and a
 * successful init event builds Products. Transaction and restore results arrive through static
 * PaymentManager events. onTransactionComplete detaches itself on every call, so Buy and Restore
 * attach it again before they start. A Purchased result goes to the recovery callback while that
 * callback is set, and otherwise to the buy callbacks. Buy clears the recovery callback.
 */
namespace Allanex.Service {

    using System.Collections.Generic;
    using System;
    using SA.Common.Pattern;
    using SA.IOSNative.StoreKit;

    public class IAPiOS : IAP {
        
        // NOTE: iOS inapppurchase.
        private PaymentManager paymentMgr;

        // recovery only.
        private Action<string> onRecoveryIAP;
        /// <summary>
        /// These three hold the callbacks passed to Restore.
        /// </summary>
        private Action<string> onRestoreSuccess;
        private Action onRestoreFailed;
        private Action onRestoreNoProduct;

        public override void Initialize(Action<string> onRecoveryIAP) {
            // NOTE: IAP of iOS initialize.
            this.paymentMgr = Singleton<PaymentManager>.Instance;
            // The events are static, so the handlers are attached to the class-level events. The
            // transaction handler attached here receives purchases that finish before any Buy, and
            // those are routed to the recovery callback.
            PaymentManager.OnStoreKitInitComplete += this.onStoreKitInitComplete;
            PaymentManager.OnTransactionComplete += this.onTransactionComplete;

            this.onRecoveryIAP = onRecoveryIAP;
        }

        public override void Connect() {
            // Clears the flag until the store init event reports success.
            IsSuccessRetrieveProducts = false;
            paymentMgr.LoadStore(false);
        }

        private void onStoreKitInitComplete(SA.Common.Models.Result result) {
            // On failure the flag stays false and Products is left as it was.
            if (result.IsSucceeded) {
                IsSuccessRetrieveProducts = true;
                this.makeIAPProductContainer();
            } else {
                // connect wait asynchronous.
            }
        }

        private void makeIAPProductContainer() {
            // Replaces the whole dictionary; Add throws if two products share an id.
            Products = new Dictionary<string, IAPProduct>();
            foreach (Product tpl in this.paymentMgr.Products) {
                IAPProduct product = new IAPProduct(tpl);
                Products.Add(product.Id, product);
            }
        }

        public override bool IsConnected() {
            // Uses only IsStoreLoaded, unlike Android, which also requires products to have been
            // retrieved.
            return paymentMgr.IsStoreLoaded;
        }

        public override bool IsConnectingInProgress() {
            return this.paymentMgr.IsWaitingLoadResult;
        }

        public override void Buy(string productId, Action<bool> onIAPBuyFinish,Action onIAPCancel) {

            // For an unknown id the cancel callback runs at once and the store is not called.
            if (!Products.ContainsKey(productId)) {
                onIAPCancel();
                return;
            }

            // The handler detaches itself after each transaction, so it is attached again for this
            // purchase.
            PaymentManager.OnTransactionComplete += this.onTransactionComplete;

            // Once this is null, Purchased results go to the buy callbacks instead of recovery.
            this.onRecoveryIAP = null;
            this.onIAPBuyFinish = onIAPBuyFinish;
            this.onIAPCancel = onIAPCancel;
            this.paymentMgr.BuyProduct(productId);
        }

        private void onTransactionComplete(PurchaseResult result) {
            PaymentManager.OnTransactionComplete -= this.onTransactionComplete;
            this.debugLogTransactionComplete(result);

            switch (result.State) {
                // Example: after Initialize and before any Buy, a Purchased result for id X calls
                // onRecoveryIAP("X") and then nulls it. The next Purchased result goes to
                // onIAPBuyFinish(true).
                case PurchaseState.Purchased:
                    if (this.onRecoveryIAP != null) {
                        this.onRecoveryIAP(result.ProductIdentifier);
                        this.onRecoveryIAP = null;
                    } else {
                        this.responseIAPBuyResult(true);
                    }
                    break;
                case PurchaseState.Restored:
                    // Passes the restored product id to the callback stored by Restore.
                    this.onRestoreSuccess(result.ProductIdentifier);
                    break;
                case PurchaseState.Failed:
                    // A failed transaction reaches the caller through the cancel callback, not
                    // through finish(false).
                    this.responseIAPBuyCancel();
                    this.debugLogTransactionFailed(result);
                    break;
                // Deferred leaves the callbacks set, waiting for a later result.
                case PurchaseState.Deferred:
                    break;
            }
            this.debugLogTransactionResult(result);
        }

        private void responseIAPBuyResult(bool isSuccess) {
            // Calls the finish callback, then swaps both callbacks for empty ones, so a later
            // result does not reach the previous caller.
            this.onIAPBuyFinish(isSuccess);
            this.onIAPBuyFinish = (b) => {
                // NOTE: protect crash from null delegate.
            };
            this.onIAPCancel = () => {
                // NOTE: protect crash from null delegate. 
            };

        }

        private void responseIAPBuyCancel() {
            this.onIAPCancel();
            this.onIAPCancel = () => {
                // NOTE: protect crash from null delegate.
            };
            this.onIAPBuyFinish = (b) => {
                 // NOTE: protect crash from null delegate.
            };

        }

        public override void Restore(Action<string> onRestoreSuccess, Action onRestoreFailed, Action onRestoreNoProduct) {
            this.onRestoreSuccess = onRestoreSuccess;
            this.onRestoreFailed = onRestoreFailed;
            this.onRestoreNoProduct = onRestoreNoProduct;
            // Attaches the start, complete and transaction handlers before the restore begins, so
            // every event has a handler waiting.
            PaymentManager.OnRestoreStarted += this.onRestoreStarted;
            PaymentManager.OnRestoreComplete += this.onRestoreComplete;
            PaymentManager.OnTransactionComplete += this.onTransactionComplete;
            this.paymentMgr.RestorePurchases();
        }

        private void onRestoreStarted() {
            PaymentManager.OnRestoreStarted -= this.onRestoreStarted;
        }

        private void onRestoreComplete(RestoreResult res) {
            PaymentManager.OnRestoreComplete -= this.onRestoreComplete;
            // Success does nothing here; restored ids arrive through onTransactionComplete. On
            // failure, the no-purchases error code calls onRestoreNoProduct and any other error
            // calls onRestoreFailed. Both are then made empty, while onRestoreSuccess stays as it
            // is.
            if (res.IsSucceeded) {
            } else {
                if (res.TransactionErrorCode == TransactionErrorCode.SKErrorPaymentNoPurchasesToRestore) {
                    this.onRestoreNoProduct();
                } else {
                    this.onRestoreFailed();
                }
                this.onRestoreNoProduct = () => {
                    // NOTE: protect crash from null delegate.
                };
                this.onRestoreFailed = () => {
                    // NOTE: protect crash from null delegate.
                };
            }
        }


        private void debugLogTransactionComplete(PurchaseResult result) {
        }

        private void debugLogTransactionFailed(PurchaseResult result) {
        }

        private void debugLogTransactionResult(PurchaseResult result) {
        }

        /// <summary>
        /// Products come from the store load in Connect, so loading and recovery checks do nothing
        /// here.
        /// </summary>
        public override void LoadIAPProduct() {
            
        }

        public override void CheckRecoveryProduct() {
            
        }

        public override bool IsProductRetrievingInProcess() {
            return false;
        }
    }
}
