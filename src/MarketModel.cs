using System;
using UnityEngine;

/// <summary>
/// Holds the marketing settings: the bundle id of the partner app that MarketingScript looks for.
/// They come from stored remote data, or built-in defaults when nothing is stored.
/// </summary>
public class MarketModel : MonoBehaviour
{
    #region default Values
    private static string Android_Bundle = "com.example.partner";
    private static string iOS_Bundle = "com.example.partner";
    #endregion

    private static string MarketKey = "market";

    public static string MarketBundleId = string.Empty;

    /// <summary>
    /// Values are spliced into the JSON unescaped, so no default may contain a double quote.
    /// </summary>
    private static string DefaultString = @"{""Android"":{""Bundle"":""" + Android_Bundle + @"""},""iOS"":{""Bundle"":""" + iOS_Bundle + @"""}}";

    /// <summary>
    /// Reads the stored setting without writing it, so it can run before the settings load.
    /// </summary>
    public static void SetMarketBundleId()
    {
        string data = DatabaseScript.GetDataWithoutKey(MarketKey, string.Empty);
        if (data == string.Empty) { data = DefaultString; }

        RootMarketObject JsonValue = JsonUtility.FromJson<RootMarketObject>(data);
        // Every platform other than Android, including the editor, takes the iOS values.
        if (Application.platform == RuntimePlatform.Android)
        {
            MarketBundleId = AlneZo.DefaultValues.String(JsonValue.Android.Bundle, Android_Bundle);
        }
        else
        {
            MarketBundleId = AlneZo.DefaultValues.String(JsonValue.iOS.Bundle, iOS_Bundle);
        }
    }

    public static void SetData()
    {
        string data = DatabaseScript.GetDataWithoutKey(MarketKey, string.Empty);
        if (data == string.Empty) { data = DefaultString; }
        // The value is written back so that the default is stored when nothing was.
        DatabaseScript.SetDataWithoutKey(MarketKey, data);
        SetMarketBundleId();
    }

    [Serializable]
    public struct RootMarketObject
    {
        public Data Android;
        public Data iOS;

        [Serializable]
        public struct Data
        {
            public string Bundle;
        }
    }
}
