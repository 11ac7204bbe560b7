/*
 * Drives banner, interstitial and rewarded video ads over the Google Mobile Ads, Audience Network
 * and Unity Ads SDKs from one scene object. Public entry points such as ShowBanner,
 * InterstitialAds and WatchVideo first pass shared gates: PhoenixAdsModel switches, time elapsed
 * since the install time stored through DatabaseScript, and an ad block window that qualifying ad
 * clicks open. SDK callbacks are forwarded to the PhoenixAdsModel handler methods. The class
 * reacts in the PhoenixAdsModel_* methods it subscribes to the model's events in OnEnable, where
 * loaded flags, reloads, banner display, rewards and sound volume are handled. Timed retries and
 * repeats go through Invoke by method name.
 */
#region NameSpaces
#define PHOENIX_LOG

using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using System.Linq;
using System.Collections.Generic;
using AudienceNetwork;
using UnityEngine.Networking;
using UnityEngine.Advertisements;
#endregion

namespace AlneZo
{
    /// <summary>
    /// Per-network view objects and request flags are instance fields here. Configuration,
    /// counters, timers and timestamps live in static PhoenixAdsModel members that other code can
    /// also read and change.
    /// </summary>
    public class PhoenixAds : Singleton<PhoenixAds>
    {
        #region Local Classes & PlayerPref
        //#region Google Class Object
        BannerView Google_BannerView;
        /// <summary>
        /// Replaced by each Google_RequestInterstitial call that passes its guards. The previous
        /// object is destroyed before the field is overwritten.
        /// </summary>
        GoogleMobileAds.Api.InterstitialAd Google_InterstitialView;
        /// <summary>
        /// True from the Google load callback until the ad is shown, clicked, closed or fails to
        /// load. While it is true, Google_RequestInterstitial returns early, so at most one loaded
        /// Google interstitial is held at a time.
        /// </summary>
        bool Google_IsInterstitialLoad = false;
        /// <summary>
        /// True from the LoadAd call until the load or failed callback arrives. It blocks
        /// overlapping Google interstitial requests in that window.
        /// </summary>
        bool Google_IsInterstitialRequesting = false;
        /// <summary>
        /// Set once, to the SDK's shared RewardBasedVideoAd.Instance, in Google_RequestVideoAd. It
        /// stays null until then, and Google_IsVideoAdReady treats null as not ready.
        /// </summary>
        RewardBasedVideoAd Google_RewardedVideoView;
        //#endregion

        //#region Facebook Class Object
        AudienceNetwork.AdPosition Facebook_BannerPosition;
        /// <summary>
        /// Rebuilt by ChangeFacebookBannerAds. The position passed there is kept in the field
        /// above, and PhoenixAdsModel_BannerAdsLoad uses it when it shows this view.
        /// </summary>
        AdView Facebook_BannerView;
        AudienceNetwork.InterstitialAd Facebook_InterstitialView;
        /// <summary>
        /// These work like the Google flags. The load flag is set only by the load callback and is
        /// cleared on show, click, close or failure. The requesting flag covers the time between
        /// LoadAd and either callback.
        /// </summary>
        bool Facebook_IsInterstitialLoad = false;
        bool Facebook_IsInterstitialRequesting = false;
        //#endregion

        #region Update
        private void Update()
        {
            // The video cool-down timers count down only while the start flag is set.
            // VideoTimerStart sets that flag after a reward.
            if (PhoenixAdsModel.isVideoTimerStart)
            {
                // Each timer drops by the frame time until its truncated value is 0, that is once
                // it falls below 1 second. After that it is left alone. A timer set to 30
                // therefore reaches 0 after a little more than 29 seconds.
                if ((int)PhoenixAdsModel.googleVideoTimer != 0)
                {
                    PhoenixAdsModel.googleVideoTimer -= Time.deltaTime;
                }

                if ((int)PhoenixAdsModel.unityVideoTimer != 0)
                {
                    PhoenixAdsModel.unityVideoTimer -= Time.deltaTime;
                }

                // Videos count as available while at least one network's timer is at 0. Example:
                // Google at 12.4 and Unity at 0.3 truncate to 12 and 0. The first test fails and
                // the else-if sets the flag to true.
                if ((int)PhoenixAdsModel.googleVideoTimer != 0 && (int)PhoenixAdsModel.unityVideoTimer != 0)
                {
                    PhoenixAdsModel.isVideoAvailable = false;
                }
                else if ((int)PhoenixAdsModel.googleVideoTimer == 0 || (int)PhoenixAdsModel.unityVideoTimer == 0)
                {                   
                    PhoenixAdsModel.isVideoAvailable = true;
                }
                else if ((int)PhoenixAdsModel.googleVideoTimer == 0 && (int)PhoenixAdsModel.unityVideoTimer == 0)
                {
                    PhoenixAdsModel.isVideoTimerStart = false;
                }
            }
        }

        /// <summary>
        /// Restarts the cool-down for the network that just paid a reward. Any other network value
        /// only sets the start flag. PhoenixAdsModel_VideoAdsRewarded calls this after every
        /// reward.
        /// </summary>
        public void VideoTimerStart(PhoenixAdsModel.AdNetwork _network)
        {
            if (_network == PhoenixAdsModel.AdNetwork.Google)
            {
                PhoenixAdsModel.googleVideoTimer = PhoenixAdsModel.GoogleVideoIntervalSec;
            }
            else if (_network == PhoenixAdsModel.AdNetwork.Unity)
            {
                PhoenixAdsModel.unityVideoTimer = PhoenixAdsModel.UnityVideoIntervalSec;
            }

            PhoenixAdsModel.isVideoTimerStart = true;
        }
        #endregion        

        #region Action Events
        /// <summary>
        /// Subscribes to the model's static events. Each handler added here has a matching removal
        /// in OnDisable, so a disabled instance gets no callbacks and re-enabling does not add a
        /// second copy. A new event needs a line in both methods.
        /// </summary>
        private void OnEnable()
        {
            PhoenixAdsModel.BannerAdsLoad += PhoenixAdsModel_BannerAdsLoad;
            PhoenixAdsModel.BannerAdsOpen += PhoenixAdsModel_BannerAdsOpen;
            PhoenixAdsModel.BannerAdsClicked += PhoenixAdsModel_BannerAdsClicked;
            PhoenixAdsModel.BannerAdsClosed += PhoenixAdsModel_BannerAdsClosed;
            PhoenixAdsModel.BannerAdsFailed += PhoenixAdsModel_BannerAdsFailed;

            PhoenixAdsModel.InterstitialAdsLoad += PhoenixAdsModel_InterstitialAdsLoad;
            PhoenixAdsModel.InterstitialAdsOpen += PhoenixAdsModel_InterstitialAdsOpen;
            PhoenixAdsModel.InterstitialAdsClicked += PhoenixAdsModel_InterstitialAdsClicked;
            PhoenixAdsModel.InterstitialAdsClosed += PhoenixAdsModel_InterstitialAdsClosed;
            PhoenixAdsModel.InterstitialAdsFailed += PhoenixAdsModel_InterstitialAdsFailed;

            PhoenixAdsModel.VideoAdsLoad += PhoenixAdsModel_VideoAdsLoad;
            PhoenixAdsModel.VideoAdsOpen += PhoenixAdsModel_VideoAdsOpen;
            PhoenixAdsModel.VideoAdsShow += PhoenixAdsModel_VideoAdsShow;
            PhoenixAdsModel.VideoAdsStart += PhoenixAdsModel_VideoAdsStart;
            PhoenixAdsModel.VideoAdsClicked += PhoenixAdsModel_VideoAdsClicked;
            PhoenixAdsModel.VideoAdsRewarded += PhoenixAdsModel_VideoAdsRewarded;
            PhoenixAdsModel.VideoAdsClosed += PhoenixAdsModel_VideoAdsClosed;
            PhoenixAdsModel.VideoAdsFailed += PhoenixAdsModel_VideoAdsFailed;
            PhoenixAdsModel.VideoAdsStatusContent += PhoenixAdsModel_VideoAdsStatusContent;
        }

        /// <summary>
        /// Removes every subscription made in OnEnable, one for one.
        /// </summary>
        private void OnDisable()
        {
            PhoenixAdsModel.BannerAdsLoad -= PhoenixAdsModel_BannerAdsLoad;
            PhoenixAdsModel.BannerAdsOpen -= PhoenixAdsModel_BannerAdsOpen;
            PhoenixAdsModel.BannerAdsClicked -= PhoenixAdsModel_BannerAdsClicked;
            PhoenixAdsModel.BannerAdsClosed -= PhoenixAdsModel_BannerAdsClosed;
            PhoenixAdsModel.BannerAdsFailed -= PhoenixAdsModel_BannerAdsFailed;

            PhoenixAdsModel.InterstitialAdsLoad -= PhoenixAdsModel_InterstitialAdsLoad;
            PhoenixAdsModel.InterstitialAdsOpen -= PhoenixAdsModel_InterstitialAdsOpen;
            PhoenixAdsModel.InterstitialAdsClicked -= PhoenixAdsModel_InterstitialAdsClicked;
            PhoenixAdsModel.InterstitialAdsClosed -= PhoenixAdsModel_InterstitialAdsClosed;
            PhoenixAdsModel.InterstitialAdsFailed -= PhoenixAdsModel_InterstitialAdsFailed;

            PhoenixAdsModel.VideoAdsLoad -= PhoenixAdsModel_VideoAdsLoad;
            PhoenixAdsModel.VideoAdsOpen -= PhoenixAdsModel_VideoAdsOpen;
            PhoenixAdsModel.VideoAdsShow -= PhoenixAdsModel_VideoAdsShow;
            PhoenixAdsModel.VideoAdsStart -= PhoenixAdsModel_VideoAdsStart;
            PhoenixAdsModel.VideoAdsClicked -= PhoenixAdsModel_VideoAdsClicked;
            PhoenixAdsModel.VideoAdsClosed -= PhoenixAdsModel_VideoAdsClosed;
            PhoenixAdsModel.VideoAdsFailed -= PhoenixAdsModel_VideoAdsFailed;
            PhoenixAdsModel.VideoAdsRewarded -= PhoenixAdsModel_VideoAdsRewarded;
            PhoenixAdsModel.VideoAdsStatusContent -= PhoenixAdsModel_VideoAdsStatusContent;
        }
        #endregion

