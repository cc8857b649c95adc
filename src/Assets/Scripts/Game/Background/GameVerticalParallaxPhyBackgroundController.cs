/*
 * Vertical parallax background that plays a finite run of ScenarioMaxLayers layers and measures
 * how far it has scrolled. Each recycled layer either gets the next numbered sprite through
 * InitLayer or, once the run is used up, is hidden. When as many layers are hidden as fit on
 * screen, IsActive turns false. Distance grows with the current layer's downward movement each
 * fixed step. Layers only move while CanMove is set and the player is moving.
 */
using Assets.IOToolkit.Game.Background.Parallax;
using UnityEngine;

namespace Assets.Scripts.Game.Background
{
	public class GameVerticalParallaxPhyBackgroundController : VerticalParallaxPhyBackgroundController
	{
		public PlayerBehaviour Player;
		public BackgroundType Type;
		public float Distance;
		public bool SyncWithPrevious;
		public int ScenarioMaxLayers = -1;
		public bool CanMove = true;

		private Vector3 _lastPosition;
		public int CurrLayer;
		public int LayerOnScreenIdx;
		private int _hiddenLayers;

		public bool IsActive => _hiddenLayers != LayersOnScreen;

		protected override void Start()
		{
			base.Start();
			_lastPosition = InitialPosition;
		}

		/// <summary>
		/// Stacks each layer after the one before it, starting after the given position and size.
		/// </summary>
		public void Sync(Vector3 position, float size)
		{
			PositionAfter(Layers[0], position, size);
			for (int i = 1; i < Layers.Length; i++)
			{
				var previousLayer = Layers[i - 1].Instance;
				PositionAfter(Layers[i], previousLayer.gameObject.transform.position, previousLayer.Size);				
			}
			CanMove = true;
		}

		protected override bool CanUpdateLayers()
		{
			if (!CanMove)
				return false;
			if (Player.IsMoving)
				return true;

			for (int i = 0; i < LayersOnScreen; i++)
			{
				Layers[i].Rigidbody2D.velocity = Vector2.zero;
			}
			return false;
		}

		public override ParallaxPhyBackgroundLayer CreateLayer(int index)
		{
			var o = ResourceInstantiator.CreateBackgroundLayer(gameObject);
			var layer = o.GetComponent<GameVerticalParallaxPhyBackgroundLayer>();
			InitLayer(layer);
			return layer;
		}

		protected override void OnLayerBeingRepositioned(ParallaxPhyBackgroundController.BgLayerCompWrapper layer)
		{
			base.OnLayerBeingRepositioned(layer);

			LayerOnScreenIdx++;
			ProcessDistance();
			_lastPosition = Layers[(CurrentLayer + 1) % LayersOnScreen].Instance.transform.position;

			// Past the end of the run, the layer is hidden and counted instead of being reused.
			if (CurrLayer >= ScenarioMaxLayers)
			{
				_hiddenLayers++;
				layer.Instance.gameObject.SetActive(false);
			}
			else
			{
				InitLayer(layer.Instance as GameVerticalParallaxPhyBackgroundLayer);
			}
		}

		private void InitLayer(GameVerticalParallaxPhyBackgroundLayer gameLayer)
		{
			gameLayer.Type = Type;
			// Layers are named by their running number, so sprites are looked up as 0, 1, 2 and so
			// on.
			gameLayer.LayerName = CurrLayer.ToString();
			CurrLayer++;
			gameLayer.Initialize();
		}


		protected new void FixedUpdate()
		{
			base.FixedUpdate();
			ProcessDistance();
		}

		protected void ProcessDistance()
		{
			var position = Layers[CurrentLayer].Instance.transform.position;
			var diff = _lastPosition - position;
			// Downward movement adds: going from y 2 to 1.5 adds 0.5.
			Distance += diff.y;
			_lastPosition = position;
		}

		protected void ResetDistance()
		{
			_lastPosition = Layers[CurrentLayer].Instance.transform.position;
		}

		public ParallaxPhyBackgroundLayer GetCurrentLayerOnScreen()
		{
			return Layers[CurrentLayer].Instance;
		}

		public bool IsLastLayerOnScreen()
		{
			// With ScenarioMaxLayers 10 this is true from LayerOnScreenIdx 9 on; IsNextLayerLast
			// is true only at 8.
			return LayerOnScreenIdx >= ScenarioMaxLayers - 1;
		}

		public bool IsNextLayerLast()
		{
			return LayerOnScreenIdx == ScenarioMaxLayers - 2;
		}
	}
}
