///////////////////////////////
// DB
///////////////////////////////
//! @brief DB 전체 프로퍼티를 접근하기 위해 키값으로 접근하기 위해 사용하는 열거형 클래스
public enum eInvent
{
    /// <summary>
    /// Explicit values, 100 apart, serve as DB keys; keep them fixed when adding or reordering
    /// entries.
    /// </summary>
    AddAtk = 50500100,
    AddStageRecovery = 50500200,
    WreckHitGoldChance = 50500300,
    WreckHitGoldRatio = 50500400,
    WreckHitMeatChance = 50500500,

    OfflineGold = 50500600,
    WreckBreakGoldChance = 50500700,
    WreckBreakGoldRatio = 50500800,
    WreckBreakCandyChance = 50500900,
    WreckBreakMeatChance = 50501000,

    AddUpgradeChance = 50501100,
    AddSupplyBoxChance = 50501200,
    ReduceUnionCost = 50501300,
    ReduceSupportSkillCooltimeA = 50501400,
    ReduceSupportSkillCooltimeB = 50501500,

    ReduceSupportSkillCooltimeC = 50501600,
    ReduceCookTIme = 50501700,
    AddMutantChance = 50501800,
    AddCriRatio = 50501900,
    ReduceBeastLevelUpCost = 50502000,
}

public enum eBeastRole
{
    /// <summary>
    /// Tank is 0; the rest follow as 1 to 3.
    /// </summary>
    Tank = 0,
    Close,
    Long,
    Fly,
}

public enum eCoolTime
{
    /// <summary>
    /// Implicit values 0–7, so reordering changes their numbers.
    /// </summary>
    ADSpeedBuff, ADGoldBuff, ADCandy, ADRecovery, BattleAssistA, BattleAssistB, BattleAssistC, EquipCook
}



///////////////////////////////
// Battle
///////////////////////////////
public enum eBattleRegionType
{
    Common, Desert, City, Space
}

//! @brief 전투 아이템 종류 (비트 노드 옵션, 아이템으로 발휘되는 버프 계열 항목)
//! @details 비트 및 레어도 데이터에서 지원하는 값 (보통 % 단위 배수 값)의 집합
public enum eBattleStatus
{
    /// <summary>
    /// BattleAttackPower
    /// </summary>
    Power,
    /// <summary>
    /// BattleCriticalChance
    /// </summary>
    CriChance,
    /// <summary>
    /// BattleCriticalMultiplier
    /// </summary>
    CriRatio,
    /// <summary>
    /// LootChange
    /// </summary>
    GoldLootChance,
    /// <summary>
    /// LootAmount
    /// </summary>
    GoldLootRatio,
    /// <summary>
    /// Entries have implicit values, so new ones go at the end to keep existing numbers.
    /// </summary>
    MeatLootChance,
    Recovery,
    BonusBoxPercent,
    WreckDropGoldChance,
    WreckDropGoldRatio,
    WreckDropCandyChance,
    WreckDropMeatChance,
    ReduceSupportCoolA,
    ReduceSupportCoolB,
    ReduceSupportCoolC,
    AddSupportPowerA,
    AddSupportPowerB,
    AddSupportPowerC

}

//! @brief 잠시 이름만.
public enum eBattleItem
{
    GoldPower, GoldCriChance, GoldCriRatio, GoldLootRatio, GoldSupportPowerA,
    GoldSupportPowerB, GoldSupportPowerC, CandyRecoveryBattle, CandyRecoveryLobby,
    CandyPower, CandyCriChance, CandyCriRatio, CandyLootRatio
};

/// <summary>
/// PawnState_Battle_Zone 에서 사용할 화면 구간
/// Left/Right는 배틀 진입 여부에 따른 UI 체크시 한쪽 화면 알림
/// </summary>
public enum eBattleZone
{
    BattleZone1, BattleZone2, BattleZone3, BattleZone4
}

//! @brief 비트 일반 공격 시 검증해야 함 var
public enum eBeastNormalProjectileType
{
    /// <summary>
    /// None is 0, the default for an unset field.
    /// </summary>
    None, Normal, Poison, Fire, Energy, Wind, Laser
}

