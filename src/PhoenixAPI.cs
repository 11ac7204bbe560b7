/*
 * Fetches remote configuration into the local database and then has every model reload from it,
 * starting once any permission step is done. Start either calls ApiCall directly or asks
 * PhoenixAndroidPermission for a permission, and the grant comes back through PermissionDone.
 * ApiCall treats an empty install date as the first run. Otherwise it fetches only when the stored
 * call day differs from today and the network is reachable. In every branch DataUpdate runs,
 * either directly or at the end of ApiCallSaveInDB, which writes each keyword/value pair into
 * DatabaseScript.
 */
using UnityEngine;
using System.Collections;
using System;
using AlneZo;
using PhoenixLibrary;

public class PhoenixAPI : Singleton<PhoenixAPI>
{
    #region allFunctions
    /// <summary>
    /// Each model reloads its values from the database; SetDataUpdate runs last so DataUpdated
    /// subscribers see every model already refreshed.
    /// </summary>
    void DataUpdate()
    {
        LevelSelectionModel.SetWorldConfig();

        PhoenixLogger.SetData();
        PhoenixSecurityModel.SetData();
        PhoenixOfferModel.SetData();
        PhoenixGameInfoModel.SetData();
        PhoenixCrossPromoModel.SetData();
        PhoenixRatingModel.SetData();
        PhoenixRemoveAdsPopModel.SetData();
        MarketModel.SetData();
        PhoenixAdsModel.SetData();
        PhoenixNotificationModel.SetData();
        GameManagerModel.SetData();
        VersionModel.SetData();
        PhoenixStoreModel.SetData();
        PhoenixIAPModel.SetData();
        PhoenixAPIModel.SetDataUpdate(true);
    }

    private void Start()
    {
        MarketModel.SetMarketBundleId();
        // When the package check passes, storage permission must be granted before ApiCall runs;
        // otherwise location is requested and ApiCall runs at once without waiting for the answer.
        if (MarketingScript.checkPackageAppIsPresent())
        {
            if (UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
            {
                ApiCall();
            }
            else
            {
                // ApiCall is deferred here; PhoenixAndroidPermission calls PermissionDone after
                // the grant.
                PhoenixAndroidPermission.Instance.RequestPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE);
            }
        }
        else
        {
            PhoenixAndroidPermission.Instance.RequestPermission(AndroidPermission.ACCESS_FINE_LOCATION);
            ApiCall();
        }
    }

    IEnumerator SC_PermissionDone()
    {
        yield return new WaitForSeconds(1.0f);
        ApiCall();
    }

    /// <summary>
    /// ApiCall runs one second later through a coroutine, so this component must be active when
    /// PermissionDone is called.
    /// </summary>
    public void PermissionDone()
    {
        StartCoroutine(SC_PermissionDone());
    }

