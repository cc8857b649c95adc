/*
 * Runs an endless scrolling background from a ring of LayersOnScreen layers. Start creates each
 * layer through the subclass, wraps it with its Rigidbody2D and SpriteRenderer, places the first
 * at InitialPosition and places each later one after its predecessor. Every physics step, the
 * layer bodies get one shared velocity derived from Body. When the layer at CurrentLayer leaves
 * the screen, it is moved after the newest layer and CurrentLayer advances, with hooks called
 * before and after the move. The vertical variant scrolls against Body's vertical velocity scaled
 * by RelativeSpeed and stacks the layers upward by their height.
 */
using Assets.IOToolkit.Views;
using UnityEngine;

namespace Assets.IOToolkit.Game.Background.Parallax
{
    public abstract class ParallaxPhyBackgroundController : IoView
    {
        public class BgLayerCompWrapper
        {
            public ParallaxPhyBackgroundLayer Instance;
            public Rigidbody2D Rigidbody2D;
            public SpriteRenderer SpriteRenderer;
        }

        public int LayersOnScreen;
        public Vector3 InitialPosition;
        public float RelativeSpeed;
        public Rigidbody2D Body;

        protected BgLayerCompWrapper[] Layers { get; private set; }
        /// <summary>
        /// Index of the oldest layer in the ring, the next one expected to leave the screen.
        /// </summary>
        protected int CurrentLayer { get; private set; }

        protected override void Start()
        {
            base.Start();
            Layers = new BgLayerCompWrapper[LayersOnScreen];
            for (var i = 0; i < LayersOnScreen; i++)
            {
                var layer = CreateLayer(i);
                layer.Initialize();
                Layers[i] = CreateWrapper(layer);
                if (i == 0)
                {
                    layer.transform.position = InitialPosition;
                }
                else
                {
                    PositionAfter(Layers[i - 1], Layers[i]);
                }
            }
        }

        public abstract ParallaxPhyBackgroundLayer CreateLayer(int index);

        protected abstract bool CanUpdateLayers();

        protected abstract Vector2 GetLayerVelocity();

        protected abstract void PositionAfter(BgLayerCompWrapper layer, Vector3 position, float size);

        protected virtual void PositionAfter(BgLayerCompWrapper layer, BgLayerCompWrapper toPosition)
        {
            // Places toPosition at the reference layer's position offset by that layer's Size; the
            // first argument is the layer already in place.
            PositionAfter(toPosition, layer.Instance.transform.position, layer.Instance.Size);
        }

        protected virtual BgLayerCompWrapper CreateWrapper(ParallaxPhyBackgroundLayer layer)
        {
            return new BgLayerCompWrapper
            {
                Instance = layer,
                Rigidbody2D = layer.GetComponent<Rigidbody2D>(),
                SpriteRenderer = layer.GetComponent<SpriteRenderer>()
            };
        }

        protected virtual void OnLayerBeingRepositioned(BgLayerCompWrapper layer)
        {
        }

        protected virtual void OnLayerRepositioned(BgLayerCompWrapper layer)
        {
        }

        protected void ResetLayersBodiesVelocity()
        {
            foreach (var layer in Layers)
            {
                layer.Rigidbody2D.velocity = Vector2.zero;
            }
        }

        public GameObject GetNextLayer()
        {
            // Returns the layer that becomes the oldest after the current one recycles; for
            // example, with 3 layers and CurrentLayer 2 this is index 0.
            return Layers[(CurrentLayer + 1) % LayersOnScreen].Instance.gameObject;
        }

        protected void FixedUpdate()
        {
            // Velocities are set only while Body exists and the subclass allows it; the recycling
            // below runs either way.
            if (Body != null && CanUpdateLayers())
            {
                var velocity = GetLayerVelocity();
                foreach (var layer in Layers)
                {
                    layer.Rigidbody2D.velocity = velocity;
                }
            }

            var lowest = Layers[CurrentLayer];
            if (!lowest.Instance.IsOutOfScreen())
            {
                return;
            }

            OnLayerBeingRepositioned(lowest);
            // The index before CurrentLayer is the newest layer; with 3 layers and CurrentLayer 0
            // it is index 2, so layer 0 goes after layer 2. At most one layer recycles per physics
            // step.
            PositionAfter(Layers[(CurrentLayer + LayersOnScreen - 1) % LayersOnScreen], lowest);
            CurrentLayer = (CurrentLayer + 1) % LayersOnScreen;
            OnLayerRepositioned(lowest);
        }
    }

    public abstract class VerticalParallaxPhyBackgroundController : ParallaxPhyBackgroundController
    {
        protected override Vector2 GetLayerVelocity()
        {
            // Scrolls against the body's vertical motion; for example, velocity.y 5 with
            // RelativeSpeed 0.5 gives layers a velocity of -2.5.
            return new Vector2(0, -Body.velocity.y * RelativeSpeed);
        }

        protected override void PositionAfter(BgLayerCompWrapper layer, Vector3 position, float size)
        {
            var current = layer.Instance.transform.position;
            // Keeps x and z and sets y to the reference layer's y plus its height, stacking this
            // layer directly above it.
            layer.Instance.transform.position = new Vector3(current.x, position.y + size, current.z);
        }
    }
}
