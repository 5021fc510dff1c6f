using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The lobby: creating and merging beasts, the auto panels, locking, the battle roster,
/// beast levels, lobby upgrades and the overclock, each started where the player starts it.
/// </summary>
public class LobbyTests
{
    private const int FirstBeast = 1000010;

    [Fact]
    public void TappingTheCreatorSummonsTheFirstBeastFromItsStack()
    {
        if (Fresh.Run()) return;
        BootLobby();
        int stack = UserProperty.CreatorStack.Value;

        BeastSpirit beast = Summon();

        Assert.Equal(GameHost.GameDB.DeafaultNewBeastID, beast.ID);
        Assert.Equal(stack - 1, UserProperty.CreatorStack.Value);
        Assert.Equal((stack - 1).ToString(), WorldScene.Lobby.BeastCreator.StackCount.text);
        Assert.Equal(1UL, UserProperty.BeastSummonCount.Value);
        Assert.Contains(beast.SelfData, UserProperty.BeastInLobby);
        Assert.Equal("1", WorldScene.Lobby.BeastCount.text);
        Assert.Empty(StandIn.Exceptions);
    }

    // With no stack nothing happens; with a full lobby a warning shows and the stack
    // is kept.
    [Fact]
    public void CreatorRefusesWithNoStackOrAFullLobby()
    {
        if (Fresh.Run()) return;
        BootLobby(1, Enumerable.Repeat(FirstBeast, 8).ToArray());
        Assert.Equal(8, GameHost.GameDB.LobbySpace);

        UserProperty.CreatorStack.Value = 0;
        TapCreator();
        Assert.False(SplashShows(51300010));

        UserProperty.CreatorStack.Value = 1;
        TapCreator();
        Assert.True(SplashShows(51300010));

        Assert.Equal(8, GameHost.LobbyRuler.Babies.Count);
        Assert.Equal(1, UserProperty.CreatorStack.Value);
        Assert.Equal(0UL, UserProperty.BeastSummonCount.Value);
    }

    // The creator refills one beast per creator time, up to its maximum.
    [Fact]
    public void CreatorRefillsOneBeastPerPeriodUpToItsMaximum()
    {
        if (Fresh.Run()) return;
        BootLobby();
        int max = GameHost.GameDB.CreatorMaxStack;
        float period = GameHost.GameDB.CreatorTime;
        TapCreator();
        TapCreator();

        StandIn.Frames(Frames(period + 0.5f));
        Assert.Equal(max - 1, UserProperty.CreatorStack.Value);
        StandIn.Frames(Frames(period));
        Assert.Equal(max, UserProperty.CreatorStack.Value);
        StandIn.Frames(Frames(2 * period));
        Assert.Equal(max, UserProperty.CreatorStack.Value);
        Assert.Equal(max.ToString(), WorldScene.Lobby.BeastCreator.StackCount.text);
    }

    [Fact]
    public void DroppingABeastOnItsTwinMergesThemIntoTheNextGrade()
    {
        if (Fresh.Run()) return;
        BootLobby(1, FirstBeast, FirstBeast);
        BeastSpirit picked = GameHost.LobbyRuler.Babies[0];
        long meat = UserProperty.Meat.Value;
        int cost = GameHost.GameDB.GetBeastUnionCost(FirstBeast);

        Drag(picked, GameHost.LobbyRuler.Babies[1]);

        BeastSpirit merged = Assert.Single(GameHost.LobbyRuler.Babies);
        Assert.Equal(FirstBeast + 10, merged.ID);
        Assert.Equal(meat - cost, UserProperty.Meat.Value);
        Assert.True(UserProperty.BeastKnownDic[merged.ID]);
        Assert.Equal(merged.ID, UserProperty.BeastKnownMaxID);
        Assert.Equal(1UL, UserProperty.BeastUnionCount.Value);
        Assert.True(WorldScene.Lobby.NewBeast.IsWindowOpen);
        Assert.Empty(StandIn.Exceptions);
    }

