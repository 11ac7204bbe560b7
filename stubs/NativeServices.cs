// Stand-in for the phone's native services: the alert dialog, the local-notification centre and
// the share sheet. Each keeps what it was given so tests and the example can read it.
using System;
using System.Collections.Generic;

namespace NativeServices
{
    public static class NativeDialog
    {
        public class Dialog
        {
            public string Title, Message, Button1, Button2;
            public Action<int> OnButton;
        }

        /// <summary>The open dialog, or null.</summary>
        public static Dialog Current = null;
        public static List<Dialog> Shown = new List<Dialog>();

        /// <summary>An empty or null button2 gives a one-button dialog.</summary>
        public static void Show(string title, string message, string button1, string button2, Action<int> onButton)
        {
            Current = new Dialog { Title = title, Message = message, Button1 = button1, Button2 = button2, OnButton = onButton };
            Shown.Add(Current);
        }

        /// <summary>The user presses button 1 or 2: the dialog closes and its caller hears which.</summary>
        public static void Press(int button)
        {
            Dialog dialog = Current;
            Current = null;
            dialog.OnButton(button);
        }
    }

    public static class LocalNotifications
    {
        public class Notification
        {
            public int Id;
            public string Message;
            public DateTime FireTime;
            public bool Repeats;
        }

        public static List<Notification> Scheduled = new List<Notification>();

        private static int nextId = 1;

        public static int Schedule(string message, DateTime fireTime, bool repeats)
        {
            Notification notification = new Notification { Id = nextId++, Message = message, FireTime = fireTime, Repeats = repeats };
            Scheduled.Add(notification);
            return notification.Id;
        }

        public static void Cancel(int id)
        {
            Scheduled.RemoveAll(n => n.Id == id);
        }

        public static void RequestPermission()
        {
        }
    }

    public static class ShareSheet
    {
        public class Share
        {
            public string Text, ImagePath;
        }

        public static List<Share> Shared = new List<Share>();

        public static void ShareText(string text)
        {
            Shared.Add(new Share { Text = text });
        }

        public static void ShareImage(string imagePath, string message, string subject = "")
        {
            Shared.Add(new Share { Text = message, ImagePath = imagePath });
        }
    }
}
