/*
 * Always returns a new IAPAndroid, whatever the platform.
 */
namespace Allanex.Service {

    using UnityEngine;

    public class IAPFactory {

        public static IAP GetIAPSystemByOS() {
            IAP iap = null;
            iap = new IAPAndroid();
            return iap;
        }
    }
}