public enum eProjectileMoveType
{
    /// <summary>
    /// Explicit values, so reordering entries keeps their numbers.
    /// </summary>
    StraightLine = 0, Homing = 1, NoMove = 2, Parabolic = 3, StepMove = 4, XCoord = 5
}




///////////////////////////////
// Camera
///////////////////////////////
public enum eCameraActType
{
    Move, ZoomInOut
}




///////////////////////////////
// Etc
///////////////////////////////
//! @brief 파이어 베이스 로깅용 에러 시간 검증 열거형
public enum eErrorTime
{
    Passed, Ignored, Unknown
}

public enum ePopMsgMoveType
{
    /// <summary>
    /// Pop msg 가 올라가요
    /// </summary>
    Up,
    /// <summary>
    /// Pop msg 가 내려가염
    /// </summary>
    Down,
    /// <summary>
    /// 멈춰요
    /// </summary>
    Stop
}

public enum eProjectileJudgeType
{
    TargetPosition,
    TargetPositionX,
    TargetPositionY,
    TargetWreckWithGroundTroop,
    TargetWreckWithFlyTroop,
    WreckOrGround,
    DirectTargetWreck,
    StageClear,
    CollisionBeast,
}

///////////////////////////////
// 언어
///////////////////////////////
//! @details 언어 종류
public enum eLang
{
    /// <summary>
    /// 한국어
    /// </summary>
    KR,
    /// <summary>
    /// 영어
    /// </summary>
    EN,
    /// <summary>
    /// 프랑스어
    /// </summary>
    FR,
    /// <summary>
    /// 중국어(번체, tw)
    /// </summary>
    ZhHant,
    /// <summary>
    /// 독일어
    /// </summary>
    DE,
    /// <summary>
    /// 포르투칼어
    /// </summary>
    PT,
    /// <summary>
    /// 중국어 (간체)
    /// </summary>
    ZhHans,
    /// <summary>
    /// 스페인어
    /// </summary>
    ES,
    /// <summary>
    /// 일본어
    /// </summary>
    JP,
    /// <summary>
    /// 러시아어
    /// </summary>
    RU,

    /// <summary>
    /// 비정상적인 상태
    /// </summary>
    Unknown
}

//! @brief 광고 이벤트 타입
public enum eAdbricksType
{
    GameTitle,
    GameServiceTryLogin,
    InGameMain,
    TutoZombieProduct,
    TutoZombieCombine,
    TutoZombieLevelUp,
    TutoProductResearch,
    EnterStage,
    LevelUp,
    FirstPurchaseTry,
    FirstPurchaseComplete,
    OpenShop,
    BuyItemInShop,
    CloseShop,
    DispatchUIOpen,
    ShowdownUIOpen,
    ZombieResearchUIOpen,
    ZombieResearchLevelUp,
    ZombieTraitChange,
    WaitingRoomUpgrade,
    DeadlyMachineSpeedUpgrade,
    DeadlyMachineCapacityUpgrade,
    AutoMergeRetraining,
    AutoAddProduction,
    DeadlyMachineGradeUpgrade,
    Jackpot,
    Overclock,
    AttackIncreaseFromGold,
    CriticalPerIncreaseFromGold,
    CriticalDamageIncreaseFromGold,
    AcquireGoldIncreaseFromGold,
    AutoLaunchTimeDecreasedFromCandy,
    AttackIncreaseFromCandy,
    CriticalPerIncreaseFromCandy,
    CriticalDamageIncreaseFromCandy,
    AcquiredGoldBonusCandy,
    InventionUIOpen,
    ZombieProduction,
    ZombieCombine,
    StageClear,
    ADGoldBuff,
    ADATKBuff,
    ADSpeedBuff,
    ADCandyBuff,
    ADInterstitial,
    ADLevelUp
}