        #region Get Ads Id
        /// <summary>
        /// Maps an ad type and network to the configured id, and picks the test id while IsTest is
        /// set. Combinations not listed, such as Facebook video or native, or any Unity request,
        /// return string.Empty. Every caller in this class treats that as not configured.
        /// </summary>
        public string CurrentAdsId(PhoenixAdsModel.AdsType tp, PhoenixAdsModel.AdNetwork net)
        {
            string ads_Id = string.Empty;
            if (net == PhoenixAdsModel.AdNetwork.Google)
            {
                if (tp == PhoenixAdsModel.AdsType.Banner)
                {
                    ads_Id = PhoenixAdsModel.IsTest ? PhoenixAdsModel.Google_Test_BannerId : PhoenixAdsModel.Google_BannerId;
                }
                else if (tp == PhoenixAdsModel.AdsType.Interstitial)
                {
                    ads_Id = PhoenixAdsModel.IsTest ? PhoenixAdsModel.Google_Test_InterstrialId : PhoenixAdsModel.Google_InterstrialId;
                }
                else if (tp == PhoenixAdsModel.AdsType.Video)
                {
                    ads_Id = PhoenixAdsModel.IsTest ? PhoenixAdsModel.Google_Test_VideoId : PhoenixAdsModel.Google_VideoId;
                }
                else if (tp == PhoenixAdsModel.AdsType.Native)
                {
                    ads_Id = PhoenixAdsModel.IsTest ? PhoenixAdsModel.Google_Test_NativeId : PhoenixAdsModel.Google_NativeId;
                }
            }
            else if (net == PhoenixAdsModel.AdNetwork.Facebook)
            {
                if (tp == PhoenixAdsModel.AdsType.Banner)
                {
                    // Facebook test mode uses one shared test id for both banner and interstitial.
                    ads_Id = PhoenixAdsModel.IsTest ? PhoenixAdsModel.Facebook_TestId : PhoenixAdsModel.Facebook_BannerId;
                }
                else if (tp == PhoenixAdsModel.AdsType.Interstitial)
                {
                    ads_Id = PhoenixAdsModel.IsTest ? PhoenixAdsModel.Facebook_TestId : PhoenixAdsModel.Facebook_InterstrialId;
                }
            }

            return ads_Id;
        }
        #endregion

        #region Create Ads Request
        /// <summary>
        /// Builds a new request on each call. Banners, interstitials and rewarded videos all load
        /// with a request from here.
        /// </summary>
        public static AdRequest CreateAdRequest()
        {
            AdRequest.Builder builder = new AdRequest.Builder();
            // In test mode the current device is registered as a test device; each configured id
            // always is, so Google serves test ads on those devices even when live ids are used.
            if (PhoenixAdsModel.IsTest)
            {
                builder.AddTestDevice(PhoenixConstant.Device);
            }
            for (int i = 0; i < PhoenixAdsModel.Google_TestAds_Device_List.Count; i++)
            {
                builder.AddTestDevice(PhoenixAdsModel.Google_TestAds_Device_List[i]);
            }

            return builder.Build();
        }
        #endregion

