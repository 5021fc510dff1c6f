/*
 * Boss that attacks from six launchers, two on each of three floors. PrepareBossPower computes the
 * power for sixteen attacks. It then initializes the attack helper with the BossFireSpawn
 * component, the detect range and that power. Fire starts six coroutines on this object in the
 * same call: the first- and second-floor launchers share one fire routine and the third-floor
 * launchers use another. Boss.OnDestroy stops them all.
 */
using UnityEngine;

public class BossParkingTower : Boss
{
    private  BossParkingTowerAttack Attack = new BossParkingTowerAttack();

    public override void Initialize()
    {
        base.Initialize();
        initValues();
        this.InitializeState(ePawnState.Battle_Idle);
    }

    public override void InitializeFSMStates()
    {
        this.StateList.Add(ePawnState.Battle_Idle, new BossStateBattle_Idle(this));
        this.StateList.Add(ePawnState.Battle_Attack, new BossStateBattle_Attack(this));
        this.StateList.Add(ePawnState.Battle_AfterAttack, new BossStateBattle_ParkingTower_AfterAttack(this));
        this.StateList.Add(ePawnState.Battle_Destroying, new WreckStateBattle_Destroying(this));
        this.StateList.Add(ePawnState.Battle_Death, new WreckStateBattle_Death(this));
    }

    private void initValues()
    {
        this.AttackDelay = 1.5f;
        this.AttackDetectRange = 20f;
    }

    public override void PrepareBossPower()
    {
        float delayedRocketAddedAttackCount = 12f;
        float missileAttackCount = 4f;
        // Twelve delayed rockets plus four missiles give 16, which is passed as the attack count
        // together with the 1.5-second AttackDelay.
        float attackCount = delayedRocketAddedAttackCount + missileAttackCount;
        setBossPower(attackCount);

        BossFireSpawn fireSpawn = this.gameObject.GetComponent<BossFireSpawn>();
        // Runs after setBossPower so the helper receives the power just computed.
        Attack.Initialize(fireSpawn, this.AttackDetectRange, this.Stat.Power);
    }


    public override void Fire()
    {
        AttackStart1stFloor();
        AttackStart2ndFloor();
        AttackStart3rdFloor();
    }

    private void AttackStart1stFloor()
    {
        this.StartCoroutine(Attack.FirstAndSecondFloorFire(eBossParkingTowerLauncher.FirstFloor1));
        this.StartCoroutine(Attack.FirstAndSecondFloorFire(eBossParkingTowerLauncher.FirstFloor2));
    }

    private void AttackStart2ndFloor()
    {
        this.StartCoroutine(Attack.FirstAndSecondFloorFire(eBossParkingTowerLauncher.SecondFloor1));
        this.StartCoroutine(Attack.FirstAndSecondFloorFire(eBossParkingTowerLauncher.SecondFloor2));
    }

    private void AttackStart3rdFloor()
    {
        this.StartCoroutine(Attack.ThirdFloorFire(eBossParkingTowerLauncher.ThirdFloor1));
        this.StartCoroutine(Attack.ThirdFloorFire(eBossParkingTowerLauncher.ThirdFloor2));
    }
}
