using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The battle: beasts in the lane slots fight the stages by themselves, the support-fire buttons,
/// the supply box and the game speed with its buff icons.
/// </summary>
public class BattleTests
{
    [Fact]
    public void BeastsClearTheStageAndTheNextOneIsSaved()
    {
        if (Fresh.Run()) return;
        Battlefield.Enter();

        // The beasts walk up, their attack clips hit, the wreck falls and the stage changes.
        Assert.True(StandIn.RunUntil(() => UserProperty.CurrentStage.Value == 2, TestGame.FrameLimit), "the stage was never cleared");
        Assert.True(Battlefield.RunUntilCurtainOpens());

        Assert.Equal(1, UserProperty.MaxClearStage.Value);
        Assert.True(GameHost.BattleWreckGenerator.GenerateWrecks.Single().IsWreckAlive());
        Assert.Empty(StandIn.Exceptions);
        Fresh.Restart(nameof(BeastsClearTheStageAndTheNextOneIsSaved_Restarted));
    }

    public void BeastsClearTheStageAndTheNextOneIsSaved_Restarted()
    {
        TestGame.BootToTitle(keepSave: true);

        Assert.Equal(2, UserProperty.CurrentStage.Value);
        Assert.Equal(1, UserProperty.MaxClearStage.Value);
    }

    [Fact]
    public void LosingTheLastBeastSendsTheStageBack()
    {
        if (Fresh.Run()) return;
        Battlefield.Enter(stage: 45);

        // The troops' fire knocks out one beast: the other fights on.
        Beast[] beasts = GameHost.BattleBeastGenerator.GenerateBeasts.ToArray();
        Assert.True(StandIn.RunUntil(() => beasts.Any(beast => beast.CurrentState == ePawnState.Battle_Escape), TestGame.FrameLimit), "the troops never knocked out a beast");
        Assert.Equal(45, UserProperty.CurrentStage.Value);

        Assert.True(StandIn.RunUntil(() => UserProperty.CurrentStage.Value == 44, TestGame.FrameLimit), "the stage never went back");
        Assert.True(Battlefield.RunUntilCurtainOpens());
        Assert.Equal(44, UserProperty.MaxClearStage.Value);
        Assert.Empty(StandIn.Exceptions);
    }

    // The battle's props: they stand in the battle zone once the world loads; a ground beast's step
    // bursts those in its reach, a flyer's in the same reach leaves them standing.
    [Fact]
    public void AGroundBeastBurstsThePropsInItsReachAndAFlyerDoesNot()
    {
        if (Fresh.Run()) return;
        Battlefield.Enter(stage: 12, beasts: new[] { 1000010, 1000030 });
        Prob[] props = GameHost.BattleProbGenerator.GenerateProbs.ToArray();
        Assert.NotEmpty(props);
        Beast[] beasts = GameHost.BattleBeastGenerator.GenerateBeasts.ToArray();
        float reach = props[0].transform.position.x;

        beasts.Single(beast => beast.Stat.Role == eBeastRole.Fly).OnStepLand(reach);
        StandIn.Frames(30);
        Assert.All(props, prop => Assert.False(prop.IsDestroyed));

        beasts.Single(beast => beast.Stat.Role == eBeastRole.Tank).OnStepLand(reach);
        StandIn.Frames(30);
        Assert.All(props, prop =>
        {
            Assert.True(prop.IsDestroyed);
            Assert.False(prop.PivotObj.activeSelf);
            Assert.True(prop.DebrisObj.activeSelf);
            Assert.Contains(prop.DebrisObj.GetComponent<SpriteRenderer>().sprite, App.Instance.FXElements.ProbDebris);
        });
        Assert.Empty(GameHost.BattleProbGenerator.GenerateProbs);
        Assert.Empty(StandIn.Exceptions);
    }

