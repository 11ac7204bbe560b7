using UnityEngine;
using AlneZo;

public class PhoenixDatabaseKey : MonoBehaviour
{
    #region DatabaseKeys
    /// <summary>
    /// CoinManager keeps the coin balance split across KMApiLastTime and KPhoenixAdsBlockTime, and
    /// their sum is the balance.
    /// </summary>
    public enum DatabaseKey
    {
        KAppInstalledDate,
        KMApiLastTime,
        KAPICallToday,
        KAppInstalledTime,
        KCurrentVersion,
        KAppUpdatedTime,
        KPhoenixAdsBlockTime,
        KInterSkipLoadSec,
        KIsAdsShow,
        KIsUnlockAllObject,
        KIsFirstPurchaseDone,
        KLocalNotiAndroidId,
        KLocalNotiAndroidWeekId,
        KRateUsVersion,
        KHardPopUpVersion,
        KIsTutorial,
        KVersionJSON,
        KCountryDetail,
    }
    #endregion

    /// <summary>
    /// Pieces of VersionModel.DefaultString, which with GlobalConst.Braces/Braces2 make
    /// {"Android":{"Version":"0","Hard":"","Message":""},"iOS":{...}}. Quote closes a value; the
    /// comma leads the next key, so one Quote serves inside and between the blocks.
    /// </summary>
    public static class JSON
    {
        public const string AndroidHead = "\"Android\":{\"Version\":\"";
        public const string iOSHead = "},\"iOS\":{\"Version\":\"";
        public const string Hard = ",\"Hard\":\"";
        public const string Message = ",\"Message\":\"";
        public const string Quote = "\"";
    }
}
