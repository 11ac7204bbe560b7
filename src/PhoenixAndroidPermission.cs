/*
 * Requests Android permissions through UniAndroidPermission and routes the answers, keeping the
 * permission in flight in a static. A storage grant chains a location request, shows the HUD and
 * hands control back to PhoenixAPI through PermissionDone; a storage denial shows a native
 * permission popup. AndroidPermissionPage opens the app's system settings and sets
 * IsPermissionOpen. When the app resumes, OnApplicationPause repeats the grant path or the popup,
 * depending on the storage permission.
 */
using System;
using UnityEngine;
using AlneZo;
using AndroidPermissionDialog;

public class PhoenixAndroidPermission : Singleton<PhoenixAndroidPermission>
{
    /// <summary>
    /// Set before each request so the shared callbacks can tell which prompt answered.
    /// </summary>
    internal static AndroidPermission currentPermission;
    internal static bool IsPermissionOpen = false;

    private static string alreadyOurUserCheack = string.Empty;

    void OnAllow()
    {
        IsPermissionOpen = false;
        // Any non-location grant takes the storage path, which then asks for location.
        if (currentPermission != AndroidPermission.ACCESS_FINE_LOCATION)
        {
            RequestPermission(AndroidPermission.ACCESS_FINE_LOCATION);
            HudScript.Instance.HudActivated();
            Singleton<PhoenixAPI>.Instance.PermissionDone();
        }
        else
        {
            // The location answer only hides the HUD, and only when the package check fails.
            if (!MarketingScript.checkPackageAppIsPresent())
            {
                HudScript.Instance.HudDeactivated();
            }
        }
    }

    void OnDeny()
    {
        if (currentPermission != AndroidPermission.ACCESS_FINE_LOCATION)
        {
            MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.Permission);
        }
        else
        {
            if (!MarketingScript.checkPackageAppIsPresent())
            {
                HudScript.Instance.HudDeactivated();
            }
        }
    }

    /// <summary>
    /// Same handling as OnDeny.
    /// </summary>
    void OnDenyAndNeverAskAgain()
    {
        if (currentPermission != AndroidPermission.ACCESS_FINE_LOCATION)
        {
            MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.Permission);
        }
        else
        {
            if (!MarketingScript.checkPackageAppIsPresent())
            {
                HudScript.Instance.HudDeactivated();
            }
        }
    }

    /// <summary>
    /// Returns false only for a non-location permission when the package check fails; an already
    /// granted permission returns true with no prompt, while location always prompts.
    /// </summary>
    public bool RequestPermission(AndroidPermission permission)
    {
        if (permission != AndroidPermission.ACCESS_FINE_LOCATION)
        {
            if (!MarketingScript.checkPackageAppIsPresent())
            {
                return false;
            }
            else
            {
                if (UniAndroidPermission.IsPermitted(permission))
                {
                    return true;
                }
            }
        }

        currentPermission = permission;
        UniAndroidPermission.RequestPermission(permission, OnAllow, OnDeny, OnDenyAndNeverAskAgain);
        return true;
    }

    /// <summary>
    /// The first storage check is cached as "True" or "False" for the process lifetime, so later
    /// grants or revocations are not seen here.
    /// </summary>
    public bool CheckOurMarketingUser()
    {
        if (alreadyOurUserCheack == string.Empty)
        {
            if (UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
            {
                alreadyOurUserCheack = "True";
                return true;
            }
            else
            {
                alreadyOurUserCheack = "False";
                return false;
            }
        }
        return Convert.ToBoolean(alreadyOurUserCheack);
    }

    private void OnApplicationPause(bool pause)
    {
        // Acts only on resume, and only after AndroidPermissionPage has set IsPermissionOpen.
        if (!pause)
        {
            if (MarketingScript.checkPackageAppIsPresent())
            {
                if (!UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
                {
                    if (IsPermissionOpen)
                    {
                        MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.Permission);
                    }
                }
                else
                {
                    if (IsPermissionOpen)
                    {
                        RequestPermission(AndroidPermission.ACCESS_FINE_LOCATION);
                        HudScript.Instance.HudActivated();
                        Singleton<PhoenixAPI>.Instance.PermissionDone();
                        // Cleared so later resumes do not repeat the chain; in the denied branch
                        // the flag stays set, so each resume shows the popup again.
                        IsPermissionOpen = false;
                    }
                }
            }
        }
    }

    public void AndroidPermissionPage()
    {
        if (!UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
        {
            IsPermissionOpen = true;

            try
            {
                using (AndroidJavaClass up = new AndroidJavaClass(Common.android_unity_player))
                using (AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>(Common.android_current_activity))
                using (AndroidJavaClass uriClass = new AndroidJavaClass(Common.android_uri_class))
                using (AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>(Common.android_class_uri_method, Common.android_uri_scheme, Application.identifier, null))
                using (AndroidJavaObject intent = new AndroidJavaObject(Common.android_class_intent_setting, Common.android_intent_settings, uri))
                {
                    intent.Call<AndroidJavaObject>(Common.android_intent_add_category, Common.android_intent_category);
                    intent.Call<AndroidJavaObject>(Common.android_intent_new_task, 0x10000000);
                    currentActivity.Call(Common.android_current_activity_call, intent);
                }
            }
            catch (Exception e)
            {
                // A failed launch clears the flag so resuming does nothing.
                IsPermissionOpen = false;
                Debug.LogException(e);
            }
        }
    }
}
