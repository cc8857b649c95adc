/*
 * A care-package NPC that swings back and forth while active and, when the player touches it,
 * throws a burst of gold carrots onto the level and resets. Its carrot count starts from the
 * inspector value and grows with the player's CarePackage gyzmo level. Movement and activation
 * come from ClimbingNpcView, with the end point moved well below the screen.
 */
using Assets.IOToolkit.Helpers;
using Assets.Scripts.Controllers;
using Assets.Scripts.Game.Level;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using UnityEngine;

namespace Assets.Scripts.Game.Npcs
{
    public class BasketNpc : ClimbingNpcView
    {
        public GameObject SpriteObj;
        public LevelManager LevelManager;
        public float RotationAbs = 30;
        public float RotationTime = 1;
        public int SpawnCarrots = 3;

        private int _level;
        private IAudioService _audioService;

        protected override void Start()
        {
            base.Start();
            // Replaces the base end point, which is 2.5 camera half-heights up, with one 3
            // half-heights below the origin.
            EndPosition = new Vector2(0, -Camera.main.orthographicSize * 3);

            // Each CarePackage level adds two carrots; level 2 turns the default 3 into 7.
            SpawnCarrots += GetService<PlayerController>().Player.Gyzmos.Get(PlayerGyzmoType.CarePackage, 0) * 2;

            _audioService = this.GetService<IAudioService>();
        }

        public override void ActivateNpc(PlayerBehaviour p)
        {
            base.ActivateNpc(p);
        }

        void Update()
        {
            if (!IsActive)
                return;

            // PingPong moves between 0 and 1 at a rate set by RotationTime, so the sprite swings
            // between -30 and +30 degrees by default.
            SpriteObj.transform.rotation = Quaternion.Euler(0, 0, Mathf.Lerp(-RotationAbs, RotationAbs, Mathf.PingPong(Time.time * RotationTime, 1)));
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag != "Player" || !IsActive)
                return;

            // Carrots are thrown before Restart moves the NPC back, so they start from the point
            // of contact.
            ThrowCarrots();
            Restart();
        }

        private void ThrowCarrots()
        {
            for (var x = 0; x < SpawnCarrots; x++)
            {
                // Carrots are parented to this NPC's parent rather than to the NPC, so they stay
                // put when it resets.
                var carrot = ResourceInstantiator.CreateThrowableCarrot(gameObject.transform.parent.gameObject, CarrotType.Gold);
                carrot.transform.position = transform.position;
                carrot.GetComponent<ThrowableCarrotView>().Configure(Player, LevelManager);
            }

            _audioService.PlaySfx(Sfx.PackageBreak, false);
            Slam.Log.Instance.CaughtNpcBuff(Slam.Data.NpcBuff.CarePackage);
        }
    }
}
