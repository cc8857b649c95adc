/*
 * Each frame sets the image's alpha to Mathf.PingPong(Time.time * Mult, 1), so with Mult 2 it
 * fades from 0 to 1 in half a second and back.
 */
using Assets.IOToolkit.Helpers;
using Assets.IOToolkit.Views;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Behaviours.Animation
{
    public class AlphaAnimationBehaviour : IoView
    {
        public Image Image;
        public float Mult = 2;

        private void Update()
        {
            Image.color = Image.color.WithAlpha(Mathf.PingPong(Time.time * Mult, 1));
        }
    }
}
