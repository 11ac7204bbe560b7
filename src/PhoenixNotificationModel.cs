using System;
using UnityEngine;

/// <summary>
/// Loads the notification settings for the running platform from stored remote data, falling back
/// to built-in defaults.
/// </summary>
public class PhoenixNotificationModel : MonoBehaviour
{
    #region default Values
    /// <summary>
    /// Declared above DefaultString, which reads them in its static initializer.
    /// </summary>
    private static bool Android_isWeekly = true;
    private static string Android_WeeklyMessage = "Your next case is waiting. Come back and find the hidden objects!";
    private static bool iOS_isWeekly = true;
    private static string iOS_WeeklyMessage = "Your next case is waiting. Come back and find the hidden objects!";
    #endregion

    private static string NotificationKey = "notification";

    internal static bool IsWeekly = true;
    internal static string WeeklyMessage = Android_WeeklyMessage;

    /// <summary>
    /// Values are spliced into the JSON unescaped, so no default may contain a double quote.
    /// </summary>
    private static string DefaultString = @"{""Android"":{""isWeekly"":""" + Android_isWeekly.ToString().ToLower() + @""",""WeeklyMessage"":""" + Android_WeeklyMessage + @"""},""iOS"":{""isWeekly"":""" + iOS_isWeekly.ToString().ToLower() + @""",""WeeklyMessage"":""" + iOS_WeeklyMessage + @"""}}";

    public static void SetData()
    {
        string data = DatabaseScript.GetDataWithoutKey(NotificationKey, string.Empty);
        if (data == string.Empty) { data = DefaultString; }
        // The value is written back so that the default is stored when nothing was.
        DatabaseScript.SetDataWithoutKey(NotificationKey, data);

        RootNotificationObject JsonValue = JsonUtility.FromJson<RootNotificationObject>(data);
        // Every platform other than Android, including the editor, takes the iOS values.
        if (Application.platform == RuntimePlatform.Android)
        {
            IsWeekly = AlneZo.DefaultValues.Bool(JsonValue.Android.isWeekly, Android_isWeekly.ToString().ToLower());
            WeeklyMessage = AlneZo.DefaultValues.String(JsonValue.Android.WeeklyMessage, Android_WeeklyMessage);
        }
        else
        {
            IsWeekly = AlneZo.DefaultValues.Bool(JsonValue.iOS.isWeekly, iOS_isWeekly.ToString().ToLower());
            WeeklyMessage = AlneZo.DefaultValues.String(JsonValue.iOS.WeeklyMessage, iOS_WeeklyMessage);
        }
    }

    [Serializable]
    public struct RootNotificationObject
    {
        public Data Android;
        public Data iOS;

        [Serializable]
        public struct Data
        {
            public string isWeekly;
            public string WeeklyMessage;
        }
    }
}
