/*
 * Adapts the Android billing client to the shared IAP base. Connect starts billing setup, and a
 * successful setup loads product details into a Products dictionary keyed by SKU. New purchases
 * and already-owned products both end in a consume call. The consume handler uses proccessType to
 * pick who hears the result: the buy callbacks for a new purchase, or the recovery callback for an
 * owned product. Initialize attaches the purchase and consume handlers, so it must run before
 * Connect, Buy or CheckRecoveryProduct.
 */
namespace Allanex.Service {

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using SA.Common.Pattern;
    using SA.IOSNative.StoreKit;
    using UnityEngine;

    public class IAPAndroid : IAP {
		
        private AN_InAppClient paymentMgr;
        
        /// <summary>
        /// Marks which flow the next consume result belongs to. It is set before Purchase or
        /// Consume starts, and it is reset to None once a consume result or a failed purchase has
        /// been handled.
        /// </summary>
        private PurchaseProcessType proccessType;

        /// <summary>
        /// Receives the SKU of each owned product that CheckRecoveryProduct consumes.
        /// </summary>
        private Action<string> onRecoveryIAPProduct;   

        private enum PurchaseProcessType {
            None,
            Recovery,
            NewBuy
        }

        private bool isNewBuy {
            get { return this.proccessType == PurchaseProcessType.NewBuy; }
        }

        private bool isRecovery {
            get { return this.proccessType == PurchaseProcessType.Recovery; }
        }

        /// <summary>
        /// Adds the purchase and consume handlers once and leaves them attached. A second call
        /// would attach them again, so each result would be handled twice; IAPSystem's own flag
        /// keeps this to one call.
        /// </summary>
        public override void Initialize(Action<string> onRecoveryIAP) {
            this.paymentMgr = AndroidInAppPurchaseManager.Client;
            this.paymentMgr.ActionProductPurchased += this.onProductPurchased;
            this.paymentMgr.ActionProductConsumed += this.onProductConsumed;
            this.proccessType = PurchaseProcessType.None;
            this.onRecoveryIAPProduct = onRecoveryIAP;
        }

        public override void Connect() {
            // Clears the retrieval flag so IsConnected stays false until fresh product details
            // arrive. The setup handler is attached before Connect starts, so the setup result
            // always has a handler to reach.
            IsSuccessRetrieveProducts = false;
            this.paymentMgr.ActionBillingSetupFinished += this.onBillingConnected;
            this.paymentMgr.Connect();
        }

        private void onBillingConnected(BillingResult result) {
            // Detaches itself so that each later Connect leaves exactly one setup handler
            // attached. If setup fails, no products are loaded and IsSuccessRetrieveProducts stays
            // false.
            paymentMgr.ActionBillingSetupFinished -= this.onBillingConnected;
            if (result.IsSuccess) {
                this.LoadIAPProduct();                
            }
        }

        public override void LoadIAPProduct() {
            // Attaches the handler on each call; the handler detaches itself after the first
            // result.
            this.paymentMgr.ActionRetrieveProducsFinished += this.onRetrieveProudctsFinished;
            this.paymentMgr.RetrieveProducDetails();
        }

        private void onRetrieveProudctsFinished(BillingResult result) {
            this.paymentMgr.ActionRetrieveProducsFinished -= this.onRetrieveProudctsFinished;
            if (result.IsSuccess) {
                IsSuccessRetrieveProducts = true;
                this.makeIAPProductContainer();
            }
        }

        private void makeIAPProductContainer() {
            // Replaces the whole dictionary, so a reload drops any SKU that is no longer in the
            // inventory. Add throws if two templates share a SKU.
            Products = new Dictionary<string, IAPProduct>();
            foreach (GoogleProductTemplate tpl in this.paymentMgr.Inventory.Products) {
                IAPProduct product = new IAPProduct(tpl);
                Products.Add(product.Id, product);
            }
        }

        public override void CheckRecoveryProduct() {
            this.checkRecoveryProduct();
        }

        private void checkRecoveryProduct() {
            // Products is null until the first retrieval succeeds, and then there is nothing to
            // check.
            if (Products == null) {
                return;
            }
            foreach (KeyValuePair<string, IAPProduct> pair in Products) {
                string sku = pair.Value.Id;
                // Each owned SKU is consumed in Recovery mode, and the recovery callback fires
                // later from onProductConsumed. proccessType is a single value shared by all of
                // these consumes.
                if (this.paymentMgr.Inventory.IsProductPurchased(sku)) {
                    this.proccessType = PurchaseProcessType.Recovery;
                    GooglePurchaseTemplate purchase = this.paymentMgr.Inventory.Purchases.FirstOrDefault(t => t.SKU == sku);
                    this.onProcessingPurchasedProduct(purchase);
                }
            }
        }

        public override bool IsConnected() {
            // Both conditions must hold: a client that is connected but whose retrieval failed
            // still reports false.
            return paymentMgr.IsConnected && IsSuccessRetrieveProducts;
        }

        public override bool IsConnectingInProgress() {
            return this.paymentMgr.IsConnectingToServiceInProcess;
        }

        public override bool IsProductRetrievingInProcess() {
            return this.paymentMgr.IsProductRetrievingInProcess;
        }

        public override void Buy(string productId, Action<bool> onIAPBuyFinish,Action onIAPCancel) {
            // For an unknown id the cancel callback runs at once, and neither the stored callbacks
            // nor proccessType change.
            if (!Products.ContainsKey(productId)) {
                onIAPCancel();
                return;
            }
            this.onIAPBuyFinish = onIAPBuyFinish;
            this.onIAPCancel = onIAPCancel;
            this.proccessType = PurchaseProcessType.NewBuy;
            this.paymentMgr.Purchase(productId);
        }

        private void onProductPurchased(BillingResult result) {
            // A successful purchase is consumed first, and the buy callback waits for the consume
            // result. A failed purchase goes straight to the cancel callback.
            if (this.IsSuccessPurchased(result)) {
                this.onProcessingPurchasedProduct(result.Purchase);
            } else {
                this.responseIAPBuyCancel();
                this.proccessType = PurchaseProcessType.None;
            }
        }

        private void onProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {
            this.paymentMgr.Consume(purchase.SKU);
        }

        private void onProductConsumed(BillingResult result) {
            // A successful consume reports true for a new buy, or passes the SKU to the recovery
            // callback for a recovery. A failed consume reports false through the buy callback in
            // either mode. proccessType is reset in every case.
            if (this.IsSuccessConsumed(result)) {
                if (this.isNewBuy) {
                    this.responseIAPBuyResult(true);
                } else if (this.isRecovery && onRecoveryIAPProduct != null) {
                    this.onRecoveryIAPProduct(result.Purchase.SKU);
                }
            } else {
                this.responseIAPBuyResult(false);
            }
            this.proccessType = PurchaseProcessType.None;
        }

        /// <summary>
        /// Calls the finish callback, then swaps both callbacks for empty ones, so a later result
        /// does not reach the previous caller again.
        /// </summary>
        private void responseIAPBuyResult(bool isSuccess) {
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

        private bool IsSuccessPurchased(BillingResult result) {
            return result.IsSuccess;
        }

        private bool IsSuccessConsumed(BillingResult result) {
            return result.IsSuccess;
        }

        /// <summary>
        /// Restore does nothing on Android.
        /// </summary>
        public override void Restore(Action<string> onRestoreSuccess, Action onRestoreFailed, Action onRestoreNoProduct)
        {
            
        }
    }
}
