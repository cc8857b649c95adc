/*
 * Background that keeps looping. On each recycled layer it only measures distance, skipping the
 * parent's layer counting and hiding, and afterwards re-anchors the measuring point.
 */
using Assets.IOToolkit.Game.Background.Parallax;

namespace Assets.Scripts.Game.Background
{
	public class GameLoopVerticalParallaxPhyBackgroundController : GameVerticalParallaxPhyBackgroundController
	{
		protected override void OnLayerBeingRepositioned(ParallaxPhyBackgroundController.BgLayerCompWrapper layer)
		{
			ProcessDistance();
		}

		protected override void OnLayerRepositioned(ParallaxPhyBackgroundController.BgLayerCompWrapper bgLayerCompWrapper)
		{
			base.OnLayerRepositioned(bgLayerCompWrapper);
			ResetDistance();
		}
	}

}
