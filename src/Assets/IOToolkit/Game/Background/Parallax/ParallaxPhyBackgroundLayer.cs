/*
 * Defines a background layer's size and off-screen test. The vertical layer uses its sprite's
 * height and counts as off-screen once it sinks below a bound set by the main camera's
 * orthographic size.
 */
using Assets.IOToolkit.Views;
using UnityEngine;

namespace Assets.IOToolkit.Game.Background.Parallax
{
    public abstract class ParallaxPhyBackgroundLayer : IoView
    {
        public abstract float Size { get; }

        public virtual void Initialize()
        {
        }

        public abstract bool IsOutOfScreen();
    }

    public class VerticalParallaxPhyBackgroundLayer : ParallaxPhyBackgroundLayer
    {
        public override float Size
        {
            get { return GetComponent<SpriteRenderer>().bounds.size.y; }
        }

        public override bool IsOutOfScreen()
        {
            // For example, with orthographicSize 5 and sprite height 2, the layer is off-screen
            // when y is below -7; the test ignores the camera's own position.
            return transform.position.y < -Camera.main.orthographicSize - Size;
        }
    }
}
