// Stand-in for VoxelBusters.NativePlugins (the device's sign-in, share sheet and notifications are not rebuilt here): never signed in; shares and reminders are recorded and logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public static class NPBinding
    {
        public static GameServices GameServices { get; } = new GameServices();
        public static Sharing Sharing { get; } = new Sharing();
        public static NotificationService NotificationService { get; } = new NotificationService();
    }

    public enum eLeaderboardTimeScope
    {
        ALL_TIME
    }

    public enum eShareResult
    {
        CLOSED
    }

    public class Achievement
    {
        public string GlobalIdentifier { get; }
        public bool Completed { get; }
    }

    public class LocalUser
    {
        public bool IsAuthenticated { get; private set; }

        public void Authenticate(Action<bool, string> onCompletion)
        {
            Debug.Log("GameServices: sign-in refused, not signed in");
            // Sign-in always fails at once with the not-signed-in message, where the plugin would
            // ask the platform's game service to sign the user in.
            onCompletion(IsAuthenticated, GameServices.NotSignedIn);
        }
    }

    public class GameServices
    {
        internal const string NotSignedIn = "not signed in";

        public LocalUser LocalUser { get; } = new LocalUser();

        public bool IsAvailable()
        {
            return true;
        }

        public void ReportProgressWithGlobalID(string id, double progress, Action<bool, string> onCompletion)
        {
            Debug.Log("GameServices: achievement " + id + " (" + progress + "%) not reported, " + NotSignedIn);
            onCompletion(false, NotSignedIn);
        }

        public void ReportScoreWithGlobalID(string id, long score, Action<bool, string> onCompletion)
        {
            Debug.Log("GameServices: score " + score + " on " + id + " not reported, " + NotSignedIn);
            onCompletion(false, NotSignedIn);
        }

        public void ShowAchievementsUI(Action<string> onClosed)
        {
            Debug.Log("GameServices: achievements not shown, " + NotSignedIn);
            onClosed(NotSignedIn);
        }

        public void ShowLeaderboardUIWithGlobalID(string id, eLeaderboardTimeScope scope, Action<string> onClosed)
        {
            Debug.Log("GameServices: leaderboard " + id + " not shown, " + NotSignedIn);
            onClosed(NotSignedIn);
        }

        public void LoadAchievements(Action<Achievement[], string> onCompletion)
        {
            Debug.Log("GameServices: no achievements loaded, " + NotSignedIn);
            onCompletion(new Achievement[0], NotSignedIn);
        }
    }

    public class ShareSheet
    {
        public string Text { get; set; }
        public string URL { get; set; }
        public Texture2D Image { get; private set; }

        public void AttachImage(Texture2D image)
        {
            Image = image;
        }
    }

    public class Sharing
    {
        public List<ShareSheet> Shown { get; } = new List<ShareSheet>();

        public void ShowView(ShareSheet sheet, Action<eShareResult> onCompletion)
        {
            // Each sheet is kept in Shown, and the completion reports CLOSED at once, with nothing
            // shown on screen.
            Shown.Add(sheet);
            Debug.Log("Share sheet: \"" + sheet.Text + "\" " + sheet.URL + (sheet.Image != null ? " with an image" : " without an image"));
            onCompletion(eShareResult.CLOSED);
        }
    }

    public class CrossPlatformNotification
    {
        public string AlertBody { get; set; }
        public DateTime FireDate { get; set; }
    }

    public class NotificationService
    {
        private int _lastId;

        public Dictionary<string, CrossPlatformNotification> Scheduled { get; } = new Dictionary<string, CrossPlatformNotification>();

        public string ScheduleLocalNotification(CrossPlatformNotification notification)
        {
            // Ids count up from 1 as strings; the notification is only kept in Scheduled, rather
            // than handed to the device.
            var id = (++_lastId).ToString();
            Scheduled.Add(id, notification);
            Debug.Log("Notification " + id + " scheduled for " + notification.FireDate + ": " + notification.AlertBody);
            return id;
        }

        public void CancelLocalNotification(string id)
        {
            Scheduled.Remove(id);
            Debug.Log("Notification " + id + " cancelled");
        }
    }
}
