/*
 * Thin bindable wrapper that exposes the PlayerController's player and passes distance and carrot
 * updates to it, with no logic of its own.
 */
using Assets.IOToolkit.ViewModels;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;

namespace Assets.Scripts.ViewModels
{
    public class PlayerViewModel : GameViewModelBase
    {
        private readonly PlayerController _playerController;
        /// <summary>
        /// Read through the controller on each access, so it follows whichever player object the
        /// controller holds.
        /// </summary>
        public PlayerInformation Player => _playerController.Player;
        public PlayerViewModel(PlayerController playerController)
        {
            _playerController = playerController;
        }
        public void UpdateMaxDistance(float distance)
        {
            _playerController.UpdateMaxDistance(distance);
        }
        public void UpdateCarrotCount(int carrots)
        {
            _playerController.UpdateCarrots(carrots);
        }
    }
}
