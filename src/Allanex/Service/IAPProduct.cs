/*
 * Holds store-neutral product data copied from one of three store product types, plus an
 * eIAPProduct flag derived from the product id. The Google and iOS constructors set
 * CurrencySymbol; the UM_InAppProduct constructor leaves it null.
 */
namespace Allanex.Service {

    using SA.IOSNative.StoreKit;
    using UnityEngine;


    public class IAPProduct {
        
        public eIAPProduct Flag { get; private set; } 

        public string Id { get; private set; }
        public float Price { get; private set; }
        public string DisplayName { get; private set; } 
        public string Description { get; private set; }
        public string LocalizedPrice { get; private set; }
        public string CurrencyCode { get; private set; }
        public string CurrencySymbol { get; private set; }

        // NOTE: 정가 
        public string DisplayPrice {
            // Returns LocalizedPrice on Android and iPhone and an empty string on every other
            // platform, such as the editor.
            get {
                string result = string.Empty;
                if (Application.platform == RuntimePlatform.Android) {
                    result = this.LocalizedPrice;
                } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
                    result = this.LocalizedPrice;
                }
                return result;
            }
        }

        public IAPProduct (UM_InAppProduct product) {
            this.Id = product.id;
            // Price takes the numeric ActualPriceValue, while LocalizedPrice below keeps the
            // store's formatted text.
            this.Price = product.ActualPriceValue;
            this.DisplayName = product.DisplayName;
            this.Description = product.Description;

            this.LocalizedPrice = product.LocalizedPrice;
            this.CurrencyCode = product.CurrencyCode;
            this.Flag = this.getProductFlagById(product.id);
        }

        public IAPProduct (GoogleProductTemplate tpl) {
            this.Id = tpl.SKU;
            this.Price = tpl.Price;
            this.DisplayName = tpl.Title;
            this.Description = tpl.Description;

            this.LocalizedPrice = tpl.LocalizedPrice;
            this.CurrencyCode = tpl.PriceCurrencyCode;
            // Derives the symbol from the currency code through CurrencyHelper.
            this.CurrencySymbol = CurrencyHelper.GetCurrencySymbol(tpl.PriceCurrencyCode);
            this.Flag = this.getProductFlagById(tpl.SKU);
        }

        // NOTE iOS
        public IAPProduct (Product product) {
            this.Id = product.Id;
            this.Price = product.Price;
            this.DisplayName = product.DisplayName;
            this.Description = product.Description;

            this.LocalizedPrice = product.LocalizedPrice;

            this.CurrencyCode = product.CurrencyCode;
            this.CurrencySymbol = product.CurrencySymbol;

            this.Flag = this.getProductFlagById(product.Id);
        }

        /// <summary>
        /// Maps the six listed ids to their flags. Any other id keeps the default Egg_2000, so it
        /// cannot be told apart from the first listed id.
        /// </summary>
        private eIAPProduct getProductFlagById(string id) {
            eIAPProduct product = eIAPProduct.Egg_2000;
            switch (id) {
                case "com.meltalin.candy.price2000": {
                    product = eIAPProduct.Egg_2000;
                    break;
                }
                case "com.meltalin.candy.price5000": {
                    product = eIAPProduct.Egg_5000;
                    break;
                }
                case "com.meltalin.candy.price10000": {
                    product = eIAPProduct.Egg_10000;
                    break;
                }
                case "com.meltalin.candy.price30000": {
                    product = eIAPProduct.Egg_30000;
                    break;
                }
                case "com.meltalin.candy.price50000": {
                    product = eIAPProduct.Egg_50000;
                    break;
                }
                case "com.meltalin.candy.price100000": {
                    product = eIAPProduct.Egg_100000;
                    break;
                }
            }
            return product;
        }

    }
}
