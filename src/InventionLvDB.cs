/*
 * Plain data row holding a single float Factor value.
 */
using UnityEngine;

public class InventionLvDB {
	public float Factor;

	public InventionLvDB() {
	}
}