    // Two long-range beasts of different looks in the lanes: each one's shots keep its own
    // projectile and hit sounds.
    [Fact]
    public void BeastsOfOneRoleKeepTheirOwnProjectilesAndHitSounds()
    {
        if (Fresh.Run()) return;
        Battlefield.Enter(beasts: new[] { 1000040, 1000110 });
        ProjectilePlayerElements projectiles = App.Instance.ProjectilePlayerElements;
        Beast[] beasts = GameHost.BattleBeastGenerator.GenerateBeasts.ToArray();

        Assert.Equal(new[] { projectiles.ProjectilePlayer_Beast_Long_Fire, projectiles.ProjectilePlayer_Beast_Long_Wind }, beasts.Select(beast => beast.ProjectilePool.ProjectileRes.ProjectilePrefab));
        Assert.All(beasts, beast => Assert.Equal(GameHost.BeastSound.GetNormalAttackHitSFXName(beast.Stat.ID), beast.ProjectilePool.ProjectileRes.SoundFileNames));
    }

    [Fact]
    public void ClearingTheBossStagesMarksTheirBossesCleared()
    {
        if (Fresh.Run()) return;
        clearBossStage(100);
        // On another copy of the game, the stage-200 boss with its flying escorts.
        Fresh.Restart(nameof(ClearingTheBossStagesMarksTheirBossesCleared_200));
    }

    public void ClearingTheBossStagesMarksTheirBossesCleared_200()
    {
        clearBossStage(200);
        // And on a third, the stage-400 boss with its launchers.
        Fresh.Restart(nameof(ClearingTheBossStagesMarksTheirBossesCleared_400));
    }

    public void ClearingTheBossStagesMarksTheirBossesCleared_400()
    {
        clearBossStage(400);
    }

    private static void clearBossStage(long stage)
    {
        Battlefield.Enter(stage: stage);
        Assert.True(UserProperty.IsBossStage);
        Assert.Contains(GameHost.BattleWreckGenerator.GenerateWrecks, wreck => wreck is Boss);
        Assert.NotEmpty(GameHost.BattleTroopGenerator.GenerateTroops);

        // Hits that bring down every wreck and the boss; the fireworks go off as the beasts pass,
        // and the next stage opens.
        foreach (Wreck wreck in GameHost.BattleWreckGenerator.GenerateWrecks.ToArray())
        {
            GameHost.SendDamageToWreck(wreck, wreck.transform.position, wreck.Stat.HP * wreck.Stat.Def * 2f);
        }

        Assert.True(StandIn.RunUntil(() => UserProperty.CurrentStage.Value == stage + 1, TestGame.FrameLimit), "the boss stage was never cleared");
        Assert.True(Battlefield.RunUntilCurtainOpens());
        Assert.True(UserProperty.BossClearInfos.Find(info => info.Stage == stage).IsClear);
        Assert.Equal(stage, UserProperty.MaxClearStage.Value);
        Assert.Empty(StandIn.Exceptions);
    }

