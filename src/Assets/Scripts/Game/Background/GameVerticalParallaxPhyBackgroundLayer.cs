/*
 * Background layer whose sprite is looked up from Type and LayerName, which must be set before
 * Initialize runs.
 */
using Assets.IOToolkit.Game.Background.Parallax;
using UnityEngine;

namespace Assets.Scripts.Game.Background
{
	public class GameVerticalParallaxPhyBackgroundLayer : VerticalParallaxPhyBackgroundLayer
	{
		public BackgroundType Type { get; set; }
		public string LayerName { get; set; }

		public override void Initialize()
		{
			GetComponent<SpriteRenderer>().sprite = ResourceInstantiator.GetBackgroundLayerSprite(Type, LayerName);
			base.Initialize();
		}
	}
}
