/*
 * Plain data row pairing an upgrade chance with its cost.
 */
using UnityEngine;

public class UpgradeChanceDB {
	public float UpgradeChance;
	public int Cost;
}
