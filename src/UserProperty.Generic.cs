/*
 * Holds the game rules that change the player's stored state: level-ups, beast discovery, shop
 * purchases, quest rewards, invention picks and cooldown timers. Each Request method checks the
 * Gold or Candy balance first, then raises a level or count and deducts the cost, so nothing
 * changes when funds are short. The dictionaries these methods index are filled by
 * InitializeUserProperty, which also sets App, so it must run before any of them. Beast levels are
 * kept in pairs: a base key divisible by 10 and an evolved key one above it, and the code keeps
 * both in step. Cooldowns are stored as finish times and read back as remaining spans.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using MiniJSON;
using Encryption;

public static partial class UserProperty
{
    /// <summary>
    /// Field keys for one saved beast record; GetBeastSlotData uses only the first four, while
    /// lobby records also carry the grid position.
    /// </summary>
    public enum eBeast
    {
        Serial,
        ID,
        IsLock,
        Stamina,
        LobbyGridX,
        LobbyGridY,
    }

    /// <summary>
    /// Field keys for one saved invention record, filled by GetInventLevelData.
    /// </summary>
    public enum eInventData
    {
        Type,
        Level,
        LastLevelUpTime,
    }
    /// <summary>
    /// Field keys for one saved equipment record, filled by GetEquipListData.
    /// </summary>
    public enum eEquip
    {
        ID,
        Level,
        Place,
    }

    /// <summary>
    /// Field keys for one saved boss-clear record, filled by GetBossClearInfosData.
    /// </summary>
    public enum eBossClear
    {
        Stage,
        IsClear,
    }

    /// <summary>
    /// Top-level keys of the dictionary that SaveData hands to each versioned save handler.
    /// </summary>
    public enum eDataKey
    {
        Lobby_FuncLevel,
        Lobby_CreatorStack,
        Lobby_OverClockRemainTime,
        Lobby_OverClockExecuteCount,
        Lobby_ActiveAutoUnion,
        Lobby_ActiveAutoCreate,
        Battle_FuncLevel,
        Invent_Level,
        Quest_Level,
        Beast_BookRewardPayRecord,
        Beast_BeastGoldPerMinute,
        Beast_BeastLobby,
        Beast_BeastFirmLevel,
        Beast_BeastFirmKnown,
        Beast_BeastSlots,
        Beast_SummonCount,
        Beast_UnionCount,
        Equip_UnlockInventSlotCount,
        Equip_EquipList,
        Equip_LastCookTotalTime,
        Equip_LootCount,
        Equip_CookCount,
        Property_BeastLastSerial,
        Property_Gold,
        Property_Candy,
        Property_Meat,
        Property_PurchasedPackage,
        Property_RemoveAD,
        Property_Tutorial,
        Score_CompositeCount,
        Score_CurrentStage,
        Score_MaxClearStage,
        Score_UseSupportFireCount,
        Score_AccountEXP,
        Score_StackedAccountEXP,
        Score_AccountLevel,
        Score_AccountLevelUpQueue,
        Score_NewBeastQueue,
        Score_BossClearInfo,
        Time_SavedTime,
        Time_LastBackupedTime,
        Time_ShopSpeedBuffFinishTime,
        Time_CoolTimeFinishDic,
        Option_BGM,
        Option_SFX,
        Option_EnergySave,
        Option_PreventSleep,
        Option_DidRating,
        Option_PushNotice,
        Option_BackupSlot,

        UserID,
        UserDevice,
        SaveFileVersion,
    }
    private enum eResearch
    {
        Firm_Battle,
        Firm_Product,
        Firm_Invention,
        Date_Invention,
        Achivement,
        NewbieStackCount
    }
    private enum eScore
    {
        ZombieMakeCount,
        CompositeCount,
        CurrentStage,
        Lib_Zom_Set,
        Lib_Zom_Lv,
        Lib_Mon_Kill,
        MonsterKillCount,
        MaxCleardStage,
        HighestBattleReward,
        QuestStates
    }
    private enum eTime
    {
        CoolTime,
        OverloadRemainTime,
        NewbieTimer,
        AutoCompositeTimer,
        AutoProductNewbieTimer,
        ShowdownClearTime,
        SavedTime,
        LastBackupedTime
    }
    private enum eVersion
    {
        UserID_v,
        DeviceID_v,

        SaveSystemVersion,
        Lobby,
        GroupInfo,
        Research,
        Time,
        Property,
        Send,
        Score,
        Option
    }

    /// <summary>
    /// Creates one entry per beast ID and per enum value in the level, discovery, invention, quest
    /// and cooldown dictionaries, so later code can index them without key checks. Calling it a
    /// second time would throw, because Dictionary.Add rejects duplicate keys. Only beast IDs
    /// divisible by 10 get a book-reward entry.
    /// </summary>
    public static void InitializeUserProperty()
    {
        // LoadUserProperty and the popup methods read App, so this must run before them.
        App = App.Instance;

        foreach (int beastID in GameHost.GameDB.BeastKeyIDList)
        {
            BeastLevel.Add(beastID, new IntEnc());
            BeastKnownDic.Add(beastID, false);
            if (beastID % 10 == 0)
                BeastBookRewardPayRecord.Add(beastID, false);
        }

        foreach (eLobbyStatus type in Enum.GetValues(typeof(eLobbyStatus)))
        {
            LobbyFuncLevel.Add(type, new IntEnc());
        }
        foreach (eBattleItem type in Enum.GetValues(typeof(eBattleItem)))
        {
            BattleFuncLevel.Add(type, new IntEnc());
        }
        foreach (eInvent type in Enum.GetValues(typeof(eInvent)))
        {
            InventLevel.Add(type, new UserInventData(type));
        }
        foreach (eQuest type in Enum.GetValues(typeof(eQuest)))
        {
            QuestLevel.Add(type, new IntEnc());
        }

        // Initialize already reached time..
        DateTime initTime = new DateTime(2018, 6, 25);
        // Every cooldown finish time starts at a fixed past date, so each cooldown reads as
        // already finished until SetStartCoolTime runs for it.
        foreach (eCoolTime type in Enum.GetValues(typeof(eCoolTime)))
        {
            CoolTimeFinishDic.Add(type, initTime);
        }

        // Builds the starting list that IsBossStage searches for cleared bosses.
        BossClearInfos = BossClear.CreateBossClearContainer();
    }
    /// <summary>
    /// Scans every discovered beast and keeps the largest ID. It only ever raises BeastKnownMaxID,
    /// so LoadAllData calls it after the handlers have filled BeastKnownDic.
    /// </summary>
    public static void SetBeastKnownMaxID()
    {
        foreach (var kvp in BeastKnownDic)
        {
            if (kvp.Value)
                if (kvp.Key > BeastKnownMaxID)
                    BeastKnownMaxID = kvp.Key;
        }
    }
    /// <summary>
    /// Adds up the positive levels of base keys only, because keys ending in 1 mirror their base
    /// key's level. Example: levels {10:3, 11:3, 20:5} give 8. The sum runs in Int64 and is capped
    /// at Int32.MaxValue before the conversion, so Convert.ToInt32 cannot overflow.
    /// </summary>
    public static int GetSumBeastLevel()
    {
        Int64 cnt = 0;
        foreach (var kvp in BeastLevel)
        {
            if (kvp.Key % 10 == 1) //evol keys
                continue;

            if (kvp.Value.Value > 0)
                cnt += (Int64)kvp.Value.Value;
        }

        cnt = cnt > Int32.MaxValue ? Int32.MaxValue : cnt;

        return Convert.ToInt32(cnt);
    }

    /// <summary>
    /// Marks a beast as known and sets isNew only the first time. If the beast has no level yet,
    /// its base and evolved keys both start at level 1: id 23 sets keys 20 and 21. The id and both
    /// pair keys must already exist in BeastKnownDic and BeastLevel.
    /// </summary>
    public static void SetBeastDiscovery(int id, out bool isNew)
    {
        isNew = false;
        if (!BeastKnownDic[id])
        {
            if (BeastLevel[id].Value == 0)
            {
                int keyBase = (id / 10) * 10;
                int keyEvole = keyBase + 1;
                BeastLevel[keyBase].Value = 1;
                BeastLevel[keyEvole].Value = 1;
            }
            BeastKnownDic[id] = true;
            BeastKnownMaxID = id > BeastKnownMaxID ? id : BeastKnownMaxID;
            isNew = true;
        }
    }

    /// <summary>
    /// Any id in a family maps to its base key: id 37 levels key 30 and mirrors the result to 31.
    /// The method returns with isSuccess false at max level or when Gold is short. Unity's integer
    /// Random.Range excludes its upper bound, so the loot argument is 4 or 5.
    /// </summary>
    public static void RequestBeastLevelUp(int id, out bool isSuccess)
    {
        isSuccess = false;
        int key = (id / 10) * 10;
        if (BeastLevel[key].Value >= GameHost.GameDB.BeastMaxLevel)
            return;

        int keyEvole = key + 1;
        Int64 cost = GameHost.GameDB.GetBeastLevelUpCost(key);
        if (Gold.Value >= cost)
        {
            BeastLevel[key].Value++;
            // This stores the same IntEnc object under the evolved key. From then on both keys
            // share one level, and a later change through either key shows in both.
            BeastLevel[keyEvole] = BeastLevel[key];

            GameHost.TryLootEquipItem(UnityEngine.Random.Range(4, 6));

            Gold.Value -= cost;
            isSuccess = true;
        }
    }

    /// <summary>
    /// Spends Candy to raise a lobby status level; when Candy is short nothing changes.
    /// ReloadStatusValues runs after the level change so that derived stats pick up the new level.
    /// </summary>
    public static void RequestCreateLevelUp(eLobbyStatus type)
    {
        Int64 candyCost = GameHost.GameDB.GetLobbyStatusLevelUpCost(type);
        if (Candy.Value >= candyCost)
        {
            LobbyFuncLevel[type].Value++;
            Candy.Value -= candyCost;
            GameHost.GameDB.ReloadStatusValues();

            GameHost.LobbyRuler.LevelCreate.RequestSayLevelUp(type);
            GameHost.TryLootEquipItem(4);
        }
    }
    /// <summary>
    /// The cost comes from GetBattleItemLevelUpCost. Gold-prefixed items are paid in Gold and
    /// Candy-prefixed items in Candy. An item in neither group falls through the switch and changes
    /// nothing.
    /// </summary>
    public static void RequestBattleLevelUp(eBattleItem type)
    {
        Int64 goldCost = GameHost.GameDB.GetBattleItemLevelUpCost(type);
        switch (type)
        {
            case eBattleItem.GoldPower:
            case eBattleItem.GoldCriChance:
            case eBattleItem.GoldCriRatio:
            case eBattleItem.GoldLootRatio:
            case eBattleItem.GoldSupportPowerA:
            case eBattleItem.GoldSupportPowerB:
            case eBattleItem.GoldSupportPowerC:
                if (Gold.Value >= goldCost)
                {
                    BattleFuncLevel[type].Value++;
                    Gold.Value -= goldCost;
                    GameHost.GameDB.ReloadStatusValues();
                    GameHost.TryLootEquipItem(4);
                }
                break;
            case eBattleItem.CandyRecoveryBattle:
            case eBattleItem.CandyRecoveryLobby:
            case eBattleItem.CandyPower:
            case eBattleItem.CandyCriChance:
            case eBattleItem.CandyCriRatio:
            case eBattleItem.CandyLootRatio:
                if (Candy.Value >= goldCost)
                {
                    BattleFuncLevel[type].Value++;
                    Candy.Value -= goldCost;
                    GameHost.GameDB.ReloadStatusValues();
                    GameHost.TryLootEquipItem(4);
                }
                break;
        }
    }

    /// <summary>
    /// Collects every invention type that is already at max level; RequestInventPickUp passes this
    /// list to SelectRandomInventItem.
    /// </summary>
    public static List<eInvent> GetInventExceptPickList()
    {
        List<eInvent> filteredList = new List<eInvent>();
        foreach (eInvent type in Enum.GetValues(typeof(eInvent)))
        {
            if (GameHost.GameDB.IsInventMaxLevel(type))
                filteredList.Add(type);
        }
        return filteredList;
    }

    /// <summary>
    /// Checks Candy before picking. With too little Candy, or when the selector returns null,
    /// isSuccess is false and no Candy is spent. A successful pick raises that invention's level
    /// and stamps it with the current time for GetInventListTimeOrder. It sets isFirstPick when the
    /// new level is 1, meaning the type was at 0 before.
    /// </summary>
    public static void RequestInventPickUp(out bool isSuccess, out eInvent? pickedItem, out bool isFirstPick)
    {
        isFirstPick = false;
        int candyCost = GameHost.GameDB.InventPickCost;
        if (Candy.Value < candyCost)
        {
            isSuccess = false;
            pickedItem = null;
            return;
        }

        List<eInvent> filteredList = GetInventExceptPickList();
        pickedItem = GameHost.LobbyRuler.LevelInvent.SelectRandomInventItem(filteredList);
        if (pickedItem != null)
        {
            isSuccess = true;
            eInvent item = (eInvent)pickedItem;
            InventLevel[item].Level++;
            InventLevel[item].Type = item;
            InventLevel[item].LastLevelUpTime = App.Instance.CurrentTime;

            isFirstPick = InventLevel[(eInvent)pickedItem].Level == 1;

            Candy.Value -= candyCost;
            GameHost.GameDB.ReloadStatusValues();
        }
        else
        {
            isSuccess = false;
        }
    }

    /// <summary>
    /// Get invent item list for ordering by time.
    /// only that have one more item.
    /// </summary>
    public static List<eInvent> GetInventListTimeOrder()
    {
        List<eInvent> filteredList = new List<eInvent>();
        foreach (eInvent type in Enum.GetValues(typeof(eInvent)))
        {
            if (InventLevel[type].Level > 0)
                filteredList.Add(type);
        }
        // Sorts in ascending order of last level-up time, so the invention upgraded longest ago
        // comes first.
        filteredList.Sort(delegate(eInvent i1, eInvent i2) { return InventLevel[i1].LastLevelUpTime.CompareTo(InventLevel[i2].LastLevelUpTime); });
        return filteredList;
    }

    /// <summary>
    /// Spends Candy to add one equipment inventory slot; a new player starts with 5 from
    /// SetUserToNewPlayer.
    /// </summary>
    public static void RequestEquipInvenSlotUnlock(out bool isSuccess)
    {
        isSuccess = false;

        int candyCost = GameHost.GameDB.EquipInventoryUnlockCost;

        if (Candy.Value >= candyCost)
        {
            isSuccess = true;

            Candy.Value -= candyCost;
            EquipUnlockInvenSlotCount.Value++;
        }
    }

    /// <summary>
    /// Reads the quest row for the current level. A reward of zero or less returns early without
    /// advancing the level. Otherwise the reward goes to Meat for quests in MeatRewardQuest and to
    /// Candy for the rest. The level then rises by one, so the next call reads the next row.
    /// </summary>
    public static void RequestGetQuestReward(eQuest q)
    {
        int curLevel = QuestLevel[q].Value;
        QuestValueDB dab = GameHost.GameDB.QuestDic[q].Value[curLevel];


        
        int reward = dab.Reward;

        if (reward <= 0)
            return;

        var meatRewardList = GameHost.GameDB.MeatRewardQuest;

        if (meatRewardList.Contains(q))
            Meat.Value += reward;
        else
            Candy.Value += reward;

        QuestLevel[q].Value++;
    }

    /// <summary>
    /// Starts a cooldown by storing now plus its length, then saves at once. The length is the
    /// CoolTimeDic value except for support-fire types, which use a computed value, and EquipCook,
    /// which uses CookTime and records its seconds in EquipLastCookTotalTime. GetRemainCoolTime
    /// later trims any remaining time longer than the CoolTimeDic value back to that value.
    /// </summary>
    public static void SetStartCoolTime(eCoolTime type)
    {
        GameData gameDB = GameHost.GameDB;
        TimeSpan cool = gameDB.CoolTimeDic[type];
        switch (type)
        {
            case eCoolTime.BattleAssistA:
            case eCoolTime.BattleAssistB:
            case eCoolTime.BattleAssistC:
                cool = GameHost.GameDB.GetBattleSupportFireCoolTime(type);
                break;
            case eCoolTime.ADSpeedBuff:
                GameHost.GameDB.SetGameSpeedBuff(false);
                break;
            case eCoolTime.EquipCook:
                cool = GameHost.GameDB.CookTime;
                EquipLastCookTotalTime = cool.TotalSeconds;
                break;


        }

        CoolTimeFinishDic[type] = App.CurrentTime + cool;
        SaveAllData();
    }
    public static bool IsUnderCoolTime(eCoolTime type)
    {
        return GetRemainCoolTime(type) > TimeSpan.Zero;
    }
    /// <summary>
    /// Remaining time is the finish time minus now, and it goes negative once that time has passed.
    /// If it exceeds the configured maximum, the stored finish time is reset to now plus the
    /// maximum: with a 60 s maximum and a finish 100 s ahead, it becomes 60 s ahead. A read can
    /// therefore rewrite CoolTimeFinishDic.
    /// </summary>
    public static TimeSpan GetRemainCoolTime(eCoolTime type)
    {
        DateTime utcTimeNow = App.Instance.CurrentTime;
        var remainCool = CoolTimeFinishDic[type] - utcTimeNow;
        GameData gameDB = GameHost.GameDB;
        var maxCool = gameDB.CoolTimeDic[type];

        if (remainCool.TotalSeconds > maxCool.TotalSeconds)
        {
            CoolTimeFinishDic[type] = App.CurrentTime + maxCool;
            remainCool = CoolTimeFinishDic[type] - utcTimeNow;
        }

        return remainCool;
    }
    /// <summary>
    /// Gives progress as a fraction that runs from 0 at the start toward 1 at the finish: a 60 s
    /// maximum with 15 s left gives 0.75. After the finish the remaining time is negative, so the
    /// value rises above 1.
    /// </summary>
    public static float GetRemainCoolTimeRate(eCoolTime type)
    {
        TimeSpan maxCool = GameHost.GameDB.CoolTimeDic[type];
        TimeSpan remainCool = GetRemainCoolTime(type);
        float t = 1f - (float)(remainCool.TotalSeconds / maxCool.TotalSeconds);
        return t;
    }

    public static bool IsRemainShopSpeedBuff()
    {
        return GetRemainShopSpeedBuffTime() > TimeSpan.Zero;
    }
    /// <summary>
    /// Thirty days of remaining buff counts as full.
    /// </summary>
    public static bool IsMaxShopSpeedBuff()
    {
        return GetRemainShopSpeedBuffTime() >= TimeSpan.FromDays(30.0);
    }
    /// <summary>
    /// The result is negative once the buff has ended, or while ShopSpeedBuffFinishTime still holds
    /// its default value.
    /// </summary>
    public static TimeSpan GetRemainShopSpeedBuffTime()
    {
        DateTime finishTime = ShopSpeedBuffFinishTime;
        DateTime utcTimeNow = App.Instance.CurrentTime;
        TimeSpan remainTime = finishTime - utcTimeNow;
        return remainTime;
    }
    /// <summary>
    /// Spends Candy for the row's MeatCount plus BonusCount: a MeatCount of 10 with a bonus of 2
    /// adds 12 Meat.
    /// </summary>
    public static void RequestShopBuyMeat(string itemID, out bool isSuccess)
    {
        isSuccess = false;
        ShopDB targetDB = GameHost.GameDB.ShopDic[itemID];
        int price = targetDB.Price;
        if (Candy.Value >= price)
        {
            isSuccess = true;
            int meatCount = targetDB.MeatCount;
            meatCount += targetDB.BonusCount;
            Meat.Value += meatCount;
            Candy.Value -= price;
        }
    }
    /// <summary>
    /// The price comes from the shop row, but the Gold amount comes from GetRelevantShopGold rather
    /// than from the row.
    /// </summary>
    public static void RequestShopBuyGold(string itemID, out bool isSuccess)
    {
        isSuccess = false;
        int price = GameHost.GameDB.ShopDic[itemID].Price;
        if (Candy.Value >= price)
        {
            isSuccess = true;
            Int64 gold = GameHost.GameDB.GetRelevantShopGold();
            Gold.Value += gold;
            Candy.Value -= price;
        }
    }
    /// <summary>
    /// The row's Time is in days. An active buff is extended from its current end; an expired one
    /// restarts from now, so time that has already passed is not counted. SetGameSpeedBuff is
    /// called only on the restart path.
    /// </summary>
    public static void RequestShopBuySpeedBuff(string itemID, out bool isSuccess)
    {
        isSuccess = false;
        ShopDB targetDB = GameHost.GameDB.ShopDic[itemID];
        int price = targetDB.Price;
        if (Candy.Value >= price)
        {
            isSuccess = true;
            if (IsRemainShopSpeedBuff())
                ShopSpeedBuffFinishTime += TimeSpan.FromDays(targetDB.Time);
            else
            {
                ShopSpeedBuffFinishTime = global::App.Instance.CurrentTime;
                ShopSpeedBuffFinishTime += TimeSpan.FromDays(targetDB.Time);
                GameHost.GameDB.SetGameSpeedBuff(false);
            }
            Candy.Value -= price;
        }
    }

    /// <summary>
    /// Grants creator stacks for the span the app was away, taken from App.LeaveTime.
    /// </summary>
    public static void AddBeastStackForSleepTime()
    {
        TimeSpan leaveTime = App.Instance.LeaveTime;
        AddBeastStackForTime(leaveTime);
    }
    public static void AddBeastStackForTime(TimeSpan duration)
    {
        // Grants one stack per CreatorTime seconds. Convert.ToInt32 rounds to the nearest whole
        // number, with halves going to the even one, instead of truncating: 150 s at 60 s each
        // gives 2, and 170 s gives 3.
        int t = Convert.ToInt32(duration.TotalSeconds / GameHost.GameDB.CreatorTime);
        AddBeastStack(t);
    }
    /// <summary>
    /// Adds to the stack and caps it at CreatorMaxStack, so any surplus is lost.
    /// </summary>
    public static void AddBeastStack(int count = 1)
    {
        CreatorStack.Value += count;
        CreatorStack.Value = CreatorStack.Value < GameHost.GameDB.CreatorMaxStack ? CreatorStack.Value : GameHost.GameDB.CreatorMaxStack;
    }
}
