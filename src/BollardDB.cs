using UnityEngine;

/// <summary>
/// Holds the prefab for a bollard.
/// </summary>
public class BollardDB {
	public GameObject Prefab;

	public BollardDB() {
	}
}
