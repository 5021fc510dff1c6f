using UnityEngine;

/// <summary>
/// Row of seeds for building HP and gold, plus a kill rate.
/// </summary>
public class BuildingStatusDB {
	public float HPSeed;
	public double GoldSeed;
	public float LibKillRate;
}
