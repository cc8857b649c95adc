/*
 * A timed ride that survives enemy hits. It freezes each non-laser enemy it touches with an effect
 * and a sound, and it lands with heavier gravity. Its length grows with the level and is counted
 * from when the player first moves vertically.
 */
using Assets.Scripts.Game.Laser;
using Assets.Scripts.Game.Npcs;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.Views.Components;
using UnityEngine;

namespace Assets.Scripts.Game.Player.Modes
{
    public class IceBunnyRide : ExtendedRegularRide
    {
        private bool _started;
        private int _level;

        private const float RideTime = 7;
        private const float TimePerLevel = 3f;
        private const float TotalBlinkTime = 4;

        public IceBunnyRide()
        {
            IsAnimated = true;
        }

        public override PlayerRideType RideType
        {
            get { return PlayerRideType.Ice; }
        }

        public override void Activate(int level)
        {
            base.Activate(level);

            _level = level;
            _started = false;
        }

        public override void Deactivate()
        {
            base.Deactivate();
        }

        public override void Update()
        {
            base.Update();

            if (_started)
            {
                return;
            }

            // Set again each frame until vertical speed appears; level 2 gives 7 + 2 × 3 = 13
            // seconds.
            SetEndTime(RideTime + _level * TimePerLevel);
            _started = Body.velocity.y != 0;
        }

        protected override string GetAnimatorVariable()
        {
            return "Ice";
        }

        public override bool RideIsAliveAfterCollision()
        {
            return true;
        }

        protected override void SetJump(bool value)
        {
            base.SetJump(value);
            // Runs after the base landing has set gravity to 1, so the 1.9 set here is the value
            // that stays.
            if (!IsJumping)
            {
                Body.gravityScale = 1.9f;
            }
        }

        public override bool OnTriggerCollision(GameObject go)
        {
            var result = base.OnTriggerCollision(go);
            // PlaysSoundOnCollision reflects only the latest trigger: true after freezing an
            // enemy, false after anything else.
            if (go.tag == "Enemies" && !go.name.ToLower().Contains("laser"))
            {
                ResourceInstantiator.SetFreezeEffect(go);
                Player.AudioService.PlaySfx(Sfx.Freeze);
                PlaysSoundOnCollision = true;
            }
            else
            {
                PlaysSoundOnCollision = false;
            }

            return result;
        }
    }
}
