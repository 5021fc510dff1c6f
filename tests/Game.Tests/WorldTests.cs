using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Title to world and the jobs that hang on the world being current: the save on
/// backgrounding (27), the offline reward (28), the tutorial (30), the back key and backgrounding
/// (31) and the lobby tabs and locks (34).
/// </summary>
public class WorldTests
{
    // The world's music still plays seconds after the title's music faded out.
    [Fact]
    public void StartLoadsTheWorldWithLobbyAndBattleBuilt()
    {
        if (Fresh.Run()) return;
        Scene_World world = WorldScene.BootToWorld();

        Assert.Equal(eScene.World, App.Instance.CurrentScene);
        Assert.Same(world, GameHost.Bind);
        Assert.Equal(5, world.Lobby.LaneSlots.Count);
        int beasts = App.Instance.BeastElements.KeyIDList.Count;
        Assert.Equal(beasts, GameHost.LobbyRuler.LevelBeast.ItemDic.Count);
        Assert.Equal(beasts, GameHost.LobbyRuler.BookBeast.ItemDic.Count);
        Assert.True(GameHost.IsInitialized);
        Assert.NotEmpty(GameHost.BattleWreckGenerator.GenerateWrecks);
        Assert.Equal(App.Instance.Lang.Gold(UserProperty.Gold.Value), world.Gold.text);
        Assert.True(world.Lobby.MainMenu.IsSelectedTabIndex(0));
        Assert.False(App.Instance.Sound.Fx.Mute);
        StandIn.Frames(5 * 60);
        Assert.True(App.Instance.Sound.Bgm.IsPlaying);
    }

    [Fact]
    public void ReturningAfterAnHourPaysOfflineGoldAndCreatorStacks()
    {
        if (Fresh.Run()) return;
        WorldScene.BootToWorld(atTitle: () =>
        {
            WorldScene.ReturningPlayer();
            Away(70);
        });
        long cap = GameHost.GameDB.GetRelevantShopGold() * 2;

        Assert.Equal(50 + cap, UserProperty.Gold.Value);
        Assert.Equal(GameHost.GameDB.CreatorMaxStack, UserProperty.CreatorStack.Value);
        UIWindowElement popup = App.Instance.UI.PopupWindow;
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal(App.Instance.Lang.Word(88000010), popup.Title.text);
        Assert.True(popup.GoldIcon.activeSelf);

        // Popups asked for meanwhile follow it, each once and in turn; the data error one retries.
        bool retried = false;
        PopupMaker.ShowRetryConnectPopup(() => { }, () => { }, true);
        App.Instance.UI.ShowCheckDataPopup(() => retried = true);
        TestGame.Press(popup.RButton);
        string retryTitle = popup.Title.text;
        Assert.Equal(App.Instance.Lang.Word(99000991), retryTitle);
        TestGame.Press(popup.RButton);
        Assert.NotEqual(retryTitle, popup.Title.text);
        TestGame.Press(popup.RButton);
        Assert.True(retried);
        Fresh.Restart(nameof(OfflineGoldWasSaved));
    }

    // The program started again on the same save.
    public void OfflineGoldWasSaved()
    {
        TestGame.BootToTitle(keepSave: true);
        Assert.Equal(50 + GameHost.GameDB.GetRelevantShopGold() * 2, UserProperty.Gold.Value);
    }

    // An absence of ten minutes or less pays no gold, but the creator still stocks up.
    [Fact]
    public void ShortAbsencePaysNoGold()
    {
        if (Fresh.Run()) return;
        WorldScene.BootToWorld(atTitle: () =>
        {
            WorldScene.ReturningPlayer();
            Away(9);
        });

        Assert.Equal(50, UserProperty.Gold.Value);
        Assert.False(App.Instance.UI.PopupWindow.gameObject.activeSelf);
        Assert.True(UserProperty.CreatorStack.Value > 0);
    }

    // A player still in the tutorial gets creator stacks for the time away, but no gold.
    [Fact]
    public void TutorialPlayerGetsStacksButNoOfflineGold()
    {
        if (Fresh.Run()) return;
        WorldScene.BootToWorld(atTitle: () => Away(70));

        Assert.Equal(50, UserProperty.Gold.Value);
        Assert.Equal(GameHost.GameDB.CreatorMaxStack, UserProperty.CreatorStack.Value);
    }

    // Coming back to the world from the background pays the gold and the stacks for the
    // time away.
    [Fact]
    public void WakingUpInTheWorldPaysForTheTimeAway()
    {
        if (Fresh.Run()) return;
        WorldScene.BootToWorld(atTitle: WorldScene.ReturningPlayer);
        StandIn.Pause(true);
        Away(70);

        StandIn.Pause(false);
        StandIn.Frame();

        Assert.Equal(50 + GameHost.GameDB.GetRelevantShopGold() * 2, UserProperty.Gold.Value);
        Assert.Equal(GameHost.GameDB.CreatorMaxStack, UserProperty.CreatorStack.Value);
        Assert.Equal(GameHost.GameDB.CreatorMaxStack.ToString(), WorldScene.Lobby.BeastCreator.StackCount.text);
    }

