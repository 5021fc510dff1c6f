/*
 * Builds a list of x positions where skills may be tried, two per wreck, and tags each with a
 * skill filter. Prepare walks the wreck generator's current list in order and appends a far spot
 * and then a near spot for each wreck, so the list runs far0, near0, far1, near1 and so on.
 * Initialize must run first, because it creates the list and binds the wreck generator.
 * ListenToStageChangeEvent clears the list and rebuilds it from whatever wrecks exist at that
 * moment.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattleSkillTrySpotGenerator
{
    /// <summary>
    /// These offsets are added to a wreck's x, so negative values put spots to its left. A wreck at
    /// x 100 gives a far spot at 60 and a near spot at 82.
    /// </summary>
    private readonly float FAR_WRECK_OFFSET = -40;
    private readonly float NEAR_WRECK_OFFSET = -18;

    List<SkillTrySpotInfo> skillTrySpotInfos;
    BattleWreckGenerator wreckGenerator;

    enum eSkillTrySpotOrder
    {
        WreckFar,
        WreckNear,
    }

    /// <summary>
    /// Each read builds a new list, with entries made by SkillTrySpotInfo's constructor that takes
    /// an existing info. The stored list itself is never handed out.
    /// </summary>
    public List<SkillTrySpotInfo> SkillTrySpotInfos
    {
        get
        {
            var spotInfos = new List<SkillTrySpotInfo>();
            for ( int i = 0 ; i < skillTrySpotInfos.Count ; i++ )
            {
                var curSpotInfo = skillTrySpotInfos[i];
                var cloneInfo = new SkillTrySpotInfo( curSpotInfo );
                spotInfos.Add( cloneInfo );
            }

            return spotInfos;
        }
    }

    public void Initialize()
    {
        skillTrySpotInfos = new List<SkillTrySpotInfo>();
        wreckGenerator = GameHost.BattleWreckGenerator;
    }

    public void Prepare()
    {
        // Index i of the wreck list drives the first-wreck check, so the wreck generator's list
        // order decides which wreck gets the fixed far spot.
        var curGenWrecks = wreckGenerator.GenerateWrecks;
        for ( int i = 0 ; i < curGenWrecks.Count ; i++ )
        {
            var wreck = curGenWrecks[i];

            // Far is added before near for the same wreck, which fixes the pairing order callers
            // see in SkillTrySpotInfos.
            setSkillTrySpotByWreckFarOrder( i, curGenWrecks.Count, wreck );
            setSkillTrySpotByWreckNearOrder( i, curGenWrecks.Count, wreck );
        }
    }

    public void ListenToStageChangeEvent()
    {
        // The list is only cleared here; Prepare itself appends, so calling Prepare again directly
        // would add a second set of spots.
        if ( skillTrySpotInfos.Count != 0 )
        {
            skillTrySpotInfos.Clear();
        }

        Prepare();
    }
    
    private void setSkillTrySpotByWreckFarOrder( int order, int genWreckCount, Wreck wreck )
    {
        var spotInfo = default( SkillTrySpotInfo );
        if ( isFirstWreck( order ) )
        {
            // The first wreck's far spot ignores the wreck position and sits at a fixed x of 5.
            spotInfo = new SkillTrySpotInfo( 5f, isChecked: false );
        }
        else
        {
            spotInfo = setSkillTrySpotInfo( wreck, FAR_WRECK_OFFSET );
        }

        var skillFilter = getSkillFilterByTrySpotPos( eSkillTrySpotOrder.WreckFar );

        spotInfo.SetSkillFilter( skillFilter );
        skillTrySpotInfos.Add( spotInfo );
    }

    private void setSkillTrySpotByWreckNearOrder( int order, int genWreckCount, Wreck wreck )
    {
        var spotInfo = setSkillTrySpotInfo( wreck, NEAR_WRECK_OFFSET );
        var skillFilter = getSkillFilterByTrySpotPos( eSkillTrySpotOrder.WreckNear );

        spotInfo.SetSkillFilter( skillFilter );
        skillTrySpotInfos.Add( spotInfo );
    }

    private SkillTrySpotInfo setSkillTrySpotInfo( Wreck wreck, float offsetX )
    {
        float wreckX = wreck.transform.position.x;
        float x = wreckX + offsetX;
        var spotInfo = new SkillTrySpotInfo( x, isChecked: false );

        return spotInfo;
    }

    /// <summary>
    /// The listed skills are the ones a spot filters out: far spots skip the ranged skills and near
    /// spots skip Rush.
    /// </summary>
    private List<eSkillType> getSkillFilterByTrySpotPos( eSkillTrySpotOrder spotOrder )
    {
        // This stays null only for an order value outside the two cases below.
        var skillFilter = default( List<eSkillType> );
        switch ( spotOrder )
        {
        case eSkillTrySpotOrder.WreckFar:
            skillFilter = new List<eSkillType>()
            {
                eSkillType.ElectricWave,
                eSkillType.LaserBeam,
                eSkillType.ThrowBolt,
                eSkillType.ThrowRock
            };
            break;

        case eSkillTrySpotOrder.WreckNear:
            skillFilter = new List<eSkillType>() { eSkillType.Rush };
            break;
        }

        return skillFilter;
    }

    private bool isFirstWreck( int order )
    {
        return (order == 0);
    }

    private bool isLastWreck( int order, int wreckGenCount )
    {
        return (order == wreckGenCount - 1);
    }
}
