/*
 * Button for using one consumable. It is shown only when the view model reports that consumable as
 * active. On press it puts the player on the consumable's ride if it has one, hides the button's
 * parent, reports the use, and turns game input back on.
 */
using Assets.IOToolkit.Threading;
using Assets.IOToolkit.Views;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.ViewModels;

namespace Assets.Scripts.Views.Components
{
    public class ConsumableActivatorView : IoView<ConsumableViewModel>
    {
        private InputManager _inputManager;
        public PlayerConsumableType Consumable;
        protected override void Start()
        {
            base.Start();
            _inputManager = GetService<InputManager>();
            gameObject.SetActive(DataContext.IsActive(Consumable));
        }
        public void ActivateConsumable()
        {
            // Game input stays off during activation so the press is not read as a game tap.
            _inputManager.DisableGameInput();
            // Null when the consumable has no ride.
            PlayerRideType? ride = DataContext.GetRide(Consumable);
            if (ride != null)
            {
                GetService<GameViewModel>().ActivateRide(ride.Value);
            }
            transform.parent.gameObject.SetActive(false);//deactivate the actual button...
            DataContext.ConsumableActivated(Consumable);
            _inputManager.EnableGameInput();
            //the player had his finger tapping.. didn't get the chance to simulate
            UnityThreadContext.Instance.RunAfter(() => _inputManager.SimulateTap(0.1f), 0.1f);
        }
    }
}