    // The battle with skills: beasts at the skill use level go into Battle_Skill, fire their skill at
    // the skill clip's event and fight on once the clip ends: a fist that hits the wreck, a heal
    // on the way, an attack buff.
    [Fact]
    public void BeastsAtSkillLevelFireTheirSkillsAndFightOn()
    {
        if (Fresh.Run()) return;
        // Stage 41's troops let the beasts live for some stages and its wrecks take the fist's
        // blows a while; with this seed each beast fires its skill in that time.
        Battlefield.Enter(stage: 41, beastLevel: 100, atTitle: () => UnityEngine.Random.InitState(6), beasts: new[] { 1000010, 1000030, 1000040 });
        Beast[] beasts = GameHost.BattleBeastGenerator.GenerateBeasts.ToArray();
        Beast fist = beasts.Single(beast => beast.Stat.ID == 1000010);
        Beast healer = beasts.Single(beast => beast.Stat.ID == 1000030);
        Beast buffed = beasts.Single(beast => beast.Stat.ID == 1000040);
        Assert.True(UserProperty.IsSkillUseLevel(fist.Stat.ID));

        // What each had as its skill fired and once it had acted, and the state it then went to; a
        // firing cut short by the stage's end, a fist whose wreck the others bring down first, or a
        // heal with a troop hit landing in between, is watched again at the next one. (The troops'
        // fire hurts the healer; unhurt, it walks on without its skill.)
        Wreck target = null;
        string hitFX = App.Instance.FXElements.WreckDamagedByBeastSkillFX.name;
        FXDeactiveSelf[] hitsBefore = null;
        Func<Beast, float> reading = beast => beast == healer ? beast.Stat.Stamina : beast == fist ? target.Stat.HP : beast.GetAttackPower();
        var before = new Dictionary<Beast, float>();
        var after = new Dictionary<Beast, float>();
        var next = new Dictionary<Beast, ePawnState>();
        foreach (Beast beast in beasts)
        {
            beast.OnChangeState.Subscribe(state =>
            {
                if (state == ePawnState.Battle_Skill && !before.ContainsKey(beast))
                {
                    target = beast == fist ? beast.TargetWreck : target;
                    hitsBefore = beast == healer ? Battlefield.TroopHits() : hitsBefore;
                    before[beast] = reading(beast);
                }
                else if (before.ContainsKey(beast) && !next.ContainsKey(beast) && state == ePawnState.Battle_Spawn)
                {
                    before.Remove(beast);
                    after.Remove(beast);
                }
                else if (before.ContainsKey(beast) && !next.ContainsKey(beast))
                {
                    next[beast] = state;
                }
            });
        }
        Assert.True(StandIn.RunUntil(() =>
        {
            foreach (Beast beast in before.Keys.Except(after.Keys).Where(beast => beast == buffed || !beast.Skill.IsSkillOn).ToArray())
            {
                if (beast == fist && (before[beast] == 0f || !UnityEngine.Object.FindObjectsOfType<FXDestroySelf>().Any(fx => fx.name.StartsWith(hitFX)))
                    || beast == healer && Battlefield.TroopHits().Except(hitsBefore).Any())
                {
                    before.Remove(beast);
                    next.Remove(beast);
                    continue;
                }
                after[beast] = reading(beast);
            }
            return after.Count == beasts.Length && next.Count == beasts.Length;
        }, 90000), "not every beast fired its skill and fought on");

        // Back to attacking (or, the wreck down meanwhile, on past it), or walking on.
        ePawnState[] fighting = { ePawnState.Battle_Attack, ePawnState.Battle_AfterAttack, ePawnState.Battle_Idle };
        Assert.Equal(Math.Min(before[healer] + healer.Stat.MaxStamina * healer.Skill.Attribute.Constant, healer.Stat.MaxStamina), after[healer], 3);
        Assert.Equal(ePawnState.Battle_Move, next[healer]);
        Assert.Equal(buffed.Stat.Power * buffed.Skill.Attribute.Constant, after[buffed]);
        Assert.Contains(next[buffed], fighting);
        Assert.True(after[fist] < before[fist], "the fist missed the wreck");
        Assert.Contains(next[fist], fighting);
        Assert.Empty(StandIn.Exceptions);
    }

