/*
 * Acts as a static hub between the scene and the battle modules: it holds the object pools and
 * module instances, wires them together, and routes damage, rewards, stage changes and account
 * experience through them. Setup follows a fixed order: SetBind supplies the scene, Initialize
 * reads Bind.Battle and the camera components and builds the pools, InitializeSubscribes registers
 * stage-clear listeners that use objects assigned in Initialize, and InitializeBattle prepares the
 * current stage. CheckStageChange passes a finished fight to StageChanger.WaitStageChange.
 * StageChange and StageChangeByCheat update the stage number, refresh the UI and period index, and
 * then run a curtain whose first callback broadcasts stage clear and saves data. The
 * isStageChanging flag, shared with the curtain's completion callback, blocks a second change
 * until the first one finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// 게임 내부 시스템을 제어하는 중계 클래스
/// </summary>
static public class GameHost
{
    #region 오브젝트 컨트롤 코디

    /// <summary>
    /// Taken from Bind.Battle in Initialize, so it stays null until SetBind and Initialize have
    /// both run.
    /// </summary>
    public static StageChanger StageChanger;
    public static TroopCoroutineProxy troopCorProxy;

    /// <summary>
    /// Set by StageChange and StageChangeByCheat, and cleared only in the completion callback
    /// passed to StageChanger.OnStageChangingCurtain, so change requests that arrive while the
    /// curtain runs are dropped.
    /// </summary>
    private static bool isStageChanging = false;
    /// <summary>
    /// These camera components are fetched from App.Instance.BattleCamera in Initialize and later
    /// subscribed to the stage-clear broadcast.
    /// </summary>
    static private BattleCameraDirector battleCamDirector;
    static private BattleCameraZoomInOut battleCamZoomInOut;
    #endregion

    #region 오브젝트 풀
    /// <summary>
    /// Pools are created and assigned in InitializeItemPool, so every pool field is null until
    /// Initialize has run.
    /// </summary>
    public static GoldCoinPool GoldCoinPool;
    public static CandyPool CandyPool;
    public static MeatPool MeatPool;

    public static DeactiveFXPool BeastLockFXPool;
    public static DeactiveFXPool BeastUnlockFXPool;
    public static DeactiveFXPool BuildingDmgFXPool;
    public static DeactiveFXPool BuildingDeathSmallFXPool;
    public static DeactiveFXPool WreckDeathLargeFXPool;
    public static DeactiveFXPool WreckDamagedByBuildingTypePool;
    public static DeactiveFXPool WreckDamagedByRockTypePool;
    public static DeactiveFXPool BeastDmgFXPool;
    public static DeactiveFXPool BeastDmgExpFXPool;
    public static DeactiveFXPool TownBreakFXPool;
    public static DeactiveFXPool BeastStepFXPool;

    public static DeactiveFXPool Troop_GroundShootFXPool;
    public static DeactiveFXPool Troop_FlyShootFXPool;
    public static DeactiveFXPool TroopFireLocusFXPool;
    public static DeactiveFXPool TroopFlyingDeathFXPool;

    public static DeactiveFXPool TroopMissileShootFXPool;
    public static ProjectilePool Troop_MissileProjectilePool;

    public static DeactiveFXPool SupportFireHealInRageFXPool;
    public static DeactiveFXPool BeastProjectileDropFXPool;

    public static DeactiveFXPool UnionNormalFXPool;
    public static DeactiveFXPool UnionMutantFXPool;
    public static DeactiveFXPool UnionOverFXPool;
    public static DeactiveFXPool_AutoUnion UnionAutoFXPool;

    public static BeastCagePool BeastUncageFXPool;
    #endregion

    #region 싱글톤 모듈 화
    public static GameData GameDB = new GameData();
    public static readonly GameScreen GameScreen = new GameScreen();
    public static readonly LobbyRuler LobbyRuler = new LobbyRuler();
    public static readonly BattleLaneHandler BattleLaneHandler = new BattleLaneHandler();
    public static readonly BattleBeastGenerator BattleBeastGenerator = new BattleBeastGenerator();
    public static readonly BattleBeastScaler BattleBeastScaler = new BattleBeastScaler();
    public static readonly BattleWreckGenerator BattleWreckGenerator = new BattleWreckGenerator();
    public static readonly BattleBossGenerator BattleBossGenerator = new BattleBossGenerator();
    public static readonly BattleTroopGenerator BattleTroopGenerator = new BattleTroopGenerator();
    public static readonly BattleProbGenerator BattleProbGenerator = new BattleProbGenerator();
    public static readonly BattleMapGenerator BattleMapGenerator = new BattleMapGenerator();
    public static readonly BattleSupplyBoxGenerator BattelSupplyBoxGenerator = new BattleSupplyBoxGenerator();
    public static readonly SupportFireHandler SupportFireHandler = new SupportFireHandler();
    public static readonly MapMultiScrollHandler MapMultiScrollHandler = new MapMultiScrollHandler();
    public static readonly BattleSkillTrySpotGenerator SkillTrySpotGenerator = new BattleSkillTrySpotGenerator();
    public static readonly BattleBuffInfos BattleBuffInfos = new BattleBuffInfos();
    public static readonly BehaviorScore BehaviorScore = new BehaviorScore();
    public static readonly ProjectileResFactory ProjectileResFactory = new ProjectileResFactory();
    //싱글톤으로 모듈화 시키지 못한 객체들
    static public BeastSound BeastSound = new BeastSound();
    #endregion

    public static bool IsInitialized { get; private set; } = false;

    public static Scene_World Bind { get; private set; } = null;

    public static readonly int STAGE_PERIOD = 10; // 10스테이지 단위.
    /// <summary>
    /// Holds values 1 to STAGE_PERIOD, never 0; see updateStagePeriodIndex for the mapping.
    /// </summary>
    public static int StagePeriodIndex { get; private set; } = 0; // 10스테이지 단위에서의 인덱스.
    /// <summary>
    /// Raised inside the curtain's pre-setting callback during a stage change, before user data is
    /// saved.
    /// </summary>
    static private Broadcaster.MIC onStageClearMIC = new Broadcaster.MIC();
    /// <summary>
    /// Raised only when the current stage becomes higher than the recorded max clear stage.
    /// </summary>
    static private Broadcaster.MIC onUpdateMaxClearStageMIC = new Broadcaster.MIC();

    public static int CurStageWreckNum
    {
        // Reads the wreck count kept by the wreck generator for the current stage;
        // RequestCurStageMaxMapWidth uses it to choose a battle zone.
        get { return BattleWreckGenerator.WreckCount; }
    }

    public static Dictionary<int, GameObjectPool> BeastBabyObjPool = new Dictionary<int, GameObjectPool>();

    static public Broadcaster OnStageClearBroadcaster
    {
        get { return onStageClearMIC.Broadcaster; }
    }

    static public Broadcaster OnUpdateMaxClearStageBroadcaster
    {
        get { return onUpdateMaxClearStageMIC.Broadcaster; }
    }
    #region Initialize
    /// <summary>
    /// Must be called before Initialize, because Initialize, InitializeItemPool and most battle
    /// helpers read Bind.Battle.
    /// </summary>
    static public void SetBind(Scene_World bind)
    {
        Bind = bind;
    }

    /// <summary>
    /// Order matters: StageChanger and troopCorProxy are assigned before their own Initialize
    /// calls, and InitializeItemPool builds the pools that later module setup and gameplay pop
    /// from. The boss generator receives the wreck generator's GenerateWrecks, so the wreck
    /// generator is initialized first.
    /// </summary>
    static public void Initialize()
    {
        battleCamDirector = App.Instance.BattleCamera.GetComponent<BattleCameraDirector>();
        battleCamZoomInOut = App.Instance.BattleCamera.GetComponent<BattleCameraZoomInOut>();
        StageChanger = Bind.Battle.StageChanger;
        troopCorProxy = Bind.Battle.TroopCorProxy;

        var batCamSiIn = App.Instance.BattleCamera.GetComponent<BattleCameraSizeInitializer>();
        batCamSiIn.Initialize();

        ProjectileResFactory.Initialize();
        InitializeItemPool();

        BeastSound.Initialize();
        
        StageChanger.Initialize();
        troopCorProxy.Initialize();
        battleCamZoomInOut.Initialize();

        BehaviorScore.Initialize();
        SkillTrySpotGenerator.Initialize();
        BattleLaneHandler.Initialize();
        SupportFireHandler.Initialize();
        BattleMapGenerator.Initialize();
        MapMultiScrollHandler.Initialize();
        BattleBeastGenerator.Initialize();
        BattleWreckGenerator.Initialize();
        BattleTroopGenerator.Initialize();
        BattleProbGenerator.Initialize();
        // The boss generator is handed the wreck generator's GenerateWrecks at setup time rather
        // than looking it up later.
        BattleBossGenerator.Initialize(BattleWreckGenerator.GenerateWrecks);
        BattelSupplyBoxGenerator.Initialize();
        
       Bind.Battle.TimeColorChanger.Initiailize();

        // Set last, so InitializeBattle stays a no-op if any step above throws.
        IsInitialized = true;
    }

    static public void InitializeBattle()
    {
        // Calling this before Initialize returns without preparing anything and without showing
        // the stage text.
        if (!IsInitialized)
        {
            return;
        }

        // The period index is refreshed before the modules prepare, so they can read the current
        // StagePeriodIndex.
        updateStagePeriodIndex(); //StagePeriod 설정.

        SupportFireHandler.PrepareSupportFire();
        BattleMapGenerator.Prepare();
        MapMultiScrollHandler.PrepareMapMultiScroll();
        BattleWreckGenerator.PrepareWrecks();
        BattleBossGenerator.Prepare();
        SkillTrySpotGenerator.Prepare();
        BattleBeastGenerator.PrepareBeasts();
        BattleTroopGenerator.PrepareTroops();
        BattleProbGenerator.PrepareProbs();
        BattelSupplyBoxGenerator.PrepareSupplyBox();

        Bind.Battle.TimeColorChanger.PrepareTimeColor();

        // Boss power is prepared after the wreck and boss generators and the time color are set
        // up; it is repeated on every stage change in OnStageChangeSequences.
        BattleBossGenerator.PrepareBossPower();
        
        setActiveStageText(true);
        updateStageNumberUI();
    }

    /// <summary>
    /// Needs Initialize to have run first, because troopCorProxy, battleCamDirector and
    /// battleCamZoomInOut are assigned there and their methods are bound here. Lobby slot entry,
    /// eject and swap events are forwarded to the beast generator, and max-stage updates go to the
    /// game service.
    /// </summary>
    public static void InitializeSubscribes()
    {
        LobbyRuler.OnSlotEntryBroadcaster.Subscribe(BattleBeastGenerator.EnterTheBattle);
        LobbyRuler.OnSlotEjectBroadcaster.Subscribe(BattleBeastGenerator.ExitTheBattle);
        LobbyRuler.OnSlotSwapBroadcaster.Subscribe(BattleBeastGenerator.SwapBeastInSlot);
        OnUpdateMaxClearStageBroadcaster.Subscribe(App.Instance.GameService.ListenToUpdateMaxStage);

        // Clearing the skill projectiles is subscribed first among the stage-clear listeners, and
        // OnStageChangeSequences is subscribed last.
        OnStageClearBroadcaster.Subscribe(RemoveSkillProjectiles);
        OnStageClearBroadcaster.Subscribe(troopCorProxy.ListenToStageChangeEvent);
        OnStageClearBroadcaster.Subscribe(BattleLaneHandler.ListenToStageChangeEvent);
        OnStageClearBroadcaster.Subscribe(BattleWreckGenerator.ListenToStageChangeEvent);
        OnStageClearBroadcaster.Subscribe(BattleBossGenerator.ListenToStageChangeEvent);
        OnStageClearBroadcaster.Subscribe(SkillTrySpotGenerator.ListenToStageChangeEvent);
        OnStageClearBroadcaster.Subscribe(BattleTroopGenerator.ListenToStageChangeEvent);
        OnStageClearBroadcaster.Subscribe(BattleProbGenerator.ListenToStageChangeEvent);
        OnStageClearBroadcaster.Subscribe(BattleBeastGenerator.ListenToStageChangeEvent);
        OnStageClearBroadcaster.Subscribe(battleCamDirector.ListenToStageChangeEvent);
        OnStageClearBroadcaster.Subscribe(battleCamZoomInOut.ListenToStageChangeEvent);
        OnStageClearBroadcaster.Subscribe(BattelSupplyBoxGenerator.ListenToStageChangeEvent);
        OnStageClearBroadcaster.Subscribe(Bind.Battle.TimeColorChanger.ListenToStageChangeEvent);
        OnStageClearBroadcaster.Subscribe(OnStageChangeSequences);
    }


    /// <summary>
    /// Groups the stage-change reactions that are subscribed as one listener, ending with the boss
    /// power recalculation for the new stage.
    /// </summary>
    static public void OnStageChangeSequences()
    {
        BattleMapGenerator.ListenToStageChangeEvent();
        MapMultiScrollHandler.ListenToStageChangeEvent();
        SupportFireHandler.ListenToStageChangeEvent();
        Bind.Battle.BuffIconHandler.ListenToStageChangeEvent();
        BattleBossGenerator.PrepareBossPower();
    }

    /// <summary>
    /// Calls DestroyForce on the ProjectilePlayer of each child under the battle's skill projectile
    /// root; each child is expected to carry that component.
    /// </summary>
    public static void RemoveSkillProjectiles()
    {
        Transform skillProjTrans = Bind.Battle.SkillProjectileTrans;

        for (int i = 0; i < skillProjTrans.transform.childCount; i++)
        {
            Transform tf = skillProjTrans.GetChild(i);
            ProjectilePlayer pj = tf.GetComponent<ProjectilePlayer>();
            pj.DestroyForce();
        }
    }

    /// <summary>
    /// isClear is true when the player won the stage and false when all beasts were lost; a call
    /// made while a change is still running is ignored.
    /// </summary>
    static public void StageChange(bool isClear)
    {
        if (isStageChanging)
        {
            return;
        }

        isStageChanging = true;

        updateStageNumber(isClear);
        stageChangeProcess();
    }

    /// <summary>
    /// Moves the stage by an arbitrary count instead of one, through the same guard and change
    /// process as StageChange.
    /// </summary>
    public static void StageChangeByCheat(int increaseChangeStageCount)
    {
        if (isStageChanging)
        {
            return;
        }

        isStageChanging = true;

        updateStageNumberByChangeCount(increaseChangeStageCount);
        stageChangeProcess();
    }

    /// <summary>
    /// The stage number has already been updated by the caller, so the UI text and period index
    /// here reflect the new stage. The broadcast and save are deferred to the curtain's pre-setting
    /// callback, and the guard is released only when the curtain completes, right before the beast
    /// generator starts the new stage.
    /// </summary>
    static private void stageChangeProcess()
    {
        GameDB.UpdateSkillActiveRemainCounts();

        updateStageNumberUI();
        updateStagePeriodIndex();

        Action preSetting = () =>
        {
            onStageClearMIC.Say();
            UserProperty.SaveAllData();
        };

        Action completeSetting = () =>
        {
            isStageChanging = false;
            BattleBeastGenerator.StartNewStage();
        };

        StageChanger.OnStageChangingCurtain(preSetting, completeSetting);
    }

    /// <summary>
    /// isWreckDestroyed selects which side ended: true checks whether every wreck is dead (a win),
    /// false checks whether no beast is alive (a loss). Either way the change is started only
    /// through StageChanger.WaitStageChange, with a 1.2 second delay.
    /// </summary>
    static public void CheckStageChange(bool isWreckDestroyed)
    {
        float delay = 1.2f;

        if (isWreckDestroyed)
        {
            if (BattleWreckGenerator.IsAllDeath())
            {
                // On a boss stage the clear waits for the map generator's boss clear effect, whose
                // finish callback starts the change.
                if (UserProperty.IsBossStage)
                {
                    BattleMapGenerator.StartBossClearFX(listenToBossClearFXFinishEvent);
                }
                else
                {
                    StageChanger.WaitStageChange(true, delay);
                }
            }
        }
        else
        {
            Beast foundBeast = BattleBeastGenerator.Finder.FindAliveBeast;

            if (foundBeast == null)
            {
                StageChanger.WaitStageChange(false, delay);
            }
        }
    }

    /// <summary>
    /// Resumes the background music and starts the winning stage change, both with a 0.5 second
    /// delay.
    /// </summary>
    static private void listenToBossClearFXFinishEvent()
    {
        float dealy = 0.5f;

        App.Instance.Sound.Bgm.Resume(dealy);
        StageChanger.WaitStageChange(true, dealy);
    }

    /// <summary>
    /// Builds a WreckStatus for the id with MaxHP, HP and Power all equal to 1.
    /// </summary>
    static public WreckStatus CreateWreckStatus(int id)
    {
        float maxHP = 1.0f;
        float hp = 1.0f;
        float power = 1.0f;

        if (2300000 <= id && id < 2400000)
        {
            maxHP = 1f;
            hp = 1f;
            power = 1f;
        }

        WreckStatus status = new WreckStatus()
        {
            ID = id,
            MaxHP = maxHP,
            HP = hp,
            Power = power
        };

        return status;
    }

    /// <summary>
    /// Returns the x position of the current stage's furthest spawn area plus 20.5. A boss stage
    /// uses the boss area; otherwise the zone is picked by wreck count, so 3 wrecks read
    /// BattleZones[2].
    /// </summary>
    static public float RequestCurStageMaxMapWidth()
    {
        float option = 20.5f;
        float width = 0;

        WreckSpawnZones wreckSpawnZone = App.Instance.MapElements.WreckSpawnZones;

        if (UserProperty.IsBossStage)
        {
            width = wreckSpawnZone.BossArea.position.x + option;
        }
        else
        {
            int wreckNum = CurStageWreckNum;
            BattleZone zone = wreckSpawnZone.BattleZones[wreckNum - 1];
            width = zone.WreckArea.position.x + option;
        }

        return width;
    }
    #endregion

    /// <summary>
    /// isSuccess reports whether UserProperty accepted the level up; only then are the battle and
    /// lobby views told about it.
    /// </summary>
    static public void RequestBeastLevelUp(int id, out bool isSuccess)
    {
        isSuccess = false;

        UserProperty.RequestBeastLevelUp(id, out isSuccess);

        if (!isSuccess)
        {
            return;
        }

        BattleBeastGenerator.RequestLevelUpEvent(id);
        LobbyRuler.RequestBeastLevelUpEvent(id);
    }

    /// <summary>
    /// Returns true only when the finder returns a non-null array for the x range.
    /// </summary>
    static public bool IsBeastsInRange(float rangeStartX, float rangeEndX)
    {
        Beast[] foundBeasts = BattleBeastGenerator.Finder.FindBeastsInRange(rangeStartX, rangeEndX);

        if (foundBeasts == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the first beast in GenerateBeasts order that is close enough, not necessarily the
    /// closest. pos.z is copied from each beast so only x and y count in the distance. With
    /// targetDist 2 and a collider 3 wide, a beast counts when its collider centre is within 3.5.
    /// </summary>
    static public Beast FindNearestBeast(Vector3 pos, float targetDist)
    {
        Beast foundBeast = null;

        for (int cnt = 0; cnt < BattleBeastGenerator.GenerateBeasts.Count; cnt++)
        {
            Beast beast = BattleBeastGenerator.GenerateBeasts[cnt];

            pos.z = beast.transform.position.z;

            float dist = (beast.Coll2D.bounds.center - pos).magnitude;
            float beastHalfWidth = beast.Coll2D.bounds.size.x * 0.5f;

            if (dist <= targetDist + beastHalfWidth)
            {
                foundBeast = beast;
                break;
            }
        }

        return foundBeast;
    }

    /// <summary>
    /// Returns true when the wreck generator finds a wreck between StartX and EndX.
    /// </summary>
    static public bool IsWreckInRange(RangeXInfo range)
    {
        Wreck foundWreck = BattleWreckGenerator.FindWreckInRange(range.StartX, range.EndX);

        if (foundWreck == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Applies the same sprite color to every generated beast.
    /// </summary>
    static public void SetAllBeastsAddColor(Color color)
    {
        for (int i = 0; i < BattleBeastGenerator.GenerateBeasts.Count; i++)
        {
            Beast beast = BattleBeastGenerator.GenerateBeasts[i];
            beast.SetSpriteColor(color);
        }
    }

    /// <summary>
    /// situation is a key into LootChanceEquipSituationDic, so a key missing from it throws
    /// KeyNotFoundException. Below the required account level nothing is rolled. With a chance of
    /// 0.05, about one call in twenty loots an item.
    /// </summary>
    static public void TryLootEquipItem(int situation)
    {
        if (UserProperty.AccountLevel.Value < GameDB.EquipFindAllowAccountLevel)
        {
            return;
        }

        float chance = GameDB.LootChanceEquipSituationDic[situation];
        if (UnityEngine.Random.value < chance)
        {
            LobbyRuler.LootEquipItem(situation, -1);
        }
    }

    /// <summary>
    /// The zoom-move score period is sent to targetBeast only when no flying or long-role beast is
    /// in battle.
    /// </summary>
    static public void UpdateCameraZoomInOutByEscape(Beast targetBeast)
    {
        Beast foundBeast = BattleBeastGenerator.Finder.FindOnBattleFlyOrLongRoleBeast;

        if (foundBeast == null)
        {
            ScorePeriod period = BehaviorScore.ZoomInOutScorePeriods[eBehaviorState.ToZoom_Move];
            targetBeast.OnBehaviorScoreMic.Say(period);
        }
    }

    /// <summary>
    /// Same lookup as the loss check in CheckStageChange: true while the finder returns any alive
    /// beast.
    /// </summary>
    static public bool hasAliveBeast()
    {
        Beast foundBeast = BattleBeastGenerator.Finder.FindAliveBeast;

        if (foundBeast == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// A clear marks a boss stage as cleared, raises the max clear stage when it is passed, and
    /// advances the stage, capped at 799. A loss steps the stage back, with a floor of 1. For
    /// example, a loss on stage 1 gives 0 and is reset to 1, and a clear on stage 799 gives 800 and
    /// is reset to 799.
    /// </summary>
    static private void updateStageNumber(bool isStageClear)
    {
        if (isStageClear)
        {
            //현재 스테이지가 보스스테이지라면, 보스 클리어.
            if (UserProperty.IsBossStage)
            {
                // Finds the BossClear entry whose Stage equals the current stage.
                BossClear bossClear = UserProperty.BossClearInfos.FirstOrDefault((BossClear info) =>
                {
                    return info.Stage == UserProperty.CurrentStage.Value;
                });

                bossClear.IsClear = true;
            }

            // The max clear stage is compared before the increment, so it records the stage just
            // cleared, not the next one.
            if (UserProperty.MaxClearStage.Value < UserProperty.CurrentStage.Value)
            {
                UserProperty.MaxClearStage.Value = UserProperty.CurrentStage.Value;
                onUpdateMaxClearStageMIC.Say();
            }

            UserProperty.CurrentStage.Value++;

            if (UserProperty.CurrentStage.Value > 799)
            {
                UserProperty.CurrentStage.Value = 799;
            }
        }
        else
        {
            UserProperty.CurrentStage.Value--;

            if (UserProperty.CurrentStage.Value <= 0)
            {
                UserProperty.CurrentStage.Value = 1;
            }
        }
    }
    /// <summary>
    /// Records the current stage as cleared when it is above the max, then jumps by the given
    /// count. Only the upper bound of 799 is applied here, and no boss clear is recorded.
    /// </summary>
    static private void updateStageNumberByChangeCount(int increateStageCount)
    {
        if (UserProperty.MaxClearStage.Value < UserProperty.CurrentStage.Value)
        {
            UserProperty.MaxClearStage.Value = UserProperty.CurrentStage.Value;
            onUpdateMaxClearStageMIC.Say();
        }

        UserProperty.CurrentStage.Value += increateStageCount;

        if (UserProperty.CurrentStage.Value > 799)
        {
            UserProperty.CurrentStage.Value = 799;
        }
    }

    /// <summary>
    /// Maps the stage to its position inside a 10-stage period, in the range 1 to 10. Stage 23
    /// gives 23 % 10 = 3, while stage 30 gives 0, which becomes 10, so the last stage of each
    /// period reads 10.
    /// </summary>
    static private void updateStagePeriodIndex()
    {
        long stage = UserProperty.CurrentStage.Value;
        int sp = STAGE_PERIOD;
        StagePeriodIndex = (int)(stage % sp);

        if (StagePeriodIndex == 0)
        {
            StagePeriodIndex = sp;
        }
    }

    //Some Functions By BeastAction.
    static public bool IsBeastInsideScreen()
    {
        // True when the finder reports any beasts closest in the screen, otherwise false.
        Beast[] foundBeasts = BattleBeastGenerator.Finder.ClosestBeastsInScreen;

        if (foundBeasts == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Targets the leftmost living wreck. The attack lands when the attacker's reach,
    /// AttackRangeWithPos, is at or past the wreck collider's left edge: a reach of 12 against a
    /// left edge at 11.5 succeeds and stores the wreck as the attacker's TargetWreck.
    /// </summary>
    static public bool AttemptAttackToWreck(Beast attacker)
    {
        Wreck foundWreck = BattleWreckGenerator.FindMostLeftSideLiveWreck;

        if (foundWreck == null)
        {
            return false;
        }

        float beastAttackRange = attacker.AttackRangeWithPos;
        float wreckMinX = foundWreck.Coll2D.bounds.min.x;

        if (beastAttackRange >= wreckMinX)
        {
            attacker.TargetWreck = foundWreck;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Ground troops check their LeftAttackRange and other troops check AttackRangeByLookAt; either
    /// range is tested against the closest beast of any role.
    /// </summary>
    static public bool AttemptAttackToBeast(Troop attacker)
    {
        RangeXInfo attackRange = default;
        if (attacker.IsGroundRole)
        {
            attackRange = attacker.Attr.LeftAttackRange;
        }
        else
        {
            attackRange = attacker.Attr.AttackRangeByLookAt;
        }
        return IsFoundClosestBeastInRange(attackRange);
    }

    /// <summary>
    /// Hits the leftmost living wreck and returns the damage dealt, or 0 when there is no wreck or
    /// it is already in Battle_Death. isSubAttack is passed through as the support-fire flag, so it
    /// selects the skill damage popup and skips critical scaling.
    /// </summary>
    static public float SendDamageToWreck(float damageAmount, float criRatio, Vector3 hitPos, bool isSubAttack = false)
    {
        Wreck foundWreck = BattleWreckGenerator.FindMostLeftSideLiveWreck;

        if (foundWreck == null)
        {
            return 0f;
        }

        if (foundWreck.CurrentState == ePawnState.Battle_Death)
        {
            return 0f;
        }

        return sendDamageToTargetWreck(foundWreck, hitPos, damageAmount, criRatio, isSubAttack);
    }
    /// <summary>
    /// Hits the given wreck. The default criRatio of -1 gives a normal, non-critical hit.
    /// </summary>
    static public float SendDamageToWreck(Wreck targetWreck, Vector3 hitPos, float damageAmount, float criRatio = -1, bool isSupportFireAttack = false)
    {
        if (targetWreck.CurrentState == ePawnState.Battle_Death)
        {
            return 0f;
        }

        return sendDamageToTargetWreck(targetWreck, hitPos, damageAmount, criRatio, isSupportFireAttack);
    }

    /// <summary>
    /// Returns the hit position used, or Vector2.zero when no beast of any role is in range.
    /// </summary>
    static public Vector2 SendDamageToClosestAnyRoleBeast(RangeXInfo range, float power)
    {
        Beast foundBeast = BattleBeastGenerator.Finder.FindClosestBeast(range.StartX, range.EndX);

        return sendDamageToFoundBeast(foundBeast, power);
    }

    static public Vector2 SendDamageToClosestGroundBeast(RangeXInfo range, float power)
    {
        Beast foundBeast = BattleBeastGenerator.Finder.FindClosestGroundBeast(range.StartX, range.EndX);

        return sendDamageToFoundBeast(foundBeast, power);
    }

    /// <summary>
    /// Picks a random hit point on the beast, applies the damage there with the default damage
    /// effect, and returns that point.
    /// </summary>
    static private Vector2 sendDamageToFoundBeast(Beast foundBeast, float power)
    {
        if (foundBeast == null)
        {
            return Vector2.zero;
        }

        Vector2 hitPos = foundBeast.RandomHitPos;
        SendDamageToBeast(foundBeast, power, hitPos);

        return hitPos;
    }

    /// <summary>
    /// Like the other ground overload, but it hands the explosion effect to the caller's playExpFX
    /// instead of playing the pooled damage effect.
    /// </summary>
    static public Vector2 SendDamageToClosestGroundBeast(RangeXInfo range, float power, Action<Vector2> playExpFX)
    {
        Beast foundBeast = BattleBeastGenerator.Finder.FindClosestGroundBeast(range.StartX, range.EndX);
        return sendDamageToFoundBeast(foundBeast, power, playExpFX);
    }

    /// <summary>
    /// SendDamageToBeast returns true whenever the beast had stamina left before the hit, even if
    /// the hit kills it; in that case playExpFX runs at a second random hit position, while the
    /// returned value is the first one.
    /// </summary>
    static private Vector2 sendDamageToFoundBeast(Beast foundBeast, float power, Action<Vector2> playExpFX)
    {
        if (foundBeast == null)
        {
            return Vector2.zero;
        }

        Vector2 hitPos = foundBeast.RandomHitPos;
        bool isBeastAlive = SendDamageToBeast(foundBeast, power, hitPos, false);

        if (isBeastAlive)
        {
            playExpFX(foundBeast.RandomHitPos);
        }
        return hitPos;
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so the index spans every found beast,
    /// each with equal chance.
    /// </summary>
    static public Vector2 SendDamageToRandomBeast(RangeXInfo range, float power)
    {
        Beast[] foundBeasts = BattleBeastGenerator.Finder.FindBeastsInRange(range.StartX, range.EndX);

        if (foundBeasts == null)
        {
            return Vector2.zero;
        }

        int rndIndex = UnityEngine.Random.Range(0, foundBeasts.Length);
        Beast foundBeast = foundBeasts[rndIndex];
        Vector2 hitPos = foundBeast.RandomHitPos;

        SendDamageToBeast(foundBeast, power, hitPos);

        return hitPos;
    }

    /// <summary>
    /// The damage effect plays before the stamina check, so a beast already at 0 stamina still
    /// shows it. Damage is divided by Defense: 30 damage against defense 1.5 removes 20. The return
    /// value is true when damage was applied, and a hit that kills the beast also runs the loss
    /// check in CheckStageChange.
    /// </summary>
    static public bool SendDamageToBeast(Beast to, float damage, Vector2 hitPos, bool isPlayExpFX = true, eTroopFire fireType = eTroopFire.Normal)
    {
        if (isPlayExpFX)
        {
            PlayBeastDamagedEffect(hitPos, fireType);
        }

        if (to.Stat.Stamina <= 0)
        {
            return false;
        }

        float beastDef = to.Stat.Defense;
        damage /= beastDef;
        bool isAlive = to.ReciveDamage(damage);

        if (!isAlive)
        {
            CheckStageChange(false);
        }

        return true;
    }

    /// <summary>
    /// Applies HealToBeast to every generated beast with the normal heal and the same effect
    /// callback.
    /// </summary>
    static public void HealToWholeBeast(float healValPer, Action<Vector3, Transform> playFX)
    {
        List<Beast> beasts = BattleBeastGenerator.GenerateBeasts;

        foreach (Beast beast in beasts)
        {
            HealToBeast(beast, healValPer, playFX);
        }
    }

    /// <summary>
    /// Support-fire heals go through HealByAddStamina, while other heals use Heal. playFX is called
    /// after either one with the beast's position and transform, so it must not be null.
    /// </summary>
    static public void HealToBeast(Beast beast, float healAffect, Action<Vector3, Transform> playFX, bool fromSupportFire = false)
    {
        if (!fromSupportFire)
        {
            beast.Heal(healAffect);
        }
        else
        {
            beast.HealByAddStamina(healAffect);
        }

        playFX(beast.transform.position, beast.transform);
    }

    /// <summary>
    /// The role flags choose which troops may be destroyed. Troops are then filtered again by their
    /// CollisionPoint lying inside StartX to EndX, inclusive. Troops already in Battle_Death are
    /// skipped, so they are not destroyed twice or given a new reward flag.
    /// </summary>
    static public void BurstTroopInRange(RangeXInfo rangeInfo, bool isDestroyGroundType, bool isDestroyFlyType, bool isRequestReward = true)
    {
        Troop[] foundTroops = BattleTroopGenerator.FindTroopsInRange(rangeInfo.StartX, rangeInfo.EndX);

        if (foundTroops == null)
        {
            return;
        }

        foreach (Troop t in foundTroops)
        {
            if (!isDestroyGroundType && t.IsGroundRole)
            {
                continue;
            }

            if (!isDestroyFlyType && !t.IsGroundRole)
            {
                continue;
            }

            if (rangeInfo.StartX <= t.CollisionPoint && t.CollisionPoint <= rangeInfo.EndX)
            {
                if (t.CurrentState == ePawnState.Battle_Death)
                {
                    continue;
                }

                t.IsRequestReward = isRequestReward;
                DestroyTroop(t);
            }
        }
    }

    /// <summary>
    /// Hands the range to the troop coroutine proxy, which carries out the delayed burst.
    /// </summary>
    static public void BurstTroopInRangeByDelayTime(RangeXInfo rangeInfo)
    {
        troopCorProxy.BurstTroopInRangeByDelayTime(rangeInfo);
    }

    /// <summary>
    /// When isExecutorByFlyType is true every prob is skipped and nothing happens. Otherwise each
    /// prob is moved at once from GenerateProbs to ReserveDestroyProbs, and the burst and gold
    /// request run later in the pooled effect's callback.
    /// </summary>
    static public void BurstProbInRange(RangeXInfo rangeInfo, bool isExecutorByFlyType, bool isRequestReward = true)
    {
        Prob[] foundObjs = BattleProbGenerator.FindProbInRange(rangeInfo.StartX, rangeInfo.EndX);

        if (foundObjs == null)
        {
            return;
        }

        for (int i = 0; i < foundObjs.Length; i++)
        {
            if (isExecutorByFlyType)
            {
                continue;
            }

            Prob prob = foundObjs[i];
            GameHost.BuildingDeathSmallFXPool.PopObjRandomDelay(prob.transform.position, 0, 0.15f, () =>
            {
                // The prob may have been destroyed or burst during the delay, so both cases are
                // checked before Burst.
                if (prob == null)
                {
                    return;
                }

                if (prob.IsDestroyed)
                {
                    return;
                }

                prob.Burst();

                if (isRequestReward)
                {
                    RequestFieldObjBreakGold(prob.transform.position);
                }
            });

            BattleProbGenerator.GenerateProbs.Remove(prob);
            BattleProbGenerator.ReserveDestroyProbs.Add(prob);
        }
    }

    /// <summary>
    /// The drop chance shrinks with the stage: 0.6 - log10(stage) * 0.12 gives 0.6 at stage 1, 0.48
    /// at stage 10, 0.36 at stage 100 and about 0.25 at stage 799. A drop uses request type 2, so
    /// it splits into 1 or 2 coins.
    /// </summary>
    static public void RequestFieldObjBreakGold(Vector3 pos)
    {
        long stage = UserProperty.CurrentStage.Value;
        float chance = 0.6f - (float)Math.Log10(stage) * 0.12f;
        if (UnityEngine.Random.value > chance)
        {
            return;
        }

        long bfObjGoldBase = GameDB.GetTroopBreakGold();//스테이지에 기반한 기본 골드

        if (bfObjGoldBase > 0)
        {
            RequestGoldDrop(pos, bfObjGoldBase, 2);
        }
    }

    /// <summary>
    /// Only switches the troop to Battle_Death.
    /// </summary>
    static public void DestroyTroop(Troop troop)
    {
        troop.SetCurrentState(ePawnState.Battle_Death);
    }

    /// <summary>
    /// Covers slot keys 0 to 4 and skips any slot with no beast assigned.
    /// </summary>
    static public void ReloadBattleBeastStamina()
    {
        for (int cnt = 0; cnt < 5; cnt++)
        {
            if (!UserProperty.BeastSlots.ContainsKey(cnt))
            {
                continue;
            }

            Bind.Lobby.LaneSlots[cnt].ReloadBeastStamina();
        }
    }

    /// <summary>
    /// Sets each slotted beast's stamina to its max for its ID. The gauge reload is requested once
    /// per filled slot, and the lobby is refreshed once after the loop.
    /// </summary>
    static public void SetAllBeastFullStamina()
    {
        for (int cnt = 0; cnt < 5; cnt++)
        {
            if (!UserProperty.BeastSlots.ContainsKey(cnt))
            {
                continue;
            }

            BeastData beast = UserProperty.BeastSlots[cnt];
            int id = beast.ID;
            beast.Stamina = GameDB.GetBeastMaxStamina(id);
            BattleBeastGenerator.RequestReloadStaminaGauge();
        }

        LobbyRuler.SetLobbyBeastFullStamina();
    }


    /// <summary>
    /// Turns on the supply box speed-up, sets its remaining count from GameDB, and shows the buff
    /// icon with that same count.
    /// </summary>
    static public void SpeedUpBeastBySupplyBox()
    {
        GameDB.IsActiveSupplyBoxSpeedUp = true;
        GameDB.SetGameSpeedBuff(false);
        GameDB.RemainActiveSupplyBoxSpeedUpConut = GameDB.GetSupplyBoxSpeedUpStageCount();
        GameHost.Bind.Battle.BuffIconHandler.ActiveBuffIcon(eBuffIconType.SupplyBoxSpeedUp, GameDB.RemainActiveSupplyBoxSpeedUpConut);
    }
    #region Private Common Functions
    /// <summary>
    /// Damage is divided by the wreck's Def and scaled by a random factor from 0.875 to 1.125: 100
    /// damage against Def 2 gives 43.75 to 56.25. Support-fire hits ignore criRatio. A positive
    /// criRatio multiplies the damage, so a ratio of 2 gives 87.5 to 112.5. Each hit also rolls an
    /// equipment loot with situation 1. The returned value is the final damage passed to the wreck.
    /// </summary>
    static private float sendDamageToTargetWreck(Wreck targetWreck, Vector3 hitPos, float damageAmount, float criRatio = -1, bool isSupportFireAttack = false)
    {
        float wreckDef = targetWreck.Stat.Def;
        float currentDamage = damageAmount / wreckDef;
        currentDamage *= UnityEngine.Random.Range(0.875f, 1.125f);

        if (isSupportFireAttack)
        {
            App.Instance.UI.ShowSkillDmgPopMsg(currentDamage, hitPos);
        }
        else if (criRatio > 0)
        {
            currentDamage *= criRatio;
            App.Instance.UI.ShowCriDmgPopMsg(currentDamage, hitPos);
        }
        else
        {
            App.Instance.UI.ShowDmgPopMsg(currentDamage, hitPos);
        }

        //장비 아이템 획득 시도.
        TryLootEquipItem(1);

        targetWreck.ReceiveDamage(currentDamage);

        return currentDamage;
    }

    /// <summary>
    /// Returns true when a beast of any role is closest within StartX to EndX.
    /// </summary>
    static public bool IsFoundClosestBeastInRange(RangeXInfo range)
    {
        Beast foundBeast = BattleBeastGenerator.Finder.FindClosestBeast(range.StartX, range.EndX);
        return foundBeast != null ? true : false;
    }

    /// <summary>
    /// Same test as IsFoundClosestBeastInRange, but limited to ground beasts.
    /// </summary>
    static public bool IsFoundClosestGroundBeastInRange(RangeXInfo range)
    {
        Beast foundBeast = BattleBeastGenerator.Finder.FindClosestGroundBeast(range.StartX, range.EndX);

        if (foundBeast == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// A hit succeeds when the random roll is below the troop hit probability: with 0.8, rolls
    /// under 0.8 hit, about 80 percent of the time.
    /// </summary>
    static public bool IsHitSuccessByTroop()
    {
        bool isHitSuccess = true;
        float n = UnityEngine.Random.value;

        if (n >= GameDB.GetTroopNormalAttackHitProbability())
        {
            isHitSuccess = false;
        }

        return isHitSuccess;
    }

    #endregion

    #region 파츄엘 관련

    /// <summary>
    /// Each pool gets its own empty root under Bind.Battle.FXPoolParent and is initialized with its
    /// prefab from App.Instance.FXElements and two counts. Every pool must exist before any PopObj
    /// call, which is why Initialize runs this early. The missile projectile pool is built by
    /// ProjectilePool.CreatePool under the same root.
    /// </summary>
    static public void InitializeItemPool()
    {
        FXElements fxElements = App.Instance.FXElements;
        ProjectilePlayerElements projectileElements = App.Instance.ProjectilePlayerElements;

        Transform stageObjRoot = GameHost.Bind.Battle.FXPoolParent;
        Vector3 vZero = Vector3.zero;

        Func<string, GameObject> makeEmptyGameObject = (string n) =>
        {
            return GameObjectCreator.MakeEmptyGameObject(n, stageObjRoot, vZero);
        };

        GameObject beastLockFxRoot = makeEmptyGameObject("LobbyBeastLockFXPool");
        BeastLockFXPool = beastLockFxRoot.AddComponent<DeactiveFXPool>();
        BeastLockFXPool.Initialize(fxElements.Lock, 3, 1);

        GameObject beastUnlockFxRoot = makeEmptyGameObject("LobbyBeastUnlockFXPool");
        BeastUnlockFXPool = beastUnlockFxRoot.AddComponent<DeactiveFXPool>();
        BeastUnlockFXPool.Initialize(fxElements.Unlock, 3, 1);

        GameObject buildingDmgFXRoot = makeEmptyGameObject("BuildingDamageFXPool");
        BuildingDmgFXPool = buildingDmgFXRoot.AddComponent<DeactiveFXPool>();
        BuildingDmgFXPool.Initialize(fxElements.BuildingDamagedFX, 5, 5);

        GameObject beastDmgFXRoot = makeEmptyGameObject("BeastDamageFXPool");
        BeastDmgFXPool = beastDmgFXRoot.AddComponent<DeactiveFXPool>();
        BeastDmgFXPool.Initialize(fxElements.BeastDamagedFX, 5, 5);

        GameObject beastDmgExpFXRoot = makeEmptyGameObject("BeastDamagedExpFXPool");
        BeastDmgExpFXPool = beastDmgExpFXRoot.AddComponent<DeactiveFXPool>();
        BeastDmgExpFXPool.Initialize(fxElements.BeastDamagedExpFX, 5, 5);

        GameObject beastStepFXRoot = makeEmptyGameObject("BeastStepFXPool");
        BeastStepFXPool = beastStepFXRoot.AddComponent<DeactiveFXPool>();
        BeastStepFXPool.Initialize(fxElements.BeastStepFX, 20, 10);

        GameObject buildingSmallDeathFXRoot = makeEmptyGameObject("BuidlingDeathSmallFXPool");
        BuildingDeathSmallFXPool = buildingSmallDeathFXRoot.AddComponent<DeactiveFXPool>();
        BuildingDeathSmallFXPool.Initialize(fxElements.BuildingSmallDeathFX, 3, 1);

        GameObject wreckDeathLargeFXRoot = makeEmptyGameObject("WreckDeathLargeFXPool");
        WreckDeathLargeFXPool = wreckDeathLargeFXRoot.AddComponent<DeactiveFXPool>();
        WreckDeathLargeFXPool.Initialize(fxElements.WreckDeathLargeFX, 1, 1);

        GameObject wreckDamagedByBuildingTypeFXRoot = makeEmptyGameObject("WreckDamagedByBuildingTypeFXPool");
        WreckDamagedByBuildingTypePool = wreckDamagedByBuildingTypeFXRoot.AddComponent<DeactiveFXPool>();
        WreckDamagedByBuildingTypePool.Initialize(fxElements.WreckDamagedByBuildingTypeFX, 12, 4);

        GameObject wreckDamagedByRockTypeFXRoot = makeEmptyGameObject("WreckDamagedByRockTypeFXPool");
        WreckDamagedByRockTypePool = wreckDamagedByRockTypeFXRoot.AddComponent<DeactiveFXPool>();
        WreckDamagedByRockTypePool.Initialize(fxElements.WreckDamagedByRockTypeFX, 12, 4);

        GameObject goldItemRoot = makeEmptyGameObject("GoldItemRoot");
        GoldCoinPool = goldItemRoot.AddComponent<GoldCoinPool>();
        GoldCoinPool.Initialize(fxElements.GoldCoin, 10, 10);

        GameObject candyItemRoot = makeEmptyGameObject("CandyItemRoot");
        CandyPool = candyItemRoot.AddComponent<CandyPool>();
        CandyPool.Initialize(fxElements.CandyIcon, 5, 5);

        GameObject meatItemRoot = makeEmptyGameObject("MeatItemRoot");
        MeatPool = meatItemRoot.AddComponent<MeatPool>();
        MeatPool.Initialize(fxElements.MeatIcon, 5, 5);

        GameObject unionNormalFXRoot = makeEmptyGameObject("UnionNormalFXPool");
        UnionNormalFXPool = unionNormalFXRoot.AddComponent<DeactiveFXPool>();
        UnionNormalFXPool.Initialize(fxElements.UnionNormalFX, 3, 3);

        GameObject unionMutantFXRoot = makeEmptyGameObject("UnionMutantFXPool");
        UnionMutantFXPool = unionMutantFXRoot.AddComponent<DeactiveFXPool>();
        UnionMutantFXPool.Initialize(fxElements.UnionMutantFX, 1, 1);

        GameObject unionOverFXRoot = makeEmptyGameObject("UnionOverFXPool");
        UnionOverFXPool = unionOverFXRoot.AddComponent<DeactiveFXPool>();
        UnionOverFXPool.Initialize(fxElements.UnionOverFX, 1, 1);

        GameObject unionAutoFXRoot = makeEmptyGameObject("UnionAutoFXPool");
        UnionAutoFXPool = unionAutoFXRoot.AddComponent<DeactiveFXPool_AutoUnion>();
        UnionAutoFXPool.Initialize(fxElements.UnionAutoFX, 1, 1);

        GameObject beastUncageFXRoot = makeEmptyGameObject("BeastUncageFXPool");
        BeastUncageFXPool = beastUncageFXRoot.AddComponent<BeastCagePool>();
        BeastUncageFXPool.Initialize(fxElements.BeastUncageFX, 20, 5);


        GameObject troopFireShootFXRoot = makeEmptyGameObject("TroopFireShootFXPool");
        Troop_GroundShootFXPool = troopFireShootFXRoot.AddComponent<DeactiveFXPool>();
        Troop_GroundShootFXPool.Initialize(fxElements.Troop_GroundShootFX, 7, 5);

        GameObject troopFlyFireShootFXRoot = makeEmptyGameObject("TroopFlyFireShootFXPool");
        Troop_FlyShootFXPool = troopFlyFireShootFXRoot.AddComponent<DeactiveFXPool>();
        Troop_FlyShootFXPool.Initialize(fxElements.Troop_FlyShootFX, 7, 5);

        GameObject troopMissleShootFXRoot = makeEmptyGameObject("TroopMissleShootFXPool");
        TroopMissileShootFXPool = troopMissleShootFXRoot.AddComponent<DeactiveFXPool>();
        TroopMissileShootFXPool.Initialize(fxElements.Troop_Missile_ShootFX, 7, 5);

        GameObject troopFireLocusFXRoot = makeEmptyGameObject("TroopFireLocusFXPool");
        TroopFireLocusFXPool = troopFireLocusFXRoot.AddComponent<DeactiveFXPool>();
        TroopFireLocusFXPool.Initialize(fxElements.TroopShootLocusFX, 20, 5);

        GameObject troopFlyingDeathFXRoot = makeEmptyGameObject("TroopFlyingDeathFXPool");
        TroopFlyingDeathFXPool = troopFlyingDeathFXRoot.AddComponent<DeactiveFXPool>();
        TroopFlyingDeathFXPool.Initialize(fxElements.TroopFlyingDeathFX, 10, 4);

        GameObject supportFireHealInRangeFXRoot = makeEmptyGameObject("SupportFireHealInRangeFXPool");
        SupportFireHealInRageFXPool = supportFireHealInRangeFXRoot.AddComponent<DeactiveFXPool>();
        SupportFireHealInRageFXPool.Initialize(fxElements.SupportFireHealInRangeFX, 4, 1);

        GameObject beastProjectileDropFXRoot = makeEmptyGameObject("BeastProjectileDropFXPool");
        BeastProjectileDropFXPool = beastProjectileDropFXRoot.AddComponent<DeactiveFXPool>();
        BeastProjectileDropFXPool.Initialize(fxElements.BeastProjectileDropFX, 4, 1);


        Troop_MissileProjectilePool = ProjectilePool.CreatePool(eProjectileType.Troop_Missile, "TroopMissileProjectilePool", stageObjRoot, 20, 10);

    }

    /// <summary>
    /// amount 0 drops nothing. When count is 0 it is derived: types 0 and 1 grow with the number's
    /// size (5000 gives 3 coins, above 10^12 gives 6), a buffed type 0 drop adds 6 more, and other
    /// types give 2 coins above 100, otherwise 1. Each coin gets amount / count in integer
    /// division, so 5000 over 3 coins sets 1666 on each.
    /// </summary>
    static public void RequestGoldDrop(Vector2 dropPos, long amount, int requestType, int count = 0, bool isBuff = false)
    {
        if (amount == 0)
        {
            return;
        }

        long partAmount = 0;

        if (count == 0)
        {
            if (requestType == 0 || requestType == 1)
            {
                count = (amount > 1000000000000) ? 6
                            : (amount > 1000000000) ? 5
                            : (amount > 1000000) ? 4
                            : (amount > 1000) ? 3
                            : (amount > 100) ? 2 : 1;
                if (isBuff == true && requestType == 0)
                {
                    count = count + 6;
                }
            }
            else
            {
                count = amount > 100 ? 2 : 1;
            }
        }

        partAmount = amount / count;

        // Type 0 coins are popped with PopObjHitWreck and every other type with PopObj.
        if (requestType == 0)
        {
            for (int i = 0; i < count; i++)
            {
                ItemGoldCoin goldItem = GoldCoinPool.PopObjHitWreck(dropPos);
                goldItem.GoldAmount = partAmount;
            }
        }
        else
        {
            for (int i = 0; i < count; i++)
            {
                ItemGoldCoin goldItem = GoldCoinPool.PopObj(dropPos);
                goldItem.GoldAmount = partAmount;
            }
        }
    }

    /// <summary>
    /// Pops one candy item at the position and sets the amount it carries.
    /// </summary>
    static public void RequestCandyDrop(Vector2 dropPos, int amount = 1)
    {
        ItemCandy candyItem = CandyPool.PopObj(dropPos);
        candyItem.CandyAmount = amount;
    }

    /// <summary>
    /// Pops one meat item at the position and sets the amount it carries.
    /// </summary>
    static public void RequestMeatDrop(Vector2 dropPos, int amount = 1)
    {
        ItemMeat meatItem = MeatPool.PopObj(dropPos);
        meatItem.MeatAmount = amount;
    }


    /// <summary>
    /// Gold, meat and candy each use a separate random roll, so one hit can drop any mix of them.
    /// Gold is dropped as request type 0 with the buff flag reported by GameDB, and only a positive
    /// gold amount is dropped and counted in the gold-per-minute average.
    /// </summary>
    static public void RequestReward(RewardChance rewardChance, Beast beast, Wreck targetWreck, float damage, Vector3 dropPos)
    {
        // 1. Loot Gold
        float n = UnityEngine.Random.value;
        if (n < rewardChance.GoldLootChance)
        {
            bool isBuffed = false;
            long gold =  GameDB.GetBeastHitLootGold(beast, targetWreck, damage, out isBuffed);//골드 양.
                        
            if(gold > 0)
            {
                GameHost.RequestGoldDrop(dropPos, gold, 0, 0, isBuffed);
                CalcAverageGoldPerMinute(gold);
            }
        }

        // 2. Loot Meat
        n = UnityEngine.Random.value;
        if (n < rewardChance.MeatLootChance)
        {
            GameHost.RequestMeatDrop(dropPos);
        }

        // 3. Loot Candy
        n = UnityEngine.Random.value;
        if (n < rewardChance.CandyLootChance)
        {
            GameHost.RequestCandyDrop(dropPos);
        }
    }

    /// <summary>
    /// A null prefab returns null. The instance is placed at fxPos in world space after parenting.
    /// FXDestroySelf takes precedence over FXDeactiveSelf. An instance with neither component is
    /// still returned, without playing anything.
    /// </summary>
    static public GameObject PlayFX(GameObject fxPrefab, Vector3 fxPos, Transform parent = null)
    {
        if (fxPrefab == null)
        {
            return null;
        }

        //이펙트 인스턴스 화
        GameObject fxInstance = UnityEngine.Object.Instantiate(fxPrefab);

        if (parent != null)
        {
            fxInstance.transform.parent = parent;
        }

        fxInstance.transform.position = fxPos;

        FXDestroySelf fxAction = fxInstance.GetComponent<FXDestroySelf>();

        if (fxAction != null)
        {
            fxAction.Play();
            return fxInstance;
        }

        FXDeactiveSelf fxDeactive = fxInstance.GetComponent<FXDeactiveSelf>();

        if (fxDeactive != null)
        {
            fxDeactive.Play();
        }

        return fxInstance;
    }

    /// <summary>
    /// Stops whichever of the two effect components is present; an object carrying both has both
    /// stopped.
    /// </summary>
    static public void StopFX(GameObject playedFXObj)
    {
        FXDestroySelf destroySelf = playedFXObj.GetComponent<FXDestroySelf>();
        if (destroySelf != null) destroySelf.Stop();

        FXDeactiveSelf deactiveSelf = playedFXObj.GetComponent<FXDeactiveSelf>();
        if (deactiveSelf != null) deactiveSelf.Stop();
    }

    /// <summary>
    /// Normal fire uses the damage pool and missile fire the explosion pool; any other fire type
    /// plays nothing and returns null.
    /// </summary>
    static public FXDeactiveSelf PlayBeastDamagedEffect(Vector2 hitPos, eTroopFire fireType)
    {
        FXDeactiveSelf fx = null;
        if (fireType == eTroopFire.Normal)
        {
            //리액티브 이펙트
            fx = BeastDmgFXPool.PopObj(hitPos);
        }
        else if (fireType == eTroopFire.Missile)
        {
            //각각의 이펙트.
            fx = BeastDmgExpFXPool.PopObj(hitPos);
        }
        return fx;
    }

    /// <summary>
    /// A null or empty sound name is skipped before it reaches the sound player.
    /// </summary>
    static public void PlaySFX(eSFX_Priority priority, string strSoundName)
    {
        if (string.IsNullOrEmpty(strSoundName))
        {
            return;
        }

        App.Instance.Sound.Fx.Play(priority, strSoundName);
    }
    #endregion

    /// <summary>
    /// While the ad gold buff is active its factor is divided out first, so the average tracks
    /// unbuffed gold. The new rate is weighted 0.6 against 0.4 for the old average: an average of
    /// 200 and 30 gold over 0.25 scaled minutes (120 per minute) gives 80 + 72 = 152. The elapsed
    /// time is scaled by Time.timeScale, and when it is not positive the average stays unchanged,
    /// though the loot time is still reset.
    /// </summary>
    static private void CalcAverageGoldPerMinute(long amountThisTime)
    {
        double averageBefore = UserProperty.BeastGoldPerMinute;

        amountThisTime = GameDB.IsActiveADGoldBuff ?
        Convert.ToInt64((amountThisTime / GameDB.ADGoldBuff)) : amountThisTime;

        var timeElapsed = App.Instance.CurrentTime - App.Instance.LastLootGoldTime;
        double scaledMinutes = timeElapsed.TotalMinutes * Time.timeScale;
        if (scaledMinutes > 0)
        {
            var goldPerMinThisTime = amountThisTime / scaledMinutes;
            UserProperty.BeastGoldPerMinute = averageBefore * 0.4 + goldPerMinThisTime * 0.6;
        }

        App.Instance.LastLootGoldTime = App.Instance.CurrentTime;
    }

    #region 유저 레벨 및 랭킹

    /// <summary>
    /// Raised from RequestLevelUpBroadcast with the current account level.
    /// </summary>
    static public Broadcaster<int> OnUserLevelUp
    {
        get { return onUserLevelUpMIC.Broadcaster; }
    }

    static public Broadcaster<double> OnUpdateUserRank
    {
        get { return onUpdateUserRankMIC.Broadcaster; }
    }

    static private Broadcaster<int>.MIC onUserLevelUpMIC = new Broadcaster<int>.MIC();
    static private Broadcaster<double>.MIC onUpdateUserRankMIC = new Broadcaster<double>.MIC();

    /// <summary>
    /// Level 999 takes no experience at all. StackedAccountEXP keeps the running total, while
    /// AccountEXP is reduced at each level up. The loop allows several level ups per call: at level
    /// 5 needing 100 with 30 held, adding 250 gives 280, which becomes level 6 with 180, and level
    /// 7 with 30 if level 6 needs 150. AccountDic must hold an entry for every level reached.
    /// </summary>
    public static void AddExp(double exp)
    {
        if (UserProperty.AccountLevel.Value == 999)
        {
            return;
        }
        UserProperty.AccountEXP += exp;
        UserProperty.StackedAccountEXP += exp;
        double requirEXP = GameHost.GameDB.AccountDic[UserProperty.AccountLevel.Value].EXP;

        while (UserProperty.AccountEXP >= requirEXP)
        {
            UserProperty.AccountLevel.Value += 1;
            UserProperty.AccountEXP -= requirEXP;

            requirEXP = GameHost.GameDB.AccountDic[UserProperty.AccountLevel.Value].EXP;
            // Each level reached is queued separately for the lobby.
            LobbyRuler.EnqueueAccountLevelUp(UserProperty.AccountLevel.Value);
        }
    }

    /// <summary>
    /// Broadcasts the current level and the stacked experience total.
    /// </summary>
    public static void RequestLevelUpBroadcast()
    {
        onUserLevelUpMIC.Say(UserProperty.AccountLevel.Value);
        onUpdateUserRankMIC.Say(UserProperty.StackedAccountEXP);
    }
    #endregion

    /// <summary>
    /// Shows or hides the stage label and the stage number text together.
    /// </summary>
    static private void setActiveStageText(bool isActive)
    {
        Bind.Battle.Stage.gameObject.SetActive(isActive);
        Bind.Battle.StgaeNumberText.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Writes the decoded current stage value into the battle's stage number text.
    /// </summary>
    static private void updateStageNumberUI()
    {
        LongEnc stage = UserProperty.CurrentStage;
        Bind.Battle.StgaeNumberText.text = stage.Value.ToString();
    }
}
