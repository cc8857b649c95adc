/*
 * Wall segment with matching left and right sprites, counted as off screen once it falls a full
 * segment below the bottom edge of the view.
 */
using Assets.IOToolkit.Game.Background.Parallax;
using UnityEngine;

namespace Assets.Scripts.Game.Background
{
	public class WallLayerView : ParallaxPhyBackgroundLayer
	{
		public SpriteRenderer Right, Left;

		private float _yToBeOutOfScreen;
		private float _size = -1;
		public override float Size
		{
			get
			{
				// -1 marks a height not yet read from the right sprite's bounds.
				return  _size != -1 ? _size : (_size = Right.bounds.size.y);
			}
		}

		public override void Initialize()
		{
			_yToBeOutOfScreen = -Camera.main.orthographicSize - Size;
		}

		public override bool IsOutOfScreen()
		{
			return transform.position.y < _yToBeOutOfScreen;
		}

		public void ChangeBackgroundTo(string backgroundSpriteName)
		{
			// Skips the lookup when the sprite already has that name.
			if (backgroundSpriteName == Right.sprite.name)
				return;

			name = backgroundSpriteName;

			var sprite = ResourceInstantiator.GetBackgroundWallSprite(backgroundSpriteName);

			Right.sprite = Left.sprite = sprite;
		}
	}
}
