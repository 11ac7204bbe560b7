// Stand-in for the Google Mobile Ads SDK (banner, interstitial and rewarded video ads): a load
// succeeds when the device is online and an ad unit id is given; every answer comes on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
    }

    internal static class AdLoad
    {
        /// <summary>
        /// Decides a load at the moment it is asked: null when it will succeed, else the error
        /// message.
        /// </summary>
        internal static string Error(string adUnitId, bool fail)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                return "Network Error";
            }
            if (string.IsNullOrEmpty(adUnitId))
            {
                return "Invalid request";
            }
            return fail ? "No fill" : null;
        }

        /// <summary>Answers the load on the next frame with loaded, or failed and the message.</summary>
        internal static void Answer(string adUnitId, bool fail, Action loaded, Action<AdFailedToLoadEventArgs> failed)
        {
            string error = Error(adUnitId, fail);
            Host.Later(() =>
            {
                if (error == null)
                {
                    loaded();
                }
                else
                {
                    failed(new AdFailedToLoadEventArgs { Message = error });
                }
            });
        }
    }

    public class BannerView
    {
        /// <summary>Every banner shown, oldest first.</summary>
        public static List<BannerView> Shown = new List<BannerView>();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            AdLoad.Answer(adUnitId, false, () => OnAdLoaded?.Invoke(this, EventArgs.Empty), e => OnAdFailedToLoad?.Invoke(this, e));
        }

        public void Show()
        {
            Shown.Add(this);
        }

        public void Destroy()
        {
            Shown.Remove(this);
        }

        /// <summary>
        /// The user taps the banner. It opens, leaves the app, and closes when the user comes back
        /// on the frame after.
        /// </summary>
        public void Click()
        {
            Host.Later(() =>
            {
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                OnAdLeavingApplication?.Invoke(this, EventArgs.Empty);
                Host.Later(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
            });
        }
    }

    public class InterstitialAd
    {
        /// <summary>Test hook: the next interstitial load fails with "No fill".</summary>
        public static bool FailNextLoad = false;
        /// <summary>The interstitial open on the screen, or null.</summary>
        public static InterstitialAd Showing = null;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private string adUnitId;
        private bool loaded, clicked;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            bool fail = FailNextLoad;
            FailNextLoad = false;
            AdLoad.Answer(adUnitId, fail, () =>
            {
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }, e => OnAdFailedToLoad?.Invoke(this, e));
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// A loaded ad opens on the next frame and is closed by the user on the frame after; a tap
        /// made while it is open leaves the app just before it closes.
        /// </summary>
        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            Host.Later(() =>
            {
                Showing = this;
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                Host.Later(() =>
                {
                    Showing = null;
                    if (clicked)
                    {
                        OnAdLeavingApplication?.Invoke(this, EventArgs.Empty);
                    }
                    OnAdClosed?.Invoke(this, EventArgs.Empty);
                });
            });
        }

        /// <summary>The user taps the open ad.</summary>
        public void Click()
        {
            clicked = true;
        }

        public void Destroy()
        {
            loaded = false;
        }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance = new RewardBasedVideoAd();
        /// <summary>Test hook: the user skips the next video shown, so it closes without completing or rewarding.</summary>
        public static bool SkipNextShow = false;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<EventArgs> OnAdCompleted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private bool loaded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            AdLoad.Answer(adUnitId, false, () =>
            {
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }, e => OnAdFailedToLoad?.Invoke(this, e));
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// A loaded video opens and starts on the next frame; on the frame after it completes,
        /// rewards and is closed (a skipped one only closes).
        /// </summary>
        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            bool skip = SkipNextShow;
            SkipNextShow = false;
            Host.Later(() =>
            {
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                OnAdStarted?.Invoke(this, EventArgs.Empty);
                Host.Later(() =>
                {
                    if (!skip)
                    {
                        OnAdCompleted?.Invoke(this, EventArgs.Empty);
                        OnAdRewarded?.Invoke(this, new Reward());
                    }
                    OnAdClosed?.Invoke(this, EventArgs.Empty);
                });
            });
        }
    }
}
