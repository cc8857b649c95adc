/*
 * Opens the in-app purchase store and, when told the store closed, calls the callback given to the
 * last ShowIapStore call.
 */
using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Services;

namespace Assets.Scripts.ViewModels
{
	public class IapViewModel
	{
		private readonly GameNavigationService _navService;
		private readonly IapController _iapController;

		private Action _callback;

		public IapViewModel(GameNavigationService navService, IapController iapController)
		{
			_navService = navService;
			_iapController = iapController;
		}

		public void ShowIapStore(Action callback = null)
		{
			_callback = callback;
			_navService.OpenStore();
		}

		public void IapStoreClosed()
		{
			// The callback is not cleared, so later closes call it again until ShowIapStore
			// replaces it.
			if (_callback != null)
				_callback();
		}
	}
}
