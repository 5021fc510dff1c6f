/*
 * Holds the data and runtime driver for one fired projectile. ProjectileAttr carries the per-shot
 * parameters and callbacks that the perform classes read. ProjectilePlayer binds one attr to a
 * ProjectileRes, fills the resource's move, judge and perform slots from components on its own
 * GameObject, and starts the move coroutine. Finishing runs through the attr: Initialize appends
 * stop to OnActFinish, so when a perform calls OnActFinish the effect stops, and clear is
 * scheduled after the particle lifetime to raise OnFinish and then the death callback. Initialize
 * must run before Play.
 */
using Deprecated_Irony;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Members take implicit values from 0 (None) upward, so inserting one before the end shifts the
/// integer value of every member after it.
/// </summary>
public enum eProjectileClassId
{
    None,
    Bat,
    BatCross,
    BatCrossBullet,
    BatSingle,
    BatSingleBullet,
    BeastCarrotRocket,
    BeastEgg,
    BeastEggNoKnockBack,
    BeastEggPoison,
    BeastForeignCommanderHealSkill,
    BeastLaser,
    BeastLaserHealTrap,
    BeastMachineArrow,
    BeastMagazine,
    BeastMagazineShotGun,
    BeastMissile,
    BeastMissileHeal,
    BeastRoundRockTrap,
    BeastSpiritHarp,
    BeastSpiritHarpHealSkill,
    BeastSpiritHarpTapestrySkill,
    BeastSpiritScopeSkill,
    BeastSpiritSoulDeadDrum,
    BeastSpiritSoulDeadDrumHealSkill,
    BeastStone,
    BeastStoneHeal,
    BeastSunflowerBomb,
    BeastSunflowerBombSkill,
    BeastSuspendBomb,
    BeastSuspendBombCount,
    BeastSuspendBombSkill,
    BeastWindSniperDouble,
    BeastWindSniperDoubleSkill,
    BeastWindSniperSingle,
    BeastWindSniperSingleSkill,
    BeastYellowFairyLaser,
    BeastYellowFairySkill,
    Curse,
    FrontWreck,
    GeniusBear,
    GeniusBearDouble,
    GeniusBearMobileLaser,
    GeniusBearPatriot,
    MiddleBoss_AqurumKing,
    MiddleBoss_AqurumKing_Poison,
    MiddleBoss_DiskTroal,
    MiddleBoss_DiskTroal_Drop,
    MiddleBoss_FireMob_Body,
    MiddleBoss_GhostShip,
    MiddleBoss_HungryHenalin,
    MiddleBoss_IceMob_Body,
    MiddleBoss_Lazul,
    MiddleBoss_MushroomBlackMan,
    MiddleBoss_OldTreeKing,
    MiddleBoss_Port,
    MiddleBoss_RaguShaman,
    MiddleBoss_RaguShaman_Poison,
    MiddleBoss_Ram,
    MiddleBoss_Ram_Dash,
    MiddleBoss_RotateCookie,
    MiddleBoss_SacredOxskull_Heal,
    MiddleBoss_SacredOxskull_Trap,
    MiddleBoss_SecondSapper,
    MiddleBoss_SecondSapper_Missile,
    MiddleBoss_Seraph,
    MiddleBoss_Seraph_Skill_Laser_Stick,
    MiddleBoss_Surkus,
    MiddleBoss_SwordMan,
    MiddleBoss_SwordMan_Slash,
    MiddleBoss_TangMaan,
    MiddleBoss_TigerGirl,
    MiddleBoss_Treki,
    MiddleBoss_Upel,
    MiddleBoss_Uriatale,
    MiddleBoss_WoodPriest,
    MiddleBoss_WoodPriestSub,
    MiddleBoss_WoodPriestWhale,
    MiddleBoss_WifeBull_BulletAndMeteo,
    MiddleBoss_SerpentBall_Ball,
    MiddleBoss_WitchCarrot_CarrotSwarm,
    MiddleBoss_BlackPudding_Ele,
    MiddleBoss_BlackPudding_Skill,
    MiddleBoss_BeetleFaced_Macawn,
    MiddleBoss_MonkeyMoo_ClaySphere,
    MiddleBoss_Prostitute,
    MiddleBoss_Liana_CirlceWhip,
    MiddleBoss_Liana_Whip,
    MiddleBoss_Zlyn,
    MiddleBoss_Diag,
    MiddleBoss_BerryFox_Berry,
    MiddleBoss_Veria,
    MiddleBoss_Leonis,
    MiddleBoss_MoebiusRainbow,
    MiddleBoss_SkullKnight_Skel_Transform,
    MiddleBoss_EliteBoss_SkullKnight_BoneYard,
    SlimeThrow,
    SnowFall,
    SoulDead,
    StarCrow,
    StarCrowDouble,
    StarCrowSingle,
    StarCrowSingleSkill,
    SupplyBox,
    SupplyBox_Meteor,
    Tear,
    Thunder,
    TigerGirl,
    TigerGirlDouble,
    Treki,
    TwinDrum,
    WindElemental,
    YellowFairy,
    HandOfButler_DropBomb,
    VerseGame_Warpath,
    HorrorFairy_Dynamite,
    HorrorFairy_Dynamite_Boom,
    StarFairy_Bomb,
    TwilightAngel_ElementalFire,
}

