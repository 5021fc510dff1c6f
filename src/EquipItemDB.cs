/*
 * Static row for one equipment kind, holding role, lootable stage, drop chance, and a base plus
 * per-level value for each of eight stats. GetStatNameID and GetStatValue scan those stats in the
 * same fixed order and act on the first one whose base is positive. If several bases are positive,
 * only the first counts. The name ID and the computed value therefore always describe the same
 * stat.
 */
using UnityEngine;

public class EquipItemDB {
	public eBeastRole Role;

	public long LootableStage;

	public float DropChance;
	public float Power;
	public float PowerPerLv;
	public float Def;
	public float DefPerLv;
	public float MoveSpeed;
	public float MoveSpeedPerLv;
	public float Recovery;
	public float RecoveryPerLv;
	public float LootChance;
	public float LootChancePerLv;
	public float LootRatio;
	public float LootRatioPerLv;

	public float CriChance;
	public float CriChancePerLv;
	public float CriRatio;
	public float CriRatioPerLv;

	public EquipItemDB() {

	}

	public void SetRole(string initial) {
		// Same case-insensitive mapping as BeastStatusDB.SetRole; an unknown letter leaves Role
		// unchanged and is passed to printError.
		initial = initial.ToUpper ();
		if (initial == "T")
			Role = eBeastRole.Tank;
		else if (initial == "C")
			Role = eBeastRole.Close;
		else if (initial == "L")
			Role = eBeastRole.Long;
		else if (initial == "F")
			Role = eBeastRole.Fly;
		else
			eBeastRole.Close.printError (initial);
	}

	public int GetStatNameID() {
		// IDs step by 10 in scan order, from 1,900,010 for Power up to 1,900,080 for CriRatio; the
		// result is 0 when no base is positive.
		if (Power > 0f)
			return 1_900_010;
		else if (Def > 0f)
			return 1_900_020;
		else if (MoveSpeed > 0f)
			return 1_900_030;
		else if (Recovery > 0f)
			return 1_900_040;
		else if (LootChance > 0f)
			return 1_900_050;
		else if (LootRatio > 0f)
			return 1_900_060;
		else if (CriChance > 0f)
			return 1_900_070;
		else if (CriRatio > 0f)
			return 1_900_080;
		else
			return 0;
	}

	/// <summary>
	/// The value is base + perLv × level; e.g. Def 5, DefPerLv 0.5 and level 4 give 7 with type
	/// Def. Only the base is tested, so a stat with a zero base and positive per-level growth is
	/// skipped, and matching stops at the first positive base.
	/// </summary>
	public float GetStatValue(int level, out eStat type) {
		if (Power > 0f) {
			type = eStat.Power;
			return Power + (PowerPerLv * level);
		} else if (Def > 0f) {
			type = eStat.Def;
			return Def + (DefPerLv * level);
		} else if (MoveSpeed > 0f) {
			type = eStat.MoveSpeed;
			return MoveSpeed + (MoveSpeedPerLv * level);
		} else if (Recovery > 0f) {
			type = eStat.Recovery;
			return Recovery + (RecoveryPerLv * level);
		} else if (LootChance > 0f) {
			type = eStat.LootChance;
			return LootChance + (LootChancePerLv * level);
		} else if (LootRatio > 0f) {
			type = eStat.LootRatio;
			return LootRatio + (LootRatioPerLv * level);
		} else if (CriChance > 0f) {
			type = eStat.CriChance;
			return CriChance + (CriChancePerLv * level);
		} else if (CriRatio > 0f) {
			type = eStat.CriRatio;
			return CriRatio + (CriRatioPerLv * level);
		} else {
			type = eStat.Nothing;
			return 0f;
		}

	}
}
