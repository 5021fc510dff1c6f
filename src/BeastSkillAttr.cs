using UnityEngine;

/// <summary>
/// One beast's skill row: the type, the chance and the value read from the skill table, plus the
/// attributes that follow from the type (when the skill is tried and which projectile it shoots).
/// </summary>
public class BeastSkillAttr
{
    public eSkillType SkillType;
    /// <summary>
    /// Chance from 0 to 1 that a try fires the skill; 0 never fires.
    /// </summary>
    public float ActChance;
    /// <summary>
    /// The skill's value: a damage multiplier for projectile skills, a ratio for buffs, a share of
    /// max stamina for heals.
    /// </summary>
    public float Constant;

    /// <summary>
    /// Move skills are tried at skill spots on the way, before a wreck is in reach; attack skills
    /// only when a wreck can be attacked. Set by SetRemainAttr.
    /// </summary>
    public eSkillActTermsType ActTermsType { get; private set; }
    /// <summary>
    /// None for skills that shoot nothing.
    /// </summary>
    public eProjectileType ProjectileType { get; private set; }
    /// <summary>
    /// The beast this row belongs to; its projectile looks are chosen by this ID.
    /// </summary>
    public int BeastID { get; private set; }

    /// <summary>
    /// Fills the attributes derived from SkillType, so SkillType must be set first.
    /// </summary>
    public void SetRemainAttr(int beastID)
    {
        this.BeastID = beastID;
        this.ActTermsType = getActTermsType(this.SkillType);
        this.ProjectileType = getProjectileType(this.SkillType);
    }

    /// <summary>
    /// Random.value lies in [0, 1], so an ActChance of 0 never succeeds and 1 almost always does.
    /// </summary>
    public bool IsGetSkillChance()
    {
        return UnityEngine.Random.value < this.ActChance;
    }

    /// <summary>
    /// Skills that act on the way (charges, lane waves, throws, whole-team buffs, self heal) are
    /// move skills; those that need the target wreck or last while attacking it are attack skills.
    /// A type without a battle skill state gets None.
    /// </summary>
    private static eSkillActTermsType getActTermsType(eSkillType type)
    {
        switch (type)
        {
            case eSkillType.Rush:
            case eSkillType.ThrowRock:
            case eSkillType.ThrowBolt:
            case eSkillType.PowerWave:
            case eSkillType.ElectricWave:
            case eSkillType.LaserBeam:
            case eSkillType.OffensePowerUpWhole:
            case eSkillType.AttackGoldUpWhole:
            case eSkillType.HealWhole:
            case eSkillType.HealSelf:
                return eSkillActTermsType.Move;

            case eSkillType.SonicBoom:
            case eSkillType.StrongFist:
            case eSkillType.ThunderDrop:
            case eSkillType.Cyclone:
            case eSkillType.CarpetBoming:
            case eSkillType.BoneRain:
            case eSkillType.FireMissile:
            case eSkillType.AttackSpeedUp:
            case eSkillType.AttackGoldUp:
            case eSkillType.OffensePowerUp:
            case eSkillType.HealSelf_OnAttack:
                return eSkillActTermsType.Attack;

            default:
                return eSkillActTermsType.None;
        }
    }

    private static eProjectileType getProjectileType(eSkillType type)
    {
        switch (type)
        {
            case eSkillType.SonicBoom:      return eProjectileType.Skill_SonicBoom;
            case eSkillType.ThunderDrop:    return eProjectileType.Skill_ThunderDrop;
            case eSkillType.Cyclone:        return eProjectileType.Skill_Cyclone;
            case eSkillType.ThrowBolt:      return eProjectileType.Skill_ThrowBolt;
            case eSkillType.CarpetBoming:   return eProjectileType.Skill_CarpetBoming;
            case eSkillType.ElectricWave:   return eProjectileType.Skill_ElectricWave;
            case eSkillType.ThrowRock:      return eProjectileType.Skill_ThrowRock;
            case eSkillType.PowerWave:      return eProjectileType.Skill_PowerWave;
            case eSkillType.LaserBeam:      return eProjectileType.Skill_LaserBeam;
            case eSkillType.StrongFist:     return eProjectileType.Skill_StrongFist;
            case eSkillType.FireMissile:    return eProjectileType.Skill_FireMissile;
            case eSkillType.BoneRain:       return eProjectileType.Skill_BoneRain;
            default:                        return eProjectileType.None;
        }
    }
}
