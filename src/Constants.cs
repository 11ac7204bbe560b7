/// <summary>
/// Plain values shared by the game's scripts. They are const, so every static initialiser that
/// reads them (e.g. VersionModel.DefaultString) sees them at once, in any order.
/// </summary>
public static class GlobalConst
{
    public const string NoThing = "";
    public const string ZeroFloat = "0";
    public const string one = "1";
    // VersionModel.DefaultString opens and closes its JSON with these (see PhoenixDatabaseKey.JSON).
    public const string Braces = "{";
    public const string Braces2 = "\"}}";
    public const string Activie_Trigger = "Close";
}

/// <summary>
/// Android class, method and field names for the Java bridge, as those Android APIs name them,
/// and other shared values.
/// </summary>
public static class Common
{
    public const string android_unity_player = "com.unity3d.player.UnityPlayer";
    public const string android_current_activity = "currentActivity";
    public const string android_current_activity_call = "startActivity";
    public const string android_uri_class = "android.net.Uri";
    public const string android_class_uri_method = "fromParts";
    public const string android_uri_scheme = "package";
    public const string android_class_intent_setting = "android.content.Intent";
    public const string android_intent_settings = "android.settings.APPLICATION_DETAILS_SETTINGS";
    public const string android_intent_add_category = "addCategory";
    public const string android_intent_category = "android.intent.category.DEFAULT";
    public const string android_intent_new_task = "addFlags";
    public const string android_intent_package_manager = "getPackageManager";
    public const string android_intent_labelled_activity = "getInstalledApplications";
    public const string android_intent_size = "size";
    public const string android_intent_get = "get";
    public const string android_intent_package_name = "packageName";
    public const string android_intent_launch = "getLaunchIntentForPackage";

    public const string dateFormater = "dd/MM/yyyy";
    // One day in seconds.
    public const string marketingAPIConfigRetriveDays = "86400";
    // Storage key of the last good main API response.
    public const string lastApiResponseKey = "KLastApiResponse";
    public const string playNowText = "PLAY NOW";
    public const string freeText = "FREE";
    public const string androidStoreLink = "https://play.google.com/store/apps/details?id=";
}

/// <summary>
/// Storage keys of the remote settings blocks.
/// </summary>
public static class PhoenixRemote
{
    public const string gameinfo = "gameinfo";
    public const string cross_promo = "cross_promo";
    public const string cross_promo_search = "cross_promo_search";
}

public static class PhoenixConstant
{
    public static string Device
    {
        get { return PhoenixLogger.GetDeviceID(); }
    }
}

/// <summary>
/// The name of the first secret item of each world (ClickScript compares it with the tapped
/// object's name) and the geo-IP lookup address that CountryModel asks when online.
/// </summary>
public static class WordleDetectiveTag
{
    public const string levelOne_First_SecretItemTag = "Key";
    public const string levelTwo_First_SecretItemTag = "Compass";
    public const string levelThree_First_SecretItemTag = "Magnifier";
    public const string levelFour_First_SecretItemTag = "Map";
    public const string levelFive_First_SecretItemTag = "Lantern";
    public const string levelSix_First_SecretItemTag = "Pocket Watch";
    public const string levelSeven_First_SecretItemTag = "Letter";
    public const string levelEight_First_SecretItemTag = "Badge";
    public const string levelNine_First_SecretItemTag = "Camera";
    public const string levelTen_First_SecretItemTag = "Handcuffs";
    public const string levelEleven_First_SecretItemTag = "Ring";
    public const string levelTwelve_First_SecretItemTag = "Notebook";
    public const string levelThirteen_First_SecretItemTag = "Medal";
    public const string levelFourteen_First_SecretItemTag = "Telescope";

    public const string wordleDetective_CountryDetail = "http://ip-api.com/json/";
}

namespace AlneZo.Extensions
{
    /// <summary>
    /// PlayerPrefs keys.
    /// </summary>
    public static class PPK
    {
        public const string KDailyRewardTimer = "PHOENIX_NEXT_DAILY_REWARD_TIME";
    }
}