//! @brief 맵 거리 검증 타입
public enum eMapDistanceType
{
    /// <summary>
    /// BattleMap에 가장 가까움
    /// </summary>
    Closest = 0,
    /// <summary>
    /// BattleMap 안에 있음
    /// </summary>
    BattleMap,
    /// <summary>
    /// BattleMap 뒤에 있음
    /// </summary>
    BehindBattleMap,
    /// <summary>
    /// BattleMap에 3구간 정도 떨어져 있음 (= Far로 봐도 됨)
    /// </summary>
    Far,
    /// <summary>
    /// 가장 멀리 떨어져 있음. BattleMap에서 notice될 수 없는 상태
    /// </summary>
    Farthest
}

//! @brief 행동 상태
public enum ePawnState
{
    /// <summary>
    /// Battle
    /// </summary>
    Battle_Spawn,
    Battle_Idle,
    Battle_Move,
    Battle_Skill,
    Battle_Attack,
    Battle_AfterAttack,
    Battle_Escape,
    Battle_Destroying,
    Battle_Death,

    /// <summary>
    /// Lobby
    /// </summary>
    Lobby_OutFence,
    /// <summary>
    /// Lobby states follow the nine battle states, so Lobby_OutFence is 9 and this is 10.
    /// </summary>
    Lobby_Idle,
    Lobby_Spawn,
    Lobby_Stroll,
    Lobby_Picked,
    Lobby_Paused
}

//! @brief 맵 상태
//! @details 맵 도착시 필요한 액션에 의해서만 적용되기 때문에. 어떤 도착 함수의 행동인지 구분하기 위해 사용
public enum eMapType
{
    /// <summary>
    /// Field, EnterCity, City and LeaveCity match region IDs 100, 200, 300 and 400 in IDFinder.
    /// </summary>
    Field,
    EnterCity,
    City,
    LeaveCity,
    /// <summary>
    /// IDFinder treats AnyWhere both as a troop that fits every region and as the result for an
    /// unknown region.
    /// </summary>
    AnyWhere,
    /// <summary>
    /// IDFinder's region mapping never returns Boss.
    /// </summary>
    Boss
}

//! @details 적 행동 상태
public enum eBehaviorState
{
    ToMove_Move,
    ToMove_Escape,
    ToMove_CloseAttack,
    ToMove_LongAttack,
    ToMove_WreckDamage,
    ToMove_WreckDestroy,
    ToMove_Skill_Rush_Start,
    ToMove_Skill_Rush_Doing,
    ToZoom_Move,
    ToZoom_Attack,
    None,
}

public enum eBuffIconType
{
    /// <summary>
    /// MaxValue is 4, the number of entries before it. The three names after it are older names
    /// of slots 0-2, so the 4-slot icon arrays stay in range.
    /// </summary>
    SupplyBoxSpeedUp, SupportFire_Healer, SupportFire_Attacker, Ads_RewardGoldBuff, MaxValue,
    Paycoin_GoldFever = SupplyBoxSpeedUp, Paycoin_RainbowBoom = SupportFire_Healer, Sale_HourlyGoldBuff = SupportFire_Attacker
}

//! @brief 숫자로 중심 도시 검색 enum
public enum eCity
{
    /// <summary>
    /// Starts at 1, so A–F are 1–6 and 0 is no member.
    /// </summary>
    A = 1, B, C, D, E, F
}

//! @brief 보스 파킹 타워에서 Left, Right 파라미터를 숫자로 변환된 열거형 
public enum eBossParkingTowerLauncher
{
    /// <summary>
    /// Two entries per floor, so value / 2 gives the zero-based floor: ThirdFloor2 is 5, floor 2.
    /// </summary>
    FirstFloor1, FirstFloor2,
    SecondFloor1, SecondFloor2,
    ThirdFloor1, ThirdFloor2
}

//! @brief 리뉴얼 레이더 LobbyStatusType 변수 전달 값
public enum eLobbyStatus
{
    /// <summary>
    /// Space is 0; the rest follow as 1 to 11.
    /// </summary>
    Space = 0,
    CreatorTime,
    CreatorMaxCount,
    AutoCreate,
    AutoUnion,
    UnionUpgradeChance,
    CreatorUpgrade,
    OverClock,
    MutantChance,
    DiscountComposite,
    Recovery,
    ReduceBeastLevelUpCost
}
