/*
 * A rainbow-carrot variant that shows the sprite for the player's current daily-mission letter. If
 * the player has already finished the daily mission, it deactivates its whole GameObject, so it
 * never appears.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.Game.Npcs
{
    public class DailyMission : RainbowCarrot
    {
        public SpriteRenderer Renderer;

        protected override void Start()
        {
            base.Start();

            PlayerInformation player = this.GetService<PlayerController>().Player;
            if (player.FinishedDailyMission())
            {
                this.gameObject.SetActive(false);
                return;
            }
            this.Renderer.sprite = ResourceInstantiator.GetDailyMissionSprite(player.CurrDailyLetter);
        }
    }
}
