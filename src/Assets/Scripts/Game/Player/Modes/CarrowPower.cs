/*
 * A timed ride that survives enemy hits and turns each non-laser enemy it touches into a diamond
 * carrot thrown from the player. The level passed to Activate lengthens the timer.
 */
using Assets.Scripts.Game.Npcs;
using Assets.Scripts.Game.Player.Modes.Consumables;
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.Game.Player.Modes
{
    public class CarrowPower : ExtendedRegularRide
    {
        private bool _started;
        private int _level;

        private const float RideTime = 10;
        private const float TimePerLevel = 5f;

        public CarrowPower()
        {
            IsAnimated = true;
        }

        public override void Activate(int level)
        {
            base.Activate(level);

            _level = level;
            _started = false;
        }

        public override void Update()
        {
            base.Update();

            if (_started)
            {
                return;
            }

            // The end time is set again each frame until the body gains vertical speed, so the
            // countdown starts when the player first moves; level 2 gives 10 + 2 × 5 = 20 seconds.
            SetEndTime(RideTime + _level * TimePerLevel);
            _started = Body.velocity.y != 0;
        }

        public override PlayerRideType RideType
        {
            get { return PlayerRideType.CarrotPower; }
        }

        protected override string GetAnimatorVariable()
        {
            return "CarrotPower";
        }

        public override bool RideIsAliveAfterCollision()
        {
            return true;
        }

        public override bool OnTriggerCollision(GameObject go)
        {
            var result = base.OnTriggerCollision(go);
            // The base handling (laser halt, item deactivation) runs first; the carrot is created
            // under the enemy's parent, placed at the player, and configured with the player and
            // the level manager.
            if (go.tag == "Enemies" && !go.name.ToLower().Contains("laser"))
            {
                var carrot = ResourceInstantiator.CreateDiamondCarrot(go.transform.parent.gameObject);
                carrot.transform.position = Player.transform.position;
                carrot.GetComponent<ThrowableCarrotView>().Configure(Player, Player.GameController.LevelManager);
            }

            return result;
        }
    }
}
