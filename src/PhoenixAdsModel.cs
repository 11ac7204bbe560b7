/*
 * Keeps the ad settings and the shared ad state as static fields, and turns ad network callbacks
 * into static events. Every field starts from one built-in Data object, and SetData later
 * overwrites the settings from the stored "ads" JSON for the running platform, storing the
 * defaults when nothing is there yet. Ad code elsewhere, such as PhoenixNativeAds, calls the
 * static Handler methods, which raise the matching event for every subscriber. Until SetData runs,
 * every setting holds its built-in default, and SetData is also what starts the first video
 * request and Unity Ads when ads are on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Holds the ad settings that PhoenixAds reads, the ad state it keeps between calls, and the
/// events through which every ad callback reaches it. All members are static.
/// </summary>
public class PhoenixAdsModel : MonoBehaviour
{
    #region default Values
    /// <summary>
    /// Built-in defaults, the same for both platforms: ads shown, placeholder ad ids (no native
    /// id, so the bottom banner is the plain one), waiting times in seconds. Declared above the
    /// fields below, whose initialisers read it.
    /// </summary>
    private static Data Default = new Data();
    #endregion

    #region Settings
    /// <summary>
    /// SetData only turns this off, when storage says ads were removed by purchase; nothing in this
    /// class turns it back on. SetData needs both this and Is_Admin_AdsShow true before it starts
    /// loading videos.
    /// </summary>
    internal static bool IsAdsShow = true;
    /// <summary>
    /// The settings-driven switch, read from isAdsShow; Convert.ToBoolean accepts "true" or "false"
    /// in any letter case, and any other text throws FormatException when the class is first
    /// loaded.
    /// </summary>
    internal static bool Is_Admin_AdsShow = Convert.ToBoolean(Default.isAdsShow);
    internal static bool IsTest = Convert.ToBoolean(Default.IsTest);
    internal static bool Is_FbPriority = Convert.ToBoolean(Default.Is_FbPriority);
    internal static bool Is_FbTesting = Convert.ToBoolean(Default.Is_FbTesting);

    internal static string Google_BannerId = Default.Google_BannerId;
    internal static string Google_InterstrialId = Default.Google_InterstrialId;
    internal static string Google_VideoId = Default.Google_VideoId;
    internal static string Google_NativeId = Default.Google_NativeId;
    internal static string Google_Test_BannerId = Default.Google_Test_BannerId;
    internal static string Google_Test_InterstrialId = Default.Google_Test_InterstrialId;
    internal static string Google_Test_VideoId = Default.Google_Test_VideoId;
    internal static string Google_Test_NativeId = Default.Google_Test_NativeId;
    /// <summary>
    /// Split once here and again by SetData from the chosen text, so after SetData the lists hold
    /// the stored entries; with the empty defaults both start as empty lists.
    /// </summary>
    internal static List<string> Google_TestAds_Device_List = SplitList(Default.Google_TestAds_Device_List);
    internal static List<string> Google_Filter_Country = SplitList(Default.Google_Filter_Country);

    internal static string Facebook_BannerId = Default.Facebook_BannerId;
    internal static string Facebook_InterstrialId = Default.Facebook_InterstrialId;
    internal static string Facebook_TestId = Default.Facebook_TestId;
    internal static List<string> Facebook_Filter_Country = SplitList(Default.Facebook_Filter_Country);

    /// <summary>
    /// SetData passes this to Advertisement.Initialize once ads are on.
    /// </summary>
    internal static string Unity_GameId = Default.Unity_GameId;
    internal static string Unity_PlacementId = Default.Unity_PlacementId;

    // Waiting times in seconds, kept as text (PhoenixAds reads them with Convert.ToDouble).
    internal static string AdblockSec = Default.AdblockSec;
    /// <summary>
    /// The defaults are 86400 seconds here, one day, and 3600 for AdblockSec above, one hour.
    /// </summary>
    internal static string ClickActiveSec = Default.ClickActiveSec;
    /// <summary>
    /// The Mini waits default to 0 for banner and native and to 300 seconds, five minutes, for
    /// interstitials.
    /// </summary>
    internal static string MiniBannerSec = Default.MiniBannerSec;
    internal static string MiniInterSec = Default.MiniInterSec;
    internal static string MiniNativeSec = Default.MiniNativeSec;
    internal static string StartInterstrialSec = Default.StartInterstrialSec;
    internal static string InterIntervalSec = Default.InterIntervalSec;

    /// <summary>
    /// Unlike the Sec fields above, these are kept as numbers rather than text.
    /// </summary>
    internal static int InterClosePhoenixPop = Convert.ToInt32(Default.InterClosePhoenixPop);
    internal static int DailyVideoLimit = Convert.ToInt32(Default.DailyVideoLimit);
    /// <summary>
    /// Declared float but parsed as int, so the interval is whole seconds: "30" gives 30f, while
    /// "30.5" would make Convert.ToInt32 throw FormatException.
    /// </summary>
    internal static float GoogleVideoIntervalSec = Convert.ToInt32(Default.GoogleVideoIntervalSec);
    internal static float UnityVideoIntervalSec = Convert.ToInt32(Default.UnityVideoIntervalSec);
    #endregion

    #region State
    // Tick counts as text; PhoenixAPI sets both when the game starts.
    internal static string GameStartTime = DateTime.Now.Ticks.ToString();
    /// <summary>
    /// A tick is 100 nanoseconds, 10,000,000 to the second; the initialiser stamps the local time
    /// at which this class was first loaded.
    /// </summary>
    internal static string InterstitialTimeTicks = DateTime.Now.Ticks.ToString();
    /// <summary>
    /// Counters start at zero on each launch; nothing in this class reads them from storage.
    /// </summary>
    internal static int InterstitialCounter = 0;
    internal static int GamePlayLastInterstitialLoad = 0;
    /// <summary>
    /// PhoenixNativeAds sets this to its object's name when a native ad is clicked; it stays empty
    /// until the first such click.
    /// </summary>
    internal static string NativeClickedGameobjectName = string.Empty;

    /// <summary>
    /// Like the video counts and timers below, this starts fresh each launch, since SetData does
    /// not read any of them.
    /// </summary>
    internal static string CurrentDate = string.Empty;
    internal static int GoogleVideoLimit = 0;
    internal static int UnityVideoLimit = 0;
    internal static float googleVideoTimer = 0;
    internal static float unityVideoTimer = 0;
    internal static bool isVideoTimerStart = false;
    internal static bool isVideoAvailable = true;
    internal static int isWatchVideoWaitMessage = 0;
    internal static VideoType VType = VideoType.None;
    #endregion

    #region Enums
    /// <summary>
    /// Passed with every handler call, so a subscriber can tell which network raised the event.
    /// </summary>
    public enum AdNetwork
    {
        Google, Facebook, Unity
    }

    public enum AdsType
    {
        Banner, Interstitial, Video, Native
    }

    /// <summary>
    /// Only one member; PhoenixNativeAds keeps it in its type field.
    /// </summary>
    public enum NativeAdsType
    {
        Banner
    }

    public enum VideoType
    {
        None, Revive, AddCoin
    }
    #endregion

    #region Events
    /// <summary>
    /// Each event starts with an empty delegate, so Invoke needs no null check even with no
    /// subscribers, and that anonymous delegate can never be removed. Subscribers run in the order
    /// they were added, and an exception in one stops the rest and returns to the caller.
    /// </summary>
    public static event Action<AdNetwork> BannerAdsLoad = delegate { };
    public static event Action<AdNetwork> BannerAdsOpen = delegate { };
    public static event Action<AdNetwork> BannerAdsClicked = delegate { };
    public static event Action<AdNetwork> BannerAdsClosed = delegate { };
    /// <summary>
    /// The string is the network's failure message; PhoenixNativeAds passes the Google load-failure
    /// text.
    /// </summary>
    public static event Action<AdNetwork, string> BannerAdsFailed = delegate { };

    public static event Action<AdNetwork> InterstitialAdsLoad = delegate { };
    public static event Action<AdNetwork> InterstitialAdsOpen = delegate { };
    public static event Action<AdNetwork> InterstitialAdsClicked = delegate { };
    public static event Action<AdNetwork> InterstitialAdsClosed = delegate { };
    public static event Action<AdNetwork, string> InterstitialAdsFailed = delegate { };

    public static event Action<AdNetwork> VideoAdsLoad = delegate { };
    public static event Action<AdNetwork> VideoAdsOpen = delegate { };
    public static event Action<AdNetwork> VideoAdsShow = delegate { };
    public static event Action<AdNetwork> VideoAdsStart = delegate { };
    public static event Action<AdNetwork> VideoAdsClicked = delegate { };
    /// <summary>
    /// Rewarded is its own event, separate from Closed.
    /// </summary>
    public static event Action<AdNetwork> VideoAdsRewarded = delegate { };
    public static event Action<AdNetwork> VideoAdsClosed = delegate { };
    public static event Action<AdNetwork, string> VideoAdsFailed = delegate { };
    /// <summary>
    /// Carries only text, without a network.
    /// </summary>
    public static event Action<string> VideoAdsStatusContent = delegate { };

    /// <summary>
    /// A C# event can be raised only inside its own class, so these static handlers let outside ad
    /// code fire it; each passes its arguments on unchanged.
    /// </summary>
    public static void BannerHandlerLoad(AdNetwork n)
    {
        BannerAdsLoad.Invoke(n);
    }

    public static void BannerHandlerOpen(AdNetwork n)
    {
        BannerAdsOpen.Invoke(n);
    }

    /// <summary>
    /// PhoenixNativeAds sets NativeClickedGameobjectName before calling this, so subscribers can
    /// already read it.
    /// </summary>
    public static void BannerHandlerClicked(AdNetwork n)
    {
        BannerAdsClicked.Invoke(n);
    }

    public static void BannerHandlerClosed(AdNetwork n)
    {
        BannerAdsClosed.Invoke(n);
    }

    public static void BannerHandlerFailed(AdNetwork n, string message)
    {
        BannerAdsFailed.Invoke(n, message);
    }

    public static void InterstitialHandlerLoad(AdNetwork n)
    {
        InterstitialAdsLoad.Invoke(n);
    }

    public static void InterstitialHandlerOpen(AdNetwork n)
    {
        InterstitialAdsOpen.Invoke(n);
    }

    public static void InterstitialHandlerClicked(AdNetwork n)
    {
        InterstitialAdsClicked.Invoke(n);
    }

    public static void InterstitialHandlerClosed(AdNetwork n)
    {
        InterstitialAdsClosed.Invoke(n);
    }

    public static void InterstitialHandlerFailed(AdNetwork n, string message)
    {
        InterstitialAdsFailed.Invoke(n, message);
    }

    public static void VideoHandlerLoad(AdNetwork n)
    {
        VideoAdsLoad.Invoke(n);
    }

    public static void VideoHandlerOpen(AdNetwork n)
    {
        VideoAdsOpen.Invoke(n);
    }

    public static void VideoHandlerShow(AdNetwork n)
    {
        VideoAdsShow.Invoke(n);
    }

    public static void VideoHandlerStart(AdNetwork n)
    {
        VideoAdsStart.Invoke(n);
    }

    public static void VideoHandlerClicked(AdNetwork n)
    {
        VideoAdsClicked.Invoke(n);
    }

    public static void VideoHandlerRewarded(AdNetwork n)
    {
        VideoAdsRewarded.Invoke(n);
    }

    public static void VideoHandlerClosed(AdNetwork n)
    {
        VideoAdsClosed.Invoke(n);
    }

    public static void VideoHandlerFailed(AdNetwork n, string message)
    {
        VideoAdsFailed.Invoke(n, message);
    }

    public static void VideoAdsHandlerStatusContent(string content)
    {
        VideoAdsStatusContent.Invoke(content);
    }
    #endregion

    #region Setting Data
    /// <summary>
    /// Reads the stored settings (the defaults when none are stored, written back), applies the
    /// running platform's block over the defaults, keeps ads off once removed by purchase, and
    /// then starts loading the first rewarded videos.
    /// </summary>
    public static void SetData()
    {
        // An empty result, the fallback asked for here, means no ads settings are stored yet.
        string data = DatabaseScript.GetDataWithoutKey("ads", string.Empty);
        // The serialised defaults contain both platform blocks, so the first run stores a full
        // copy of Data for Android and iOS.
        if (data == string.Empty) { data = JsonUtility.ToJson(new RootAdsObject()); }
        // Written back on every call, even when nothing changed.
        DatabaseScript.SetDataWithoutKey("ads", data);

        // Malformed stored text makes JsonUtility throw here, before any field is set.
        RootAdsObject JsonValue = JsonUtility.FromJson<RootAdsObject>(data);
        // Every platform other than Android, the editor included, takes the iOS block.
        Data d = Application.platform == RuntimePlatform.Android ? JsonValue.Android : JsonValue.iOS;

        // Only the settings-driven switch is set here; IsAdsShow is left as it is.
        Is_Admin_AdsShow = AlneZo.DefaultValues.Bool(d.isAdsShow, Default.isAdsShow);
        IsTest = AlneZo.DefaultValues.Bool(d.IsTest, Default.IsTest);
        Is_FbPriority = AlneZo.DefaultValues.Bool(d.Is_FbPriority, Default.Is_FbPriority);
        Is_FbTesting = AlneZo.DefaultValues.Bool(d.Is_FbTesting, Default.Is_FbTesting);

        Google_BannerId = AlneZo.DefaultValues.String(d.Google_BannerId, Default.Google_BannerId);
        Google_InterstrialId = AlneZo.DefaultValues.String(d.Google_InterstrialId, Default.Google_InterstrialId);
        Google_VideoId = AlneZo.DefaultValues.String(d.Google_VideoId, Default.Google_VideoId);
        Google_NativeId = AlneZo.DefaultValues.String(d.Google_NativeId, Default.Google_NativeId);
        Google_Test_BannerId = AlneZo.DefaultValues.String(d.Google_Test_BannerId, Default.Google_Test_BannerId);
        Google_Test_InterstrialId = AlneZo.DefaultValues.String(d.Google_Test_InterstrialId, Default.Google_Test_InterstrialId);
        Google_Test_VideoId = AlneZo.DefaultValues.String(d.Google_Test_VideoId, Default.Google_Test_VideoId);
        Google_Test_NativeId = AlneZo.DefaultValues.String(d.Google_Test_NativeId, Default.Google_Test_NativeId);
        // The list text is picked first and then split, so a stored list replaces the default one
        // whole instead of being added to it.
        Google_TestAds_Device_List = SplitList(AlneZo.DefaultValues.String(d.Google_TestAds_Device_List, Default.Google_TestAds_Device_List));
        Google_Filter_Country = SplitList(AlneZo.DefaultValues.String(d.Google_Filter_Country, Default.Google_Filter_Country));

        Facebook_BannerId = AlneZo.DefaultValues.String(d.Facebook_BannerId, Default.Facebook_BannerId);
        Facebook_InterstrialId = AlneZo.DefaultValues.String(d.Facebook_InterstrialId, Default.Facebook_InterstrialId);
        Facebook_TestId = AlneZo.DefaultValues.String(d.Facebook_TestId, Default.Facebook_TestId);
        Facebook_Filter_Country = SplitList(AlneZo.DefaultValues.String(d.Facebook_Filter_Country, Default.Facebook_Filter_Country));

        Unity_GameId = AlneZo.DefaultValues.String(d.Unity_GameId, Default.Unity_GameId);
        Unity_PlacementId = AlneZo.DefaultValues.String(d.Unity_PlacementId, Default.Unity_PlacementId);

        AdblockSec = AlneZo.DefaultValues.Int(d.AdblockSec, Default.AdblockSec).ToString();
        ClickActiveSec = AlneZo.DefaultValues.Int(d.ClickActiveSec, Default.ClickActiveSec).ToString();
        MiniBannerSec = AlneZo.DefaultValues.Int(d.MiniBannerSec, Default.MiniBannerSec).ToString();
        MiniInterSec = AlneZo.DefaultValues.Int(d.MiniInterSec, Default.MiniInterSec).ToString();
        MiniNativeSec = AlneZo.DefaultValues.Int(d.MiniNativeSec, Default.MiniNativeSec).ToString();
        StartInterstrialSec = AlneZo.DefaultValues.Int(d.StartInterstrialSec, Default.StartInterstrialSec).ToString();
        InterIntervalSec = AlneZo.DefaultValues.Int(d.InterIntervalSec, Default.InterIntervalSec).ToString();

        InterClosePhoenixPop = AlneZo.DefaultValues.Int(d.InterClosePhoenixPop, Default.InterClosePhoenixPop);
        DailyVideoLimit = AlneZo.DefaultValues.Int(d.DailyVideoLimit, Default.DailyVideoLimit);
        // The int result widens to float implicitly.
        GoogleVideoIntervalSec = AlneZo.DefaultValues.Int(d.GoogleVideoIntervalSec, Default.GoogleVideoIntervalSec);
        UnityVideoIntervalSec = AlneZo.DefaultValues.Int(d.UnityVideoIntervalSec, Default.UnityVideoIntervalSec);

        // PhoenixIAP.AdblockDone stores "no" once ads are removed by purchase.
        if (DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KIsAdsShow, string.Empty).ToUpper() == "NO")
        {
            // ToUpper makes "no", "No" and "NO" all match; both switches go off, so the video and
            // Unity Ads start below is skipped.
            IsAdsShow = false;
            Is_Admin_AdsShow = false;
        }

        // Nothing else makes the first rewarded-video request or starts Unity Ads before the
        // player's first tap; PhoenixAds requests each next video itself.
        if (IsAdsShow && Is_Admin_AdsShow)
        {
            AlneZo.PhoenixAds.Instance.Google_RequestVideoAd();
            // Uses the Unity_GameId just read from storage, so this must stay after the id
            // assignments above.
            Advertisement.Initialize(Unity_GameId);
        }
    }

    /// <summary>
    /// A comma list as a list, without empty entries (an empty entry would match an empty
    /// country field).
    /// </summary>
    static List<string> SplitList(string commaList)
    {
        // Entries are not trimmed: "US, IN,,FR" gives "US", " IN" and "FR", and an empty or
        // all-comma string gives an empty list.
        return commaList.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
    }
    #endregion

    #region Data classes
    /// <summary>
    /// Serializable lets JsonUtility read and write it; the root holds one Data block per platform.
    /// </summary>
    [Serializable]
    public class RootAdsObject
    {
        /// <summary>
        /// Both blocks are created here, so new RootAdsObject() serialises to a full set of
        /// defaults for each platform.
        /// </summary>
        public Data Android = new Data();
        public Data iOS = new Data();
    }

    /// <summary>
    /// One platform's settings, all as text like the sibling models; the initialisers are the
    /// built-in defaults, and lists are comma lists.
    /// </summary>
    [Serializable]
    public class Data
    {
        /// <summary>
        /// Flags are stored as "true" or "false" text and numbers as digit text, read through the
        /// conversions in SetData and the field initialisers.
        /// </summary>
        public string isAdsShow = "true";
        public string IsTest = "false";
        public string Is_FbPriority = "false";
        public string Is_FbTesting = "false";
        public string Google_BannerId = "example-google-banner";
        public string Google_InterstrialId = "example-google-interstitial";
        public string Google_VideoId = "example-google-video";
        public string Google_NativeId = "";
        public string Google_Test_BannerId = "";
        public string Google_Test_InterstrialId = "";
        public string Google_Test_VideoId = "";
        public string Google_Test_NativeId = "";
        public string Google_TestAds_Device_List = "";
        public string Google_Filter_Country = "";
        public string Facebook_BannerId = "example-facebook-banner";
        public string Facebook_InterstrialId = "example-facebook-interstitial";
        public string Facebook_TestId = "";
        public string Facebook_Filter_Country = "";
        public string Unity_GameId = "example-unity-game";
        public string Unity_PlacementId = "example-unity-placement";
        public string AdblockSec = "3600";
        public string ClickActiveSec = "86400";
        public string MiniBannerSec = "0";
        public string MiniInterSec = "300";
        public string MiniNativeSec = "0";
        public string StartInterstrialSec = "30";
        public string InterIntervalSec = "60";
        public string InterClosePhoenixPop = "2";
        public string DailyVideoLimit = "10";
        public string GoogleVideoIntervalSec = "30";
        public string UnityVideoIntervalSec = "30";
    }
    #endregion
}
