using System;
using UnityEngine;
using AlneZo;

/// <summary>
/// The offer popup, and the store offer that multiplies the coins of bought bundles.
/// </summary>
public class OfferScript : MonoBehaviour
{
    public static OfferScript Instance;
    public GameObject OfferPanel;
    /// <summary>
    /// What the offer's buy button buys.
    /// </summary>
    public PhoenixIAPModel.TypePurchase OfferType = PhoenixIAPModel.TypePurchase.Bunch1;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The offer popup may show once it is on and the install is at least MiniSec seconds old.
    /// Without a stored install time the age is 0.
    /// </summary>
    public bool isCheckPopShow()
    {
        DateTime aTime = new DateTime(Convert.ToInt64(DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledTime, DateTime.Now.Ticks.ToString())));
        return PhoenixOfferModel.IsShow && DateTime.Now.Subtract(aTime).TotalSeconds >= PhoenixOfferModel.MiniSec;
    }

    public bool isCheckStore()
    {
        return PhoenixOfferModel.IsStoreOffer;
    }

    public void ShowOfferUI(CommonScript.Panels panel)
    {
        // With an interstitial ready, the ad is shown and the panel opens when it closes.
        if (PhoenixAds.Instance.IsInterstrialAdsReadyForOpenClose())
        {
            PhoenixInterstrialOpenClose.CurrentScreenSet(PhoenixInterstrialOpenClose.ScreenTypes.OfferUIOpen, false, string.Empty);
            PhoenixAds.Instance.InterstitialAds(false);
        }
        else
        {
            ShowOfferUIDone();
        }
    }

    public void ShowOfferUIDone()
    {
        OfferPanel.SetActive(true);
    }

    public void BuyButton()
    {
        PhoenixSound.Instance.ButtonClickSound();
        PhoenixIAP.Instance.PurchaseButton(OfferType);
    }

    public void CloseButton()
    {
        PhoenixSound.Instance.ButtonClickSound();
        if (PhoenixAds.Instance.IsInterstrialAdsReadyForOpenClose())
        {
            PhoenixInterstrialOpenClose.CurrentScreenSet(PhoenixInterstrialOpenClose.ScreenTypes.OfferUIClose, false, string.Empty);
            PhoenixAds.Instance.InterstitialAds(false);
        }
        else
        {
            CloseOfferUIDone();
        }
    }

    public void CloseOfferUIDone()
    {
        OfferPanel.SetActive(false);
    }
}