        #region Channel Condition Filter
        //#region GoogleAds
        public bool GoogleFilterCountry()
        {
            // Without a country code no lookup is made and the filter reports no match.
            // InterstitialAds then falls through to the branches that ignore the filter.
            if (CountryModel.countryDetail.countryCode == null)
            {
                return false;
            }

            // An entry matches the player's country code, country name or continent, compared
            // after ToUpper. Example: list entries "in" and "Europe" match a detail with code "IN"
            // or continent "EUROPE".
            List<string> country = PhoenixAdsModel.Google_Filter_Country.Where(s => s.ToUpper() == CountryModel.countryDetail.countryCode.ToUpper() || s.ToUpper() == CountryModel.countryDetail.country.ToUpper() || s.ToUpper() == CountryModel.countryDetail.continent.ToUpper()).ToList();
            if (country.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        //#endregion

        //#region Facebook Ads
        public bool FacebookFilterCountry()
        {
            // Same matching as GoogleFilterCountry, run against the Facebook list. Its result only
            // affects the non-priority branches of InterstitialAds and
            // IsInterstrialAdsReadyForOpenClose.
            if (CountryModel.countryDetail.countryCode == null)
            {
                return false;
            }

            List<string> country = PhoenixAdsModel.Facebook_Filter_Country.Where(s => s.ToUpper() == CountryModel.countryDetail.countryCode.ToUpper() || s.ToUpper() == CountryModel.countryDetail.country.ToUpper() || s.ToUpper() == CountryModel.countryDetail.continent.ToUpper()).ToList();
            if (country.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        //#endregion
        #endregion

        #region Phoenix Adblock
        public bool AdblockDeactived()
        {
            // Returns true while the ad block window opened by a qualifying click is running, and
            // then banners and interstitials stay off. The stored value is a DateTime tick count
            // written by InterstitialAdsClick. When IsAdsShow is off, the method returns false
            // without reading it.
            if (PhoenixAdsModel.IsAdsShow)
            {
                string adBlockTime = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KPhoenixAdsBlockTime, string.Empty);
                if (adBlockTime != string.Empty)
                {
                    DateTime aTime = new DateTime(Convert.ToInt64(adBlockTime));
                    // Example: with AdblockSec 600 and a click 250 seconds ago, the method returns
                    // true. From 600 seconds on, the key is cleared, so later calls return false
                    // without parsing a date.
                    if (DateTime.Now.Subtract(aTime).TotalSeconds < Convert.ToDouble(PhoenixAdsModel.AdblockSec))
                    {
                        return true;
                    }
                    else
                    {
                        DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KPhoenixAdsBlockTime, string.Empty);
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region Ad Click
        /// <summary>
        /// Banner and interstitial click handlers both route here. The work is done in
        /// InterstitialAdsClick.
        /// </summary>
        public void AdsClick()
        {
            InterstitialAdsClick();
        }

        void AdsClose()
        {
            // While the panel shown by a qualifying click is visible, an interstitial close skips
            // everything in InterstitialAdsClose: the counting, the timer reset and the UI call.
            if (PhoenixAdblockActivated.Instance.PhoenixAdblockPanel.activeSelf == true)
            {
                return;
            }

            PhoenixAds.Instance.InterstitialAdsClose();
        }
        #endregion

        //#region Banner Ads
        #region Remove Banner
        public void RemoveBannerAds()
        {
            // Destroys the Google banner and disposes the Facebook banner. Any exception from the
            // Facebook Dispose is caught and ignored. Both fields keep their references
            // afterwards.
            if (Google_BannerView != null)
            {
                Google_BannerView.Destroy();
            }

            try
            {
                if (Facebook_BannerView != null)
                {
                    Facebook_BannerView.Dispose();
                }
            }
            catch
            {

            }
        }
        #endregion

        #region GoogleAds Banner
        /// <summary>
        /// Replaces the Google banner at the given position. Only the load starts here; the banner
        /// appears when PhoenixAdsModel_BannerAdsLoad calls Show.
        /// </summary>
        public void ChangeGoogleBannerAds(GoogleMobileAds.Api.AdPosition bannerAdPosition)
        {
            //Check Internet Connection
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                // When offline, ShowBanner is retried after 120 seconds. That reruns every show
                // gate, and GoogleBannerAds then asks for the bottom position.
                Invoke("ShowBanner", 120);
                return;
            }

            if (CurrentAdsId(PhoenixAdsModel.AdsType.Banner, PhoenixAdsModel.AdNetwork.Google) == string.Empty)
            {
                return;
            }

            if (Google_BannerView != null)
            {
                // Only one Google banner view exists at a time. The old one is destroyed before
                // the field is overwritten.
                Google_BannerView.Destroy();
            }

            // Create and set the banner information
            Google_BannerView = new BannerView(CurrentAdsId(PhoenixAdsModel.AdsType.Banner, PhoenixAdsModel.AdNetwork.Google), GoogleMobileAds.Api.AdSize.Banner, bannerAdPosition);

            //Set banner callback delegate
            Google_BannerView.OnAdLoaded += GoogleBannerAdLoaded;
            // Each handler only forwards to the model, tagged with the Google network. Leaving the
            // application is reported as a banner click through BannerHandlerClicked.
            Google_BannerView.OnAdFailedToLoad += GoogleBannerAdFailedToLoad;
            Google_BannerView.OnAdOpening += GoogleBannerAdOpened;
            Google_BannerView.OnAdClosed += GoogleBannerAdClosed;
            Google_BannerView.OnAdLeavingApplication += GoogleBannerAdLeftApplication;

            // Create an empty ad request.
            Google_BannerView.LoadAd(CreateAdRequest());
        }

        private void GoogleBannerAdLeftApplication(object sender, EventArgs e)
        {
            PhoenixAdsModel.BannerHandlerClicked(PhoenixAdsModel.AdNetwork.Google);
        }

        private void GoogleBannerAdClosed(object sender, EventArgs e)
        {
            PhoenixAdsModel.BannerHandlerClosed(PhoenixAdsModel.AdNetwork.Google);
        }

        private void GoogleBannerAdOpened(object sender, EventArgs e)
        {
            PhoenixAdsModel.BannerHandlerOpen(PhoenixAdsModel.AdNetwork.Google);
        }

        private void GoogleBannerAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            PhoenixAdsModel.BannerHandlerFailed(PhoenixAdsModel.AdNetwork.Google, e.Message.ToString());
        }

        private void GoogleBannerAdLoaded(object sender, EventArgs e)
        {
            PhoenixAdsModel.BannerHandlerLoad(PhoenixAdsModel.AdNetwork.Google);

            // After a load, the banner stays only outside the Playing scene, or while one of the
            // listed panels is open. During plain play RemoveBannerAds runs. Example: in Playing
            // with the pause panel active, nothing is removed.
            if (SceneManager.GetActiveScene().name != "Playing")
            {}
            else if (TalkScript.Instance.talkPanel.activeSelf)
            {}
            else if (PauseScript.Instance.PausePanel.activeSelf)
            {}
            else if (StoreScript.Instance.StorePanel.activeSelf)
            {}
            else if (PlayingScirpt.Instance.NoEnoughDiamondPanel.activeSelf)
            {}
            else if (PlayingScirpt.Instance.WrongClickTimerPanel.activeSelf)
            {}
            else if (CoinCollectorScript.Instance.CoinCollectorPanel.activeSelf)
            {}
            else
            {
                RemoveBannerAds();
            }
        }
        #endregion

        #region FacebookAds Banner
        /// <summary>
        /// Rebuilds the Facebook banner. The position is stored first so that
        /// PhoenixAdsModel_BannerAdsLoad can show the view there once it loads.
        /// </summary>
        public void ChangeFacebookBannerAds(AudienceNetwork.AdPosition bannerAdPosition)
        {
            Facebook_BannerPosition = bannerAdPosition;
            //Check Internet Connection
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                // When offline, FacebookBannerAds runs after 60 seconds, checks the show gates
                // again and uses the bottom position.
                Invoke("FacebookBannerAds", 60);
                return;
            }

            try
            {
                // The previous view is disposed before the id check. An empty Facebook banner id
                // therefore leaves no Facebook banner at all.
                if (Facebook_BannerView != null)
                {
                    Facebook_BannerView.Dispose();
                }
            }
            catch
            {

            }

            if (CurrentAdsId(PhoenixAdsModel.AdsType.Banner, PhoenixAdsModel.AdNetwork.Facebook) == string.Empty)
            {
                return;
            }

            Facebook_BannerView = new AdView(CurrentAdsId(PhoenixAdsModel.AdsType.Banner, PhoenixAdsModel.AdNetwork.Facebook), AudienceNetwork.AdSize.BANNER_HEIGHT_50);

            // All children of this object are destroyed before the prefab is added, so only the
            // newest prefab stays under it. Unity's Destroy takes effect at the end of the frame,
            // not on this line.
            for (int i = 0; i < this.transform.childCount; ++i)
            {
                UnityEngine.Object.Destroy(this.transform.GetChild(i).gameObject);
            }

            GameObject advertisement = Instantiate(PhoenixManager.Instance.Prefab, this.transform);
            advertisement.transform.parent = this.transform;
            Facebook_BannerView.Register(advertisement);

            //Set banner callback delegate
            Facebook_BannerView.AdViewDidLoad = (() =>
            {
                PhoenixAdsModel.BannerHandlerLoad(PhoenixAdsModel.AdNetwork.Facebook);
            });

            Facebook_BannerView.AdViewDidFailWithError = (string error) =>
            {
                PhoenixAdsModel.BannerHandlerFailed(PhoenixAdsModel.AdNetwork.Facebook, error);
            };

            Facebook_BannerView.AdViewDidClick = (() =>
            {
                PhoenixAdsModel.BannerHandlerClicked(PhoenixAdsModel.AdNetwork.Facebook);
            });

            Facebook_BannerView.LoadAd();
        }
        #endregion

        #region Show Ads
        public void ShowBanner()
        {
            // Banners need IsAdsShow and Is_Admin_AdsShow, no running ad block window, and
            // MiniBannerSec elapsed since the stored install time.
            if (PhoenixAdsModel.IsAdsShow && PhoenixAdsModel.Is_Admin_AdsShow && !AdblockDeactived() && BannerAdsMinmumTime())
            {
                // With Facebook priority and Facebook testing both on, only Facebook is used.
                if (PhoenixAdsModel.Is_FbPriority == true)
                {
                    if (PhoenixAdsModel.Is_FbTesting == true)
                    {
                        FacebookBannerAds();
                    }
                    else
                    {
                        // Every combination other than priority together with testing goes to
                        // GoogleBannerAds.
                        GoogleBannerAds();
                    }
                }
                else
                {
                    GoogleBannerAds();
                }
            }
            else
            {
                // When any banner gate fails, the Facebook banner loader runs after 60 seconds. It
                // checks these gates again.
                Invoke("FacebookBannerAds", 60);
            }
        }

        bool BannerAdsMinmumTime()
        {
            // When no install time is stored, the current ticks are used instead. Elapsed time is
            // then about 0, so the check passes only if MiniBannerSec is 0 or less. Nothing is
            // written here; IsPhoenixPopLoadSec and NativeStoreAdsMinmumTime store the first
            // install time.
            DateTime aTime = new DateTime(Convert.ToInt64(DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledTime, DateTime.Now.Ticks.ToString())));
            if (DateTime.Now.Subtract(aTime).TotalSeconds >= Convert.ToDouble(PhoenixAdsModel.MiniBannerSec))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// A configured Google native id takes precedence: the native prefab from Resources stands
        /// in as the banner. Otherwise a standard banner is requested at the bottom.
        /// </summary>
        public void GoogleBannerAds()
        {
            if (CurrentAdsId(PhoenixAdsModel.AdsType.Native, PhoenixAdsModel.AdNetwork.Google) == string.Empty)
            {
                PhoenixLogger.PhoenixLog("BANNER AD - GOOGLE ADS BANNER");
                ChangeGoogleBannerAds(GoogleMobileAds.Api.AdPosition.Bottom);
            }
            else
            {
                PhoenixLogger.PhoenixLog("BANNER AD - GOOGLE ADS NATIVE");

                GameObject Phoenix_Prefab = Resources.Load("PhoenixGoogleNativeAds") as GameObject;
                GameObject Phoenix_Go = Instantiate(Phoenix_Prefab);
                // The fixed name lets InterstitialAdsClick find this object with GameObject.Find
                // and destroy it after a click.
                Phoenix_Go.name = "PhoenixGoogleNativeAds";
                Phoenix_Go.GetComponent<PhoenixNativeAds>().type = PhoenixAdsModel.NativeAdsType.Banner;
                Phoenix_Go.GetComponent<PhoenixNativeAds>().RequestBanner();
            }
        }

        /// <summary>
        /// Invoke target for delayed retries from ShowBanner, ChangeFacebookBannerAds and the
        /// banner failed handler. It repeats the banner show gates, then always uses the bottom
        /// position.
        /// </summary>
        public void FacebookBannerAds()
        {
            if (PhoenixAdsModel.IsAdsShow && PhoenixAdsModel.Is_Admin_AdsShow && !AdblockDeactived() && BannerAdsMinmumTime())
            {
                ChangeFacebookBannerAds(AudienceNetwork.AdPosition.BOTTOM);
            }
        }
        #endregion

        //#region InterstitialAds
        public void Google_RequestInterstitial()
        {
            //Check Internet Connection
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                // An offline request is dropped with no retry scheduled. The next InterstitialAds
                // call, early click or close asks again.
                return;
            }

            if (CurrentAdsId(PhoenixAdsModel.AdsType.Interstitial, PhoenixAdsModel.AdNetwork.Google) == string.Empty)
            {
                return;
            }

            //Fist Interstitial is Load then not more request for Interstitial
            if (Google_IsInterstitialLoad)
            {
                return;
            }

            //While Other Ads loading then not more request for Interstitial
            if (Google_IsInterstitialRequesting)
            {
                return;
            }

            if (Google_InterstitialView != null)
            {
                // Destroying the old view before replacing the field keeps at most one Google
                // interstitial object.
                Google_InterstitialView.Destroy();
            }

            // Create an empty ad request.
            Google_InterstitialView = new GoogleMobileAds.Api.InterstitialAd(PhoenixAds.Instance.CurrentAdsId(PhoenixAdsModel.AdsType.Interstitial, PhoenixAdsModel.AdNetwork.Google));
            //Set interstitial callback delegate
            Google_InterstitialView.OnAdLoaded += GoogleInterstitialAdsLoaded;
            Google_InterstitialView.OnAdFailedToLoad += GoogleInterstitialAdsFailedToLoad;
            Google_InterstitialView.OnAdOpening += GoogleInterstitialAdsOpened;
            Google_InterstitialView.OnAdClosed += GoogleInterstitialAdsClosed;
            Google_InterstitialView.OnAdLeavingApplication += GoogleInterstitialAdsLeftApplication;
            // Load the Interstitial with the request.
            Google_InterstitialView.LoadAd(PhoenixAds.CreateAdRequest());

            // Set after LoadAd and cleared by PhoenixAdsModel_InterstitialAdsLoad or
            // PhoenixAdsModel_InterstitialAdsFailed. Until one of them runs, further requests
            // return at the guard above.
            Google_IsInterstitialRequesting = true;
        }

        /// <summary>
        /// Shows only when the load flag and the SDK's IsLoaded both agree. The flag is cleared
        /// after Show, so a second call before the next load does nothing.
        /// </summary>
        public void Google_ShowInterstitialAds()
        {
            if (Google_IsInterstitialLoad == true)
            {
                if (Google_InterstitialView != null)
                {
                    if (Google_InterstitialView.IsLoaded())
                    {
                        Google_InterstitialView.Show();
                        Google_IsInterstitialLoad = false;
                    }
                }
            }
        }

        /// <summary>
        /// Leaving the application from an interstitial is reported to the model as a click.
        /// </summary>
        private void GoogleInterstitialAdsLeftApplication(object sender, EventArgs e)
        {
            PhoenixAdsModel.InterstitialHandlerClicked(PhoenixAdsModel.AdNetwork.Google);
        }

        private void GoogleInterstitialAdsClosed(object sender, EventArgs e)
        {
            PhoenixAdsModel.InterstitialHandlerClosed(PhoenixAdsModel.AdNetwork.Google);
        }

        private void GoogleInterstitialAdsOpened(object sender, EventArgs e)
        {
            PhoenixAdsModel.InterstitialHandlerOpen(PhoenixAdsModel.AdNetwork.Google);
        }

        private void GoogleInterstitialAdsFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            PhoenixAdsModel.InterstitialHandlerFailed(PhoenixAdsModel.AdNetwork.Google, e.Message.ToString());
        }

        private void GoogleInterstitialAdsLoaded(object sender, EventArgs e)
        {
            PhoenixAdsModel.InterstitialHandlerLoad(PhoenixAdsModel.AdNetwork.Google);
        }
        //#endregion

        //#region FacebookAds        
        public void Facebook_RequestInterstitial()
        {
            //Check Internet Connection
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                return;
            }

            if (CurrentAdsId(PhoenixAdsModel.AdsType.Interstitial, PhoenixAdsModel.AdNetwork.Facebook) == string.Empty)
            {
                return;
            }

            //Fist Interstitial is Load then not more request for Interstitial
            if (Facebook_IsInterstitialLoad)
            {
                return;
            }

            //While Other Ads loading then not more request for Interstitial
            if (Facebook_IsInterstitialRequesting)
            {
                return;
            }

            // The new ad is registered with this object's GameObject before its callbacks are set.
            Facebook_InterstitialView = new AudienceNetwork.InterstitialAd(CurrentAdsId(PhoenixAdsModel.AdsType.Interstitial, PhoenixAdsModel.AdNetwork.Facebook));
            //Register the Ad with the GameObject
            Facebook_InterstitialView.Register(this.gameObject);

            //Set interstitial callback delegate
            Facebook_InterstitialView.InterstitialAdDidLoad = (() =>
            {
                PhoenixAdsModel.InterstitialHandlerLoad(PhoenixAdsModel.AdNetwork.Facebook);
            });            

            Facebook_InterstitialView.InterstitialAdDidFailWithError = ((string error) =>
            {
                PhoenixAdsModel.InterstitialHandlerFailed(PhoenixAdsModel.AdNetwork.Facebook, error);
            });
            
            //Set interstitial adapter did click callback delegate
            Facebook_InterstitialView.InterstitialAdDidClick = (() =>
            {
                PhoenixAdsModel.InterstitialHandlerClicked(PhoenixAdsModel.AdNetwork.Facebook);
            });

            Facebook_InterstitialView.InterstitialAdDidClose = (() =>
            {
                PhoenixAdsModel.InterstitialHandlerClosed(PhoenixAdsModel.AdNetwork.Facebook);
            });

            // Initiate the request to load the ad.
            Facebook_InterstitialView.LoadAd();

            // Cleared again by the load or failed handler, as on the Google side.
            Facebook_IsInterstitialRequesting = true;
        }

