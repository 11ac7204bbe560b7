using System;
using UnityEngine;

/// <summary>
/// Holds the coin settings: the starting balance, the coins for a collected object, a rewarded
/// video and the daily reward, the daily reward's notice and waiting time, and the coins of each
/// store bundle.
/// </summary>
public class PhoenixStoreModel : MonoBehaviour
{
    #region default Values
    /// <summary>
    /// Built-in defaults, the same for both platforms. Declared above the fields below, whose
    /// initialisers read it, so the coins are right even before SetData runs.
    /// </summary>
    private static Data Default = new Data();
    #endregion

    internal static int DefaultCoin = Convert.ToInt32(Default.DefaultCoin);
    internal static int CollectObjectCoin = Convert.ToInt32(Default.CollectObjectCoin);
    internal static int VideoCoin = Convert.ToInt32(Default.VideoCoin);
    internal static int DailyRewardCoin = Convert.ToInt32(Default.DailyRewardCoin);
    internal static string DailyRewardMessage = Default.DailyRewardMessage;
    internal static string DailyRewardTime = Default.DailyRewardTime;
    /// <summary>
    /// One entry per coin bundle of PhoenixIAPModel.AddProduct, in order; an entry may be several
    /// numbers joined by '+', which are added up.
    /// </summary>
    internal static string Store = Default.Store;

    #region Setting Data
    public static void SetData()
    {
        string data = DatabaseScript.GetDataWithoutKey("store", string.Empty);
        if (data == string.Empty) { data = JsonUtility.ToJson(new RootStoreObject()); }
        // The value is written back so that the default is stored when nothing was.
        DatabaseScript.SetDataWithoutKey("store", data);

        RootStoreObject JsonValue = JsonUtility.FromJson<RootStoreObject>(data);
        // Every platform other than Android, the editor included, takes the iOS block.
        Data d = Application.platform == RuntimePlatform.Android ? JsonValue.Android : JsonValue.iOS;

        DefaultCoin = AlneZo.DefaultValues.Int(d.DefaultCoin, Default.DefaultCoin);
        CollectObjectCoin = AlneZo.DefaultValues.Int(d.CollectObjectCoin, Default.CollectObjectCoin);
        VideoCoin = AlneZo.DefaultValues.Int(d.VideoCoin, Default.VideoCoin);
        DailyRewardCoin = AlneZo.DefaultValues.Int(d.DailyRewardCoin, Default.DailyRewardCoin);
        DailyRewardMessage = AlneZo.DefaultValues.String(d.DailyRewardMessage, Default.DailyRewardMessage);
        DailyRewardTime = AlneZo.DefaultValues.Int(d.DailyRewardTime, Default.DailyRewardTime).ToString();
        Store = AlneZo.DefaultValues.String(d.Store, Default.Store);
    }
    #endregion

    #region Data classes
    [Serializable]
    public class RootStoreObject
    {
        public Data Android = new Data();
        public Data iOS = new Data();
    }

    /// <summary>
    /// One platform's settings, all as text; the initialisers are the built-in defaults.
    /// </summary>
    [Serializable]
    public class Data
    {
        public string DefaultCoin = "100";
        public string CollectObjectCoin = "5";
        public string VideoCoin = "50";
        public string DailyRewardCoin = "50";
        public string DailyRewardMessage = "Your daily reward is ready!";
        public string DailyRewardTime = "86400";
        public string Store = "100,250,500,1000,2500,5000,10000";
    }
    #endregion
}
