/*
 * Makes a beast amble a short way in the lobby. Entry aims 2 units toward a random point inside
 * the fence, faces it and runs the walk animation at half speed. Each frame steps 0.5 units per
 * real second and hands back to idle once the walked total passes 0.33, well short of the target.
 */
using UnityEngine;

public class BeastStateLobby_Stroll : FSMState {
    Vector3 targetPos;
    Vector3 moveDir;
    float moveSpeed = 0.5f;
    const float targetRange = 2.0f;
    const float moveRange = 0.33f;
    float movedDist = 0.0f;
    BeastSpirit spirit;

    public BeastStateLobby_Stroll(Pawn _owner)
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
        owner.Animator.speed = 0.5f / Time.timeScale;
        spirit.SetMoveState(true);

        movedDist = 0.0f;
    }

    public override void Doing() {
        Vector3 currentPos = owner.transform.localPosition;
        moveDir = targetPos - currentPos;
        Vector3 moveForce = moveDir.normalized * Time.unscaledDeltaTime * moveSpeed;
        
        owner.transform.localPosition += moveForce;
        movedDist += moveForce.magnitude;
        if (movedDist > moveRange) {
            owner.SetCurrentState(ePawnState.Lobby_Idle);
        }
    }

    public override void Exit() { }

    Vector2 getRandomLobbyPos()
    {
        Vector3 currentPos = owner.transform.position;
        Vector3 offset = Vector3.zero;

        Vector3 targetPos = (Vector3) GameHost.Bind.Lobby.GetRandomPosInsideFence(3f);
        // Only the direction to the fence point is kept, scaled to targetRange. z is zeroed so the
        // walk stays in the plane, and the world offset is then added to the local position.
        offset = (targetPos - currentPos).normalized * targetRange;
        offset.z = 0;

        return owner.transform.localPosition + offset;
    }
}
