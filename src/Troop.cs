/*
 * Sets up and runs one enemy troop in battle. InitializeWholeInfo fills in markers, FSM states,
 * wreck stats, an attack attribute and then an attack executor chosen by fire type, in that order
 * because the executor reads Attr. AttemptAttack runs the executor as a coroutine, fly troops turn
 * toward beasts in range, and Burst shows debris and hands the troop to the generator's destroy
 * list. TroopAttackAttr keeps the fire point, shot count, delay and a fixed range, and builds left
 * or right ranges from the troop's current x on each read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Troop : Wreck
{
    private ITroopAttack attackExecutor;
    private SpriteRenderer debrisRenderer;
    private Sprite[] debirsSprites;

    public TroopAttackAttr Attr { get; private set; }
    public eTroopSize Size { get; private set; }
    public eTroopRole Role { get; private set; }
    public int AttachedLane { get; private set; }
    public bool IsRequestReward { get; set; }
    public bool IsGroundRole { get { return Role == eTroopRole.Ground ? true : false; } }
    public bool IsLookAtLeft { get { return FaceDir.x < 0 ? true : false; } }
    /// <summary>
    /// The x of the collider's left edge: the position minus half the bounds width.
    /// </summary>
    public float CollisionPoint { get { return transform.position.x - Coll2D.bounds.extents.x; } }

    public void InitializeWholeInfo(WreckStatus wreckStatus, TroopDB troopDB, int laneNum)
    {
        Initialize();
        InitializeFSMStates();
        InitializeWreckInfo(wreckStatus);

        // Attr must exist before InitializePlayValues, since createTroopExecutor reads
        // Attr.FireType and Attr.OneTimeAttackCount.
        initializeAttackAttribute(troopDB);
        InitializePlayValues(troopDB, laneNum);
        InitializeState(ePawnState.Battle_Idle);
    }

    public override void Initialize()
    {
        base.Initialize();

        var pivotMarker = gameObject.GetComponentInChildren<PivotMarker>();
        var debrisMarker = gameObject.GetComponentInChildren<DebrisMarker>();

        PivotTrans = pivotMarker.transform;
        DebrisObj = debrisMarker.gameObject;
        DebrisObj.SetActive(false);

        SetActiveMainGaugeBar(false);
        SetFaceDir(Vector3.left);

        debrisRenderer = DebrisObj.GetComponent<SpriteRenderer>();
        debirsSprites = App.Instance.FXElements.ProbDebris;
    }

    public override void InitializeFSMStates()
    {
        StateList.Add(ePawnState.Battle_Idle, new TroopStateBattle_Idle(this));
        StateList.Add(ePawnState.Battle_Attack, new TroopStateBattle_Attack(this));
        StateList.Add(ePawnState.Battle_Death, new TroopStateBattle_Death(this));
    }

    private void initializeAttackAttribute(TroopDB troopDB)
    {
        Attr = new TroopAttackAttr();
        Attr.Initialize(this, troopDB);
    }

    public void InitializePlayValues(TroopDB troopDB, int laneNum)
    {
        AttachedLane = laneNum;

        Size = troopDB.Size;
        Role = troopDB.Role;
        // A missile executor copies Stat.Power when it is built here, so a later
        // InitializeStatusPower does not change what each missile deals.
        attackExecutor = createTroopExecutor();

        var predefinedData = gameObject.GetComponent<TroopPredefinedData>();
        if (predefinedData != null)
        {
            Destroy(predefinedData);
        }
    }

    public void InitializeStatusPower(float targetDPS)
    {
        var oneTimeAttackCnt = Attr.OneTimeAttackCount;
        // Converts a DPS target into per-hit power using the shot count and attack delay from
        // Attr, so this must follow initializeAttackAttribute.
        var targetDamage = GameHost.GameDB.GetDamageByDPS(targetDPS, oneTimeAttackCnt, Attr.AttackDelay);
        Stat.Power = targetDamage;
    }

    public void InitializeTransform(SpawnUnit spawnUnit, SpawnArea spawnArea, bool isIncreaseFlyTroopPosY)
    {
        var battleLaneY = GameHost.BattleLaneHandler[AttachedLane].y;
        float posY;
        // Fly troops sit 8 units above the lane, or 11 when the flag is set, and ground troops sit
        // on it; for example, lane y 5 with the flag puts a fly troop at y 16.
        if (isIncreaseFlyTroopPosY)
        {
            posY = IsGroundRole == true ? 0 : 11;
        }
        else
        {
            posY = IsGroundRole == true ? 0 : 8;
        }
        Vector3 spawnPos = transform.position;
        // x is the spawn area centre plus the unit's local x offset.
        spawnPos.x = spawnArea.Center + spawnUnit.transform.localPosition.x;
        spawnPos.y = battleLaneY + posY;
        spawnPos.z = 0;

        transform.position = spawnPos;
        transform.localScale = Vector3.one * 10;
    }

    public void AttemptAttack()
    {
        StartCoroutine(attackExecutor.ExecuteAttack());
    }

    public void Burst()
    {
        if (IsGroundRole)
        {
            // Integer Random.Range excludes the upper bound, so any index of the debris sprite
            // array can come up.
            var randIndex = UnityEngine.Random.Range(0, debirsSprites.Length);
            debrisRenderer.sprite = debirsSprites[randIndex];
            debrisRenderer.sortingOrder = -6;
            DebrisObj.SetActive(true);
        }
        else
        {
            DebrisObj.SetActive(false);
        }

        PivotTrans.gameObject.SetActive(false);

        // Gives 1 or 2, picking one of two destroy sounds.
        var randNum = UnityEngine.Random.Range(1, 3);
        var soundKey = "Battle_Troop_Destory" + randNum;
        GameHost.PlaySFX(eSFX_Priority.Normal, soundKey);

        // Moves the troop from the live list to the reserved-destroy list.
        GameHost.BattleTroopGenerator.GenerateTroops.Remove(this);
        GameHost.BattleTroopGenerator.ReserveDestroyTroops.Add(this);
    }

    public void UpdateFlyTypeDirection()
    {
        if (IsGroundRole)
        {
            return;
        }

        var troopPos = transform.position.x;
        var leftRange = troopPos - Attr.AttackRange;

        // A null result means no beast is in range. The left side is checked first and wins when
        // both sides have beasts, and with none on either side the facing stays as it was.
        var foundLeftBeasts = GameHost.BattleBeastGenerator.Finder.FindBeastsInRange(leftRange, troopPos);
        if (foundLeftBeasts != null)
        {
            SetFaceDir(Vector3.left);
            setDirection();
        }
        else
        {
            var rightRange = troopPos + Attr.AttackRange;

            var foundRightBeasts = GameHost.BattleBeastGenerator.Finder.FindBeastsInRange(troopPos, rightRange);
            if (foundRightBeasts != null)
            {
                SetFaceDir(Vector3.right);
                setDirection();
            }
        }
    }

    private void setDirection()
    {
        var parentScale = transform.localScale;
        var absParentScaleX = Mathf.Abs(parentScale.x);
        // A positive x scale goes with facing left, the direction set in Initialize, so facing
        // right flips the sign but keeps the size; for example, 10 becomes -10.
        if (FaceDir.x > 0)
        {
            parentScale.x = absParentScaleX * -1.0f;
            transform.localScale = parentScale;
        }
        else
        {
            parentScale.x = absParentScaleX * 1.0f;
            transform.localScale = parentScale;
        }
    }

    private void setFireLocueSortingOrder(FXDeactiveSelf locusFx)
    {
        var parRend = locusFx.GetComponent<ParticleSystemRenderer>();
        // Lane pairs map to sorting orders -1, -3 and -5, and a lane outside 0 to 5 leaves the
        // renderer's order as it is.
        if (AttachedLane == 0 || AttachedLane == 1)
        {
            parRend.sortingOrder = -1;
        }
        else if (AttachedLane == 2 || AttachedLane == 3)
        {
            parRend.sortingOrder = -3;
        }
        else if (AttachedLane == 4 || AttachedLane == 5)
        {
            parRend.sortingOrder = -5;
        }
    }

    private void reboundTroop(bool isStart)
    {
        // Called with true before a shot and false after, shifting x by +0.35 and then -0.35, so a
        // paired call ends where it began.
        var dis = isStart == true ? 0.35f : -0.35f;
        var pos = transform.position;
        pos.x += dis;
        transform.position = pos;
    }

    private ITroopAttack createTroopExecutor()
    {
        ITroopAttack newMethod = null;
        var fireType = Attr.FireType;
        // Only the Normal and Missile fire types get an executor; any other type yields null.
        if (fireType == eTroopFire.Normal)
        {
            newMethod = new TroopNormalAttack(this, Attr.OneTimeAttackCount, Attr.FireSpawn, reboundTroop, setFireLocueSortingOrder);
        }
        else if (fireType == eTroopFire.Missile)
        {
            newMethod = new TroopMissileAttack(this, Stat.Power, reboundTroop, setFireLocueSortingOrder);
        }
        return newMethod;
    }

    public void PlayShootSound()
    {
        string key = string.Empty;

        if (IsGroundRole)
        {
            key = "Battle_Troop_Shoot";
        }
        else
        {
            key = "Battle_TroopB_Shoot";
        }

        // Range(1, 5) adds a suffix from 1 to 4, so ground and fly troops each pick among four
        // shoot sounds.
        key += UnityEngine.Random.Range(1, 5);
        App.Instance.Sound.Fx.Play(eSFX_Priority.Low, key, 0, false);
    }

    void OnDestroy()
    {
        // Stops any attack coroutine still running when the troop object is destroyed.
        StopAllCoroutines();
    }

    void OnDrawGizmos()
    {

    }
}


public class TroopAttackAttr
{
    public eTroopFire FireType;
    public int OneTimeAttackCount;
    public Transform FireSpawn;

    // 각종 수치
    public float AttackDelay { get; set; }
    public float AttackRange { get; set; }

    // Getter
    public Vector3 FireSpawnPos { get { return FireSpawn.transform.position; } }
    /// <summary>
    /// Ranges are rebuilt from the owner's x on every read, so they follow the troop as it moves.
    /// </summary>
    public RangeXInfo LeftAttackRange { get { var info = RangeCreator.GetRangeX(eRangePivot.Left, owner.transform.position.x, AttackRange); return info; } }
    public RangeXInfo RightAttackRange { get { var info = RangeCreator.GetRangeX(eRangePivot.Right, owner.transform.position.x, AttackRange); return info; } }
    public RangeXInfo AttackRangeByLookAt { get { var info = owner.IsLookAtLeft == true ? LeftAttackRange : RightAttackRange; return info; } }

    // Reference
    Troop owner;

    public void Initialize(Troop owner, TroopDB troopDB)
    {
        this.owner = owner;

        // Every troop gets the same 33.5 range; TroopDB does not set it.
        AttackRange = 33.5f;

        FireType = troopDB.FireType;
        OneTimeAttackCount = troopDB.OneTimeShootCount;

        AttackDelay = GameHost.GameDB.GetTroopAttackDelay();
        FireSpawn = findFireSpawnTransform(owner);
    }

    private Transform findFireSpawnTransform(Troop owner)
    {
        var marker = owner.GetComponentInChildren<FireSpawnMarker>();
        // Without a FireSpawnMarker child, the fire point is null.
        if (marker == null)
        {
            return null;
        }
        else
        {
            return marker.transform;
        }
    }
}
