/*
 * Collects into one asset the projectile references for beast basic attacks, beast skills, the
 * boss, support fire, supply boxes and troops. Each reference is exposed through a read-only
 * property. The references are set only in the Inspector on the created asset, and nothing in the
 * class assigns, checks or replaces them at runtime.
 */
using UnityEngine;

/// <summary>
/// CreateAssetMenu adds an entry at this menu path so the asset can be created from the Project
/// window; order only sets where that entry sits in the menu.
/// </summary>
[CreateAssetMenu(fileName = "ProjectilePlayerElements_Asset", menuName = "♥ScriptableObject/Elements/ProjectilePlayerElements", order = 0)]
public class ProjectilePlayerElements : ScriptableObject
{
    #region SerializeField

    //괴수의 일반 공격 발사체 모음
    #region 괴수 일반공격용 발사체
    [Space(10)]
    [Header("괴수 일반 공격 발사체")]
    [Space(5)]
    [SerializeField] private ProjectilePlayer   beast_TankerAndClose;
    //  1
    [SerializeField] private ProjectilePlayer   beast_Long_Poison;      // 장거리 독 공격
    //  2
    [SerializeField] private ProjectilePlayer   beast_Long_Energy;      // 장거리 에너지 공격
    //  3
    [SerializeField] private ProjectilePlayer   beast_Long_Wind;        // 장거리 바람 공격
    //  4
    [SerializeField] private ProjectilePlayer   beast_Long_Fire;        // 장거리 화염 공격
    //  5
    [SerializeField] private ProjectilePlayer   beast_Long_Normal;      // 장거리 물리 공격
    //  6
    [SerializeField] private ProjectilePlayer   beast_Long_Laser;       // 장거리 레이저1 공격
    //  7
    [SerializeField] private ProjectilePlayer   beast_Long_Laser2;      // 장거리 레이저2 공격

    //  8
    [SerializeField] private ProjectilePlayer   beast_Fly_Poison;       // 날아다니는 괴수 독 공격
    //  9
    [SerializeField] private ProjectilePlayer   beast_Fly_Energy;       // 날아다니는 괴수 에너지 공격
    //  10
    [SerializeField] private ProjectilePlayer   beast_Fly_Wind;         // 날아다니는 괴수 바람 공격
    //  11
    [SerializeField] private ProjectilePlayer   beast_Fly_Fire;         // 날아다니는 괴수 화염 공격
    //  12
    [SerializeField] private ProjectilePlayer   beast_Fly_Normal;       // 날아다니는 괴수 일반 공격
    //  13
    [SerializeField] private ProjectilePlayer   beast_Fly_Laser;        // 날아다니는 괴수 레이저1
    //  14
    [SerializeField] private ProjectilePlayer   beast_Fly_Laser2;       // 날아다니는 괴수 레이저2
    #endregion

    #region 괴수스킬용 발사체
    /// <summary>
    /// Space and Header only arrange the Inspector and have no effect on the projectiles at
    /// runtime.
    /// </summary>
    [Space(10)]
    [Header("괴수 스킬 발사체")]
    [Space(5)]
    [SerializeField] private ProjectilePlayer   skill_SonicBoom;
    /// <summary>
    /// Numbered variants such as SonicBoom2 are separate serialized slots with their own accessors.
    /// Nothing here links a variant to its base projectile, so each slot must be assigned on its
    /// own.
    /// </summary>
    [SerializeField] private ProjectilePlayer   skill_SonicBoom2;
    [SerializeField] private ProjectilePlayer   skill_ThunderDrop;
    [SerializeField] private ProjectilePlayer   skill_ThunderDrop2;
    [SerializeField] private ProjectilePlayer   skill_Cyclone;
    [SerializeField] private ProjectilePlayer   skill_Cyclone2;
    /// <summary>
    /// Unlike most skills in this group, ThrowRock has no second variant, so there is no
    /// ProjectilePlayer_Skill_ThrowRock2 to read.
    /// </summary>
    [SerializeField] private ProjectilePlayer   skill_ThrowRock;

    /// <summary>
    /// Unity matches saved asset data to serialized fields by name. Renaming any field in this
    /// class drops the reference already stored in existing assets, and the slot must then be
    /// reassigned.
    /// </summary>
    [SerializeField] private ProjectilePlayer   skill_ThrowBolt;
    [SerializeField] private ProjectilePlayer   skill_ThrowBolt2;

