/*
 * Builds one ad row per entry in ADList by cloning the lobby sample, then runs the ad flow.
 * RequestAD remembers the requested type, blocks the UI, records the start time and asks the ad
 * service for a reward video. The callback unblocks the UI and, depending on the result, grants
 * the reward or shows a failure popup. On a sold-out result the reward is granted after the popup
 * closes. For every result, ReserveADTime pushes the other running ad cooldowns back by the time
 * spent in the ad.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class UIShopADPart
{
    #region public - 변수

    public Dictionary<eCoolTime, UIShopADPartItem> ItemDic = new Dictionary<eCoolTime, UIShopADPartItem>();

    #endregion


    #region private - 프리셋

    /// <summary>
    /// Fixed set and order of ad types, filled by the static constructor. Initialize clones the
    /// rows in this order.
    /// </summary>
    private static readonly List<eCoolTime> ADList;

    #endregion

    #region private - 변수

    /// <summary>
    /// Set by RequestAD and read when the result comes back, so only one request is tracked at a
    /// time.
    /// </summary>
    private eCoolTime RequestedItem;
    private DateTime ADStartTime;

    #endregion

    #region public - 403 초기화

    public void Initialize()
    {
        var shopDic = GameHost.GameDB.ShopDic;
        var sampleItem = GameHost.Bind.Lobby.ShopADItem;

        foreach (var type in ADList)
        {
            var go = sampleItem.gameObject.MakeBro(1f);
            var shopItem = go.GetComponent<UIShopADPartItem>();

            ItemDic.Add(type, shopItem);
        }

        foreach (var pair in ItemDic)
        {
            pair.Value.Initialize(this, pair.Key);
        }

        // The sample is hidden after cloning, so only the clones are shown.
        sampleItem.gameObject.SetActive(false);
    }

    #endregion

    #region public - 405 정보 갱신

    public void ReloadInfo()
    {
        foreach (var pair in ItemDic)
        {
            pair.Value.ReloadInfo();
        }
    }

    #endregion

    #region public - 406 광고 시청 시도

    public void RequestAD(eCoolTime type)
    {
        RequestedItem = type;
        App.Instance.UI.CallBlocker();

        ADStartTime = App.Instance.CurrentTime;
        App.Instance.ADs.ReqestShowRewardVideo(OnCompleteRewardAD);
    }

    #endregion

    #region public - 407 광고 시청 결과
    private void OnCompleteRewardAD(ADServiceComponent.eRewardVideoResult result)
    {
        App.Instance.UI.DismissBlocker();

        switch (result)
        {
            // UNKNOWN and FAIL_LOAD only show a message. SOLD_OUT still grants the reward once its
            // popup is closed, and reads RequestedItem at that moment.
            case ADServiceComponent.eRewardVideoResult.UNKNOWN:
                ShowADFailPopup(50780000, 50780010, () => { });
                break;
            case ADServiceComponent.eRewardVideoResult.FAIL_LOAD:
                ShowADFailPopup(50780000, 50780011, () => { });
                break;
            case ADServiceComponent.eRewardVideoResult.SOLD_OUT:
                ShowADFailPopup(50780000, 50780012, () =>
                {
                    OnSuccessRewardAD(RequestedItem);
                });
                break;
            case ADServiceComponent.eRewardVideoResult.PLAY_COMPLETE:
                OnSuccessRewardAD(RequestedItem);
                break;
        }

        // Runs for every result, failures included.
        ReserveADTime();
    }

    #endregion

    #region 시청한 광고를 제외한 나머지 항목들에게 시청시간 갱신
    /// <summary>
    /// Example: an ad took 30 s. Every other ad type still under cooldown gets its finish time
    /// moved 30 s later, and AddBeastStackForTime receives the same 30 s. The requested type is
    /// skipped because its cooldown is restarted on success.
    /// </summary>
    private void ReserveADTime()
    {
        var elapsedTime = App.Instance.CurrentTime - ADStartTime;

        foreach (var type in ADList)
        {
            if (type == RequestedItem)
            {
                continue;
            }
            if (UserProperty.IsUnderCoolTime(type))
            {
                UserProperty.CoolTimeFinishDic[type] += elapsedTime;
            }
        }

        UserProperty.AddBeastStackForTime(elapsedTime);
    }
    #endregion

    #region 광고 시청 OK
    private void OnSuccessRewardAD (eCoolTime type)
    {
        // The cooldown starts before the row reload, so the row reads the new cooldown and
        // StartCountdown finds it running.
        UserProperty.SetStartCoolTime(type);
        ItemDic[type].ReloadInfo();
        ItemDic[type].StartCountdown();

        // 광고 시청 완료되면 게임 내부 버프 활성화시킴 (무조건, Force on)
        GameHost.GameDB.SetGameSpeedBuff(true);
        GameHost.GameDB.ReloadBuffIcons();
        switch (type)
        {
            case eCoolTime.ADCandy:
                // Adds the GameDB candy reward to Candy and shows the same amount in the splash
                // text.
                var randomRange = GameHost.GameDB.ADCandyReward;
                UserProperty.Candy.Value += randomRange;
                var colorCode = string.Format(App.Instance.Lang.Word(50730010), randomRange);
                App.Instance.UI.ShowSplash(colorCode, GameHost.Bind.CandySprite);
                App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_BuyCandy");

                break;
            case eCoolTime.ADRecovery:
                GameHost.SetAllBeastFullStamina();
                App.Instance.UI.ShowSplash(App.Instance.Lang.Word(50780040));

                App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_BuyMeat");
                break;
            case eCoolTime.ADSpeedBuff:
                App.Instance.UI.ShowSplash(App.Instance.Lang.Word(50780020));

                App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_BuySpeedBuff");
                break;
            case eCoolTime.ADGoldBuff:
                App.Instance.UI.ShowSplash(App.Instance.Lang.Word(50780030));

                App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_BuyGold");
                break;
        }
    }
    #endregion

    #region public - 409 광고 실패 팝업 출력
    public void ShowADFailPopup(int titleID, int contentID, Action onClose)
    {
        var lang = App.Instance.Lang;
        var popup = new UIWindowInfo()
        {
            Title = lang.Word(titleID),
            Content = lang.Word(contentID)
        };

        popup.LBActive = false;
        popup.MBActive = false;
        popup.RBActive = true;
        popup.RBttnText = lang.Word(10);
        popup.RBttnAction = () =>
        {
            onClose();
        };

        // The back action closes the popup the same way as the right button, so onClose runs
        // either way.
        popup.BackAction = () =>
        {
            popup.RBttnAction();
        };

        popup.WidthSize = 150;
        popup.HeightSize = 95;

        App.Instance.UI.ShowPopupWindow(popup);
    }
    #endregion

    #region 프리셋 생성자
    static UIShopADPart()
    {
        ADList = new List<eCoolTime>
        {
            eCoolTime.ADCandy,
            eCoolTime.ADSpeedBuff,
            eCoolTime.ADGoldBuff,
            eCoolTime.ADRecovery,
        };
    }
    #endregion
}
