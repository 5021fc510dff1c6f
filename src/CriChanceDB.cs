using UnityEngine;

/// <summary>
/// Row giving an added critical chance for a cost.
/// </summary>
public class CriChanceDB {
	public float AddChance;
	public long Cost;
}
