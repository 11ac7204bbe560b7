/*
 * Reads two stored cross-promotion JSON strings, a display config and a game list, and turns the
 * running platform's part of each into static settings and a list of promoted games. SetData
 * substitutes a built-in default for either string when the store returns empty, writes it back
 * and parses it with JsonUtility into the Root structs. Config values pass through DefaultValues
 * with the built-in values as fallbacks. Game entries are copied into CrossPromoGamesList objects,
 * whose Icon and IsDownloaded are not set here.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PhoenixCrossPromoModel : MonoBehaviour
{
    /// <summary>
    /// This list is static; SetData fills it afresh on each call.
    /// </summary>
    internal static List<CrossPromoGamesList> crossList = new List<CrossPromoGamesList>();

    #region default Values
    private static bool Android_isShow = false;
    private static string Android_MiniSec = "30";
    private static bool Android_isLabel = true;
    private static string Android_Message = "(Tap on video to support me)";
    private static bool iOS_isShow = false;
    private static string iOS_MiniSec = "30";
    private static bool iOS_isLabel = false;
    private static string iOS_Message = "(Tap on video to support me)";
    #endregion

    /// <summary>
    /// These keep their initial values until SetData runs; IsShow starts true although both
    /// platform defaults are false.
    /// </summary>
    internal static bool IsShow = true;
    internal static int MiniSec = 0;
    internal static bool IsLabelShow = false;
    internal static string Message = string.Empty;

    #region default config string
    /// <summary>
    /// Booleans go in as quoted lower-case strings such as "false", because every Data field is a
    /// string; bool.ToString() gives "False", hence ToLower.
    /// </summary>
    private static string DefaultString = @"{""Config"":{""Android"":{""isShow"":""" + Android_isShow.ToString().ToLower() + @""",""MiniSec"":""" + Android_MiniSec + @""",""isLabel"":""" + Android_isLabel.ToString().ToLower() + @""",""Message"":""" + Android_Message + @"""},""iOS"":{""isShow"":""" + iOS_isShow.ToString().ToLower() + @""",""MiniSec"":""" + iOS_MiniSec + @""",""isLabel"":""" + iOS_isLabel.ToString().ToLower() + @""",""Message"":""" + iOS_Message + @"""}}}";
    /// <summary>
    /// Empty arrays for both platforms, so with no stored list SetData leaves crossList empty.
    /// </summary>
    private static string DefaultListString = @"{""Games"":{""Android"":[],""iOS"":[]}}";
    #endregion

    #region Setting Data
    public static void SetData()
    {
        string ConfigData = DatabaseScript.GetDataWithoutKey(PhoenixRemote.cross_promo, string.Empty);
        if (ConfigData == string.Empty) { ConfigData = DefaultString; }
        DatabaseScript.SetDataWithoutKey(PhoenixRemote.cross_promo, ConfigData);

        RootCrossPromoObject JsonValue = JsonUtility.FromJson<RootCrossPromoObject>(ConfigData);
        // Every platform other than Android, the Editor included, uses the iOS block; the
        // fallbacks are the same lower-cased strings used to build DefaultString.
        if (Application.platform == RuntimePlatform.Android)
        {
            IsShow = AlneZo.DefaultValues.Bool(JsonValue.Config.Android.isShow, Android_isShow.ToString().ToLower());
            MiniSec = AlneZo.DefaultValues.Int(JsonValue.Config.Android.MiniSec, Android_MiniSec);
            IsLabelShow = AlneZo.DefaultValues.Bool(JsonValue.Config.Android.isLabel, Android_isLabel.ToString().ToLower());
            Message = AlneZo.DefaultValues.String(JsonValue.Config.Android.Message, Android_Message);
        }
        else
        {
            IsShow = AlneZo.DefaultValues.Bool(JsonValue.Config.iOS.isShow, iOS_isShow.ToString().ToLower());
            MiniSec = AlneZo.DefaultValues.Int(JsonValue.Config.iOS.MiniSec, iOS_MiniSec);
            IsLabelShow = AlneZo.DefaultValues.Bool(JsonValue.Config.iOS.isLabel, iOS_isLabel.ToString().ToLower());
            Message = AlneZo.DefaultValues.String(JsonValue.Config.iOS.Message, iOS_Message);
        }

        string ListData = DatabaseScript.GetDataWithoutKey(PhoenixRemote.cross_promo_search, string.Empty);
        if (ListData == string.Empty) { ListData = DefaultListString; }
        DatabaseScript.SetDataWithoutKey(PhoenixRemote.cross_promo_search, ListData);

        // FromJson throws on invalid JSON before Clear runs, so a bad list keeps the previous
        // entries while the config statics above are already updated.
        RootCrossPromoListObject GameList = JsonUtility.FromJson<RootCrossPromoListObject>(ListData);
        crossList.Clear();
        if (Application.platform == RuntimePlatform.Android)
        {
            for (int i = 0; i < GameList.Games.Android.Length; i++)
            {
                // Android entries fill only Name, Bundle and ic_Android; the iOS-only properties
                // stay null.
                crossList.Add(new CrossPromoGamesList()
                {
                    Name = GameList.Games.Android[i].Name,
                    Bundle = GameList.Games.Android[i].Bundle,
                    ic_Android = GameList.Games.Android[i].ic_Android,
                });
            }
        }
        else
        {
            for (int i = 0; i < GameList.Games.iOS.Length; i++)
            {
                // iOS entries fill Name, store link, URL schema and ic_iOS; Bundle and ic_Android
                // stay null.
                crossList.Add(new CrossPromoGamesList()
                {
                    Name = GameList.Games.iOS[i].Name,
                    iOSStorelink = GameList.Games.iOS[i].iOSStorelink,
                    urlschema_iOS = GameList.Games.iOS[i].urlschema_iOS,
                    ic_iOS = GameList.Games.iOS[i].ic_iOS
                });
            }
        }
    }
    #endregion

    #region Data classes
    /// <summary>
    /// Not [Serializable], unlike the structs below; one object holds a game for either platform.
    /// </summary>
    public class CrossPromoGamesList
    {
        public string Name { get; set; }
        public string Bundle { get; set; }
        public string iOSStorelink { get; set; }
        public string urlschema_iOS { get; set; }
        public string ic_Android { get; set; }
        public string ic_iOS { get; set; }
        public Texture2D Icon { get; set; }
        public bool IsDownloaded { get; set; }
    }

    /// <summary>
    /// Matches {"Games":{"Android":[...],"iOS":[...]}}, with a different element struct per
    /// platform.
    /// </summary>
    [Serializable]
    public struct RootCrossPromoListObject
    {
        public CrossPromoGames Games;

        [Serializable]
        public struct AndroidGame
        {
            public string Name;
            public string Bundle;
            public string ic_Android;
        }

        [Serializable]
        public struct CrossPromoGames
        {
            public AndroidGame[] Android;
            public IOSGame[] iOS;
        }

        [Serializable]
        public struct IOSGame
        {
            public string Name;
            public string iOSStorelink;
            public string urlschema_iOS;
            public string ic_iOS;
        }
    }

    /// <summary>
    /// Matches DefaultString: Config holds one Data block per platform, every value a string that
    /// SetData converts.
    /// </summary>
    [Serializable]
    public struct RootCrossPromoObject
    {
        public CrossPromoConfig Config;

        [Serializable]
        public struct CrossPromoConfig
        {
            public Data Android;
            public Data iOS;
        }

        [Serializable]
        public struct Data
        {
            public string isShow;
            public string MiniSec;
            public string isLabel;
            public string Message;
        }
    }
    #endregion
}
