/*
 * Enemy item that also sets the animator's IsInactive flag when deactivated; its enemy type
 * defaults to Regular.
 */
using UnityEngine;

namespace Assets.Scripts.Views.Components
{
    public class EnemyView : DisableableItemView
    {
        public const string AnimatorInactiveBoolParamName = "IsInactive";
        public EnemyType EnemyType { get; set; } = EnemyType.Regular;
        public override void Deactivate()
        {
            base.Deactivate();
            Animator animator = GetComponent<Animator>();
            // The Animator is optional; without one only the base deactivation runs.
            if (animator != null)
            {
                animator.SetBool(AnimatorInactiveBoolParamName, true);
            }
        }
    }
}
