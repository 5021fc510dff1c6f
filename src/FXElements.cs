/*
 * A ScriptableObject asset, made from the Assets menu entry that CreateAssetMenu declares, whose
 * public fields Unity serializes so prefabs and materials can be assigned in the inspector. Each
 * field's type is the component its prefab must carry, so the inspector accepts only objects that
 * have that component. Unity keeps each assignment under the field's name, so renaming a field or
 * changing its type leaves that slot empty in assets already made, while adding a field leaves
 * only the new slot empty.
 */
using UnityEngine;

/// <summary>
/// Holds every effect prefab of the lobby and the battle. Nothing is built from it at startup: the
/// pools in GameHost and the projectile resources read the references directly, and an unassigned
/// slot reads as null.
/// </summary>
[CreateAssetMenu(fileName = "FXElements_Asset", menuName = "♥ScriptableObject/Elements/FXElements", order = 0)]
public class FXElements : ScriptableObject
{
    #region Lobby

    /// <summary>
    /// Header and Space belong to the field right below them. A field inserted above Lock would
    /// show above the Lobby heading, so a new first field of a group takes these attributes with
    /// it.
    /// </summary>
    [Header("Lobby")]
    [Space(5)]
    public FXDeactiveSelf       Lock;
    public FXDeactiveSelf       Unlock;
    public FXDeactiveSelf       UnionNormalFX;
    public FXDeactiveSelf       UnionMutantFX;
    public FXDeactiveSelf       UnionOverFX;
    public FXLobbyAutoUnion     UnionAutoFX;
    /// <summary>
    /// Typed ItemBeastCage, unlike the FX slots around it, so only a prefab carrying that component
    /// can go here.
    /// </summary>
    public ItemBeastCage        BeastUncageFX;
    public FXDestroySelf        OverClockFX;

    /// <summary>
    /// Dropped loot; the pools spawn copies of these.
    /// </summary>
    public ItemGoldCoin         GoldCoin;
    public ItemCandy            CandyIcon;
    public ItemMeat             MeatIcon;

    #endregion Lobby

    #region Battle common

    /// <summary>
    /// The extra Space(10) before each later heading only separates the groups in the inspector; it
    /// has no effect at runtime.
    /// </summary>
    [Space(10)]
    [Header("Battle")]
    [Space(5)]
    public GaugeBar             GaugeBar;
    /// <summary>
    /// A Material, not a component, so this slot takes a material asset rather than a prefab.
    /// </summary>
    public Material             PawnOutLineFX;

    /// <summary>
    /// Needs at least one sprite; props and troops pick one at random.
    /// </summary>
    public Sprite[]             ProbDebris;

    public FXDeactiveSelf       BuildingDamagedFX;
    public FXDeactiveSelf       BuildingSmallDeathFX;
    public FXDeactiveSelf       WreckDeathLargeFX;
    public FXDeactiveSelf       WreckDamagedByBuildingTypeFX;
    public FXDeactiveSelf       WreckDamagedByRockTypeFX;
    /// <summary>
    /// Typed FXDestroySelf while its neighbours are FXDeactiveSelf, so a prefab that fits the slots
    /// above may not fit this one.
    /// </summary>
    public FXDestroySelf        WreckDamagedByBeastSkillFX;

    public FXDeactiveSelf       BeastDamagedFX;
    public FXDeactiveSelf       BeastDamagedExpFX;
    public FXDeactiveSelf       BeastStepFX;
    public FXDeactiveSelf       BeastProjectileDropFX;

    #endregion Battle common

    #region Beast skill

