/*
 * Holds a single GameObject prefab for a wreck entry.
 */
using UnityEngine;

public class WreckDB  {
	public GameObject Prefab;

	public WreckDB() {
	}
}
