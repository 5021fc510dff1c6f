/*
 * Maps integer keys to InventionLvDB rows, each holding one Factor.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventionDB {
	public Dictionary<int, InventionLvDB> Value = new Dictionary<int, InventionLvDB> ();

	public InventionDB() {
	}
}
