/*
 * Mirrors three player settings in toggles: Start copies the stored values into the toggles, and
 * each change handler writes the toggle's current state back to the player. The restore-purchases
 * object is hidden on Start, and RestorePurchases forwards to the IAP controller.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.Controllers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class OptionsView : IoView<PlayerController>
    {
        public Toggle Shake;
        public Toggle GameServices;
        public Toggle Notifications;
        public GameObject RestorePurchasesObj;

        protected override void Start()
        {
            base.Start();
            Shake.isOn = DataContext.Player.AllowShake;
            Notifications.isOn = DataContext.Player.CanSendBackgroundNotifications;
            GameServices.isOn = DataContext.Player.EnableGameServices;
            RestorePurchasesObj.SetActive(false);
        }


        public void ShakeOptionChanged(bool v)
        {
            // Reads the toggle's isOn rather than v; when called from the toggle's change event,
            // both hold the new state.
            DataContext.Player.AllowShake = Shake.isOn;
        }
        public void GameServicesOptionChanged(bool v)
        {
            DataContext.Player.EnableGameServices = GameServices.isOn;
        }
        public void NotificationsChanged(bool v)
        {
            DataContext.Player.CanSendBackgroundNotifications = Notifications.isOn;
        }

        public void RestorePurchases()
        {
            GetService<IapController>().RestorePurchases();
        }
    }
}
