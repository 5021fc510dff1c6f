/*
 * Plain data row of additive battle bonuses: power, critical ratio, gold loot, lobby and battle
 * recovery, and support powers A to C, with one cost.
 */
using UnityEngine;

public class BattleFactorDB {
	public float AddPower;
	public float AddCriticalRatio;
	public float AddGoldLootRatio;
	public float AddLobbyRecovery;
	public float AddBattleRecovery;
	public float AddSupportPowerA;
	public float AddSupportPowerB;
	public float AddSupportPowerC;
	public long Cost;

	public BattleFactorDB() {
		
	}
}