    [Space(10)]
    [Header("Beast skill")]
    [Space(5)]
    public FXDestroySelf        BeastSkillBoneRainHitFX;
    public FXDestroySelf        BeastSkillBoneRainHit2FX;
    public FXDestroySelf        BeastSkillCarpetBombingActiveFX;
    public FXDestroySelf        BeastSkillCycloneActiveFX;
    public FXDestroySelf        BeastSkillCycloneHitFX;
    public FXDestroySelf        BeastSkillCycloneHit2FX;
    public FXDestroySelf        BeastSkillElectricWaveActiveFX;
    public FXDestroySelf        BeastSkillElectricWaveHitFX;
    public FXDestroySelf        BeastSkillElectricWaveHit2FX;
    public FXDestroySelf        BeastSkillLaserBeamHitFX;
    public FXDestroySelf        BeastSkillLaserBeamHit2FX;
    public FXDestroySelf        BeastSkillSonicBoomActiveFX;
    public FXDestroySelf        BeastSkillSonicBoomHitFX;
    public FXDestroySelf        BeastSkillSonicBoomHit2FX;
    public FXDestroySelf        BeastSkillThrowBoltActiveFX;
    /// <summary>
    /// The lower-case "Fx" in this name and the next is part of the stored field name. Changing its
    /// spelling empties these two slots in existing assets.
    /// </summary>
    public FXDestroySelf        BeastSkillThrowBoltHitFx;
    public FXDestroySelf        BeastSkillThrowBoltHit2Fx;
    public FXDestroySelf        BeastSkillThrowRockActiveFX;
    public FXDestroySelf        BeastSkillThrowRockHitFX;
    public FXDestroySelf        BeastSkillThunderDropActiveFX;
    public FXDestroySelf        BeastSkillThunderDropHitFX;
    public FXDestroySelf        BeastSkillThunderDropHit2FX;
    /// <summary>
    /// FXCircleMarker is the only component of this type in the asset, so the slot accepts only a
    /// prefab carrying it.
    /// </summary>
    public FXCircleMarker       BeastSkillOffensePowerUpCircleFX;

    #endregion Beast skill

    #region Boss

    [Space(10)]
    [Header("Boss")]
    [Space(5)]
    public FXDestroySelf        BossMaceHitFX;
    public FXDestroySelf        BossDeathExpFX;

    #endregion Boss

    #region Troop

    [Space(10)]
    [Header("Troop")]
    [Space(5)]
    public FXDeactiveSelf       Troop_GroundShootFX;
    public FXDeactiveSelf       Troop_FlyShootFX;
    public FXDeactiveSelf       Troop_Missile_ShootFX;
    public FXDestroySelf        Troop_Missile_HitFX;
    public FXDeactiveSelf       TroopShootLocusFX;
    public FXDeactiveSelf       TroopFlyingDeathFX;

    #endregion Troop

    #region Support fire

    [Space(10)]
    [Header("Support fire")]
    [Space(5)]
    public SupportFireFlyHealer     SupportFireFlyHealer;
    public SupportFireFlyAttacker   SupportFireFlyAttacker;
    public FXDeactiveSelf           SupportFireHealInRangeFX;
    public FXDestroySelf            SupportFireDropFireExpFX;

    #endregion Support fire

    #region Supply box

    [Space(10)]
    [Header("Supply box")]
    [Space(5)]
    public BattleSupplyBox      BattleSupplyBox;
    public FXDestroySelf        SupplyBox_HealFX;
    public FXDestroySelf        SupplyBox_SuperHealFX;

    /// <summary>
    /// Played where a box opens, one for each kind of content.
    /// </summary>
    public FXDestroySelf        SupplyBoxOpen_GoldFX;
    public FXDestroySelf        SupplyBoxOpen_SuperGoldFX;
    public FXDestroySelf        SupplyBoxOpen_MeatFX;
    public FXDestroySelf        SupplyBoxOpen_CandyFX;
    public FXDestroySelf        SupplyBoxOpen_MeteorFX;
    public FXDestroySelf        SupplyBoxOpen_HealFX;
    public FXDestroySelf        SupplyBoxOpen_SuperHealFX;
    public FXDestroySelf        SupplyBoxOpen_SpeedUpFX;
    public FXDestroySelf        SupplyBoxOpen_AdsWatchFX;

    #endregion Supply box
}
