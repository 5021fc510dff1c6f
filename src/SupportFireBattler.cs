/*
 * Base component for the flying support units. A unit is driven by an FSM whose states sit in
 * StateList. Update runs only the cached Doing of the current state, and each switch runs Exit,
 * then Enter, broadcasts the new state and re-caches Doing. EnterTheBattle places the unit just
 * off the left screen edge, activates it and starts a timer that forces ExitBattle after Duration
 * seconds. Subclasses fill StateList and supply ExecuteAct, and a state may arm
 * ActionShootProjectile so the shot fires later through OnShootProjectile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public abstract class SupportFireBattler : MonoBehaviour
{
    public Transform AttackContactor = null;
    /// <summary>
    /// Time accumulated by startCoolTime. It is reset to zero only when that coroutine reaches
    /// Duration.
    /// </summary>
    protected float elapsedTime = 0f;

    public abstract void InitializeFSMStates();
    public abstract void ExecuteAct();

    /// <summary>
    /// Must hold an entry for every state that is switched to; a missing key throws
    /// KeyNotFoundException in InitializeState or SetCurrentState.
    /// </summary>
    public Dictionary<eSupportFireBattlerState, FSMState> StateList = new Dictionary<eSupportFireBattlerState, FSMState>();
    /// <summary>
    /// Pending shot. A state arms it, and OnShootProjectile runs it once and replaces it with a
    /// no-op.
    /// </summary>
    public System.Action ActionShootProjectile = () => { };
    private Broadcaster<eSupportFireBattlerState>.MIC onChangeStageMIC = new Broadcaster<eSupportFireBattlerState>.MIC();
    private eSupportFireBattlerState currentState = eSupportFireBattlerState.Idle;
    /// <summary>
    /// Cached Doing of the current state, so Update needs no dictionary lookup each frame.
    /// </summary>
    private System.Action stateDoing = () => { };

    public Animator Animator { get; private set; }

    public Broadcaster<eSupportFireBattlerState> OnChangeState => onChangeStageMIC.Broadcaster;
    public eSupportFireBattlerState CurrentState => currentState;
    public bool IsActivate {  get; set; }

    /// <summary>
    /// Facing is encoded only in the sign of localScale.x. Zero or negative counts as Left.
    /// </summary>
    public eSupportFireDir FaceDir => transform.localScale.x > 0f ? eSupportFireDir.Right : eSupportFireDir.Left;
    public ProjectilePool ProjectilePool { get; protected set; }

    public float ExitSpeed { get; set; }                    // 퇴장 속도
    public float MoveSpeed { get; set; }                    // 이동 속도
    public float Duration { get; set; }                     // 지속시간
    public float ActDetectRange { get; set; }               // 행동 인식 범위

    public virtual void Initialize()
    {
        Animator = gameObject.GetComponent<Animator>();
    }

    /// <summary>
    /// Used for the first state. Unlike SetCurrentState it calls no Exit, because no earlier state
    /// has been entered.
    /// </summary>
    public void InitializeState(eSupportFireBattlerState state)
    {
        currentState = state;
        StateList[currentState].Enter();
        onChangeStageMIC.Say(currentState);
        stateDoing = StateList[currentState].Doing;
    }

    /// <summary>
    /// currentState is read again after Enter. A state whose Enter switches again (as the healer's
    /// DoAct does to Idle) therefore leaves the battler in that newer state, and listeners hear the
    /// newer state.
    /// </summary>
    public void SetCurrentState(eSupportFireBattlerState state, bool forced = false)
    {
        StateList[currentState].Exit();
        currentState = state;
        StateList[currentState].Enter();
        onChangeStageMIC.Say(currentState);
        stateDoing = StateList[currentState].Doing;
    }
    
    public void SetSpawnPosition()
    {
        Camera battleCamera = App.Instance.BattleCamera;
        float shootPosX = 3f;
        float spawnNearHeight = 8f;
        // The X position is 3 units beyond the left edge of the battle area around the camera. For
        // example, camera x 10 and width 40 give 10 - 20 - 3 = -13. Y is 8 above the battle
        // resources transform.
        float spawnPosX = battleCamera.transform.position.x - GameHost.GameScreen.BattleWorldWidth * 0.5f - shootPosX;
        Vector3 spawnPos = transform.position;
        spawnPos.x = spawnPosX;
        spawnPos.y = GameHost.Bind.Battle.BattleResourcesTrans.position.y + spawnNearHeight;
        transform.position = spawnPos;
    }

    public void SetFaceDir(eSupportFireDir dir)
    {
        // Only the sign of scale.x changes and its magnitude is kept. For example, 8 becomes -8
        // for Left and 8 again for Right.
        Vector3 scale = transform.localScale;
        if (dir == eSupportFireDir.Right)
        {
            float absX = Mathf.Abs(scale.x);
            scale.x = absX;
        }
        else if (dir == eSupportFireDir.Left)
        {
            float minusX = (Mathf.Abs(scale.x) * -1f);
            scale.x = minusX;
        }
        transform.localScale = scale;
    }

    /// <summary>
    /// Used on a stage change while the unit stays active. It drops any armed shot and puts the
    /// unit back at the spawn point in Spawn, but it neither restarts nor stops the cooldown
    /// coroutine.
    /// </summary>
    public virtual void SetStageChangeStatus()
    {
        ActionShootProjectile = () => { };

        SetSpawnPosition();
        SetFaceDir(eSupportFireDir.Right);
        SetCurrentState(eSupportFireBattlerState.Spawn); 
    }

    public virtual void EnterTheBattle()
    {
        IsActivate = true;
        SetSpawnPosition();
        SetFaceDir(eSupportFireDir.Right);
        // The object is activated before StartCoroutine because Unity cannot start a coroutine on
        // an inactive GameObject.
        gameObject.SetActive(true);
        SetCurrentState(eSupportFireBattlerState.Spawn);
        StartCoroutine(startCoolTime());
    }

    public virtual void ExitTheBattle()
    {
        IsActivate = false;
        SetSpawnPosition();
        SetCurrentState(eSupportFireBattlerState.Spawn);
        // Deactivating the GameObject also stops its running coroutines and its Update calls. The
        // unit is left in Spawn, ready for the next EnterTheBattle.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 바라보는 방향으로 이동.
    /// </summary>
    public void Move(float speed)
    {
        float sign = 1f;
        if (FaceDir == eSupportFireDir.Left)
        {
            sign = -1f;
        }

        Vector3 pos = transform.position;
        float delta = Time.deltaTime * speed;
        // Distance is speed times frame time, signed by facing. For example, speed 10 at 0.02 s
        // per frame moves 0.2 units left or right.
        pos.x += Vector3.right.x * delta * sign;

        transform.position = pos;
    }

    public bool IsExitTheBattle()
    {
        float shootPosX = 3f;
        // Unlike SetSpawnPosition this threshold ignores the camera position and is measured from
        // x = 0. For example, width 40 gives -23, and the unit counts as gone once it is left of
        // that.
        float spawnPosX = 0f - GameHost.GameScreen.BattleWorldWidth * 0.5f - shootPosX;
        if (spawnPosX > transform.position.x)
        {
            return true;
        }

        return false;
    }

    public void OnShootProjectile()
    {
        // The action is cleared after running, so one armed shot fires at most once however often
        // this is called.
        ActionShootProjectile();
        ActionShootProjectile = () => { };
    }

    protected IEnumerator startCoolTime()
    {
        // The first frame is skipped before time starts accumulating.
        yield return null;

        while (elapsedTime < Duration)
        {
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        elapsedTime = 0f;
        // Once Duration has elapsed the unit is sent to ExitBattle from whatever state it is in.
        SetCurrentState(eSupportFireBattlerState.ExitBattle);
    }
    public eRangePivot GetRangePivotByFaceDir()
    {
        return FaceDir == eSupportFireDir.Left ? eRangePivot.Left : eRangePivot.Right;
    }
    public RangeXInfo MakeActDetectRangeInfo()
    {
        eRangePivot rangePivot = GetRangePivotByFaceDir();
        float pivot = transform.position.x;
        // The facing side is passed as the pivot, so the detection span depends on which way the
        // battler faces.
        RangeXInfo rangeInfo = RangeCreator.GetRangeX(rangePivot, pivot, ActDetectRange);
        return rangeInfo;
    }

    private void Update()
    {
        // Runs only while the GameObject is active, so hidden units do not advance their FSM.
        stateDoing();
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        Vector3 pos = transform.position;
        // The scene-view line spans ActDetectRange to both sides of the battler, whichever way it
        // faces.
        Gizmos.DrawLine(new Vector3(pos.x - ActDetectRange, pos.y), new Vector3(pos.x + ActDetectRange, pos.y));
    }
}
