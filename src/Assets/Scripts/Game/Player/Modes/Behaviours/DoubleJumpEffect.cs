/*
 * Tints and places a double-jump effect when it starts. The colour comes from the skin of the
 * assigned Player, and the effect is tilted and offset to match the way the player sprite faces.
 * Player must be set before Start runs, which DoubleJumpRide does right after creating the
 * instance.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.Game.Player.Modes.Behaviours
{
    public class DoubleJumpEffect : IoView
    {
        private static int Increment; // no particular reason, just to get some extra randomness

        public PlayerBehaviour Player;
        public SpriteRenderer Sprite;

        public Color DefaultColor;
        public Color NinjaColor;
        public Color RabbitColor;
        public Color FoxColor;
        public Color MagicalColor;
        public Color MaikoColor;
        public Color OfficerColor;
        public Color PandaColor;
        public Color PlushieColor;
        public Color RoboColor;
        public Color WitchColor;
        public Color KnightColor;
        public Color UnknownSkinColor;

        public float XOffset = 0.1f;
        public float YOffset = -0.04f;

        protected override void Start()
        {
            base.Start();

            switch (Player.PlayerViewModel.Player.CurrentSkin)
            {
                case PlayerSkinType.Default: Sprite.color = DefaultColor; break;
                case PlayerSkinType.Ninja: Sprite.color = NinjaColor; break;
                case PlayerSkinType.Rabbit: Sprite.color = RabbitColor; break;
                case PlayerSkinType.Fox: Sprite.color = FoxColor; break;
                case PlayerSkinType.Magical: Sprite.color = MagicalColor; break;
                case PlayerSkinType.Maiko: Sprite.color = MaikoColor; break;
                // Increment is static, so it counts across all instances: the first officer effect
                // (Increment 1) gets OfficerColor, the second (2) gets red, and so on in turn.
                case PlayerSkinType.Officer: Sprite.color = (++Increment) % 2 == 0 ? Color.red : OfficerColor; break;
                case PlayerSkinType.Panda: Sprite.color = PandaColor; break;
                case PlayerSkinType.Plushie: Sprite.color = PlushieColor; break;
                case PlayerSkinType.Robo: Sprite.color = RoboColor; break;
                case PlayerSkinType.Witch: Sprite.color = WitchColor; break;
                case PlayerSkinType.Knight: Sprite.color = KnightColor; break;
                default: Sprite.color = UnknownSkinColor; break;
            }

            // A flipped player sprite mirrors the effect with a 180 degree turn about Y and uses
            // -XOffset instead of +XOffset; both branches add to localPosition rather than set it.
            if (Player.SpriteRenderer.flipX)
            {
                transform.rotation = Quaternion.Euler(0, 180, 300);
                transform.localPosition += new Vector3(-XOffset, YOffset);
            }
            else
            {
                transform.rotation = Quaternion.Euler(0, 0, 300);
                transform.localPosition += new Vector3(XOffset, YOffset);
            }
        }
    }
}
