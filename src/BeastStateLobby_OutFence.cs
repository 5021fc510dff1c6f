/*
 * Walks a beast that is outside the lobby fence back inside. Entry picks a random point inside the
 * fence, faces it and starts the move animation. Each frame then steps toward it at 5 units per
 * real second and switches to idle once the remaining distance fits within one step.
 */
using UnityEngine;

public class BeastStateLobby_OutFence : FSMState {
    Vector3 targetPos = new Vector3(0,0,0);
    Vector3 moveDir = new Vector3();
    float moveSpeed= 5.0f;
    BeastSpirit spirit;

    public BeastStateLobby_OutFence(Pawn _owner)
    {
        owner = _owner;
        spirit = (BeastSpirit) owner;
    }

    public override void Enter() {
        // 목표 위치 산출하고
        targetPos = getRandomLobbyPos();

        // 이동로직
        Vector3 currentPos = owner.transform.localPosition;
        moveDir = targetPos - currentPos;
        owner.SetFaceDir(moveDir.normalized);

        owner.Animator.enabled = true;
        owner.Animator.speed = 1 / Time.timeScale;
        spirit.SetMoveState(true);
    }

    public override void Doing() {
        Vector3 currentPos = owner.transform.localPosition;
        moveDir = targetPos - currentPos;
        Vector3 moveForce = moveDir.normalized * Time.unscaledDeltaTime * moveSpeed;

        owner.transform.localPosition += moveForce;

        if (moveDir.magnitude <= moveForce.magnitude) {
            owner.SetCurrentState(ePawnState.Lobby_Idle);
        }
    }

    public override void Exit() { }

    /// <summary>
    /// The fence point is in world space while movement uses local position, so the world offset is
    /// added to the local position to get a local target.
    /// </summary>
    Vector2 getRandomLobbyPos()
    {
        Vector3 currentPos = owner.transform.position;
        Vector3 offset = Vector3.zero;

        Vector3 targetPos = (Vector3) GameHost.Bind.Lobby.GetRandomPosInsideFence(3f);
        offset = targetPos - currentPos;

        return owner.transform.localPosition + offset;
    }
}
