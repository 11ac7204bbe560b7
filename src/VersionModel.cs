/*
 * Loads version data from a stored JSON string and exposes the fields for the running platform
 * through internal statics. SetData reads the stored value, falls back to DefaultString when it is
 * empty, and writes the result back under the same key. It then parses the text into
 * RootVersionObject and picks the Android or iOS section. Each field goes through
 * DefaultValues.String with the matching private field. The update check runs last.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using AlneZo;

public class VersionModel : MonoBehaviour
{
    private static string Android_Hard_Code = GlobalConst.NoThing;
    private static string Android_VersionCode = GlobalConst.ZeroFloat;
    private static string Anroid_Message = GlobalConst.NoThing;

    private static string iOS_Hard_Code = GlobalConst.NoThing;
    private static string iOS_VersionCode = GlobalConst.ZeroFloat;
    private static string iOS_Message = GlobalConst.NoThing;

    internal static bool isHardUpdate = false;
    internal static string Hard_Code = GlobalConst.NoThing;
    internal static string VersionCode = GlobalConst.ZeroFloat;
    internal static string Message = GlobalConst.NoThing;

    /// <summary>
    /// Built once, at static initialisation, from the private fields' initial values. The constant
    /// pieces wrap them in JSON text that SetData parses into RootVersionObject.
    /// </summary>
    private static string DefaultString = GlobalConst.Braces
                                    + PhoenixDatabaseKey.JSON.AndroidHead + VersionModel.Android_VersionCode + PhoenixDatabaseKey.JSON.Quote
                                    + PhoenixDatabaseKey.JSON.Hard + VersionModel.Android_Hard_Code + PhoenixDatabaseKey.JSON.Quote
                                    + PhoenixDatabaseKey.JSON.Message + VersionModel.Anroid_Message + PhoenixDatabaseKey.JSON.Quote

                                    + PhoenixDatabaseKey.JSON.iOSHead + VersionModel.iOS_VersionCode + PhoenixDatabaseKey.JSON.Quote
                                    + PhoenixDatabaseKey.JSON.Hard + VersionModel.iOS_Hard_Code + PhoenixDatabaseKey.JSON.Quote
                                    + PhoenixDatabaseKey.JSON.Message + VersionModel.iOS_Message
                                    + GlobalConst.Braces2;

    public static void SetData()
    {
        var dataString = DatabaseScript.GetDataWithoutKey(PhoenixDatabaseKey.DatabaseKey.KVersionJSON, string.Empty);
        // An empty stored value is replaced by the default. The default is then stored on the next
        // line, so the key holds data on later calls.
        if (dataString == string.Empty)
            dataString = DefaultString;
        DatabaseScript.SetDataWithoutKey(PhoenixDatabaseKey.DatabaseKey.KVersionJSON, dataString, true);

        RootVersionObject _rootVersionObject = JsonUtility.FromJson<RootVersionObject>(dataString);

        // CheckUpdateAvailable only ever sets this flag to true, so it has to be reset here.
        // Without the reset, an earlier hard update would stay flagged.
        isHardUpdate = false;
        // Any platform other than Android, the editor included, takes the iOS section.
        if (Application.platform == RuntimePlatform.Android)
        {
            Hard_Code = AlneZo.DefaultValues.String(_rootVersionObject.Android.Hard, Android_Hard_Code);
            VersionCode = AlneZo.DefaultValues.String(_rootVersionObject.Android.Version, Android_VersionCode);
            Message = AlneZo.DefaultValues.String(_rootVersionObject.Android.Message, Anroid_Message);
        }
        else
        {
            Hard_Code = AlneZo.DefaultValues.String(_rootVersionObject.iOS.Hard, iOS_Hard_Code);
            VersionCode = AlneZo.DefaultValues.String(_rootVersionObject.iOS.Version, iOS_VersionCode);
            Message = AlneZo.DefaultValues.String(_rootVersionObject.iOS.Message, iOS_Message);
        }

        // This must follow the assignments above, because the check reads Message, VersionCode and
        // Hard_Code.
        Singleton<VersionUpdater>.Instance.CheckUpdateAvailable();
    }

    /// <summary>
    /// JsonUtility fills only serializable types, and the field names must match the JSON keys.
    /// </summary>
    [Serializable]
    public struct RootVersionObject
    {
        public Data Android;
        public Data iOS;
        [Serializable]
        public struct Data
        {
            public string Version;
            public string Hard;
            public string Message;
        }
    }
}
