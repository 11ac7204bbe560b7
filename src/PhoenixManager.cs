/*
 * Builds the app's shared services when the scene starts. Each service is made by instantiating
 * Prefab, naming it and adding its components, and popups and overlays are loaded from Resources
 * by name. The product list is filled before the IAP components are added.
 */
using UnityEngine;

public class PhoenixManager : MonoBehaviour
{
    public static PhoenixManager Instance;

    public GameObject Prefab;

    void Awake()
    {
        // Every new instance overwrites the static Instance, so the last one to wake is the one
        // kept.
        Instance = this;
    }

    /// <summary>
    /// Each service gets its own copy of Prefab named for what it holds. If a Resources name below
    /// does not exist, Load returns null and Instantiate throws, which stops the rest of Start.
    /// </summary>
    void Start()
    {
        PhoenixLogger.PhoenixLog("Awake-API");
        GameObject apiObj = Instantiate(Prefab);
        apiObj.name = "API";
        apiObj.AddComponent<PhoenixAPI>();

        PhoenixLogger.PhoenixLog("Awake-Ads");
        GameObject adsObj = Instantiate(Prefab);
        adsObj.name = "AdsManager";
        adsObj.AddComponent<AlneZo.PhoenixAds>();

        PhoenixLogger.PhoenixLog("ScoreManager");
        GameObject scoreObj = Instantiate(Prefab);
        scoreObj.name = "ScoreManager";
        var scoreScript = scoreObj.AddComponent<AlneZo.ScoreManager>();
        GameObject scoreAnimationObj = Instantiate(Resources.Load("ScoreAnimation", typeof(GameObject))) as GameObject;
        scoreAnimationObj.name = "ScoreAnimation";

        GameObject coinObj = Instantiate(Prefab);
        coinObj.name = "CoinManager";
        var coinScript = coinObj.AddComponent<AlneZo.CoinManager>();

        GameObject dailyGO = Instantiate(Prefab);
        dailyGO.name = "DailyReward";
        var daily = dailyGO.AddComponent<PhoenixDailyReward>();

        // Called before the IAP components are added, so iapList is already filled when PhoenixIAP
        // and PhoenixIAPManager start.
        PhoenixIAPModel.AddProduct();

        GameObject iapGo = Instantiate(Prefab);
        iapGo.name = "IAP";
        var iapScript = iapGo.AddComponent<PhoenixIAP>();
        var iapManager = iapGo.AddComponent<AlneZo.PhoenixIAPManager>();

        GameObject commonGO = Instantiate(Prefab);
        commonGO.name = "CommonUI";
        var commonScript = commonGO.AddComponent<CommonScript>();

        GameObject permissionGO = Instantiate(Prefab);
        permissionGO.name = "UNIAndroidPermission";
        var permissionScript = permissionGO.AddComponent<UniAndroidPermission>();
        // UniAndroidPermission and PhoenixAndroidPermission share one object. HttpScript and
        // MarketingScript below also share one.
        var phoenixAndroidPerm = permissionGO.AddComponent<PhoenixAndroidPermission>();

        GameObject httpGO = Instantiate(Prefab);
        httpGO.name = "HttpManager";
        var httpScript = httpGO.AddComponent<HttpScript>();
        var marketingScript = httpGO.AddComponent<MarketingScript>();

        GameObject shareGO = Instantiate(Prefab);
        shareGO.name = "NativeShareHandler";
        var shareScript = shareGO.AddComponent<NativeSharehandler>();

        GameObject notificationGO = Instantiate(Prefab);
        notificationGO.name = "NotificationHandler";
        var notificationScript = notificationGO.AddComponent<PhoenixNotification>();

        GameObject versionGO = Instantiate(Prefab);
        versionGO.name = "VersionTracker";
        var versionUpdate = versionGO.AddComponent<VersionUpdater>();

        // From here on, the objects are whole prefabs loaded from Resources rather than copies of
        // Prefab.
        GameObject toastGO = Instantiate(Resources.Load("Toast", typeof(GameObject))) as GameObject;
        toastGO.name = "Toast";

        GameObject popupGO = Instantiate(Resources.Load("NoInternetPopup", typeof(GameObject))) as GameObject;
        popupGO.name = "NoInternetPopup";

        GameObject maintainanceGO = Instantiate(Resources.Load("MaintainancePopup", typeof(GameObject))) as GameObject;
        maintainanceGO.name = "MaintainancePopup";

        GameObject reviewGO = Instantiate(Resources.Load("ReviewMePopup", typeof(GameObject))) as GameObject;
        reviewGO.name = "ReviewMePopup";

        GameObject updateGO = Instantiate(Resources.Load("UpdateVersionPopup", typeof(GameObject))) as GameObject;
        updateGO.name = "UpdateVersionPopup";

        GameObject adpGO = Instantiate(Resources.Load("AccessDeniedPopup", typeof(GameObject))) as GameObject;
        adpGO.name = "AccessDeniedPopup";

        GameObject coinCollectorGO = Instantiate(Resources.Load("CoinCollector", typeof(GameObject))) as GameObject;
        coinCollectorGO.name = "CoinCollector";

        GameObject oneBuyGo = Instantiate(Resources.Load("OneBuyOffer", typeof(GameObject))) as GameObject;
        oneBuyGo.name = "OneBuyOffer";

        GameObject exitGo = Instantiate(Resources.Load("ExitPopup", typeof(GameObject))) as GameObject;
        exitGo.name = "ExitPopup";
    }
}
