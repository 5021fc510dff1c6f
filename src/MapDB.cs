/*
 * Map row pairing an eMapType with its prefab.
 */
using UnityEngine;

public class MapDB  {
	public eMapType Type;
	public GameObject Prefab;
	public MapDB() {
	}
}
