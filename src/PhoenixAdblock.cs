/*
 * Shows the remove-ads panel on request; its buy button plays the click sound and asks PhoenixIAP
 * for the Adblock purchase, and its close button plays the sound and only hides the panel.
 */
using UnityEngine;
using AlneZo;

/// <summary>
/// The remove-ads offer that PhoenixAds shows after interstitials close.
/// </summary>
public class PhoenixAdblock : MonoBehaviour
{
    public static PhoenixAdblock Instance;
    public GameObject PhoenixAdblockPanel;

    void Awake()
    {
        Instance = this;
    }

    public void ShowAdblockPopUp()
    {
        PhoenixAdblockPanel.SetActive(true);
    }

    public void BuyButton()
    {
        PhoenixSound.Instance.ButtonClickSound();
        PhoenixIAP.Instance.PurchaseButton(PhoenixIAPModel.TypePurchase.Adblock);
    }

    public void CloseButton()
    {
        PhoenixSound.Instance.ButtonClickSound();
        PhoenixAdblockPanel.SetActive(false);
    }
}
