/*
 * Runs the three support fire buttons. Awake finds a cooldown bar for each slot and gives each a
 * callback that unlocks its button, and Start subscribes the clicks and resumes cooldowns that
 * were saved. A click on an unlocked button broadcasts that button's event, locks it, starts its
 * cooldown, counts the use and then broadcasts the shared event. Clicks on a locked button do
 * nothing.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class UISupportFires : MonoBehaviour
{
    public Button[] Buttons;
    public FXDestroySelf[] EmphasisFX;

    public GameObject[] CoolTimeHandlerObjs;
    private UISupportFireCoolTime[] uiCoolTimeHandler;

    private Broadcaster.MIC onClickSupportFire1MIC = new Broadcaster.MIC();
    private Broadcaster.MIC onClickSupportFire2MIC = new Broadcaster.MIC();
    private Broadcaster.MIC onClickSupportFire3MIC = new Broadcaster.MIC();
    private Broadcaster.MIC onClickSupportFireMIC = new Broadcaster.MIC();

    public Broadcaster OnClickSupportFire1Broadcaster { get { return onClickSupportFire1MIC.Broadcaster; } }
    public Broadcaster OnClickSupportFire2Broadcaster { get { return onClickSupportFire2MIC.Broadcaster; } }
    public Broadcaster OnClickSupportFire3Broadcaster { get { return onClickSupportFire3MIC.Broadcaster; } }
    public Broadcaster OnClickSupportFire { get { return onClickSupportFireMIC.Broadcaster; } }

    /// <summary>
    /// One lock flag per support fire, set by a click or a resumed cooldown and cleared by that
    /// cooldown's finish callback.
    /// </summary>
    private bool[] isClicked;
    private GameObject[] buttonParents;

    void Awake()
    {
        isClicked = new bool[3];
        uiCoolTimeHandler = new UISupportFireCoolTime[CoolTimeHandlerObjs.Length];

        for (int i = 0; i < CoolTimeHandlerObjs.Length; i++)
        {
            var uiCoolTime = CoolTimeHandlerObjs[i].GetComponentInChildren<UISupportFireCoolTime>();
            uiCoolTimeHandler[i] = uiCoolTime;
        }

        // Slots are indexed by eSupportFire, and AssistA, B and C match DropFire, Healer and
        // Attacker.
        uiCoolTimeHandler[(int)eSupportFire.DropFire].Initialize(eCoolTime.BattleAssistA, () =>
        {
            isClicked[(int)eSupportFire.DropFire] = false;
        });
        uiCoolTimeHandler[(int)eSupportFire.Healer].Initialize(eCoolTime.BattleAssistB, () =>
        {
            isClicked[(int)eSupportFire.Healer] = false;
        });
        uiCoolTimeHandler[(int)eSupportFire.Attacker].Initialize(eCoolTime.BattleAssistC, () =>
        {
            isClicked[(int)eSupportFire.Attacker] = false;
        });

        // Each button's parent is cached so SetActiveButtons shows or hides the whole parent, not
        // just the button.
        buttonParents = new GameObject[Buttons.Length];
        for (int i = 0; i < Buttons.Length; i++)
        {
            var parentTrans = Buttons[i].transform.parent;
            buttonParents[i] = parentTrans.gameObject;
        }
    }

    void Start()
    {
        // Buttons 0, 1 and 2 are assumed to be DropFire, Healer and Attacker, matching the
        // eSupportFire indices.
        Buttons[0].onClick.AsObservable().Subscribe(_ =>
        {
            if (isClicked[(int)eSupportFire.DropFire] == true)
            {
                return;
            }
            // The button's own event goes out before the lock and cooldown start; the shared event
            // goes out last, after the use count rises.
            onClickSupportFire1MIC.Say();
            isClicked[(int)eSupportFire.DropFire] = true;
            uiCoolTimeHandler[(int)eSupportFire.DropFire].StartCoolTime();

            // 사용통계
            UserProperty.UseSupportFireCount.Value++;
            onClickSupportFireMIC.Say();
        });

        Buttons[1].onClick.AsObservable().Subscribe(_ =>
        {
            if (isClicked[(int)eSupportFire.Healer] == true)
            {
                return;
            }
            onClickSupportFire2MIC.Say();
            isClicked[(int)eSupportFire.Healer] = true;
            uiCoolTimeHandler[(int)eSupportFire.Healer].StartCoolTime();

            // 사용통계
            UserProperty.UseSupportFireCount.Value++;
            onClickSupportFireMIC.Say();
        });

        Buttons[2].onClick.AsObservable().Subscribe(_ =>
        {
            if (isClicked[(int)eSupportFire.Attacker] == true)
            {
                return;
            }
            onClickSupportFire3MIC.Say();
            isClicked[(int)eSupportFire.Attacker] = true;
            uiCoolTimeHandler[(int)eSupportFire.Attacker].StartCoolTime();

            // 사용통계
            UserProperty.UseSupportFireCount.Value++;
            onClickSupportFireMIC.Say();
        });

        // Runs after Awake has initialised every cooldown bar, so a resumed cooldown already has
        // its unlock callback.
        updateCoolTimeByLoad();
    }

    public void SetActiveButtons(eSupportFire type, bool isActive, bool activeEmphasis = false)
    {
        var num = (int)type;
        buttonParents[num].SetActive(isActive);
        // Emphasis plays only when asked for, and this method does not stop an effect already
        // playing when a button is hidden.
        if (activeEmphasis == true)
        {
            EmphasisFX[num].Play();
        }
    }

    private void updateCoolTimeByLoad()
    {
        var checkCoolTimeTypes = new eCoolTime[]
        {
            eCoolTime.BattleAssistA,
            eCoolTime.BattleAssistB,
            eCoolTime.BattleAssistC,
        };

        // The loop index serves as both the isClicked and the cooldown bar index, so
        // BattleAssistA, B and C must sit at eSupportFire indices 0, 1 and 2.
        for (int i = 0; i < checkCoolTimeTypes.Length; i++)
        {
            var coolTimeType = checkCoolTimeTypes[i];
            var remainCoolTime = UserProperty.GetRemainCoolTime(coolTimeType);
            // Resumes without setting a new start time, so the saved finish time stands.
            if (remainCoolTime.TotalSeconds > float.Epsilon)
            {
                isClicked[i] = true;
                uiCoolTimeHandler[i].ResumeCoolTime();
            }
        }
    }
}