    // A grade whose stage is not cleared yet, or a merge short of meat, is refused with a
    // warning that says why.
    [Fact]
    public void MergeIsRefusedBelowItsStageOrShortOfMeat()
    {
        if (Fresh.Run()) return;
        int second = FirstBeast + 10;
        BootLobby(1, second, second, FirstBeast, FirstBeast);
        GameData db = GameHost.GameDB;
        Assert.True(db.BeastDic[second].UnionableStage > UserProperty.MaxClearStage.Value);
        BeastSpirit[] beasts = GameHost.LobbyRuler.Babies.ToArray();

        Drag(beasts[0], beasts[1]);
        string name = string.Format("<color=#{0}>{1}</color>", ColorUtility.ToHtmlStringRGB(db.GetBeastGradeColor(second)), App.Instance.Lang.Word(second));
        Assert.True(SplashShows(80000030, db.BeastDic[second].UnionableStage, name));

        UserProperty.Meat.Value = db.GetBeastUnionCost(FirstBeast) - 1;
        Drag(beasts[2], beasts[3]);
        Assert.True(SplashShows(80000020, db.GetBeastUnionCost(FirstBeast)));

        Assert.Equal(4, GameHost.LobbyRuler.Babies.Count);
        Assert.Equal(0UL, UserProperty.BeastUnionCount.Value);
    }

    // Auto-merge: once bought it merges a pair on its timer; switched off, the timer holds.
    [Fact]
    public void AutoMergeJoinsTwinsOnItsTimerOnlyWhileSwitchedOn()
    {
        if (Fresh.Run()) return;
        BootLobby(1, FirstBeast, FirstBeast);
        Buy(eLobbyStatus.AutoUnion);
        UIAutoUnion auto = WorldScene.Lobby.AutoUnion;
        float interval = GameHost.GameDB.LobbyStatusDic[eLobbyStatus.AutoUnion];

        TestGame.Press(auto.ActiveButton);
        Assert.False(UserProperty.ActiveAutoUnion);
        StandIn.Frames(Frames(2 * interval));
        Assert.Equal(2, GameHost.LobbyRuler.Babies.Count);

        TestGame.Press(auto.ActiveButton);
        Assert.True(UserProperty.ActiveAutoUnion);
        Assert.True(StandIn.RunUntil(() => GameHost.LobbyRuler.Babies.Count == 1, Frames(2 * interval)));
        Assert.Equal(FirstBeast + 10, GameHost.LobbyRuler.Babies[0].ID);
        Assert.Equal(1UL, UserProperty.BeastUnionCount.Value);
        Assert.Empty(StandIn.Exceptions);
    }

    // Auto-create: once bought, the creator summons on the panel's timer; switched off, the
    // timer holds.
    [Fact]
    public void AutoCreateSummonsOnItsTimerOnlyWhileSwitchedOn()
    {
        if (Fresh.Run()) return;
        BootLobby();
        Buy(eLobbyStatus.AutoCreate);
        UIAutoCreator auto = WorldScene.Lobby.AutoCreator;
        float interval = GameHost.GameDB.LobbyStatusDic[eLobbyStatus.AutoCreate];

        TestGame.Press(auto.ActiveButton);
        Assert.False(UserProperty.ActiveAutoCreate);
        StandIn.Frames(Frames(2 * interval));
        Assert.Empty(GameHost.LobbyRuler.Babies);

        TestGame.Press(auto.ActiveButton);
        Assert.True(StandIn.RunUntil(() => GameHost.LobbyRuler.Babies.Count > 0, Frames(2 * interval)));
        Assert.Equal(FirstBeast, GameHost.LobbyRuler.Babies[0].ID);
        Assert.Equal(1UL, UserProperty.BeastSummonCount.Value);
        Assert.Empty(StandIn.Exceptions);
    }

    // A second's still hold locks a beast, which then never merges; another hold unlocks it.
    [Fact]
    public void HoldingABeastStillLocksItAgainstMergingAndAgainUnlocksIt()
    {
        if (Fresh.Run()) return;
        BootLobby(1, FirstBeast, FirstBeast);
        BeastSpirit beast = GameHost.LobbyRuler.Babies[0];

        Hold(beast);
        Assert.True(beast.SelfData.IsLock);
        Drag(beast, GameHost.LobbyRuler.Babies[1]);
        Assert.Equal(2, GameHost.LobbyRuler.Babies.Count);

        Hold(beast);
        Assert.False(beast.SelfData.IsLock);
        Assert.Empty(StandIn.Exceptions);
    }

