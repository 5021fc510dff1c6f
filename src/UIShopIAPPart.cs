/*
 * Builds the IAP shop from ShopDic. Package and normal goods are split and each group is sorted by
 * price. Sample elements are cloned, one per package and one two-slot book element per pair of
 * normal goods, and every goods key is mapped to its item in ItemDic. Each item is initialized
 * with its store price string or hidden when the store has none. ReloadInfo hides packages already
 * bought. BuyGoods finds the key for a clicked item and buys it through IAPSystem under a blocker;
 * on success it records packages and grants the goods through ShowIAPSuccess.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIShopIAPPart : UIShopPart
{
    /// <summary>
    /// Keyed by goods key. Initialize only adds entries, so calling it twice with the same goods
    /// throws on Dictionary.Add; IsInitialized lets callers avoid that.
    /// </summary>
    public Dictionary<string, UIShopIAPPartItem> ItemDic = new Dictionary<string, UIShopIAPPartItem>();
    public bool IsInitialized = false;

    public void Initialize(Dictionary<string, string> priceDic)
    {
        // Pick all IAP Goods
        Dictionary<string, ShopDB> targetIAPGoods = GameHost.GameDB.ShopDic;
        List<ShopDB> packs = new List<ShopDB>();
        foreach (var o in targetIAPGoods)
        {
            if (o.Value.Type != eShopGoods.IAP_Package)
                continue;

            packs.Add(o.Value);
        }
        // List.Sort is unstable, so goods with equal prices have no fixed relative order.
        packs.Sort((v1, v2) => v1.Price.CompareTo(v2.Price));     // 가격으로 정렬

        List<ShopDB> normals = new List<ShopDB>();
        foreach (var o in targetIAPGoods)
        {
            if (o.Value.Type != eShopGoods.IAP)
                continue;

            normals.Add(o.Value);
        }
        normals.Sort((v1, v2) => v1.Price.CompareTo(v2.Price));     // 가격으로 정렬

        // Each sorted sample collects every ShopDic key with the same candy, bonus, price and
        // type, skipping keys already taken. For example, two packages with identical values are
        // both added on the first sample, and the second sample adds nothing, so each key appears
        // once and in price order.
        List<string> pkgSortedKey = new List<string>();
        for (int i = 0; i < packs.Count; i++)
        {
            var sample = packs[i];
            int candyCount = sample.CandyCount;
            int bonusCount = sample.BonusCount;
            long price = sample.Price;
            foreach (var o in targetIAPGoods)
            {
                if (o.Value.CandyCount != candyCount)
                    continue;
                if (o.Value.BonusCount != bonusCount)
                    continue;
                if (o.Value.Price != price)
                    continue;
                if (o.Value.Type != sample.Type || pkgSortedKey.Contains(o.Key))
                    continue;

                pkgSortedKey.Add(o.Key);
            }
        }

        List<string> normalSortedKey = new List<string>();
        for (int i = 0; i < normals.Count; i++)
        {
            var sample = normals[i];
            int candyCount = sample.CandyCount;
            int bonusCount = sample.BonusCount;
            long price = sample.Price;
            foreach (var o in targetIAPGoods)
            {
                if (o.Value.CandyCount != candyCount)
                    continue;
                if (o.Value.BonusCount != bonusCount)
                    continue;
                if (o.Value.Price != price)
                    continue;
                if (o.Value.Type != sample.Type || normalSortedKey.Contains(o.Key))
                    continue;

                normalSortedKey.Add(o.Key);
            }
        }

        // Instantiate
        var packItemSample = GameHost.Bind.Lobby.ShopIAPPackageElement;
        for (int i = 0; i < pkgSortedKey.Count; i++)
        {
            var newInst = GameObjectCreator.MakeBro(packItemSample.gameObject);
            var newIAPElement = newInst.GetComponent<UIShopIAPPartPackItem>();

            ItemDic.Add(pkgSortedKey[i], newIAPElement);
        }

        var normalItemSample = GameHost.Bind.Lobby.ShopIAPElement;
        List<string> normalTempDic = new List<string>();
        // Normal goods fill the book elements in pairs, left then right. With an odd count the
        // last key never gets an element and never enters ItemDic: five goods give two elements
        // and the fifth is not shown.
        for (int i = 0; i < normalSortedKey.Count; i++)
        {
            normalTempDic.Add(normalSortedKey[i]);
            if (normalTempDic.Count == 2)
            {
                var newInst = GameObjectCreator.MakeBro(normalItemSample.gameObject);
                var newIAPElement = newInst.GetComponent<UIShopBookTypeElement>();
                // The element is initialized before its ItemLeft and ItemRight are read.
                newIAPElement.Initialize<UIShopIAPPartItem>(); 

                ItemDic.Add(normalTempDic[0], newIAPElement.ItemLeft.GetComponent<UIShopIAPPartItem>());
                ItemDic.Add(normalTempDic[1], newIAPElement.ItemRight.GetComponent<UIShopIAPPartItem>());
                normalTempDic.Clear();
            }
        }

        // Load IAP Data
        foreach (var o in ItemDic)
        {
            // Initialize by Iap connected info
            string price;
            // Goods the store did not price are hidden and never initialized, so their buy buttons
            // get no listener.
            if (priceDic.TryGetValue(o.Key, out price) == false)
            {
                o.Value.gameObject.SetActive(false);
                continue;
            }
            o.Value.Initialize(this, o.Key, price);
        }

        // 셋팅 끝났으니 닫아줌
        normalItemSample.gameObject.SetActive(false);
        packItemSample.gameObject.SetActive(false);

        // Purchased packages are hidden before the part reports itself initialized.
        ReloadInfo();
        IsInitialized = true;
    }

    public void ReloadInfo()
    {
        foreach (var o in ItemDic)
        {
            // Hidden and disabled items are never reactivated by this method.
            if(UserProperty.PurchasedPackages.Contains(o.Key) == true)
            {
                // 이미 구매한 항목이라면 지워준다.
                o.Value.BuyButton.enabled = false;
                o.Value.gameObject.SetActive(false);
            }
        }
    }

    public void BuyGoods(UIShopIAPPartItem item)
    {
        string requestedGoodsID = string.Empty;
        // Reverse lookup by a linear scan of ItemDic.
        foreach (var o in ItemDic)
        {
            if (o.Value == item)
            {
                requestedGoodsID = o.Key;
                break;
            }
        }

        // An item that is not in ItemDic leaves the ID empty and is reported as NO_ID.
        if (string.IsNullOrEmpty(requestedGoodsID) == true)
        {
            ShowAlertFail(eResultShop.NO_ID);
            return;
        }

        // The blocker is dismissed in both the result callback and the cancel callback.
        App.Instance.UI.CallBlocker();
        App.Instance.IAPSystem.BuyProduct(requestedGoodsID,
            delegate (bool isSuccess)
            {
                if (isSuccess == true)
                {
                    // Recorded before ShowIAPSuccess, which saves all data, so the package
                    // purchase is saved in the same write.
                    RegistPurchasedPackage(requestedGoodsID);
                    ShowIAPSuccess(requestedGoodsID);

                    App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_BuyCandy");
                }
                else
                {
                    ShowAlertFail(eResultShop.DISCONNECT);
                }
                App.Instance.UI.DismissBlocker();
            },
            delegate ()
            {
                ShowAlertCancel();
                App.Instance.UI.DismissBlocker();
            });
    }

    void RegistPurchasedPackage(string goodsKey)
    {
        // Only packages are recorded, so normal goods stay purchasable and visible after a
        // purchase.
        if (ItemDic[goodsKey].ItemType != eShopGoods.IAP_Package)
            return;

        if (UserProperty.PurchasedPackages.Contains(goodsKey) == false)
            UserProperty.PurchasedPackages.Add(goodsKey);

        ReloadInfo();
    }
}
