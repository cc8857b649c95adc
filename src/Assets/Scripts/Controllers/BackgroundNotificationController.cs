/*
 * Keeps the ids of scheduled local notifications in NotificationData, persisted through
 * NotificationDataStorage. Load cancels whatever the last Save left scheduled. Save cancels again,
 * schedules a free-carrot reminder and a next-day reminder when the player allows them, and stores
 * the new ids so the next Load can cancel them.
 */
using System;
using Assets.IOToolkit.Resources;
using Assets.Scripts.Model;
using Assets.Scripts.Storage;
using VoxelBusters.NativePlugins;

namespace Assets.Scripts.Controllers
{
    public class BackgroundNotificationController
    {
        private readonly PlayerController _playerController;
        private readonly NotificationDataStorage _storage;
        private NotificationData _data;

        public BackgroundNotificationController(PlayerController playerController, NotificationDataStorage storage)
        {
            _playerController = playerController;
            _storage = storage;
        }

        public void Load()
        {
            // When nothing is stored yet, a fresh object is used.
            _data = _storage.Load() ?? new NotificationData();
            CancelPending();
        }

        public void Save()
        {
            CancelPending();
            var player = _playerController.Player;
            if (player.CanSendBackgroundNotifications)
            {
                // NextFreeRadioactiveCarrot is nullable; a null or past time compares false, so no
                // reminder is scheduled.
                if (player.NextFreeRadioactiveCarrot > DateTime.Now)
                {
                    Schedule("Notification_FreeCarrot", player.NextFreeRadioactiveCarrot.Value);
                }
                // One day after this save, so the reward reminder fires 24 hours later; the time
                // is also kept on the player.
                player.NextNotificationDate = DateTime.Now.AddDays(1);
                Schedule("Notification_DailyReward", player.NextNotificationDate);
            }
            _storage.Save(_data);
        }

        private void CancelPending()
        {
            foreach (var id in _data.PendingNotifications)
            {
                NPBinding.NotificationService.CancelLocalNotification(id);
            }
            // Emptied so the same ids are not cancelled again.
            _data.PendingNotifications.Clear();
        }

        private void Schedule(string textKey, DateTime fireDate)
        {
            var notification = new CrossPlatformNotification
            {
                AlertBody = ResourceManager.GetString(textKey),
                FireDate = fireDate
            };
            // The text comes from the current language, and the returned id is kept so it can be
            // cancelled later.
            _data.PendingNotifications.Add(NPBinding.NotificationService.ScheduleLocalNotification(notification));
        }
    }
}