    // Whole-team buffs: while one is on, every beast takes the value of the beast that fired it,
    // whatever its own skill: the attack buff in its attack power, the gold buff in its hit gold.
    [Fact]
    public void WholeTeamBuffsGiveEveryBeastTheValueOfTheBeastThatFiredThem()
    {
        if (Fresh.Run()) return;
        Battlefield.Enter(stage: 41, beastLevel: 100, atTitle: () => UnityEngine.Random.InitState(1), beasts: new[] { 1000171, 1000051, 1000030 });
        Beast[] beasts = GameHost.BattleBeastGenerator.GenerateBeasts.ToArray();
        Beast attackBuffer = beasts.Single(beast => beast.Stat.ID == 1000171);
        Beast goldBuffer = beasts.Single(beast => beast.Stat.ID == 1000051);
        Beast partner = beasts.Single(beast => beast.Stat.ID == 1000030);
        BattleBuffInfos buffs = GameHost.BattleBuffInfos;

        float attack = 0f;
        long gold = 0L;
        double raw = 0d;
        bool isBuffed = false;
        Assert.True(StandIn.RunUntil(() =>
        {
            if (buffs.IsOnOffensePowerUpWhole && attack == 0f)
            {
                attack = partner.GetAttackPower();
            }
            Wreck wreck = GameHost.BattleWreckGenerator.GenerateWrecks.FirstOrDefault(each => each.Stat.RemainGold > each.Stat.GoldPerDamage * 2000f);
            if (buffs.IsOnAttackGoldUpWhole && gold == 0L && wreck != null)
            {
                raw = wreck.Stat.GoldPerDamage * 1000f;
                gold = GameHost.GameDB.GetBeastHitLootGold(partner, wreck, 1000f, out isBuffed);
            }
            return attack != 0f && gold != 0L;
        }, 90000), "the buffs were never both fired");

        Assert.Equal(partner.Stat.Power * attackBuffer.Skill.Attribute.Constant, attack);
        Assert.True(isBuffed);
        Assert.Equal(Convert.ToInt64(raw * (partner.Stat.GoldLootRate + goldBuffer.Skill.Attribute.Constant)), gold);
        Assert.Empty(StandIn.Exceptions);
    }

    // The support buttons of a player who unlocked them on the level-up windows: the drop
    // fire damages the wreck it lands on, the healer flyer's shots heal a hurt beast, the attacker
    // flies in; each button then cools down.
    [Fact]
    public void SupportFireButtonsActAndCoolDown()
    {
        if (Fresh.Run()) return;
        // Stage 51's troops hurt the beast in front on its way to the first wreck, which at level 99
        // (below the skill level) it lives through; with this seed a healer's shot lands on it.
        Battlefield.Enter(stage: 51, level: 35, beastLevel: 99, atTitle: () =>
        {
            UnityEngine.Random.InitState(1);
            foreach (eBattleItem power in new[] { eBattleItem.GoldSupportPowerA, eBattleItem.GoldSupportPowerB, eBattleItem.GoldSupportPowerC })
            {
                UserProperty.BattleFuncLevel[power].Value = 1;
            }
            // As the load of a save holding them works them in.
            GameHost.GameDB.ReloadStatusValues();
        });
        SubScene_Battle battle = WorldScene.Battle;
        Button[] buttons = battle.UISupportFires.Buttons;
        Assert.All(buttons, button => Assert.True(button.gameObject.activeInHierarchy));
        Beast[] beasts = GameHost.BattleBeastGenerator.GenerateBeasts.ToArray();
        Wreck[] wrecks = GameHost.BattleWreckGenerator.GenerateWrecks.ToArray();

        // Pressed as the beasts reach the first wreck, with the camera on it.
        Assert.True(StandIn.RunUntil(() => beasts[0].TargetWreck != null, TestGame.FrameLimit));
        foreach (Button button in buttons)
        {
            button.onClick.Invoke();
        }
        // From then on, each frame's stamina readings up to the first rise, one with a troop hit
        // landing in the same frame left unread.
        var stamina = beasts.ToDictionary(beast => beast, beast => beast.Stat.Stamina);
        FXDeactiveSelf[] hits = Battlefield.TroopHits();
        Beast healed = null;
        float healedTo = 0f;
        Func<bool> healing = () =>
        {
            if (healed == null && !Battlefield.TroopHits().Except(hits).Any())
            {
                healed = beasts.FirstOrDefault(beast => beast.Stat.Stamina > stamina[beast]);
                healedTo = healed != null ? healed.Stat.Stamina : 0f;
            }
            if (healed == null)
            {
                stamina = beasts.ToDictionary(beast => beast, beast => beast.Stat.Stamina);
                hits = Battlefield.TroopHits();
            }
            return healed != null;
        };
        string dropFireName = App.Instance.ProjectilePlayerElements.ProjectilePlayer_SupportFire_DropFire.name;
        ProjectilePlayer dropFire = UnityEngine.Object.FindObjectsOfType<ProjectilePlayer>().Single(projectile => projectile.name.StartsWith(dropFireName));

        // The drop fire's blast takes the support power's damage off the wreck it lands on.
        float hp = 0f;
        Assert.True(StandIn.RunUntil(() =>
        {
            healing();
            if (dropFire.ProjectileObj.activeSelf)
            {
                hp = wrecks.Sum(wreck => wreck.Stat.HP);
            }
            return !dropFire.ProjectileObj.activeSelf;
        }, 600), "the drop fire never landed");
        float damage = GameHost.GameDB.BattleFactorDic[1].AddSupportPowerA / wrecks[0].Stat.Def;
        Assert.InRange(hp - wrecks.Sum(wreck => wreck.Stat.HP), damage * 0.875f, damage * 1.125f);
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<SupportFireBattler>().Length);
        Assert.True(battle.BuffIconHandler.BuffIconObjs[(int)eBuffIconType.SupportFire_Healer].activeSelf);
        Assert.True(battle.BuffIconHandler.BuffIconObjs[(int)eBuffIconType.SupportFire_Attacker].activeSelf);
        Assert.Equal(3, UserProperty.UseSupportFireCount.Value);
        Assert.InRange(UserProperty.GetRemainCoolTime(eCoolTime.BattleAssistA).TotalMinutes, 9.9, 10);
        Assert.InRange(UserProperty.GetRemainCoolTime(eCoolTime.BattleAssistB).TotalMinutes, 29.9, 30);
        Assert.InRange(UserProperty.GetRemainCoolTime(eCoolTime.BattleAssistC).TotalMinutes, 29.9, 30);