        public void Facebook_ShowInterstitial()
        {
            // The flag is set only by the load callback of a view created in
            // Facebook_RequestInterstitial, so the field is set whenever it is true.
            if (Facebook_IsInterstitialLoad == true)
            {
                Facebook_InterstitialView.Show();
                Facebook_IsInterstitialLoad = false;
            }
        }
        //#endregion

        //#region Phoenix
        #region 4. Close Ad On Adblock
        void InterstitialAdsClose()
        {
            // During the first InterSkip seconds after install, only the interval timer restarts.
            // After that, each close is counted and may show the popup.
            if (IsPhoenixPopLoadSec())
            {
                PhoenixAdsModel.InterstitialCounter++;
                // With InterClosePhoenixPop at 0, every counted close shows the popup. Otherwise
                // the first counted close records the counter, and a later close shows the popup
                // once more than InterClosePhoenixPop closes have passed since. Example with 2:
                // closes 1, 4 and 7 show it (1+2<4, 4+2<7).
                if (PhoenixAdsModel.InterClosePhoenixPop == 0)
                {
                    PhoenixAdblock.Instance.ShowAdblockPopUp();
                }
                else if (PhoenixAdsModel.GamePlayLastInterstitialLoad == 0)
                {
                    PhoenixAdsModel.GamePlayLastInterstitialLoad = PhoenixAdsModel.InterstitialCounter;
                    PhoenixAdblock.Instance.ShowAdblockPopUp();
                }
                else if (PhoenixAdsModel.GamePlayLastInterstitialLoad + PhoenixAdsModel.InterClosePhoenixPop < PhoenixAdsModel.InterstitialCounter)
                {
                    PhoenixAdsModel.GamePlayLastInterstitialLoad = PhoenixAdsModel.InterstitialCounter;
                    PhoenixAdblock.Instance.ShowAdblockPopUp();
                }

                // Both branches restart the interval that InterstitialAdsTimeAchieve measures,
                // counting from this close.
                PhoenixAdsModel.InterstitialTimeTicks = DateTime.Now.Ticks.ToString();
            }
            else
            {
                PhoenixAdsModel.InterstitialTimeTicks = DateTime.Now.Ticks.ToString();
            }

            // Runs after every close that reaches this method, whether or not the popup was shown.
            PhoenixInterstrialOpenClose.ShowUI();
        }

        bool IsPhoenixPopLoadSec()
        {
            // On the first call with no stored install time, now is recorded, so the skip window
            // starts at that moment.
            string installedDate = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledTime, string.Empty);
            if (installedDate == string.Empty)
            {
                installedDate = DateTime.Now.Ticks.ToString();
                DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledTime, installedDate);
            }

            DateTime aTime = new DateTime(Convert.ToInt64(installedDate));

