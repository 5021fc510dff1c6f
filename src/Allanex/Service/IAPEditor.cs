/*
 * Stands in for a store when running in the editor: it reports connected, with products retrieved
 * and nothing in progress. Every other member does nothing, so Buy never calls its callbacks and
 * Products is never filled.
 */
namespace Allanex.Service {

    using System;
    
    using SA.IOSNative.StoreKit;

    public class IAPEditor : IAP {

        public override void Initialize(Action<string> onRecoveryIAP) {

        }

        public override void Connect() {
            // Setting the flag is the only effect of connecting here.
            IsSuccessRetrieveProducts = true;
        }

        public override void LoadIAPProduct() {

        }

        public override bool IsConnected() {
            return true;
        }

        public override bool IsConnectingInProgress() {
            return false;
        }

        public override void Buy(string productId, Action<bool> onBuySuccess,Action onIAPCancel) {

        }

        public override void Restore(Action<string> onRestoreSuccess, Action onRestoreFailed, Action onRestoreNoProduct)
        {
        }

        public override void CheckRecoveryProduct()
        {
        }

        public override bool IsProductRetrievingInProcess()
        {
            return false;
        }
    }
}
