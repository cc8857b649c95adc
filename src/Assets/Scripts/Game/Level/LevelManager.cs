/*
 * Streams level parts as vertically stacked parallax layers under the player's rigidbody, freezing
 * them whenever the player is not moving. It does not recycle a layer that scrolls off: it spawns
 * a fresh part from the level model for the current ride, swaps it into the same wrapper, and
 * destroys old parts after a short delay. A ride change, seen through the bound CurrentRide
 * property, or a revive disables every part on screen and the next created part. StartGame must
 * supply the player before layers update.
 */
using System.Collections.Generic;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.IOToolkit.Game.Background.Parallax;
using Assets.IOToolkit.Helpers;
using Assets.Scripts.ViewModels;
using Assets.Scripts.Views.Components;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Game.Level
{
    public class LevelManager : VerticalParallaxPhyBackgroundController
    {
        public PlayerBehaviour Player;
        public LevelViewModel LevelViewModel { get; set; }
        public GameViewModel GameViewModel { get; set; }

        private PlayerRideType _lastRide;
        private int _disableNextLayerCount;
        private List<GameObject> _toDestroy = new List<GameObject>();

        /// <summary>
        /// Size at which the oldest queued part is destroyed; with 3, two retired parts stay alive
        /// at any time.
        /// </summary>
        public int MaxLayersPendingDestruction = 3;

        protected override void Awake()
        {
            base.Awake();
            LevelViewModel = GetService<LevelViewModel>();
            GameViewModel = GetService<GameViewModel>();
            Binder.Bind<GameViewModel>(GameViewModel, "CurrentRide", _ => OnRideChanged(GameViewModel.CurrentRide), false);
        }

        public void StartGame(PlayerBehaviour p)
        {
            Player = p;
            Body = p.GetComponent<Rigidbody2D>();
        }

        /// <summary>
        /// A stopped player also resets the layer bodies' velocities, so the level does not drift.
        /// </summary>
        protected override bool CanUpdateLayers()
        {
            if (Player.IsMoving)
            {
                return true;
            }

            ResetLayersBodiesVelocity();
            return false;
        }

        public override ParallaxPhyBackgroundLayer CreateLayer(int index)
        {
            GameObject instance = CreatePart();
            return instance.GetComponent<LevelPartView>();
        }

        protected override void PositionAfter(BgLayerCompWrapper layer, BgLayerCompWrapper toPosition)
        {
            // Stacks parts end to end at x 0. For example, a layer at y 10 with Size 8 puts the
            // next one at y 18.
            toPosition.Instance.gameObject.transform.position = new Vector3(0, layer.Instance.transform.position.y + layer.Instance.Size);
        }

        protected override void OnLayerBeingRepositioned(BgLayerCompWrapper layer)
        {
            // A new part takes the old part's position, and its rigidbody, view and renderer
            // replace the old ones in the same wrapper, so the base class keeps tracking one
            // wrapper per slot.
            var instance = CreateWrapper(GetPartView(CreatePart()));
            instance.Instance.transform.position = layer.Instance.transform.position;
            var go = layer.Instance.gameObject;
            layer.Rigidbody2D = instance.Rigidbody2D;
            layer.Instance = instance.Instance;
            layer.SpriteRenderer = instance.SpriteRenderer;
            _toDestroy.Add(go);
            // Deactivates the part before Destroy, which only takes effect later in the frame.
            if (_toDestroy.Count >= MaxLayersPendingDestruction)
            {
                var first = _toDestroy[0];
                first.SetActive(false);
                Destroy(first);
                _toDestroy.RemoveAt(0);
            }
        }

        GameObject CreatePart()
        {
            // Retries with a new level-model request whenever a part path fails to load, logging
            // each failure.
            while (true)
            {
                var nextPart = LevelViewModel.GetLevelPart(GameViewModel.CurrentRide);
                GameObject instance = ResourceInstantiator.CreateLevelPart(gameObject, nextPart.Path);
                if (instance == null)
                {
                    Debug.LogError("Error loading plat " + nextPart.Path);
                    continue;
                }
                var partView = GetPartView(instance);
                partView.Part = nextPart;

                // Parts created right after a ride change or a revive come out disabled, one per
                // pending count.
                if (_disableNextLayerCount > 0)
                {
                    partView.DisablePart();
                    _disableNextLayerCount--;
                }

                return partView.gameObject;
            }
        }

        public LevelPartView GetPartView(GameObject obj)
        {
            // Accepts the part view either on the root object or on a child.
            return obj.GetComponent<LevelPartView>() ?? obj.GetComponentInChildren<LevelPartView>();
        }

        void OnRideChanged(PlayerRideType currentRide)
        {
            // Layers is still null before the base controller has built them, so early ride
            // changes are ignored.
            if (Layers == null)
                return;

            // Switches on the previous ride, and every case sets the count to 1.
            switch (_lastRide)
            {
                case PlayerRideType.BoostConsumable:
                    _disableNextLayerCount = 1;
                    break;
                case PlayerRideType.SuperBoostConsumable:
                case PlayerRideType.Rocket:
                    _disableNextLayerCount = 1;
                    break;
                default:
                    _disableNextLayerCount = 1;
                    break;
            }

            DeactivateSections();

            _lastRide = currentRide;
        }

        public void DeactivateSections()
        {
            // Covers only the first LayersOnScreen entries, each expected to hold a LevelPartView.
            for (var x = 0; x < LayersOnScreen; x++)
            {
                var layerController = Layers[x].Instance as LevelPartView;
                layerController.DisablePart();
            }
        }

        public void PlayerRevived()
        {
            DeactivateSections();
            _disableNextLayerCount = 1;
        }
    }
}
