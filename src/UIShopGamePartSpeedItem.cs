/*
 * Shop entry for the speed buff. Initialize wires the buy button to Master.BuySpeedBuff.
 * ReloadInfo shows the max mask when the buff is capped and picks the label and remaining-time
 * text depending on whether a buff is running. While the object is enabled and a buff remains, a
 * coroutine refreshes that time every half second.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class UIShopGamePartSpeedItem : UIShopGamePartItem
{
    public Text RemainTime;
    public GameObject MaxMask;

    public override void Initialize(UIShopGamePart master, string id, int price)
    {
        base.Initialize(master, id, price);

        // Each call appends a listener, so one click invokes BuySpeedBuff once per Initialize
        // call.
        BuyButton.onClick.AddListener(delegate ()
        {
            Master.BuySpeedBuff(this);
        });
    }

    public override void ReloadInfo()
    {
        base.ReloadInfo();

        // At the cap the mask is shown and the level button disabled; below the cap only the mask
        // is hidden.
        if (UserProperty.IsMaxShopSpeedBuff() == true)
        {
            MaxMask.SetActive(true);
            SetDisableLevelButton();
        }
        else
        {
            MaxMask.SetActive(false);
        }

        // The ShopDic indexer throws if ID has no table row.
        ShopDB tableData = GameHost.GameDB.ShopDic[ID];
        if (UserProperty.IsRemainShopSpeedBuff() == true)
        {
            // The label string changes with buff state, but both branches show the same table Time
            // value.
            Name.ChangeStringID(50720012);      // 시간 추가
            Name.Value = tableData.Time;

            TimeSpan remainTime = UserProperty.GetRemainShopSpeedBuffTime();
            // TotalMinutes is truncated, so 90.8 remaining minutes are passed as 90.
            RemainTime.text = App.Instance.Lang.TimeMinToDD((int)remainTime.TotalMinutes);
        }
        else
        {
            Name.ChangeStringID(50720011);      // 시간 구매
            Name.Value = tableData.Time;

            RemainTime.text = "-";
        }
    }

    // ====================================================== //

    void OnEnable()
    {
        // If no buff remains when the object is enabled, no timer runs until it is enabled again.
        if (UserProperty.IsRemainShopSpeedBuff() == true)
            StartCoroutine(Timer());
    }
    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator Timer()
    {
        // The loop has no exit of its own; it ends only through StopAllCoroutines in OnDisable.
        while (true)
        {
            yield return new WaitForSecondsRealtime(0.5f);
            TimeSpan remainTime = UserProperty.GetRemainShopSpeedBuffTime();

            // Once the buff expires, the text falls back to "-" while the loop keeps polling.
            if (remainTime > TimeSpan.Zero)
            {
                RemainTime.text = App.Instance.Lang.TimeMinToDD((int)remainTime.TotalMinutes);
            }
            else
            {
                RemainTime.text = "-";
            }

            // Refreshes are held back while the app is paused.
            while (App.Instance.IsPaused)
                yield return null;
        }
    }
}
