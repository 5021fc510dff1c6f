/*
 * Builds a lookup from battle zone and area type to a horizontal spawn span. The spans are read
 * from the positions and sprite widths of area transforms set in the Inspector. Initialize must
 * run before any lookup. It creates one inner dictionary for each of the four zones and fills it
 * from the BattleZones list. GetSpawnArea returns a stored span, and GetSpawnPosition turns one
 * into a world point at the span's Center, lifted by the map's current local y. A pair that was
 * never filled makes both lookups throw KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

public class WreckSpawnZones : MonoBehaviour
{
    public Dictionary<eBattleZone, Dictionary<eSpawnArea, SpawnArea>> SpawnAreaDic;
    public List<BattleZone> BattleZones;
    public Transform BossArea;

    public void Initialize()
    {
        int dicSize = 4;
        SpawnAreaDic = new Dictionary<eBattleZone, Dictionary<eSpawnArea, SpawnArea>>(dicSize);
        SpawnAreaDic.Add(eBattleZone.BattleZone1, new Dictionary<eSpawnArea, SpawnArea>());
        SpawnAreaDic.Add(eBattleZone.BattleZone2, new Dictionary<eSpawnArea, SpawnArea>());
        SpawnAreaDic.Add(eBattleZone.BattleZone3, new Dictionary<eSpawnArea, SpawnArea>());
        SpawnAreaDic.Add(eBattleZone.BattleZone4, new Dictionary<eSpawnArea, SpawnArea>());

        for (int zoneIdx = 0; zoneIdx < BattleZones.Count; ++zoneIdx)
        {
            // The list index is cast to the zone enum, so list order must match the numeric values
            // of the four zones in the dictionary.
            eBattleZone zoneType = (eBattleZone)zoneIdx;

            BattleZone battleZone = BattleZones[zoneIdx];
            createSpawnArea(zoneType, eSpawnArea.Prob, battleZone.ProbArea);
            createSpawnArea(zoneType, eSpawnArea.FrontTroop, battleZone.TroopFrontArea);
            createSpawnArea(zoneType, eSpawnArea.Wreck, battleZone.WreckArea);
            createSpawnArea(zoneType, eSpawnArea.BehindTroop, battleZone.TroopBehindArea);
        }
    }

    public SpawnArea GetSpawnArea(eBattleZone zoneType, eSpawnArea wreckType)
    {
        var spawnInfoDic = SpawnAreaDic[zoneType];
        var spawnInfo = spawnInfoDic[wreckType];
        return spawnInfo;
    }

    public Vector3 GetSpawnPosition(eBattleZone zoneType, eSpawnArea wreckType)
    {
        var spawnInfoDic = SpawnAreaDic[zoneType];
        var spawnInfo = spawnInfoDic[wreckType];

        // The stored y is raised by the map's current local y, so spawns follow the stage height.
        float lastStageHeight = GameHost.BattleMapGenerator.MapLocalPosY;

        var spawnPos = new Vector3(spawnInfo.Center, spawnInfo.PosY + lastStageHeight, 0);

        return spawnPos;
    }

    private void createSpawnArea(eBattleZone zoneType, eSpawnArea wreckType, Transform areaTrans) 
    {
        // A missing area transform is skipped, and that zone and area pair stays absent.
        if (areaTrans == null) { return; }

        SpriteRenderer spriteRend = areaTrans.GetComponent<SpriteRenderer>();

        var areaPos = areaTrans.position;
        // The span ends at the transform x and reaches left by the sprite width. At x=10 with a
        // width of 4, it covers 6 to 10.
        float wreckSpawnAreaBasePosX = areaPos.x - spriteRend.size.x;
        
        float wreckSpawnAreaMaxPosX = areaPos.x;
        float wreckSpawnAreaPosY = areaPos.y;

        var spawnAreaDic = SpawnAreaDic[zoneType];
        spawnAreaDic.Add(wreckType, new SpawnArea(wreckSpawnAreaBasePosX, wreckSpawnAreaMaxPosX, wreckSpawnAreaPosY));
    }
}
