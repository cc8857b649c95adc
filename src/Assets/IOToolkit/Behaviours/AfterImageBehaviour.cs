/*
 * Leaves a fading trail of sprite copies behind the object while IsTrailEnabled is set. Every
 * FramesBetweenImages frames, Update clones the child SpriteRenderer's sprite, position, scale and
 * flip into a new GameObject, tints it with ImageColor and starts a DOTween fade to zero alpha
 * over FadeTime. When the tween completes, it removes the copy from _images and destroys it.
 * Deactivate instead kills every pending tween and destroys the copies at once.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.IOToolkit.Helpers;
using Assets.IOToolkit.Views;
using DG.Tweening;
using UnityEngine;

namespace Assets.IOToolkit.Behaviours
{
    public class AfterImageBehaviour : IoView
    {
        public int FramesBetweenImages = 4;
        public float FadeTime = 0.3f;
        public Color ImageColor = new Color(1, 1, 1, 0.5f);

        /// <summary>
        /// Maps each live copy to its fade tween, so Deactivate can kill the tween before
        /// destroying the object.
        /// </summary>
        private readonly Dictionary<GameObject, Tween> _images = new Dictionary<GameObject, Tween>();
        private SpriteRenderer _renderer;
        private Rigidbody2D _body;
        private int _frames;

        public bool IsTrailEnabled { get; set; }
        public bool AttachToRigidbody { get; set; }

        protected override void Start()
        {
            base.Start();
            _renderer = GetComponentInChildren<SpriteRenderer>();
            _body = GetComponent<Rigidbody2D>();
        }

        private void Update()
        {
            if (AttachToRigidbody)
            {
                // Moves every copy by the negative of the body's vertical travel this frame; for
                // example, velocity.y 10 at deltaTime 0.02 shifts the copies down by 0.2.
                var offset = new Vector3(0, -_body.velocity.y * Time.deltaTime);
                foreach (var image in _images.Keys)
                {
                    image.transform.position += offset;
                }
            }

            // Short-circuiting means _frames only advances while the trail is enabled; with
            // FramesBetweenImages 4, copies appear on frames 4, 8, 12. The value must be above
            // zero for the integer modulo.
            if (IsTrailEnabled && ++_frames % FramesBetweenImages == 0)
            {
                LeaveImage();
            }
        }

        private void LeaveImage()
        {
            var image = new GameObject("AfterImage");
            image.transform.position = _renderer.transform.position;
            image.transform.localScale = _renderer.transform.localScale;
            var copy = image.AddComponent<SpriteRenderer>();
            copy.sprite = _renderer.sprite;
            copy.flipX = _renderer.flipX;
            copy.color = ImageColor;
            _images.Add(image, copy.DOColor(ImageColor.WithAlpha(0), FadeTime).OnComplete(() =>
            {
                _images.Remove(image);
                Destroy(image);
            }));
        }

        public void Deactivate()
        {
            IsTrailEnabled = false;
            // Kills each tween before its completion callback runs, then destroys its copy; the
            // Clear below drops the stale entries.
            foreach (var image in _images.ToList())
            {
                image.Value.Kill();
                Destroy(image.Key);
            }

            _images.Clear();
        }
    }
}
