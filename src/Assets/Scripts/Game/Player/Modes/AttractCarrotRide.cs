using Assets.Scripts.Game.Player.Modes.Behaviours;
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.Game.Player.Modes
{
    /// <summary>
    /// A player ride mode that switches on a carrot-attracting child object, whose collider radius
    /// and sprite scale grow with the ride level, and switches it off again on deactivation.
    /// </summary>
    public class AttractCarrotRide : ExtendedRegularRide
    {
        public float Radius = 6;
        public float LevelStep = 1.5f;

        private AttachAttractToCarrotsBehaviour _behaviour;

        public AttractCarrotRide()
        {
            IsAnimated = false;
        }

        public override void Activate(int level)
        {
            base.Activate(level);

            // Looked up once, inactive children included, because the object is kept disabled
            // between activations.
            _behaviour = _behaviour ?? Player
                .GetComponentInChildren<AttachAttractToCarrotsBehaviour>(true);

            // Level 2 gives a radius of 6 + 1.5 × 2 = 9.
            _behaviour.SetCollider(Radius + (LevelStep * level));
            _behaviour.gameObject.SetActive(true);
            // The sprite scales to level + 1 on both axes, for example 3× at level 2.
            _behaviour.GetComponentInChildren<SpriteRenderer>(true).gameObject.transform.localScale = new Vector3(level + 1,1+level);
        }

        public override void Deactivate()
        {
            base.Deactivate();
            _behaviour.gameObject.SetActive(false);
        }

        public override PlayerRideType RideType
        {
            get { return PlayerRideType.AttractCarrots; }
        }
    }
}
