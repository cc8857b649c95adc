/*
 * On/off button for either sound effects or music, chosen by IsSfx. It shows the On or Off object
 * to match the player's audio setting and asks the audio service to reapply settings whenever it
 * is toggled.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using UnityEngine;

namespace Assets.Scripts.Ui
{
	public class AudioButtonView : IoView<IAudioService>
	{
		public GameObject On;
		public GameObject Off;
		public bool IsSfx;

		private AudioVolume _current;

		protected override void Start()
		{
			base.Start();

			var player = GetService<PlayerController>().Player;

			_current = IsSfx ? player.Sfx : player.BackgroundMusic;

			UpdateButtons();
		}

		private void UpdateButtons()
		{
			On.SetActive(_current.IsActive);
			Off.SetActive(!_current.IsActive);
		}

		public void Toogle()
		{
			_current.IsActive = !_current.IsActive;
			DataContext.UpdateSoundEffects();

			DataContext.PlaySfx(Sfx.Click);

			UpdateButtons();
		}
	}
}
