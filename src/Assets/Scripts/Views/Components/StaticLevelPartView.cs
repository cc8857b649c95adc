/*
 * Tracks whether its parent level part has come into view and destroys itself once the parent is
 * gone. Each frame, a disabled parent clears IsOnScreen; otherwise IsOnScreen turns true once the
 * parent's Y drops below the camera's orthographic size, and stays true until the parent is
 * disabled.
 */
using Assets.IOToolkit.Views;
using UnityEngine;

namespace Assets.Scripts.Views.Components
{
    public class StaticLevelPartView : IoView
    {
        public bool IsOnScreen { get; set; }
        public LevelPartView Parent;
        private float _isOnScreenY;

        protected override void Start()
        {
            base.Start();
            _isOnScreenY = Camera.main.orthographicSize;
        }

        private void Update()
        {
            if (!Parent)
            {
                // Unity's bool check on Parent is false for an unassigned or destroyed object
                // alike.
                Destroy(gameObject);
                return;
            }

            if (Parent.WasDisabled)
            {
                IsOnScreen = false;
            }
            else if (Parent.transform.position.y < _isOnScreenY)
            {
                IsOnScreen = true;
            }
        }
    }
}
