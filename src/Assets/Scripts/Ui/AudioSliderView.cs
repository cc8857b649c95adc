/*
 * Binds a slider to the player's sound effect or music volume setting, chosen by IsSfx, and asks
 * the audio service to reapply settings on each change.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using UnityEngine.UI;

namespace Assets.Scripts.Ui
{
	public class AudioSliderView : IoView<IAudioService>
	{
		public Slider Slider;
		public bool IsSfx;

		private AudioVolume _current;

		protected override void Start()
		{
			base.Start();

			var player = GetService<PlayerController>().Player;

			_current = IsSfx ? player.Sfx : player.BackgroundMusic;

			// A muted setting shows as zero whatever volume is stored.
			Slider.value = _current.IsActive ? _current.Volume : 0;
		}

		public void OnSliderChanged()
		{
			_current.Volume = Slider.value;
			// Dragging to zero mutes; any other value unmutes.
			_current.IsActive = _current.Volume != 0;
			DataContext.UpdateSoundEffects();
		}
	}
}
