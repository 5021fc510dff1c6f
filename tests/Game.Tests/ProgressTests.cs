using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Battle upgrades, invent, equipment, cooking, account level-up, new-beast window,
/// quest rewards and the beast book, each pressed in the world's lobby.
/// </summary>
public class ProgressTests
{
    /// <summary>
    /// Stand-in seed whose first Random.value (about 0.000003) is under every equipment loot chance.
    /// </summary>
    private const int LootingSeed = 7749;

    private const int TankItem = 1910101;

    /// <summary>
    /// The account level from which equipment drops (the equipment tab opens earlier).
    /// </summary>
    private const int EquipLevel = 20;

    // A gold battle item spends its gold and raises the power; the gold spent in the
    // lobby is account EXP, and the level-up window pays the level's rewards and, closed at level 6,
    // unlocks the drop-fire support with its emphasis effect.
    [Fact]
    public void GoldBattleUpgradeRaisesPowerAndItsGoldLevelsTheAccount()
    {
        if (Fresh.Run()) return;
        WorldScene.BootToWorld(atTitle: () =>
        {
            WorldScene.ReturningPlayer();
            UserProperty.AccountLevel.Value = 5;
            UserProperty.AccountEXP = GameHost.GameDB.AccountDic[5].EXP - 1;
        });
        GameData db = GameHost.GameDB;
        AccountDB sixth = db.AccountDic[6];
        long cost = db.BattleFactorDic[0].Cost;
        UserProperty.Gold.Value = cost + 7;
        double exp = UserProperty.AccountEXP;
        double stacked = UserProperty.StackedAccountEXP;
        long candy = UserProperty.Candy.Value;
        long meat = UserProperty.Meat.Value;
        UILevelAccountWindow window = WorldScene.Lobby.AccountLevelUp;
        OpenTab(1);
        float powerBefore = db.BattleStatusDic[eBattleStatus.Power];

        TestGame.Press(GameHost.LobbyRuler.LevelBattle.ItemDic[eBattleItem.GoldPower].LevelUp);

        Assert.Equal(7, UserProperty.Gold.Value);
        Assert.Equal(1, UserProperty.BattleFuncLevel[eBattleItem.GoldPower].Value);
        Assert.Equal(powerBefore + db.BattleFactorDic[1].AddPower, db.BattleStatusDic[eBattleStatus.Power], 5);
        Assert.Equal(6, UserProperty.AccountLevel.Value);
        Assert.Equal(exp + cost - db.AccountDic[5].EXP, UserProperty.AccountEXP);
        Assert.Equal(stacked + cost, UserProperty.StackedAccountEXP);
        Assert.True(StandIn.RunUntil(() => window.Okay.enabled, TestGame.FrameLimit));
        Assert.Equal("6", window.Level.text);
        Assert.Equal(candy + sixth.CandyReward, UserProperty.Candy.Value);
        Assert.Equal(meat + sixth.MeatReward, UserProperty.Meat.Value);
        Assert.Equal("6", WorldScene.Lobby.Level.text);
        UISupportFires fires = WorldScene.Battle.UISupportFires;
        Assert.False(fires.Buttons[0].transform.parent.gameObject.activeSelf);
        TestGame.Press(window.Okay);
        Assert.False(window.IsWindowOpen);
        Assert.Equal(1, UserProperty.BattleFuncLevel[eBattleItem.GoldSupportPowerA].Value);
        Assert.True(fires.Buttons[0].transform.parent.gameObject.activeSelf);
        Assert.True(fires.EmphasisFX[0].GetComponent<ParticleSystem>().isPlaying);
        Assert.Empty(StandIn.Exceptions);
    }

