/*
 * Base class for stage bosses, built on Wreck. Initialize runs Wreck's setup and then finds the
 * pivot, debris and optional fire-spawn markers among the children. It hides the debris and
 * refills HP before calling InitializeFSMStates. Subclasses set AttackDelay in their own
 * Initialize, and setBossPower reads that value when PrepareBossPower runs.
 */
using UnityEngine;

public abstract class Boss : Wreck
{
    public float AttackDetectRange { get; protected set; }
    public float AttackDelay { get; protected set; }
    public Transform FireSpawn { get; protected set; }

    public abstract void PrepareBossPower();

    public override void Initialize()
    {
        base.Initialize();
        initValues();
        InitializeFSMStates();
    }

    public virtual void InitializeProjectilePool() { /* override해서 사용하자 */ }

    public virtual void Fire() { /* override해서 사용하자 */ }

    private void initValues()
    {
        PivotMarker pivotMarker = this.gameObject.GetComponentInChildren<PivotMarker>();
        DebrisMarker debrisMarker = this.gameObject.GetComponentInChildren<DebrisMarker>();
        FireSpawnMarker fireSpawnMarker = this.gameObject.GetComponentInChildren<FireSpawnMarker>();

        if (fireSpawnMarker != null)
            FireSpawn = fireSpawnMarker.transform;

        // The pivot and debris markers are used without a null check, so every boss prefab needs
        // both; the fire-spawn marker may be absent.
        PivotTrans = pivotMarker.transform;
        DebrisObj = debrisMarker.gameObject;
        DebrisObj.SetActive(false);

        Stat.HP = Stat.MaxHP;
    }

    /// <summary>
    /// 보스 몬스터들끼리 수행 횟수가 다르기 때문에 값을 입력 받았다.
    /// </summary>
    /// <param name="attackCount">보스 스탯을 구할 때 곱할 공격 횟수</param>
    protected virtual void setBossPower(float attackCount)
    {
        Stat.Power = GameHost.GameDB.GetBossPower(attackCount, AttackDelay);
    }

    private void OnDestroy()
    {
        this.StopAllCoroutines();
    }
}
