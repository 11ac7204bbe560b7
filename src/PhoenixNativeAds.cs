using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// The Google native ad on the Resources prefab "PhoenixGoogleNativeAds", which PhoenixAds uses
/// in place of the bottom banner when a Google native id is set.
/// </summary>
public class PhoenixNativeAds : MonoBehaviour
{
    public PhoenixAdsModel.NativeAdsType type;
    BannerView nativeView;

    /// <summary>
    /// Asks Google for an ad with the native id; the result comes back through the banner
    /// handlers of PhoenixAdsModel.
    /// </summary>
    public void RequestBanner()
    {
        nativeView = new BannerView(AlneZo.PhoenixAds.Instance.CurrentAdsId(PhoenixAdsModel.AdsType.Native, PhoenixAdsModel.AdNetwork.Google), AdSize.Banner, AdPosition.Bottom);
        nativeView.OnAdLoaded += NativeAdLoaded;
        nativeView.OnAdFailedToLoad += NativeAdFailedToLoad;
        nativeView.OnAdOpening += NativeAdOpened;
        nativeView.OnAdClosed += NativeAdClosed;
        nativeView.OnAdLeavingApplication += NativeAdLeftApplication;
        nativeView.LoadAd(AlneZo.PhoenixAds.CreateAdRequest());
    }

    /// <summary>
    /// The ad shows itself. The load is not passed to BannerHandlerLoad: PhoenixAds answers a
    /// Google banner load by showing its own banner view, which the native path never creates.
    /// </summary>
    void NativeAdLoaded(object sender, EventArgs e)
    {
        nativeView.Show();
    }

    void NativeAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        PhoenixAdsModel.BannerHandlerFailed(PhoenixAdsModel.AdNetwork.Google, e.Message.ToString());
    }

    void NativeAdOpened(object sender, EventArgs e)
    {
        PhoenixAdsModel.BannerHandlerOpen(PhoenixAdsModel.AdNetwork.Google);
    }

    void NativeAdClosed(object sender, EventArgs e)
    {
        PhoenixAdsModel.BannerHandlerClosed(PhoenixAdsModel.AdNetwork.Google);
    }

    /// <summary>
    /// A click names this object, so that PhoenixAds can destroy it when the click starts the
    /// ad block.
    /// </summary>
    void NativeAdLeftApplication(object sender, EventArgs e)
    {
        PhoenixAdsModel.NativeClickedGameobjectName = gameObject.name;
        PhoenixAdsModel.BannerHandlerClicked(PhoenixAdsModel.AdNetwork.Google);
    }

    void OnDestroy()
    {
        nativeView.Destroy();
    }
}
