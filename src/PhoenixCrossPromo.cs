/*
 * Shows one randomly chosen cross-promotion card in a panel. ShowCrossPromoUI hides and resets the
 * panel, then stops unless the network is reachable, the model allows showing, enough time has
 * passed since install and the list is non-empty. The coroutine picks an entry and asks
 * PhoenixCrossPromoDownloader for its icon if needed. It waits each frame until the entry is
 * flagged downloaded, then fills the texts, labels and image and shows the panel. PromoClick opens
 * the promoted app when installed, and its store page otherwise.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using PhoenixLibrary;
using System.Collections.Generic;
using System.Collections;
using System;

public class PhoenixCrossPromo : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; with several instances the last one to wake is kept.
    /// </summary>
    public static PhoenixCrossPromo Instance;
    
    public GameObject LandScapePanel;

    private int currentSelectedIndex = 0;

    private bool isImageDownloaded = false;

    public RawImage[] rawImage;
    public Text[] GameNameText;
    public Text[] GameButtonText;
    public GameObject[] GameAdsLabes;

    private string CurrentPlatformBundle = string.Empty;

    private string iOSStoreLink = string.Empty;

    public Vector3 InitPos;
    public Vector3 UpdatePos;

    public GameObject[] AdjustmentObject;

    #region MonoMethods
    private void Awake()
    {
        Instance = this;
        LandScapePanel.SetActive(false);
    }
    #endregion

    #region Promo Same Panel showUi
    public void ShowCrossPromoUI()
    {
        // The reset runs before the gate checks, so any failed check leaves the panel hidden with
        // objects at InitPos.
        isImageDownloaded = false;

        LandScapePanel.SetActive(false);

        for (int i = 0; i < AdjustmentObject.Length; i++)
        {
            AdjustmentObject[i].transform.localPosition = InitPos;
        }

        for (int i = 0; i < GameAdsLabes.Length; i++)
        {
            GameAdsLabes[i].SetActive(false);
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }

        if (!PhoenixCrossPromoModel.IsShow)
        {
            return;
        }

        if (!MinimumTimeAchive())
        {
            return;
        }

        if (PhoenixCrossPromoModel.crossList.Count > 0)
        {
            StartCoroutine(WaitForGameInfoDownload());
        }
    }

    IEnumerator WaitForGameInfoDownload()
    {
        yield return new WaitForSeconds(0.1f);

        // The int overload excludes the maximum, so with 3 entries the index is 0, 1 or 2.
        currentSelectedIndex = UnityEngine.Random.Range(0, PhoenixCrossPromoModel.crossList.Count);

        if (Application.platform == RuntimePlatform.Android)
        {
            // Android keeps the package name for launch checks; other platforms keep a URL scheme
            // and a store link for PromoClick.
            CurrentPlatformBundle = PhoenixCrossPromoModel.crossList[currentSelectedIndex].Bundle;
        }
        else
        {
            CurrentPlatformBundle = PhoenixCrossPromoModel.crossList[currentSelectedIndex].urlschema_iOS;
            iOSStoreLink = PhoenixCrossPromoModel.crossList[currentSelectedIndex].iOSStorelink;
        }

        for (int i = 0; i < AdjustmentObject.Length; i++)
        {
            AdjustmentObject[i].transform.localPosition = UpdatePos;
        }

        // Android icons come from ic_Android and are decoded as WebP by the downloader; others use
        // ic_iOS.
        if (!PhoenixCrossPromoModel.crossList[currentSelectedIndex].IsDownloaded)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                PhoenixCrossPromoDownloader.Instance.DownLoadImage(PhoenixCrossPromoModel.crossList[currentSelectedIndex], PhoenixCrossPromoModel.crossList[currentSelectedIndex].ic_Android, RuntimePlatform.Android);
            }
            else
            {
                PhoenixCrossPromoDownloader.Instance.DownLoadImage(PhoenixCrossPromoModel.crossList[currentSelectedIndex], PhoenixCrossPromoModel.crossList[currentSelectedIndex].ic_iOS, RuntimePlatform.IPhonePlayer);
            }
        }

        // Matches by Name, so any downloaded entry with the same name ends the wait; the
        // downloader sets the flag once its request finishes even if decoding failed, and sets
        // nothing when it returns early offline.
        while (!CheckCurrentImageDownloaded(PhoenixCrossPromoModel.crossList[currentSelectedIndex].Name))
        {
            yield return null;
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            // Installed games get Common.playNowText, others Common.freeText.
            if (checkPackageAppIsPresent(CurrentPlatformBundle))
            {
                GameNameText[0].text = PhoenixCrossPromoModel.crossList[currentSelectedIndex].Name;
                GameButtonText[0].text = Common.playNowText;
            }
            else
            {
                GameNameText[0].text = PhoenixCrossPromoModel.crossList[currentSelectedIndex].Name;
                GameButtonText[0].text = Common.freeText;
            }
        }
        else
        {
            // Outside Android the texts are set only in the editor.
            if (Application.isEditor)
            {
                GameNameText[0].text = PhoenixCrossPromoModel.crossList[currentSelectedIndex].Name;
                GameButtonText[0].text = Common.freeText;
            }
        }

        // Only the first two labels are switched on, so the array needs at least two entries.
        if (PhoenixCrossPromoModel.IsLabelShow)
        {
            GameAdsLabes[0].SetActive(true);
            GameAdsLabes[1].SetActive(true);
        }
        else
        {
            for (int i = 0; i < GameAdsLabes.Length; i++)
            {
                GameAdsLabes[i].SetActive(false);
            }
        }

        // Uses whatever Icon the downloader left; a failed WebP decode leaves it unchanged.
        rawImage[0].texture = PhoenixCrossPromoModel.crossList[currentSelectedIndex].Icon;
        rawImage[0].enabled = true;

        isImageDownloaded = true;

        LandScapePanel.SetActive(true);
    }

    /// <summary>
    /// A missing install time defaults to now, giving 0 elapsed seconds, so the check passes only
    /// if MiniSec is 0 or less; installed two hours ago with MiniSec 3600 gives 7200 &gt;= 3600 and
    /// true.
    /// </summary>
    private bool MinimumTimeAchive()
    {
        string installedDate = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledTime, DateTime.Now.Ticks.ToString());
        System.DateTime dateTime = new System.DateTime(Convert.ToInt64(installedDate));
        if (DateTime.Now.Subtract(dateTime).TotalSeconds >= Convert.ToDouble(PhoenixCrossPromoModel.MiniSec))
        {
            return true;
        }
        return false;
    }

    private bool CheckCurrentImageDownloaded(string gameName)
    {
        var downloadedMatches = PhoenixCrossPromoModel.crossList.Where(a => a.IsDownloaded && a.Name == gameName).ToList();
        if (downloadedMatches.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Lists installed applications through the package manager and compares each package name with
    /// CompareTo; non-Android platforms always return false.
    /// </summary>
    private bool checkPackageAppIsPresent(string package)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using AndroidJavaClass up = new AndroidJavaClass(Common.android_unity_player);
            using AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>(Common.android_current_activity);
            using AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>(Common.android_intent_package_manager);
            using AndroidJavaObject installedApps = packageManager.Call<AndroidJavaObject>(Common.android_intent_labelled_activity, 0);
            var listSize = installedApps.Call<int>(Common.android_intent_size);
            for (int i = 0; i < listSize; i++)
            {
                using AndroidJavaObject appInfo = installedApps.Call<AndroidJavaObject>(Common.android_intent_get, i);
                string packageName = appInfo.Get<string>(Common.android_intent_package_name);
                if (packageName.CompareTo(package) == 0)
                    return true;
            }
        }
        else
        {
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                return false;
            }
            else
            {
                return false;
            }
        }
        return false;
    }
    #endregion

    /// <summary>
    /// Opens the cross-promo info popup with the model's Message.
    /// </summary>
    public void GameAdsInfoButton()
    {
        PhoenixPopupModel.UpdateItem(PhoenixPopupModel.BtnCondition.CrossPromoInfo, PhoenixCrossPromoModel.Message, true, false, string.Empty, string.Empty, string.Empty);
    }

    /// <summary>
    /// Relies on CurrentPlatformBundle and iOSStoreLink set by the coroutine, so before a card is
    /// shown they are empty.
    /// </summary>
    public void PromoClick()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (checkPackageAppIsPresent(CurrentPlatformBundle))
            {
                bool hasError = false;
                AndroidJavaClass up = new AndroidJavaClass(Common.android_unity_player);
                AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>(Common.android_current_activity);
                AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>(Common.android_intent_package_manager);
                AndroidJavaObject launchActivityIntent = null;

                // A failed launch-intent lookup is caught, and then no activity is started.
                try
                {
                    launchActivityIntent = packageManager.Call<AndroidJavaObject>(Common.android_intent_launch, CurrentPlatformBundle);
                }
                catch (Exception)
                {
                    hasError = true;
                }


                if (hasError)
                {
                }
                else
                {
                    currentActivity.Call(Common.android_current_activity_call, launchActivityIntent);

                }
                // These Java objects are disposed by hand because they are not in using blocks.
                up.Dispose();
                currentActivity.Dispose();
                packageManager.Dispose();
                if (launchActivityIntent != null)
                    launchActivityIntent.Dispose();


            }
            else
            {
                // Not installed: opens Common.androidStoreLink with the package name appended.
                Application.OpenURL(Common.androidStoreLink + CurrentPlatformBundle);
            }
        }
        else
        {
            // Outside Android the store link opens only in the editor.
            if (Application.isEditor)
            {
                Application.OpenURL(iOSStoreLink);
            }
            else
            {
            }
        }
    }
}