        // A healer's shot heals half a hurt beast's stamina, at most to full.
        Assert.True(StandIn.RunUntil(healing, 1200), "no beast was healed");
        Assert.Equal(Math.Min(stamina[healed] + healed.Stat.MaxStamina * 0.5f, healed.Stat.MaxStamina), healedTo, 2);

        // Cooling down, the buttons do nothing.
        buttons[0].onClick.Invoke();
        Assert.Equal(3, UserProperty.UseSupportFireCount.Value);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void ACooldownRunningAtTheStartGoesOnFromWhereItWas()
    {
        if (Fresh.Run()) return;
        Battlefield.Enter(level: 35, atTitle: () =>
        {
            UserProperty.CoolTimeFinishDic[eCoolTime.BattleAssistA] = App.Instance.CurrentTime + TimeSpan.FromMinutes(5);
        });

        Assert.InRange(UserProperty.GetRemainCoolTime(eCoolTime.BattleAssistA).TotalMinutes, 4.9, 5);
        WorldScene.Battle.UISupportFires.Buttons[0].onClick.Invoke();
        Assert.Equal(0, UserProperty.UseSupportFireCount.Value);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void TappingTheSupplyBoxGrantsItsGold()
    {
        if (Fresh.Run()) return;
        Battlefield.Enter(stage: 2);
        // With this seed the box shows and holds gold.
        BattleSupplyBox box = Battlefield.FlyInSupplyBox(20);
        long crackGold = GameHost.BattleWreckGenerator.GetCrackTotalGoldByWreck();
        long gold = UserProperty.Gold.Value;

        Battlefield.Tap(box);
        Assert.Equal(eSupplyBoxState.Touched, box.SupplyBoxState);
        Assert.True(StandIn.RunUntil(() => GameHost.GoldCoinPool.ActiveCount == 0, 900), "the coins never landed");

        // Two to four times the stage's gold, shared out over 8 coins.
        long[] boxGold = new long[] { 2, 3, 4 }.Select(times => times * crackGold / 8 * 8).ToArray();
        Assert.Contains(UserProperty.Gold.Value - gold, boxGold);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void WithoutANetworkTheAdBoxGivesItsOtherItem()
    {
        if (Fresh.Run()) return;
        Battlefield.Enter(stage: 2);
        // With this seed the box shows and offers candy for an ad, its other item being a speed-up.
        BattleSupplyBox box = Battlefield.FlyInSupplyBox(150);
        StandIn.Internet = NetworkReachability.NotReachable;

        Battlefield.Tap(box);

        Assert.Equal(eSupplyBoxState.Touched, box.SupplyBoxState);
        Assert.Equal(1.3f, Time.timeScale, 5);
        Assert.False(GameHost.GameDB.IsOpenedSupplyBoxAdsPopup);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void SpeedBuffsAddUpAndTheSupplyBoxOneEndsAfterFiveStages()
    {
        if (Fresh.Run()) return;
        Battlefield.Enter();
        SubScene_Battle battle = WorldScene.Battle;
        GameObject icon = battle.BuffIconHandler.BuffIconObjs[(int)eBuffIconType.SupplyBoxSpeedUp];
        GameHost.SpeedUpBeastBySupplyBox();

        for (int stage = 2; stage <= 6; stage++)
        {
            Assert.Equal(1.3f, Time.timeScale, 5);
            Assert.True(icon.activeSelf);
            GameHost.StageChanger.WaitStageChange(true, 0f);
            Assert.True(Battlefield.RunUntilCurtainOpens());
        }

        Assert.Equal(1f, Time.timeScale);
        Assert.False(icon.activeSelf);

        // A shop speed buff, then the supply box's speed-up on top of it.
        UIShopGamePart shop = GameHost.LobbyRuler.ShopGamePart;
        string speedBuff = shop.SpeedItemDic.Keys.First();
        UserProperty.Candy.Value = GameHost.GameDB.ShopDic[speedBuff].Price;
        shop.BuySpeedBuff(shop.SpeedItemDic[speedBuff]);
        Assert.Equal(1.5f, Time.timeScale);
        Assert.Equal("x2", battle.SpeedUpIconHandler.SpeedUpBuffIconObj.GetComponentInChildren<Text>().text);

        GameHost.SpeedUpBeastBySupplyBox();
        Assert.Equal(1.8f, Time.timeScale, 5);
        Assert.True(icon.activeSelf);
        Assert.Empty(StandIn.Exceptions);
    }
}

/// <summary>
/// The world with a player past the tutorial, two beasts of the first kind (or the beasts given, at
/// the level given) in the first lane slots, and the battle's art as its scenes and prefabs hold
/// it: an orthographic battle camera 45 units wide (sized from the lobby camera's 40, beyond a
/// troop's 33.5-unit reach), the stage curtain's sprite, fireworks on the boss maps, the beasts'
/// attack and skill clips and the healer flyer's attack clip with their events, and the beasts'
/// normal, the fist skill's and the support fire's projectiles with the move, judge and perform
/// parts that make a hit.
/// </summary>
public static class Battlefield
{
    public static void Enter(long stage = 1, int level = 1, Action atTitle = null, int beastLevel = 0, params int[] beasts)
    {
        WorldScene.BootToWorld(atTitle: () =>
        {
            App.Instance.BattleCamera.orthographic = true;
            App.Instance.LobbyCamera.orthographicSize = 40f;
            UserProperty.Tutorial = 2000;
            UserProperty.CurrentStage.Value = stage;
            UserProperty.MaxClearStage.Value = Math.Max(1, stage - 1);
            UserProperty.AccountLevel.Value = level;
            UserProperty.StackedAccountEXP = 1000;
            if (beasts.Length == 0)
            {
                beasts = new[] { GameHost.GameDB.BeastKeyIDList[0], GameHost.GameDB.BeastKeyIDList[0] };
            }
            for (int slot = 0; slot < beasts.Length; slot++)
            {
                UserProperty.BeastLevel[beasts[slot]].Value = beastLevel;
                UserProperty.BeastSlots.Add(slot, new BeastData(beasts[slot], ++UserProperty.SerialBeast, false, GameHost.GameDB.GetBeastMaxStamina(beasts[slot])));
            }
            if (atTitle != null)
            {
                atTitle();
            }
            StandIn.SceneBuilt += dress;
        });
    }

    /// <summary>
    /// The hit effects of the troops' shots that have landed on beasts, still showing.
    /// </summary>
    public static FXDeactiveSelf[] TroopHits()
    {
        string hitFX = App.Instance.FXElements.BeastDamagedFX.name;
        return UnityEngine.Object.FindObjectsOfType<FXDeactiveSelf>().Where(fx => fx.name.StartsWith(hitFX)).ToArray();
    }

    /// <summary>
    /// Runs frames until the stage-change curtain has closed and opened again.
    /// </summary>
    public static bool RunUntilCurtainOpens()
    {
        GameObject curtain = WorldScene.Battle.CurtainFx.gameObject;
        return StandIn.RunUntil(() => curtain.activeSelf, 600) && StandIn.RunUntil(() => !curtain.activeSelf, 600);
    }

    /// <summary>
    /// The next stage's supply box (PrepareSupplyBox, as a stage change runs it), rolled with that
    /// seed, once it has flown in.
    /// </summary>
    public static BattleSupplyBox FlyInSupplyBox(int seed)
    {
        UnityEngine.Random.InitState(seed);
        GameHost.BattelSupplyBoxGenerator.PrepareSupplyBox();
        BattleSupplyBox box = UnityEngine.Object.FindObjectOfType<BattleSupplyBox>();
        Assert.True(StandIn.RunUntil(() => box.SupplyBoxState == eSupplyBoxState.Active, 600), "the box never flew in");
        return box;
    }

    /// <summary>
    /// A finger taps the box on screen; two frames pass.
    /// </summary>
    public static void Tap(BattleSupplyBox box)
    {
        StandIn.Tap(App.Instance.BattleCamera.WorldToScreenPoint(box.transform.position));
        StandIn.Frames(2);
    }

    private static void dress(GameObject root)
    {
        if (root.name != "SubScene_Battle")
        {
            return;
        }
        SubScene_Battle battle = root.GetComponent<SubScene_Battle>();
        battle.CurtainFx.gameObject.AddComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0f);

        foreach (MapElements.MapSet boss in App.Instance.MapElements.BossMapSets)
        {
            BossClearFXHandler fireworks = boss.MapPrefab.AddComponent<BossClearFXHandler>();
            fireworks.SkyFireWork = child(boss.MapPrefab, "SkyFireWork", 0f);
            fireworks.LandFireWorks = new[] { child(boss.MapPrefab, "LandFireWork1", 10f), child(boss.MapPrefab, "LandFireWork2", 20f) };
        }

        // The stage-400 boss fires from six launchers on it, two a floor.
        GameObject tower = GameHost.GameDB.BossDic[4102301];
        tower.AddComponent<BossFireSpawn>().BindFireSpawns = Enumerable.Range(0, 6).Select(launcher => child(tower, "Launcher" + launcher, 0f).transform).ToList();

        ProjectilePlayerElements projectiles = App.Instance.ProjectilePlayerElements;
        GameObject melee = projectile(projectiles.ProjectilePlayer_Beast_TankerAndClose);
        melee.AddComponent<ProjectileMove_NoMove>();
        melee.AddComponent<ProjectileJudge_DirectTargetWreck>();
        melee.AddComponent<ProjectilePerform_OneShotDamageByBeastNormalAttack>();
        foreach (ProjectilePlayer player in new[] { projectiles.ProjectilePlayer_Beast_Fly_Poison, projectiles.ProjectilePlayer_Beast_Long_Fire })
        {
            GameObject shot = projectile(player);
            shot.AddComponent<ProjectileMove_StraightLine>();
            shot.AddComponent<ProjectileJudge_TargetPositionX>();
            shot.AddComponent<ProjectilePerform_OneShotDamageByBeastNormalAttack>();
        }
        GameObject fist = projectile(projectiles.ProjectilePlayer_Skill_StrongFist);
        fist.AddComponent<ProjectileMove_StraightLine>();
        fist.AddComponent<ProjectileJudge_TargetPositionX>();
        fist.AddComponent<ProjectilePerform_OneShotDamage>();
        GameObject missile = projectile(projectiles.ProjectilePlayer_Troop_Missile);
        missile.AddComponent<ProjectileMove_Parabolic>();
        missile.AddComponent<ProjectileJudge_InBeastCollider>();
        missile.AddComponent<ProjectilePerform_OneShotDamageToBeast>();
        GameObject dropFire = projectile(projectiles.ProjectilePlayer_SupportFire_DropFire);
        dropFire.AddComponent<ProjectileMove_Homing>();
        dropFire.AddComponent<ProjectileJudge_TargetPositionY>();
        dropFire.AddComponent<ProjectilePerform_OneShotDamageInRangeByDropFire>();
        GameObject heal = projectile(projectiles.ProjectilePlayer_SupportFire_Healer);
        heal.AddComponent<ProjectileMove_Homing>();
        heal.AddComponent<ProjectileJudge_TargetPositionY>();
        heal.AddComponent<ProjectilePerform_OneShotHealInRange>();

        // The healer flyer shoots from its contact point at its Attack_1 clip's event.
        SupportFireBattler healer = App.Instance.FXElements.SupportFireFlyHealer;
        healer.AttackContactor = child(healer.gameObject, "AttackContactor", 0.5f).transform;
        clip(healer.GetComponent<Animator>(), "Attack_1", "OnShootProjectile");

        // A beast's attack clips raise their hit events; its skill clip raises the skill's start
        // and reports its end.
        BeastElements beasts = App.Instance.BeastElements;
        foreach (int id in beasts.KeyIDList)
        {
            GameObject prefab = beasts.GetBattlePrefab(id);
            Animator animator = prefab.GetComponent<Animator>();
            clip(animator, "Attack_1", "Attack1HitEvent");
            clip(animator, "Attack_2", "Attack2HitEvent");
            clip(animator, "Skill_A", "SkillStartEvent1");
            StandIn.AddAnimatorBehaviour(animator, ScriptableObject.CreateInstance<SkillFinishAniStateBehaviour>(), "Skill_A");
            foreach (SpriteRenderer sprite in prefab.GetComponentsInChildren<SpriteRenderer>(true))
            {
                sprite.sharedMaterial = new Material(Shader.Find("Sprites/Default"));
            }
        }
    }

    /// <summary>
    /// A clip of half a second, played on its trigger, going back to Idle, whose animation event
    /// calls that method on the animator's object.
    /// </summary>
    private static void clip(Animator animator, string state, string function)
    {
        StandIn.DefineAnimatorState(animator, state, 0.5f, "Idle", state);
        ClipEvent clipEvent = ScriptableObject.CreateInstance<ClipEvent>();
        clipEvent.Function = function;
        StandIn.AddAnimatorBehaviour(animator, clipEvent, state);
    }

    private static GameObject projectile(ProjectilePlayer player)
    {
        player.FX = player.gameObject.AddComponent<ParticleSystem>();
        player.ProjectileObj = child(player.gameObject, "Projectile", 0f);
        return player.gameObject;
    }

    private static GameObject child(GameObject parent, string name, float x)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, 0f, 0f);
        return go;
    }

    /// <summary>
    /// A clip's animation event: as the clip plays, the engine calls the named method on the
    /// animator's object.
    /// </summary>
    public class ClipEvent : StateMachineBehaviour
    {
        public string Function;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.SendMessage(Function);
        }
    }
}
