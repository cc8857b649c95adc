/*
 * Flips an object's local rotation around X between -90 degrees and zero using DOTween tweens.
 * Each tween first snaps to its start angle. The instance methods use the Time field, and
 * AnimateOut(afterAnim) adds a completion callback. SetUpdate(true) runs the tweens on unscaled
 * time, so they still play while Time.timeScale is zero.
 */
using Assets.IOToolkit.Views;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Behaviours.Animation
{
    public class XRotationAnimationBehaviour : IoView
    {
        public float Time = 0.2f;

        public bool TestIn;
        public bool TestOut;

        public Tweener AnimateIn()
        {
            return AnimateIn(gameObject, Time);
        }

        public Tweener AnimateOut()
        {
            return AnimateOut(gameObject, Time);
        }

        public static Tweener AnimateIn(GameObject o, float time = 0.2f)
        {
            var rectTransform = o.transform;
            // Setting the start angle first means the tween always begins fully rotated away, even
            // if it is called mid-animation.
            rectTransform.localRotation = Quaternion.Euler(new Vector3(-90, 0, 0));
            return rectTransform.DOLocalRotate(Vector3.zero, time).SetUpdate(true);
        }

        public static Tweener AnimateOut(GameObject o, float time = 0.2f)
        {
            var rectTransform = o.transform;
            rectTransform.localRotation = Quaternion.identity;
            return rectTransform.DOLocalRotate(new Vector3(-90, 0, 0), time).SetUpdate(true);
        }

        public Tweener AnimateOut(TweenCallback afterAnim)
        {
            return AnimateOut().OnComplete(afterAnim);
        }
    }
}
