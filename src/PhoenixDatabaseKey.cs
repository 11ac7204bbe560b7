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
    }
    #endregion
}
