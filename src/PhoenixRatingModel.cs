/*
 * Loads the compulsory-rating delay for the current platform from a stored JSON string, and seeds
 * storage with a built-in default the first time.
 */
using System;
using UnityEngine;
using AlneZo;

public class PhoenixRatingModel : MonoBehaviour
{
    //Default values.
    static string Android_CompulsorySec = 坱.唎; //Minimum data to rate. //Values are in sec,
    static string iOS_CompulsorySec = 坱.唎; //Minimum data to rate. //Values are in sec,

    /// <summary>
    /// Default JSON built from 坱 fragments around the two platform values. Both platforms start
    /// from the same value.
    /// </summary>
    static string DefaultString = ""
        + 坱.唟 + Android_CompulsorySec
        + 坱.唠 + iOS_CompulsorySec
        + 坱.哰;

    /// <summary>
    /// Used until SetData runs. 86400 seconds is 24 × 60 × 60, one day.
    /// </summary>
    internal static int CompulsorySec = 86400;
    internal static bool isThisTimeSkipRating = false;

    public static void SetData()
    {
        // An empty result means nothing was stored. The default is then used and written back, so
        // later reads return it.
        string dataString = DatabaseScript.GetDataWithoutKey(坱.唞, "");

        if (dataString == string.Empty)
        {
            dataString = DefaultString;
        }
        DatabaseScript.SetDataWithoutKey(坱.唞, dataString);

        RootRatingObject rootProps =
            JsonUtility.FromJson<RootRatingObject>(dataString);

        // Every non-Android platform, the editor included, reads the iOS block.
        if (Application.platform == RuntimePlatform.Android)
        {
            CompulsorySec = DefaultValues.Int(rootProps.Android.CompulsorySec, Android_CompulsorySec);
        }
        else
        {
            CompulsorySec = DefaultValues.Int(rootProps.iOS.CompulsorySec, iOS_CompulsorySec);
        }
    }

    [Serializable]
    public struct RootRatingObject
    {
        public Data Android;
        public Data iOS;

        [Serializable]
        public struct Data
        {
            public String CompulsorySec;
        }
    }
}
