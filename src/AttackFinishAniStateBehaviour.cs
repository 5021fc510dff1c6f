/*
 * Tells the animated object and its parents that an attack animation state has been left.
 */
using UnityEngine;

public class AttackFinishAniStateBehaviour : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The lowercase message name must match the receiver's method name exactly, because
        // SendMessageUpwards is case-sensitive.
        animator.gameObject.SendMessageUpwards("onFinishAttackAnimation");
    }

    
}
