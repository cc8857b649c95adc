/*
 * Shorthand for the Y-rotation in and out animations with a default of 0.2 seconds, returning the
 * DOTween tweener so callers can chain on it.
 */
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Behaviours.Animation
{
    public static class AnimationExtensions
    {
        public static Tweener AnimateIn(this GameObject o, float time = 0.2f)
        {
            return YRotationAnimationBehaviour.AnimateIn(o, time);
        }

        public static Tweener AnimateOut(this GameObject o, float time = 0.2f)
        {
            return YRotationAnimationBehaviour.AnimateOut(o, time);
        }
    }
}
