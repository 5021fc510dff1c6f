/*
 * Groups four scene transforms into one serializable field that Unity can edit in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class BattleZone {
	public Transform ProbArea;
	public Transform TroopFrontArea;
	public Transform WreckArea;
	public Transform TroopBehindArea;
}
