/*
 * Projectile that moves each frame by Speed along its own right axis, or against it when flipped.
 * Disable turns off the collider and shrinks it to zero over one second before destroying it.
 */
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Views.Components
{
    public class SkunkProjectileView : EnemyView
    {
        public float Speed = 0.04f;

        public SkunkProjectileView()
        {
            EnemyType = EnemyType.SkunkProjectile;
        }

        private bool _flipX;

        private void Update()
        {
            // Movement is per Update call and is not scaled by frame time.
            transform.position += (_flipX ? -transform.right : transform.right) * Speed;
        }

        public void SetOrientation(bool flipX)
        {
            GetComponent<SpriteRenderer>().flipX = flipX;
            _flipX = flipX;
        }

        public void Disable()
        {
            // The collider goes off first, so the shrinking projectile can no longer hit anything.
            GetComponent<Collider2D>().enabled = false;

            transform.DOScale(new Vector3(), 1f).OnComplete(() => { Destroy(gameObject); });
        }
    }
}