            string InterSkip = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KInterSkipLoadSec, string.Empty);
            if (InterSkip == string.Empty)
            {
                // With no stored skip window, 30 seconds is written and used.
                InterSkip = "30";
                DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KInterSkipLoadSec, InterSkip);
            }

            if (DateTime.Now.Subtract(aTime).TotalSeconds >= Convert.ToDouble(InterSkip))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 3. Adblock Click Start
        /// <summary>
        /// A click counts once ClickActiveSec has passed since install. It then starts the ad block
        /// window, removes banners and shows the activated popup. The native ad and popup objects
        /// are destroyed in an order that depends on which one was clicked.
        /// </summary>
        void InterstitialAdsClick()
        {
            if (IsClickActive())
            {
                //Phoenix Adblock
                DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KPhoenixAdsBlockTime, DateTime.Now.Ticks.ToString());
                RemoveBannerAds();
                PhoenixAdblockActivated.Instance.ShowAdblockPopUp();

                // NativeClickedGameobjectName is compared with the fixed names given to those
                // objects. Any other value destroys neither object.
                if (PhoenixAdsModel.NativeClickedGameobjectName == "PhoenixGoogleNativeAds")
                {
                    GameObject pop = GameObject.Find("AdblockPop");
                    if (pop != null)
                    {
                        Destroy(pop);
                    }

                    GameObject go = GameObject.Find("PhoenixGoogleNativeAds");
                    if (go != null)
                    {
                        Destroy(go);
                    }
                }
                else if (PhoenixAdsModel.NativeClickedGameobjectName == "AdblockPop")
                {
                    GameObject go = GameObject.Find("PhoenixGoogleNativeAds");
                    if (go != null)
                    {
                        Destroy(go);
                    }

                    GameObject pop = GameObject.Find("AdblockPop");
                    if (pop != null)
                    {
                        Destroy(pop);
                    }
                }
            }
            else
            {
                // An early click restarts the interstitial interval and asks for new ads. The
                // Facebook request is skipped when the live Facebook interstitial id field is
                // empty, whatever IsTest says.
                PhoenixAdsModel.InterstitialTimeTicks = DateTime.Now.Ticks.ToString();
                if (PhoenixAdsModel.Facebook_InterstrialId != string.Empty)
                {
                    Facebook_RequestInterstitial();
                }
                Google_RequestInterstitial();
            }
        }

        bool IsClickActive()
        {
            // A missing install time falls back to now, which makes elapsed time about 0 and the
            // check fail unless ClickActiveSec is 0 or less.
            string installedDate = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledTime, DateTime.Now.Ticks.ToString());
            DateTime aTime = new DateTime(Convert.ToInt64(installedDate));

            if (DateTime.Now.Subtract(aTime).TotalSeconds >= Convert.ToDouble(PhoenixAdsModel.ClickActiveSec))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 2. Consider Game Start Time Limit
        /// <summary>
        /// GameStartTime holds a tick count as a string. The check passes once StartInterstrialSec
        /// seconds have passed since then.
        /// </summary>
        public bool InterstitialAdsGameStart()
        {
            DateTime aTime = new DateTime(Convert.ToInt64(PhoenixAdsModel.GameStartTime));

            if (DateTime.Now.Subtract(aTime).TotalSeconds >= Convert.ToDouble(PhoenixAdsModel.StartInterstrialSec))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 1. Consider Interval Time Limit
        /// <summary>
        /// isFirstTime skips the interval check. Otherwise InterIntervalSec must have passed since
        /// InterstitialTimeTicks, which closes and early clicks restart.
        /// </summary>
        public bool InterstitialAdsTimeAchieve(bool isFirstTime)
        {
            if (isFirstTime)
            {
                return true;
            }

            DateTime aTime = new DateTime(Convert.ToInt64(PhoenixAdsModel.InterstitialTimeTicks));

            if (DateTime.Now.Subtract(aTime).TotalSeconds >= Convert.ToDouble(PhoenixAdsModel.InterIntervalSec))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region Show Interstitial
        /// <summary>
        /// All six gates must pass. They run left to right and stop at the first false, so
        /// AdblockDeactived can clear an expired block window only after the first three have
        /// passed.
        /// </summary>
        public void InterstitialAds(bool isFirstTime = false)
        {
            if (PhoenixAdsModel.IsAdsShow && PhoenixAdsModel.Is_Admin_AdsShow && InterstitialAdsMinmumTime() && !AdblockDeactived() && InterstitialAdsTimeAchieve(isFirstTime) && InterstitialAdsGameStart())
            {
                // With Facebook priority and testing both on, only Facebook is shown or requested,
                // and Google is left alone.
                if (PhoenixAdsModel.Is_FbPriority == true)
                {
                    if (PhoenixAdsModel.Is_FbTesting == true)
                    {

                        if (Facebook_IsInterstitialLoad)
                        {
                            PhoenixLogger.PhoenixLog("INTERSTITIAL - FACEBOOK LOAD");
                            Facebook_ShowInterstitial();
                        }
                        else if (CurrentAdsId(PhoenixAdsModel.AdsType.Interstitial, PhoenixAdsModel.AdNetwork.Facebook) != string.Empty)
                        {
                            Facebook_RequestInterstitial();
                        }
                    }

                    else if (Google_IsInterstitialLoad && GoogleFilterCountry())
                    {
                        // Priority without testing: a loaded Google ad wins only when the player's
                        // location is in the Google filter list, and Facebook is then preloaded
                        // for the next call.
                        PhoenixLogger.PhoenixLog("INTERSTITIAL - GOOGLE LOAD 1");
                        Google_ShowInterstitialAds();
                        if (!Facebook_IsInterstitialLoad && CurrentAdsId(PhoenixAdsModel.AdsType.Interstitial, PhoenixAdsModel.AdNetwork.Facebook) != string.Empty)
                        {
                            Facebook_RequestInterstitial();
                        }
                    }
                    else if (Facebook_IsInterstitialLoad)
                    {
                        // Otherwise a loaded Facebook ad is shown. Failing that, a loaded Google
                        // ad outside the filter is shown, after a Facebook request.
                        PhoenixLogger.PhoenixLog("INTERSTITIAL - FACEBOOK LOAD 1");
                        Facebook_ShowInterstitial();
                    }
                    else if (Google_IsInterstitialLoad)
                    {
                        if (CurrentAdsId(PhoenixAdsModel.AdsType.Interstitial, PhoenixAdsModel.AdNetwork.Facebook) != string.Empty)
                        {
                            Facebook_RequestInterstitial();
                        }
                        PhoenixLogger.PhoenixLog("INTERSTITIAL - GOOGLE LOAD");
                        Google_ShowInterstitialAds();
                    }
                    else if (!Google_IsInterstitialLoad)
                    {
                        // Reached only when Google has nothing loaded. Both networks are
                        // requested, and nothing is shown on this call.
                        if (CurrentAdsId(PhoenixAdsModel.AdsType.Interstitial, PhoenixAdsModel.AdNetwork.Facebook) != string.Empty)
                        {
                            Facebook_RequestInterstitial();
                        }
                        PhoenixLogger.PhoenixLog("INTERSTITIAL - GOOGLE REQUEST");
                        Google_RequestInterstitial();
                    }
                }
                else if (Facebook_IsInterstitialLoad && FacebookFilterCountry() && CurrentAdsId(PhoenixAdsModel.AdsType.Interstitial, PhoenixAdsModel.AdNetwork.Facebook) != string.Empty)
                {
                    // No priority: Facebook goes first only when its ad is loaded, the location is
                    // in the Facebook filter and an id is configured. Google is then requested if
                    // it holds no ad.
                    Facebook_ShowInterstitial();

                    if (!Google_IsInterstitialLoad)
                    {
                        Google_RequestInterstitial();
                    }
                }
                else if (Google_IsInterstitialLoad)
                {
                    // Example: with Google loaded and Facebook not loaded, Google is shown and
                    // nothing is requested here. PhoenixAdsModel_InterstitialAdsClosed requests
                    // the next one.
                    PhoenixLogger.PhoenixLog("INTERSTITIAL - GOOGLE LOAD 2");
                    Google_ShowInterstitialAds();
                }
                else if (Facebook_IsInterstitialLoad  && CurrentAdsId(PhoenixAdsModel.AdsType.Interstitial, PhoenixAdsModel.AdNetwork.Facebook) != string.Empty)
                {
                    // Google had nothing loaded at this point, so after a Facebook ad outside the
                    // Facebook filter is shown, Google is requested.
                    Facebook_ShowInterstitial();
                    Google_RequestInterstitial();
                }
                else if (!Facebook_IsInterstitialLoad)
                {                    
                    // Nothing is loaded on either network, so both are requested and this call
                    // shows nothing.
                    Google_RequestInterstitial();
                    if (CurrentAdsId(PhoenixAdsModel.AdsType.Interstitial, PhoenixAdsModel.AdNetwork.Facebook) != string.Empty)
                    {
                        Facebook_RequestInterstitial();
                    }
                }
            }
        }

        #region Check Interstitial Ads Ready
        /// <summary>
        /// Returns true in exactly the cases where InterstitialAds(false) would reach a show call.
        /// It uses the same gates and branch order but requests and shows nothing. AdblockDeactived
        /// may still clear an expired block key.
        /// </summary>
        public bool IsInterstrialAdsReadyForOpenClose()
        {
            if (PhoenixAdsModel.IsAdsShow && PhoenixAdsModel.Is_Admin_AdsShow && InterstitialAdsMinmumTime() && !AdblockDeactived() && InterstitialAdsTimeAchieve(false) && InterstitialAdsGameStart())
            {
                if (PhoenixAdsModel.Is_FbPriority == true)
                {
                    if (PhoenixAdsModel.Is_FbTesting == true)
                    {

                        if (Facebook_IsInterstitialLoad)
                        {
                            return true;                          
                        }                       
                    }
                    else if (Google_IsInterstitialLoad && GoogleFilterCountry())
                    {
                        return true;                        
                    }
                    else if (Facebook_IsInterstitialLoad)
                    {
                        return true;                        
                    }
                    else if (Google_IsInterstitialLoad)
                    {
                        return true;                        
                    }
                    return false;
                }
                else if (Facebook_IsInterstitialLoad && FacebookFilterCountry() && CurrentAdsId(PhoenixAdsModel.AdsType.Interstitial, PhoenixAdsModel.AdNetwork.Facebook) != string.Empty)
                {
                    return true;                  
                }
                else if (Google_IsInterstitialLoad)
                {
                    return true;
                }
                else if (Facebook_IsInterstitialLoad && CurrentAdsId(PhoenixAdsModel.AdsType.Interstitial, PhoenixAdsModel.AdNetwork.Facebook) != string.Empty)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        bool InterstitialAdsMinmumTime()
        {
            // Any stored KIsAdsShow value turns interstitials off, whatever it contains. Only an
            // empty value lets the time check run.
            string isAdShow = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KIsAdsShow, string.Empty);
            if (isAdShow != string.Empty)
            {
                return false;
            }

            // A missing install time falls back to now without being stored, which makes elapsed
            // time about 0.
            string installedDate = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledTime, DateTime.Now.Ticks.ToString());
            DateTime aTime = new DateTime(Convert.ToInt64(installedDate));

            if (DateTime.Now.Subtract(aTime).TotalSeconds >= Convert.ToDouble(PhoenixAdsModel.MiniInterSec))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Same gate as InterstitialAdsMinmumTime but using MiniNativeSec, except that a missing
        /// install time is stored here.
        /// </summary>
        public bool NativeStoreAdsMinmumTime()
        {
            string isAdShow = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KIsAdsShow, string.Empty);
            if (isAdShow != string.Empty)
            {
                return false;
            }

            string installedDate = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledTime, string.Empty);
            if (installedDate == string.Empty)
            {
                installedDate = DateTime.Now.Ticks.ToString();
                DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledTime, installedDate);
            }

            DateTime aTime = new DateTime(Convert.ToInt64(installedDate));

            if (DateTime.Now.Subtract(aTime).TotalSeconds >= Convert.ToDouble(PhoenixAdsModel.MiniNativeSec))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        //#endregion

        //#region Video Ads
        public void WatchVideo()
        {
            // The daily counts and their date are kept under fixed names through
            // GetDataWithoutKey. The counts are read through DefaultValues.Int with 0 as the
            // default.
            PhoenixAdsModel.CurrentDate = DatabaseScript.GetDataWithoutKey("PhoenixCurrentVideoDate", string.Empty);
            PhoenixAdsModel.GoogleVideoLimit = DefaultValues.Int(DatabaseScript.GetDataWithoutKey("PhoenixGoogleVideoLimit", string.Empty), 0);
            PhoenixAdsModel.UnityVideoLimit = DefaultValues.Int(DatabaseScript.GetDataWithoutKey("PhoenixUnityVideoLimit", string.Empty), 0);

            // The stored date holds day and month only. When it differs from today, both counts go
            // back to 0 and are written back.
            if (PhoenixAdsModel.CurrentDate != DateTime.Now.ToString("dd/MM"))
            {
                PhoenixAdsModel.CurrentDate = DateTime.Now.ToString("dd/MM");

                DatabaseScript.SetDataWithoutKey("PhoenixCurrentVideoDate", PhoenixAdsModel.CurrentDate);
                PhoenixAdsModel.GoogleVideoLimit = 0;
                PhoenixAdsModel.UnityVideoLimit = 0;

                DatabaseScript.SetDataWithoutKey("PhoenixGoogleVideoLimit", PhoenixAdsModel.GoogleVideoLimit.ToString());
                DatabaseScript.SetDataWithoutKey("PhoenixUnityVideoLimit", PhoenixAdsModel.UnityVideoLimit.ToString());
            }

            // The offline and cool-down cases show a native message and stop before any counter
            // changes.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.Internet);
                return;
            }
            else if (PhoenixAdsModel.isVideoAvailable == false)
            {
                MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.WatchVideoAvailable);
                return;
            }

            // A DailyVideoLimit of 0 turns off every cap check. When both networks are at the cap,
            // the tap ends here with the WatchVideo message.
            if (PhoenixAdsModel.GoogleVideoLimit >= PhoenixAdsModel.DailyVideoLimit && PhoenixAdsModel.UnityVideoLimit >= PhoenixAdsModel.DailyVideoLimit && PhoenixAdsModel.DailyVideoLimit != 0)
            {
                MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.WatchVideo);
            }
            else if ((int)PhoenixAdsModel.googleVideoTimer == 0)
            {
                // Google's cool-down is over on this path. Unity is still checked against its own
                // timer before it may play.
                if (PhoenixAdsModel.DailyVideoLimit != 0)
                {
                    // A Google video at its daily cap leaves the tap to Unity, as one not ready
                    // does; Unity plays only off its own cool-down.
                    if (Google_IsVideoAdReady() == false || PhoenixAdsModel.GoogleVideoLimit >= PhoenixAdsModel.DailyVideoLimit)
                    {
                        if (RequestUnityVideoAds() && (int)PhoenixAdsModel.unityVideoTimer == 0)
                        {
                            if (PhoenixAdsModel.UnityVideoLimit >= PhoenixAdsModel.DailyVideoLimit)
                            {
                                MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.WatchVideo);
                            }
                            else
                            {
                                // The count is raised and saved before the show call. Example:
                                // limit 3, Google at 3, Unity at 1 and Unity ready with its timer
                                // at 0: Unity's count becomes 2 and its video plays.
                                PhoenixAdsModel.UnityVideoLimit++;
                                DatabaseScript.SetDataWithoutKey("PhoenixUnityVideoLimit", PhoenixAdsModel.UnityVideoLimit.ToString());
                                ShowUnityVideoAds();
                            }                            
                        }
                        else
                        {
                            // Neither network can play. The wait message is shown, and Unity Ads
                            // is initialized with the game id if it is not yet initialized.
                            PhoenixLogger.PhoenixLog("NO VIDEO ADS ACTIVE");
                            WaitVideoMessage();
                            if (!Advertisement.isInitialized)
                            {
                                Advertisement.Initialize(PhoenixAdsModel.Unity_GameId);
                            }
                        }
                    }
                    else
                    {
                        if (PhoenixAdsModel.GoogleVideoLimit >= PhoenixAdsModel.DailyVideoLimit)
                        {
                            MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.WatchVideo);
                        }
                        else
                        {
                            // Google is ready and below the cap, so its count is raised and saved,
                            // then Google_ShowVideoAd runs.
                            PhoenixAdsModel.GoogleVideoLimit++;
                            DatabaseScript.SetDataWithoutKey("PhoenixGoogleVideoLimit", PhoenixAdsModel.GoogleVideoLimit.ToString());
                            Google_ShowVideoAd();
                        }
                    }
                }
                else
                {
                    // Without a cap nothing is counted. Google is used when ready; otherwise Unity
                    // is used, subject to its timer.
                    if (Google_IsVideoAdReady() == false)
                    {
                        if (RequestUnityVideoAds() && (int)PhoenixAdsModel.unityVideoTimer == 0)
                        {
                            ShowUnityVideoAds();
                        }
                        else
                        {
                            PhoenixLogger.PhoenixLog("NO VIDEO ADS ACTIVE");
                            WaitVideoMessage();
                            if (!Advertisement.isInitialized)
                            {
                                Advertisement.Initialize(PhoenixAdsModel.Unity_GameId);
                            }
                        }
                    }
                    else
                    {
                        Google_ShowVideoAd();
                    }
                }
            }
            else if ((int)PhoenixAdsModel.unityVideoTimer == 0)
            {
                // Google is still cooling down but Unity is not, so only Unity is considered, and
                // its timer needs no second check.
                if (PhoenixAdsModel.DailyVideoLimit != 0)
                {
                    if (RequestUnityVideoAds())
                    {
                        if (PhoenixAdsModel.UnityVideoLimit >= PhoenixAdsModel.DailyVideoLimit)
                        {
                            MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.WatchVideo);
                        }
                        else
                        {
                            PhoenixAdsModel.UnityVideoLimit++;
                            DatabaseScript.SetDataWithoutKey("PhoenixUnityVideoLimit", PhoenixAdsModel.UnityVideoLimit.ToString());
                            ShowUnityVideoAds();
                        }
                    }
                    else
                    {
                        PhoenixLogger.PhoenixLog("NO VIDEO ADS ACTIVE");
                        WaitVideoMessage();
                        if (!Advertisement.isInitialized)
                        {
                            Advertisement.Initialize(PhoenixAdsModel.Unity_GameId);
                        }
                    }
                }
                else
                {
                    if (RequestUnityVideoAds())
                    {
                        ShowUnityVideoAds();
                    }
                    else
                    {
                        PhoenixLogger.PhoenixLog("NO VIDEO ADS ACTIVE");
                        WaitVideoMessage();
                        if (!Advertisement.isInitialized)
                        {
                            Advertisement.Initialize(PhoenixAdsModel.Unity_GameId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The first call within a 5 second window shows the WatchVideoPoor message, and later
        /// calls show the WatchVideo message. Each call schedules a reset 5 seconds later, so the
        /// counter returns to 0 after the taps stop.
        /// </summary>
        public void WaitVideoMessage()
        {
            if (PhoenixAdsModel.isWatchVideoWaitMessage == 0)
            {
                MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.WatchVideoPoor);
            }
            else
            {
                MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.WatchVideo);
            }

            PhoenixAdsModel.isWatchVideoWaitMessage++;
            Invoke("WaitVideoMessageRefresh", 5);
        }

        public void WaitVideoMessageRefresh()
        {
            PhoenixAdsModel.isWatchVideoWaitMessage = 0;
        }       

        /// <summary>
        /// True when either network has a video ready right now. It ignores cool-downs and daily
        /// caps; WatchVideo applies those.
        /// </summary>
        public bool WatchVideoStatus()
        {
            if (Google_IsVideoAdReady() == false)
            {
                if (RequestUnityVideoAds())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Pushes a status string to the model, then schedules itself again after 2 seconds. Once
        /// started, it keeps repeating at that pace.
        /// </summary>
        public void VideoAdsContent()
        {
            if (Google_IsVideoAdReady() == false)
            {
                //Request For Video Ads
                if (RequestUnityVideoAds())
                {
                    //Ads Ready
                    PhoenixAdsModel.VideoAdsHandlerStatusContent("Wait for while...");
                }
                else
                {
                    //Ads Video are not Ready
                    PhoenixAdsModel.VideoAdsHandlerStatusContent("Come back later");
                }
            }
            else
            {
                PhoenixAdsModel.VideoAdsHandlerStatusContent("Wait for while...");
            }

            Invoke("VideoAdsContent", 2);
        }

        #region GoogleAds
        /// <summary>
        /// When offline, it retries itself every 5 seconds. An empty video id stops it with no
        /// retry. The closed and failed handlers call it again, which keeps a Google video loading.
        /// </summary>
        public void Google_RequestVideoAd()
        {
            //Check Internet Connection
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Invoke("Google_RequestVideoAd", 5);
                return;
            }

            if (CurrentAdsId(PhoenixAdsModel.AdsType.Video, PhoenixAdsModel.AdNetwork.Google) == string.Empty)
            {
                return;
            }

            // RewardBasedVideoAd.Instance is a shared singleton, and this method is called again
            // after every close and every failed load, so its handlers are added only once.
            if (Google_RewardedVideoView == null)
            {
                Google_RewardedVideoView = RewardBasedVideoAd.Instance;
                // Called when an ad request has successfully loaded.
                Google_RewardedVideoView.OnAdLoaded += Google_RewardBasedVideoLoaded;
                // Called when an ad request failed to load.
                Google_RewardedVideoView.OnAdFailedToLoad += Google_RewardBasedVideoFailedToLoad;
                // Called when an ad is shown.
                Google_RewardedVideoView.OnAdOpening += Google_RewardBasedVideoOpened;
                // Called when the ad has finished playing.
                Google_RewardedVideoView.OnAdCompleted += Google_RewardBasedVideoShow;
                // Called when the ad starts to play.
                Google_RewardedVideoView.OnAdStarted += Google_RewardBasedVideoStarted;
                // Called when the user should be rewarded for watching a video.
                Google_RewardedVideoView.OnAdRewarded += Google_RewardBasedVideoRewarded;
                // Called when the ad is closed.
                Google_RewardedVideoView.OnAdClosed += Google_RewardBasedVideoClosed;
                // Called when the ad click caused the user to leave the application.
                Google_RewardedVideoView.OnAdLeavingApplication += Google_RewardBasedVideoLeftApplication;
            }

            Google_RewardedVideoView.LoadAd(CreateAdRequest(), CurrentAdsId(PhoenixAdsModel.AdsType.Video, PhoenixAdsModel.AdNetwork.Google));
        }

        /// <summary>
        /// Reports not ready when offline, or before the first Google_RequestVideoAd has set the
        /// view.
        /// </summary>
        public bool Google_IsVideoAdReady()
        {
            //Check Internet Connection
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                return false;
            }

            if (Google_RewardedVideoView != null)
            {
                return Google_RewardedVideoView.IsLoaded();
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Expects the view to be set; WatchVideo calls this only after Google_IsVideoAdReady
        /// returned true. Game volume drops to 0 before the show, and the reward or close path sets
        /// it back to 1.
        /// </summary>
        public void Google_ShowVideoAd()
        {
            if (Google_RewardedVideoView.IsLoaded())
            {
                Singleton<PhoenixSound>.Instance.SetVolume(0);
                Google_RewardedVideoView.Show();
            }
        }

        void Google_RewardBasedVideoLeftApplication(object sender, EventArgs e)
        {
            PhoenixAdsModel.VideoHandlerClicked(PhoenixAdsModel.AdNetwork.Google);
        }

        /// <summary>
        /// After each close, the next video is requested at once.
        /// </summary>
        void Google_RewardBasedVideoClosed(object sender, EventArgs e)
        {
            PhoenixAdsModel.VideoHandlerClosed(PhoenixAdsModel.AdNetwork.Google);
            Google_RequestVideoAd();
        }

        /// <summary>
        /// Forwards the reward. PhoenixAdsModel_VideoAdsRewarded grants it and starts the Google
        /// cool-down.
        /// </summary>
        void Google_RewardBasedVideoRewarded(object sender, Reward e)
        {
            PhoenixLogger.PhoenixLog("COMPLETED: MORE GAMES");
            PhoenixAdsModel.VideoHandlerRewarded(PhoenixAdsModel.AdNetwork.Google);
        }

        void Google_RewardBasedVideoStarted(object sender, EventArgs e)
        {
            PhoenixAdsModel.VideoHandlerStart(PhoenixAdsModel.AdNetwork.Google);
            PhoenixLogger.PhoenixLog("START : MORE GAMES");
        }

        void Google_RewardBasedVideoOpened(object sender, EventArgs e)
        {
            PhoenixLogger.PhoenixLog("OPEN: MORE GAMES");
            PhoenixAdsModel.VideoHandlerOpen(PhoenixAdsModel.AdNetwork.Google);
        }

        void Google_RewardBasedVideoShow(object sender, EventArgs e)
        {
            PhoenixLogger.PhoenixLog("SHOW: MORE GAMES");
            PhoenixAdsModel.VideoHandlerShow(PhoenixAdsModel.AdNetwork.Google);
        }

        void Google_RewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            // A failed load is retried after 60 seconds.
            Invoke("Google_RequestVideoAd", 60);
            PhoenixLogger.PhoenixLog("FAILED: MORE GAMES");
            PhoenixAdsModel.VideoHandlerFailed(PhoenixAdsModel.AdNetwork.Google, e.Message.ToString());
        }

        void Google_RewardBasedVideoLoaded(object sender, EventArgs e)
        {
            PhoenixLogger.PhoenixLog("LOAD: MORE GAMES");
            PhoenixAdsModel.VideoHandlerLoad(PhoenixAdsModel.AdNetwork.Google);
        }
        #endregion

        #region UnityAds
        /// <summary>
        /// Plays the configured placement only if Unity Ads reports ready. Otherwise nothing
        /// happens and the volume is left unchanged.
        /// </summary>
        public void ShowUnityVideoAds()
        {
            if (Advertisement.IsReady())
            {
                PhoenixLogger.PhoenixLog("VIDEO ADS UNITY - LOAD");
                Singleton<PhoenixSound>.Instance.SetVolume(0);
                ShowOptions options = new ShowOptions
                {
                    resultCallback = HandleUnityVideoShowResult
                };
                Advertisement.Show(PhoenixAdsModel.Unity_PlacementId, options);
            }
        }

        /// <summary>
        /// Makes no request. It returns false when offline; otherwise it returns whether Unity Ads
        /// reports a video ready.
        /// </summary>
        public bool RequestUnityVideoAds()
        {
            //Check Internet Connection
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                return false;
            }

            return Advertisement.IsReady();
        }

        public void HandleUnityVideoShowResult(ShowResult result)
        {
            // Unity results map onto the model's handlers. Finished counts as a reward, Skipped as
            // a close with no reward, and Failed as a failure with the result name as its message.
            switch (result)
            {
                case ShowResult.Finished:
                    PhoenixAdsModel.VideoHandlerRewarded(PhoenixAdsModel.AdNetwork.Unity);
                    break;
                case ShowResult.Skipped:
                    PhoenixAdsModel.VideoHandlerClosed(PhoenixAdsModel.AdNetwork.Unity);
                    break;
                case ShowResult.Failed:
                    PhoenixAdsModel.VideoHandlerFailed(PhoenixAdsModel.AdNetwork.Unity, result.ToString());
                    break;
            }

            RequestUnityVideoAds();
        }
        #endregion

        /// <summary>
        /// Grants the reward chosen by VType, then resets VType to None so that a later reward
        /// grants nothing extra, and restores game volume.
        /// </summary>
        public void RewardVideoWatchDone()
        {
            if (PhoenixAdsModel.VType == PhoenixAdsModel.VideoType.Revive)
            {
                GameoverScript.Instance.ReviveComplete();
            }
            else if (PhoenixAdsModel.VType == PhoenixAdsModel.VideoType.AddCoin)
            {
                CoinCollectorScript.Instance.ShowCoinCollectorUI(PhoenixStoreModel.VideoCoin, CoinCollectorScript.TypeCollector.Chips);
            }

            PhoenixAdsModel.VType = PhoenixAdsModel.VideoType.None;

            Singleton<PhoenixSound>.Instance.SetVolume(1);
        }

        //#region Video Callbacks
        public void PhoenixAdsModel_VideoAdsStart(PhoenixAdsModel.AdNetwork network)
        {
            // The video start, open, show, load and clicked callbacks only log, per network.
            if (network == PhoenixAdsModel.AdNetwork.Google)
            {
                PhoenixLogger.PhoenixLog("VIDEO ADS - GOOGLE START");
            }
            else if (network == PhoenixAdsModel.AdNetwork.Facebook)
            {
                PhoenixLogger.PhoenixLog("VIDEO ADS - FACEBOOK START");
            }
            else if (network == PhoenixAdsModel.AdNetwork.Unity)
            {
                PhoenixLogger.PhoenixLog("VIDEO ADS - UNITY START");
            }
        }

        public void PhoenixAdsModel_VideoAdsOpen(PhoenixAdsModel.AdNetwork network)
        {
            if (network == PhoenixAdsModel.AdNetwork.Google)
            {
                PhoenixLogger.PhoenixLog("VIDEO ADS - GOOGLE OPEN");
            }
            else if (network == PhoenixAdsModel.AdNetwork.Facebook)
            {
                PhoenixLogger.PhoenixLog("VIDEO ADS - FACEBOOK OPEN");
            }
            else if (network == PhoenixAdsModel.AdNetwork.Unity)
            {
                PhoenixLogger.PhoenixLog("VIDEO ADS - UNITY OPEN");
            }
        }

        public void PhoenixAdsModel_VideoAdsShow(PhoenixAdsModel.AdNetwork network)
        {
            if (network == PhoenixAdsModel.AdNetwork.Google)
            {
                PhoenixLogger.PhoenixLog("VIDEO ADS - GOOGLE SHOW");
            }
            else if (network == PhoenixAdsModel.AdNetwork.Facebook)
            {
                PhoenixLogger.PhoenixLog("VIDEO ADS - FACEBOOK SHOW");
            }
            else if (network == PhoenixAdsModel.AdNetwork.Unity)
            {
                PhoenixLogger.PhoenixLog("VIDEO ADS - UNITY SHOW");
            }
        }

        public void PhoenixAdsModel_VideoAdsLoad(PhoenixAdsModel.AdNetwork network)
        {
            if (network == PhoenixAdsModel.AdNetwork.Google)
            {
                PhoenixLogger.PhoenixLog("VIDEO ADS - GOOGLE LOAD");
            }
            else if (network == PhoenixAdsModel.AdNetwork.Facebook)
            {
                PhoenixLogger.PhoenixLog("VIDEO ADS - FACEBOOK LOAD");
            }
            else if (network == PhoenixAdsModel.AdNetwork.Unity)
            {
                PhoenixLogger.PhoenixLog("VIDEO ADS - UNITY LOAD");
            }
        }

        public void PhoenixAdsModel_VideoAdsFailed(PhoenixAdsModel.AdNetwork network, string message)
        {
            if (network == PhoenixAdsModel.AdNetwork.Google)
            {
                PhoenixLogger.PhoenixLog("VIDEO ADS - GOOGLE FAILED - Message - " + message);
            }
            else if (network == PhoenixAdsModel.AdNetwork.Facebook)
            {
                PhoenixLogger.PhoenixLog("VIDEO ADS - FACEBOOK FAILED - Message - " + message);
            }
            else if (network == PhoenixAdsModel.AdNetwork.Unity)
            {
                PhoenixLogger.PhoenixLog("VIDEO ADS - UNITY FAILED - Message - " + message);
                // Only a Unity show reports a failure here, after the volume was set to 0.
                Singleton<PhoenixSound>.Instance.SetVolume(1);
            }
        }

        public void PhoenixAdsModel_VideoAdsClosed(PhoenixAdsModel.AdNetwork network)
        {
            // A close on any of the three networks sets the volume back to 1. This covers a Google
            // close without a reward and a skipped Unity video.
            if (network == PhoenixAdsModel.AdNetwork.Google)
            {
                PhoenixLogger.PhoenixLog("VIDEO ADS - GOOGLE CLOSE");
                Singleton<PhoenixSound>.Instance.SetVolume(1);
            }
            else if (network == PhoenixAdsModel.AdNetwork.Facebook)
            {
                PhoenixLogger.PhoenixLog("VIDEO ADS - FACEBOOK CLOSE");
                Singleton<PhoenixSound>.Instance.SetVolume(1);
            }
            else if (network == PhoenixAdsModel.AdNetwork.Unity)
            {
                PhoenixLogger.PhoenixLog("VIDEO ADS - UNITY CLOSE");
                Singleton<PhoenixSound>.Instance.SetVolume(1);
            }
        }

        public void PhoenixAdsModel_VideoAdsClicked(PhoenixAdsModel.AdNetwork network)
        {
            if (network == PhoenixAdsModel.AdNetwork.Google)
            {
                PhoenixLogger.PhoenixLog("VIDEO ADS - GOOGLE CLICKED");
            }
            else if (network == PhoenixAdsModel.AdNetwork.Facebook)
            {
                PhoenixLogger.PhoenixLog("VIDEO ADS - FACEBOOK CLICKED");
            }
            else if (network == PhoenixAdsModel.AdNetwork.Unity)
            {
                PhoenixLogger.PhoenixLog("VIDEO ADS - UNITY CLICKED");
            }
        }

        /// <summary>
        /// Every network grants the reward, then its cool-down starts. A Facebook reward sets
        /// neither timer but still sets the timer start flag.
        /// </summary>
        void PhoenixAdsModel_VideoAdsRewarded(PhoenixAdsModel.AdNetwork network)
        {
            if (network == PhoenixAdsModel.AdNetwork.Google)
            {
                RewardVideoWatchDone();
                PhoenixLogger.PhoenixLog("VIDEO ADS - GOOGLE REWARDED");
            }
            else if (network == PhoenixAdsModel.AdNetwork.Facebook)
            {
                RewardVideoWatchDone();
                PhoenixLogger.PhoenixLog("VIDEO ADS - FACEBOOK REWARDED");
            }
            else if (network == PhoenixAdsModel.AdNetwork.Unity)
            {
                RewardVideoWatchDone();
                PhoenixLogger.PhoenixLog("VIDEO ADS - UNITY REWARDED");
            }

            PhoenixAds.Instance.VideoTimerStart(network);
        }

        private void PhoenixAdsModel_VideoAdsStatusContent(string content)
        {
        }
        //#endregion

        //#region Interstitial Callbacks
        public void PhoenixAdsModel_InterstitialAdsOpen(PhoenixAdsModel.AdNetwork network)
        {
            // The interstitial open callback only logs.
            if (network == PhoenixAdsModel.AdNetwork.Google)
            {
                PhoenixLogger.PhoenixLog("INTERSTITIAL ADS GOOGLE - OPEN");
            }
            else if (network == PhoenixAdsModel.AdNetwork.Facebook)
            {
                PhoenixLogger.PhoenixLog("INTERSTITIAL ADS FACEBOOK - OPEN");
            }
            else if (network == PhoenixAdsModel.AdNetwork.Unity)
            {
                PhoenixLogger.PhoenixLog("INTERSTITIAL ADS UNITY - OPEN");
            }
        }

        public void PhoenixAdsModel_InterstitialAdsLoad(PhoenixAdsModel.AdNetwork network)
        {
            // A load marks the ad ready and ends the request. InterstitialAds can then show it,
            // and the next request goes through once it is shown or dropped.
            if (network == PhoenixAdsModel.AdNetwork.Google)
            {
                Google_IsInterstitialLoad = true;
                Google_IsInterstitialRequesting = false;
                PhoenixLogger.PhoenixLog("INTERSTITIAL ADS GOOGLE - LOAD");
            }
            else if (network == PhoenixAdsModel.AdNetwork.Facebook)
            {
                Facebook_IsInterstitialLoad = true;
                Facebook_IsInterstitialRequesting = false;
                PhoenixLogger.PhoenixLog("INTERSTITIAL ADS FACEBOOK - LOAD");
            }
            else if (network == PhoenixAdsModel.AdNetwork.Unity)
            {
                PhoenixLogger.PhoenixLog("INTERSTITIAL ADS UNITY - LOAD");
            }
        }

        public void PhoenixAdsModel_InterstitialAdsFailed(PhoenixAdsModel.AdNetwork network, string message)
        {
            // A failure clears both flags, so the next InterstitialAds call or early click can
            // request again.
            if (network == PhoenixAdsModel.AdNetwork.Google)
            {
                Google_IsInterstitialLoad = false;
                Google_IsInterstitialRequesting = false;
                PhoenixLogger.PhoenixLog("INTERSTITIAL ADS GOOGLE - FAILED - Message - " + message);
            }
            else if (network == PhoenixAdsModel.AdNetwork.Facebook)
            {
                Facebook_IsInterstitialRequesting = false;
                Facebook_IsInterstitialLoad = false;
                PhoenixLogger.PhoenixLog("INTERSTITIAL ADS FACEBOOK - FAILED - Message - " + message);
            }
            else if (network == PhoenixAdsModel.AdNetwork.Unity)
            {
                PhoenixLogger.PhoenixLog("INTERSTITIAL ADS UNITY - FAILED - Message - " + message);
            }
        }

        public void PhoenixAdsModel_InterstitialAdsClosed(PhoenixAdsModel.AdNetwork network)
        {
            // On close, the flag is cleared and the next ad is requested right away. AdsClose then
            // applies the close popup logic.
            if (network == PhoenixAdsModel.AdNetwork.Google)
            {
                Google_IsInterstitialLoad = false;
                Google_RequestInterstitial();
                AdsClose();
                PhoenixLogger.PhoenixLog("INTERSTITIAL ADS GOOGLE - CLOSED");
            }
            else if (network == PhoenixAdsModel.AdNetwork.Facebook)
            {
                Facebook_IsInterstitialLoad = false;
                Facebook_RequestInterstitial();
                AdsClose();
                PhoenixLogger.PhoenixLog("INTERSTITIAL ADS FACEBOOK - CLOSED");
            }
            else if (network == PhoenixAdsModel.AdNetwork.Unity)
            {
                PhoenixLogger.PhoenixLog("INTERSTITIAL ADS UNITY - CLOSED");
            }
        }

        public void PhoenixAdsModel_InterstitialAdsClicked(PhoenixAdsModel.AdNetwork network)
        {
            // A click drops the loaded flag and routes to the shared click logic. No new request
            // is made here.
            if (network == PhoenixAdsModel.AdNetwork.Google)
            {
                Google_IsInterstitialLoad = false;
                AdsClick();
                PhoenixLogger.PhoenixLog("INTERSTITIAL ADS GOOGLE - CLICKED");
            }
            else if (network == PhoenixAdsModel.AdNetwork.Facebook)
            {
                Facebook_IsInterstitialLoad = false;
                AdsClick();
                PhoenixLogger.PhoenixLog("INTERSTITIAL ADS FACEBOOK - CLICKED");
            }
            else if (network == PhoenixAdsModel.AdNetwork.Unity)
            {
                PhoenixLogger.PhoenixLog("INTERSTITIAL ADS UNITY - CLICKED");
            }
        }
        //#endregion

        //#region Banner Callbacks
        public void PhoenixAdsModel_BannerAdsOpen(PhoenixAdsModel.AdNetwork network)
        {
            if (network == PhoenixAdsModel.AdNetwork.Google)
            {
                PhoenixLogger.PhoenixLog("BANNER ADS - GOOGLE OPEN");
            }
            else if (network == PhoenixAdsModel.AdNetwork.Facebook)
            {
                PhoenixLogger.PhoenixLog("BANNER ADS - FACEBOOK OPEN");
            }
            else if (network == PhoenixAdsModel.AdNetwork.Unity)
            {
                PhoenixLogger.PhoenixLog("BANNER ADS - UNITY OPEN");
            }
        }

        /// <summary>
        /// Load callbacks are where banners become visible. Facebook uses the position kept from
        /// ChangeFacebookBannerAds.
        /// </summary>
        public void PhoenixAdsModel_BannerAdsLoad(PhoenixAdsModel.AdNetwork network)
        {
            if (network == PhoenixAdsModel.AdNetwork.Google)
            {
                Google_BannerView.Show();               
                PhoenixLogger.PhoenixLog("BANNER ADS - GOOGLE LOAD");
            }
            else if (network == PhoenixAdsModel.AdNetwork.Facebook)
            {
                Facebook_BannerView.Show(Facebook_BannerPosition);
                PhoenixLogger.PhoenixLog("BANNER ADS - FACEBOOK LOAD");

            }
            else if (network == PhoenixAdsModel.AdNetwork.Unity)
            {
                PhoenixLogger.PhoenixLog("BANNER ADS - UNITY LOAD");
            }
        }

        public void PhoenixAdsModel_BannerAdsFailed(PhoenixAdsModel.AdNetwork network, string message)
        {
            if (network == PhoenixAdsModel.AdNetwork.Google)
            {
                PhoenixLogger.PhoenixLog("BANNER ADS - GOOGLE FAILED - Message - " + message);
            }
            else if (network == PhoenixAdsModel.AdNetwork.Facebook)
            {
                PhoenixLogger.PhoenixLog("BANNER ADS - FACEBOOK FAILED - Message - " + message);
            }
            else if (network == PhoenixAdsModel.AdNetwork.Unity)
            {
                PhoenixLogger.PhoenixLog("BANNER ADS - UNITY FAILED - Message - " + message);
            }
            // Any banner failure, Google's included, schedules the Facebook banner path after 60
            // seconds, and that path checks the show gates again.
            Invoke("FacebookBannerAds", 60);
        }

        public void PhoenixAdsModel_BannerAdsClosed(PhoenixAdsModel.AdNetwork network)
        {
            if (network == PhoenixAdsModel.AdNetwork.Google)
            {
                PhoenixLogger.PhoenixLog("BANNER ADS - GOOGLE CLOSE");
            }
            else if (network == PhoenixAdsModel.AdNetwork.Facebook)
            {
                PhoenixLogger.PhoenixLog("BANNER ADS - FACEBOOK CLOSE");
            }
            else if (network == PhoenixAdsModel.AdNetwork.Unity)
            {
                PhoenixLogger.PhoenixLog("BANNER ADS - UNITY CLOSE");
            }
        }

        public void PhoenixAdsModel_BannerAdsClicked(PhoenixAdsModel.AdNetwork network)
        {
            // A banner click is handled like an interstitial click, through AdsClick. The Unity
            // case only logs.
            if (network == PhoenixAdsModel.AdNetwork.Google)
            {
                AdsClick();
                PhoenixLogger.PhoenixLog("BANNER ADS - GOOGLE CLICKED");
            }
            else if (network == PhoenixAdsModel.AdNetwork.Facebook)
            {
                AdsClick();
                PhoenixLogger.PhoenixLog("BANNER ADS - FACEBOOK CLICKED");
            }
            else if (network == PhoenixAdsModel.AdNetwork.Unity)
            {
                PhoenixLogger.PhoenixLog("BANNER ADS - UNITY CLICKED");
            }
        }
        //#endregion
        //#endregion
        #endregion
    }
}