    // A beast dropped on a slot goes to battle; two slots swap; an ejected beast comes back
    // to the lobby after its turn in the queue; the last beast in battle is never ejected.
    [Fact]
    public void LaneSlotsTakeSwapAndEjectBeastsButKeepTheLast()
    {
        if (Fresh.Run()) return;
        BootLobby(GameHost.GameDB.LaneSlotUnlockStageDic[1], FirstBeast, FirstBeast);
        UIBeastLaneSlot first = WorldScene.Lobby.LaneSlots[0];
        UIBeastLaneSlot second = WorldScene.Lobby.LaneSlots[1];
        BeastData a = GameHost.LobbyRuler.Babies[0].SelfData;
        BeastData b = GameHost.LobbyRuler.Babies[1].SelfData;

        DropOnSlot(GameHost.LobbyRuler.Babies[0], first);
        DropOnSlot(GameHost.LobbyRuler.Babies[1], second);
        Assert.Same(a, UserProperty.BeastSlots[0]);
        Assert.DoesNotContain(a, UserProperty.BeastInLobby);
        Assert.Contains(GameHost.BattleBeastGenerator.GenerateBeasts, beast => beast.SelfData.Serial == a.Serial);

        SlotDrag(first, second);
        Assert.Same(b, UserProperty.BeastSlots[0]);
        Assert.Same(a, UserProperty.BeastSlots[1]);

        SlotDrag(second, null);
        Assert.False(UserProperty.BeastSlots.ContainsKey(1));
        Assert.True(StandIn.RunUntil(() => UserProperty.BeastInLobby.Contains(a), Frames(5)));

        SlotDrag(first, null);
        Assert.True(first.AlertMask.activeSelf);
        Assert.Same(b, UserProperty.BeastSlots[0]);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void BeastLevelUpSpendsGoldAndEarnsAccountExp()
    {
        if (Fresh.Run()) return;
        BootLobby();
        long cost = GameHost.GameDB.GetBeastLevelUpCost(FirstBeast);
        long gold = UserProperty.Gold.Value;
        double exp = UserProperty.StackedAccountEXP;
        WorldScene.Lobby.MainMenu.RequestActiveTab(2);

        TestGame.Press(GameHost.LobbyRuler.LevelBeast.ItemDic[FirstBeast].LevelUp);

        Assert.Equal(2, UserProperty.BeastLevel[FirstBeast].Value);
        Assert.Equal(2, UserProperty.BeastLevel[FirstBeast + 1].Value);
        Assert.Equal(gold - cost, UserProperty.Gold.Value);
        Assert.Equal(exp + cost, UserProperty.StackedAccountEXP);
        Assert.Equal("2", GameHost.LobbyRuler.LevelBeast.ItemDic[FirstBeast].Level.text);
        Assert.Empty(StandIn.Exceptions);
    }

    // Short of candy the upgrade cannot be pressed; paid, the lobby's space grows and the
    // lobby shows its new limit. No candy opens it at its top level, nor the creator
    // upgrade while its beast is the highest known.
    [Fact]
    public void SpaceUpgradeSpendsCandyAndRaisesTheLobbyLimit()
    {
        if (Fresh.Run()) return;
        BootLobby();
        Button levelUp = GameHost.LobbyRuler.LevelCreate.ItemDic[eLobbyStatus.Space].LevelUp;
        UserProperty.Candy.Value = GameHost.GameDB.GetLobbyStatusLevelUpCost(eLobbyStatus.Space) - 1;
        Assert.False(levelUp.enabled);

        Buy(eLobbyStatus.Space);

        Assert.Equal(1, UserProperty.LobbyFuncLevel[eLobbyStatus.Space].Value);
        Assert.Equal(0, UserProperty.Candy.Value);
        int space = GameHost.GameDB.LobbySpaceDic[1].MaxCount;
        Assert.Equal(space, GameHost.GameDB.LobbySpace);
        Assert.Equal(space.ToString(), WorldScene.Lobby.BeastMaxCount.text);

        Buy(eLobbyStatus.Space);
        Buy(eLobbyStatus.Space);
        UserProperty.AccountLevel.Value = GameHost.GameDB.CreateFuncActiveDic[eLobbyStatus.CreatorUpgrade];
        UserProperty.Candy.Value = 1000;
        TestGame.Click(levelUp);
        TestGame.Click(GameHost.LobbyRuler.LevelCreate.ItemDic[eLobbyStatus.CreatorUpgrade].LevelUp);
        Assert.Equal(3, UserProperty.LobbyFuncLevel[eLobbyStatus.Space].Value);
        Assert.Equal(0, UserProperty.LobbyFuncLevel[eLobbyStatus.CreatorUpgrade].Value);
        Assert.Equal(1000, UserProperty.Candy.Value);
        Assert.Empty(StandIn.Exceptions);
    }

    // The overclock shows only from account level 2000, above the game's top level 999; its
    // handler, pressed all the same, spends the candy and runs a minute of summoning and merging.
    [Fact]
    public void OverclockIsHiddenBelowItsLevelAndItsHandlerBurstsForAMinute()
    {
        if (Fresh.Run()) return;
        BootLobby();
        UILevelCreateItem overclock = GameHost.LobbyRuler.LevelCreate.ItemDic[eLobbyStatus.OverClock];
        UserProperty.AccountLevel.Value = 999;
        UserProperty.Candy.Value = GameHost.GameDB.OverClockCost;
        WorldScene.Lobby.MainMenu.RequestActiveTab(1);
        Assert.False(overclock.gameObject.activeSelf);

        overclock.LevelUp.onClick.Invoke();
        Assert.Equal(0, UserProperty.Candy.Value);
        Assert.Equal(1, UserProperty.OverClockExecuteCount.Value);
        StandIn.Frame();
        Assert.True(SplashShows(50300076));

        StandIn.Frames(Frames(2));
        Assert.True(UserProperty.BeastSummonCount.Value >= 4UL);
        Assert.True(UserProperty.BeastUnionCount.Value >= 1UL);
        Assert.True(StandIn.RunUntil(() => SplashShows(50300077), Frames(60)));
        Assert.Empty(StandIn.Exceptions);
    }

    // The fence runs up from above the tab bar (z) to below the floor's top (w): a beast set
    // inside it rests there, and every point the lobby picks inside it falls inside.
    [Fact]
    public void ABeastInsideTheFenceRestsAndFencePointsFallInside()
    {
        if (Fresh.Run()) return;
        BootLobby(lobby =>
        {
            App.Instance.LobbyCamera.orthographicSize = 20f;
            lobby.Floor.transform.position = new Vector3(0f, 4f, 0f);
            lobby.MainMenuTop.transform.position = new Vector3(0f, -16f, 0f);
        }, 1, FirstBeast);
        Vector4 fence = WorldScene.Lobby.LobbyFence;
        Assert.Equal(-15f, fence.z, 3);
        Assert.Equal(-0.5f, fence.w, 3);
        BeastSpirit beast = GameHost.LobbyRuler.Babies[0];

        beast.transform.position = new Vector3(1f, -3f, 0f);
        beast.SetCurrentState(ePawnState.Lobby_Idle);
        for (int i = 0; i < Frames(5); i++)
        {
            Assert.NotEqual(ePawnState.Lobby_OutFence, beast.CurrentState);
            StandIn.Frame();
        }

        for (int i = 0; i < 200; i++)
        {
            Vector2 pos = WorldScene.Lobby.GetRandomPosInsideFence(3f);
            Assert.InRange(pos.y, fence.z, fence.w);
            Assert.True(WorldScene.Lobby.IsInLobbyFence(pos));
        }
        Assert.Empty(StandIn.Exceptions);
    }

    // ---- the lobby and the player's hands in it ----

    /// <summary>
    /// The lobby of a returning player past the tutorial, who has cleared that stage and whose save
    /// holds those beasts in the lobby. Also gives the scenes what they hold that the lobby jobs read.
    /// </summary>
    internal static void BootLobby(long clearedStage = 1, params int[] savedBeasts)
    {
        BootLobby(null, clearedStage, savedBeasts);
    }

    /// <summary>
    /// The same, with the lobby laid out by layout when its scene is built.
    /// </summary>
    private static void BootLobby(Action<SubScene_Lobby> layout, long clearedStage, params int[] savedBeasts)
    {
        WorldScene.BootToWorld(atTitle: () =>
        {
            WorldScene.ReturningPlayer();
            UserProperty.MaxClearStage.Value = clearedStage;
            foreach (int id in savedBeasts)
            {
                UserProperty.BeastInLobby.Add(new BeastData(id, ++UserProperty.SerialBeast, false, GameHost.GameDB.GetBeastMaxStamina(id)));
            }
            StandIn.SceneBuilt += root =>
            {
                SubScene_Lobby lobby = root.GetComponent<SubScene_Lobby>();
                if (lobby == null)
                {
                    return;
                }
                // A lane slot's entry bar fills an image.
                GameObject fill = new GameObject("Fill");
                fill.transform.SetParent(lobby.LaneSlotSample.BeastEnterIndicator.transform, false);
                lobby.LaneSlotSample.BeastEnterIndicator.fillRect = fill.AddComponent<RectTransform>();
                fill.AddComponent<Image>();
                if (layout != null)
                {
                    layout(lobby);
                }
            };
        });
    }

    private static int Frames(float seconds)
    {
        return (int)Math.Ceiling(seconds * 60f);
    }

    /// <summary>
    /// A tap on the creator, as the event system sends it.
    /// </summary>
    private static void TapCreator()
    {
        EventTrigger creator = WorldScene.Lobby.BeastCreator.GetComponent<EventTrigger>();
        PointerEventData data = new PointerEventData(null);
        creator.OnPointerDown(data);
        creator.OnPointerUp(data);
    }

    /// <summary>
    /// Taps the creator and waits for the cage to land and let the new beast out.
    /// </summary>
    private static BeastSpirit Summon()
    {
        TapCreator();
        BeastSpirit beast = GameHost.LobbyRuler.Babies.Last();
        Assert.True(StandIn.RunUntil(() => beast.gameObject.activeSelf && !beast.SelfData.IsLock, Frames(5)));
        return beast;
    }

    /// <summary>
    /// Picks a beast up, carries it onto another and lets it go. The stand-in has no mouse, so the
    /// beast is put where the finger's drag leaves it.
    /// </summary>
    internal static void Drag(BeastSpirit beast, BeastSpirit onto)
    {
        beast.SendMessage("OnMouseDown");
        beast.transform.position = onto.transform.position;
        beast.SendMessage("OnMouseUp");
        StandIn.Frame();
    }

    /// <summary>
    /// Presses a beast and keeps the finger still a little over a second; Unity sends OnMouseDrag
    /// every frame the press lasts.
    /// </summary>
    private static void Hold(BeastSpirit beast)
    {
        beast.SendMessage("OnMouseDown");
        for (int i = 0; i < Frames(1.2f); i++)
        {
            StandIn.Frame();
            beast.SendMessage("OnMouseDrag");
        }
        beast.SendMessage("OnMouseUp");
        StandIn.Frame();
    }

    /// <summary>
    /// Carries a beast over a lane slot (the slot hears the pointer enter) and lets it go there.
    /// </summary>
    private static void DropOnSlot(BeastSpirit beast, UIBeastLaneSlot slot)
    {
        beast.SendMessage("OnMouseDown");
        slot.GetComponent<EventTrigger>().OnPointerEnter(new PointerEventData(null));
        beast.SendMessage("OnMouseUp");
        StandIn.Frame();
    }

    /// <summary>
    /// Drags a slot's beast off the slot and lets go over another slot, or over none.
    /// </summary>
    private static void SlotDrag(UIBeastLaneSlot from, UIBeastLaneSlot to)
    {
        PointerEventData data = new PointerEventData(null);
        EventTrigger source = from.GetComponent<EventTrigger>();
        source.OnPointerDown(data);
        source.OnPointerExit(data);
        if (to != null)
        {
            to.GetComponent<EventTrigger>().OnPointerEnter(data);
        }
        source.OnPointerUp(data);
        if (to != null)
        {
            to.GetComponent<EventTrigger>().OnPointerExit(data);
        }
        StandIn.Frame();
    }

    /// <summary>
    /// Opens the levels tab at the account level that shows the item, with just its candy, and
    /// presses its level-up.
    /// </summary>
    private static void Buy(eLobbyStatus item)
    {
        UserProperty.AccountLevel.Value = GameHost.GameDB.CreateFuncActiveDic[item];
        UserProperty.Candy.Value = GameHost.GameDB.GetLobbyStatusLevelUpCost(item);
        WorldScene.Lobby.MainMenu.RequestActiveTab(1);
        TestGame.Press(GameHost.LobbyRuler.LevelCreate.ItemDic[item].LevelUp);
    }

    /// <summary>
    /// Whether a splash line on screen reads that text, filled with the arguments.
    /// </summary>
    private static bool SplashShows(int textID, params object[] args)
    {
        string text = string.Format(App.Instance.Lang.Word(textID), args);
        return UnityEngine.Object.FindObjectsOfType<UISplashElement>().Any(e => e.gameObject.activeInHierarchy && e.Text.text == text);
    }
}
