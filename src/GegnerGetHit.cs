using UnityEngine;

public class GegnerGetHit : StateMachineBehaviour
{

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Clears the hit trigger on entry so one hit does not replay the reaction.
        animator.SetBool("getroffen", false);
        animator.SetBool("gestorben", false);
    }
}
