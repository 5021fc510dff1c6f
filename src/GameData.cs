/*
 * Holds the game's balance data: fixed tuning constants, a hard-coded skill table, and lookup
 * tables that ParseTables fills by decrypting bundled text tables, checking each against a SHA1
 * hash listed in an index table and splitting rows on semicolons. ReloadStatusValues then combines
 * the player's upgrade and invention levels from UserProperty into BattleStatusDic and
 * LobbyStatusDic. Most getters below mix those cached values with per-beast, per-equipment and
 * per-stage formulas. Order matters: tables must be parsed before ReloadStatusValues runs, and the
 * status dictionaries must be reloaded after any level change or the getters return stale values.
 * Several property getters also switch buff icons on or off as a side effect of being read.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Encryption;

/// <summary>
/// Every table dictionary below starts empty and is filled with Add by the Set...Table methods, so
/// each table needs unique keys and each instance can be parsed only once.
/// </summary>
public class GameData
{
	/// <summary>
	/// Highest beast id seen by SetBeastTable; it is reset to 0 at the start of each beast-table
	/// parse.
	/// </summary>
	public int MaxBeastID = 0;
	
	public Dictionary<int, MapDB> MapDic = new Dictionary<int, MapDB>();  // type, data
	public Dictionary<int, GameObject> WreckDic = new Dictionary<int, GameObject>();  // wreckID, data
    public Dictionary<int, GameObject> BollardDic = new Dictionary<int, GameObject>();  // wreckID, data
	/// <summary>
	/// Unlike the other prefab maps, entries here are TroopDB records, and FindWreckPrefabByID
	/// reads their Prefab field.
	/// </summary>
	public Dictionary<int, TroopDB> TroopDBDic = new Dictionary<int, TroopDB>();  // wreckID, data
    public Dictionary<int, GameObject> ProbDic = new Dictionary<int, GameObject>();  // wreckID, data
    public Dictionary<int, GameObject> BossDic = new Dictionary<int, GameObject>();  // wreckID, data
    /// <summary>
    /// Keyed by wreck base ids whose last digit is 0; GetRelevantWreckStatus strips the last digit
    /// of a wreck id before looking it up here.
    /// </summary>
    public Dictionary<int, BuildingStatusDB> BuildingDic = new Dictionary<int, BuildingStatusDB>();  // id, data
	public Dictionary<int, BeastStatusDB> BeastDic = new Dictionary<int, BeastStatusDB>();  // id, data
	public Dictionary<int, EquipItemDB> EquipItemDic = new Dictionary<int, EquipItemDB>();  // id, data
    /// <summary>
    /// Gold-bought levels: the row at the player's current level supplies both the stat bonus and
    /// the price of the next purchase, and a missing level+1 row marks the maximum.
    /// </summary>
    public Dictionary<int, BattleFactorDB> BattleFactorDic = new Dictionary<int, BattleFactorDB>();  // level, data
	/// <summary>
	/// Candy-bought counterpart of BattleFactorDic, which also carries the battle and lobby
	/// recovery columns.
	/// </summary>
	public Dictionary<int, BattleFactorDB> BattleFactorGemDic = new Dictionary<int, BattleFactorDB>();  // level, data
	public Dictionary<int, CriChanceDB> CriChanceGoldDic = new Dictionary<int, CriChanceDB>();  // level, data
	public Dictionary<int, CriChanceDB> CriChanceGemDic = new Dictionary<int, CriChanceDB>();  // level, data
    public Dictionary<int, AutoAttackTimeDB> AutoAttackTimeDic = new Dictionary<int, AutoAttackTimeDB>();  // level, data
	public Dictionary<int, CreatorTableDB> CreatorDic = new Dictionary<int, CreatorTableDB>();  // level, data
	public Dictionary<int, CreatorAutoDB> CreatorAutoDic = new Dictionary<int, CreatorAutoDB>();  // level, data
	public Dictionary<int, LobbySpaceDB> LobbySpaceDic = new Dictionary<int, LobbySpaceDB>();  // level, data
	public Dictionary<int, CreatorUpgradeDB> CreatorUpgradeDic = new Dictionary<int, CreatorUpgradeDB>();  // level, data
	public Dictionary<int, UpgradeChanceDB> UpgradeChanceDic = new Dictionary<int, UpgradeChanceDB>();  // level, data
	public Dictionary<int, AccountDB> AccountDic = new Dictionary<int, AccountDB>();  // level, data
	public Dictionary<string, ShopDB> ShopDic = new Dictionary<string, ShopDB>();  // idName, data
	/// <summary>
	/// Filled for every eQuest value, even quests with no columns in the quest table, so lookups by
	/// key never miss but some QuestDB.Value maps stay empty.
	/// </summary>
	public Dictionary<eQuest, QuestDB> QuestDic = new Dictionary<eQuest, QuestDB>();  // questKey, data
	public Dictionary<eTraitType, TraitDB> TraitDic = new Dictionary<eTraitType, TraitDB>();  // type, data
    public Dictionary<int, TraitGemCostDB> ChangeTraitCostDic = new Dictionary<int, TraitGemCostDB>();  // type, data
	/// <summary>
	/// Pre-filled with null for every eInvent value, then overwritten for the twenty ids derived in
	/// SetInventionTable.
	/// </summary>
	public Dictionary<eInvent, InventionDB> InventionDic = new Dictionary<eInvent, InventionDB>();  // type, data
	public Dictionary<int, LocalizeDB> LocalizeDic = new Dictionary<int, LocalizeDB>();  // stringNum, data

    /// <summary>
    /// Derived battle modifiers rebuilt by ReloadStatusValues; the constructor seeds every
    /// eBattleStatus key with 0, so reads before the first reload return 0 instead of throwing.
    /// </summary>
    public Dictionary<eBattleStatus, float> BattleStatusDic = new Dictionary<eBattleStatus, float>();
    /// <summary>
    /// Derived lobby modifiers, seeded and rebuilt the same way as BattleStatusDic.
    /// </summary>
    public Dictionary<eLobbyStatus, float> LobbyStatusDic = new Dictionary<eLobbyStatus, float>();
    /// <summary>
    /// Hard-coded skills keyed by beast id; GetSkillAttrByBeastID indexes it directly, so a beast
    /// id missing here throws. Chance and Value are copied into BeastSkillAttr as ActChance and
    /// Constant. For damage skills GetBeastSkillDamageAmount multiplies Constant by attack power,
    /// e.g. SonicBoom at Value 2 with power 100 totals 200 spread over its hits. NoSkill rows carry
    /// zero chance and zero value.
    /// </summary>
    public Dictionary<int, SkillDB> SkillDic = new Dictionary<int, SkillDB>() 
    {
        { 1000010, new SkillDB() { Type = eSkillType.StrongFist, Chance = 0.15f, Value = 2f } },
        { 1000011, new SkillDB() { Type = eSkillType.Rush, Chance = 0.25f, Value = 0f } },
        { 1000020, new SkillDB() { Type = eSkillType.ElectricWave, Chance = 0.15f, Value = 3f } },
        { 1000021, new SkillDB() { Type = eSkillType.ElectricWave, Chance = 0.2f, Value = 3f } },
        { 1000030, new SkillDB() { Type = eSkillType.HealSelf, Chance = 0.1f, Value = 0.1f } },
        { 1000031, new SkillDB() { Type = eSkillType.HealSelf, Chance = 0.1f, Value = 0.15f } },
        { 1000040, new SkillDB() { Type = eSkillType.OffensePowerUp, Chance = 0.2f, Value = 2f } },
        { 1000041, new SkillDB() { Type = eSkillType.CarpetBoming, Chance = 0.03f, Value = 10f } },
        { 1000050, new SkillDB() { Type = eSkillType.PowerWave, Chance = 0.4f, Value = 1f } },
        { 1000051, new SkillDB() { Type = eSkillType.AttackGoldUpWhole, Chance = 0.3f, Value = 0.75f } },
        { 1000060, new SkillDB() { Type = eSkillType.AttackSpeedUp, Chance = 0.1f, Value = 3f } },
        { 1000061, new SkillDB() { Type = eSkillType.AttackSpeedUp, Chance = 0.2f, Value = 2.25f } },
        { 1000070, new SkillDB() { Type = eSkillType.SonicBoom, Chance = 0.25f, Value = 2f } },
        { 1000071, new SkillDB() { Type = eSkillType.SonicBoom, Chance = 0.2f, Value = 2.5f } },
        { 1000080, new SkillDB() { Type = eSkillType.ThrowBolt, Chance = 0.4f, Value = 1.6f } },
        { 1000081, new SkillDB() { Type = eSkillType.ThrowBolt, Chance = 0.2f, Value = 2.5f } },
        { 1000090, new SkillDB() { Type = eSkillType.AttackSpeedUp, Chance = 0.1f, Value = 3.5f } },
        { 1000091, new SkillDB() { Type = eSkillType.AttackSpeedUp, Chance = 0.5f, Value = 1.6f } },
        { 1000100, new SkillDB() { Type = eSkillType.ThrowRock, Chance = 0.25f, Value = 4f } },
        { 1000101, new SkillDB() { Type = eSkillType.AttackGoldUpWhole, Chance = 0.5f, Value = 0.5f } },
        { 1000110, new SkillDB() { Type = eSkillType.FireMissile, Chance = 0.25f, Value = 2f } },
        { 1000111, new SkillDB() { Type = eSkillType.FireMissile, Chance = 0.1f, Value = 5.5f } },
        { 1000120, new SkillDB() { Type = eSkillType.OffensePowerUp, Chance = 0.1f, Value = 3f } },
        { 1000121, new SkillDB() { Type = eSkillType.OffensePowerUp, Chance = 0.15f, Value = 3f } },
        { 1000130, new SkillDB() { Type = eSkillType.StrongFist, Chance = 0.1f, Value = 3.5f } },
        { 1000131, new SkillDB() { Type = eSkillType.StrongFist, Chance = 0.6f, Value = 1.5f } },
        { 1000140, new SkillDB() { Type = eSkillType.HealSelf_OnAttack, Chance = 0.05f, Value = 0.3f } },
        { 1000141, new SkillDB() { Type = eSkillType.HealSelf_OnAttack, Chance = 0.75f, Value = 0.02f } },
        { 1000150, new SkillDB() { Type = eSkillType.Cyclone, Chance = 0.3f, Value = 2f } },
        { 1000151, new SkillDB() { Type = eSkillType.Cyclone, Chance = 0.25f, Value = 2.5f } },
        { 1000160, new SkillDB() { Type = eSkillType.AttackSpeedUp, Chance = 0.35f, Value = 1.8f } },
        { 1000161, new SkillDB() { Type = eSkillType.AttackSpeedUp, Chance = 0.45f, Value = 1.7f } },
        { 1000170, new SkillDB() { Type = eSkillType.HealWhole, Chance = 0.35f, Value = 0.08f } },
        { 1000171, new SkillDB() { Type = eSkillType.OffensePowerUpWhole, Chance = 0.3f, Value = 2f } },
        { 1000180, new SkillDB() { Type = eSkillType.ThunderDrop, Chance = 0.2f, Value = 2.5f } },
        { 1000181, new SkillDB() { Type = eSkillType.ThunderDrop, Chance = 0.5f, Value = 1.8f } },
        { 1000190, new SkillDB() { Type = eSkillType.BoneRain, Chance = 0.08f, Value = 5f } },
        { 1000191, new SkillDB() { Type = eSkillType.BoneRain, Chance = 0.15f, Value = 4.25f } },
        { 1000200, new SkillDB() { Type = eSkillType.LaserBeam, Chance = 0.05f, Value = 8f } },
        { 1000201, new SkillDB() { Type = eSkillType.LaserBeam, Chance = 0.05f, Value = 10f } },
        { 1000210, new SkillDB() { Type = eSkillType.PrickleRise, Chance = 0.2f, Value = 2.5f } },
        { 1000211, new SkillDB() { Type = eSkillType.PrickleDrop, Chance = 0.2f, Value = 3f } },        
        { 1000220, new SkillDB() { Type = eSkillType.ThrowRock, Chance = 0.3f, Value = 4f } },
        { 1000221, new SkillDB() { Type = eSkillType.Rush, Chance = 0.3f, Value = 0f } },
        { 1000230, new SkillDB() { Type = eSkillType.BatCyclone, Chance = 0.05f, Value = 8.5f } },
        { 1000231, new SkillDB() { Type = eSkillType.BatCyclone, Chance = 0.1f, Value = 6f } },
        { 1000240, new SkillDB() { Type = eSkillType.AttackSpeedUp, Chance = 0.15f, Value = 3f } },
        { 1000241, new SkillDB() { Type = eSkillType.AttackSpeedUp, Chance = 0.1f, Value = 5f } },
        { 1000250, new SkillDB() { Type = eSkillType.AttackGoldUp, Chance = 0.3f, Value = 4f } },
        { 1000251, new SkillDB() { Type = eSkillType.OffensePowerUpWhole, Chance = 0.1f, Value = 4f } },
        { 1000260, new SkillDB() { Type = eSkillType.NoSkill, Chance = 0f, Value = 0f } },
        { 1000261, new SkillDB() { Type = eSkillType.NoSkill, Chance = 0f, Value = 0f } },
        { 1000270, new SkillDB() { Type = eSkillType.NoSkill, Chance = 0f, Value = 0f } },
        { 1000271, new SkillDB() { Type = eSkillType.NoSkill, Chance = 0f, Value = 0f } },
        { 1000280, new SkillDB() { Type = eSkillType.Rush, Chance = 0.33f, Value = 0f } },
        { 1000281, new SkillDB() { Type = eSkillType.HealSelf_OnAttack, Chance = 0.3f, Value = 0.15f } },
        { 1000290, new SkillDB() { Type = eSkillType.NoSkill, Chance = 0f, Value = 0f } },
        { 1000291, new SkillDB() { Type = eSkillType.NoSkill, Chance = 0f, Value = 0f } },
        { 1000300, new SkillDB() { Type = eSkillType.NoSkill, Chance = 0f, Value = 0f } },
        { 1000301, new SkillDB() { Type = eSkillType.NoSkill, Chance = 0f, Value = 0f } },
    };

    // #Beast StaticValues 
    // #Base
    public readonly float LeaveRewardGoldRatio = 0.01f;
    public readonly int LobbyBeastLayer = 11;  // DB에서 받는 값을 Merge 해야하기에 임시 readonly 처리
	public readonly int BeastBaseID = 1000000;  // DB에서 받는 값을 Merge 해야하기에 임시 readonly 처리
	public readonly int WreckBaseID = 2000000;  // DB에서 받는 값을 Merge 해야하기에 임시 readonly 처리
	/// <summary>
	/// Stamina tables are filled for indexes 0 through this value, so a beast level may reach
	/// exactly this number.
	/// </summary>
	public readonly uint BeastMaxLevel = 2500;  // BeastMaxLevel + 1 해줘야한다
	public readonly int BeastSkillUseLevel = 100;
	/// <summary>
	/// Base mutant probability; ReloadStatusValues scales it by the AddMutantChance invention, e.g.
	/// a factor of 0.5 gives 0.02 + 0.01 = 0.03.
	/// </summary>
	public readonly float BasisMutantChance = 0.02f;
    
    // 최초 비스트 번호 == 루비시
    int defaultNewBeastID = int.MaxValue;

    public readonly int OverClockCost = 3000;
    public readonly int EquipInventoryUnlockCost = 300;
    public int ADCandyReward = 100;
    /// <summary>
    /// Base seconds per produced beast; the CreatorTime property multiplies it by the reduction
    /// multiplier in LobbyStatusDic.
    /// </summary>
    public readonly float BaseNewbieProductTime = 10f;

	/// <summary>
	/// Base supply box chance; BonusBoxPercent becomes this times one plus the AddSupplyBoxChance
	/// factor, e.g. a factor of 0.5 gives about 0.5.
	/// </summary>
	private const float supplyBoxShowChance = 0.333333f;
    
    /// <summary>
    /// Fraction of the leftmost live wreck's max HP that a supply box meteor deals in total, split
    /// across its hits.
    /// </summary>
    public readonly float SupplyBoxMeteorPower = 0.75f;
    
    public readonly float BasisSupportFirePowerA = 8.5f;
    public readonly float BasisSupportFirePowerB = 0.5f;
    public readonly float BasisSupportFirePowerC = 1f;

    /// <summary>
    /// Filled from one column of the beast table, keyed by the same beast id as BeastDic.
    /// </summary>
    public Dictionary<int, int> BeastSetReward = new Dictionary<int, int>();
    
	public readonly int InventPickCost = 50;
	/// <summary>
	/// Base pick percentages per invention; GetChanceSumInventItem adds these, and with nothing
	/// excluded the twenty values total 1420.
	/// </summary>
	public readonly Dictionary<eInvent, int> InventPickBasePercentDic = new Dictionary<eInvent, int>()
	{
		{ eInvent.AddAtk, 100 },
		{ eInvent.AddStageRecovery, 100 },
		{ eInvent.WreckHitGoldChance, 100},
		{ eInvent.WreckHitGoldRatio, 50 },
		{ eInvent.WreckHitMeatChance, 30 },
		{ eInvent.OfflineGold, 100 },
		{ eInvent.WreckBreakGoldChance, 100 },
		{ eInvent.WreckBreakGoldRatio, 100 },
		{ eInvent.WreckBreakCandyChance, 75 },
		{ eInvent.WreckBreakMeatChance, 75 },

		{ eInvent.AddUpgradeChance, 10 },
		{ eInvent.AddSupplyBoxChance, 50 },
		{ eInvent.ReduceUnionCost, 50 },
		{ eInvent.ReduceSupportSkillCooltimeA, 100 },
		{ eInvent.ReduceSupportSkillCooltimeB, 100 },
		{ eInvent.ReduceSupportSkillCooltimeC, 100 },
		{ eInvent.ReduceCookTIme, 50 },
		{ eInvent.AddMutantChance, 20 },
		{ eInvent.AddCriRatio, 100 },
		{ eInvent.ReduceBeastLevelUpCost, 10 },
	};

	/// <summary>
	/// The nine values total 168, so they are relative amounts rather than percentages that add up
	/// to 100.
	/// </summary>
	public readonly Dictionary<eSupplyBoxType,float> SupplyBoxItemChanceDic = new Dictionary<eSupplyBoxType,float>()
	{
		{ eSupplyBoxType.Gold, 15 },
		{ eSupplyBoxType.SuperGold, 3 },
		{ eSupplyBoxType.Meat, 20 },
		{ eSupplyBoxType.Candy, 15 },
		{ eSupplyBoxType.BeastHeal, 25 },
		{ eSupplyBoxType.BeastSuperHeal, 15 },
		{ eSupplyBoxType.SpeedUp, 25 },
		{ eSupplyBoxType.Meteo, 25 },
		{ eSupplyBoxType.Ads, 25 },
	};

	/// <summary>
	/// Seeds both status maps with 0 for every enum value. Keys that ReloadStatusValues never
	/// assigns, such as battle statuses that fall to its default case, stay at 0 for the life of
	/// the object.
	/// </summary>
	public GameData()
	{
		foreach (eBattleStatus key in Enum.GetValues(typeof(eBattleStatus)))
		{
			BattleStatusDic.Add(key, 0f);
		}

		foreach (eLobbyStatus key in Enum.GetValues(typeof(eLobbyStatus)))
		{
			LobbyStatusDic.Add(key, 0f);
		}
	}

	public List<int> BeastKeyIDList
	{
		get { return App.Instance.BeastElements.KeyIDList; }
	}

	/// <summary>
	/// Set by SetBeastTable to the grade of the row with the highest beast id, not to the largest
	/// grade in the table.
	/// </summary>
	public int BeastMaxGrade { get; private set; }

	/// <summary>
	/// Maps a beast's grade onto the lobby gradient as grade over BeastMaxGrade; grade 3 with a max
	/// grade of 6 samples the gradient at 0.5. Throws for ids missing from BeastDic.
	/// </summary>
	public Color GetBeastGradeColor(int ID)
	{
		int value = BeastDic[ID].Grade;
		float ratio = (float)value / (float)BeastMaxGrade;
		return GameHost.Bind.Lobby.BeastGradeColors.Evaluate(ratio);
	}

	public readonly List<eQuest> MeatRewardQuest = new List<eQuest>()
	{
		eQuest.NewBeast,
		eQuest.NewMutant
	};

	public readonly int RewardTabUnlockLevel = 2;
	public readonly int EquipFindAllowAccountLevel = 20;
	public readonly Dictionary<eQuest,int> QuestActiveDic = new Dictionary<eQuest, int>()
	{
		{ eQuest.SumBeastLevel, 0 },
		{ eQuest.CreateBeast, 3 },
		{ eQuest.NewBeast, 3 },
		{ eQuest.BeastSpace, 4 },
		{ eQuest.Stage, 5 },
		{ eQuest.UnionBeast, 8 },
		{ eQuest.AccountLevel, 10 },
		{ eQuest.UseSupport, 15 },
		{ eQuest.EquipFind, 20 },
		{ eQuest.EquipCook, 20 },
		{ eQuest.InventProgress, 30 },
		{ eQuest.NewMutant, 35 },
	};

	public readonly Dictionary<eLobbyStatus, int> CreateFuncActiveDic = new Dictionary<eLobbyStatus, int>()
	{
		{ eLobbyStatus.Space, 0 },
		{ eLobbyStatus.CreatorMaxCount, 4 },
		{ eLobbyStatus.CreatorTime, 7 },
		{ eLobbyStatus.AutoUnion, 12 },
		{ eLobbyStatus.AutoCreate, 14 },
		{ eLobbyStatus.CreatorUpgrade, 100 },
		{ eLobbyStatus.UnionUpgradeChance, 130 },
		{ eLobbyStatus.OverClock, 2000 },
	};

	public readonly Dictionary<eBattleItem, int> BattleFuncActiveDic = new Dictionary<eBattleItem, int>()
	{
		{ eBattleItem.GoldPower, 0 },
		{ eBattleItem.GoldSupportPowerA, 6 },
		{ eBattleItem.GoldCriChance, 10 },
		{ eBattleItem.GoldCriRatio, 15 },
		{ eBattleItem.GoldSupportPowerB, 20 },
		{ eBattleItem.CandyRecoveryLobby, 25 },
		{ eBattleItem.GoldSupportPowerC, 35 },
		{ eBattleItem.CandyRecoveryBattle, 40 },
		{ eBattleItem.GoldLootRatio, 80 },
		{ eBattleItem.CandyCriChance, 90 },
		{ eBattleItem.CandyCriRatio, 90 },
		{ eBattleItem.CandyLootRatio, 120 },
		{ eBattleItem.CandyPower, 150 },
	};

	public readonly int EquipItemMaxLevel = 10;
	public readonly Dictionary<int,int> SetSlotUnlockStageDic = new Dictionary<int, int>()
	{
		{ 101, 0 },
		{ 102, 0 },
		{ 103, 60 },
		{ 104, 80 },
		{ 105, 100 },
		{ 106, 120 },
		{ 107, 150 },
		{ 108, 200 },
		{ 109, 300 },
		{ 110, 400 },
	};

	public readonly Dictionary<int,int> LaneSlotUnlockStageDic = new Dictionary<int, int>()
	{
		{ 0, 0 },
		{ 1, 2 },
		{ 2, 5 },
		{ 3, 10 },
		{ 4, 20 },
	};

	public readonly Dictionary<int,float> LootChanceEquipSituationDic = new Dictionary<int, float>()
	{
		{ 1, 0.001f },
		{ 2, 0.1f },
		{ 3, 0.001f },
		{ 4, 0.005f },
		{ 5, 0.005f },
	};

	/// <summary>
	/// Base durations; CookTime and GetBattleSupportFireCoolTime shorten the EquipCook and
	/// BattleAssist entries by invention factors.
	/// </summary>
	public readonly Dictionary<eCoolTime,TimeSpan> CoolTimeDic = new Dictionary<eCoolTime, TimeSpan>()
	{
		{ eCoolTime.ADSpeedBuff, TimeSpan.FromMinutes(20.0) },
		{ eCoolTime.ADGoldBuff,	TimeSpan.FromMinutes(20.0) },
		{ eCoolTime.ADCandy, TimeSpan.FromMinutes(20.0) },
		{ eCoolTime.ADRecovery,	TimeSpan.FromMinutes(60.0) },
		{ eCoolTime.BattleAssistA,	TimeSpan.FromMinutes(10.0) },
		{ eCoolTime.BattleAssistB,	TimeSpan.FromMinutes(30.0) },
		{ eCoolTime.BattleAssistC,	TimeSpan.FromMinutes(30.0) },
		{eCoolTime.EquipCook, TimeSpan.FromMinutes(60.0)},
	};

	public readonly TimeSpan WorkTimeOverClock = TimeSpan.FromSeconds(60.0);
	public readonly float OverClockCreateTime = 0.15f;
	public readonly float OverClockAutoCreateTime = 0.25f;
	public readonly float OverClockAutoUnionTime = 0.2f;

	public readonly float ADGoldBuff = 1.5f;
	/// <summary>
	/// Share of troops placed behind the wreck; GetRelevantTroopCount splits troops 80/20 with it,
	/// and GetRelevantTroopTotalDPS divides by it.
	/// </summary>
	public readonly float BattleTroopBehindWreckRatio = 0.2f;

	// for Runtime
	public bool IsCheatModeMutantChance = false;  // for Cheat

	/// <summary>
	/// Speed-up granted by a supply box; while it is true, SetGameSpeedBuff adds 0.3 to the time
	/// scale and UpdateSkillActiveRemainCounts counts it down.
	/// </summary>
	public bool IsActiveSupplyBoxSpeedUp { get; set; }
	/// <summary>
	/// Remaining count for the supply-box speed-up; each UpdateSkillActiveRemainCounts call
	/// decrements it, and it is clamped at 0.
	/// </summary>
	public int RemainActiveSupplyBoxSpeedUpConut { get; set; }
	public bool IsOpenedSupplyBoxAdsPopup { get; set; }

	/// <summary>
	/// Picks the id of a newly produced beast, starting from the lowest id in the beast table. With
	/// the CreatorUpgrade level's Chance read as a percent, it adds a random multiple of 10 from 0
	/// to BeastID*10 inclusive, because the integer Random.Range excludes its max. GetMutantChance
	/// of that id may then add 1. With a base of 1000010 and BeastID 3, the result is 1000010,
	/// 1000020, 1000030 or 1000040, or one of those plus 1.
	/// </summary>
	public int NewbieID
	{
		get
		{
			// 생산 확률에 따라 n세대 변경
			int upgradeLv = UserProperty.LobbyFuncLevel[eLobbyStatus.CreatorUpgrade].Value;
			int origin    = defaultNewBeastID;
            if (UnityEngine.Random.value < CreatorUpgradeDic[upgradeLv].Chance * 0.01f)
            {
				int upgradeID = CreatorUpgradeDic[upgradeLv].BeastID;
				int min = 0;
				int max = upgradeID + 1;
				int value = UnityEngine.Random.Range(min, max) * 10;
				origin += value;
			}

			// 돌연변이
			float probability = GetMutantChance(origin);
			if (UnityEngine.Random.value < probability)
				origin += 1;

			return origin;
		}
	}

	public int DeafaultNewBeastID{ get { return defaultNewBeastID; }}

	/// <summary>
	/// True while the lobby holds fewer beasts than the rounded Space status allows.
	/// </summary>
	public bool HasEmptyRoomLobby
	{
		get
		{
			int currBeastCount = GameHost.LobbyRuler.Babies.Count;
			if (currBeastCount < LobbySpace) 
				return true;
			else 
				return false;
		}
	}
	/// <summary>
	/// Space is stored as a float in LobbyStatusDic, so it is rounded to the nearest int here.
	/// </summary>
	public int LobbySpace { get { return Mathf.RoundToInt(LobbyStatusDic[eLobbyStatus.Space]); } }
	public int CreatorMaxStack { get { return Mathf.RoundToInt(LobbyStatusDic[eLobbyStatus.CreatorMaxCount]); } }
	/// <summary>
	/// Seconds per production: BaseNewbieProductTime times the reduction multiplier, e.g. a
	/// ReduceTime row of 20 percent gives 10 * 0.8 = 8.
	/// </summary>
	public float CreatorTime { get { return BaseNewbieProductTime * LobbyStatusDic[eLobbyStatus.CreatorTime]; } }
	/// <summary>
	/// Already a fraction: ReloadStatusValues converts the table percent with 0.01 and adds the
	/// invention factor.
	/// </summary>
	public float UpgradeChance { get { return LobbyStatusDic[eLobbyStatus.UnionUpgradeChance]; } }

	/// <summary>
	/// Reads the value computed in ReloadStatusValues, so it stays at 0 until the first reload.
	/// </summary>
	public float SupplyBoxShowChance { get { return BattleStatusDic[eBattleStatus.BonusBoxPercent]; } }

	/// <summary>
	/// Sum of level counts across all inventions, accumulated by SetInventionTable and used as the
	/// denominator in GetInventProgress.
	/// </summary>
	public int InventAllMaxLevel { get; set; }
	/// <summary>
	/// The EquipCook base of 60 minutes scaled by one minus the ReduceCookTIme factor, e.g. a
	/// factor of 0.25 gives 45 minutes.
	/// </summary>
	public TimeSpan CookTime
	{
		get 
		{ 
			double seconds = CoolTimeDic[eCoolTime.EquipCook].TotalSeconds;
			float value = GetInventionValue(eInvent.ReduceCookTIme);
			double ratio = seconds * (1f - value);
			return TimeSpan.FromSeconds(ratio);
		} 
	}

	// #Beast StaticValues

	public void ReloadStatusValues()
	{
        // Recomputes each derived battle status from the player's gold and candy upgrade levels
        // and invention levels; it must run after ParseTables and again after any of those levels
        // change. Tables are indexed directly by the current level, so the factor tables read
        // without a level check need level 0 rows, and a level with no row throws. Most stats are
        // sums, e.g. Power = gold row AddPower + candy row AddPower + AddAtk factor.
        foreach (eBattleStatus key in Enum.GetValues(typeof(eBattleStatus)))
        {
            switch (key)
            {
                case eBattleStatus.Power:
                    {
                        int level = UserProperty.BattleFuncLevel[eBattleItem.GoldPower].Value;
                        int candy = UserProperty.BattleFuncLevel[eBattleItem.CandyPower].Value;
                        float raw = BattleFactorDic[level].AddPower;
                        float gem = BattleFactorGemDic[candy].AddPower;
                        float invent = GetInventionValue(eInvent.AddAtk);
                        BattleStatusDic[key] = raw + gem + invent;
                        break;
                    }
                // Crit chance has no invention term; only the gold and candy crit-chance tables
                // contribute.
                case eBattleStatus.CriChance:
                    {
                        int level = UserProperty.BattleFuncLevel[eBattleItem.GoldCriChance].Value;
                        int candy = UserProperty.BattleFuncLevel[eBattleItem.CandyCriChance].Value;
                        float raw = CriChanceGoldDic[level].AddChance;
                        float gem = CriChanceGemDic[candy].AddChance;
                        BattleStatusDic[key] = raw + gem;
                        break;
                    }
                case eBattleStatus.CriRatio:
                    {
                        int level = UserProperty.BattleFuncLevel[eBattleItem.GoldCriRatio].Value;
                        int candy = UserProperty.BattleFuncLevel[eBattleItem.CandyCriRatio].Value;
                        float raw = BattleFactorDic[level].AddCriticalRatio;
                        float gem = BattleFactorGemDic[candy].AddCriticalRatio;
                        float invent = GetInventionValue(eInvent.AddCriRatio);
                        BattleStatusDic[key] = raw + gem + invent;
                        break;
                    }
                // Pure invention factors: while the invention is at level 0 these statuses are 0.
                case eBattleStatus.GoldLootChance:
                    {
                        float invent = GetInventionValue(eInvent.WreckHitGoldChance);
                        BattleStatusDic[key] = invent;
                        break;
                    }
                case eBattleStatus.GoldLootRatio:
                    {
                        int level = UserProperty.BattleFuncLevel[eBattleItem.GoldLootRatio].Value;
                        int candy = UserProperty.BattleFuncLevel[eBattleItem.CandyLootRatio].Value;
                        float raw = BattleFactorDic[level].AddGoldLootRatio;
                        float gem = BattleFactorGemDic[candy].AddGoldLootRatio;
                        float invent = GetInventionValue(eInvent.WreckHitGoldRatio);
                        BattleStatusDic[key] = raw + gem + invent;
                        break;
                    }
                case eBattleStatus.MeatLootChance:
                    {
                        float invent = GetInventionValue(eInvent.WreckHitMeatChance);
                        BattleStatusDic[key] = invent;
                        break;
                    }
                // Battle recovery has no gold-table term; lobby recovery is computed separately,
                // from another candy item, in the lobby loop.
                case eBattleStatus.Recovery:
                    {
                        int candy = UserProperty.BattleFuncLevel[eBattleItem.CandyRecoveryBattle].Value;
                        float gem = BattleFactorGemDic[candy].AddBattleRecovery;
                        float invent = GetInventionValue(eInvent.AddStageRecovery);
                        BattleStatusDic[key] = gem + invent;
                        break;
                    }
                // Scales the base chance rather than adding to it: 0.333333 * (1 + 0.5) is about
                // 0.5 with an invention factor of 0.5.
                case eBattleStatus.BonusBoxPercent:
                    {
                        float invent = GetInventionValue(eInvent.AddSupplyBoxChance);
                        BattleStatusDic[key] = supplyBoxShowChance + supplyBoxShowChance * invent;
                        break;
                    }
                case eBattleStatus.WreckDropGoldChance:
                    {
                        float invent = GetInventionValue(eInvent.WreckBreakGoldChance);
                        BattleStatusDic[key] = invent;  // ratio
                        break;
                    }
                case eBattleStatus.WreckDropGoldRatio:
                    {
                        float invent = GetInventionValue(eInvent.WreckBreakGoldRatio);
                        BattleStatusDic[key] = invent;  // ratio
                        break;
                    }
                case eBattleStatus.WreckDropCandyChance:
                    {
                        float invent = GetInventionValue(eInvent.WreckBreakCandyChance);
                        BattleStatusDic[key] = invent;
                        break;
                    }
                case eBattleStatus.WreckDropMeatChance:
                    {
                        float invent = GetInventionValue(eInvent.WreckBreakMeatChance);
                        BattleStatusDic[key] = invent;  // ratio
                        break;
                    }
                case eBattleStatus.ReduceSupportCoolA:
                    {
                        float invent = GetInventionValue(eInvent.ReduceSupportSkillCooltimeA);
                        BattleStatusDic[key] = invent;
                        break;
                    }
                case eBattleStatus.ReduceSupportCoolB:
                    {
                        float invent = GetInventionValue(eInvent.ReduceSupportSkillCooltimeB);
                        BattleStatusDic[key] = invent;
                        break;
                    }
                case eBattleStatus.ReduceSupportCoolC:
                    {
                        float invent = GetInventionValue(eInvent.ReduceSupportSkillCooltimeC);
                        BattleStatusDic[key] = invent;
                        break;
                    }
                // Support powers come only from the gold table, with no candy or invention term.
                case eBattleStatus.AddSupportPowerA:
                    {
                        int lv = UserProperty.BattleFuncLevel[eBattleItem.GoldSupportPowerA].Value;
                        float raw = BattleFactorDic[lv].AddSupportPowerA;
                        BattleStatusDic[key] = raw;
                        break;
                    }
                case eBattleStatus.AddSupportPowerB:
                    {
                        int lv = UserProperty.BattleFuncLevel[eBattleItem.GoldSupportPowerB].Value;
                        float raw = BattleFactorDic[lv].AddSupportPowerB;
                        BattleStatusDic[key] = raw;
                        break;
                    }
                case eBattleStatus.AddSupportPowerC:
                    {
                        int lv = UserProperty.BattleFuncLevel[eBattleItem.GoldSupportPowerC].Value;
                        float raw = BattleFactorDic[lv].AddSupportPowerC;
                        BattleStatusDic[key] = raw;
                        break;
                    }
                // Any other status keeps its previous value, which is 0 unless set elsewhere.
                default:
                    {
                        break;
                    }
            }
        }

        // Lobby statuses; any status without a case, such as CreatorUpgrade or OverClock, keeps
        // the 0 it got from the constructor unless set elsewhere.
        foreach(eLobbyStatus key in Enum.GetValues(typeof(eLobbyStatus)))
        {
            switch (key)
            {
                case eLobbyStatus.Space:
                    {
                        int level = UserProperty.LobbyFuncLevel[eLobbyStatus.Space].Value;
						LobbyStatusDic[key] = LobbySpaceDic[level].MaxCount;
						break;
					}
				case eLobbyStatus.CreatorMaxCount:
					{
						int level = UserProperty.LobbyFuncLevel[eLobbyStatus.CreatorMaxCount].Value;
						LobbyStatusDic[key] = CreatorDic[level].StackCount;
						break;
                    }
                // Stored as a multiplier, not a percent: level 0 skips the table and gives 1, and
                // a ReduceTime of 20 gives 0.8.
                case eLobbyStatus.CreatorTime:
					{
						int level = UserProperty.LobbyFuncLevel[eLobbyStatus.CreatorTime].Value;
						float raw = level > 0 ? CreatorDic[level].ReduceTime : 0f;
						LobbyStatusDic[key] = 1f - (raw * 0.01f);
						break;
					}
				case eLobbyStatus.AutoUnion:
					{
						int level = UserProperty.LobbyFuncLevel[eLobbyStatus.AutoUnion].Value;
						LobbyStatusDic[key] = CreatorAutoDic[level].AutoUnionTime;
						break;
					}
				case eLobbyStatus.AutoCreate:
					{
						int level = UserProperty.LobbyFuncLevel[eLobbyStatus.AutoCreate].Value;
						LobbyStatusDic[key] = CreatorAutoDic[level].AutoCreateTime;
						break;
					}
				// Union cost multiplier; an invention factor of 0.1 makes GetBeastUnionCost charge
				// 90 percent.
				case eLobbyStatus.DiscountComposite:
					{
						float raw = GetInventionValue(eInvent.ReduceUnionCost);
						LobbyStatusDic[key] = 1f - raw;
						break;
					}
				// The table value is a percent converted with 0.01, while the invention factor is
				// added as a fraction, e.g. 30 and 0.05 give 0.35.
				case eLobbyStatus.UnionUpgradeChance:
					{
						int level = UserProperty.LobbyFuncLevel[eLobbyStatus.UnionUpgradeChance].Value;
						float raw = level > 0 ? UpgradeChanceDic[level].UpgradeChance : 0f;
						float invent = GetInventionValue(eInvent.AddUpgradeChance);
						LobbyStatusDic[key] = raw * 0.01f + invent;
						break;
					}
				case eLobbyStatus.MutantChance:
					{
						float invent = GetInventionValue(eInvent.AddMutantChance);
						LobbyStatusDic[key] = BasisMutantChance + BasisMutantChance * invent;
						break;
					}
				// Lobby recovery reads the CandyRecoveryLobby level from BattleFuncLevel, not from
				// LobbyFuncLevel.
				case eLobbyStatus.Recovery:
					{
						int candy = UserProperty.BattleFuncLevel[eBattleItem.CandyRecoveryLobby].Value;
						float gem = BattleFactorGemDic[candy].AddLobbyRecovery;
						LobbyStatusDic[key] = gem;
						break;
					}
				// Fraction taken off beast level-up costs in GetBeastLevelUpCost.
				case eLobbyStatus.ReduceBeastLevelUpCost:
					{
						float invent = GetInventionValue(eInvent.ReduceBeastLevelUpCost);
						LobbyStatusDic[key] = invent;
						break;
					}
            }
        }
    }

    /// <summary>
    /// Per-table key material from ParseInfo; elements 0 and 1 of each entry are passed as the
    /// second and third arguments of the AES decrypt calls.
    /// </summary>
    private static Dictionary<eTable, string[]> addressDic
	{
		get
		{ 
			return ParseInfo.AddressDic; 
		}
	}

	/// <summary>
	/// Returns false when the index table or any listed table fails to decrypt, when an index row
	/// names no known table, or when a decrypted table fails its SHA1 check. Exceptions raised
	/// outside those try blocks propagate instead; examples are a missing Index asset, an index
	/// that omits a table, a duplicate index row, or an unparsable cell in a Set method. No table
	/// dictionary is filled until every listed table has been verified.
	/// </summary>
	public bool ParseTables()
	{
        // Raw encrypted assets keyed by table; the Index asset must be present or the next lookup
        // throws.
        Dictionary<eTable, TextAsset> tableDic = Assets.GetAllTables();
        Dictionary<eTable, List<string[]>> res = new Dictionary<eTable, List<string[]>>();
		Dictionary<eTable, string> decryptDic = new Dictionary<eTable, string>();

		string indexTable = tableDic[eTable.Index].text;
		string idxResult = string.Empty;

		eTable idxTable = eTable.Index;

        // Caught exceptions are discarded, so callers see only false, with no detail.
        try
        {
			idxResult = Encrypt.DecryptAESPKCS7Padding(indexTable, 
				addressDic[idxTable][0], addressDic[idxTable][1]);
		}
        catch(Exception e)
        {
            return false;
        }

		// Each index row has the form name;hash: the first field must equal an eTable name, and
		// the second is the expected SHA1 of that table's decrypted text.
		TextReader indexReader = new StringReader(idxResult);
		List<string[]> idxSplitList = new List<string[]>();
		
		string info = null;
		// The first line is a header row, read here only to skip it; without this read the header
		// would be treated as a table entry, fail the name match and abort the parse.
		info = indexReader.ReadLine();  // 지우지 마세요
		while((info = indexReader.ReadLine()) != null)
		{
			string[] idxSplit = info.Split(new char[]{';'});
			idxSplitList.Add(idxSplit);
		}
		indexReader.Close();

		for(int i=0; i<idxSplitList.Count; ++i)
		{
			string[] idxSplit = idxSplitList[i];

			eTable table = eTable.Index;
			// Linear search over the enum names; Index itself is excluded, so an index row naming
			// it reaches the failure check below.
			foreach (eTable t in Enum.GetValues(typeof(eTable)))
			{
				if(t == eTable.Index)
					continue;

				if (string.Compare(t.ToString(), idxSplit[0]) == 0)
					table = t;
			}
			if(table == eTable.Index)
            {
				return false;
            }

			String keyHash = idxSplit[1];

			string curTable = string.Empty;

            try
            {
                curTable = Encrypt.DecryptAESPKCS7Padding(tableDic[table].text,
					addressDic[table][0], addressDic[table][1]);
			}
            catch(Exception e)
            {
                return false;
            }

            // A mismatch aborts the whole parse, and tables already verified are dropped along
            // with the local dictionary.
            if (Encrypt.VerifySHA1Hash(curTable, keyHash))
            {
                decryptDic.Add(table, curTable);
			}
			else
            {
				return false;
			}
		}

		tableDic.Clear();

		// Every eTable except Index must be present in decryptDic, so the index table has to list
		// all of them; one missing name throws KeyNotFoundException here.
		foreach (eTable t in Enum.GetValues(typeof(eTable)))
        {
			if (t == eTable.Index)
				continue;

			TextReader tempT = new StringReader(decryptDic[t]);
			res.Add(t, new List<string[]>());

			string r = null;
			// Skips the header row, as in the index table.
			r = tempT.ReadLine();  // 지우지 마세요
			while ((r = tempT.ReadLine()) != null)
			{
				// Cells are split on ';' with no quoting, so a cell cannot contain a semicolon.
				string[] b = r.Split(new char[] { ';' });
				res[t].Add(b);
			}
			tempT.Close();
		}

		// A table without a case is still verified and split but not stored.
		foreach (eTable t in Enum.GetValues(typeof(eTable)))
		{
			if (t == eTable.Index)
				continue;

			switch (t)
			{
				case eTable.Beast:
				{
					SetBeastTable(res[t]);
					break;
				}
				case eTable.EquipItem:
				{
					SetEquipItemTable(res[t]);
					break;
				}
				case eTable.Wreck:
				{
					SetWreckTable(res[t]);
					break;
				}
				case eTable.BattleFactor:
				{
					SetBattleFactorTable(res[t]);
					break;
				}
				case eTable.CriChanceGold:
				{
					SetCriChanceGoldTable(res[t]);
					break;
				}
				case eTable.BattleFactorGem:
				{
					SetBattleFactorGemTable(res[t]);
					break;
				}
				case eTable.CriChanceGem:
				{
					SetCriChanceGoemTable(res[t]);
					break;
				}
				case eTable.CreatorFactor:
				{
					SetCreatorTable(res[t]);
					break;
				}
				case eTable.CreatorAuto:
				{
					SetCreatorAutoTable(res[t]);
					break;
				}
				case eTable.LobbySpace:
				{
					SetLobbySpaceTable(res[t]);
					break;
				}
				case eTable.CreatorUpgrade:
				{
					SetCreatorUpgradeTable(res[t]);
					break;
				}
				case eTable.UpgradeChance:
				{
					SetUpgradeChanceTable(res[t]);
					break;
				}
				case eTable.AccountLevel:
				{
					SetAccountTable(res[t]);
					break;
				}
				case eTable.Shop:
				{
					SetShopTable(res[t]);
					break;
				}
				case eTable.Quest:
				{
					SetQuestTable(res[t]);
					break;
				}
				case eTable.Invention:
				{
					SetInventionTable(res[t]);
					break;
				}
				case eTable.Localize:
				{
                    SetLocalizeTable(res[t]);
					break;
				}
				default:
					break;
			}
		}

		return true;
	}

	/// <summary>
	/// Reads one beast per row in a fixed column order: id, role, grade, union stage, move speed,
	/// base power, power per level, level-up seed, base stamina, stamina efficiency, recovery,
	/// after-attack, crit chance, loot chance, union cost, first union reward, set reward and level
	/// reward. It also records the lowest id as the default new beast and, from the highest id,
	/// MaxBeastID and BeastMaxGrade.
	/// </summary>
	private void SetBeastTable(List<string[]> lineDatas)
	{
        defaultNewBeastID = int.MaxValue;
		MaxBeastID = 0;

		for(int i=0; i<lineDatas.Count; ++i)
		{
			BeastStatusDB beast = new BeastStatusDB();
			string[] split = lineDatas[i];

			int p = 0;

            int id = int.Parse(split[p]);
			beast.SetRole(split[++p]);
			beast.Grade = int.Parse(split[++p]);
			beast.UnionableStage = int.Parse(split[++p]);
			beast.MoveSpeed = float.Parse(split[++p]);
			beast.BasePower = float.Parse(split[++p]);
			beast.PowerPerLv = float.Parse(split[++p]);
			// The seed is parsed as a float and truncated, so a cell of 12.9 becomes 12.
			beast.LvUpGoldSeedCost = (int)float.Parse(split[++p]);

			float baseStamina = float.Parse(split[++p]);
			float efficiency = float.Parse(split[++p]);

			// Stamina table: levels 0 and 1 use the base, and each later level n adds
			// efficiency*100/(n-1), capped at efficiency. With efficiency 5, every level up to 101
			// adds 5, while level 201 adds 5*100/200 = 2.5, so growth slows after level 101.
			beast.MaxStaminaTable[0] = baseStamina;
			beast.MaxStaminaTable[1] = baseStamina;

			for (int n = 2; n < BeastMaxLevel + 1; n++)
			{
				float percent = efficiency / (n - 1) * 100f;
				percent = Mathf.Min(efficiency, percent);
				beast.MaxStaminaTable[n] = beast.MaxStaminaTable[n - 1] + percent;
			}

			beast.BaseRecover = float.Parse(split[++p]);
			beast.AfterAttack = float.Parse(split[++p]);
			beast.CriChance = float.Parse(split[++p]);
			beast.LootChance = float.Parse(split[++p]);
			beast.UnionCost = int.Parse(split[++p]);
			beast.FirstUnionReward = int.Parse(split[++p]);
			// A duplicate id throws here, before BeastDic.Add is reached.
			BeastSetReward.Add(id, int.Parse(split[++p]));
		    beast.LvRewardSeed = int.Parse(split[++p]);

		    beast.BattlePrefab = App.Instance.BeastElements.GetBattlePrefab(id);

		    BeastDic.Add(id, beast);

		    if (id < defaultNewBeastID)
			    defaultNewBeastID = id;

		    if (id > MaxBeastID)
		    {
			    MaxBeastID = id;
			    BeastMaxGrade = beast.Grade;
		    }
		}
	}

	/// <summary>
	/// Columns: base id, HP seed, gold seed and kill rate. The gold seed is parsed as a double with
	/// NumberStyles.Any, which also accepts exponent and currency forms.
	/// </summary>
	private void SetWreckTable(List<string[]> lineDatas)
	{
		for (int i = 0; i < lineDatas.Count; i++)
		{
			BuildingStatusDB status = new BuildingStatusDB();
			string[] split = lineDatas[i];

			int index = int.Parse(split[0]);
			status.HPSeed = float.Parse(split[1]);

			status.GoldSeed = double.Parse(split[2], System.Globalization.NumberStyles.Any);
			status.LibKillRate = float.Parse(split[3]);

			BuildingDic.Add(index, status);
		}
	}

	/// <summary>
	/// After the id and role come the lootable stage and drop chance, then base and per-level pairs
	/// for power, defense, move speed, recovery, loot chance, loot ratio, crit chance and crit
	/// ratio.
	/// </summary>
	private void SetEquipItemTable(List<string[]> lineDatas)
	{
		for (int i = 0; i < lineDatas.Count; i++)
		{
			EquipItemDB item = new EquipItemDB();
			string[] split = lineDatas[i];

            int p = 0;

			int index = int.Parse(split[p]);
		    item.SetRole(split[++p]);
			item.LootableStage = int.Parse(split[++p]);
			item.DropChance = float.Parse(split[++p]);
			item.Power = float.Parse(split[++p]);
			item.PowerPerLv = float.Parse(split[++p]);
			item.Def = float.Parse(split[++p]);
			item.DefPerLv = float.Parse(split[++p]);
			item.MoveSpeed = float.Parse(split[++p]);
			item.MoveSpeedPerLv = float.Parse(split[++p]);
			item.Recovery = float.Parse(split[++p]);
			item.RecoveryPerLv = float.Parse(split[++p]);
			item.LootChance = float.Parse(split[++p]);
			item.LootChancePerLv = float.Parse(split[++p]);
			item.LootRatio = float.Parse(split[++p]);
			item.LootRatioPerLv = float.Parse(split[++p]);
			item.CriChance = float.Parse(split[++p]);
			item.CriChancePerLv = float.Parse(split[++p]);
			item.CriRatio = float.Parse(split[++p]);
			item.CriRatioPerLv = float.Parse(split[++p]);

			EquipItemDic.Add(index, item);
		}
	}

	private void SetBattleFactorTable(List<string[]> lineDatas)
	{
		for(int i=0; i<lineDatas.Count; ++i)
		{
			BattleFactorDB data = new BattleFactorDB();
			string[] split = lineDatas[i];

			int level = int.Parse(split[0]);
			data.AddPower = float.Parse(split[1]);
			data.AddCriticalRatio = float.Parse(split[2]);
			data.AddGoldLootRatio = float.Parse(split[3]);
			data.AddSupportPowerA = float.Parse(split[4]);
			data.AddSupportPowerB = float.Parse(split[5]);
			data.AddSupportPowerC = float.Parse(split[6]);
			// Cost is parsed as a decimal with NumberStyles.Float, so exponent cells such as
			// 1.5E+12 load exactly; it is then converted to long, and Convert.ToInt64 rounds a
			// fractional decimal to the nearest integer, with ties going to even.
			decimal tempDecimal = decimal.Parse(split[7], System.Globalization.NumberStyles.Float);
			data.Cost = System.Convert.ToInt64(tempDecimal);

			BattleFactorDic.Add(level, data);
		}
	}

	private void SetCriChanceGoldTable(List<string[]> lineDatas)
	{
		for (int i = 0; i < lineDatas.Count; ++i)
		{
			CriChanceDB data = new CriChanceDB();
			string[] split = lineDatas[i];

			int level = int.Parse(split[0]);
			data.AddChance = float.Parse(split[1]);
			data.Cost = long.Parse(split[2]);

			CriChanceGoldDic.Add(level, data);
		}
	}

	private void SetBattleFactorGemTable(List<string[]> lineDatas)
	{
		for(int i=0; i<lineDatas.Count; ++i)
		{
			BattleFactorDB data = new BattleFactorDB();
			string[] split = lineDatas[i];

			int level = int.Parse(split[0]);
			data.AddPower = float.Parse(split[1]);
			data.AddCriticalRatio = float.Parse(split[2]);
			data.AddGoldLootRatio = float.Parse(split[3]);
			data.AddBattleRecovery = float.Parse(split[4]);
			data.AddLobbyRecovery = float.Parse(split[5]);
			// Candy costs are parsed as int, unlike the long gold costs.
			data.Cost = int.Parse(split[6]);

			BattleFactorGemDic.Add(level, data);
		}
	}

	private void SetCriChanceGoemTable(List<string[]> lineDatas)
	{
		for(int i=0; i<lineDatas.Count; ++i)
		{
			CriChanceDB data = new CriChanceDB();
			string[] split = lineDatas[i];

			int level = int.Parse(split[0]);
			data.AddChance = float.Parse(split[1]);
			data.Cost = long.Parse(split[2]);
			
			CriChanceGemDic.Add(level, data);
		}
	}

	private void SetCreatorTable(List<string[]> lineDatas)
	{
		for (int i = 0; i < lineDatas.Count; ++i)
		{
			CreatorTableDB data = new CreatorTableDB();
			string[] split = lineDatas[i];
			
			int idx = Convert.ToInt32(split[0]);
			data.StackCount = Convert.ToInt32(split[1]);
			data.StackCountCost = Convert.ToInt32(split[2]);
			data.ReduceTime = float.Parse(split[3]);
			data.ReduceTimeCost = Convert.ToInt32(split[4]);

			CreatorDic.Add(idx, data);
		}
	}

	private void SetCreatorAutoTable(List<string[]> lineDatas)
	{
		for(int i=0; i<lineDatas.Count; ++i)
		{
			CreatorAutoDB data = new CreatorAutoDB();
			string[] split  = lineDatas[i];
			int level = int.Parse(split[0]);
			data.AutoUnionTime = float.Parse(split[1]);
			data.AutoCreateTime = float.Parse(split[2]);
			data.Cost = int.Parse(split[3]);

			CreatorAutoDic.Add(level, data);
		}
	}

	private void SetLobbySpaceTable(List<string[]> lineDatas)
	{
		for(int i=0; i<lineDatas.Count; ++i)
		{
			LobbySpaceDB data = new LobbySpaceDB();
			string[] split  = lineDatas[i];
			int level = int.Parse(split[0]);
			data.MaxCount = int.Parse(split[1]);
			data.Cost = int.Parse(split[2]);

			LobbySpaceDic.Add(level, data);
		}
	}

	private void SetCreatorUpgradeTable(List<string[]> lineDatas)
	{
		for(int i=0; i<lineDatas.Count; ++i)
		{
			CreatorUpgradeDB data = new CreatorUpgradeDB();
			string[] split  = lineDatas[i];
			int level = int.Parse(split[0]);
			data.BeastID = int.Parse(split[1]);
			data.Chance = float.Parse(split[2]);
			data.Cost = int.Parse(split[3]);

			CreatorUpgradeDic.Add(level, data);
		}
	}

	private void SetUpgradeChanceTable(List<string[]> lineDatas)
	{
		for(int i=0; i<lineDatas.Count; ++i)
		{
			UpgradeChanceDB data = new UpgradeChanceDB();
			string[] split  = lineDatas[i];
			int level = int.Parse(split[0]);
			data.UpgradeChance = float.Parse(split[1]);
			data.Cost = int.Parse(split[2]); 

			UpgradeChanceDic.Add(level, data);
		}
	}

	private void SetAccountTable(List<string[]> lineDatas)
	{
		for(int i=0; i<lineDatas.Count; ++i)
		{
			AccountDB data = new AccountDB();
			string[] split  = lineDatas[i];
			int level = int.Parse(split[0]);
			data.EXP = double.Parse(split[1]);
			data.CandyReward = int.Parse(split[2]);
			data.MeatReward = int.Parse(split[3]);

			AccountDic.Add(level, data);
		}
	}

	private void SetShopTable(List<string[]> lineDatas)
	{
		for(int i=0; i<lineDatas.Count; ++i)
		{
			ShopDB data = new ShopDB();
			string[] split  = lineDatas[i];
			string idName = split[0];

			data.Type = (eShopGoods)int.Parse(split[1]);
			data.GoodsStringID = int.Parse(split[2]);
			data.CandyCount = int.Parse(split[3]);
			data.GoldCount = long.Parse(split[4]);
			data.MeatCount = int.Parse(split[5]);
			data.Time = int.Parse(split[6]);
			data.BonusCount = int.Parse(split[7]);
			data.Price = int.Parse(split[8]);

			ShopDic.Add(idName, data);
		}
	}

	/// <summary>
	/// Each row is a level followed by twelve pairs of cells, one pair per quest in the order
	/// written below. C# evaluates the two split[++p] arguments left to right, so each QuestValueDB
	/// gets cells p+1 and p+2. Quests not listed here get an empty value map.
	/// </summary>
	private void SetQuestTable(List<string[]> lineDatas)
	{
		foreach (eQuest quest in Enum.GetValues(typeof(eQuest)))
		{
			QuestDic.Add(quest, new QuestDB());
		}

		for (int i = 0; i < lineDatas.Count; ++i)
		{
			string[] split = lineDatas[i];

			int level = int.Parse(split[0]);

			int p = 0;

			QuestDic[eQuest.NewBeast].Value.Add(level, new QuestValueDB(split[++p], split[++p]));
			QuestDic[eQuest.AccountLevel].Value.Add(level, new QuestValueDB(split[++p], split[++p]));
			QuestDic[eQuest.Stage].Value.Add(level, new QuestValueDB(split[++p], split[++p]));
			QuestDic[eQuest.NewMutant].Value.Add(level, new QuestValueDB(split[++p], split[++p]));
			QuestDic[eQuest.UseSupport].Value.Add(level, new QuestValueDB(split[++p], split[++p]));
			QuestDic[eQuest.CreateBeast].Value.Add(level, new QuestValueDB(split[++p], split[++p]));
			QuestDic[eQuest.UnionBeast].Value.Add(level, new QuestValueDB(split[++p], split[++p]));
			QuestDic[eQuest.EquipFind].Value.Add(level, new QuestValueDB(split[++p], split[++p]));
			QuestDic[eQuest.EquipCook].Value.Add(level, new QuestValueDB(split[++p], split[++p]));
			QuestDic[eQuest.InventProgress].Value.Add(level, new QuestValueDB(split[++p], split[++p]));
			QuestDic[eQuest.SumBeastLevel].Value.Add(level, new QuestValueDB(split[++p], split[++p]));
			QuestDic[eQuest.BeastSpace].Value.Add(level, new QuestValueDB(split[++p], split[++p]));
		}
	}

	/// <summary>
	/// Reads twenty invention columns: column c holds the factors for the eInvent value 50500000 +
	/// c*100, so column 1 maps to 50500100 and column 20 to 50502000, and column 0 of each row is
	/// the level. Each invention adds its row count minus one to InventAllMaxLevel; rows for levels
	/// 0 to 10 add 10 each, 200 in total.
	/// </summary>
	private void SetInventionTable(List<string[]> lineDatas)
	{
		foreach (eInvent key in Enum.GetValues(typeof(eInvent)))
		{ InventionDic.Add(key, null); }

		// level here is the column index, not an invention level.
		for (int level = 1; level < 21; ++level)
		{
			InventionDB invenDB = new InventionDB();
			int inventIndex = level * 100 + 50500000;
			for (int i = 0; i < lineDatas.Count; ++i)
			{
				InventionLvDB data = new InventionLvDB();
				string[] split = lineDatas[i];

				int rowLevel = int.Parse(split[0]);
				// This row's cell in column level is the factor for the current invention at the
				// row's level.
				data.Factor = float.Parse(split[level]);

				invenDB.Value.Add(rowLevel, data);
			}

			InventAllMaxLevel += invenDB.Value.Count - 1;
			InventionDic[(eInvent)inventIndex] = invenDB;
		}
	}

	/// <summary>
	/// Backslashes in cells become line breaks, and cells 1 to 10 fill the ten languages in the
	/// order listed.
	/// </summary>
	private void SetLocalizeTable(List<string[]> lineDatas)
    {
        Func<string, string> f = delegate (string oriWord) 
        {
            oriWord = oriWord.Replace('\\', '\n');
            return oriWord;
        };

		for (int i = 0; i < lineDatas.Count; ++i)
		{
			LocalizeDB localize = new LocalizeDB();
			string[] split = lineDatas[i];

			int stringNum = int.Parse(split[0]);

			localize.Word.Add(eLang.KR, f(split[1]));
			localize.Word.Add(eLang.EN, f(split[2]));
			localize.Word.Add(eLang.ZhHant, f(split[3]));
			localize.Word.Add(eLang.ZhHans, f(split[4]));
			localize.Word.Add(eLang.JP, f(split[5]));
			localize.Word.Add(eLang.DE, f(split[6]));
			localize.Word.Add(eLang.FR, f(split[7]));
			localize.Word.Add(eLang.ES, f(split[8]));
			localize.Word.Add(eLang.PT, f(split[9]));
			localize.Word.Add(eLang.RU, f(split[10]));

            LocalizeDic.Add(stringNum, localize);
		}
	}

	// Original Section
	public ProjectileAttr GetProjectileAttrByBeastID(int beastID)
	{
		// No owner is passed, so this suits only the basic beast projectile types, which never
		// compute skill damage.
		eProjectileType type = GetProjectileTypeByBeastID(beastID);
		return GetProjectileAttr(type);
	}

    /// <summary>
    /// Maps a beast's role to its basic projectile type; roles other than Tank, Close, Fly and Long
    /// keep the Tank/Close default. It reads GameHost.GameDB rather than this instance.
    /// </summary>
    public eProjectileType GetProjectileTypeByBeastID(int beastID)
    {
		BeastStatusDB beastStatus = GameHost.GameDB.BeastDic[beastID];
		eProjectileType type = eProjectileType.Beast_TankerAndClose;

		switch(beastStatus.Role)
		{
			case eBeastRole.Tank:
			case eBeastRole.Close:
				type = eProjectileType.Beast_TankerAndClose;
			break;
			case eBeastRole.Fly:
				type = eProjectileType.Beast_Fly;
			break;
			case eBeastRole.Long:
				type = eProjectileType.Beast_Long;
			break;
		}

        return type;
    }

    /// <summary>
    /// Builds projectile settings per type. Multi-hit types set AffectCount first and pass it to
    /// the damage helper so the total is split across hits, e.g. Cyclone with Constant 2 and attack
    /// power 110 deals 220 in 11 hits of 20. Skill types dereference projectileOwner inside
    /// GetBeastSkillDamageAmount and so need a non-null owner; types without a case keep default
    /// values.
    /// </summary>
    public ProjectileAttr GetProjectileAttr(eProjectileType type, Beast projectileOwner = null)
    {
		ProjectileAttr pAttr = new ProjectileAttr();

		if(projectileOwner != null)
			pAttr.Owner = projectileOwner.gameObject;

		switch (type)
		{
			case eProjectileType.Beast_TankerAndClose:
			{
				pAttr.FireDir = Vector2.right;
				pAttr.Force = 35f;
				pAttr.LimitMagnitude = 1f;
				pAttr.AffectRange = 30f;
				pAttr.MoveDist = 8f;
				break;
			}
			case eProjectileType.Beast_Long:
			{
				pAttr.FireDir = Vector2.right;
				pAttr.Force = 30f;
				pAttr.LimitMagnitude = 1f;
				pAttr.AffectRange = 10f;
				break;
			}
			case eProjectileType.Beast_Fly:
			{
				pAttr.FireDir = Vector2.right;
				pAttr.Force = 26f;
				pAttr.LimitMagnitude = 1f;
				pAttr.AffectRange = 4f;
				break;
			}
			
			case eProjectileType.SupportFire_DropFire:
			{
                pAttr.FireDir = new Vector2(1f, -1f);
				pAttr.Force = 11f;
                pAttr.LimitMagnitude = 5f;
				pAttr.AffectAmount = GameHost.GameDB.GetSupportFireDropFireDamageAmount();
				pAttr.AffectRange = 35f;
				break;
			}
			case eProjectileType.SupportFire_Healer:
			{
				pAttr.Force = 25f;
				pAttr.AffectRange = 7f;
				pAttr.AffectAmount = GameHost.GameDB.GetSupportFireHealAmount();
				break;
			}
			case eProjectileType.SupportFire_Attacker:
			{
                pAttr.FireDir = Vector2.right;
				pAttr.Force = 20f;
				pAttr.AffectRange = 2f;
				pAttr.LimitMagnitude = 1f;
				pAttr.AffectAmount = GameHost.GameDB.GetSupportFireAttackerDamageAmount();
				break;
			}


			// Damage is 75 percent of the leftmost live wreck's max HP over 6 hits, or 0 per hit
			// when no wreck is alive.
			case eProjectileType.SupplyBox_Meteor:
			{
				pAttr.AffectCount = 6;
				pAttr.AffectPeriod = 0.4f;
				pAttr.AffectRange = 15f;
				pAttr.AffectAmount = GameHost.GameDB.GetSupplyBoxMeteoDamageAmount(pAttr.AffectCount);
				break;
			}
			
			case eProjectileType.Skill_SonicBoom:
			{
				pAttr.FireDir = Vector2.right;
				pAttr.Force = 25f;
				pAttr.AffectRange = 5f;
				pAttr.AffectCount = 6;
				pAttr.AffectPeriod = 0.35f;
				pAttr.AffectAmount = GameHost.GameDB.GetBeastSkillDamageAmount(type, projectileOwner, pAttr.AffectCount);
				break;
			}
			case eProjectileType.Skill_ThunderDrop:
			{
				pAttr.FireDir = Vector2.right;
				pAttr.Force = 15f;
				pAttr.AffectRange = 5f;
				pAttr.AffectPeriod = 0.5f;
				pAttr.AffectCount = 4;
				pAttr.AffectAmount = GameHost.GameDB.GetBeastSkillDamageAmount(type, projectileOwner, pAttr.AffectCount);
				break;
			}
			case eProjectileType.Skill_Cyclone:
			{
				pAttr.FireDir = Vector2.right;
				pAttr.Force = 10f;
				pAttr.AffectRange = 5f;
				pAttr.AffectPeriod = 0.6f;
				pAttr.AffectCount = 11;
				pAttr.AffectAmount = GameHost.GameDB.GetBeastSkillDamageAmount(type, projectileOwner, pAttr.AffectCount);
				break;
			}
			case eProjectileType.Skill_CarpetBoming:
			{
				pAttr.FireDir = Vector2.right;
				pAttr.Force = 6f;
				pAttr.AffectRange = 8f;
				pAttr.AffectCount = 4;
				pAttr.AffectPeriod = 0.3f;
				pAttr.AffectAmount = GameHost.GameDB.GetBeastSkillDamageAmount(type, projectileOwner, pAttr.AffectCount);
				break;
			}
			case eProjectileType.Skill_ElectricWave:
			{
				pAttr.FireDir = Vector2.right;
				pAttr.Force = 20f;
				pAttr.AffectRange = 25f;
				pAttr.AffectPeriod = 0.2f;
				pAttr.AffectCount = 10;
				pAttr.AffectAmount = GameHost.GameDB.GetBeastSkillDamageAmount(type, projectileOwner, pAttr.AffectCount);
				break;
			}
			case eProjectileType.Skill_ThrowRock:
			{
				pAttr.FireDir = new Vector2(1f, 0.2f);
				pAttr.Force = 18f;
				pAttr.AffectRange = 6f;
				pAttr.MoveDist = 15f;
				pAttr.AffectAmount = GameHost.GameDB.GetBeastSkillDamageAmount(type, projectileOwner);
				break;
			}
			case eProjectileType.Skill_ThrowBolt:
			{
				pAttr.FireDir = new Vector2(1f, 0.2f);
				pAttr.Force = 23f;
				pAttr.AffectRange = 6f;
				pAttr.MoveDist = 15f;
				pAttr.AffectAmount = GameHost.GameDB.GetBeastSkillDamageAmount(type, projectileOwner);
				break;
			}
			case eProjectileType.Skill_PowerWave:
			{
				pAttr.FireDir = Vector2.right;
				pAttr.Force = 17.5f;
				pAttr.AffectRange = 5f;
				pAttr.MoveDist = 30f;
				pAttr.AffectAmount = GameHost.GameDB.GetBeastSkillDamageAmount(type, projectileOwner);
				break;
			}
			case eProjectileType.Skill_StrongFist:
			{
				pAttr.FireDir = Vector2.right;
				pAttr.Force = 10f;
				pAttr.AffectRange = 10f;
				pAttr.AffectAmount = GameHost.GameDB.GetBeastSkillDamageAmount(type, projectileOwner);
				break;
			}
			case eProjectileType.Skill_BoneRain:
			{
				pAttr.FireDir = Vector2.right;
				pAttr.Force = 15f;
				pAttr.AffectRange = 5f;
				pAttr.AffectPeriod = 0.4f;
				pAttr.AffectCount = 4;
				pAttr.AffectDelay = 0.8f;
				pAttr.AffectAmount = GameHost.GameDB.GetBeastSkillDamageAmount(type, projectileOwner, pAttr.AffectCount);
				break;
			}
			case eProjectileType.Skill_FireMissile:
			{
				pAttr.FireDir = Vector2.right;
				pAttr.Force = 15f;
				pAttr.AffectRange = 5f;
				pAttr.AffectAmount = GameHost.GameDB.GetBeastSkillDamageAmount(type, projectileOwner);
				break;
			}
			case eProjectileType.Skill_LaserBeam:
			{
				pAttr.FireDir = Vector2.right;
				pAttr.Force = 20f;
				pAttr.AffectRange = 35f;
				pAttr.AffectPeriod = 0.2f;
				pAttr.AffectCount = 10;
				pAttr.AffectDelay = 1.5f;
				pAttr.AffectAmount = GameHost.GameDB.GetBeastSkillDamageAmount(type, projectileOwner, pAttr.AffectCount);
				break;
			}

			// Troop missiles set no damage here; AffectAmount keeps its default.
			case eProjectileType.Troop_Missile:
			{
				pAttr.AffectRange = 5f;
				pAttr.AffectCount = 1;
				break;
			}
			default:
				break;
		}

		return pAttr;
	}

	/// <summary>
	/// Copies the fixed SkillDic row for this beast id into a new attribute; ids absent from
	/// SkillDic throw KeyNotFoundException.
	/// </summary>
	public BeastSkillAttr GetSkillAttrByBeastID(int beastID)
	{
		BeastSkillAttr attr = new BeastSkillAttr();
		SkillDB skillDB = SkillDic[beastID];

		attr.SkillType = skillDB.Type;
		attr.ActChance = skillDB.Chance;
		attr.Constant = skillDB.Value;

		attr.SetRemainAttr(beastID);

		return attr;
	}

	/// <summary>
	/// Call once per counted event while the supply-box speed-up is active. When the count reaches
	/// 0 or below, it is pinned to 0 and the speed-up ends, which SetGameSpeedBuff picks up on its
	/// next call.
	/// </summary>
	public void UpdateSkillActiveRemainCounts()
	{
		if (!IsActiveSupplyBoxSpeedUp)
			return;

		RemainActiveSupplyBoxSpeedUpConut--;

		if (RemainActiveSupplyBoxSpeedUpConut <= 0)
		{
			RemainActiveSupplyBoxSpeedUpConut = 0;
			IsActiveSupplyBoxSpeedUp = false;
		}
	}

	/// <summary>
	/// Level 0 yields 0 without a table lookup; any higher level must have a row in that
	/// invention's table.
	/// </summary>
	private float GetInventionValue(eInvent type)
	{
		int level = UserProperty.InventLevel[type].Level;
		return level > 0 ? InventionDic[type].Value[level].Factor : 0f;
	}

	/// <summary>
	/// Returns a fixed string number per lobby status, or 0 for statuses not listed; the four
	/// methods after it follow the same pattern.
	/// </summary>
	public static int GetStringIDLobbyFuncItemName(eLobbyStatus type)
	{
		switch (type)
		{
			case eLobbyStatus.Space: return 50300010;
			case eLobbyStatus.CreatorTime: return 50300020;
			case eLobbyStatus.CreatorMaxCount: return 50300030;
			case eLobbyStatus.AutoCreate: return 50300040;
			case eLobbyStatus.AutoUnion: return 50300050;
			case eLobbyStatus.UnionUpgradeChance: return 50300060;
			case eLobbyStatus.CreatorUpgrade: return 50300080;
			default: return 0;
		}
	}

	public static int GetStringIDLobbyFuncDescript(eLobbyStatus type)
	{
		switch (type)
		{
			case eLobbyStatus.Space: return 50300013;
			case eLobbyStatus.CreatorTime: return 50300023;
			case eLobbyStatus.CreatorMaxCount: return 50300033;
			case eLobbyStatus.AutoCreate: return 50300043;
			case eLobbyStatus.AutoUnion: return 50300053;
			case eLobbyStatus.UnionUpgradeChance: return 50300063;
			default: return 0;
		}
	}

	public static int GetStringIDLobbyFuncValueName(eLobbyStatus type)
	{
		switch (type)
		{
			case eLobbyStatus.Space: return 50300011;
			case eLobbyStatus.CreatorTime: return 50300021;
			case eLobbyStatus.CreatorMaxCount: return 50300031;
			case eLobbyStatus.AutoCreate: return 50300041;
			case eLobbyStatus.AutoUnion: return 50300051;
			case eLobbyStatus.UnionUpgradeChance: return 50300061;
			default: return 0;
		}
	}

	public static int GetStringIDLobbyFuncValueUnit(eLobbyStatus type)
	{
		switch (type)
		{
			case eLobbyStatus.Space: return 50300012;
			case eLobbyStatus.CreatorTime: return 50300022;
			case eLobbyStatus.CreatorMaxCount: return 50300032;
			case eLobbyStatus.AutoCreate: return 50300042;
			case eLobbyStatus.AutoUnion: return 50300052;
			case eLobbyStatus.UnionUpgradeChance: return 50300062;
			default: return 0;
		}
	}

	public static int GetStringIDLobbyFuncNext(eLobbyStatus type)
	{
		switch (type)
		{
			case eLobbyStatus.Space: return 50300014;
			case eLobbyStatus.CreatorTime: return 50300024;
			case eLobbyStatus.CreatorMaxCount: return 50300034;
			case eLobbyStatus.AutoCreate: return 50300044;
			case eLobbyStatus.AutoUnion: return 50300054;
			case eLobbyStatus.UnionUpgradeChance: return 50300064;
			default: return 0;
		}
	}

	/// <summary>
	/// Candy items reuse the gold items' numbers in the description, value-name and next methods,
	/// but not in this one.
	/// </summary>
	public static int GetStringIDBattleFuncItemName(eBattleItem type)
	{
		switch (type)
		{
			case eBattleItem.GoldPower: return 50400010;
			case eBattleItem.GoldCriChance: return 50400030;
			case eBattleItem.GoldCriRatio: return 50400040;
			case eBattleItem.GoldLootRatio: return 50400050;
			case eBattleItem.GoldSupportPowerA: return 50400060;
			case eBattleItem.GoldSupportPowerB: return 50400070;
			case eBattleItem.GoldSupportPowerC: return 50400080;
			case eBattleItem.CandyPower: return 50400110;
			case eBattleItem.CandyCriChance: return 50400130;
			case eBattleItem.CandyCriRatio: return 50400140;
			case eBattleItem.CandyLootRatio: return 50400150;
			case eBattleItem.CandyRecoveryBattle: return 50400160;
			case eBattleItem.CandyRecoveryLobby: return 50400170;
			default: return 0;
		}
	}

	public static int GetStringIDBattleFuncDescript(eBattleItem type)
	{
		switch (type)
		{
			case eBattleItem.GoldPower: return 50400013;
			case eBattleItem.GoldCriChance: return 50400033;
			case eBattleItem.GoldCriRatio: return 50400043;
			case eBattleItem.GoldLootRatio: return 50400053;
			case eBattleItem.GoldSupportPowerA: return 50400063;
			case eBattleItem.GoldSupportPowerB: return 50400073;
			case eBattleItem.GoldSupportPowerC: return 50400083;
			case eBattleItem.CandyPower: return 50400013;
			case eBattleItem.CandyCriChance: return 50400033;
			case eBattleItem.CandyCriRatio: return 50400043;
			case eBattleItem.CandyLootRatio: return 50400053;
			case eBattleItem.CandyRecoveryBattle: return 50400163;
			case eBattleItem.CandyRecoveryLobby: return 50400173;
			default: return 0;
		}
	}

	public static int GetStringIDBattleFuncValueName(eBattleItem type)
	{
		switch (type)
		{
			case eBattleItem.GoldPower: return 50400011;
			case eBattleItem.GoldCriChance: return 50400031;
			case eBattleItem.GoldCriRatio: return 50400041;
			case eBattleItem.GoldLootRatio: return 50400051;
			case eBattleItem.GoldSupportPowerA: return 50400061;
			case eBattleItem.GoldSupportPowerB: return 50400071;
			case eBattleItem.GoldSupportPowerC: return 50400081;
			case eBattleItem.CandyPower: return 50400011;
			case eBattleItem.CandyCriChance: return 50400031;
			case eBattleItem.CandyCriRatio: return 50400041;
			case eBattleItem.CandyLootRatio: return 50400051;
			case eBattleItem.CandyRecoveryBattle: return 50400161;
			case eBattleItem.CandyRecoveryLobby: return 50400161;
			default: return 0;
		}
	}

	/// <summary>
	/// Returns 5 for support power A and C and 2 for every other item, unknown ones included.
	/// </summary>
	public static int GetStringIDBattleFuncValueUnit(eBattleItem type)
	{
		switch (type)
		{
			case eBattleItem.GoldSupportPowerA:
			case eBattleItem.GoldSupportPowerC:
				return 5;
			default:
				return 2;
		}
	}

	public static int GetStringIDBattleFuncNext(eBattleItem type)
	{
		switch (type)
		{
			case eBattleItem.GoldPower: return 50400012;
			case eBattleItem.GoldCriChance: return 50400032;
			case eBattleItem.GoldCriRatio: return 50400042;
			case eBattleItem.GoldLootRatio: return 50400052;
			case eBattleItem.GoldSupportPowerA: return 50400062;
			case eBattleItem.GoldSupportPowerB: return 50400072;
			case eBattleItem.GoldSupportPowerC: return 50400082;
			case eBattleItem.CandyPower: return 50400012;
			case eBattleItem.CandyCriChance: return 50400032;
			case eBattleItem.CandyCriRatio: return 50400042;
			case eBattleItem.CandyLootRatio: return 50400052;
			case eBattleItem.CandyRecoveryBattle: return 50400162;
			case eBattleItem.CandyRecoveryLobby: return 50400162;
			default: return 0;
		}
	}

	/// <summary>
	/// Cost comes from the row at the current level; AutoCreate and AutoUnion share the CreatorAuto
	/// row, and statuses without a table return int.MaxValue.
	/// </summary>
	public long GetLobbyStatusLevelUpCost(eLobbyStatus type)
	{
		int level = UserProperty.LobbyFuncLevel[type].Value;
		switch (type)
		{
			case eLobbyStatus.Space: return LobbySpaceDic[level].Cost;
			case eLobbyStatus.CreatorTime: return CreatorDic[level].ReduceTimeCost;
			case eLobbyStatus.CreatorMaxCount: return CreatorDic[level].StackCountCost;
			case eLobbyStatus.AutoCreate:
			case eLobbyStatus.AutoUnion:
				return CreatorAutoDic[level].Cost;
			case eLobbyStatus.UnionUpgradeChance: return UpgradeChanceDic[level].Cost;
			case eLobbyStatus.CreatorUpgrade: return CreatorUpgradeDic[level].Cost;
			default: return int.MaxValue;
		}
	}

	/// <summary>
	/// Returns the raw table value at the given level without converting percents, or
	/// double.MinValue for statuses without a table.
	/// </summary>
	public double GetLobbyStatusRawValue(eLobbyStatus type, int lv)
	{
		switch (type)
		{
			case eLobbyStatus.Space: return LobbySpaceDic[lv].MaxCount;
			case eLobbyStatus.CreatorTime: return CreatorDic[lv].ReduceTime;
			case eLobbyStatus.CreatorMaxCount: return CreatorDic[lv].StackCount;
			case eLobbyStatus.AutoCreate: return CreatorAutoDic[lv].AutoCreateTime;
			case eLobbyStatus.AutoUnion: return CreatorAutoDic[lv].AutoUnionTime;
			case eLobbyStatus.UnionUpgradeChance: return UpgradeChanceDic[lv].UpgradeChance;
			case eLobbyStatus.CreatorUpgrade: return CreatorUpgradeDic[lv].Chance;
			default: return double.MinValue;
		}
	}

	/// <summary>
	/// Max level means the table has no row for level + 1. OverClock is never maxed, and statuses
	/// without a table always count as maxed.
	/// </summary>
	public bool IsLobbyStatusMaxLevel(eLobbyStatus type)
	{
		int level = UserProperty.LobbyFuncLevel[type].Value;
		switch (type)
		{
			case eLobbyStatus.Space: return !LobbySpaceDic.ContainsKey(level + 1);
			case eLobbyStatus.CreatorTime: return !CreatorDic.ContainsKey(level + 1);
			case eLobbyStatus.CreatorMaxCount: return !CreatorDic.ContainsKey(level + 1);
			case eLobbyStatus.AutoCreate: return !CreatorAutoDic.ContainsKey(level + 1);
			case eLobbyStatus.AutoUnion: return !CreatorAutoDic.ContainsKey(level + 1);
			case eLobbyStatus.UnionUpgradeChance: return !UpgradeChanceDic.ContainsKey(level + 1);
			case eLobbyStatus.CreatorUpgrade: return !CreatorUpgradeDic.ContainsKey(level + 1);
			case eLobbyStatus.OverClock: return false;
			default: return true;
		}
	}

	/// <summary>
	/// Same rule as the lobby check, applied to that invention's level table.
	/// </summary>
	public bool IsInventMaxLevel(eInvent type)
	{
		int level = UserProperty.InventLevel[type].Level;
		return !InventionDic[type].Value.ContainsKey(level + 1);
	}

	/// <summary>
	/// True only when no invention has a next-level row.
	/// </summary>
	public bool IsAllInventFinished()
	{
		foreach (eInvent key in Enum.GetValues(typeof(eInvent)))
		{
			if (!IsInventMaxLevel(key))
				return false;
		}
		return true;
	}

	/// <summary>
	/// Fraction of all invention levels reached: the sum of levels over InventAllMaxLevel, floored
	/// at 0.001 once any level is above 0. With 3 of 200 levels the result is 0.015; 1 of 2000
	/// would be 0.0005 and is raised to 0.001.
	/// </summary>
	public float GetInventProgress()
	{
		float max = InventAllMaxLevel;
		float sum = 0f;
		foreach (KeyValuePair<eInvent, UserInventData> node in UserProperty.InventLevel)
		{
			sum += node.Value.Level;
		}
		float progress = sum / max;
		progress = sum > 0f ? Mathf.Max(0.001f, progress) : 0f;
		return progress;
	}

	/// <summary>
	/// Gold items other than crit chance share BattleFactorDic, and each item is priced from the
	/// row at its own level, so two items at the same level cost the same.
	/// </summary>
	public long GetBattleItemLevelUpCost(eBattleItem type)
	{
		int level = UserProperty.BattleFuncLevel[type].Value;
		switch (type)
		{
			case eBattleItem.GoldPower:
			case eBattleItem.GoldCriRatio:
			case eBattleItem.GoldLootRatio:
			case eBattleItem.GoldSupportPowerA:
			case eBattleItem.GoldSupportPowerB:
			case eBattleItem.GoldSupportPowerC:
				return BattleFactorDic[level].Cost;
			case eBattleItem.GoldCriChance:
				return CriChanceGoldDic[level].Cost;
			case eBattleItem.CandyRecoveryBattle:
			case eBattleItem.CandyRecoveryLobby:
			case eBattleItem.CandyPower:
			case eBattleItem.CandyCriRatio:
			case eBattleItem.CandyLootRatio:
				return BattleFactorGemDic[level].Cost;
			case eBattleItem.CandyCriChance:
				return CriChanceGemDic[level].Cost;
			default:
				return int.MaxValue;
		}
	}

	/// <summary>
	/// Mirrors the level-up cost mapping but returns the stat column instead; unknown items give
	/// double.MinValue.
	/// </summary>
	public double GetBattleItemRawValue(eBattleItem type, int lv)
	{
		switch (type)
		{
			case eBattleItem.GoldPower: return BattleFactorDic[lv].AddPower;
			case eBattleItem.GoldCriRatio: return BattleFactorDic[lv].AddCriticalRatio;
			case eBattleItem.GoldLootRatio: return BattleFactorDic[lv].AddGoldLootRatio;
			case eBattleItem.GoldSupportPowerA: return BattleFactorDic[lv].AddSupportPowerA;
			case eBattleItem.GoldSupportPowerB: return BattleFactorDic[lv].AddSupportPowerB;
			case eBattleItem.GoldSupportPowerC: return BattleFactorDic[lv].AddSupportPowerC;
			case eBattleItem.GoldCriChance: return CriChanceGoldDic[lv].AddChance;
			case eBattleItem.CandyRecoveryLobby: return BattleFactorGemDic[lv].AddLobbyRecovery;
			case eBattleItem.CandyRecoveryBattle: return BattleFactorGemDic[lv].AddBattleRecovery;
			case eBattleItem.CandyPower: return BattleFactorGemDic[lv].AddPower;
			case eBattleItem.CandyCriRatio: return BattleFactorGemDic[lv].AddCriticalRatio;
			case eBattleItem.CandyLootRatio: return BattleFactorGemDic[lv].AddGoldLootRatio;
			case eBattleItem.CandyCriChance: return CriChanceGemDic[lv].AddChance;
			default: return double.MinValue;
		}
	}

	/// <summary>
	/// An item is maxed when its table lacks a level + 1 row; unknown items count as maxed.
	/// </summary>
	public bool IsBattleItemMaxLevel(eBattleItem type)
	{
		int level = UserProperty.BattleFuncLevel[type].Value;
		switch (type)
		{
			case eBattleItem.GoldPower:
			case eBattleItem.GoldCriRatio:
			case eBattleItem.GoldLootRatio:
			case eBattleItem.GoldSupportPowerA:
			case eBattleItem.GoldSupportPowerB:
			case eBattleItem.GoldSupportPowerC:
				return !BattleFactorDic.ContainsKey(level + 1);
			case eBattleItem.GoldCriChance:
				return !CriChanceGoldDic.ContainsKey(level + 1);
			case eBattleItem.CandyRecoveryBattle:
			case eBattleItem.CandyRecoveryLobby:
			case eBattleItem.CandyPower:
			case eBattleItem.CandyCriRatio:
			case eBattleItem.CandyLootRatio:
				return !BattleFactorGemDic.ContainsKey(level + 1);
			case eBattleItem.CandyCriChance:
				return !CriChanceGemDic.ContainsKey(level + 1);
			default:
				return true;
		}
	}

	/// <summary>
	/// Looks up the quest's row at the player's current quest level; throws if that level has no
	/// row.
	/// </summary>
	public QuestValueDB GetQuestLevelValue(eQuest q)
	{
		int level = UserProperty.QuestLevel[q].Value;
		return QuestDic[q].Value[level];
	}

	/// <summary>
	/// Random float in [0, 1.5]; Unity's float Range includes both ends.
	/// </summary>
	public float GetBeastSpawnDelay()
	{
		return UnityEngine.Random.Range(0f, 1.5f);
	}

	public float GetTroopNormalAttackHitProbability()
	{
		return 0.8f;
	}

	/// <summary>
	/// Random float in [1.5, 2.5], both ends included.
	/// </summary>
	public float GetTroopAttackDelay()
	{
		float delay = UnityEngine.Random.Range(1.5f, 2.5f);
		return delay;
	}

	/// <summary>
	/// Total meteor damage is SupplyBoxMeteorPower times the target's max HP, split evenly, e.g.
	/// 1000 HP over 6 hits gives 125 per hit.
	/// </summary>
	public float GetSupplyBoxMeteoDamageAmount(int affectCount)
	{
		Wreck wreck = GameHost.BattleWreckGenerator.FindMostLeftSideLiveWreck;
		if (wreck == null)
			return 0f;

		float totalDmg = wreck.Stat.MaxHP * SupplyBoxMeteorPower;
		float each = totalDmg / affectCount;

		return each;
	}

	/// <summary>
	/// Thin wrappers over the support power getters; GetProjectileAttr uses them for the support
	/// fire types.
	/// </summary>
	public float GetSupportFireDropFireDamageAmount()
	{
		return GetSupportDropFirePower();
	}

	public float GetSupportFireHealAmount()
	{
		return GetSupportHealPower();
	}

	public float GetSupportFireAttackerDamageAmount()
	{
		return GetSupportAttackerPower();
	}

	public float GetSupplyBoxActiveProbability()
	{
		return SupplyBoxShowChance;
	}

	public int GetSupplyBoxSpeedUpStageCount()
	{
		return 5;
	}

	public float GetSupportFireHealerDuration()
	{
		//지원웨이브 인사담당자 지원 지속 시간 20초 유지중
		return 20f;
	}

	public float GetSupportFireAttackerDuration()
	{
		//지원웨이브 포격 지속 시간 60초 유지중
		return 60f;
	}

	/// <summary>
	/// Reading this also syncs the purchase speed-up icon, which is switched on or off only when
	/// its shown state differs from the shop buff state.
	/// </summary>
	public bool IsPurchaseSpeedUp
	{
		get 
		{ 
			UISpeedUpBuffIconHandler handler = GameHost.Bind.Battle.SpeedUpIconHandler;
			eSpeedUpAcquirePath path = eSpeedUpAcquirePath.Purchase;

			bool shopIsActive = UserProperty.IsRemainShopSpeedBuff();

			bool prevState = handler.GetBuffIconActiveState(path);

			if(shopIsActive && !prevState)
				handler.ActiveBuffIcon(path);
			else if(!shopIsActive && prevState)
				handler.InActiveBuffIcon(path);

			return shopIsActive;
		}
	}

	/// <summary>
	/// Same icon sync for the ad speed-up, driven by whether the ADSpeedBuff cooldown is running.
	/// </summary>
	public bool IsActiveADSpeedUp
	{
		get 
		{ 
			UISpeedUpBuffIconHandler handler = GameHost.Bind.Battle.SpeedUpIconHandler;
			eSpeedUpAcquirePath path = eSpeedUpAcquirePath.AdsReward;

			bool adIsActive = UserProperty.IsUnderCoolTime(eCoolTime.ADSpeedBuff);
			bool prevState = handler.GetBuffIconActiveState(path);

			if(adIsActive && !prevState)
				handler.ActiveBuffIcon(path);
			else if(!adIsActive && prevState)
				handler.InActiveBuffIcon(path);

			return adIsActive;
		}
	}

	/// <summary>
	/// Same icon sync for the ad gold buff; GetBeastGoldLootRatio and GetBeastHitLootGold read it,
	/// so those calls update the icon too.
	/// </summary>
	public bool IsActiveADGoldBuff
	{
		get 
		{ 
			UIBuffIconsHandler handler = GameHost.Bind.Battle.BuffIconHandler;
			eBuffIconType type = eBuffIconType.Ads_RewardGoldBuff;

			bool adIsActive = UserProperty.IsUnderCoolTime(eCoolTime.ADGoldBuff);

			bool prevState = handler.GetBuffIconActiveState(type);

			if(adIsActive && !prevState)
				handler.ActiveBuffIcon(type);
			else if(!adIsActive && prevState)
				handler.InActiveBuffIcon(type);

			return adIsActive;
		}
	}

	/// <summary>
	/// Speed ratios are in tenths: 10 is normal speed, and each buff adds to it.
	/// </summary>
	private const int gameSpeedBuffRatioDefault = 10;
	private const int gameSpeedBuffRatioSupplyBox = 3;
	private const int gameSpeedBuffRatioPurchase = 5;
	private const int gameSpeedBuffRatioAD = 5;
	/// <summary>
	/// Last applied ratio; it starts at 0, so the first call always applies a time scale.
	/// </summary>
	private int gameSpeedBuffRatioCached { get; set; }

	/// <summary>
	/// Adds each active speed-up to the base ratio and sets Time.timeScale to ratio / 10, so all
	/// three buffs give (10 + 3 + 5 + 5) / 10 = 2.3. The scale and the lobby animation speed are
	/// changed only when the ratio differs from the cached one or forceSetup is true. Reading the
	/// two property checks also refreshes their icons.
	/// </summary>
	public void SetGameSpeedBuff(bool forceSetup = false)
	{
		int ratio = gameSpeedBuffRatioDefault;

		if (IsActiveSupplyBoxSpeedUp)
			ratio += gameSpeedBuffRatioSupplyBox;
		if (IsPurchaseSpeedUp)
			ratio += gameSpeedBuffRatioPurchase;
		if (IsActiveADSpeedUp)
			ratio += gameSpeedBuffRatioAD;

		if (gameSpeedBuffRatioCached != ratio || forceSetup)
		{
			float spd = ratio / 10f;
			gameSpeedBuffRatioCached = ratio;
			Time.timeScale = spd;
			GameHost.LobbyRuler.SetSpiritUIAnimationSpeed();
		}
	}

	/// <summary>
	/// Reads the three buff properties so that each syncs its icon with the current buff state.
	/// </summary>
	public void ReloadBuffIcons()
	{
		bool iPB = IsPurchaseSpeedUp;
		bool iAS = IsActiveADSpeedUp;
		bool iAG = IsActiveADGoldBuff;

		iPB = true;
		iAS = true;
		iAG = true;
	}

	/// <summary>
	/// The skill constant times the owner's attack power, divided across affectCount hits; e.g.
	/// Constant 2.5 and power 80 over 4 hits gives 50 per hit.
	/// </summary>
	public float GetBeastSkillDamageAmount(eProjectileType type, Beast projectileOwner, int affectCount = 1)
	{
		float damage = projectileOwner.Skill.Attribute.Constant;
		damage *= projectileOwner.GetAttackPower();
		damage /= affectCount;
		return damage;
	}

	/// <summary>
	/// Builds a randomized wreck status for a stage. The last digit of id is dropped to find the
	/// table row, so 2100013 uses row 2100010; a missing row is logged, and the lookup after it
	/// throws. Max HP is (5 + GetRelevantWreckHP(stage)) times the HP seed times a random factor in
	/// [0.85, 1.15], and defense grows by 0.001 per stage.
	/// </summary>
	public WreckStatus GetRelevantWreckStatus(int id, long stage)
	{
		WreckStatus status = new WreckStatus();
		status.ID = id;
		int value = id % 10;
		int key = id - value;
		if (!BuildingDic.ContainsKey(key))
		{
			GameDebug.LogError(GetType() + ". Can't find ID : " + id + " / " + key);
		}
		BuildingStatusDB data = BuildingDic[key];
		status.MaxHP = 5f + GetRelevantWreckHP(stage);
		status.MaxHP *= data.HPSeed;
		status.MaxHP *= 1f - ((UnityEngine.Random.value - 0.5f) * 2f * 0.15f);
		status.Def = 1f + (stage * 0.001f);
		double d = (status.MaxHP * data.GoldSeed);
		// HP times the gold seed can exceed the long range, so it is clamped before
		// Convert.ToInt64, which would otherwise throw OverflowException.
		status.CrackTotalGold = d > long.MaxValue ? long.MaxValue : Convert.ToInt64(d);
		// RemainGold starts at twice the crack gold, except when the crack gold is already
		// long.MaxValue, where doubling would overflow.
		status.RemainGold = status.CrackTotalGold == long.MaxValue ? long.MaxValue : status.CrackTotalGold * 2;
		status.GoldPerDamage = data.GoldSeed;
		return status;
	}

	/// <summary>
	/// Computes (stage^1.9)^(1 + stage/1000) * stage: stage 10 gives roughly 10^1.919 * 10, about
	/// 830, and stage 0 gives 0. Beyond about stage 4100 the float result becomes infinity.
	/// </summary>
	public float GetRelevantWreckHP(long stage)
	{
		return Mathf.Pow(Mathf.Pow((float)stage, 1.9f), 1f + (stage / 1000f)) * stage;
	}

	/// <summary>
	/// Maps a boss id onto the wreck range by its remainder over WreckBaseID, so boss 4100010
	/// reuses wreck row 2100010. It then multiplies HP by 4, quarters the gold and resets
	/// RemainGold to twice that.
	/// </summary>
	public WreckStatus GetRelevantBossStatus(int id, long stage)
	{
		int value = id % GameHost.GameDB.WreckBaseID;
		int key = GameHost.GameDB.WreckBaseID + value;
		WreckStatus status = GetRelevantWreckStatus(key, stage);
		status.ID = id;
		status.MaxHP *= 4f;
		status.CrackTotalGold = Convert.ToInt64(status.CrackTotalGold * 0.25);
		status.RemainGold = status.CrackTotalGold * 2;
		return status;
	}

	/// <summary>
	/// Boss power is the full stage troop DPS for a single troop, turned into per-shot damage by
	/// GetDamageByDPS.
	/// </summary>
	public float GetBossPower(float attackCount, float attackDelay)
	{
		float power = GetEachTroopDPS(1f, UserProperty.CurrentStage.Value);
		float powerPerSecond = GetDamageByDPS(power, attackCount, attackDelay);
		return powerPerSecond;
	}

    /// <summary>
    /// Troop count follows the stage's last digit, with 0 treated as 10, times 3; the front gets 80
    /// percent and the rear 20 percent, both rounded. Stage 27 gives 21 troops: 17 in front (from
    /// 16.8) and 4 behind (from 4.2).
    /// </summary>
    public int GetRelevantTroopCount(long stage, eSpawnArea where)
    {
		int derivations = (int)(stage % 10);
		derivations = derivations == 0 ? 10 : derivations;
		int total = derivations * 3;

		float ratioedCount 
			= (where == eSpawnArea.FrontTroop) ?
			total * (1f - BattleTroopBehindWreckRatio) :
			total * BattleTroopBehindWreckRatio;

		int rounded = (int)Mathf.Round(ratioedCount);
        return rounded;
    }

	/// <summary>
	/// Below stage 100 the DPS grows as stage * 0.0875. From stage 100 on, the first term is stage
	/// / (stage/100), which is always 100, so growth comes only from (stage/100 - 1) * 0.1. The sum
	/// is divided by 0.2 * 0.8 = 0.16: stage 40 gives 3.5 / 0.16 = 21.875, and stage 300 gives
	/// (8.75 + 0.2) / 0.16 = 55.9375.
	/// </summary>
	public float GetRelevantTroopTotalDPS(long stage)
	{
		float i = (stage >= 100) ? (stage / (stage / 100f)) : stage % 100;
		i *= 0.0875f;

		float j = (stage >= 100) ? (stage / 100f - 1f) : 0f;
		j *= 0.1f;

		float targetDPS = i + j;

		targetDPS /= BattleTroopBehindWreckRatio * GetTroopNormalAttackHitProbability();

		return targetDPS;
	}

	/// <summary>
	/// Stage^1.8, rounded; e.g. stage 10 gives 63.
	/// </summary>
	public long GetTroopBreakGold()
	{
		long value = UserProperty.CurrentStage.Value;
		long d = Mathf.RoundToInt(Mathf.Pow(value, 1.8f));
		return d;
	}

	/// <summary>
	/// Shop gold is a quarter of the wreck HP curve at the highest cleared stage, times 25 and
	/// times one plus the gold loot bonus, with a floor of 1000.
	/// </summary>
	public long GetRelevantShopGold()
	{
		long maxClearStage = UserProperty.MaxClearStage.Value;
		double a = GetRelevantWreckHP(maxClearStage) * 0.25;
		// Uses the cached GoldLootRatio, so the result reflects the last ReloadStatusValues call.
		float b = 1f + BattleStatusDic[eBattleStatus.GoldLootRatio];
		double c = a * 25d * b;
		long d = Convert.ToInt64(c);
		d = (d < 1000) ? (1000) : (d);
		return d;
	}

	/// <summary>
	/// Sums DropChance over the candidates; an id missing from EquipItemDic throws.
	/// </summary>
	public float GetChanceSumEquipItem(List<int> candidList)
	{
		float sum = 0f;

		for(int i=0; i<candidList.Count; ++i)
		{
			int ID = candidList[i];
			float chance = EquipItemDic[ID].DropChance;
			sum += chance;
		}

		return sum;
	}

	/// <summary>
	/// Excluded inventions drop out of the 1420 total of base percents; a null list excludes
	/// nothing.
	/// </summary>
	public float GetChanceSumInventItem(List<eInvent> exceptList = null)
	{
		float sum = 0f;

		foreach (var node in InventPickBasePercentDic)
		{
			if (exceptList != null && exceptList.Contains(node.Key)) continue;

			float chance = node.Value;
			sum += chance;
		}

		return sum;
	}

	/// <summary>
	/// Candy cost is the remaining minutes squared plus 0.4, rounded and capped at 300: 10 minutes
	/// gives 100, and anything past about 17.3 minutes gives 300.
	/// </summary>
	public int GetCandyForCookTime(TimeSpan remainTime)
	{
		double time = remainTime.TotalMinutes;
		double raw = Math.Round((time * time) + 0.4);
		raw = Math.Min(raw, 300);
		return Convert.ToInt32(raw);
	}

	/// <summary>
	/// Power at level L is base + PowerPerLv * L(L+1)/2, the sum of PowerPerLv over levels 1 to L;
	/// base 10 and PowerPerLv 2 at level 4 give 10 + 2*10 = 30.
	/// </summary>
	public float GetBeastRawPower(int id)
	{
		int level = UserProperty.BeastLevel[id].Value;
		float initPower = BeastDic[id].BasePower;
		float powerPerLv = BeastDic[id].PowerPerLv;

		if (level == 0)
			return initPower;

		float power = ((level + 1) * 0.5f) * powerPerLv * level + initPower;
		return power;
	}

	/// <summary>
	/// Reads the precomputed stamina table built in SetBeastTable, indexed by the beast's level.
	/// </summary>
	public float GetBeastRawMaxStamina(int id)
	{
		int level = UserProperty.BeastLevel[id].Value;
		return BeastDic[id].MaxStaminaTable[level];
	}

	public float GetBeastRawMoveSpeed(int id)
	{
		return BeastDic[id].MoveSpeed;
	}

	public float GetBeastRawGoldLootChance(int id)
	{
		return BeastDic[id].LootChance;
	}

	public float GetBeastRawGoldLootRatio(int id)
	{
		return 1f;
	}

	/// <summary>
	/// Battle and equipment bonuses are fractions of raw power added side by side, so +0.5 and +0.2
	/// give raw * 1.7.
	/// </summary>
	public float GetBeastPower(int id)
	{
		float raw = GetBeastRawPower(id);

		float ratioInBattle = BattleStatusDic[eBattleStatus.Power];
		float ratioInEquip = GetBeastEquipValue(id, eStat.Power);
		float complete = raw + (raw * ratioInBattle) + (raw * ratioInEquip);

		return complete;
	}

	public float GetBeastMaxStamina(int id)
	{
		float raw = GetBeastRawMaxStamina(id);

		return raw;
	}

	/// <summary>
	/// Defense starts at 1, and only equipment adds to it.
	/// </summary>
	public float GetBeastDefense(int id)
	{
		float raw = 1f;

		float ratioInEquip = GetBeastEquipValue(id, eStat.Def);
		float complete = raw + (raw * ratioInEquip);

		return complete;
	}

	public float GetBeastMoveSpeed(int id)
	{
		float raw = GetBeastRawMoveSpeed(id);

		float ratioInEquip = GetBeastEquipValue(id, eStat.MoveSpeed);
		float complete = raw + (raw * ratioInEquip);

		return complete;
	}

	public float GetBeastGoldLootChance(int id)
	{
		float raw = GetBeastRawGoldLootChance(id);

		float ratioInBattle = BattleStatusDic[eBattleStatus.GoldLootChance];
		float ratioInEquip = GetBeastEquipValue(id, eStat.LootChance);
		float complete = raw + (raw * ratioInBattle) + (raw * ratioInEquip);

		return complete;
	}

	/// <summary>
	/// The raw ratio is 1, so the result is 1 plus the battle, equipment and ad buff fractions;
	/// with the ad buff (0.5) and a battle bonus of 0.3 it is 1.8. Reading IsActiveADGoldBuff also
	/// syncs its icon.
	/// </summary>
	public float GetBeastGoldLootRatio(int id)
	{
		float raw = GetBeastRawGoldLootRatio(id);

		float ratioInBattle = BattleStatusDic[eBattleStatus.GoldLootRatio];
		float ratioInEquip = GetBeastEquipValue(id, eStat.LootRatio);
		float ratioInBuff = IsActiveADGoldBuff ? (ADGoldBuff - 1f) : 0f;
		float complete 
			= raw + (raw * ratioInBattle) 
			+ (raw * ratioInEquip) + (raw * ratioInBuff);

		return complete;
	}

	/// <summary>
	/// Returns the battle-wide meat chance, which is the same for every beast.
	/// </summary>
	public float GetBeastMeatLootChance(int id)
	{
		float ratioInBattle = BattleStatusDic[eBattleStatus.MeatLootChance];

		float complete = ratioInBattle;

		return complete;
	}

	public float GetBeastCandyLootChance(int id)
	{
		return 0.001f;
	}

	/// <summary>
	/// Crit chance scales the beast's own value by the bonuses, whereas GetBeastCriRatio adds them.
	/// </summary>
	public float GetBeastCriChance(int id)
	{
		float raw = BeastDic[id].CriChance;

		float ratioInBattle = BattleStatusDic[eBattleStatus.CriChance];
		float ratioInEquip = GetBeastEquipValue(id, eStat.CriChance);
		float complete = raw + (raw * ratioInBattle) + (raw * ratioInEquip);

		return complete;
	}

	/// <summary>
	/// Crit ratio is 1 plus 0.1 plus the battle and equipment bonuses, so +0.2 and +0.05 give 1.35.
	/// </summary>
	public float GetBeastCriRatio(int id)
	{
        float raw = 0.1f;

		float ratioInBattle = BattleStatusDic[eBattleStatus.CriRatio];
		float ratioInEquip = GetBeastEquipValue(id, eStat.CriRatio);
		float complete = raw + (ratioInBattle) + (ratioInEquip);

		return 1f + complete;
	}

	public float GetBeastAfterAttack(int id)
	{
		float raw = BeastDic[id].AfterAttack;
		return raw;
	}


	/// <summary>
	/// Cost is seed * L(L+1)/2 rounded, times max(1, L/10), times one minus the invention
	/// reduction. Level 20 with seed 3 gives 630, doubled to 1260, and a 0.1 reduction leaves 1134.
	/// Level 0 costs 0.
	/// </summary>
	public long GetBeastLevelUpCost(int id)
	{
		int eachLevel = UserProperty.BeastLevel[id].Value;
		int seed = BeastDic[id].LvUpGoldSeedCost;
		double ratioInLobby = 1f - LobbyStatusDic[eLobbyStatus.ReduceBeastLevelUpCost];
		double raw = Math.Round(((eachLevel + 1) * 0.5d) * eachLevel * seed, 0);
		// From level 10 on, costs gain an extra linear factor: level 25 costs 2.5 times the
		// triangular base.
		raw *= Math.Max(1, eachLevel / 10d);

		raw *= ratioInLobby;
		long value = Convert.ToInt64(raw);

		return value;
	}

	/// <summary>
	/// Applies the DiscountComposite multiplier; the int cast truncates toward zero.
	/// </summary>
	public int GetBeastUnionCost(int id)
	{
		int raw = BeastDic[id].UnionCost;
		raw = (int)(raw * LobbyStatusDic[eLobbyStatus.DiscountComposite]);
		return raw;
	}

	/// <summary>
	/// Takes gold from the wreck in proportion to damage and returns what the beast loots. Damage
	/// times GoldPerDamage is capped at the wreck's RemainGold and subtracted, so with
	/// GoldPerDamage 2, damage 50 and 80 gold left, the wreck drops to 0 and raw is 80. The loot is
	/// raw times GoldLootRate plus any active gold-up skill ratio. isBuffed reports whether the ad
	/// buff or either skill applied, and it is false when the wreck has no gold left.
	/// </summary>
	public long GetBeastHitLootGold(Beast beast, Wreck victim, float damage, out bool isBuffed)
	{
		isBuffed = false;

		if (victim.Stat.RemainGold == 0)
			return 0;

		isBuffed = IsActiveADGoldBuff;

		float buffRatio = 0f;

		if (beast.Skill.Attribute.SkillType == eSkillType.AttackGoldUp && beast.Skill.IsSkillOn)
		{
			isBuffed = true;
			buffRatio = beast.Skill.Attribute.Constant;
		}
		if (GameHost.BattleBuffInfos.IsOnAttackGoldUpWhole)
		{
			isBuffed = true;
			// The whole-team buff overwrites, not adds to, the beast's own AttackGoldUp ratio, and
			// uses the value of the beast that fired it.
			buffRatio = GameHost.BattleBuffInfos.AttackGoldUpWholeConstant;
		}

		double raw = victim.Stat.GoldPerDamage * damage;
		raw = raw > victim.Stat.RemainGold ? victim.Stat.RemainGold : raw;
		victim.Stat.RemainGold -= Convert.ToInt64(raw);
		victim.Stat.RemainGold = victim.Stat.RemainGold < 0 ? 0 : victim.Stat.RemainGold;
		float ratio = beast.Stat.GoldLootRate + buffRatio;
		long gold = Convert.ToInt64(raw * ratio);

		return gold;
	}

	/// <summary>
	/// Raw recovery scaled by the lobby recovery bonus.
	/// </summary>
	public float GetBeastLobbyRecovery(int id)
	{
		float raw = BeastDic[id].BaseRecover;
		float addRatio = LobbyStatusDic[eLobbyStatus.Recovery];

		return raw + (raw * addRatio);
	}

	/// <summary>
	/// Battle recovery is a fraction of raw max stamina: max stamina times base recovery times one
	/// plus the battle and equipment bonuses.
	/// </summary>
	public float GetBeastBattleRecovery(int id)
	{
		float maxSta = GetBeastRawMaxStamina(id);
		float raw = BeastDic[id].BaseRecover;
		float addRatio = BattleStatusDic[eBattleStatus.Recovery];
		float equpRatio = GetBeastEquipValue(id, eStat.Recovery);

		return maxSta * (raw + (raw * addRatio) + (raw * equpRatio));
	}

	/// <summary>
	/// Sums one stat across the player's equipment. An item counts only if its Place is a key in
	/// the equip master's set-slot map and its Role equals the beast's role. Each item contributes
	/// the single stat that GetStatValue reports for its level.
	/// </summary>
	public float GetBeastEquipValue(int id, eStat type)
	{
		eBeastRole beastRole = BeastDic[id].Role;
		float equipStatSum = 0f;

		var setSlots = GameHost.LobbyRuler.EquipMaster.SetSlotDic;

		UserProperty.EquipList.ForEach((i) =>
			{
				if (setSlots.ContainsKey(i.Place) && i.Role == beastRole)
				{
					eStat stat = eStat.Nothing;
					EquipItemDB itemDB = EquipItemDic[i.ID];
					float totalRatio = itemDB.GetStatValue(i.Level, out stat);

					if (stat == type)
						equipStatSum += totalRatio;
				}
			});

		return equipStatSum;
	}

	/// <summary>
	/// Drop-fire damage equals the support power A status directly.
	/// </summary>
	public float GetSupportDropFirePower()
	{
		float power = BattleStatusDic[eBattleStatus.AddSupportPowerA];

		return power;
	}

	/// <summary>
	/// Healer output is half the support power B status.
	/// </summary>
	public float GetSupportHealPower()
	{
		float basicHeal = 0.5f;

		float buffPower = BattleStatusDic[eBattleStatus.AddSupportPowerB];
		
		return basicHeal * buffPower;
	}

	public float GetSupportAttackerPower()
	{
		float power = BattleStatusDic[eBattleStatus.AddSupportPowerC];
		
		return power;
	}

	/// <summary>
	/// Offline gold is 1 percent of the beasts' gold per minute times the minutes away, raised by
	/// the OfflineGold invention and capped at twice the shop gold. 5000 per minute for 120 minutes
	/// with no invention gives 6000.
	/// </summary>
	public long GetOfflineGold(double leaveMinute)
	{
        long shopGold = GetRelevantShopGold() * 2;
		double value = UserProperty.BeastGoldPerMinute * leaveMinute;
		value *= LeaveRewardGoldRatio;
		value *= 1f + GetInventionValue(eInvent.OfflineGold);
		value = value > shopGold ? shopGold : value;
        return Convert.ToInt64(value);
	}

    
    /// <summary>
    /// Returns 1 in cheat mode, 0 before tutorial step 2000 or below the grade's required level,
    /// and 1 for the default new beast until its id + 1 is known. Otherwise it returns the lobby
    /// mutant chance plus 0.00001 per level above the requirement. The grade is the id's remainder
    /// over BeastBaseID divided by 10, so beast 1000030 has grade 3, needs level 315, and at level
    /// 415 adds 0.001.
    /// </summary>
    public float GetMutantChance(int id)
    {
        if (IsCheatModeMutantChance)
            return 1f;

		if (UserProperty.Tutorial < 2000)
			return 0f;

		int level = UserProperty.BeastLevel[id].Value;
		int grade = (id % BeastBaseID) / 10;
		int requireLevel = 150 + (grade * 55);

		if (level < requireLevel)
			return 0f;
		
		// BeastKnownDic must contain id + 1 for the default beast, or this indexer throws.
		if(id == DeafaultNewBeastID && !UserProperty.BeastKnownDic[id + 1])
		{
			return 1f;
		}
		
		UnityEngine.Random.InitState(UnityEngine.Random.Range(0, int.MaxValue));
        float raw = (level - requireLevel) * 0.00001f;
		float complete = LobbyStatusDic[eLobbyStatus.MutantChance] + raw;
        return complete;
    }

    /// <summary>
    /// Other cooldown types use a factor of 0 and keep their base length; BattleAssistA at 10
    /// minutes with a factor of 0.2 gives 8 minutes. Types missing from CoolTimeDic throw.
    /// </summary>
    public TimeSpan GetBattleSupportFireCoolTime(eCoolTime type)
    {
        float value = 0f;
        if (type == eCoolTime.BattleAssistA)
            value = GetInventionValue(eInvent.ReduceSupportSkillCooltimeA);
        else if (type == eCoolTime.BattleAssistB)
            value = GetInventionValue(eInvent.ReduceSupportSkillCooltimeB);
        else if (type == eCoolTime.BattleAssistC)
            value = GetInventionValue(eInvent.ReduceSupportSkillCooltimeC);

        double seconds = CoolTimeDic[type].TotalSeconds;
        double ratio = seconds * (1f - value);
        return TimeSpan.FromSeconds(ratio);
    }

    /// <summary>
    /// Reads the fifth decimal digit of the id: 2100310 has '3' there and maps to City. Ids shorter
    /// than five digits, and fifth digits from 5 to 9, fall back to AnyWhere.
    /// </summary>
    public eMapType GetMapTypeById(int id)
    {
        string changed = id.ToString();

        int checkChar = 4;
        int type      = 0;

        for (int i = 0; i < changed.Length; ++i)
        {
            if (i == checkChar)
            {
                type = Convert.ToInt32(changed[i].ToString());
                break;
            }
        }

        eMapType res = eMapType.AnyWhere;

        switch (type)
        {
            case 0:
            {
                res = eMapType.AnyWhere;
                break;
            }
            case 1:
            { 
                res = eMapType.Field; 
                break; 
            }
            case 2:
            { 
                res = eMapType.EnterCity;
                break;
            }
            case 3:
            { 
                res = eMapType.City; 
                break;
            }
            case 4:
            { 
                res = eMapType.LeaveCity; 
                break;
            }
            default:
                break;
        }
        return res;
    }

	/// <summary>
	/// Splits the stage's total troop DPS evenly over the troop count.
	/// </summary>
	public float GetEachTroopDPS(float totalTroopNum, long stage)
	{
		float totalDPS = GetRelevantTroopTotalDPS(stage);
		float eachDPS = totalDPS / totalTroopNum;
		return eachDPS;
	}

	/// <summary>
	/// Per-shot damage: the DPS spread over the shots, times the attack delay plus 0.1 seconds per
	/// extra shot, so 10 DPS with 3 shots and a 2 second delay gives 10/3 * 2.2, about 7.33.
	/// </summary>
	public float GetDamageByDPS(float targetDPS, float fireCount, float attackDelay)
	{
		float bulletEachPower = targetDPS / fireCount;
		bulletEachPower *= attackDelay + 0.1f * (fireCount - 1);
		return bulletEachPower;
	}

	/// <summary>
	/// Chooses the prefab source by id range: 21xxxxx WreckDic, 22xxxxx BollardDic, 23xxxxx
	/// TroopDBDic, 24xxxxx ProbDic and 41xxxxx BossDic. Any other id returns null, while an id
	/// inside a range but absent from its dictionary throws.
	/// </summary>
	public GameObject FindWreckPrefabByID(int wreckID)
	{
		GameObject gameObject = null;
		if (2100000 <= wreckID && wreckID < 2200000)
		{
			gameObject = GameHost.GameDB.WreckDic[wreckID];
		}
		else if (2200000 <= wreckID && wreckID < 2300000)
		{
			gameObject = GameHost.GameDB.BollardDic[wreckID];
		}
		else if (2300000 <= wreckID && wreckID < 2400000)
		{
			gameObject = GameHost.GameDB.TroopDBDic[wreckID].Prefab;
		}
		else if (2400000 <= wreckID && wreckID < 2500000)
		{
			gameObject = GameHost.GameDB.ProbDic[wreckID];
		}
		else if (4100000 <= wreckID && wreckID < 4200000)
		{
			gameObject = GameHost.GameDB.BossDic[wreckID];
		}
		return gameObject;
	}

	/// <summary>
	/// Base candy is 51 to 65, because the integer Range excludes its max, plus 9 to 19 per
	/// cancelled ad, capped at 200; with two cancels the result lies between 69 and 103.
	/// </summary>
	public int GetSupplyBoxADCandy()
	{
		int ranNum = UnityEngine.Random.Range(51, 66);
		int result = ranNum + (SupplyBoxADCancelCount * UnityEngine.Random.Range(9, 20));
		result = Mathf.Min(result, 200);
		return result;
	}

	/// <summary>
	/// Count of cancelled supply box ads; in this class only GetSupplyBoxADCandy reads it.
	/// </summary>
	public int SupplyBoxADCancelCount = 0;
}
