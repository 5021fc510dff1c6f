/*
 * Forwards the end of an animator state to the animated object, tagged with the pawn state set on
 * this behaviour in the Inspector.
 */
using UnityEngine;

public class AniStateBehaviour : StateMachineBehaviour
{
    public ePawnState StateType;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Exiting the state sends StateType to every component on the animator's object that
        // defines OnFinishAniState.
        animator.gameObject.SendMessage("OnFinishAniState", StateType);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }
}
