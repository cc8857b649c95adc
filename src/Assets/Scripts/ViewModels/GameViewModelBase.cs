/*
 * Base for game view models: ReportConsumable tells the player controller a consumable was
 * activated, then logs its use.
 */
using Assets.IOToolkit.ViewModels;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using Assets.Scripts.Slam;

namespace Assets.Scripts.ViewModels
{
	public abstract class GameViewModelBase : ViewModelBase
	{
		protected void ReportConsumable(PlayerConsumableType consumable, PlayerController playerController)
		{
			playerController.ConsumableActivated(consumable);
			Log.Instance.ConsumableUsed(consumable);
		}
	}
}
