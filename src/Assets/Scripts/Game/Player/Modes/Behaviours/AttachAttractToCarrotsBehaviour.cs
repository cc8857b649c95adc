/*
 * When a collider tagged Carrots enters this object's trigger, the carrot starts chasing this
 * object's parent at AttractSpeed, and a FollowBehaviour is added to the carrot if it has none.
 * SetCollider changes how far the pull reaches by resizing the CircleCollider2D this object must
 * carry.
 */
using Assets.IOToolkit.Behaviours;
using Assets.IOToolkit.Helpers;
using Assets.IOToolkit.Views;
using UnityEngine;

namespace Assets.Scripts.Game.Player.Modes.Behaviours
{
    public class AttachAttractToCarrotsBehaviour : IoView
    {
        public float AttractSpeed = 7;

        private GameObject _parent;

        protected override void Start()
        {
            base.Start();

            _parent = gameObject.transform.parent.gameObject;
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag == "Carrots")
            {
                var follow = other.gameObject.GetOrAddComponent<FollowBehaviour>();
                follow.ToFollow = _parent;

                follow.Speed = AttractSpeed;
            }
        }

        public void SetCollider(float radius)
        {
            GetComponent<CircleCollider2D>().radius = radius;
        }
    }
}
