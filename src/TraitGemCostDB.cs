/*
 * Plain data row holding a single gem cost.
 */
using UnityEngine;

public class TraitGemCostDB {
	public int GemCost;
	public TraitGemCostDB() {
	}
}
