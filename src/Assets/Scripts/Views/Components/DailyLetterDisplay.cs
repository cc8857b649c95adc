/*
 * One daily letter slot: Show turns on the filled image and returns its x-rotation tween, so
 * callers can chain it or wait on it.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.Behaviours.Animation;
using DG.Tweening;
using UnityEngine.UI;

namespace Assets.Scripts.Views.Components
{
    public class DailyLetterDisplay : IoView
    {
        public Image Outline;
        public Image Full;
        public Tweener Show()
        {
            Full.gameObject.SetActive(true);
            return XRotationAnimationBehaviour.AnimateIn(Full.gameObject);
        }
    }
}
