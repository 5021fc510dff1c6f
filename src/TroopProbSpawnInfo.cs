/*
 * Holds spawn transforms set in the Inspector for a free zone and four wreck zones.
 */
using System.Collections.Generic;
using UnityEngine;

public class TroopProbSpawnInfo : MonoBehaviour
{
    public List<Transform> FreeZoneSpawns;

    public List<Transform> Wreck1ZoneSpawns;
    public List<Transform> Wreck2ZoneSpawns;
    public List<Transform> Wreck3ZoneSpawns;
    public List<Transform> Wreck4ZoneSpawns;
}
