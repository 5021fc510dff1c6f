using UnityEngine;

/// <summary>
/// Fires HitTarget once per state play when the attack curve passes 0.9.
/// </summary>
public class Attack1StateBehaviour : StateMachineBehaviour
{
    public AnimationCurve attackCurve;

    GameObject parentObject;

    float elapsedTime;

    bool isCommandPlayEffect;
    

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Assumes the animator has a parent; its object receives HitTarget.
        parentObject = animator.gameObject.transform.parent.gameObject;
        
        elapsedTime += Time.deltaTime;
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Latched after firing so the hit is sent only once per play.
        if (isCommandPlayEffect) return;

        
        elapsedTime += Time.deltaTime;
        // Normalized by clip length; example: 0.3 seconds into a 0.6 second clip evaluates the
        // curve at 0.5.
        float per = attackCurve.Evaluate(elapsedTime/stateInfo.length);

        if(per > 0.9f)
        {
            isCommandPlayEffect = true;
            parentObject.SendMessage("HitTarget");
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Reset on exit, because the same behaviour instance is reused for the next play.
        elapsedTime = 0f;
        isCommandPlayEffect = false;
    }

    
}
