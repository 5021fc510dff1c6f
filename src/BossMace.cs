/*
 * Boss whose attack is a chain of animator-driven mace swings. Its Initialize sets the delay and
 * range after the base setup has registered the states, then enters Idle. Fire triggers the first
 * swing. At the end of each swing the animator either triggers the next one, a quarter faster, or,
 * after sixteen swings, resets speed and count and switches to the after-attack state. onAttackA
 * and onAttackB deal the boss's power to a ground beast near a contact position, with a hit effect
 * and a sound.
 */
using UnityEngine;

/// <summary>
/// 600스테이지 보스
/// </summary>
public class BossMace : Boss
{
    private bool isDestroyingOrDeath
    {
        get
        {
            return this.CurrentState == ePawnState.Battle_Destroying || this.CurrentState == ePawnState.Battle_Death;
        }
    }

    private int maceAttackCount;
    private float addedAnimSpeed = 1;

    public override void Initialize()
    {
        base.Initialize();
        initValues();
        this.InitializeState(ePawnState.Battle_Idle);
    }

    public override void InitializeFSMStates()
    {
        this.StateList.Add(ePawnState.Battle_Idle, new BossStateBattle_Idle(this));
        this.StateList.Add(ePawnState.Battle_Attack, new BossStateBattle_Mace_Attack(this));
        this.StateList.Add(ePawnState.Battle_AfterAttack, new BossStateBattle_Mace_AfterAttack(this));
        this.StateList.Add(ePawnState.Battle_Destroying, new WreckStateBattle_Destroying(this));
        this.StateList.Add(ePawnState.Battle_Death, new WreckStateBattle_Death(this));
    }

    private void initValues()
    {
        this.AttackDelay = 0.867f;
        this.AttackDetectRange = 10f;
    }

    public override void PrepareBossPower()
    {
        float attackCount = 2f;
        setBossPower(attackCount);
    }

    public override void Fire()
    {
        this.setAnimatorByAttack();
    }

    // 코루틴을 사용하지 않고 애니메이터 만들어진 대로 작동시키기 위함
    private void setAnimatorByAttack()
    {
        // 애니메이션 초기화
        this.Animator.speed = this.addedAnimSpeed;
        // Speed is set before the trigger so each swing plays at the current addedAnimSpeed; the
        // count then records one more swing started.
        this.Animator.SetTrigger("Attack");

        maceAttackCount++;
    }

    /// <summary>
    /// 애니메이터의 이벤트에서 호출된다.
    /// </summary>
    private void onFinishAttackAnimation()
    {
        // 해당 몬스터가 체력이 0 보다 작아지면 더 이상 공격하지 않도록 처리함
        if (this.isDestroyingOrDeath)
        {
            // Speed and count are still reset here, so the Animator does not stay fast after the
            // chain stops.
            setBackToOriginAttackAnimValues();
            return;
        }

        // Swing k plays at 1 + (k - 1) * 0.25, so the sixteenth and last swing runs at 4.75. When
        // it ends the count is 16, which is above 15, and the chain stops.
        if (maceAttackCount > 15)
        {
            // 원래 값으로 되돌린다
            setBackToOriginAttackAnimValues();

            this.SetCurrentState(ePawnState.Battle_AfterAttack);
        }
        else
        {
            increaseAnimSpeedValue();
            setAnimatorByAttack();
        }
    }

    private void increaseAnimSpeedValue()
    {
        addedAnimSpeed += 0.25f;

        // Caps the speed at 5; within one sixteen-swing chain the highest speed reached is 4.75.
        if (addedAnimSpeed > 5)
            addedAnimSpeed = 5;
    }

    private void setBackToOriginAttackAnimValues()
    {
        this.Animator.speed = 1;
        this.addedAnimSpeed = 1;
        this.maceAttackCount = 0;
    }

    private void onAttackA(Vector3 contactorPos)
    {
        sendDamageToBeast(contactorPos);
        GameHost.PlaySFX(eSFX_Priority.Normal, "Boss_600_skill1");
    }

    private void onAttackB(Vector3 contactorPos)
    {
        sendDamageToBeast(contactorPos);
        GameHost.PlaySFX(eSFX_Priority.Normal, "Boss_600_skill2");
    }

    /// <summary>
    /// 메이스가 부딪힌 지점 기준으로 일정 범위 내에 지상에 위치한 짐승을 찾아 파괴함
    /// </summary>
    /// <param name="contactorPos">충돌 오브젝트의 포지션</param>
    private void sendDamageToBeast(Vector3 contactorPos)
    {
        // The search range is built around the contact X with 8f, and playMaceHitFX is passed in
        // to receive the hit position.
        RangeXInfo range = RangeCreator.GetRangeX(eRangePivot.Center, contactorPos.x, 8f);
        GameHost.SendDamageToClosestGroundBeast(range, this.Stat.Power, playMaceHitFX);
    }

    private void playMaceHitFX(Vector2 hitPos)
    {
        FXElements fxElements = App.Instance.FXElements;
        GameObject fxObj = fxElements.BossMaceHitFX.gameObject;

        GameHost.PlayFX(fxObj, hitPos);
    }
}