/// <summary>
/// Per-shot parameters handed with a ProjectileRes to the move and perform coroutines; performs
/// read AffectRange as the width of the x-range they search, AffectAmount as damage or heal per
/// hit, and AffectCount with AffectPeriod as the number of ticks and the seconds between them.
/// </summary>
public class ProjectileAttr
{
    /// <summary>
    /// Several performs fetch a Beast component from this for critical chance and rewards, and some
    /// take an ownerless path when it is null.
    /// </summary>
    public GameObject Owner;
    public ProjectilePlayer Player;
    /// <summary>
    /// Starts as an empty action so it can be invoked and appended to without a null check.
    /// </summary>
    public Action OnActFinish;
    public Action<ProjectilePlayer> OnProjectilePlayerDeath;
    public Vector3 TargetPosition;
    public Vector2 FireDir;
    public float LimitMagnitude; 
    public float Force;  
    public float Spread; 
    public float AffectAmount; 
    public float AffectRange;  
    public float AffectPeriod; 
    public int AffectCount;
    public float AffectDelay;
    /// <summary>
    /// Performs that check the owning Beast's hasCriticalChance pass this to the damage call, and
    /// send -1 instead when it is false.
    /// </summary>
    public float CriRatio;
    public float MoveDist;
    public RewardChance RewardChance;

    /// <summary>
    /// AffectDelay keeps the float default of 0, and OnProjectilePlayerDeath stays null until a
    /// caller sets it.
    /// </summary>
    public ProjectileAttr()
    {
        Owner = null;
        Player = null;
        OnActFinish = new Action(() => { });
        OnProjectilePlayerDeath = null;
        TargetPosition = Vector3.zero;
        FireDir = Vector2.zero;
        LimitMagnitude = 0;
        Force = 0;
        Spread = 0;
        AffectAmount = 0;
        AffectRange = 0;
        AffectPeriod = 0;
        AffectCount = 0;
        CriRatio = 0;
        MoveDist = 0;
        RewardChance = new RewardChance();
    }

    /// <summary>
    /// Copies every field, including both delegates; delegates are immutable, so a later += on the
    /// copy leaves the source's invocation list unchanged.
    /// </summary>
    public ProjectileAttr(ProjectileAttr attr)
    {
        Owner = attr.Owner;
        Player = attr.Player;
        OnActFinish = attr.OnActFinish;
        OnProjectilePlayerDeath = attr.OnProjectilePlayerDeath;
        TargetPosition = attr.TargetPosition;
        FireDir = attr.FireDir;
        LimitMagnitude = attr.LimitMagnitude;
        Force = attr.Force;
        Spread = attr.Spread;
        AffectAmount = attr.AffectAmount;
        AffectRange = attr.AffectRange;
        AffectPeriod = attr.AffectPeriod;
        AffectCount = attr.AffectCount;
        AffectDelay = attr.AffectDelay;
        CriRatio = attr.CriRatio;
        MoveDist = attr.MoveDist;
        RewardChance = attr.RewardChance;
    }
}

/// <summary>
/// Play and stop dereference FX, ProjectileObj and the resource's OnMove directly, so these must be
/// assigned before use.
/// </summary>
public class ProjectilePlayer : MonoBehaviour
{
    public GameObject ProjectileObj;
    public ParticleSystem FX;

    private ProjectileRes resource;
    private ProjectileAttr attribute;
    
