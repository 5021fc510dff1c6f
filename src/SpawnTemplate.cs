/*
 * Gathers the SpawnUnit slots placed under up to five lane transforms and hands out a randomly
 * ordered subset of them for a stage. Initialize must run first to fill SpawnUnitByLaneDic and tag
 * each unit with its lane. CreateRandomOrderSpawnUnits then picks a count, shuffles indexes and
 * maps them onto the flattened list of all lanes' units.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpawnTemplate : MonoBehaviour
{
    public List<Transform> UnitOwnerLanes;

    /// <summary>
    /// Keys 0 to 4 are created up front; lanes beyond index 4 have no entry.
    /// </summary>
    public Dictionary<int, List<SpawnUnit>> SpawnUnitByLaneDic;

    public SpawnTemplate()
    {
        SpawnUnitByLaneDic = new Dictionary<int, List<SpawnUnit>>()
        {
            { 0, new List<SpawnUnit>() },
            { 1, new List<SpawnUnit>() },
            { 2, new List<SpawnUnit>() },
            { 3, new List<SpawnUnit>() },
            { 4, new List<SpawnUnit>() },
        };
    }

    /// <summary>
    /// Builds a new list on every read by concatenating each lane's units in the dictionary's
    /// enumeration order.
    /// </summary>
    private List<SpawnUnit> spawnUnitsByAllLane
    {
        get {
            List<SpawnUnit> unitsInAllLane = new List<SpawnUnit>();
            foreach (KeyValuePair<int, List<SpawnUnit>> eachLaneUnitInfo in SpawnUnitByLaneDic)
            {
                for (int iLane = 0; iLane < eachLaneUnitInfo.Value.Count; iLane++)
                {
                    SpawnUnit eachSpawnUnit = eachLaneUnitInfo.Value[iLane];
                    unitsInAllLane.Add(eachSpawnUnit);
                }
            }
            return unitsInAllLane;
        }
    }

    public int TotalSpawnUnitCount
    {
        get {
            int unitCountSum = 0;
            foreach (var eachLaneUnitInfo in SpawnUnitByLaneDic)
            {
                int eachLaneUnitCount = eachLaneUnitInfo.Value.Count;
                unitCountSum += eachLaneUnitCount;
            }
            return unitCountSum;
        }
    }

    public void Initialize()
    {
        // Appends, so calling this twice lists every unit twice; more than five lanes throws
        // KeyNotFoundException at the dictionary lookup.
        for (int iLane = 0; iLane < UnitOwnerLanes.Count; iLane++)
        {
            Transform eachLane = UnitOwnerLanes[iLane];
            SpawnUnit[] spawnUnits = eachLane.GetComponentsInChildren<SpawnUnit>();
            List<SpawnUnit> units = SpawnUnitByLaneDic[iLane];

            foreach (SpawnUnit eachSpawnUnit in spawnUnits)
            {
                eachSpawnUnit.OwnerLane = iLane;
                units.Add(eachSpawnUnit);
            }
        }
    }

    public List<SpawnUnit> CreateRandomOrderSpawnUnits(long stage, eSpawnArea where)
    {
        int spawnCount = getSpawnUnitCreateCount(stage, where);
        int[] randomIndexes = createRandomIndexes(spawnCount);
        List<SpawnUnit> spawnTarget = createSpawnUnits(randomIndexes, spawnCount);
        return spawnTarget;
    }

    /// <summary>
    /// Troop areas use the smaller of available slots and the database's troop count, then trim up
    /// to 10%: with 25, (int)2.5 = 2 and Random.Range(0, 2) removes 0 or 1, giving 24 or 25. Other
    /// areas pick between half and all slots; the integer Range excludes its maximum, so 10 slots
    /// yield 5 to 9.
    /// </summary>
    private int getSpawnUnitCreateCount(long stage, eSpawnArea where)
    {
        int createCount = 0;
        if (where == eSpawnArea.FrontTroop ||
            where == eSpawnArea.BehindTroop)
        {
            int relavantTroopCount = GameHost.GameDB.GetRelevantTroopCount(stage, where);
            int minCount = Mathf.Min(TotalSpawnUnitCount, relavantTroopCount);
            createCount = minCount - Random.Range(0, (int)(minCount * 0.1));
        }
        else
        {
            int maxCount = TotalSpawnUnitCount;
            int minCount = maxCount / 2;
            createCount = Random.Range(minCount, maxCount);
        }
        return createCount;
    }

    /// <summary>
    /// Shuffles 0..createCount−1 in place, so createSpawnUnits always picks the first createCount
    /// entries of the flattened list; only their order is random.
    /// </summary>
    private int[] createRandomIndexes(int createCount)
    {
        int[] indicies = Enumerable.Range(0, createCount).ToArray();
        for (int i = 0; i < indicies.Length; i++)
        {
            int shuffleIdx = Random.Range(0, indicies.Length);
            int tempIndex = indicies[i];
            indicies[i] = indicies[shuffleIdx];
            indicies[shuffleIdx] = tempIndex;
        }
        return indicies;
    }

    private List<SpawnUnit> createSpawnUnits(int[] unitIndexes, int createCount)
    {
        List<SpawnUnit> unitsInAllLane = spawnUnitsByAllLane;
        List<SpawnUnit> spawnTarget = new List<SpawnUnit>(createCount);
        for (int iResult = 0; iResult < createCount; iResult++)
        {
            int eachIndex = unitIndexes[iResult];
            SpawnUnit eachUnitPool = unitsInAllLane[eachIndex];
            spawnTarget.Add(eachUnitPool);
        }
        return spawnTarget;
    }
}
