/*
 * Hawk enemy that moves down by Speed in local space on every physics step. A Speed of 0 holds it
 * in place.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using UnityEngine;

namespace Assets.Scripts.Views.Components
{
    public class HawkView : EnemyView
    {
        public float Speed = 1;

        protected override void Start()
        {
            base.Start();
        }

        private void FixedUpdate()
        {
            transform.localPosition -= new Vector3(0, Speed);
        }
    }
}
