/*
 * Maps consumables to rides and tells the UI whether each consumable can be used, reading
 * available rides and consumable counts from the player controller.
 */
using Assets.IOToolkit.Helpers;
using Assets.IOToolkit.ViewModels;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;

namespace Assets.Scripts.ViewModels
{
	public class ConsumableViewModel : GameViewModelBase
	{
		private readonly PlayerController _playerController;

		public ConsumableViewModel(PlayerController playerController)
		{
			_playerController = playerController;
		}

		public PlayerRideType? GetRide(PlayerConsumableType consumable)
		{
			switch (consumable)
			{
				case PlayerConsumableType.Boost:
					return PlayerRideType.BoostConsumable;
				case PlayerConsumableType.SuperBoost:
					return PlayerRideType.SuperBoostConsumable;
				case PlayerConsumableType.RandomRide:
					// Picks one of the currently available rides at random.
					return _playerController.GetAvailableRides().Random();
			}

			// Consumables that grant no ride return null.
			return null;
		}

		public bool IsActive(PlayerConsumableType consumable)
		{
			// Random ride is disabled when there are no rides to pick from, even if the player
			// holds some.
			if (consumable == PlayerConsumableType.RandomRide &&
				_playerController.GetAvailableRides().Count == 0)
			{
				return false;
			}

			return _playerController.Player.Consumables.ContainsBiggerThanZero(consumable);
		}

		public void ConsumableActivated(PlayerConsumableType consumable)
		{
			ReportConsumable(consumable, _playerController);
		}
	}
}