    public void ApiCall()
    {
        string checkApiCallAvailable = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledDate, string.Empty);
        if (checkApiCallAvailable == string.Empty)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                DataUpdate();
            }
            else
            {
                ApiCallSaveInDB();
            }
            // These timestamps are written on the first run even when the fetch was skipped
            // offline; dates use Common.dateFormater, times are tick counts.
            DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KMApiLastTime, DateTime.Now.Ticks.ToString(), true);
            DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KAPICallToday, DateTime.Now.ToString(Common.dateFormater), true);

            DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledDate, DateTime.Now.ToString(Common.dateFormater), true);
            DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledTime, DateTime.Now.Ticks.ToString(), true);
        }
        else
        {
            // Runs before the daily check so a stored install time later than now is pulled back
            // first.
            InstallDateCorrection();
            checkApiCallAvailable = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KAPICallToday, string.Empty);
            // Formatted date strings are compared, so a fetch happens at most once per formatted
            // day; a stored value equal to today's string skips the network.
            if (checkApiCallAvailable == DateTime.Now.ToString(Common.dateFormater))
            {
                DataUpdate();
            }
            else
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    DataUpdate();
                }
                else
                {
                    ApiCallSaveInDB();
                    // Stamped only after an online fetch, so an offline day is retried on the next
                    // call.
                    DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KAPICallToday, DateTime.Now.ToString(Common.dateFormater), true);
                }
            }
        }

        MarketingScript.NewDate();
        PhoenixAdsModel.GameStartTime = DateTime.Now.Ticks.ToString();

        // KAppUpdatedTime is stamped only when a stored version exists and differs, e.g. stored
        // "1.0" against Application.version "1.1"; the current version is saved in both branches.
        string cVersion = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KCurrentVersion, string.Empty);
        if (cVersion == string.Empty)
        {
            DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KCurrentVersion, Application.version, true);
        }
        else
        {
            if (cVersion != Application.version)
            {
                DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KAppUpdatedTime, DateTime.Now.Ticks.ToString(), true);
            }
            DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KCurrentVersion, Application.version, true);
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        //Set weekly Notification in both case
        Singleton<PhoenixNotification>.Instance.SetWeeklyNotification(true);

        Singleton<VersionUpdater>.Instance.CheckUpdateAvailable();
        HudScript.Instance.HudDeactivated();

        PhoenixAdsModel.InterstitialTimeTicks = DateTime.Now.Ticks.ToString();
        Singleton<PhoenixAds>.Instance.InterstitialAds(true);
    }

    /// <summary>
    /// Refetches when the seconds since KMApiLastTime reach Common.marketingAPIConfigRetriveDays;
    /// e.g. a value of 3600 with the last call two hours earlier gives 7200 &gt;= 3600 and fetches,
    /// otherwise only DataUpdate runs. Convert.ToInt64 throws if the stored value is not numeric.
    /// </summary>
    public void MarketUserApiConfig()
    {
        string cApiDate = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KMApiLastTime, string.Empty);
        if (cApiDate == string.Empty)
        {
            ApiCallSaveInDB();
            //set Api call time
            DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KMApiLastTime, DateTime.Now.Ticks.ToString(), true);
        }
        else
        {
            DateTime dateTime = new DateTime(Convert.ToInt64(cApiDate));
            if (DateTime.Now.Subtract(dateTime).TotalSeconds >= Convert.ToDouble(Common.marketingAPIConfigRetriveDays))
            {
                //Api call
                ApiCallSaveInDB();
                DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KMApiLastTime, DateTime.Now.Ticks.ToString(), true);
            }
            else
            {
                DataUpdate();
            }
        }
    }

    /// <summary>
    /// If the stored install time is later than now, for example because the device clock now reads
    /// earlier, it becomes now minus seven days; an empty value is left alone.
    /// </summary>
    void InstallDateCorrection()
    {
        string installedDate = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledTime, string.Empty);
        if (installedDate != string.Empty)
        {
            if (Convert.ToInt64(installedDate) > DateTime.Now.Ticks)
            {
                DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledTime, DateTime.Now.AddDays(-7).Ticks.ToString(), true);
            }
        }
    }

    #endregion




    #region ApiCallSaveInDB
    /// <summary>
    /// HttpScript.Get for the main link runs before the try block, so only failures after it, such
    /// as JSON parsing, reach the cached fallback. DataUpdate at the end runs on success, on
    /// failure and on empty responses alike.
    /// </summary>
    void ApiCallSaveInDB()
    {
        string response = HttpScript.Instance.Get(PhoenixAPIModel.getLink());

        try
        {
            // An empty response or a false status leaves the database as it was.
            if (response != string.Empty)
            {
                PhoenixAPIModel.RootObjectAPIJsonResponse target = JsonUtility.FromJson<PhoenixAPIModel.RootObjectAPIJsonResponse>(response);
                if (target.status)
                {
                    PhoenixAPIModel.RootObjectAPIJsonResponse.KeyValueDisc[] mData = target.data;
                    for (int i = 0; i < mData.Length; i++)
                    {
                        DatabaseScript.SetDataWithoutKey(mData[i].keyword, mData[i].value, true);
                    }
                    // Only the main response is cached, and only when its status is true;
                    // SetUpdatedPreviousData replays it.
                    DatabaseScript.SetDataWithoutKey(Common.lastApiResponseKey, response, true);
                }
            }

            // Cross-promo pairs are written the same way but are not cached.
            response = HttpScript.Instance.Get(PhoenixAPIModel.getCrossPromoLink());
            if (response != string.Empty)
            {
                PhoenixAPIModel.RootObjectAPIJsonResponse target = JsonUtility.FromJson<PhoenixAPIModel.RootObjectAPIJsonResponse>(response);
                if (target.status)
                {
                    PhoenixAPIModel.RootObjectAPIJsonResponse.KeyValueDisc[] mData = target.data;
                    for (int i = 0; i < mData.Length; i++)
                    {
                        DatabaseScript.SetDataWithoutKey(mData[i].keyword, mData[i].value, true);
                    }
                }
            }
        }
        catch
        {
            SetUpdatedPreviousData();
        }


        //Set Data in Local
        DataUpdate();
    }
    #endregion

    #region Retrive Old Data
    /// <summary>
    /// Rewrites every pair from the cached response; with nothing cached it does nothing, and its
    /// own parsing sits outside any try block.
    /// </summary>
    void SetUpdatedPreviousData()
    {
        string response = DatabaseScript.GetDataWithoutKey(Common.lastApiResponseKey, string.Empty);
        if (response != string.Empty)
        {
            PhoenixAPIModel.RootObjectAPIJsonResponse target = JsonUtility.FromJson<PhoenixAPIModel.RootObjectAPIJsonResponse>(response);
            if (target.status)
            {
                PhoenixAPIModel.RootObjectAPIJsonResponse.KeyValueDisc[] mData = target.data;
                for (int i = 0; i < mData.Length; i++)
                {
                    DatabaseScript.SetDataWithoutKey(mData[i].keyword, mData[i].value, true);
                }
            }
        }
    }
    #endregion
}
