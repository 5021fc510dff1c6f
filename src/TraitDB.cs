/*
 * Trait row holding a pick chance and a growable list of float level factors.
 */
using System.Collections.Generic;
using UnityEngine;

public class TraitDB {
	public int PickChance;
	public List <float> LevelFactor = new List<float>();

	public TraitDB() {
	}
}