    // Offline gold pays from the gold-per-minute average; a loaded player's first gold
    // drop is measured from the load, not from the start of the calendar.
    [Fact]
    public void LoadedPlayersFirstGoldDropKeepsTheRate()
    {
        if (Fresh.Run()) return;
        TestGame.BootToTitle();
        WorldScene.ReturningPlayer();
        UserProperty.BeastSlots[0] = new BeastData(GameHost.GameDB.BeastKeyIDList[0], 1, false, 100f);
        UserProperty.BeastGoldPerMinute = 600;
        UserProperty.SaveAllData();
        Fresh.Restart(nameof(FirstGoldDropAfterLoading));
    }

    // The program started again on the same save.
    public void FirstGoldDropAfterLoading()
    {
        WorldScene.BootToWorld(keepSave: true);
        Assert.Equal(600, UserProperty.BeastGoldPerMinute);
        Beast beast = GameHost.BattleBeastGenerator.GenerateBeasts[0];
        Wreck wreck = GameHost.BattleWreckGenerator.GenerateWrecks.Find(w => w.Stat.RemainGold > 0);

        GameHost.RequestReward(new RewardChance(1f, 0f, 0f), beast, wreck, 1000f, wreck.transform.position);

        // The average keeps 0.4 of the old rate and adds 0.6 of this drop's rate; measured over
        // the centuries since year 1, this drop's rate would be nothing.
        Assert.True(UserProperty.BeastGoldPerMinute > 0.4 * 600 + 0.1, "rate fell to " + UserProperty.BeastGoldPerMinute);
    }

    [Fact]
    public void TutorialIntroLeadsToThreeGuidedSummons()
    {
        if (Fresh.Run()) return;
        WorldScene.BootToWorld();
        UITutorial tutorial = WorldScene.Lobby.Tutorial;

        for (int tap = 0; tap < 3; tap++)
        {
            Assert.True(StandIn.RunUntil(() => tutorial.Arrow.gameObject.activeSelf && tutorial.Faker.enabled, TestGame.FrameLimit), "no guide for tap " + tap);
            Assert.Equal((int)eTutorial.LearnCreate, UserProperty.Tutorial);
            tutorial.Faker.onClick.Invoke();
        }

        Assert.True(StandIn.RunUntil(() => UserProperty.Tutorial == (int)eTutorial.LearnUnion, TestGame.FrameLimit));
        Assert.Equal(3, GameHost.LobbyRuler.Babies.Count);
        Assert.Equal(0, UserProperty.CreatorStack.Value);
        Assert.Empty(StandIn.Exceptions);
    }

    // The back key on the lobby tab saves and offers the exit window; a second press closes
    // the window; off the lobby tab the back key only returns to it.
    [Fact]
    public void BackKeySavesAndOffersToQuitClosesTheWindowOrReturnsToTheLobbyTab()
    {
        if (Fresh.Run()) return;
        UITabMenu menu = WorldScene.BootToWorld(atTitle: WorldScene.ReturningPlayer).Lobby.MainMenu;
        Assert.Equal(0, App.Instance.RequestWaitBackkey);
        UserProperty.Gold.Value = 777;
        UIWindowElement popup = App.Instance.UI.PopupWindow;

        PressBack();
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal(App.Instance.Lang.Word(99000000), popup.Title.text);

        PressBack();
        Assert.False(popup.gameObject.activeSelf);
        Assert.Empty(App.Instance.BackKeyExecute);

        menu.RequestActiveTab(2);
        PressBack();
        Assert.True(menu.IsSelectedTabIndex(0));
        Assert.False(popup.gameObject.activeSelf);
        Assert.Empty(StandIn.Exceptions);
        Fresh.Restart(nameof(GoldWas777));
    }

    // The program started again on the same save.
    public void GoldWas777()
    {
        TestGame.BootToTitle(keepSave: true);
        Assert.Equal(777, UserProperty.Gold.Value);
    }

    // The back key does nothing while the tutorial runs, and offers to quit on the title.
    [Fact]
    public void BackKeyWaitsOutTheTutorialButWorksOnTheTitle()
    {
        if (Fresh.Run()) return;
        TestGame.BootToTitle();
        PressBack();
        Assert.True(App.Instance.UI.PopupWindow.gameObject.activeSelf);
        Fresh.Restart(nameof(BackKeyIsIgnoredInTheTutorial));
    }

    // A new program with a new player.
    public void BackKeyIsIgnoredInTheTutorial()
    {
        WorldScene.BootToWorld();
        WorldScene.Lobby.MainMenu.RequestActiveTab(2);
        PressBack();
        Assert.True(WorldScene.Lobby.MainMenu.IsSelectedTabIndex(2));
        Assert.False(App.Instance.UI.PopupWindow.gameObject.activeSelf);
    }

