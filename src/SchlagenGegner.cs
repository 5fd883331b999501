using UnityEngine;

/// <summary>
/// Drives the enemy's swing: weapon collider on mid-swing, off when the state exits.
/// </summary>
public class SchlagenGegner : StateMachineBehaviour
{
    bool sperre;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Clears the attack request at swing start so FixedUpdate does not queue another.
        animator.gameObject.GetComponent<Gegner>().SchlagAnfang();
        sperre = false;
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        
        // The collider turns on only after 35 % of the clip, so windup frames cannot hit.
        if (stateInfo.normalizedTime > 0.35f && !sperre)
        {
            sperre = true;
            animator.gameObject.GetComponent<Gegner>().ColOn();
        }
        
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // On exit the collider always turns off, even when the swing is interrupted.
        animator.gameObject.GetComponent<Gegner>().SchlagEnde();
        animator.gameObject.GetComponent<Gegner>().ColOff();
    }
}
