/*
 * Creates and tracks the wrecks of a stage. PrepareWrecks places bollards first at zones 0 and up,
 * then one main wreck at the next index, so a wreck's list index equals its battle zone. Each
 * wreck's behavior broadcaster is subscribed to the battle camera director.
 * ListenToStageChangeEvent destroys all wrecks and rebuilds. Position and death queries serve
 * other battle code, and the supply box gold is read from the first entry.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleWreckGenerator
{
    /// <summary>
    /// The list order is bollards first, then the main wreck, and the list index equals the battle
    /// zone index used to place each one.
    /// </summary>
    public List<Wreck> GenerateWrecks { get; private set; }
    
    Transform wrecksParentTransform;
    BattleCameraDirector battleCamDirector;

    public BattleWreckGenerator()
    {
        GenerateWrecks = new List<Wreck>();
    }

    public Wreck this[int index]
    {
        get
        {
            // An index past the end returns null; a negative index still reaches the list indexer,
            // which throws.
            if ( index >= GenerateWrecks.Count )
            {
                return null;
            }

            return GenerateWrecks[index];
        }
    }

    public Wreck FindMostLeftSideLiveWreck
    {
        get
        {
            // This filters out dead wrecks, sorts by x and takes the smallest, returning null when
            // none are alive.
            Wreck[] mostLeftSideLiveWreck = GenerateWrecks.Where( wreck => wreck.CurrentState != ePawnState.Battle_Death ).OrderBy( wreck => wreck.transform.position.x ).ToArray();
            if ( mostLeftSideLiveWreck.Length == 0 )
            {
                return null;
            }

            return mostLeftSideLiveWreck[0];
        }
    }

    public int WreckCount
    {
        get
        {
            int count = GenerateWrecks.Count;
            // On a boss stage the count is one less than the list size.
            if ( UserProperty.IsBossStage )
            {
                count--;
            }

            return count;
        }
    }

    public void Initialize()
    {
        wrecksParentTransform = GameHost.Bind.Battle.WrecksParent;
        battleCamDirector = App.Instance.BattleCamera.GetComponent<BattleCameraDirector>();
    }

    public void PrepareWrecks()
    {
        // Order matters: bollards take zones 0 and up, and the main wreck goes at the current list
        // count.
        prepareBollard();
        prepareWreck();
    }

    public void ListenToStageChangeEvent()
    {
        foreach( var wreck in GenerateWrecks )
        {
            UnityEngine.Object.Destroy( wreck.gameObject );
        }

        GenerateWrecks.Clear();
        
        PrepareWrecks();
    }

    public Wreck FindWreckInRange( float startX, float endX )
    {
        // This returns the first match in list order, not the leftmost; both bounds are inclusive
        // and dead wrecks are skipped.
        Wreck wreck = GenerateWrecks.FirstOrDefault( w => startX <= w.transform.position.x && w.transform.position.x <= endX && w.CurrentState != ePawnState.Battle_Death );

        if ( wreck == null )
        {
            return null;
        }

        return wreck;
    }

    public bool IsWreckInRange( float rangeStartX, float rangeEndX )
    {
        var findWreck = FindWreckInRange( rangeStartX, rangeEndX );
        if ( findWreck == null )
        {
            return false;
        }

        return true;
    }

    void prepareWreck()
    {
        WreckStatus curStageWreck = generateWreckStatus();
        if ( curStageWreck == null )
        {
            return;
        }

        // With 2 bollards placed, the list count is 2, so the main wreck takes zone 2.
        setWreck( curStageWreck, GenerateWrecks.Count );
    }

    void prepareBollard()
    {
        List<WreckStatus> curStageBollards = generateBollardStatus();
        if ( curStageBollards == null )
        {
            return;
        }

        setWrecks( curStageBollards, startIndex: 0 );
    }

    void setWrecks( List<WreckStatus> curStageWrecks, int startIndex )
    {
        int i = startIndex;
        foreach ( WreckStatus wreckStatus in curStageWrecks )
        {
            setWreck( wreckStatus, index: i );
            i++;
        }
    }

    void setWreck( WreckStatus wreckStatus, int index )
    {
        WreckSpawnZones spawnZones = App.Instance.MapElements.WreckSpawnZones;
        Wreck instantiatedWreckObj = instaniateWreckObject( wreckStatus, wrecksParentTransform );
        eBattleZone zone = (eBattleZone)index;
        Vector3 position = spawnZones.GetSpawnPosition( zone, eSpawnArea.Wreck );
        instantiatedWreckObj.SetPositionAndScale( position );
        GenerateWrecks.Add( instantiatedWreckObj );

        // Each new wreck reports its behavior score to the camera director for as long as it
        // exists.
        instantiatedWreckObj.OnBehaviorScoreBroadcaster.Subscribe( battleCamDirector.ListenToBehaviorState );
    }

    /// <summary>
    /// This checks HP rather than the death state, and an empty list counts as all dead.
    /// </summary>
    public bool IsAllDeath()
    {
        foreach ( Wreck wreck in GenerateWrecks )
        {
            if ( wreck.Stat.HP > 0 )
            {
                return false;
            }
        }

        return true;
    }
    
    public bool IsCollisionWreck(float attackerPosX, float range)
    {
        Wreck mostLeftWreck = FindMostLeftSideLiveWreck;
        if ( mostLeftWreck == null )
        {
            return false;
        }

        // The attacker reaches the wreck when its x plus range is at or past the wreck's x. An
        // attacker at 10 with range 5 hits a wreck at 14 but not one at 16.
        return IsCollisionWreck( mostLeftWreck, attackerPosX + range );
    }
    
    public bool IsCollisionWreck( Wreck targetWreck, float comparePosX )
    {
        if ( targetWreck == null || targetWreck.transform.position.x > comparePosX )
        {
            return false;
        }

        return true;
    }

    public long GetCrackTotalGoldByWreck()
    {
        // This reads entry 0, which is a bollard when any were placed and the main wreck
        // otherwise; an empty list makes the indexer throw.
        return GenerateWrecks[0].Stat.CrackTotalGold;
    }

    Wreck instaniateWreckObject( WreckStatus wreckStatus, Transform wreckGroupTransform )
    {
        GameObject wreckPrefab = wreckStatus.Prefab;
        GameObject instantiatedWreckObj = GameObjectCreator.Instantiate( wreckPrefab, Vector3.zero, wreckGroupTransform );

        Wreck wreck = addComponentByWreckType( wreckStatus, instantiatedWreckObj );

        return wreck;
    }

    Wreck addComponentByWreckType( WreckStatus wreckStatus, GameObject instaniateObj )
    {
        Wreck wreck = null;

        // For ids at or above this value, no Wreck component is added and null is returned.
        if( wreckStatus.ID >= 2300000 )
        {
            return wreck;
        }

        wreck = instaniateObj.AddComponent<Wreck>();
        wreck.InitizlieWholeInfo( wreckStatus );

        return wreck;
    }

    WreckStatus generateWreckStatus()
    {
        var wreckIDs = IDFinder.FindCurrentStageWreckIDs();
        // With no wreck ids this returns null, and the caller then places no main wreck.
        if ( wreckIDs.Length == 0 )
        {
            return null;
        }

        // One id is picked uniformly, and its status is scaled to the current stage by the DB.
        var randomIndex = UnityEngine.Random.Range( 0, wreckIDs.Length );
        var curStageWreckID = wreckIDs[randomIndex];
        
        var curStage = UserProperty.CurrentStage.Value;
        WreckStatus wreckStatus = GameHost.GameDB.GetRelevantWreckStatus( curStageWreckID, curStage );
        
        return wreckStatus;
    }

    List<WreckStatus> generateBollardStatus()
    {
        int generateAmount = findBollardGenerateNum();
        var bollardStatus = new List<WreckStatus>();
        int[] bollardIDs = IDFinder.FindCurrentStageBollardIDs();

        for ( int i = 0 ; i < generateAmount ; i++ )
        {
            // Bollard ids are drawn with repetition, so two bollards can share an id.
            var randomIndex = UnityEngine.Random.Range( 0, bollardIDs.Length );
            int curStageBollardID = bollardIDs[randomIndex];
            long curStage = UserProperty.CurrentStage.Value;
            WreckStatus wreckStatus = GameHost.GameDB.GetRelevantWreckStatus( curStageBollardID, curStage );
            bollardStatus.Add( wreckStatus );
        }

        return bollardStatus;
    }

    int findBollardGenerateNum()
    {
        var curStage = UserProperty.CurrentStage;
        var periodIndex = GameHost.StagePeriodIndex;
        int spawnNum = 0;

        // Periods outside 1 to 10 give no bollards.
        switch ( periodIndex )
        {
        case 1:
            spawnNum = 1;
            break;
        case 2:
            spawnNum = 0;
            break;
        case 3:
            spawnNum = 1;
            break;
        case 4:
            spawnNum = 1;
            break;
        case 5:
            spawnNum = 2;
            break;
        case 6:
            spawnNum = 1;
            break;
        case 7:
            spawnNum = 2;
            break;
        case 8:
            spawnNum = 2;
            break;
        case 9:
            spawnNum = 3;
            break;
        case 10:
            spawnNum = 3;
            break;
        }
        // Stages 1 to 10 in period 1 get no bollards, overriding the table value of 1.
        if ( 0 < curStage.Value && curStage.Value < 11 && periodIndex == 1 )
        {
            spawnNum = 0;
        }

        return spawnNum;
    }
}
