/*
 * Tests that a save survives a restart. Each test sets up player state and writes a save, then
 * calls Fresh.Restart with the name of its _Restarted half, which boots with keepSave: true and
 * checks every value. The first test saves through SaveAllData. The second writes the plain JSON
 * from SaveLoad_Ver_0_001.Save straight under SAVE_KEY, so the loader must accept an unencrypted
 * save.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using Xunit;

/// <summary>
/// The save the jobs write (UserProperty.SaveAllData) and the load at the next start
/// (UserProperty.LoadUserProperty): a restart gives back the same player.
/// </summary>
public class SaveRuleTests
{
    [Fact]
    public void ARestartGivesBackTheSavedPlayer()
    {
        if (Fresh.Run()) return;

        TestGame.BootToTitle();
        int beast = GameHost.GameDB.BeastKeyIDList[0];
        // Five billion pays for the level-up. Four billion, set afterwards, is above int.MaxValue,
        // so the reload shows whether the gold is kept as a 64-bit value.
        UserProperty.Gold.Value = 5000000000;
        bool levelled;
        UserProperty.RequestBeastLevelUp(beast, out levelled);
        Assert.True(levelled);
        UserProperty.Gold.Value = 4000000000;
        UserProperty.Candy.Value = 42;
        UserProperty.Meat.Value = 7;
        UserProperty.CreatorStack.Value = 9;
        UserProperty.LobbyFuncLevel[eLobbyStatus.CreatorTime].Value = 3;
        UserProperty.Tutorial = 2000;
        // Each argument is checked field by field after the reload: serial 11, locked, stamina 80,
        // grid 2,3.
        BeastData inLobby = new BeastData(beast, 11, true, 80f);
        inLobby.SetGrid(2, 3);
        UserProperty.BeastInLobby.Add(inLobby);
        // A won boss battle marks its stage cleared (GameHost.updateStageNumber).
        UserProperty.CurrentStage.Value = 100;
        UserProperty.MaxClearStage.Value = 100;
        UserProperty.BossClearInfos.Find(info => info.Stage == 100).IsClear = true;
        UserProperty.SaveAllData();

        Fresh.Restart(nameof(ARestartGivesBackTheSavedPlayer_Restarted));
    }

    public void ARestartGivesBackTheSavedPlayer_Restarted()
    {
        TestGame.BootToTitle(keepSave: true);

        int beast = GameHost.GameDB.BeastKeyIDList[0];
        Assert.Equal(4000000000, UserProperty.Gold.Value);
        Assert.Equal(42, UserProperty.Candy.Value);
        Assert.Equal(7, UserProperty.Meat.Value);
        Assert.Equal(9, UserProperty.CreatorStack.Value);
        Assert.Equal(3, UserProperty.LobbyFuncLevel[eLobbyStatus.CreatorTime].Value);
        Assert.Equal(2000, UserProperty.Tutorial);
        Assert.Equal(2, UserProperty.BeastLevel[beast].Value);
        // One level-up request leaves both this beast ID and the next one at level 2 after the
        // reload.
        Assert.Equal(2, UserProperty.BeastLevel[beast + 1].Value);
        BeastData loaded = Assert.Single(UserProperty.BeastInLobby);
        Assert.Equal((beast, 11UL, true, 80f, 2, 3), (loaded.ID, loaded.Serial, loaded.IsLock, loaded.Stamina, loaded.GridX, loaded.GridY));
        Assert.Equal(100, UserProperty.CurrentStage.Value);
        Assert.True(UserProperty.BossClearInfos.Find(info => info.Stage == 100).IsClear);
        // Stage 100 comes back with its boss marked cleared, and IsBossStage reads false.
        Assert.False(UserProperty.IsBossStage);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void ASaveKeptAsPlainJsonLoads()
    {
        if (Fresh.Run()) return;

        TestGame.BootToTitle();
        UserProperty.Gold.Value = 777;
        UserProperty.CurrentStage.Value = 12;
        // The save's own content, as SaveData makes it before it is encrypted.
        Dictionary<UserProperty.eDataKey, object> save = new Dictionary<UserProperty.eDataKey, object>();
        new SaveLoad_Ver_0_001().Save(save);
        // Serialized with MiniJSON and stored unencrypted; PlayerPrefs.Save writes it out before
        // the restart.
        PlayerPrefs.SetString(UserProperty.SAVE_KEY, Json.Serialize(save));
        PlayerPrefs.Save();

        Fresh.Restart(nameof(ASaveKeptAsPlainJsonLoads_Restarted));
    }

    public void ASaveKeptAsPlainJsonLoads_Restarted()
    {
        TestGame.BootToTitle(keepSave: true);

        Assert.Equal(777, UserProperty.Gold.Value);
        Assert.Equal(12, UserProperty.CurrentStage.Value);
        Assert.Empty(StandIn.Exceptions);
    }
}
