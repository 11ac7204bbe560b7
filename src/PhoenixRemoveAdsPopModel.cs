/*
 * Loads the remove-ads pop-up settings for the current platform from stored JSON, seeding storage
 * with a built-in default first. The settings are minimum seconds, game counter and a show flag.
 */
using System;
using UnityEngine;
using AlneZo;

public class PhoenixRemoveAdsPopModel : MonoBehaviour
{

    //Default values.
    static string Android_MiniSec = 坱.唎; //Minimum data to shown the pop up. //Values are in sec,
    static string Android_GameCounter = 坱.呯;
    static bool Android_isShow = false;

    static string iOS_MiniSec = 坱.唎; //Minimum data to shown the pop up. //Values are in sec,
    static string iOS_GameCounter = 坱.呯;
    static bool iOS_isShow = true;

    /// <summary>
    /// The booleans are lower-cased so the JSON holds true or false text. The 唚 and 唛 fragments are
    /// reused for both platform blocks.
    /// </summary>
    static string DefaultString = ""
        + 坱.唙 + Android_MiniSec
        + 坱.唚 + Android_GameCounter
        + 坱.唛 + Android_isShow.ToString().ToLower()
        + 坱.唜 + iOS_MiniSec
        + 坱.唚 + iOS_GameCounter
        + 坱.唛 + iOS_isShow.ToString().ToLower()
        + 坱.哰;

    internal static int RemoveAdsPopupShowInSec = 0;
    internal static int GameCounter = 0;
    internal static bool isShow = false;
    /// <summary>
    /// SetData never sets this. PhoenixRemoveAdsPop sets it to true after each home-screen check.
    /// </summary>
    internal static bool isRemovePopUpShow = false;


    public static void SetData()
    {
        string dataString = DatabaseScript.GetDataWithoutKey(坱.唘, "");

        if (dataString == string.Empty)
        {
            dataString = DefaultString;
        }

        // Writes back even an unchanged value, so the default is persisted on first run.
        DatabaseScript.SetDataWithoutKey(坱.唘, dataString);

        RootRemovePopObject rootProps =
            JsonUtility.FromJson<RootRemovePopObject>(dataString);

        // Non-Android platforms, including the editor, read the iOS block. The two default blocks
        // differ only in isShow.
        if (Application.platform == RuntimePlatform.Android)
        {
            RemoveAdsPopupShowInSec = DefaultValues.Int(rootProps.Android.MiniSec, Android_MiniSec);
            GameCounter = DefaultValues.Int(rootProps.Android.GameCounter, Android_GameCounter);
            isShow = DefaultValues.Bool(rootProps.Android.isShow, Android_isShow.ToString().ToLower());
        }
        else
        {
            RemoveAdsPopupShowInSec = DefaultValues.Int(rootProps.iOS.MiniSec, iOS_MiniSec);
            GameCounter = DefaultValues.Int(rootProps.iOS.GameCounter, iOS_GameCounter);
            isShow = DefaultValues.Bool(rootProps.iOS.isShow, iOS_isShow.ToString().ToLower());
        }
    }

    [Serializable]
    public struct RootRemovePopObject
    {
        public Data Android;
        public Data iOS;

        [Serializable]
        public struct Data
        {
            public String MiniSec;
            public String GameCounter;
            public String isShow;
        }
    }
}
