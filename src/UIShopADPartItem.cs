/*
 * Shows one ad type in the shop: its icon and title, and, while the type is under cooldown, a
 * disabled button with the remaining time and a gauge set from the cooldown rate. The button
 * forwards the click to the owning UIShopADPart. A Timer coroutine calls ReloadInfo about three
 * times a second in real time. Once the cooldown ends, ReloadInfo reaches SetEnableADButton, whose
 * StopAllCoroutines ends the timer. Enabling the object restarts the countdown, and disabling it
 * stops the timer.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class UIShopADPartItem : MonoBehaviour
{
    #region public - 유니티 바인드

    public GameObject PropertyIconObj;
    public UIStringController Name;
    public Image Icon;
    public Button ADButton;
    public Slider CoolGauge;
    public Text RemainTime;

    #endregion


    #region protected - 로컬 변수

    protected UIShopADPart Master;

    #endregion

    #region protected - 엑세스 변수

    protected eCoolTime Type { get; set; }

    #endregion

    #region public - 401 초기화

    public void Initialize(UIShopADPart master, eCoolTime type)
    {
        Master = master;
        Type = type;


        Icon.sprite = App.Instance.UIElements.ShopIconDic[type.ToString()];
        RemainTime.text = "-";

        InitializeTitle();

        ADButton.onClick.AddListener(() =>
        {
            Master.RequestAD(Type);
        });

        ReloadInfo();
    }

    #endregion

    #region public - 402 정보 갱신

    public void ReloadInfo()
    {
        if (UserProperty.IsUnderCoolTime(Type))
        {
            var remain = UserProperty.GetRemainCoolTime(Type);
            RemainTime.text = App.Instance.Lang.TimeSecToHHMMSS((int)remain.TotalSeconds);

            SetDisableADButton();
            CoolGauge.value = UserProperty.GetRemainCoolTimeRate(Type);
        }
        else
        {
            SetEnableADButton();
        }
    }

    #endregion

    #region public - 404 광고 종류별 버튼 설정

    public void SetEnableADButton()
    {
        RemainTime.text = "-";
        ADButton.enabled = true;
        ADButton.image.color = GameHost.Bind.BaseEnableColorCandy;

        CoolGauge.value = 1f;

        // This also stops the Timer coroutine, because it is reached from inside Timer when the
        // cooldown ends.
        StopAllCoroutines();
    }

    public void SetDisableADButton()
    {
        ADButton.enabled = false;
        ADButton.image.color = GameHost.Bind.BaseDisableColor;

        CoolGauge.value = 0f;
    }

    #endregion


    public void StartCountdown()
    {
        // Unity cannot start a coroutine on an inactive object. OnEnable calls this method again
        // when the row becomes active.
        if(gameObject.activeInHierarchy == false)
        {
            return;
        }
        
        ReloadInfo();

        if (UserProperty.IsUnderCoolTime(Type))
        {
            StartCoroutine(Timer());
        }
    }

    private void InitializeTitle()
    {
        PropertyIconObj.SetActive(false);

        Name.ChangeStringID(GetNameStrID());
        // Only ADCandy shows the property icon. Speed and gold show their cooldown length in
        // minutes, and other types get no value.
        if (Type == eCoolTime.ADCandy)
        {
            Name.Value = GameHost.GameDB.ADCandyReward;
            PropertyIconObj.SetActive(true);
        }
        else if (Type == eCoolTime.ADSpeedBuff)
        {
            Name.Value = GameHost.GameDB.CoolTimeDic[Type].TotalMinutes;
        }
        else if (Type == eCoolTime.ADGoldBuff)
        {
            Name.Value = GameHost.GameDB.CoolTimeDic[Type].TotalMinutes;
        }
    }

    /// <summary>
    /// Any type not matched here, such as ADRecovery, uses the last ID.
    /// </summary>
    private int GetNameStrID()
    {
        if (Type == eCoolTime.ADCandy)
        {
            return 50730010;
        }
        else if (Type == eCoolTime.ADSpeedBuff)
        {
            return 50730020;
        }
        else if (Type == eCoolTime.ADGoldBuff)
        {
            return 50730030;
        }
        else
        {
            return 50730040;
        }
    }


    private void OnEnable()
    {
        StartCountdown();
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private System.Collections.IEnumerator Timer()
    {
        while (true)
        {
            //퍼즈되어있을 시 일시정지
            while (App.Instance.IsPaused)
            {
                yield return null;
            }
            ReloadInfo();
            // Uses a realtime wait, so the refresh rate does not follow Time.timeScale.
            yield return new WaitForSecondsRealtime(0.33f);
        }
    }
}
