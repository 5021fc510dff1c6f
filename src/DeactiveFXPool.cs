/*
 * Pops particle effects at a position, plays them at once or after a random delay, and pushes each
 * back when its finish broadcast fires.
 */
using UnityEngine;
using Debug = System.Diagnostics.Debug;

public class DeactiveFXPool : PositionObjectPool<FXDeactiveSelf>
{
    /// <summary>
    /// Holds only the cancel action from the latest subscription, and each pop overwrites it; the
    /// no-op default lets OnDestroy run before any pop.
    /// </summary>
    System.Action canceler = () => { };

    public override FXDeactiveSelf PopObj(Vector2 spawnPos)
    {
        FXDeactiveSelf fx = base.PopObj(spawnPos);
        fx.transform.localScale = Vector3.one;

        canceler = fx.OnFinishFX.SubscribeOnce(() =>
        {
            PushObj(fx);
        });

        fx.Play();
        return fx;
    }

    public FXDeactiveSelf PopObjRandomDelay(Vector2 spawnPos, float minDelay, float maxDelay, System.Action onPlay)
    {
        FXDeactiveSelf fx = base.PopObj(spawnPos);
        fx.transform.localScale = Vector3.one;

        canceler = fx.OnFinishFX.SubscribeOnce(() =>
        {
            PushObj(fx);
        });

        fx.PlayRandomDelay(minDelay, maxDelay, onPlay);
        return fx;
    }

    public override void PushObj(FXDeactiveSelf target)
    {
        base.PushObj(target);
    }

    void OnDestroy()
    {
        canceler.Invoke();
    }
}
