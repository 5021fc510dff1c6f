/*
 * Holds three pools of spawn templates, initializes every template in them, and hands out random
 * picks for a spawn area. FindTemplateByWreckCount sends Prob, FrontTroop and BehindTroop to the
 * prob, large-troop and small-troop pools. It draws wreckCount templates with replacement.
 * BehindTroop draws one fewer until the current stage reaches the fly-troop threshold, and any
 * other area gets an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SpawnTemplateElements_Asset", menuName = "♥ScriptableObject/Elements/SpawnTemplateElements", order = 0)]
public class SpawnTemplateElements : ScriptableObject
{
    #region Serialized Field

    [SerializeField]
    private SpawnTemplate[]     troopLargeZoneTemplates;

    [Space(10)]
    [SerializeField]
    private SpawnTemplate[]     troopSmallZoneTemplates;

    [Space(10)]
    [SerializeField]
    private SpawnTemplate[]     probZoneTemplates;

    #endregion Serialized Field

    #region Property

    public SpawnTemplate[]      TroopLargeZoneTemplates     { get { return troopLargeZoneTemplates; } }
    public SpawnTemplate[]      TroopSmallZoneTemplates     { get { return troopSmallZoneTemplates; } }
    public SpawnTemplate[]      ProbZoneTemplates           { get { return probZoneTemplates; } }

    #endregion Property

    #region public :

    public void     InitializeElement()
    {
        // Initialize runs on every template in all three arrays, so a null slot in any array stops
        // initialization with an exception.
        foreach ( var template in this.troopLargeZoneTemplates )
        {
            template.Initialize();
        }

        foreach ( var template in this.troopSmallZoneTemplates )
        {
            template.Initialize();
        }

        foreach ( var template in this.probZoneTemplates )
        {
            template.Initialize();
        }
    }

    public List<SpawnTemplate>      FindTemplateByWreckCount(eSpawnArea where, int wreckCount)
    {
        SpawnTemplate[]     sourceTemplate;
        if ( where == eSpawnArea.Prob )
        {
            sourceTemplate = this.probZoneTemplates;
            return findTemplates(sourceTemplate, wreckCount);
        }

        if ( where == eSpawnArea.FrontTroop )
        {
            sourceTemplate = this.troopLargeZoneTemplates;
            return findTemplates(sourceTemplate, wreckCount);
        }

        if ( where == eSpawnArea.BehindTroop )
        {
            sourceTemplate = this.troopSmallZoneTemplates;

            // For example, with wreckCount 3, a stage below FLY_TROOP_APPEAR_STAGE_NUM gets 2
            // templates, and a stage at or above it gets 3.
            if ( UserProperty.CurrentStage.Value >= GameHost.BattleTroopGenerator.FLY_TROOP_APPEAR_STAGE_NUM )
            {
                return findTemplates(sourceTemplate, wreckCount);
            }
            else
            {
                // With wreckCount 0 the count is clamped to 0, since the List capacity constructor
                // throws on a negative value.
                return findTemplates(sourceTemplate, Mathf.Max(0, wreckCount - 1));
            }

        }

        return new List<SpawnTemplate>(0);
    }

    #endregion public :

    #region private :

    private List<SpawnTemplate> findTemplates(SpawnTemplate[] sourceTemplate, int wreckCount)
    {
        // wreckCount also sets the list capacity, so a negative count from the Prob or FrontTroop
        // branches makes this constructor throw. A count of 0 returns an empty list without
        // reading the source array.
        List<SpawnTemplate>     templates = new List<SpawnTemplate>(wreckCount);

        for ( int i = 0; i < wreckCount; i++ )
        {
            // Integer Random.Range excludes its maximum, so indexes span 0 to Length-1. Each pick
            // is independent, so a template can repeat, and an empty pool with wreckCount above 0
            // fails on the index.
            int     findIndex       = Random.Range(0, sourceTemplate.Length);
            var     template        = sourceTemplate[findIndex];

            templates.Add(template);
        }

        return templates;
    }

    #endregion private :
}
