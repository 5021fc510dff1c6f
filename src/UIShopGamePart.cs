/*
 * Builds the shop's gold, speed-buff and meat rows from GameDB.ShopDic, one row per shop id of the
 * matching goods type and keyed by that id, then reloads them all. Gold and speed rows are clones
 * of their lobby samples. Meat rows come two to each cloned pair element. Each Buy method finds
 * the clicked row's id by comparing row references and sends the purchase request. When the
 * request reports isSave, it plays the matching sound and the success feedback half a second
 * later.
 */
using System;
using System.Collections.Generic;

using UniRx;

public class UIShopGamePart : UIShopPart
{
    #region public - 변수

    public Dictionary<string, UIShopGamePartMeatItem> MeatItemDic = new Dictionary<string, UIShopGamePartMeatItem>();
    public Dictionary<string, UIShopGamePartGoldItem> GoldItemDic = new Dictionary<string, UIShopGamePartGoldItem>();
    public Dictionary<string, UIShopGamePartSpeedItem> SpeedItemDic = new Dictionary<string, UIShopGamePartSpeedItem>();

    #endregion
    #region public - 500 초기화

    /// <summary>
    /// ReloadInfo runs after all three builds, so each row's button starts out matching the current
    /// candy.
    /// </summary>
    public void Initialize()
    {
        InitializeGold();
        InitializeSpeedBuff();
        InitializeMeat();

        ReloadInfo();
    }
    #endregion


    #region public - 510 골드 항목 초기화

    public void InitializeGold()
    {
        var shopDic = GameHost.GameDB.ShopDic;
        var sampleItem = GameHost.Bind.Lobby.ShopGameGoldItem;

        foreach (var pair in shopDic)
        {
            if (pair.Value.Type != eShopGoods.Gold)
            {
                continue;
            }

            var go = sampleItem.gameObject.MakeBro();
            var shopItem = go.GetComponent<UIShopGamePartGoldItem>();

            GoldItemDic.Add(pair.Key, shopItem);
        }

        // Rows are initialized only after all clones exist, with the price taken from the same
        // ShopDic entry.
        foreach (var pair in GoldItemDic)
        {
            pair.Value.Initialize(this, pair.Key, shopDic[pair.Key].Price);
        }

        sampleItem.gameObject.SetActive(false);
    }

    #endregion

    #region public - 520 속도버프 항목 초기화
    public void InitializeSpeedBuff()
    {
        var shopDic = GameHost.GameDB.ShopDic;
        var sampleItem = GameHost.Bind.Lobby.ShopGameSpeedItem;

        foreach (var pair in shopDic)
        {
            if (pair.Value.Type != eShopGoods.SpeedBuff)
            {
                continue;
            }
            var go = sampleItem.gameObject.MakeBro();
            var shopItem = go.GetComponent<UIShopGamePartSpeedItem>();

            SpeedItemDic.Add(pair.Key, shopItem);
        }

        foreach (var pair in SpeedItemDic)
        {
            pair.Value.Initialize(this, pair.Key, shopDic[pair.Key].Price);
        }

        sampleItem.gameObject.SetActive(false);
    }
    #endregion


    #region public - 530 고기 항목 초기화

