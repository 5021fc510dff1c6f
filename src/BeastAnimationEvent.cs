/*
 * Receives animation events from clips and turns each one into a message sent up the hierarchy.
 * Contact and foot transforms give the world positions of hits, skills and footsteps.
 */
using UnityEngine;

public class BeastAnimationEvent : MonoBehaviour
{
    public Transform ContactorA;
    public Transform ContactorB;

    public Transform FootA;
    public Transform FootB;

    public void EnableAutoFace()
    {
        // The enable message carries true, and the disable message carries no argument, so the two
        // need different receivers.
        transform.SendMessageUpwards("SetEnableAutoFaceMotion", true);
    }

    public void DisableAutoFace()
    {
        transform.SendMessageUpwards("SetDisableAutoFaceMotion");
    }

    public void Attack1HitEvent()
    {
        transform.SendMessageUpwards("OnAttackA", ContactorA.transform.position);
    }

    public void Attack2HitEvent()
    {
        transform.SendMessageUpwards("OnAttackB", ContactorB.transform.position);
    }

    public void SkillStartEvent1()
    {
        transform.SendMessageUpwards("OnActiveSkill", ContactorA.transform.position);
    }

    public void SkillStartEvent2()
    {
        transform.SendMessageUpwards("OnActiveSkill", ContactorB.transform.position);
    }

    public void BeastStepAStart()
    {
        var footPos = FootA.transform.position;
        // A pooled step effect is spawned at the foot, and only its x reaches the parent.
        GameHost.BeastStepFXPool.PopObj(footPos);
        transform.SendMessageUpwards("OnStepLand", footPos.x);
    }

    public void BeastStepAEnd()
    {
        // Paired with BeastStepAStart, so receivers see a land and depart sequence for each foot.
        transform.SendMessageUpwards("OnStepDepart");
    }

    public void BeastStepBStart()
    {
        var footPos = FootB.transform.position;
        GameHost.BeastStepFXPool.PopObj(footPos);
        transform.SendMessageUpwards("OnStepLand", footPos.x);
    }

    public void BeastStepBEnd()
    {
        transform.SendMessageUpwards("OnStepDepart");
    }

    public void BeastWingFlap()
    {
        transform.SendMessageUpwards("OnWingFlap");
    }
}
