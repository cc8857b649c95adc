/*
 * A climbing NPC that throws one rotten carrot at the level when it first rises above the player's
 * height. ActivateNpc re-arms the throw and flips the sprite when the NPC starts on the right side
 * of the screen.
 */
using Assets.Scripts.Game.Level;
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.Game.Npcs
{
    public class RottenCarrotNpc : ClimbingNpcView
    {
        public GameController GameController;
        private bool _isCarrotThrowed;
        public LevelManager LevelManager;

        private void Update()
        {
            if (_isCarrotThrowed || GameController.Player == null)
                return;

            var player = GameController.Player;
            // The throw flag means only one carrot is thrown per activation.
            if (transform.position.y > player.transform.position.y)
            {
                _isCarrotThrowed = true;
                ThrowCarrot();
            }
        }

        public override void ActivateNpc(PlayerBehaviour p)
        {
            base.ActivateNpc(p);
            _isCarrotThrowed = false;
            GetComponent<SpriteRenderer>().flipX = transform.position.x > 0;
        }

        void ThrowCarrot()
        {
            var carrot = ResourceInstantiator.CreateThrowableCarrot(this.gameObject.transform.parent.gameObject, CarrotType.Rotten);
            carrot.transform.position = transform.position;
            carrot.GetComponent<ThrowableCarrotView>().Configure(GameController.Player, LevelManager);
        }
    }
}
