using UnityEngine;
using AlneZo;

/// <summary>
/// The coin store. It opens over the panel it was opened from, which CoinScript.StoreButton or
/// the not-enough-coins popup hid, and shows that panel again when it closes.
/// </summary>
public class StoreScript : MonoBehaviour
{
    public static StoreScript Instance;
    public GameObject StorePanel;
    /// <summary>
    /// The panel the store was opened from.
    /// </summary>
    public CommonScript.Panels CurrentPanel;

    void Awake()
    {
        Instance = this;
    }

    public void ShowStoreUI(CommonScript.Panels panel)
    {
        CurrentPanel = panel;
        // With an interstitial ready, the ad is shown and the store opens when it closes.
        if (PhoenixAds.Instance.IsInterstrialAdsReadyForOpenClose())
        {
            PhoenixInterstrialOpenClose.CurrentScreenSet(PhoenixInterstrialOpenClose.ScreenTypes.StoreUIOpen, false, string.Empty);
            PhoenixAds.Instance.InterstitialAds(false);
        }
        else
        {
            ShowStoreUIDone();
        }
    }

    public void ShowStoreUIDone()
    {
        StorePanel.SetActive(true);
    }

    /// <summary>
    /// index 0 buys Bunch1, 1 buys Bunch2, and so on.
    /// </summary>
    public void BuyBundle(int index)
    {
        PhoenixSound.Instance.ButtonClickSound();
        PhoenixIAP.Instance.PurchaseButton(PhoenixIAPModel.TypePurchase.Bunch1 + index);
    }

    /// <summary>
    /// The reward arrives through PhoenixAds.RewardVideoWatchDone, which pays
    /// PhoenixStoreModel.VideoCoin through the coin collector.
    /// </summary>
    public void VideoCoinButton()
    {
        PhoenixSound.Instance.ButtonClickSound();
        PhoenixAdsModel.VType = PhoenixAdsModel.VideoType.AddCoin;
        PhoenixAds.Instance.WatchVideo();
    }

    public void RemoveAdsButton()
    {
        PhoenixSound.Instance.ButtonClickSound();
        PhoenixIAP.Instance.PurchaseButton(PhoenixIAPModel.TypePurchase.Adblock);
    }

    public void UnlockAllButton()
    {
        PhoenixSound.Instance.ButtonClickSound();
        PhoenixIAP.Instance.PurchaseButton(PhoenixIAPModel.TypePurchase.UnlockAll);
    }

    public void RestoreButton()
    {
        PhoenixSound.Instance.ButtonClickSound();
        PhoenixIAPManager.Instance.RestorePurchase();
    }

    public void CloseButton()
    {
        PhoenixSound.Instance.ButtonClickSound();
        if (PhoenixAds.Instance.IsInterstrialAdsReadyForOpenClose())
        {
            PhoenixInterstrialOpenClose.CurrentScreenSet(PhoenixInterstrialOpenClose.ScreenTypes.StoreUIClose, false, string.Empty);
            PhoenixAds.Instance.InterstitialAds(false);
        }
        else
        {
            CloseStoreUIDone();
        }
    }

    /// <summary>
    /// Hides the store and shows again what was hidden for the panel it was opened from.
    /// </summary>
    public void CloseStoreUIDone()
    {
        StorePanel.SetActive(false);
        if (CurrentPanel == CommonScript.Panels.Home)
        {
            HomeScript.Instance.HomePanel.SetActive(true);
        }
        else if (CurrentPanel == CommonScript.Panels.DailyReward)
        {
            DailyRewardScript.Instance.DailyRewardPanel.SetActive(true);
        }
        else if (CurrentPanel == CommonScript.Panels.Level)
        {
            LevelScript.Instance.WorldPanel.SetActive(true);
            HomeScript.Instance.LevelBackground.SetActive(true);
        }
        else if (CurrentPanel == CommonScript.Panels.Revive)
        {
            GameoverScript.Instance.RevivePanel.SetActive(true);
            PlayingScirpt.Instance.currentLevelBackground.SetActive(true);
            PlayingScirpt.Instance.PlayingPanel.SetActive(true);
        }
        else if (CurrentPanel == CommonScript.Panels.Playing)
        {
            GameObject LightWorldSprite = GameObject.Find("LightWorldSprite");
            for (int i = 0; i < LightWorldSprite.transform.childCount; i++)
            {
                LightWorldSprite.transform.GetChild(i).gameObject.SetActive(true);
            }

            PlayingScirpt.Instance.currentLevelBackground.SetActive(true);
            PlayingScirpt.Instance.PlayingPanel.SetActive(true);
            // Removes the banner that CoinScript.StoreButton showed, as PauseScript does.
            PhoenixAds.Instance.RemoveBannerAds();
        }
    }
}
