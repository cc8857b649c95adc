/*
 * Holds a list of pending notification strings, which the constructor creates empty.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Model
{
    public class NotificationData
    {
        public NotificationData()
        {
            PendingNotifications = new List<string>();
        }

        public List<string> PendingNotifications { get; set; }
    }
}
