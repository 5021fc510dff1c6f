/*
 * Static stat row for one beast kind, holding role, grade, power, stamina table, loot and union
 * values; SetRole turns a one-letter code into the role.
 */
using UnityEngine;

public class BeastStatusDB {
	public eBeastRole Role;

	public int Grade;

	public int UnionableStage;

	public float MoveSpeed;

	public float BasePower;
	public float PowerPerLv;
	public int LvUpGoldSeedCost;

	public float BaseRecover;
	/// <summary>
	/// Preallocated with 2501 slots, so valid indices run from 0 to 2500.
	/// </summary>
	public float[] MaxStaminaTable = new float[2501];

	public uint LevelUpExpSeed;

	public float AfterAttack;

	public float CriChance;

	public float LootChance;

	public int UnionCost;

	public int FirstUnionReward;

	public int LvRewardSeed;

	public GameObject BattlePrefab;

	public BeastStatusDB() {

	}

	public void SetRole(string initial) {
		// The check is case-insensitive, so "t" maps like "T". An unknown letter leaves Role as it
		// was and is passed to printError, and a null string throws.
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
}
