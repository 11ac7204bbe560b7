using System;
using UnityEngine;

/// <summary>
/// Holds the offer settings: whether the offer popup is on and how long after install it may
/// first show, and whether the store offer is on and by how much it multiplies bundle coins.
/// </summary>
public class PhoenixOfferModel : MonoBehaviour
{
    #region default Values
    /// <summary>
    /// Built-in defaults, the same for both platforms. Declared above the fields below, whose
    /// initialisers read it.
    /// </summary>
    private static Data Default = new Data();
    #endregion

    internal static bool IsShow = Convert.ToBoolean(Default.isShow);
    internal static int MiniSec = Convert.ToInt32(Default.MiniSec);
    internal static bool IsStoreOffer = Convert.ToBoolean(Default.isStoreOffer);
    internal static int Multiplycoin = Convert.ToInt32(Default.Multiplycoin);

    #region Setting Data
    public static void SetData()
    {
        string data = DatabaseScript.GetDataWithoutKey("offer", string.Empty);
        if (data == string.Empty) { data = JsonUtility.ToJson(new RootOfferObject()); }
        // The value is written back so that the default is stored when nothing was.
        DatabaseScript.SetDataWithoutKey("offer", data);

        RootOfferObject JsonValue = JsonUtility.FromJson<RootOfferObject>(data);
        // Every platform other than Android, the editor included, takes the iOS block.
        Data d = Application.platform == RuntimePlatform.Android ? JsonValue.Android : JsonValue.iOS;

        IsShow = AlneZo.DefaultValues.Bool(d.isShow, Default.isShow);
        MiniSec = AlneZo.DefaultValues.Int(d.MiniSec, Default.MiniSec);
        IsStoreOffer = AlneZo.DefaultValues.Bool(d.isStoreOffer, Default.isStoreOffer);
        Multiplycoin = AlneZo.DefaultValues.Int(d.Multiplycoin, Default.Multiplycoin);
    }
    #endregion

    #region Data classes
    [Serializable]
    public class RootOfferObject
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
        public string isShow = "true";
        public string MiniSec = "3600";
        public string isStoreOffer = "false";
        public string Multiplycoin = "2";
    }
    #endregion
}
