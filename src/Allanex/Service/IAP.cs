/*
 * Abstract in-app purchase contract: implementations initialize with a recovery callback, connect
 * to the store, load products into Products, buy, restore and check recoveries. The protected
 * callbacks start as no-op delegates, so they can be invoked before a purchase assigns real ones.
 */
using System;
using System.Collections.Generic;

namespace Allanex.Service
{
    public abstract class IAP
    {
        public Dictionary<string, IAPProduct> Products;
        public bool IsSuccessRetrieveProducts;

        protected Action<bool> onIAPBuyFinish = (isSuccess) => { };
        protected Action onIAPCancel = () => { };

        public abstract void Initialize(Action<string> onRecoveryIAP);

        public abstract void Connect();

        public abstract bool IsConnected();
        public abstract bool IsConnectingInProgress();
        public abstract bool IsProductRetrievingInProcess();

        public abstract void LoadIAPProduct();

        public abstract void Buy(string productId, Action<bool> onBuySuccess, Action onIAPCancel);

        public abstract void CheckRecoveryProduct();

        public abstract void Restore(Action<string> onRestoreSuccess, Action onRestoreFailed, Action onRestoreNoProduct);

    }
}
