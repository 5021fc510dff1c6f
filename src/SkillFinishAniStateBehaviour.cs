/*
 * Tells the animated object and its parents that a skill animation state has been left.
 */
using UnityEngine;

public class SkillFinishAniStateBehaviour : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.SendMessageUpwards("OnFinishSkillAnimation");
    }

    
}
