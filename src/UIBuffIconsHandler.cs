/*
 * Shows and hides the buff icons, with one slot per eBuffIconType value and an active flag for
 * each. Timed icons run their countdown and hide themselves through OnComplete when it ends. The
 * gold reward icon has no countdown and stays until InActiveBuffIcon. Stage changes are forwarded
 * to every icon so that stage-counted buffs can advance.
 */
using UnityEngine;

public class UIBuffIconsHandler : MonoBehaviour
{
    public GameObject[] BuffIconObjs;

    bool[] buffIconActiveState;
    private UIBuffRemain[] uiBuffIcons;

    void Start()
    {
        // Both arrays are fixed at four entries, so BuffIconObjs may hold at most four and each
        // enum value used must be below four.
        uiBuffIcons = new UIBuffRemain[4];
        buffIconActiveState = new bool[4];

        for (int i = 0; i < BuffIconObjs.Length; i++)
        {
            var uiBuffIcon = BuffIconObjs[i].GetComponentInChildren<UIBuffRemain>();
            uiBuffIcons[i] = uiBuffIcon;
            BuffIconObjs[i].SetActive(false);
            buffIconActiveState[i] = false;
        }

        // Each handler hides its own icon and clears its flag, just as InActiveBuffIcon does, but
        // without stopping a countdown that has already ended.
        uiBuffIcons[(int)eBuffIconType.Ads_RewardGoldBuff].OnComplete = () =>
        {
            BuffIconObjs[(int)eBuffIconType.Ads_RewardGoldBuff].SetActive(false);
            buffIconActiveState[(int)eBuffIconType.Ads_RewardGoldBuff] = false;
        };
        uiBuffIcons[(int)eBuffIconType.Paycoin_GoldFever].OnComplete = () =>
        {
            BuffIconObjs[(int)eBuffIconType.Paycoin_GoldFever].SetActive(false);
            buffIconActiveState[(int)eBuffIconType.Paycoin_GoldFever] = false;
        };
        uiBuffIcons[(int)eBuffIconType.Paycoin_RainbowBoom].OnComplete = () =>
        {
            BuffIconObjs[(int)eBuffIconType.Paycoin_RainbowBoom].SetActive(false);
            buffIconActiveState[(int)eBuffIconType.Paycoin_RainbowBoom] = false;
        };
        uiBuffIcons[(int)eBuffIconType.Sale_HourlyGoldBuff].OnComplete = () =>
        {
            BuffIconObjs[(int)eBuffIconType.Sale_HourlyGoldBuff].SetActive(false);
            buffIconActiveState[(int)eBuffIconType.Sale_HourlyGoldBuff] = false;
        };
    }

    public void ActiveBuffIcon(eBuffIconType type, float duration = 0)
    {
        var typeNum = (int)type;
        BuffIconObjs[typeNum].SetActive(true);
        buffIconActiveState[typeNum] = true;

        // The gold reward icon is shown without a countdown, so duration is ignored for it.
        if (IsGoldBuffIcon(type) == false)
        {
            uiBuffIcons[typeNum].StartBuffRemainCount(duration);
        }
    }

    public void InActiveBuffIcon(eBuffIconType type)
    {
        var typeNum = (int)type;
        if (IsGoldBuffIcon(type) == false)
        {
            uiBuffIcons[typeNum].StopBuffRemainCount();
        }

        BuffIconObjs[typeNum].SetActive(false);
        buffIconActiveState[typeNum] = false;
    }

    public void ListenToStageChangeEvent()
    {
        // Icons that do not count stages inherit the empty base method, so only stage-counted
        // buffs react here.
        for (int i = 0; i < uiBuffIcons.Length; i++)
        {
            uiBuffIcons[i].ListenToStageChangeEvent();
        }
    }

    public bool GetBuffIconActiveState(eBuffIconType type)
    {
        var typeNum = (int)type;
        return buffIconActiveState[typeNum];
    }

    private bool IsGoldBuffIcon(eBuffIconType type)
    {
        return type == eBuffIconType.Ads_RewardGoldBuff;
    }
}
