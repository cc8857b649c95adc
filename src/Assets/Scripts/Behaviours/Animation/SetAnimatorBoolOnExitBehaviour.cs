/*
 * When the animator leaves this state, sets the bool parameter named VariableName to true; nothing
 * here sets it back to false.
 */
using UnityEngine;

namespace Assets.Scripts.Behaviours.Animation
{
    public class SetAnimatorBoolOnExitBehaviour : StateMachineBehaviour
    {
        public string VariableName = string.Empty;

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.SetBool(VariableName, true);
            base.OnStateExit(animator, stateInfo, layerIndex);
        }
    }
}
