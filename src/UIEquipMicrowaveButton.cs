/*
 * Drives a cooking button whose state CheckState rebuilds each time from the EquipCook cool time
 * and the item in slot 800: Ready, Cooking or Finished. ReloadInfo redraws colours, masks and
 * texts for that state, and when cooking begins it starts the CookingTime coroutine through UniRx.
 * The coroutine polls IsFinishedCook every half real second, which refreshes the timer, the
 * quick-finish Candy cost and the progress bar, and it calls cookComplete when time runs out.
 * Clicks open popups to start cooking, finish early for Candy, or stop. The isCooking flag and
 * cookCancel are shared so only one polling coroutine runs and the popups can stop it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UniRx;

public class UIEquipMicrowaveButton : MonoBehaviour {
    public Button Button;
    public Color ColorReady;
    public Color ColorHide;
    public UIStringController StateText;
    public Text TimeText;  // 타이머 용
    public Slider Process; // 진행바 용
    public Text Cost;
    public GameObject CostObj;

    public GameObject CloseMask;    // 가장 바깥 배너에 위치.
    public GameObject DoingMask;    // 조리 진행중일 때 배너에 위치.
    public GameObject FinishedMask; // 조리 완료 상태에 배너에 위치.

    /// <summary>
    /// Recomputed by IsFinishedCook on each poll. The click handler compares Candy against it, and
    /// the quick-cook popup shows and deducts it.
    /// </summary>
    int QuickCost = 0;

    public enum MachineState
    {
        Ready = 0,
        Cooking = 1,
        Finished = 2,
    }

    /// <summary>
    /// Written by CheckState, and also directly by the start and stop popups and by cookComplete.
    /// </summary>
    public MachineState CurrentState { get; set; }
    UIEquip EquipMaster { get; set; }

    public void Initialize(UIEquip master)
    {
        EquipMaster = master;
        Button.onClick.AddListener(() => {
            // The state is recomputed before branching, so a click acts on the current cool time
            // and slot contents rather than on the last drawn state.
            CheckState();
            switch(CurrentState)
            {
                case MachineState.Ready:
                {
                    if (IsEnableCookItems())
                    {
                        ShowStartCookPopup();
                    }
                    break;
                }
                case MachineState.Cooking:
                {
                    long currentCandy = UserProperty.Candy.Value;
                    if (currentCandy >= QuickCost) {
                        ShowQuickCookPopup();
                    } else {
                        ShowUnableQuickCookPopup();
                    }
                    break;
                }
                case MachineState.Finished:
                {
                    // Hands the item from slot 800 to PickOutCookedItem. ReloadInfo then derives
                    // the next state from the cool time and that slot again.
                    EquipData finItem = EquipMaster.GetItemInSlot(800);
                    EquipMaster.PickOutCookedItem(finItem);
                    ReloadInfo();
                    break;
                }
            }
        });

        ReloadInfo();
    }

    /// <summary>
    /// 아이템 상태나 시간에 변동이 있을 경우 갱신한다. (조리용)
    /// </summary>
    public void ReloadInfo()
    {
        CheckState();

        // 진행 사항에 따라 타이머 표시 / 미표시, 상태 메시지 출력, 버튼 활성화를 갱신한다.
        switch(CurrentState)
        {
            case MachineState.Ready:
            {
                Process.value = 0;

                Button.image.color = ColorReady;
                TimeText.gameObject.SetActive(false);
                // 상태글에 대기중이라 표시
                StateText.gameObject.SetActive(true);
                StateText.ChangeStringID(1901100);
                CloseMask.SetActive(false);
                DoingMask.SetActive(false);
                FinishedMask.SetActive(false);
                CostObj.SetActive(false);
                break;
            }
            case MachineState.Cooking:
            {
                Button.image.color = ColorHide;
                TimeText.gameObject.SetActive(true);
                StateText.gameObject.SetActive(false);
                CloseMask.SetActive(true);
                DoingMask.SetActive(true);
                FinishedMask.SetActive(false);
                CostObj.SetActive(true);
                // ReloadInfo runs many times while cooking. The flag makes only the first call
                // start a polling coroutine. The start popup sets the flag itself before
                // subscribing, so it does not get a second one.
                if(!isCooking)
                {
                    isCooking = true;
                    // Subscribing runs the coroutine. The returned IDisposable is kept so
                    // SetCancelCoolTime can stop it.
                    cookCancel = Observable.FromCoroutine(CookingTime).Subscribe();
                }
                break;
            }
            case MachineState.Finished:
            {
                Process.value = 1;

                Button.image.color = ColorReady;
                TimeText.gameObject.SetActive(false);
                StateText.gameObject.SetActive(true);
                StateText.ChangeStringID(1901101);
                CloseMask.SetActive(true);
                DoingMask.SetActive(false);
                FinishedMask.SetActive(true);
                CostObj.SetActive(false);
                break;
            }
        }
    }

    /// <summary>
    /// The cool time is checked first, so slot 800 is ignored while it runs. Once it ends, any item
    /// in that slot means Finished, and an empty slot means Ready.
    /// </summary>
    void CheckState()
    {
        // 쿨타임이 살아있다.
        if(UserProperty.IsUnderCoolTime(eCoolTime.EquipCook))
        {
            CurrentState = MachineState.Cooking;
        }
        // 쿨타임은 끝났는데 공정템슬롯에 뭔가 있다.
        else if(EquipMaster.GetItemInSlot(800) != null)
        {
            CurrentState = MachineState.Finished;
        }
        else // 그 외
        {
            CurrentState = MachineState.Ready;
        }
    }

    bool isCooking = false;
    IDisposable cookCancel;

    IEnumerator CookingTime()
    {
        isCooking = true;
        // The first call fills the timer, cost and progress at once instead of after the first
        // half-second wait; its result is not used here.
        IsFinishedCook();

        // The loop ends when IsFinishedCook reports done, or when another path has moved
        // CurrentState off Cooking between waits. While the app is paused it waits frame by frame.
        while(CurrentState == MachineState.Cooking) {
            yield return new WaitForSecondsRealtime(0.5f);
            if(IsFinishedCook()) {
                break;
            }
            while(App.Instance.IsPaused) {
                yield return null;
            }
        }

        // isCooking is false here only if another path cleared it during the loop. Only a redraw
        // follows in that case; otherwise cookComplete finishes the cook.
        if(!isCooking) { // 조리 종료 직전 캔디로 빨리 조리를 했다면
            ReloadInfo(); // 인포창을 갱신하는 것으로 종료.
        } else {
            cookComplete();
        }
    }

    /// <summary>
    /// Clearing isCooking lets a later Cooking state start a fresh coroutine. ReloadInfo calls
    /// CheckState, so what is drawn still comes from the cool time and slot 800, not from the
    /// Finished value assigned here.
    /// </summary>
    void cookComplete()
    {
        // 남은 시간을 감춤.
        TimeText.gameObject.SetActive(false);
        CurrentState = MachineState.Finished;
        EquipMaster.RequestPrepareCookedItem();
        // 조리가 완료되었다는 메시지
        App.Instance.UI.ShowSplash(App.Instance.Lang.Word(1901112));
        // 조리가 완료되었다는 연출 (전자렌지 등)
        App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_EquipFinishCook", 0f, false); // 끝 종
        isCooking = false;
        ReloadInfo();
    }

    /// <summary>
    /// 조리 완료 여부 체크
    /// </summary>
    /// <returns>조리 완료 여부</returns>
    bool IsFinishedCook()
    {
        // 남은 시간 체크
        TimeSpan time = UserProperty.GetRemainCoolTime(eCoolTime.EquipCook);
        // 조리에 걸리는 전체 시간
        double total = UserProperty.EquipLastCookTotalTime;

        // 남은 시간 표시 (시:분:초)
        string setTime = App.Instance.Lang.TimeSecToHHMMSS(time.TotalSeconds);
        TimeText.text = setTime;

        // 남은 시간 체크 후 캔디로 빨리 완료하기 표시 / 미표시
        QuickCost = GameHost.GameDB.GetCandyForCookTime(time);
        Cost.text = QuickCost + "";

        // 현재 조리 진행 상황
        float currentProcess = 1f - Convert.ToSingle(time.TotalSeconds / total);
        Process.value = currentProcess;

        // 조리 종료.
        if(time <= TimeSpan.Zero) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 현재 확인 결과: 조리 가능 아이템 아이디는 모두 동일.
    /// </summary>
    /// <returns></returns>
    bool IsEnableCookItems()
    {
        // Collects every owned item whose Place is 801 or 802. Cooking is allowed only when there
        // are exactly two, one in each place.
        List<EquipData> list = UserProperty.EquipList.FindAll((i) => {
            if(i.Place == 801 || i.Place == 802) {
                return true;
            }
            return false;
        });

        // With 0 or 1 item, each Place is logged. With 3 or more, each ID and level is logged.
        // Either way a splash is shown and false returned.
        if(list.Count != 2) {
            if(list.Count >= 3) {
                ShowErrorLog(list);
            } else {
                foreach(var i in list) {
                    Debug.LogErrorFormat("Item Place: {0}", i.Place); // 1개만 들어 있는 상황.
                }
            }
            App.Instance.UI.ShowSplash(App.Instance.Lang.Word(1901103));
            return false;
        }

        if(list[0].Place == 801 && list[1].Place == 802) {
            return true;
        } else if(list[0].Place == 802 && list[1].Place == 801) {
            return true;
        }
        // Two items in the same place are logged, with no splash.
        ShowErrorLog(list);
        return false;
    }

    /// <summary>
    /// 조리 가능한 아이템 개수 최대 레벨을 넘어가는지 체크함.
    /// </summary>
    /// <returns></returns>
    bool IsOverMaxLevelCookItems()
    {
        List<EquipData> items = UserProperty.EquipList.FindAll((i) => {
            if(i.Place == 801 || i.Place == 802) {
                return true;
            }
            return false;
        });

        // Indexes two items without a count check, so it relies on IsEnableCookItems having
        // already passed, as it has on the only path that reaches it. Items with different IDs
        // never count as over the limit.
        if(items[0].ID != items[1].ID) {
            return false;
        }

        int setLevel = items[0].Level + items[1].Level;
        // Example with a max of 10: levels 6 and 5 sum to 11, which returns true; 5 and 5 give 10,
        // which returns false.
        if(setLevel > GameHost.GameDB.EquipItemMaxLevel) {
            return true;
        }
        return false;
    }

    void ShowStartCookPopup()
    {
        App.Localize lang = App.Instance.Lang;

        string popContent = lang.Word(1901105);
        bool moreSpace = false;
        // When the pair would pass the max level, a line built from that max is appended and the
        // popup grows from 95 to 140 high.
        if(IsOverMaxLevelCookItems()) {
            int maxLevel = GameHost.GameDB.EquipItemMaxLevel;
            string maxLine = string.Format(lang.Word(1901106), maxLevel, maxLevel);
            popContent = string.Format("{0}\n\n{1}", lang.Word(1901105), maxLine);
            moreSpace = true;
        }

        UIWindowInfo startCook = new UIWindowInfo {
            Title = lang.Word(1901100),
            Content = popContent
        };
        startCook.LBActive = false;
        startCook.MBActive = true; // 취소버튼.
        startCook.MBttnText = lang.Word(13);
        startCook.MBttnAction = () => {
            return;
        };
        startCook.RBActive = true; // 조리시작
        startCook.RBttnText = lang.Word(1901107);
        startCook.RBttnAction = () => {
            // isCooking and Cooking are set before subscribing, so a ReloadInfo call during the
            // cook does not start a second coroutine.
            isCooking = true;
            CurrentState = MachineState.Cooking;
            EquipMaster.RequestStartCook();
            cookCancel  = Observable.FromCoroutine(CookingTime).Subscribe();
            App.Instance.UI.ShowSplash(App.Instance.Lang.Word(1901104));
        };
        // Pressing back in this popup cancels it, the same as the cancel button.
        startCook.BackAction = () => { startCook.MBttnAction(); };
        startCook.WidthSize = 150;
        startCook.HeightSize = (moreSpace) ? 140 : 95;
        App.Instance.UI.ShowPopupWindow(startCook);
    }

    void ShowQuickCookPopup()
    {
        App.Localize lang = App.Instance.Lang;

        UIWindowInfo quickCook = new UIWindowInfo {
            Title = lang.Word(1901110),
            Content = lang.Word(1901111)
        };
        quickCook.ShowCandy = true;
        quickCook.ResourceAmount = QuickCost;

        quickCook.LBActive = true;
        quickCook.LBttnText = lang.Word(1901120);
        // The left button leads on to the stop confirmation, and that popup's buttons re-enable
        // the main button.
        quickCook.LBttnAction = () => {
            ShowStopCookPopup();
        };

        quickCook.UseMargin = true;
        quickCook.MBActive = true;
        quickCook.MBttnText = lang.Word(12);
        quickCook.MBttnAction = () => {
            Button.enabled = true;
        };

        quickCook.RBActive = true;
        quickCook.RBttnText = lang.Word(11);
        quickCook.RBttnAction = () => {
            // Pays the cost from the last poll, ends the cool time and stops polling, writes
            // finished values, then completes the cook as if time had run out.
            UserProperty.Candy.TakeOut(QuickCost);
            SetCancelCoolTime();
            TimeText.text = "00:00";
            Cost.text = "0";
            Process.value = 1f;
            cookComplete();
            Button.enabled = true;
        };

        quickCook.BackAction = () => { quickCook.MBttnAction(); };

        quickCook.WidthSize = 150;
        quickCook.HeightSize = 100;

        // Each button and back action re-enables the main button, so clicks on it are ignored
        // while the popup is open.
        Button.enabled = false; // 팝업창 중에 관련 값을 딱 한 번만 갱신함.
        App.Instance.UI.ShowPopupWindow(quickCook);
    }

    /// <summary>
    /// Shown when Candy is below QuickCost; it offers only stopping or closing.
    /// </summary>
    void ShowUnableQuickCookPopup()
    {
        App.Localize lang = App.Instance.Lang;
        UIWindowInfo quickCook = new UIWindowInfo {
            Title = lang.Word(1901110),
            Content = lang.Word(1901114)
        };
        quickCook.ShowCandy = true;
        quickCook.ResourceAmount = QuickCost;
        quickCook.LBActive = true;
        quickCook.LBttnText = lang.Word(1901120);
        quickCook.LBttnAction = () => {
            ShowStopCookPopup();
        };

        quickCook.MBActive = false;
        quickCook.RBActive = true;
        quickCook.RBttnText = lang.Word(10);
        quickCook.RBttnAction = () => {
            Button.enabled = true;
        };

        quickCook.BackAction = () => { quickCook.RBttnAction(); };

        quickCook.WidthSize = 150;
        quickCook.HeightSize = 100;

        Button.enabled = false; // 팝업창 중에 관련 값을 딱 한 번만 갱신함.
        App.Instance.UI.ShowPopupWindow(quickCook);
    }

    void ShowStopCookPopup()
    {
        App.Localize lang = App.Instance.Lang;
        UIWindowInfo stopCook = new UIWindowInfo {
            Title = lang.Word(1901120),
            Content = lang.Word(1901121)
        };
        stopCook.LBActive = true;
        stopCook.LBttnText = lang.Word(1901120);
        stopCook.LBttnAction = () => {
            // Stopping ends the cool time and coroutine, clears isCooking and redraws; ReloadInfo
            // then derives the state from the cool time and slot 800.
            SetCancelCoolTime();
            isCooking = false;
            CurrentState = MachineState.Ready;
            App.Instance.UI.ShowSplash(App.Instance.Lang.Word(1901122));
            ReloadInfo();
            Button.enabled = true;
        };

        stopCook.MBActive = false;
        stopCook.RBActive = true;
        stopCook.RBttnText = lang.Word(12);
        stopCook.RBttnAction = () => {
            Button.enabled = true;
        };

        stopCook.BackAction = () => { stopCook.RBttnAction(); };

        stopCook.WidthSize = 150;
        stopCook.HeightSize = 100;

        Button.enabled = false; // 팝업창 중에 관련 값을 딱 한 번만 갱신함.
        App.Instance.UI.ShowPopupWindow(stopCook);
    }

    void SetCancelCoolTime()
    {
        // Sets the EquipCook finish time a minute before App.Instance.CurrentTime, then disposes
        // the coroutine subscription so polling stops.
        UserProperty.CoolTimeFinishDic[eCoolTime.EquipCook] = App.Instance.CurrentTime - TimeSpan.FromMinutes(1);
        cookCancel.Dispose();
    }

    void ShowErrorLog(List<EquipData> items)
    {
        foreach(var i in items) {
            Debug.LogErrorFormat("{0}-{1}", i.ID, i.Level);
        }
    }
}
