/*
 * One quest row in a list. Initialize binds the row to a quest type, sets its icon, name, help
 * button and reward look, wires the reward button, and subscribes ReloadInfo to the event that
 * changes that quest's progress. ReloadInfo reads the current goal from GameDB and the player's
 * progress through GetQuestValue, then fills the gauge and text. Once progress reaches the goal it
 * enables the reward button, raises the lobby notices and moves the row to the top. A negative
 * goal ends the quest: SetQuestComplete masks the row, drops the event subscription through
 * canceler and moves the row to the bottom.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class UIQuestItem : UIRewardItem
{
    #region public - 유니티 바인드

    public Image Icon;
    public Text ProceedText;
    public Slider Progress;
    public GameObject HelpButton;
    public GameObject NoQuestMask;
    public GameObject EmphasisObj;
    public Image RewardIcon;

    #endregion

    #region private - 로컬 변수

    #endregion

    #region public - 엑세스 변수

    /// <summary>
    /// Read in Initialize and in SetEnableButton. When it is false the reward uses the meat icon
    /// and colours, so it must be set before Initialize runs.
    /// </summary>
    public bool IsCandy { get; set; }
    public eQuest Type { get; set; }
    /// <summary>
    /// A quest that reaches its goal turns on the lobby reward notices only when this is true.
    /// </summary>
    public bool IsActiveQuest { get; set; }
    public bool IsQuestCompleted { get; set; }

    #endregion

    #region private - 엑세스 변수

    /// <summary>
    /// Goal from the latest ReloadInfo on this row. The reward click shows the emphasis again only
    /// when this value is positive.
    /// </summary>
    private int cachedGoal { get; set; }

    #endregion


    /// <summary>
    /// Holds the unsubscribe action returned by Subscribe. It starts as a no-op, so
    /// SetQuestComplete can call it even when Initialize returned before subscribing.
    /// </summary>
    private Action canceler = () => {};

    #region public - 415 퀘스트 생성자

    /// <summary>
    /// Sets up the row only. Progress, the gauge and the button state are drawn later by
    /// ReloadInfo.
    /// </summary>
    public void Initialize(eQuest q)
    {
        Type = q;

        var uiElements = App.Instance.UIElements;

        Icon.sprite = uiElements.QuestIconDic[Type];
        Name.ChangeStringID((int) Type);

        if (Type == eQuest.BeastSpace)
        {
            HelpButton.AddComponent<UIQuestHelpBeastSpace>();
            HelpButton.SetActive(true);
        }
        else
        {
            HelpButton.SetActive(false);
        }

        if (!IsCandy)
        {
            RewardIcon.sprite = uiElements.MeatIcon;
            Reward.color = GameHost.Bind.MeatColor;
        }

        IsQuestCompleted = false;

        var gameData = GameHost.GameDB;
        QuestValueDB questInfo = gameData.GetQuestLevelValue(Type);
        var goal = Mathf.RoundToInt(questInfo.Factor);

        // A negative goal completes the row at once. The method returns here, so neither the
        // reward listener nor an event subscription is added.
        if (goal < 0)
        {
            SetQuestComplete();
            return;
        }

        GetButton.onClick.AddListener(() =>
        {
            App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_GetReward");

            UserProperty.RequestGetQuestReward(Type);

            // 콜렉션 탭의 달 알림은 퀘스트를 그냥 끌 때, 같이 확인 처리가 되야 함
            GameHost.Bind.Lobby.RewardNoticeQuest.SetActive(false);
            GameHost.Bind.Lobby.RewardNoticeMain.SetActive(false);

            // 실질적으로 보상을 받은 뒤이므로 퀘스트는 끝났지만
            //그대로 두면 퀘스트의 진행도는 완료했지만 보상을 안받은 상태라고 판단하므로
            //진행률을 다신 그리도록 함
            GameHost.LobbyRuler.QuestMaster.ReloadInfo();
            GameHost.LobbyRuler.BookBeast.ReloadInfo();
            // cachedGoal comes from the last ReloadInfo on this row. A goal of zero or below
            // leaves the emphasis off.
            if (cachedGoal > 0)
            {
                EmphasisObj.SetActive(true);
            }
        });

        // Each quest type listens to the event that can change its progress, and every handler
        // ends in ReloadInfo. A type not listed here gets no subscription, and canceler stays a
        // no-op.
        switch (Type)
        {
            case eQuest.NewBeast:
                {
                    canceler = UINewBeastWindow.OnCloseWindow.Subscribe(ReloadInfo);
                    break;
                }
            case eQuest.AccountLevel:
                {
                    canceler = UILevelAccountWindow.OnCloseWindow.Subscribe(ReloadInfo);

                    break;
                }
            case eQuest.Stage:
                {
                    canceler = GameHost.OnUpdateMaxClearStageBroadcaster.Subscribe(ReloadInfo);

                    break;
                }

            case eQuest.NewMutant:
                {
                    canceler = LobbyRuler.OnMutantBroadcaster.Subscribe(id =>
                    {
                        ReloadInfo();
                    });

                    break;
                }
            case eQuest.UseSupport:
                {
                    canceler = GameHost.Bind.Battle.UISupportFires.OnClickSupportFire.Subscribe(ReloadInfo);
                    break;
                }
            case eQuest.CreateBeast:
                {
                    canceler = UIBeastCreator.OnSummonBeast.Subscribe(ReloadInfo);
                    break;
                }
            case eQuest.UnionBeast:
                {
                    canceler = LobbyRuler.OnUnionBroadcaster.Subscribe(id =>
                    {
                        ReloadInfo();
                    });

                    break;
                }
            case eQuest.EquipFind:
                {
                    canceler = UIEquip.OnEquipLootBroadcaster.Subscribe(ReloadInfo);
                    break;
                }
            case eQuest.EquipCook:
                {
                    canceler = UIEquip.OnEquipCookBroadcaster.Subscribe(ReloadInfo);
                    break;
                }
            case eQuest.InventProgress:
                {
                    canceler = UILevelInvent.OnClickInventBroadcaster.Subscribe(ReloadInfo);
                    break;
                }
            case eQuest.SumBeastLevel:
                {
                    canceler = LobbyRuler.OnBeastLevelUpBroadcaster.Subscribe(id =>
                    {
                        ReloadInfo();
                    });
                    break;
                }
            case eQuest.BeastSpace:
                {
                    // Space upgrades share this broadcaster with other level-ups, so only
                    // Space reloads the row.
                    canceler = UILevelCreate.OnLevelUpCreateBroadcaster.Subscribe(type =>
                    {
                        if (type == eLobbyStatus.Space)
                        {
                            ReloadInfo();
                        }
                    });
                    break;
                }
        }

        // The emphasis starts hidden. SetEnableButton shows it once the goal is reached.
        EmphasisObj.SetActive(false);
    }

    #endregion

    #region public - 420 퀘스트 정보 갱신

    /// <summary>
    /// Can run on every subscribed event. A completed row only resets its name text and returns.
    /// </summary>
    public void ReloadInfo()
    {
        if (IsQuestCompleted)
        {
            Name.SetTextValue(" -");
            return;
        }

        var gameData = GameHost.GameDB;
        QuestValueDB questInfo = gameData.GetQuestLevelValue(Type);
        var goal = Mathf.RoundToInt(questInfo.Factor);
        cachedGoal = goal;
        if (goal < 0)
        {
            SetQuestComplete();
            return;
        }

        NoQuestMask.SetActive(false);

        var proceed = GetQuestValue(Type);

        // InventProgress keeps both goal and progress in tenths of a percent, so both are scaled
        // by 0.1 for display. For example, goal 500 is shown as 50.0 %.
        if (Type == eQuest.InventProgress)
        {
            Name.Value = goal * 0.1;
        }
        else
        {
            Name.Value = goal;
        }

        // Example: progress 3 of goal 5 gives 0.6, and the button stays disabled. Progress 5 or
        // more gives 1.0 or above, and the button is enabled.
        var ratio = (float)proceed / goal;
        Progress.value = ratio;

        Reward.text = questInfo.Reward.ToString();

        if (Type == eQuest.InventProgress)
        {
            ProceedText.text = String.Format("{0:##0.0} % / {1:#0.0} %", proceed * 0.1f, goal * 0.1f);
        }
        else
        {
            ProceedText.text = String.Format("{0} / {1}", proceed, goal);
        }

        if (ratio >= 1f)
        {
            SetEnableButton();

            var rewardTabLv = GameHost.GameDB.RewardTabUnlockLevel;
            // The lobby notices are raised only for the active quest, and only once the account
            // level reaches the reward tab unlock level.
            if (IsActiveQuest && UserProperty.AccountLevel.Value >= rewardTabLv)
            {
                GameHost.Bind.Lobby.RewardNoticeQuest.SetActive(true);
                GameHost.Bind.Lobby.RewardNoticeMain.SetActive(true);
            }


            // Rows ready to claim move to the top of the list. Completed rows are moved to the
            // bottom in SetQuestComplete.
            transform.SetAsFirstSibling();
        }
        else
        {
            SetDisableButton();
        }
    }

    #endregion

    #region public - 피드백 출력

    /// <summary>
    /// When IsCandy is false, recolours the button with the meat colour on top of the base candy
    /// colour. In every case it shows the emphasis object.
    /// </summary>
    public override void SetEnableButton()
    {
        base.SetEnableButton();

        if (!IsCandy)
        {
            GetButton.image.color = GameHost.Bind.BaseEnableColorMeat;
        }

        EmphasisObj.SetActive(true);
    }

    #endregion

    #region private - 각 퀘스트 진행도를 얻어옴

    /// <summary>
    /// Maps each quest type to the player value that its goal is compared with. A type not listed
    /// returns -1.
    /// </summary>
    private int GetQuestValue(eQuest type)
    {
        switch (type)
        {
            case eQuest.NewBeast:
                return GetQuestKnownBeastCount();

            case eQuest.AccountLevel:
                return UserProperty.AccountLevel.Value;

            case eQuest.Stage:
                return GetQuestMaxClearedStage();

            case eQuest.NewMutant:
                return GetQuestKnownMutantCount();

            case eQuest.UseSupport:
                return UserProperty.UseSupportFireCount.Value;

            case eQuest.CreateBeast:
                return GetULongValueToInt(UserProperty.BeastSummonCount.Value);

            case eQuest.UnionBeast:
                return GetULongValueToInt(UserProperty.BeastUnionCount.Value);

            case eQuest.EquipFind:
                return GetULongValueToInt(UserProperty.EquipLootCount.Value);

            case eQuest.EquipCook:
                return GetULongValueToInt(UserProperty.EquipCookCount.Value);

            case eQuest.InventProgress:
                return GetInventProgress();

            case eQuest.SumBeastLevel:
                return UserProperty.GetSumBeastLevel();

            case eQuest.BeastSpace:
                return GameHost.GameDB.LobbySpace;
        }

        return -1;
    }

    #region 몬스터 기록 관련 진행도

    /// <summary>
    /// Counts the BeastKnownDic entries whose value is true.
    /// </summary>
    private static int GetQuestKnownBeastCount()
    {
        var dic = UserProperty.BeastKnownDic;

        var count = dic.Where(pair => pair.Value).Count();

        return count;
    }

    private static int GetQuestMaxClearedStage()
    {
        var stage = UserProperty.MaxClearStage.Value;

        // Values at or past int.MaxValue are held at int.MaxValue instead of being cast.
        if (stage >= int.MaxValue)
        {
            return int.MaxValue;
        }

        return (int) stage;
    }

    /// <summary>
    /// Counts known entries whose key ends in 1 in base ten. For example, key 2031 counts and key
    /// 2030 does not.
    /// </summary>
    private static int GetQuestKnownMutantCount()
    {
        var dic = UserProperty.BeastKnownDic;

        var count = dic.Where(pair =>
        {
            if (!pair.Value)
            {
                return false;
            }

            if (pair.Key % 10 == 1)
            {
                return true;
            }

            return false;
        }).Count();

        return count;
    }

    #endregion

    /// <summary>
    /// Clamps ulong counters to the int range. For example, 5 stays 5, and anything at or above
    /// int.MaxValue becomes int.MaxValue.
    /// </summary>
    private static int GetULongValueToInt(ulong val)
    {
        if (val >= int.MaxValue)
        {
            return int.MaxValue;
        }

        return (int) val;
    }

    /// <summary>
    /// Scales GameDB's invent progress by 1000 and rounds it. For example, 0.4567 becomes 457,
    /// which ReloadInfo shows as 45.7 %.
    /// </summary>
    private static int GetInventProgress()
    {
        var rate = GameHost.GameDB.GetInventProgress() * 1000;
        var percent = Mathf.RoundToInt(rate);

        return percent;
    }

    #endregion

    #region private - 퀘스트의 달성 처리 및 UI 설정

    /// <summary>
    /// Sets IsQuestCompleted last, so any later ReloadInfo only resets the name text. canceler
    /// stops further event-driven reloads.
    /// </summary>
    private void SetQuestComplete()
    {
        Progress.value = 1;
        ProceedText.text = "- / -";
        NoQuestMask.SetActive(true);
        SetDisableButton();
        canceler();
        IsQuestCompleted = true;
        transform.SetAsLastSibling();
    }

    #endregion
}
