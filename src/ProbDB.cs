/*
 * Holds a single GameObject prefab reference for a ProbDB entry.
 */
using UnityEngine;

public class ProbDB {
	public GameObject Prefab;

	public ProbDB() {
		
	}
}
