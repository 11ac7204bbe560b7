using static PhoenixDatabaseKey;
using AlneZo;
using System.Globalization;
using UnityEngine;

public class VersionUpdater : Singleton<VersionUpdater>
{
    public void CheckUpdateAvailable()
    {
        // Holds the version for which the popup was recorded; when it equals the running version,
        // no popup is shown.
        var _appVersionShow = DatabaseScript.GetData(DatabaseKey.KHardPopUpVersion, string.Empty);
        if (_appVersionShow != Application.version)
        {
            // An empty message means no update prompt is configured for this platform.
            if (VersionModel.Message == string.Empty)
                return;

            if (_appVersionShow == string.Empty)
                _appVersionShow = GlobalConst.ZeroFloat;

            // Versions are compared as single floats with a dot as the decimal point on any locale,
            // so "1.10" counts as lower than "1.9". A value that does not parse as a number throws.
            if (System.Convert.ToSingle(VersionModel.VersionCode, CultureInfo.InvariantCulture) > System.Convert.ToSingle(Application.version, CultureInfo.InvariantCulture) &&
                System.Convert.ToSingle(_appVersionShow, CultureInfo.InvariantCulture) < System.Convert.ToSingle(VersionModel.VersionCode, CultureInfo.InvariantCulture))
            {
                // Only the value GlobalConst.one makes the update mandatory; any other value gives
                // the optional prompt.
                if (VersionModel.Hard_Code == GlobalConst.one)
                {
                    VersionModel.isHardUpdate = true;
                    MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.VersionHard);
                }
                else
                    MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.VersionSoft);
            }
        }
    }

    /// <summary>
    /// Checks again on resume, so settings changed while the app was in the background are applied.
    /// </summary>
    private void OnApplicationPause(bool isPause)
    {
        if (isPause == false)
        {
            CheckUpdateAvailable();
        }
    }
}