    /// <summary>
    /// CarpetBoming is a single slot with no numbered variant, and its property below keeps the
    /// same spelling.
    /// </summary>
    [SerializeField] private ProjectilePlayer   skill_CarpetBoming;

    [SerializeField] private ProjectilePlayer   skill_ElectricWave;
    [SerializeField] private ProjectilePlayer   skill_ElectricWave2;
    /// <summary>
    /// PowerWave sits beside the ElectricWave pair but is a separate projectile with only one slot.
    /// </summary>
    [SerializeField] private ProjectilePlayer   skill_PowerWave;

    [SerializeField] private ProjectilePlayer   skill_StrongFist;
    [SerializeField] private ProjectilePlayer   skill_StrongFist2;

    [SerializeField] private ProjectilePlayer   skill_BoneRain;
    [SerializeField] private ProjectilePlayer   skill_BoneRain2;

    [SerializeField] private ProjectilePlayer   skill_FireMissile;
    [SerializeField] private ProjectilePlayer   skill_FireMissile2;

    [SerializeField] private ProjectilePlayer   skill_LaserBeam;
    [SerializeField] private ProjectilePlayer   skill_LaserBeam2;
    #endregion


    /* 보스용 발사체 모음 */
    #region 보스 발사체
    [Space(10)]
    [Header("보스 관련 발사체")]
    [Space(5)]
    [SerializeField] private ProjectilePlayer   boss_Canon;
    #endregion

    /* 지원사격 관련 */
    #region 지원사격 관련 발사체
    [Space(10)]
    [Header("지원사격 관련 발사체")]
    [Space(5)]
    [SerializeField] private ProjectilePlayer   supportFire_DropFire;
    /// <summary>
    /// Healer and Attacker share the support fire header with DropFire, and each is read through
    /// its own property further down.
    /// </summary>
    [SerializeField] private ProjectilePlayer   supportFire_Healer;
    [SerializeField] private ProjectilePlayer   supportFire_Attacker;
    #endregion

    /* 보급품 상자 발사체 모음 */
    #region 보급품 상자 관련 발사체
    [Space(10)]
    [Header("보급품 상자 관련 발사체")]
    [Space(5)]
    [SerializeField] private ProjectilePlayer   supplyBox_Meteor;
    #endregion

    /* 추가병력 관련 */
    #region 추가병력 관련 발사체
    [Space(10)]
    [Header("Troop 관련 발사체")]
    [Space(5)]
    [SerializeField] private ProjectilePlayer   troop_Missile;
    #endregion

    #endregion SerializeField
    #region public Property

    /* 괴수의 기본 공격이다. */

    public ProjectilePlayer ProjectilePlayer_Beast_TankerAndClose { get { return beast_TankerAndClose; } }

    /// <summary>
    /// Each accessor only returns its serialized field and has no setter. Changing which projectile
    /// a caller receives therefore means editing the asset, not the code.
    /// </summary>
    public ProjectilePlayer ProjectilePlayer_Beast_Long_Poison { get { return beast_Long_Poison; } }
    public ProjectilePlayer ProjectilePlayer_Beast_Long_Energy { get { return beast_Long_Energy; } }
    public ProjectilePlayer ProjectilePlayer_Beast_Long_Wind { get { return beast_Long_Wind; } }
    public ProjectilePlayer ProjectilePlayer_Beast_Long_Fire { get { return beast_Long_Fire; } }
    public ProjectilePlayer ProjectilePlayer_Beast_Long_Normal { get { return beast_Long_Normal; } }
    public ProjectilePlayer ProjectilePlayer_Beast_Long_Laser { get { return beast_Long_Laser; } }
    public ProjectilePlayer ProjectilePlayer_Beast_Long_Laser2 { get { return beast_Long_Laser2; } }

    /// <summary>
    /// The flying set mirrors the long-range set entry for entry: Poison, Energy, Wind, Fire,
    /// Normal, Laser and Laser2. Adding an element to one set leaves the other without a matching
    /// slot unless both get a field and a property.
    /// </summary>
    public ProjectilePlayer ProjectilePlayer_Beast_Fly_Poison { get { return beast_Fly_Poison; } }
    public ProjectilePlayer ProjectilePlayer_Beast_Fly_Energy { get { return beast_Fly_Energy; } }
    public ProjectilePlayer ProjectilePlayer_Beast_Fly_Wind { get { return beast_Fly_Wind; } }
    public ProjectilePlayer ProjectilePlayer_Beast_Fly_Fire { get { return beast_Fly_Fire; } }
    public ProjectilePlayer ProjectilePlayer_Beast_Fly_Normal { get { return beast_Fly_Normal; } }
    public ProjectilePlayer ProjectilePlayer_Beast_Fly_Laser { get { return beast_Fly_Laser; } }
    public ProjectilePlayer ProjectilePlayer_Beast_Fly_Laser2 { get { return beast_Fly_Laser2; } }