    public void InitializeMeat()
    {
        var shopDic = GameHost.GameDB.ShopDic;
        var indexerList = new List<ShopDB>();

        foreach (var pair in shopDic)
        {
            if (pair.Value.Type != eShopGoods.Meat)
            {
                continue;
            }

            indexerList.Add(pair.Value);
        }

        // Sorts meat goods by ascending price before regrouping them by meat count. Example: A (10
        // meat, price 100), B (50 meat, price 400) and C (10 meat, price 120) give the order A, C,
        // B.
        indexerList.Sort((v1, v2) => v1.Price.CompareTo(v2.Price));
        var sortedID = new List<string>();

        // IDs are collected again by meat count; only meat goods are taken, each id once.
        for (var i = 0; i < indexerList.Count; i++)
        {
            var meatCount = indexerList[i].MeatCount;
            foreach (var pair in shopDic)
            {
                if (pair.Value.Type == eShopGoods.Meat && pair.Value.MeatCount == meatCount && !sortedID.Contains(pair.Key))
                {
                    sortedID.Add(pair.Key);
                }
            }
        }
        var sampleItem = GameHost.Bind.Lobby.ShopMeatElement;
        var elementIDList = new List<string>();
        // Each two consecutive ids fill one cloned element, the first as the left item and the
        // second as the right. For example, A, C, B, D gives the elements (A, C) and (B, D).
        for (var i = 0; i < sortedID.Count; i++)
        {
            elementIDList.Add(sortedID[i]);

            if (elementIDList.Count == 2)
            {
                var go = sampleItem.gameObject.MakeBro();
                var element = go.GetComponent<UIShopBookTypeElement>();

                element.Initialize<UIShopGamePartMeatItem>();
                MeatItemDic.Add(elementIDList[0], element.ItemLeft.GetComponent<UIShopGamePartMeatItem>());
                MeatItemDic.Add(elementIDList[1], element.ItemRight.GetComponent<UIShopGamePartMeatItem>());

                elementIDList.Clear();
            }
        }

        foreach (var pair in MeatItemDic)
        {
            pair.Value.Initialize(this, pair.Key, shopDic[pair.Key].Price);
        }

        sampleItem.gameObject.SetActive(false);
    }
    #endregion


    #region public - 540 정보 갱신

    public void ReloadInfo()
    {
        foreach (var pair in MeatItemDic)
        {
            pair.Value.ReloadInfo();
        }

        foreach (var pair in GoldItemDic)
        {
            pair.Value.ReloadInfo();
        }

        foreach (var pair in SpeedItemDic)
        {
            pair.Value.ReloadInfo();
        }
    }

    #endregion

    #region public - 560 구입 시도

    public void BuyMeat(UIShopGamePartMeatItem item)
    {
        // An empty key means the item is not in MeatItemDic. The alert is shown and no request is
        // made.
        var key = string.Empty;

        foreach (var pair in MeatItemDic)
        {
            if (pair.Value == item)
            {
                key = pair.Key;
                break;
            }
        }

        if (string.IsNullOrEmpty(key))
        {
            ShowAlertFail(eResultShop.NO_ID);
            return;
        }

        bool isSave;

        // The request sets isSave. When it is false, no sound or success feedback follows.
        UserProperty.RequestShopBuyMeat(key, out isSave);

        if (isSave)
        {
            ShowLateResult("Lobby_BuyMeat");
        }
    }

    public void BuyGold(UIShopGamePartGoldItem item)
    {
        var key = string.Empty;

        foreach (var pair in GoldItemDic)
        {
            if (pair.Value == item)
            {
                key = pair.Key;
                break;
            }
        }

        if (string.IsNullOrEmpty(key))
        {
            ShowAlertFail(eResultShop.NO_ID);
            return;
        }

        bool isSave;

        UserProperty.RequestShopBuyGold(key, out isSave);

        if (isSave)
        {
            ShowLateResult("Lobby_BuyGold");
        }
    }

    public void BuySpeedBuff(UIShopGamePartSpeedItem item)
    {
        var key = string.Empty;

        foreach (var pair in SpeedItemDic)
        {
            if (pair.Value == item)
            {
                key = pair.Key;
                break;
            }
        }

        if (string.IsNullOrEmpty(key))
        {
            ShowAlertFail(eResultShop.NO_ID);
            return;
        }

        bool isSave;

        UserProperty.RequestShopBuySpeedBuff(key, out isSave);

        if (isSave)
        {
            ShowLateResult("Lobby_BuySpeedBuff");
        }
    }
    #endregion

    /// <summary>
    /// Plays the sound and the success feedback after a 0.5 s UniRx delay.
    /// </summary>
    public void ShowLateResult(string sound)
    {
        Observable.Return(Unit.Default).Delay(TimeSpan.FromSeconds(0.5f))
            .Subscribe(_ =>
            {
                App.Instance.Sound.Fx.Play(eSFXType.UI, sound);
                ShowGamePartSuccess();
            });
    }
}
