// Stand-in for the Facebook Audience Network SDK (banner and interstitial ads, and the Android
// bridge of its ad utility): a load succeeds when the device is online and a placement id is
// given; every answer comes on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AudienceNetwork
{
    public delegate void FBAdViewBridgeCallback();
    public delegate void FBAdViewBridgeErrorCallback(string error);
    public delegate void FBInterstitialAdBridgeCallback();
    public delegate void FBInterstitialAdBridgeErrorCallback(string error);

    public enum AdSize
    {
        BANNER_HEIGHT_50
    }

    public enum AdPosition
    {
        BOTTOM
    }

    internal static class AdLoad
    {
        /// <summary>
        /// Decides a load at the moment it is asked: null when it will succeed, else the error
        /// message.
        /// </summary>
        internal static string Error(string placementId)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                return "Network Error";
            }
            if (string.IsNullOrEmpty(placementId))
            {
                return "Invalid placement id";
            }
            return null;
        }

        /// <summary>Answers the load on the next frame with loaded, or failed and the message.</summary>
        internal static void Answer(string placementId, Action loaded, Action<string> failed)
        {
            string error = Error(placementId);
            Host.Later(() =>
            {
                if (error == null)
                {
                    loaded();
                }
                else
                {
                    failed(error);
                }
            });
        }
    }

    public class AdView : IDisposable
    {
        /// <summary>Every banner shown, oldest first.</summary>
        public static List<AdView> Shown = new List<AdView>();

        public FBAdViewBridgeCallback AdViewDidLoad;
        public FBAdViewBridgeErrorCallback AdViewDidFailWithError;
        public FBAdViewBridgeCallback AdViewDidClick;

        private string placementId;

        public AdView(string placementId, AdSize size)
        {
            this.placementId = placementId;
        }

        /// <summary>The native SDK ties the ad to this object; nothing to do here.</summary>
        public void Register(GameObject gameObject)
        {
        }

        public void LoadAd()
        {
            AdLoad.Answer(placementId, () => AdViewDidLoad?.Invoke(), e => AdViewDidFailWithError?.Invoke(e));
        }

        public bool Show(AdPosition position)
        {
            Shown.Add(this);
            return true;
        }

        public void Dispose()
        {
            Shown.Remove(this);
        }

        /// <summary>The user taps the banner; the click is reported on the next frame.</summary>
        public void Click()
        {
            Host.Later(() => AdViewDidClick?.Invoke());
        }
    }

    public sealed class InterstitialAd
    {
        /// <summary>The interstitial on the screen, or null.</summary>
        public static InterstitialAd Showing = null;

        public FBInterstitialAdBridgeCallback InterstitialAdDidLoad;
        public FBInterstitialAdBridgeErrorCallback InterstitialAdDidFailWithError;
        public FBInterstitialAdBridgeCallback InterstitialAdDidClick;
        public FBInterstitialAdBridgeCallback InterstitialAdDidClose;

        private string placementId;
        private bool loaded, clicked;

        public InterstitialAd(string placementId)
        {
            this.placementId = placementId;
        }

        /// <summary>The native SDK ties the ad to this object; nothing to do here.</summary>
        public void Register(GameObject gameObject)
        {
        }

        public void LoadAd()
        {
            AdLoad.Answer(placementId, () =>
            {
                loaded = true;
                InterstitialAdDidLoad?.Invoke();
            }, e => InterstitialAdDidFailWithError?.Invoke(e));
        }

        /// <summary>
        /// A loaded ad is on the screen from the next frame and is closed by the user on the frame
        /// after; a tap made while it is on the screen is reported just before it closes.
        /// </summary>
        public bool Show()
        {
            if (!loaded)
            {
                return false;
            }
            loaded = false;
            Host.Later(() =>
            {
                Showing = this;
                Host.Later(() =>
                {
                    Showing = null;
                    if (clicked)
                    {
                        InterstitialAdDidClick?.Invoke();
                    }
                    InterstitialAdDidClose?.Invoke();
                });
            });
            return true;
        }

        /// <summary>The user taps the ad on the screen.</summary>
        public void Click()
        {
            clicked = true;
        }
    }
}

namespace AudienceNetwork.Utility
{
    /// <summary>
    /// The Android bridge that AdUtilityBridge chooses on Android. Nothing in the game
    /// asks it for a size, so it overrides none of the bridge's answers.
    /// </summary>
    internal class AdUtilityBridgeAndroid : AdUtilityBridge
    {
    }
}