    // After loading, each support fire shows once the account level reaches its unlock
    // level.
    [Fact]
    public void SupportFiresShowFromTheirUnlockLevels()
    {
        if (Fresh.Run()) return;
        int level = 0;
        WorldScene.BootToWorld(atTitle: () =>
        {
            WorldScene.ReturningPlayer();
            level = GameHost.GameDB.BattleFuncActiveDic[eBattleItem.GoldSupportPowerB];
            UserProperty.AccountLevel.Value = level;
        });
        var unlocks = GameHost.GameDB.BattleFuncActiveDic;
        Button[] buttons = WorldScene.Battle.UISupportFires.Buttons;

        Assert.Equal(level >= unlocks[eBattleItem.GoldSupportPowerA], buttons[(int)eSupportFire.DropFire].transform.parent.gameObject.activeSelf);
        Assert.True(buttons[(int)eSupportFire.Healer].transform.parent.gameObject.activeSelf);
        Assert.Equal(level >= unlocks[eBattleItem.GoldSupportPowerC], buttons[(int)eSupportFire.Attacker].transform.parent.gameObject.activeSelf);
        Assert.True(level < unlocks[eBattleItem.GoldSupportPowerC], "the attacker should unlock later than the healer");
    }

    // Backgrounding the world pauses it and saves; coming back resumes.
    [Fact]
    public void BackgroundingTheWorldSavesAndPausesUntilResumed()
    {
        if (Fresh.Run()) return;
        WorldScene.BootToWorld(atTitle: WorldScene.ReturningPlayer);
        string saved = PlayerPrefs.GetString(UserProperty.SAVE_KEY, null);
        UserProperty.Gold.Value = 777;

        StandIn.Pause(true);
        Assert.NotEqual(saved, PlayerPrefs.GetString(UserProperty.SAVE_KEY, null));
        Assert.True(App.Instance.IsPaused);
        StandIn.Pause(false);
        Assert.False(App.Instance.IsPaused);
        Assert.Empty(StandIn.Exceptions);
        Fresh.Restart(nameof(GoldWas777));
    }

    // Backgrounding during the tutorial does not save.
    [Fact]
    public void PausingDuringTheTutorialDoesNotSave()
    {
        if (Fresh.Run()) return;
        WorldScene.BootToWorld();
        Assert.True(UserProperty.IsOnTutorial);
        string saved = PlayerPrefs.GetString(UserProperty.SAVE_KEY, null);

        UserProperty.Candy.Value += 7;
        StandIn.Pause(true);

        Assert.Equal(saved, PlayerPrefs.GetString(UserProperty.SAVE_KEY, null));
    }

    // A tab button shows its own panel and hides the others.
    [Fact]
    public void TabButtonSwitchesThePanels()
    {
        if (Fresh.Run()) return;
        UITabMenu menu = WorldScene.BootToWorld().Lobby.MainMenu;

        menu.TabElements[4].Button.onClick.Invoke();

        Assert.True(menu.IsSelectedTabIndex(4));
        for (int i = 0; i < menu.TabElements.Length; i++)
        {
            Assert.Equal(i == 4, menu.TabElements[i].ActiveObjs[0].activeSelf);
        }
        Assert.Equal(menu.TabElements[4].CameraInfo.FarPlane, App.Instance.LobbyCamera.farClipPlane);
    }

    // A lobby button locked below its account level opens once the level-up window closes
    // at that level.
    [Fact]
    public void LockedTabOpensWhenTheAccountReachesItsLevel()
    {
        if (Fresh.Run()) return;
        SubScene_Lobby lobby = WorldScene.BootToWorld().Lobby;
        GameObject equipTab = lobby.MainMenu.TabElements[3].Button.gameObject;
        UILockButton equipLock = lobby.LockButtons[0];
        Assert.False(equipTab.activeSelf);
        Assert.Equal(WorldScene.EquipUnlockLevel.ToString(), equipLock.UnlockGuide.text);
        double exp = 0;
        for (int level = 1; level < WorldScene.EquipUnlockLevel; level++)
        {
            exp += GameHost.GameDB.AccountDic[level].EXP;
        }

        GameHost.AddExp(exp);
        UILevelAccountWindow window = lobby.AccountLevelUp;
        Assert.True(StandIn.RunUntil(() => window.Okay.enabled, TestGame.FrameLimit));
        Assert.False(equipTab.activeSelf);
        while (StandIn.RunUntil(() => window.Okay.enabled && window.IsWindowOpen, 600))
        {
            window.Okay.onClick.Invoke();
            StandIn.Frame();
        }

        Assert.Equal(WorldScene.EquipUnlockLevel, UserProperty.AccountLevel.Value);
        Assert.True(equipTab.activeSelf);
        Assert.False(equipLock.gameObject.activeSelf);
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// The player left the game that many minutes ago, the beasts earning a billion gold a minute,
    /// the creator's stack used up.
    /// </summary>
    private static void Away(int minutes)
    {
        UserProperty.LastSavedTime = App.Instance.CurrentTime - TimeSpan.FromMinutes(minutes);
        UserProperty.BeastGoldPerMinute = 1e9;
        UserProperty.CreatorStack.Value = 0;
    }

    private static void PressBack()
    {
        StandIn.PressKey(KeyCode.Escape);
        StandIn.Frames(3);
    }
}
