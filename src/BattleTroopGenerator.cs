/*
 * Spawns a stage's troops from spawn templates and keeps track of them. PrepareTroops, which is
 * skipped on stage 1, creates front troops and then behind troops, giving each spawn unit a troop
 * id chosen by flying or ground role, and then spreads one DPS figure from the DB across all of
 * them. ListenToStageChangeEvent destroys every troop in both lists before rebuilding.
 * CreateTroopByBoss adds troops to the same list later, and FindTroopsInRange queries live troops
 * by x position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleTroopGenerator
{
    /// <summary>
    /// Holds every troop of the stage, including those added by CreateTroopByBoss.
    /// </summary>
    public List<Troop> GenerateTroops;
    /// <summary>
    /// Troops listed here are destroyed on a stage change alongside GenerateTroops.
    /// </summary>
    public List<Troop> ReserveDestroyTroops;
    public int CurStageTotalTroopNum;
    
    private WreckSpawnZones wreckSpawnZones;
    private Transform troopParentTransform;
    private SpawnTemplateElements spawnElements;
    /// <summary>
    /// From this stage on, flyer ids may be mixed in, and the last behind template may be filled
    /// with flyers only.
    /// </summary>
    public readonly int FLY_TROOP_APPEAR_STAGE_NUM = 120;

    public void Initialize()
    {
        troopParentTransform = GameHost.Bind.Battle.TroopsParent;
        wreckSpawnZones = App.Instance.MapElements.WreckSpawnZones;
        spawnElements = App.Instance.SpawnElements;

        GenerateTroops = new List<Troop>();
        ReserveDestroyTroops = new List<Troop>();
    }

    public void PrepareTroops()
    {
        if ( UserProperty.CurrentStage.Value == 1 )
            return;

        createTroopBySpawnTemplate( eSpawnArea.FrontTroop );
        createTroopBySpawnTemplate( eSpawnArea.BehindTroop );
        // Power is set only after both areas are spawned, because the per-troop DPS depends on the
        // final troop count.
        setAllTroopPower();
    }

    public void ListenToStageChangeEvent()
    {
        destroyWholeTroop();
        PrepareTroops();
    }

    void createTroopBySpawnTemplate( eSpawnArea where )
    {
        //  원턴에서 바뀌는 일은 없을 것 같다. 변수에 저장한다.
        long curStage = UserProperty.CurrentStage.Value;

        // The template index i is later cast to eBattleZone, so template order maps directly onto
        // battle zones.
        List<SpawnTemplate> templates = spawnElements.FindTemplateByWreckCount( where, GameHost.CurStageWreckNum );
        for( int i = 0; i< templates.Count; i++)
        {
            SpawnTemplate curTemplate = templates[i];
            List<SpawnUnit> spawnUnits = curTemplate.CreateRandomOrderSpawnUnits( curStage, where );
        
            List<int> troopIDs = null;
            bool isIncreaseFlyTroopPosY = false;
            // From stage 120 on, the last behind-troop template is filled only with flyers when
            // flyer ids exist, and their y position is raised.
            if ( isBehindTroopByLastWreck( templates.Count, i, where ) )
            {
                troopIDs = getTroopIDsByFlyRole( where, curStage, spawnUnits.Count );
                // A non-empty flyer list means this template is flyers only with raised y; an
                // empty one falls back to the mixed pick.
                isIncreaseFlyTroopPosY = troopIDs.Count > 0;
                if ( !isIncreaseFlyTroopPosY )
                    troopIDs = getTroopIDsByAnyRole( where, curStage, spawnUnits.Count );
            }
            else
            {
                troopIDs = getTroopIDsByAnyRole( where, curStage, spawnUnits.Count );
            }

            for ( int j = 0; j < spawnUnits.Count; j++ )
            {
                // Every unit of a template uses the same zone's spawn area, for the given front or
                // behind side.
                SpawnArea area = wreckSpawnZones.GetSpawnArea( (eBattleZone)i, where );
                SpawnUnit unit = spawnUnits[j];

                // Helpers put fly ids first in the list, so the first units of a template receive
                // the flyers.
                Troop troop = createTroop( unit, area, troopIDs[j], isIncreaseFlyTroopPosY );
                GenerateTroops.Add( troop );
            }
        }

        // The count is the whole list size, so after the behind call it covers both areas.
        CurStageTotalTroopNum = GenerateTroops.Count;
    }

    bool isBehindTroopByLastWreck( int templateCount, int curIndex, eSpawnArea where )
    {
        // This is true only for the last template in the behind area at stage 120 or later.
        if ( templateCount - 1 == curIndex && UserProperty.CurrentStage.Value >= FLY_TROOP_APPEAR_STAGE_NUM && where == eSpawnArea.BehindTroop )
        {
            return true;
        }

        return false;
    }

    List<int> getTroopIDsByAnyRole(eSpawnArea where, long stage, int createCount )
    {
        var troopIDs = new List<int>( createCount );

        var flyTroopIDs = IDFinder.FindCurrentStageTroopIDsByRole( eTroopRole.Fly );
        var groundTroopIDs = IDFinder.FindCurrentStageTroopIDsByRole( eTroopRole.Ground );
        if ( stage >= FLY_TROOP_APPEAR_STAGE_NUM && flyTroopIDs.Count > 0 )
        {
            // A count of 0 to 2 is drawn for front and 1 to 2 for behind. With 5 units and a draw
            // of 2, the result is 2 random fly ids followed by 3 ground ids.
            int flyCreateCount = getFlyTroopCreateCount( where );
            for ( int i = 0; i < flyCreateCount; i++ )
            {
                int randomIndex = UnityEngine.Random.Range( 0, flyTroopIDs.Count );
                int flyTroopID = flyTroopIDs[randomIndex];
                troopIDs.Add( flyTroopID );
            }

            createCount = createCount - flyCreateCount;
        }

        for ( int i = 0; i < createCount; i++ )
        {
            int randomIndex = UnityEngine.Random.Range( 0, groundTroopIDs.Count );
            int groundTroopID = groundTroopIDs[randomIndex];
            troopIDs.Add( groundTroopID );
        }

        return troopIDs;
    }

    List<int> getTroopIDsByFlyRole(eSpawnArea where, long stage, int createCount )
    {
        var troopIDs = new List<int>( createCount );

        var flyTroopIDs = IDFinder.FindCurrentStageTroopIDsByRole( eTroopRole.Fly );
        if ( stage >= FLY_TROOP_APPEAR_STAGE_NUM && flyTroopIDs.Count > 0 )
        {
            // This adds createCount fly ids, or none when the stage is below 120 or no flyer ids
            // exist.
            for ( int i = createCount; i > 0; i-- )
            {
                int randomIndex = UnityEngine.Random.Range( 0, flyTroopIDs.Count );
                int flyTroopID = flyTroopIDs[randomIndex];
                troopIDs.Add( flyTroopID );
            }
        }

        return troopIDs;
    }

    int getFlyTroopCreateCount(eSpawnArea where )
    {
        int minCreateCount = 0;
        
        if ( where == eSpawnArea.BehindTroop )
        {
            minCreateCount = 1;
        }

        int createCount = UnityEngine.Random.Range( minCreateCount, 3 );

        return createCount;
    }

    Troop createTroop( SpawnUnit spawnUnit, SpawnArea spawnArea, int troopID, bool isIncreaseFlyTroopPosY )
    {
        WreckStatus troopStatus = GameHost.CreateWreckStatus( troopID );
        TroopDB troopDbClass = GameHost.GameDB.TroopDBDic[troopID];
        Troop troop = instantiateTroopObject( troopDbClass.Prefab, troopParentTransform );
        troop.InitializeWholeInfo( troopStatus, troopDbClass, spawnUnit.OwnerLane );
        troop.InitializeTransform( spawnUnit, spawnArea, isIncreaseFlyTroopPosY );
        
        return troop;
    }

    Troop instantiateTroopObject( GameObject prefab, Transform parent )
    {
        GameObject infoOfTroop = GameObjectCreator.Instantiate( prefab, Vector3.zero, parent );
        // The prefab gets a new Troop component added at runtime rather than using one it may
        // already have.
        Troop troop = infoOfTroop.AddComponent<Troop>();

        return troop;
    }

    public Troop CreateTroopByBoss( int troopID, int laneIndex )
    {
        WreckStatus troopStatus = GameHost.CreateWreckStatus( troopID );
        TroopDB troopDbClass = GameHost.GameDB.TroopDBDic[troopID];
        Troop troop = instantiateTroopObject( troopDbClass.Prefab, troopParentTransform );
        // Unlike createTroop, the transform is not initialized here and no power is set, so the
        // caller must place the troop.
        troop.InitializeWholeInfo( troopStatus, troopDbClass, laneIndex );
        GenerateTroops.Add( troop );

        return troop;
    }

    void setAllTroopPower()
    {
        long curStage = UserProperty.CurrentStage.Value;
        float eachTroopDPS = GameHost.GameDB.GetEachTroopDPS( CurStageTotalTroopNum, curStage );
        // Only the first CurStageTotalTroopNum entries receive power, so troops added later by a
        // boss are not covered here.
        for( int i = 0; i < CurStageTotalTroopNum; i++ )
        {
            GenerateTroops[i].InitializeStatusPower( eachTroopDPS );
        }
    }

    public Troop[] FindTroopsInRange( float startX, float endX )
    {
        // Both bounds are inclusive and dead troops are excluded; an empty result returns null
        // instead of an empty array.
        Troop[] troopsInRange = GenerateTroops.Where( troop => startX <= troop.transform.position.x && troop.transform.position.x <= endX && troop.CurrentState != ePawnState.Battle_Death ).ToArray();

        if ( troopsInRange.Length == 0 )
        {
            return null;
        }

        return troopsInRange;
    }

    void destroyWholeTroop()
    {
        // Unity's Destroy removes objects at the end of the frame, and both lists are emptied
        // right after, so no stale references remain here.
        for(int i = 0; i < ReserveDestroyTroops.Count; i++)
        {
            Troop destroyingTroop = ReserveDestroyTroops[i];
            UnityEngine.Object.Destroy( destroyingTroop.gameObject );
        }

        foreach(Troop troop in GenerateTroops )
        {
            UnityEngine.Object.Destroy( troop.gameObject );
        }

        GenerateTroops.Clear();
        ReserveDestroyTroops.Clear();
    }
}
