/*
 * Holds the shared actions for UI buttons, each of which plays the button click sound first:
 * opening a social page, more games, rating, ad blocking, achievements and sharing. Platform
 * checks choose between Android JNI calls through AndroidJavaClass and the cross-platform plugin
 * calls. The Panels enum names the screens that other scripts, such as CoinScript, pass around to
 * say where the player came from.
 */
using AlneZo;
using UnityEngine;

public class CommonScript : Singleton<CommonScript>
{
    public static Panels CorrectPanel;
    public enum Panels
    {
        Home, Store, DailyReward, CoinCollector, Setting, Adblock, AdblockActivated, CustomPopup, Pause, Revive, Level, Offer, Playing, GameOver
    }

    /// <summary>
    /// On Android the app link opens when the package is installed, and the page link opens
    /// otherwise. In the editors it is always the page link. On any other platform the iOS check
    /// returns false, so the page link opens there too.
    /// </summary>
    public void Facebook()
    {
        PhoenixSound.Instance.ButtonClickSound();
        if (Application.platform == RuntimePlatform.Android)
        {
            if (CheckAndroidFacebookInstalled())
            {
                Application.OpenURL(PhoenixGameInfoModel.FbAppLink);
            }
            else
            {
                Application.OpenURL(PhoenixGameInfoModel.Facebook_Page_Link);
            }
        }
        else if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            Application.OpenURL(PhoenixGameInfoModel.Facebook_Page_Link);
        }
        else
        {
            if (CheckiOSFacebookInstalled())
            {
                Application.OpenURL(PhoenixGameInfoModel.FbAppLink);
            }
            else
            {
                Application.OpenURL(PhoenixGameInfoModel.Facebook_Page_Link);
            }
        }
    }

    /// <summary>
    /// Walks the installed applications through JNI, going from UnityPlayer.currentActivity to
    /// getPackageManager and then getInstalledApplications with flags 0. It returns true at the
    /// first packageName equal to appToLookfor, and false when the list has no match or is empty.
    /// </summary>
    private bool CheckAndroidFacebookInstalled()
    {
        string appToLookfor = "com.facebook.katana";

        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject apps = packageManager.Call<AndroidJavaObject>("getInstalledApplications", 0);

        int count = apps.Call<int>("size");

        for (int i = 0; i < count; i++)
        {
            AndroidJavaObject app = apps.Call<AndroidJavaObject>("get", i);
            string packageName = app.Get<string>("packageName");

            if (packageName.CompareTo(appToLookfor) == 0)
            {
                return true;
            }

        }
        return false;
    }

    public static bool CheckiOSFacebookInstalled()
    {
        return false;
    }

    public void MoreGames()
    {
        PhoenixSound.Instance.ButtonClickSound();
        MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.MoreGamesShow);
    }

    public void RateUs()
    {
        PhoenixSound.Instance.ButtonClickSound();
        MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.RatingButton);
    }

    public void ActivateAdblock()
    {
        PhoenixSound.Instance.ButtonClickSound();
        // An empty string is the fallback when the key has no stored value.
        string isInstalled = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KIsAdsShow, string.Empty);
        // Any stored value means ad blocking is already on; an empty value counts as off.
        if (isInstalled != string.Empty)
        {
            MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.AdblockAlreadyActivate);
        }
        else
        {
            MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.AdblockActivate);
        }
    }

    public void Achievement()
    {
        PhoenixSound.Instance.ButtonClickSound();
        AlneZoervice.ShowAchievementsUI();
    }

    /// <summary>
    /// On Android this builds an ACTION_SEND intent of type text/plain that carries the share
    /// message, and starts it straight from the current activity. Other platforms hand the text to
    /// MobileNativeShare.
    /// </summary>
    public void ShareMessage()
    {
        PhoenixSound.Instance.ButtonClickSound();
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent"))
            using (AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent"))
            {
                // These builder calls change intentObject itself. The using blocks only dispose
                // the Java references that the calls return.
                using (AndroidJavaObject itnt = intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"))) { };
                using (AndroidJavaObject itnt = intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), PhoenixGameInfoModel.ShareMessage)) { };
                using (AndroidJavaObject itnt = intentObject.Call<AndroidJavaObject>("setType", "text/plain")) { };

                AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
                ca.Call("startActivity", intentObject);
            }
        }
        else
        {
            MobileNativeShare.ShareText(PhoenixGameInfoModel.ShareMessage);
        }
    }
}
