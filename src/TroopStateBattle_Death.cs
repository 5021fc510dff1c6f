using UnityEngine;
using System;

/// <summary>
/// Death state for troops. On entry it builds the reward callback, then plays a death effect chosen
/// by role, passing the callback to the effect pool, and finally calls Burst. The troop's position
/// is read at entry for both the effect and the reward.
/// </summary>
public class TroopStateBattle_Death : FSMState
{
    private Troop troop = null;

    public TroopStateBattle_Death(Pawn _owner)
    {
        owner = _owner;
        troop = owner as Troop;
    }

    public override void Enter()
    {
        System.Action requestGold = setRequestGoldAction();
        playTroopExplosionFX(requestGold);
        troop.Burst();
    }

    public override void Doing()
    {

    }

    public override void Exit()
    {

    }

    private Action setRequestGoldAction()
    {
        // The position is copied into the closure now, so the gold request later uses where the
        // troop died.
        Vector3 troopPos = troop.transform.position;
        Action requestGold = () => { };
        // Without IsRequestReward the callback is a no-op, so the effect still plays but no gold
        // is requested.
        if(troop.IsRequestReward)
        {
            requestGold = () =>
            {
                GameHost.RequestFieldObjBreakGold(troopPos);
            };
        }
        return requestGold;
    }

    private void playTroopExplosionFX(Action requestGold)
    {
        Vector3 pos = troop.transform.position;

        // Non-ground troops use the flying-death pool. Ground troops use the small building-death
        // pool. Both calls pass the same 0 to 0.2 bounds and the gold callback.
        if (!troop.IsGroundRole)
        {
            GameHost.TroopFlyingDeathFXPool.PopObjRandomDelay(pos, 0.0f, 0.2f, requestGold);
            return;
        }
        GameHost.BuildingDeathSmallFXPool.PopObjRandomDelay(pos, 0.0f, 0.2f, requestGold);
    }
}
