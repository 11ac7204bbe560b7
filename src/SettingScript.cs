/*
 * Opens the settings panel over the pause or home panel, and shows that panel again when settings
 * close. Each of the show and close requests checks whether an interstitial is ready for open and
 * close. If one is, it records the screen type and shows the ad, and the matching Done method is
 * not called here. If not, the Done method runs at once. ShowSettingUI must run before either Done
 * method, because FromPanel reads the panel it stored.
 */
using UnityEngine;
using AlneZo;

public class SettingScript : MonoBehaviour
{
    public static SettingScript Instance;
    public GameObject SettingPanel;
    // The panel the settings were opened from, shown again on close.
    private CommonScript.Panels fromPanel;

    void Awake()
    {
        Instance = this;
    }

    public void ShowSettingUI(CommonScript.Panels panel)
    {
        // Stored before either branch so that the Done methods, whenever they run, hide and later
        // restore the same panel.
        fromPanel = panel;
        if (Singleton<PhoenixAds>.Instance.IsInterstrialAdsReadyForOpenClose())
        {
            PhoenixInterstrialOpenClose.CurrentScreenSet(PhoenixInterstrialOpenClose.ScreenTypes.SettingUIOpen, false, string.Empty);
            Singleton<PhoenixAds>.Instance.InterstitialAds(false);
        }
        else
        {
            ShowSettingUIDone();
        }
    }

    public void ShowSettingUIDone()
    {
        FromPanel().SetActive(false);
        SettingPanel.SetActive(true);
    }

    public void CloseSettingUI()
    {
        Singleton<PhoenixSound>.Instance.ButtonClickSound();
        if (Singleton<PhoenixAds>.Instance.IsInterstrialAdsReadyForOpenClose())
        {
            PhoenixInterstrialOpenClose.CurrentScreenSet(PhoenixInterstrialOpenClose.ScreenTypes.SettingUIClose, false, string.Empty);
            Singleton<PhoenixAds>.Instance.InterstitialAds(false);
        }
        else
        {
            CloseSettingUIDone();
        }
    }

    public void CloseSettingUIDone()
    {
        SettingPanel.SetActive(false);
        FromPanel().SetActive(true);
    }

    // Settings open from the pause panel or the home panel.
    GameObject FromPanel()
    {
        // Any value other than Pause, not only Home, gives the home panel.
        if (fromPanel == CommonScript.Panels.Pause)
        {
            return PauseScript.Instance.PausePanel;
        }
        return HomeScript.Instance.HomePanel;
    }
}