    private Broadcaster.MIC onFinishMIC = new Broadcaster.MIC();
    public Broadcaster OnFinish { get { return onFinishMIC.Broadcaster; } }

    /// <summary>
    /// Writes this player into attr.Player so performs can read its position and wait on its FX,
    /// and chains stop onto OnActFinish; attr is changed in place, not copied.
    /// </summary>
    public void Initialize(ProjectileRes res, ProjectileAttr attr, Transform parent = null)
    {
        resource = res;
        attribute = attr;
        attribute.Player = this;
        attribute.OnActFinish += stop;

        if (parent != null)
            this.transform.parent = parent;

        getProjectileBehaviorsComponents();
    }

    /// <summary>
    /// GetComponent returns null for a missing component, which leaves that slot of the resource
    /// null.
    /// </summary>
    private void getProjectileBehaviorsComponents()
    {
        ProjectileMove move = this.gameObject.GetComponent<ProjectileMove>();
        ProjectileJudge judge = this.gameObject.GetComponent<ProjectileJudge>();
        ProjectilePerform perform = this.gameObject.GetComponent<ProjectilePerform>();

        resource.OnMove = move;
        resource.OnJudge = judge;
        resource.OnPerform = perform;
    }

    public void Play()
    {
        playFX();
        StartCoroutine(resource.OnMove.ExecuteMove(resource, attribute));
    }

    /// <summary>
    /// A delay of zero or less behaves exactly like Play(); a positive delay defers both the FX and
    /// the move coroutine.
    /// </summary>
    public void Play(float startDelay)
    {
        if (startDelay > 0)
        {
            StartCoroutine(playFXWithDelay(startDelay));
        }
        else
        {
            playFX();
            StartCoroutine(resource.OnMove.ExecuteMove(resource, attribute));
        }
    }

    private IEnumerator playFXWithDelay(float startDelay)
    {
        yield return new WaitForSeconds(startDelay);

        playFX();
        StartCoroutine(resource.OnMove.ExecuteMove(resource, attribute));
    }

    private void playFX()
    {
        FX.Play();
        ProjectileObj.SetActive(true);
    }

    /// <summary>
    /// Reached through OnActFinish; hides the object at once but waits out the particles already
    /// emitted before clear raises the finish events.
    /// </summary>
    private void stop()
    {
        stopFX();
        Invoke("clear", getLifeTime());
    }

    /// <summary>
    /// Unlike stop, halts every behavior and clears at once without waiting on the particle
    /// lifetime.
    /// </summary>
    private void forceClear()
    {
        resource.StopAllBehaviors();
        stopFX();
        clear();
    }

    private void stopFX()
    {
        FX.Stop();
        ProjectileObj.SetActive(false);
    }

    /// <summary>
    /// Replacing the death callback with a no-op after calling it keeps a second clear from
    /// notifying the original handler again.
    /// </summary>
    private void clear()
    {
        onFinishMIC.Say();
        attribute.OnProjectilePlayerDeath(this);
        attribute.OnProjectilePlayerDeath = new Action<ProjectilePlayer>((player) => { });
    }

    /// <summary>
    /// Longest particle time scaled by simulation speed plus a 0.1 s margin: duration 2,
    /// startLifetime max 1 and simulationSpeed 0.5 give (2 + 1) * 2 + 0.1 = 6.1 s.
    /// </summary>
    private float getLifeTime()
    {
        float lifeTime = FX.main.duration;
        float startLifeTime = FX.main.startLifetime.constantMax;
        float speed = 1.0f / FX.main.simulationSpeed;
        float maxTime = (lifeTime + startLifeTime) * speed + 0.1f;
        return maxTime;
    }

    /// <summary>
    /// Yields one frame at a time until FX stops; performs yield on this to hold OnActFinish until
    /// the effect ends.
    /// </summary>
    public IEnumerator IsFXPlaying()
    {
        while (FX.isPlaying)
        {
            yield return null;
        }
        yield break;
    }

    public void ForceInActive()
    {
        stopFX();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount and the child indices stay stable
    /// while the loop runs.
    /// </summary>
    public void DestroyForce()
    {
        for (int i = 0; i < this.transform.childCount; i++)
            Destroy(this.transform.GetChild(i).gameObject);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Cancels a pending clear Invoke and any running delay or move coroutines, so a destroyed
    /// player raises no finish events.
    /// </summary>
    private void OnDestroy()
    {
        CancelInvoke();
        StopAllCoroutines();
    }
}
