/*
 * Plain data row pairing a maximum count with its cost.
 */
using UnityEngine;

public class LobbySpaceDB {
	public int MaxCount;
	public int Cost;
}
