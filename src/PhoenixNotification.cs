using System;
using AlneZo;
using NativeServices;

/// <summary>
/// Schedules the game's local notifications on the phone and keeps their ids in storage.
/// </summary>
public class PhoenixNotification : Singleton<PhoenixNotification>
{
    /// <summary>
    /// Fires message seconds from now; repeat makes the phone repeat it. Only the newest id is
    /// kept.
    /// </summary>
    public void SetNotifiction(string message, double seconds, bool repeat)
    {
        int id = LocalNotifications.Schedule(message, DateTime.Now.AddSeconds(seconds), repeat);
        DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KLocalNotiAndroidId, id.ToString(), true);
    }

    /// <summary>
    /// Cancels the stored weekly reminder, then, when isSet is true and the model allows it,
    /// schedules the next one a week from now and stores its id.
    /// </summary>
    public void SetWeeklyNotification(bool isSet)
    {
        string weekId = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KLocalNotiAndroidWeekId, string.Empty);
        if (weekId != string.Empty)
        {
            LocalNotifications.Cancel(Convert.ToInt32(weekId));
        }
        if (isSet && PhoenixNotificationModel.IsWeekly)
        {
            int id = LocalNotifications.Schedule(PhoenixNotificationModel.WeeklyMessage, DateTime.Now.AddDays(7), false);
            DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KLocalNotiAndroidWeekId, id.ToString(), true);
        }
    }

    public void RegisterNotification()
    {
        LocalNotifications.RequestPermission();
    }
}
