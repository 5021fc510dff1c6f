/*
 * Pops the merge effect at the final position, plays it from the two start points, and pushes it
 * back when it completes.
 */
using UnityEngine;
using Debug = System.Diagnostics.Debug;

public class DeactiveFXPool_AutoUnion : PositionObjectPool<FXLobbyAutoUnion>
{

    public FXLobbyAutoUnion PopObj(Vector2 posA, Vector2 posB, Vector2 finalPos)
    {
        FXLobbyAutoUnion fx = base.PopObj(finalPos);
        fx.transform.localScale = Vector3.one;
        // Assigned, not added, so a reused effect carries only this one push callback.
        fx.OnComplete = () =>
        {
            PushObj(fx);
        };

        fx.Play(posA, posB, finalPos);
        return fx;
    }

    public override void PushObj(FXLobbyAutoUnion target)
    {
        base.PushObj(target);
    }
}
