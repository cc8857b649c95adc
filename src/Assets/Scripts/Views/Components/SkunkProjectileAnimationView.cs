/*
 * Skunk firing point. Start records its local x and z rotation. Fire mirrors them for the chosen
 * facing, triggers the Fire animation and spawns a tracked projectile. StopFiring disables each
 * tracked projectile that still exists.
 */
using System.Collections.Generic;
using Assets.IOToolkit.Views;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Views.Components
{
    public class SkunkProjectileAnimationView : IoView
    {
        private const string AnimatorLabel = "Fire";

        public SpriteRenderer SpriteRenderer;
        public Animator Animator;
        public GameObject Projectile;

        private float _origX;
        private float _origRot;

        private List<SkunkProjectileView> _projs = new List<SkunkProjectileView>();

        protected override void Start()
        {
            base.Start();
            _origX = transform.localPosition.x;
            _origRot = transform.rotation.eulerAngles.z;
        }

        public void Fire(bool flipX)
        {
            SpriteRenderer.flipX = flipX;
            // Mirroring: an original x of .3 and rotation of 20 become -.3 and -20 when flipped.
            transform.localPosition = new Vector3(_origX * (flipX ? -1 : 1), transform.localPosition.y);
            transform.rotation = Quaternion.Euler(0, 0, (flipX ? -1 : 1) * _origRot);
            Animator.SetTrigger(AnimatorLabel);
            // The projectile is placed under the grandparent, not this object, so later mirroring
            // of this object does not move it.
            var go = Instantiate(
                Projectile,
                transform.position,
                transform.rotation,
                transform.parent.parent);
            go.transform.localScale = new Vector3(0.5f, 0.5f);
            go.SetActive(true);
            var proj = go.GetComponent<SkunkProjectileView>();
            proj.SetOrientation(flipX);
            _projs.Add(proj);
        }

        public void StopFiring()
        {
            for (var i = 0; i < _projs.Count; i++)
            {
                // Unity's object truth test skips destroyed projectiles, which stay in the list
                // after Disable destroys them.
                if (_projs[i])
                {
                    _projs[i].Disable();
                }
            }
        }
    }
}
