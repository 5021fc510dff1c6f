/*
 * Keeps a lobby beast standing in place between moves. On entry it switches to the lobby grid and
 * sends the beast to the out-of-fence state if it stands outside the fence. Otherwise it waits a
 * random time, then either starts a stroll (10% odds) or turns to a random side and waits again.
 */
using UnityEngine;
using System;

public class BeastStateLobby_Idle : FSMState
{
    BeastSpirit spirit = null;
    float idleTime = 0.0f;
    float elapedTime = 0.0f;

    public BeastStateLobby_Idle(Pawn _owner)
    {
        owner = _owner;
        spirit = (BeastSpirit) _owner;
    }

    public override void Enter()
    {
        spirit.SetLobbyGrid();      // 리얼 그리드를 로비 그리드로 바꿔줌.
        spirit.SetEnableAutoFaceMotion();
        // Dividing by timeScale keeps the animation at real-time speed, which matches the unscaled
        // timers used below.
        owner.Animator.speed = 1 / Time.timeScale;
        spirit.SetMoveState(false);

        Vector2 currentPos = owner.transform.position;
    if(! GameHost.Bind.IsInLobbyFence(currentPos)) {
            owner.SetCurrentState(ePawnState.Lobby_OutFence);
        }
        else {
            elapedTime = 0.0f;
            idleTime = (UnityEngine.Random.value * 2.0f) + 0.5f;
        }
    }

    public override void Doing()
    {
        elapedTime += Time.unscaledDeltaTime;
        if(elapedTime > idleTime) {
            
            if(UnityEngine.Random.value < 0.1f) {
                owner.SetCurrentState(ePawnState.Lobby_Stroll);
            }
            else {
                SetIdleTime();
                spirit.SetFaceDir(new Vector3(UnityEngine.Random.value - 0.5f, 0));
            }
        }
    }

    public override void Exit()
    {
        
    }

    void SetIdleTime()
    {
        elapedTime = 0.0f;
        // Later waits last 1 to 4 seconds, and animation speed varies by up to ±5% around real
        // time; a random 0.9 gives 1.04.
        idleTime = (UnityEngine.Random.value * 3.0f) + 1.0f;
        owner.Animator.speed = (((UnityEngine.Random.value - 0.5f) * 0.1f) + 1) / Time.timeScale;
    }

}
