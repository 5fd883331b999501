using UnityEngine;

/// <summary>
/// Spawns the heart near the end of the death animation, once per entry into the state.
/// </summary>
public class GegnerDeath : StateMachineBehaviour
{
    bool fall1;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        fall1 = true;
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        
        // 0.9 of normalized time lets the drop appear just before the clip ends.
        if (stateInfo.normalizedTime > 0.9f && fall1)
        {
            fall1 = false;
            animator.gameObject.GetComponent<Gegner>().SpawnHerz();
        }
        
    }
}
