/*
 * Plays a freeze on its parent. In Start it centres itself on the parent and scales up from zero
 * to its prefab scale over half a second. Only once that tween completes does each physics step
 * push the parent down by Speed.
 */
using Assets.IOToolkit.Views;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Game.Player.Modes.Behaviours
{
    public class FreezeBehaviour : IoView
    {
        public float Speed = 0.04f;

        private GameObject _parent;
        private bool _visible;

        protected override void Start()
        {
            base.Start();

            _parent = transform.parent.gameObject;
            transform.localPosition = new Vector3();
            var originalScale = transform.localScale;
            transform.localScale = new Vector3();

            transform.DOScale(originalScale, 0.5f).OnComplete(() => _visible = true);
        }

        private void FixedUpdate()
        {
            if (!_visible) return;
            _parent.transform.localPosition += new Vector3(0, -Speed);
        }
    }
}
