/*
 * Turns debug logging on or off from a JSON setting stored under the "IsLog" key. SetData decides
 * whether logging is on, either for every device or only for devices whose Android id is listed.
 * PhoenixLog and PhoenixError write through Unity's logger only when one of those flags is set.
 */
using UnityEngine;

public class PhoenixLogger : MonoBehaviour
{
    public static RootTestingDeviceObject dataTesting;
    /// <summary>
    /// Used when nothing is stored yet. Both flags are "no" and the device list is empty, so
    /// logging stays off.
    /// </summary>
    private static string DefaultString = "{\"IsDeviceLog\":\"no\",\"IsFullLog\":\"no\",\"Devices\":[]}";
    internal static bool IsDeviceLog, IsFullLog;

    /// <summary>
    /// Saves the data back, so the default is written the first time this runs.
    /// </summary>
    public static void SetData()
    {
        string data = DatabaseScript.GetDataWithoutKey("IsLog", string.Empty);
        if (data == string.Empty) data = DefaultString;

        DatabaseScript.SetDataWithoutKey("IsLog", data, true);
        dataTesting = JsonUtility.FromJson<RootTestingDeviceObject>(data);
        bool allow = false;

        IsDeviceLog = AlneZo.DefaultValues.Bool(dataTesting.IsDeviceLog, "no");
        IsFullLog = AlneZo.DefaultValues.Bool(dataTesting.IsFullLog, "no");
        // IsDeviceLog stays true only when device logging is on, full logging is off and this
        // device's id is in Devices. Because of the reassignment at the end, full logging always
        // leaves IsDeviceLog false, and IsFullLog alone then enables output.
        if (!IsFullLog && IsDeviceLog)
        {
            for (int i = 0; i < dataTesting.Devices.Length; i++)
            {
                if (GetDeviceID() == dataTesting.Devices[i].Id)
                {
                    allow = true;
                    break;
                }
            }
        }
        IsDeviceLog = allow;
    }

    /// <summary>
    /// Both flags start false, so nothing is logged until SetData turns one on. The shared
    /// "PhoenixAllLog: " prefix makes these lines easy to filter in the console.
    /// </summary>
    public static void PhoenixLog(string message)
    {
        if (IsFullLog || IsDeviceLog)
        {
            Debug.LogWarning("PhoenixAllLog: " + message);
        }
    }

    public static void PhoenixError(string message)
    {
        if (IsFullLog || IsDeviceLog)
        {
            Debug.LogError("PhoenixAllLog: " + message);
        }
    }

    /// <summary>
    /// On an Android device this reads Settings.Secure "android_id" through JNI. The editor and
    /// other platforms return fixed strings, numbered [2] and [1] so the two cases can be told
    /// apart.
    /// </summary>
    public static string GetDeviceID()
    {
        if (!Application.isEditor)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
                AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
                return secure.CallStatic<string>("getString", contentResolver, "android_id");
            }
            else
            {
                return "Missing Device Id [1]";
            }
        }
        return "Missing Device Id [2]";
    }

    //Testing Device
    [System.Serializable]
    public struct RootTestingDeviceObject
    {
        public string IsDeviceLog;
        public string IsFullLog;
        public Data[] Devices;

        [System.Serializable]
        public struct Data
        {
            public string Id;
        }
    }
}