    /* 괴수의 스킬 발사체 */

    public ProjectilePlayer ProjectilePlayer_Skill_SonicBoom { get { return skill_SonicBoom; } }
    /// <summary>
    /// Paired skills are read through two distinct properties. A caller that wants the second
    /// variant must ask for the name ending in 2, because no index or lookup chooses between them.
    /// </summary>
    public ProjectilePlayer ProjectilePlayer_Skill_SonicBoom2 { get { return skill_SonicBoom2; } }

    public ProjectilePlayer ProjectilePlayer_Skill_ThunderDrop { get { return skill_ThunderDrop; } }

    public ProjectilePlayer ProjectilePlayer_Skill_ThunderDrop2 { get { return skill_ThunderDrop2; } }

    public ProjectilePlayer ProjectilePlayer_Skill_Cyclone { get { return skill_Cyclone; } }
    public ProjectilePlayer ProjectilePlayer_Skill_Cyclone2 { get { return skill_Cyclone2; } }

    public ProjectilePlayer ProjectilePlayer_Skill_ThrowRock { get { return skill_ThrowRock; } }

    public ProjectilePlayer ProjectilePlayer_Skill_ThrowBolt { get { return skill_ThrowBolt; } }
    public ProjectilePlayer ProjectilePlayer_Skill_ThrowBolt2 { get { return skill_ThrowBolt2; } }

    public ProjectilePlayer ProjectilePlayer_Skill_CarpetBoming { get { return skill_CarpetBoming; } }

    public ProjectilePlayer ProjectilePlayer_Skill_ElectricWave { get { return skill_ElectricWave; } }
    public ProjectilePlayer ProjectilePlayer_Skill_ElectricWave2 { get { return skill_ElectricWave2; } }
    public ProjectilePlayer ProjectilePlayer_Skill_PowerWave { get { return skill_PowerWave; } }

    public ProjectilePlayer ProjectilePlayer_Skill_StrongFist { get { return skill_StrongFist; } }
    public ProjectilePlayer ProjectilePlayer_Skill_StrongFist2 { get { return skill_StrongFist2; } }

    public ProjectilePlayer ProjectilePlayer_Skill_BoneRain { get { return skill_BoneRain; } }
    public ProjectilePlayer ProjectilePlayer_Skill_BoneRain2 { get { return skill_BoneRain2; } }
    public ProjectilePlayer ProjectilePlayer_Skill_FireMissile { get { return skill_FireMissile; } }
    public ProjectilePlayer ProjectilePlayer_Skill_FireMissile2 { get { return skill_FireMissile2; } }

    public ProjectilePlayer ProjectilePlayer_Skill_LaserBeam { get { return skill_LaserBeam; } }
    public ProjectilePlayer ProjectilePlayer_Skill_LaserBeam2 { get { return skill_LaserBeam2; } }

    /// <summary>
    /// Boss_Canon is the only boss projectile held in this class.
    /// </summary>
    public ProjectilePlayer ProjectilePlayer_Boss_Canon { get { return this.boss_Canon; } }

    /* 지원사격 관련 */

    public ProjectilePlayer ProjectilePlayer_SupportFire_DropFire { get { return this.supportFire_DropFire; } }
    /// <summary>
    /// The support fire accessors read through this and match their fields one for one, just as the
    /// beast accessors above do.
    /// </summary>
    public ProjectilePlayer ProjectilePlayer_SupportFire_Healer { get { return this.supportFire_Healer; } }
    /// <summary>
    /// Attacker is the last of the three support fire slots.
    /// </summary>
    public ProjectilePlayer ProjectilePlayer_SupportFire_Attacker { get { return this.supportFire_Attacker; } }

    /* 보급품 상자 발사체 모음 */
    public ProjectilePlayer ProjectilePlayer_SupplyBox_Meteor { get { return this.supplyBox_Meteor; } }

    /* 추가병력 관련 */
    public ProjectilePlayer ProjectilePlayer_Troop_Missile { get { return this.troop_Missile; } }

    #endregion public Property
}
