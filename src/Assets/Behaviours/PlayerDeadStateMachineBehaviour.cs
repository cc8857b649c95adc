/*
 * Animator state hook for the death state: entering it disables the player's collider, and leaving
 * it calls ReportDeath on the PlayerBehaviour in the parent object.
 */
using UnityEngine;

namespace Assets
{
    public class PlayerDeadStateMachineBehaviour : StateMachineBehaviour
    {
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.gameObject.GetComponent<Collider2D>().enabled = false;
        }

        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.gameObject.transform.parent.GetComponent<PlayerBehaviour>().ReportDeath();
        }
    }
}
