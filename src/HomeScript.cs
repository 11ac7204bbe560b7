/*
 * Opens the home screen, with an interstitial first when one is ready, except on the first
 * showing. It then hides any play screen and offers the remove-ads popup, the daily reward when
 * due, and the cross promotion. Play and Settings hand on to the level and settings screens.
 */
using UnityEngine;
using AlneZo;

public class HomeScript : MonoBehaviour
{
    public static HomeScript Instance;
    public GameObject HomePanel;
    public GameObject LevelBackground;
    public bool IsFirst;

    void Awake()
    {
        Instance = this;
    }

    public void ShowHomeUI(bool isFirst)
    {
        // The first showing after start-up comes without an ad.
        if (!isFirst && Singleton<PhoenixAds>.Instance.IsInterstrialAdsReadyForOpenClose())
        {
            // On the ad path the panel is not opened here. HomeUIOpen is recorded as the current
            // screen before the ad is asked for.
            PhoenixInterstrialOpenClose.CurrentScreenSet(PhoenixInterstrialOpenClose.ScreenTypes.HomeUIOpen, false, string.Empty);
            Singleton<PhoenixAds>.Instance.InterstitialAds(false);
        }
        else
        {
            ShowHomeUIDone();
        }
    }

    public void ShowHomeUIDone()
    {
        HomePanel.SetActive(true);
        // Only the world scene has a play screen; in the home scene Instance is a destroyed one.
        if (PlayingScirpt.Instance != null)
        {
            PlayingScirpt.Instance.PlayingPanel.SetActive(false);
            PlayingScirpt.Instance.currentLevelBackground.SetActive(false);
        }
        PhoenixRemoveAdsPop.RemovePopUpHomeScreen();
        // ClaimButton resets the reward time, so after a claim this test keeps the panel closed
        // until the next reward is due.
        if (PhoenixDailyReward.Instance.CanRewardNow())
        {
            DailyRewardScript.Instance.ShowDailyRewardUI();
        }
        PhoenixCrossPromo.Instance.ShowCrossPromoUI();
    }

    public void PlayButton()
    {
        Singleton<PhoenixSound>.Instance.ButtonClickSound();
        LevelScript.Instance.ShowLevelUI();
    }

    public void SettingButton()
    {
        Singleton<PhoenixSound>.Instance.ButtonClickSound();
        SettingScript.Instance.ShowSettingUI(CommonScript.Panels.Home);
    }
}
