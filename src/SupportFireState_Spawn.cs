/*
 * Starting state shared by both support units, which waits for a reason to engage. It does nothing
 * until IsActivate is set. Every 0.3 seconds it checks that at least one beast has been generated
 * and that at least one generated beast stands at x > 0. Only when both hold does the unit move on
 * to Idle, and otherwise the timer restarts.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SupportFireState_Spawn : FSMState
{
    private SupportFireBattler battler = null;
    private BattleBeastGenerator beastGenerator = null;

    private float elapsedTime = 0f;
    /// <summary>
    /// Seconds between checks.
    /// </summary>
    private float idiotTime = 0.3f;
    
    public SupportFireState_Spawn (SupportFireBattler _battler)
    {
        battler = _battler as SupportFireBattler;
    }

    public override void Enter()
    {
        elapsedTime = 0f;
        beastGenerator = GameHost.BattleBeastGenerator;
        battler.Animator.SetBool("IsMove", false);
    }

    public override void Doing()
    {
        // Inactive units, including ones built in Spawn by the handler before any button press, do
        // not advance their timer.
        if (!battler.IsActivate) return;

        elapsedTime += Time.deltaTime;

        if (elapsedTime >= idiotTime)
        {
            if (!hasBeastByEnterBattle())
            {
                // The timer restarts, so the next check comes another 0.3 seconds later.
                elapsedTime = 0f;
                return;
            }

            if (!isBeastCrossByStartCamCenterPos())
            {
                elapsedTime = 0f;
                return;
            }

            battler.SetCurrentState(eSupportFireBattlerState.Idle);
        }
    }

    public override void Exit()
    {

    }

    private bool hasBeastByEnterBattle()
    {
        List<Beast> beasts = beastGenerator.GenerateBeasts;
        if (beasts.Count <= 0)
        {
            return false;
        }

        return true;
    }

    private bool isBeastCrossByStartCamCenterPos()
    {
        // The first generated beast with x greater than zero counts. For example, beasts at x -5
        // and 2 pass and beasts at -5 and -1 do not. Because the test uses the world origin, it
        // does not depend on where the camera currently is.
        Beast beast = beastGenerator.GenerateBeasts.FirstOrDefault((target) => target.transform.position.x > 0);
        if (beast == null)
        {
            return false;
        }

        return true;
    }

}
