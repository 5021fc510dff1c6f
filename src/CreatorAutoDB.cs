using UnityEngine;

/// <summary>
/// Row of auto union and auto create times with their cost.
/// </summary>
public class CreatorAutoDB {
	public float AutoUnionTime;
	public float AutoCreateTime;
	public int Cost;
}
