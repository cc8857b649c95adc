/*
 * Scrolls the side walls alongside the backgrounds and picks each recycled wall's sprite from
 * BackgroundSpriteNames. StartGame must run first to set the player and body. The sprite index
 * advances while the active background is one layer short of its last, so the walls change with
 * the scenery; otherwise the current name is reused.
 */
using Assets.IOToolkit.Game.Background.Parallax;
using Assets.IOToolkit.Services;
using UnityEngine;

namespace Assets.Scripts.Game.Background
{
	public class WallsManager : VerticalParallaxPhyBackgroundController
	{
		public PlayerBehaviour Player;
		public BackgroundManager BackgroundManager;
		public string[] BackgroundSpriteNames;

		public int CurrWallIdx;

		protected override bool CanUpdateLayers()
		{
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
			var wallObj = ResourceInstantiator.CreateBackgroundWall(gameObject);
			return wallObj.GetComponent<WallLayerView>();
		}

		protected override void OnLayerRepositioned(ParallaxPhyBackgroundController.BgLayerCompWrapper bgLayerCompWrapper)
		{
			var wall = bgLayerCompWrapper.Instance as WallLayerView;
			base.OnLayerRepositioned(bgLayerCompWrapper);
			// The index never passes the last name, which keeps being used once the list runs out.
			if (BackgroundManager.ActiveBackground.IsNextLayerLast() && CurrWallIdx + 1 < BackgroundSpriteNames.Length)
			{
				CurrWallIdx++;
				wall.ChangeBackgroundTo(BackgroundSpriteNames[CurrWallIdx]);
			}
			else
			{
				wall.ChangeBackgroundTo(BackgroundSpriteNames[CurrWallIdx]);
			}
		}

		public void StartGame(PlayerBehaviour p)
		{
			Player = p;
			Body = p.GetComponent<Rigidbody2D>();
		}

		protected override ParallaxPhyBackgroundController.BgLayerCompWrapper CreateWrapper(ParallaxPhyBackgroundLayer layer)
		{
			// Takes the first SpriteRenderer found on the wall or its children.
			return new ParallaxPhyBackgroundController.BgLayerCompWrapper
			{
				Instance = layer,
				Rigidbody2D = layer.GetComponent<Rigidbody2D>(),
				SpriteRenderer = layer.GetComponentInChildren<SpriteRenderer>()
			};
		}
	}

}
