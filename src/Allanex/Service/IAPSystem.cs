/*
 * Wraps a single IAP instance taken from the factory behind one façade. Initialize must run first,
 * because every other member calls through iap and would dereference null before it. Repeated
 * Initialize calls are ignored, so the store handlers are attached only once.
 */
namespace Allanex.Service {

    using UnityEngine;
    using System.Collections.Generic;
    using System;

    public class IAPSystem {

        // NOTE: concret IAP class.
        private IAP iap;
        private bool isAlreadyInitialize;

        private Action<string> onSendAnalyticsByBuyProduct = (id) => {};

        public IAPSystem() {

        }

        public bool IsConnected {
            get { return this.iap.IsConnected(); }
        }

        public bool IsConnectingInProgress {
            get { return this.iap.IsConnectingInProgress(); }
        }

        public bool IsProductRetrievingInProcess {
            get { return this.iap.IsProductRetrievingInProcess(); }
        }

        public Dictionary<string, IAPProduct> Products {
            get { return this.iap.Products; }
        }



        // NOTE: Public methods
        public void Initialize(Action<string> onRecoveryIAP) {
            // A second call returns early, keeping the first instance and the first recovery
            // callback.
            if (this.isAlreadyInitialize) {
                return;
            }
            this.iap = IAPFactory.GetIAPSystemByOS();
            this.iap.Initialize(onRecoveryIAP);
            this.isAlreadyInitialize = true;
        }

        public void Connect() {
            iap.Connect();
        }

        public void LoadIAPProducts() {
            iap.LoadIAPProduct();
        }


        public void BuyProduct(string productId, Action <bool> onBuySuccess,Action onIAPCancel = null) {
            // A null cancel callback becomes an empty action, because the implementations call it
            // without a null check.
            iap.Buy(productId, onBuySuccess, onIAPCancel ?? (() => {}));
        }

        public void CheckRecoveryProduct() {
            // NOTE: iap system of iOS was not initialize.
            if (PhoneInfo.IsEnableNetwork && this.IsConnected) {
                iap.CheckRecoveryProduct();
            }
        }

        /// <summary>
        /// Does nothing and does not forward to the implementation's Restore.
        /// </summary>
        public void RetoreProduct(Action<string> onRestoreSuccess, Action onRestoreFailed, Action onRestoreNoProduct) {
        }
    }
}
