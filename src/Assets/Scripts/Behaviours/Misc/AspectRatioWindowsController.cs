/*
 * On Awake, derives a reference aspect ratio and its inverse from the inspector width and height,
 * caches the main camera, and records the current screen size.
 */
using Assets.IOToolkit.Views;
using UnityEngine;

namespace Assets.Scripts.Behaviours.Misc
{
    public class AspectRatioWindowsController : IoView
    {
        public float Width = 640;
        public float Height = 1024;
        private float _aspect;
        private float _oldWidth, _oldHeight;
        private Camera _camera;
        private float _heightAspect;

        protected override void Awake()
        {
            base.Awake();
            // With the defaults of 640 and 1024, _aspect is 0.625 and _heightAspect is 1.6. A
            // Height or Width of zero gives infinity in floating point.
            _aspect = Width / Height;
            _heightAspect = Height / Width;
            _camera = Camera.main;
            UpdateSizes();
        }

        private void UpdateSizes()
        {
            _oldWidth = Screen.width;
            _oldHeight = Screen.height;
        }
    }
}
