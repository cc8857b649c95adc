/*
 * Contract for a ride mode: it is bound to a player and a 2D rigidbody, activated at a level,
 * driven each frame and each physics step, and handed collisions.
 */
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.Game.Player.Modes
{
    public interface IPlayerRide
    {
        PlayerBehaviour Player { get; set; }
        Rigidbody2D Body { get; set; }
        PlayerRideType RideType { get; }
        bool IsAnimated { get; }
        bool PlaysSoundOnCollision { get; }
        bool JumpOnDeactivated { get; }
        float DurationRemainingPercentage { get; }

        void Activate(int level);
        void Deactivate();
        void Update();
        void FixedUpdate();
        bool OnTriggerCollision(GameObject go);
        bool OnCollision(GameObject obj);
    }
}