    // A candy item is priced by the gem table and paid in candy; short of it, it cannot be
    // pressed. Held, it takes one level, as a tap.
    [Fact]
    public void CandyBattleUpgradePaysCandyOnlyWhenItCovers()
    {
        if (Fresh.Run()) return;
        BootLobby(150);
        GameData db = GameHost.GameDB;
        Assert.Equal(150, db.BattleFuncActiveDic[eBattleItem.CandyPower]);
        long cost = db.BattleFactorGemDic[0].Cost;
        long gold = UserProperty.Gold.Value;
        Button levelUp = GameHost.LobbyRuler.LevelBattle.ItemDic[eBattleItem.CandyPower].LevelUp;
        OpenTab(1);

        UserProperty.Candy.Value = cost - 1;
        Assert.False(levelUp.enabled);

        UserProperty.Candy.Value = cost;
        TestGame.Press(levelUp);

        Assert.Equal(0, UserProperty.Candy.Value);
        Assert.Equal(gold, UserProperty.Gold.Value);
        Assert.Equal(1, UserProperty.BattleFuncLevel[eBattleItem.CandyPower].Value);
        Assert.Equal(db.BattleFactorGemDic[1].AddPower, db.BattleStatusDic[eBattleStatus.Power], 5);

        UserProperty.Candy.Value = db.BattleFactorGemDic[1].Cost + db.BattleFactorGemDic[2].Cost;
        Hold(GameHost.LobbyRuler.LevelBattle.ItemDic[eBattleItem.CandyPower]);
        Assert.Equal(2, UserProperty.BattleFuncLevel[eBattleItem.CandyPower].Value);
        Assert.Equal(db.BattleFactorGemDic[2].Cost, UserProperty.Candy.Value);

        // At the table's top level the button stays off whatever the candy.
        TestGame.Press(levelUp);
        UserProperty.Candy.Value = 1000;
        Assert.True(db.IsBattleItemMaxLevel(eBattleItem.CandyPower));
        Assert.False(levelUp.enabled);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void InventPicksOneResearchForFiftyCandy()
    {
        if (Fresh.Run()) return;
        BootLobby(1);
        UserProperty.Candy.Value = GameHost.GameDB.InventPickCost;
        OpenTab(1);

        TestGame.Press(WorldScene.Lobby.LevelInventBind.InventButton);

        Assert.Equal(0, UserProperty.Candy.Value);
        eInvent picked = Assert.Single(UserProperty.InventLevel, p => p.Value.Level > 0).Key;
        Assert.Equal(1, UserProperty.InventLevel[picked].Level);
        Assert.Empty(StandIn.Exceptions);
    }

    // Loot, then drag from the inventory onto a set slot, where the item works for its role.
    [Fact]
    public void LootedEquipmentIsEquippedByDragging()
    {
        if (Fresh.Run()) return;
        BootLobby(EquipLevel);
        UIEquip equip = GameHost.LobbyRuler.EquipMaster;
        OpenTab(3);

        UnityEngine.Random.InitState(LootingSeed);
        GameHost.TryLootEquipItem(2);

        EquipData item = Assert.Single(UserProperty.EquipList);
        Assert.Equal(1, item.Place);
        Assert.Equal(1UL, UserProperty.EquipLootCount.Value);
        int beast = GameHost.GameDB.BeastDic.First(p => p.Value.Role == item.Role).Key;
        eStat stat;
        float bonus = GameHost.GameDB.EquipItemDic[item.ID].GetStatValue(item.Level, out stat);
        Assert.Equal(0f, GameHost.GameDB.GetBeastEquipValue(beast, stat));

        Drag(equip.InvenSlotDic[1], equip.SetSlotDic[101]);

        Assert.Equal(101, item.Place);
        Assert.Equal(bonus, GameHost.GameDB.GetBeastEquipValue(beast, stat));
        Assert.Empty(StandIn.Exceptions);
    }

    // An item dropped on the trash slot goes once the popup is confirmed.
    [Fact]
    public void ItemDroppedInTrashIsThrownAwayOnConfirm()
    {
        if (Fresh.Run()) return;
        BootLobby(EquipLevel);
        UIEquip equip = GameHost.LobbyRuler.EquipMaster;
        OpenTab(3);
        GameHost.LobbyRuler.LootEquipItem(5, TankItem);

        Drag(equip.InvenSlotDic[1], equip.TrashSlot);
        Assert.Equal(444, UserProperty.EquipList[0].Place);
        TestGame.Press(App.Instance.UI.PopupWindow.LButton);

        Assert.Empty(UserProperty.EquipList);
        Assert.Empty(StandIn.Exceptions);
    }

    // The next locked inventory slot opens for 300 candy.
    [Fact]
    public void LockedInventorySlotOpensForCandy()
    {
        if (Fresh.Run()) return;
        BootLobby(EquipLevel);
        UIEquip equip = GameHost.LobbyRuler.EquipMaster;
        OpenTab(3);
        int next = UserProperty.EquipUnlockInvenSlotCount.Value + 1;
        UIEquipInventorySlot slot = equip.InvenSlotDic[next];
        Assert.True(slot.IsLocked);
        UserProperty.Candy.Value = GameHost.GameDB.EquipInventoryUnlockCost;

        TestGame.Press(slot.UnlockButton);

        Assert.Equal(next, UserProperty.EquipUnlockInvenSlotCount.Value);
        Assert.Equal(0, UserProperty.Candy.Value);
        Assert.False(slot.IsLocked);
        Assert.Empty(StandIn.Exceptions);
    }

    // Two of one item cook into one with both levels, finished at once with candy, then
    // picked out into the inventory.
    [Fact]
    public void CookedItemIsQuickFinishedWithCandyAndPickedOut()
    {
        if (Fresh.Run()) return;
        UIEquipMicrowaveButton microwave = StartCooking(2, 3);
        Assert.Equal(UIEquipMicrowaveButton.MachineState.Cooking, microwave.CurrentState);
        Assert.True(UserProperty.IsUnderCoolTime(eCoolTime.EquipCook));

        UserProperty.Candy.Value = 300;
        TestGame.Press(microwave.Button);
        TestGame.Press(App.Instance.UI.PopupWindow.RButton);
        Assert.Equal(0, UserProperty.Candy.Value);
        Assert.Equal(UIEquipMicrowaveButton.MachineState.Finished, microwave.CurrentState);

        TestGame.Press(microwave.Button);

        EquipData cooked = Assert.Single(UserProperty.EquipList);
        Assert.Equal(TankItem, cooked.ID);
        Assert.Equal(5, cooked.Level);
        Assert.Equal(1, cooked.Place);
        Assert.Equal(1UL, UserProperty.EquipCookCount.Value);
        Assert.Empty(StandIn.Exceptions);
    }

    // Back on the start popup starts nothing; stopping a cook ends the cool time. Both
    // leave the ingredients in the microwave.
    [Fact]
    public void StoppedCookKeepsTheIngredients()
    {
        if (Fresh.Run()) return;
        UIEquipMicrowaveButton microwave = StartCooking(1, 1, backFirst: true);

        TestGame.Press(microwave.Button);
        TestGame.Press(App.Instance.UI.PopupWindow.LButton);
        TestGame.Press(App.Instance.UI.PopupWindow.LButton);

        Assert.False(UserProperty.IsUnderCoolTime(eCoolTime.EquipCook));
        Assert.Equal(UIEquipMicrowaveButton.MachineState.Ready, microwave.CurrentState);
        Assert.Equal(new[] { 801, 802 }, UserProperty.EquipList.Select(i => i.Place).OrderBy(p => p));
        Assert.Equal(0UL, UserProperty.EquipCookCount.Value);
        Assert.Empty(StandIn.Exceptions);
    }

    // Two items of one role but of different kinds are not "the same type", so the
    // result is another item, not the better one a level up.
    [Fact]
    public void CookingTwoKindsOfOneRoleGivesAnotherItem()
    {
        if (Fresh.Run()) return;
        const int otherKind = 1910401;
        BootLobby(EquipLevel);
        Assert.Equal(GameHost.GameDB.EquipItemDic[TankItem].Role, GameHost.GameDB.EquipItemDic[otherKind].Role);
        Assert.NotEqual(EquipData.GetType(TankItem), EquipData.GetType(otherKind));
        UserProperty.EquipList.Add(new EquipData(TankItem, 3, 801));
        UserProperty.EquipList.Add(new EquipData(otherKind, 2, 802));

        GameHost.LobbyRuler.EquipMaster.RequestPrepareCookedItem();

        EquipData cooked = Assert.Single(UserProperty.EquipList);
        Assert.Equal(800, cooked.Place);
        Assert.DoesNotContain(cooked.ID, new[] { TankItem, otherKind });
        Assert.Empty(StandIn.Exceptions);
    }

    // Two items of one kind and role, of different grades, cook into the better one a level
    // up.
    [Fact]
    public void CookingOneKindOfOneRoleRaisesTheBetterItem()
    {
        if (Fresh.Run()) return;
        const int shell = 1910201, armor = 1920201;
        BootLobby(EquipLevel);
        UserProperty.EquipList.Add(new EquipData(shell, 4, 801));
        UserProperty.EquipList.Add(new EquipData(armor, 2, 802));

        GameHost.LobbyRuler.EquipMaster.RequestPrepareCookedItem();

        EquipData cooked = Assert.Single(UserProperty.EquipList);
        Assert.Equal((armor, 3, 800), (cooked.ID, cooked.Level, cooked.Place));
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void NewBeastWindowPaysFirstUnionCandy()
    {
        if (Fresh.Run()) return;
        BootLobby(1);
        int beast = 1000011;
        long candy = UserProperty.Candy.Value;
        UINewBeastWindow window = WorldScene.Lobby.NewBeast;

        GameHost.LobbyRuler.EnqueueNewBeast(beast);

        Assert.True(StandIn.RunUntil(() => window.Okay.enabled, TestGame.FrameLimit));
        int reward = GameHost.GameDB.BeastDic[beast].FirstUnionReward;
        Assert.Equal(candy + reward, UserProperty.Candy.Value);
        Assert.Equal(reward.ToString(), window.Candy.text);
        TestGame.Press(window.Okay);
        Assert.False(window.IsWindowOpen);
        Assert.Empty(StandIn.Exceptions);
    }

    // A finished quest pays its row's reward in candy and moves to its next level; the
    // new-beast quest pays meat instead; the beast-space quest (from account level 4) has help.
    [Fact]
    public void FinishedQuestsPayTheirRewardsAndMoveToTheNextLevel()
    {
        if (Fresh.Run()) return;
        BootLobby(4);
        GameData db = GameHost.GameDB;
        Assert.Equal(3, db.QuestActiveDic[eQuest.CreateBeast]);
        Assert.Equal(3, db.QuestActiveDic[eQuest.NewBeast]);
        QuestDB create = db.QuestDic[eQuest.CreateBeast];
        QuestDB newBeast = db.QuestDic[eQuest.NewBeast];
        UserProperty.BeastSummonCount.Value = (ulong)create.Value[0].Factor;
        UserProperty.BeastKnownDic[1000011] = true;
        long candy = UserProperty.Candy.Value;
        long meat = UserProperty.Meat.Value;
        GameHost.LobbyRuler.QuestMaster.ReloadInfo();
        OpenTab(4);
        UIQuestItem item = GameHost.LobbyRuler.QuestMaster.ItemDic[eQuest.CreateBeast];

        TestGame.Press(item.GetButton);
        Assert.Equal(candy + create.Value[0].Reward, UserProperty.Candy.Value);
        Assert.Equal(1, UserProperty.QuestLevel[eQuest.CreateBeast].Value);
        Assert.False(item.GetButton.enabled);

        candy = UserProperty.Candy.Value;
        TestGame.Press(GameHost.LobbyRuler.QuestMaster.ItemDic[eQuest.NewBeast].GetButton);
        Assert.Equal(meat + newBeast.Value[0].Reward, UserProperty.Meat.Value);
        Assert.Equal(candy, UserProperty.Candy.Value);

        TestGame.Press(GameHost.LobbyRuler.QuestMaster.ItemDic[eQuest.BeastSpace].HelpButton.GetComponent<Button>());
        Assert.Equal(App.Instance.Lang.Word(50609112), WorldScene.Lobby.HelpWindow.Content.GetComponent<Text>().text);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void BookSetRewardIsPaidOnceBothBeastsAreKnown()
    {
        if (Fresh.Run()) return;
        BootLobby(1);
        UIBookBeastReward reward = GameHost.LobbyRuler.BookBeast.RewardButtonDic[1000010];
        UserProperty.BeastKnownDic[1000011] = true;
        long candy = UserProperty.Candy.Value;
        GameHost.LobbyRuler.BookBeast.ReloadInfo();

        TestGame.Press(reward.GetButton);

        Assert.Equal(candy + GameHost.GameDB.BeastSetReward[1000010], UserProperty.Candy.Value);
        Assert.True(UserProperty.BeastBookRewardPayRecord[1000010]);
        Assert.False(reward.gameObject.activeSelf);
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// The lobby of a player past the tutorial at that account level, owning those items.
    /// </summary>
    private static void BootLobby(int level, params EquipData[] items)
    {
        WorldScene.BootToWorld(atTitle: () =>
        {
            WorldScene.ReturningPlayer();
            UserProperty.AccountLevel.Value = level;
            UserProperty.EquipList.AddRange(items);
        });
    }

    /// <summary>
    /// The equipment tab of a player owning two tank items of those levels in the microwave, the
    /// cooking started with its button and confirmed in the popup; the microwave. With backFirst the
    /// popup is first dismissed with the back key, which must leave the microwave ready.
    /// </summary>
    private static UIEquipMicrowaveButton StartCooking(int firstLevel, int secondLevel, bool backFirst = false)
    {
        BootLobby(EquipLevel, new EquipData(TankItem, firstLevel, 801), new EquipData(TankItem, secondLevel, 802));
        UIEquipMicrowaveButton microwave = GameHost.LobbyRuler.EquipMaster.MicrowaveButton;
        OpenTab(3);
        TestGame.Press(microwave.Button);
        if (backFirst)
        {
            StandIn.PressKey(KeyCode.Escape);
            StandIn.Frames(3);
            Assert.Equal(UIEquipMicrowaveButton.MachineState.Ready, microwave.CurrentState);
            Assert.Equal(2, UserProperty.EquipList.Count);
            TestGame.Press(microwave.Button);
        }
        TestGame.Press(App.Instance.UI.PopupWindow.RButton);
        return microwave;
    }

    /// <summary>
    /// Chooses a tab of the lobby's main menu.
    /// </summary>
    private static void OpenTab(int index)
    {
        TestGame.Press(WorldScene.Lobby.MainMenu.GetButtonIndex(index));
    }

    /// <summary>
    /// A finger held two seconds on a row's level-up button and lifted there: the row's triggers hear
    /// the press and the release, the button the tap.
    /// </summary>
    private static void Hold(UILevelItem row)
    {
        PointerEventData data = new PointerEventData(null);
        EventTrigger[] triggers = row.GetComponentsInChildren<EventTrigger>();
        foreach (EventTrigger trigger in triggers)
        {
            trigger.OnPointerDown(data);
        }
        StandIn.Frames(120);
        foreach (EventTrigger trigger in triggers)
        {
            trigger.OnPointerUp(data);
        }
        TestGame.Click(row.LevelUp);
    }

    /// <summary>
    /// A finger drags the item of one equipment slot onto another, with the events the event system
    /// sends: down and begin-drag on the first slot, enter on the second, up on the first.
    /// </summary>
    private static void Drag(UIEquipSlot from, UIEquipSlot to)
    {
        PointerEventData data = new PointerEventData(null);
        EventTrigger source = from.GetComponent<EventTrigger>();
        source.OnPointerDown(data);
        source.OnBeginDrag(data);
        source.OnPointerExit(data);
        to.GetComponent<EventTrigger>().OnPointerEnter(data);
        source.OnPointerUp(data);
        source.OnEndDrag(data);
    }
}
