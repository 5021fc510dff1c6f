using UnityEngine;

/// <summary>
/// Row linking a beast ID to a chance and a cost.
/// </summary>
public class CreatorUpgradeDB {
	public int BeastID;
	public float Chance;
	public int Cost;
}
