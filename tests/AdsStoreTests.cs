/*
 * Runs xUnit checks of the ads model's gates, rewarded videos, the remove-ads purchase, coin
 * bundles and the store panel, through the host that stands in for the engine. Every test loads
 * the home scene and sets stored values through DatabaseScript, and most then move host time with
 * Host.Run or Host.Step before asserting, so answers deferred to later frames have arrived. Start
 * stores an ads settings document as JSON and has PhoenixAdsModel read it. Ago turns an age in
 * seconds into the text form the tests store times in. Purchases succeed only for products marked
 * with Store.MarkPaid, and interstitial opens are counted in the opened field.
 */
using System;
using AlneZo;
using Example;
using GoogleMobileAds.Api;
using NativeServices;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;
using Key = PhoenixDatabaseKey.DatabaseKey;
using Purchase = PhoenixIAPModel.TypePurchase;

namespace Game.Tests
{
    /// <summary>The ads model, the store, offers and in-app purchases, in the home scene.</summary>
    public class AdsStoreTests : GameTest
    {
        /// <summary>
        /// Counts InterstitialAdsOpen events through the handler Start adds; xUnit makes a new
        /// class instance for each test, so it starts at 0 every time.
        /// </summary>
        private int opened;

        /// <summary>
        /// Gives the local time that many seconds back as its tick count in text; Ago(61) is one
        /// minute and one second before now.
        /// </summary>
        private static string Ago(double seconds)
        {
            return DateTime.Now.AddSeconds(-seconds).Ticks.ToString();
        }

        /// <summary>
        /// The home scene, then online with Google ad ids in the stored ads settings, read by
        /// PhoenixAdsModel.SetData; the game was installed installAge seconds ago.
        /// </summary>
        private void Start(double installAge, Action<PhoenixAdsModel.Data> edit = null)
        {
            LoadHome();
            // Online before the settings are read, so the network gate is open; a test that needs
            // it offline switches it back afterwards.
            Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            DatabaseScript.SetData(Key.KAppInstalledTime, Ago(installAge));
            PhoenixAdsModel.RootAdsObject ads = new PhoenixAdsModel.RootAdsObject();
            ads.iOS.Google_BannerId = "banner";
            ads.iOS.Google_InterstrialId = "interstitial";
            ads.iOS.Google_VideoId = "video";
            // A start delay of 0 keeps the just-started gate open; only the iOS block is filled,
            // and edit may change any of its fields before it is stored.
            ads.iOS.StartInterstrialSec = "0";
            edit?.Invoke(ads.iOS);
            DatabaseScript.SetDataWithoutKey("ads", JsonUtility.ToJson(ads));
            PhoenixAdsModel.SetData();
            PhoenixAdsModel.InterstitialAdsOpen += n => opened++;
            // Lets 0.1 s of host time pass so the model has acted on the settings before the test
            // goes on.
            Host.Run(0.1f);
        }

        /// <summary>Asks for an interstitial once the interval has passed, and lets it open and close.</summary>
        private static void Interstitial(bool first = false)
        {
            // Puts the last interstitial time 61 seconds back, so each call finds the waiting
            // interval elapsed; first is passed on unchanged.
            PhoenixAdsModel.InterstitialTimeTicks = Ago(61);
            PhoenixAds.Instance.InterstitialAds(first);
            Host.Run(0.1f);
        }

        [Theory]
        [InlineData("adsRemoved", false)]
        [InlineData("adBlockWindow", false)]
        [InlineData("adBlockWindowPassed", true)]
        [InlineData("tooYoung", false)]
        [InlineData("native", true)]
        public void ShowBannerHonoursPurchaseAdBlockAndSettings(string situation, bool shown)
        {
            // Stored without the key, these are kept apart from the keyed block time that each
            // case sets below.
            DatabaseScript.SetDataWithoutKey(Key.KMApiLastTime, "120");
            DatabaseScript.SetDataWithoutKey(Key.KPhoenixAdsBlockTime, "80");
            // Installed 10 s ago: tooYoung asks for 60 s before a mini banner, the others for 0;
            // only native gets a Google native id, the rest an empty one.
            Start(10, d =>
            {
                d.MiniBannerSec = situation == "tooYoung" ? "60" : "0";
                d.Google_NativeId = situation == "native" ? "native" : "";
            });
            // SetData runs again so the model reads the stored "no".
            if (situation == "adsRemoved")
            {
                DatabaseScript.SetData(Key.KIsAdsShow, "no");
                PhoenixAdsModel.SetData();
            }
            // Block time 60 s ago, which the case expects still to hold banners back; 3601 s ago,
            // which it expects to have passed; or empty, meaning no block, for the other three.
            DatabaseScript.SetData(Key.KPhoenixAdsBlockTime, situation == "adBlockWindow" ? Ago(60) : situation == "adBlockWindowPassed" ? Ago(3601) : "");

            PhoenixAds.Instance.ShowBanner();
            Host.Run(0.1f);

            // Only adBlockWindowPassed and native expect exactly one Google banner.
            Assert.Equal(shown ? 1 : 0, BannerView.Shown.Count);
            // Nor does a Facebook banner come later in place of a held-back one.
            Host.Run(61f);
            Assert.Empty(AudienceNetwork.AdView.Shown);
            // The native ad object exists for the native case only.
            Assert.Equal(situation == "native", GameObject.Find("PhoenixGoogleNativeAds") != null);
            // A passed window is cleared; the coins kept under the same name stay.
            Assert.Equal(situation == "adBlockWindow", DatabaseScript.GetData(Key.KPhoenixAdsBlockTime, "") != "");
            CoinManager.Instance.Reset();
            Assert.Equal(200, CoinManager.Instance.Coins);
        }

        [Fact]
        public void InterstitialHonoursInstallAgeAndInterval()
        {
            int loaded = 0;
            Start(200);
            PhoenixAdsModel.InterstitialAdsLoad += n => loaded++;
            Interstitial(true);
            // With the install 200 s back the first request loads nothing.
            Assert.Equal(0, loaded);

            // Moving the install 400 s back opens the install-age gate, so the same request now
            // loads one ad per network.
            DatabaseScript.SetData(Key.KAppInstalledTime, Ago(400));
            Interstitial(true);
            // Google's and Facebook's.
            Assert.Equal(2, loaded);
            // Without first, the ad already loaded is shown, which opened counts.
            Interstitial();
            Assert.Equal(1, opened);
            // Its close restarts the interval, so the other loaded one waits.
            PhoenixAds.Instance.InterstitialAds();
            Host.Run(0.1f);
            Assert.Equal(1, opened);
        }

        /// <summary>A failed Google load frees the next request, which the next interstitial makes.</summary>
        [Fact]
        public void FailedInterstitialLoadIsRequestedAgainByTheNext()
        {
            int google = 0;
            Start(3600);
            PhoenixAdsModel.InterstitialAdsLoad += n => google += n == PhoenixAdsModel.AdNetwork.Google ? 1 : 0;
            // FailNextLoad fails only the next Google load; the second request must load, so
            // google ends at 1, not 0 or 2.
            InterstitialAd.FailNextLoad = true;
            Interstitial(true);
            Assert.Equal(0, google);
            Interstitial(true);
            Assert.Equal(1, google);
        }

        [Theory]
        [InlineData("adsRemoved")]
        [InlineData("adBlockWindow")]
        [InlineData("gameJustStarted")]
        [InlineData("adminOff")]
        [InlineData("offline")]
        public void InterstitialNeedsEveryGate(string closed)
        {
            int requests = 0;
            // Installed 3600 s ago and online, so each case closes only the gate it names;
            // adminOff sets the settings' isAdsShow to false.
            Start(3600, d => d.isAdsShow = closed == "adminOff" ? "false" : "true");
            PhoenixAdsModel.InterstitialAdsLoad += n => requests++;
            // Failures are counted too, so the asserted 0 means no network was asked at all.
            PhoenixAdsModel.InterstitialAdsFailed += (n, m) => requests++;
            if (closed == "adsRemoved")
            {
                // Unlike the banner test, SetData is not run again here; the stored "no" alone is
                // expected to close the gate.
                DatabaseScript.SetData(Key.KIsAdsShow, "no");
            }
            if (closed == "adBlockWindow")
            {
                DatabaseScript.SetData(Key.KPhoenixAdsBlockTime, Ago(60));
            }
            if (closed == "gameJustStarted")
            {
                // A 30 s start delay with the game started only 10 s ago keeps the just-started
                // gate shut.
                PhoenixAdsModel.StartInterstrialSec = "30";
                PhoenixAdsModel.GameStartTime = Ago(10);
            }
            if (closed == "offline")
            {
                Host.Reachability = NetworkReachability.NotReachable;
            }
            Interstitial(true);
            Assert.Equal(0, requests);
        }

        [Theory]
        [InlineData(90000, true)]
        [InlineData(3600, false)]
        public void InterstitialClickAfterClickActiveSecStartsTheAdBlock(double installAge, bool blocks)
        {
            Start(installAge);
            Interstitial(true);
            PhoenixAdsModel.InterstitialTimeTicks = Ago(61);
            PhoenixAds.Instance.InterstitialAds();
            // One step lets the requested interstitial open before the example's tapad command
            // taps it.
            Host.Step();
            Program.Execute("tapad");

            Assert.Equal(1, opened);
            Assert.Equal(blocks, PhoenixAdblockActivated.Instance.PhoenixAdblockPanel.activeSelf);
            Assert.Equal(blocks, PhoenixAds.Instance.AdblockDeactived());
            // Without the block the close goes on as usual and offers ad removal.
            Assert.Equal(!blocks, PhoenixAdblock.Instance.PhoenixAdblockPanel.activeSelf);
        }

        /// <summary>The example's tapad taps the banner the start shows (built-in ids) and starts the ad block.</summary>
        [Fact]
        public void TappingTheStartBannerStartsTheAdBlock()
        {
            // Online and installed 90000 s ago before the home loads, so the start itself shows
            // the banner that tapad taps.
            Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            DatabaseScript.SetData(Key.KAppInstalledTime, Ago(90000));
            LoadHome();
            Host.Step();
            Program.Execute("tapad");
            Assert.True(PhoenixAdblockActivated.Instance.PhoenixAdblockPanel.activeSelf);
            Assert.True(PhoenixAds.Instance.AdblockDeactived());
            // The active block leaves no banner on show.
            Assert.Empty(BannerView.Shown);
        }

        [Theory]
        [InlineData(3600, "2", "10010")]
        [InlineData(3600, "0", "11111")]
        [InlineData(10, "0", "00000")]
        public void ClosingInterstitialsOffersAdRemovalByInterClosePhoenixPop(double installAge, string every, string expected)
        {
            // With every at 2 the offer comes on the first close and then after each two closes
            // without it, giving 1,0,0,1,0; at 0 every close offers; installed only 10 s ago, none
            // does.
            Start(installAge, d =>
            {
                d.MiniInterSec = "0";
                d.InterClosePhoenixPop = every;
            });
            // This first call only loads, so the five calls in the loop account for all five
            // opens.
            Interstitial(true);
            string offered = string.Empty;
            for (int i = 0; i < 5; i++)
            {
                Interstitial();
                offered += PhoenixAdblock.Instance.PhoenixAdblockPanel.activeSelf ? "1" : "0";
                // Closing the offer each time means the next reading cannot see a panel left open
                // from before.
                PhoenixAdblock.Instance.CloseButton();
            }
            Assert.Equal(5, opened);
            Assert.Equal(expected, offered);
        }

        [Theory]
        [InlineData(false, 10, PhoenixPopupModel.BtnCondition.Internet)]
        [InlineData(true, 10, PhoenixPopupModel.BtnCondition.WatchVideo)]
        [InlineData(true, 9, PhoenixPopupModel.BtnCondition.None)]
        public void WatchVideoAsksForInternetAndStopsAtTheDailyLimit(bool online, int unityViews, PhoenixPopupModel.BtnCondition popup)
        {
            Start(0);
            Host.Reachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            // Today's date is stored beside the counts; Google's is at 10, which the test treats
            // as its daily limit.
            DatabaseScript.SetDataWithoutKey("PhoenixCurrentVideoDate", DateTime.Now.ToString("dd/MM"));
            DatabaseScript.SetDataWithoutKey("PhoenixGoogleVideoLimit", "10");
            DatabaseScript.SetDataWithoutKey("PhoenixUnityVideoLimit", unityViews.ToString());

            StoreScript.Instance.VideoCoinButton();

            // Offline expects the Internet notice in a native dialog; online with Unity also at 10
            // expects the WatchVideo popup; Unity at 9 expects no popup, as its video plays.
            Assert.Equal(popup, PhoenixPopupModel.PopupType);
            Assert.Equal(popup == PhoenixPopupModel.BtnCondition.Internet, NativeDialog.Current != null);
            Assert.Equal(popup == PhoenixPopupModel.BtnCondition.WatchVideo, PhoenixPopup.Instance.GameCustomPopupPanel.activeSelf);
            // Google's count stays at its limit; Unity, under its own, plays the video instead.
            Assert.Equal("10", DatabaseScript.GetDataWithoutKey("PhoenixGoogleVideoLimit", ""));
            // Unity's 9 becomes 10 once it plays, the same value the two cases starting at 10
            // keep.
            Assert.Equal("10", DatabaseScript.GetDataWithoutKey("PhoenixUnityVideoLimit", ""));
        }

        /// <summary>
        /// The store's video button plays the Google video requested once the ads settings are read,
        /// or readies a Unity one for the next tap; only a finished video pays its coins and starts
        /// its network's cool-down, and the sound comes back however it ends.
        /// </summary>
        [Theory]
        [InlineData(true, ShowResult.Finished)]
        [InlineData(true, ShowResult.Skipped)]
        [InlineData(false, ShowResult.Finished)]
        [InlineData(false, ShowResult.Skipped)]
        [InlineData(false, ShowResult.Failed)]
        public void VideoCoinButtonPaysOnlyAFinishedVideo(bool google, ShowResult result)
        {
            bool finished = result == ShowResult.Finished;
            int loads = 0;
            // Google path: Start's settings carry a Google video id. Unity path: only the home
            // scene, whose first tap shows the WatchVideoPoor notice and readies a Unity video,
            // which one step later is there.
            if (google)
            {
                Start(0);
            }
            else
            {
                LoadHome();
                Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                StoreScript.Instance.VideoCoinButton();
                Assert.Equal(PhoenixPopupModel.BtnCondition.WatchVideoPoor, PhoenixPopupModel.PopupType);
                Host.Step();
            }
            int before = CoinManager.Instance.Coins;
            PhoenixAdsModel.VideoAdsLoad += n => loads++;
            // SkipNextShow shapes the Google video and NextShowResult the Unity one; both are set,
            // so the same lines serve either path.
            RewardBasedVideoAd.SkipNextShow = !finished;
            Advertisement.NextShowResult = result;
            StoreScript.Instance.VideoCoinButton();
            Host.Run(3f);
            Assert.Equal(before + (finished ? PhoenixStoreModel.VideoCoin : 0), CoinManager.Instance.Coins);
            Assert.Equal(finished, (google ? PhoenixAdsModel.googleVideoTimer : PhoenixAdsModel.unityVideoTimer) > 0f);
            Assert.Equal(1f, AudioListener.volume);
            // A closed Google video is loaded again, once.
            Assert.Equal(google ? 1 : 0, loads);

            // Tapped again at once, a video plays and pays unless only Unity is left, cooling down.
            before = CoinManager.Instance.Coins;
            StoreScript.Instance.VideoCoinButton();
            Host.Run(3f);
            // Expected extra coins on the second tap: Unity Finished adds 0 while its cool-down
            // runs; Unity Skipped or Failed and both Google cases add VideoCoin once.
            Assert.Equal(before + (!google && finished ? 0 : PhoenixStoreModel.VideoCoin), CoinManager.Instance.Coins);
        }

        [Fact]
        public void RemoveAdsPurchaseGrantsOnlyWhenPaid()
        {
            Start(0);
            PhoenixAds.Instance.ShowBanner();
            Host.Run(0.1f);
            // Nothing is marked paid yet, so the purchase is declined a frame later and nothing
            // changes: no stored "no", ads still on, the banner still up.
            PhoenixIAP.Instance.PurchaseButton(Purchase.Adblock);
            Host.Run(0.1f);
            Assert.Equal(string.Empty, DatabaseScript.GetData(Key.KIsAdsShow, ""));
            Assert.True(PhoenixAdsModel.IsAdsShow);
            Assert.Single(BannerView.Shown);

            // The same purchase is now answered as bought.
            Store.MarkPaid("adblock");
            PhoenixIAP.Instance.PurchaseButton(Purchase.Adblock);
            Host.Run(0.1f);
            Assert.Equal("no", DatabaseScript.GetData(Key.KIsAdsShow, ""));
            Assert.False(PhoenixAdsModel.IsAdsShow);
            Assert.Empty(BannerView.Shown);
            Assert.Equal(PhoenixPopupModel.BtnCondition.AdblockActivated, PhoenixPopupModel.PopupType);

            // The next run of the game keeps ads off.
            Host.Reset(Host.DataFolder);
            // The scene builders are registered again after the reset, over the same data folder,
            // before the home loads.
            Scenes.Register();
            LoadHome();
            PhoenixAdsModel.SetData();
            Assert.False(PhoenixAdsModel.IsAdsShow);
        }

        /// <summary>Once remove-ads is bought, every remove-ads button only says so and buys nothing again.</summary>
        [Fact]
        public void RemoveAdsButtonsAfterThePurchaseShowTheAlreadyActivatedNotice()
        {
            LoadHome();
            Store.MarkPaid("adblock");
            // Marked paid first, so this tap really buys remove-ads; the loop then tries the
            // store's, the ad-removal offer's and the common remove-ads buttons in turn.
            StoreScript.Instance.RemoveAdsButton();
            Host.Run(0.1f);
            foreach (Action button in new Action[] { StoreScript.Instance.RemoveAdsButton, PhoenixAdblock.Instance.BuyButton, CommonScript.Instance.ActivateAdblock })
            {
                button();
                Host.Run(0.1f);
                Assert.Equal(PhoenixPopupModel.BtnCondition.AdblockAlreadyActivate, PhoenixPopupModel.PopupType);
            }
        }

        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void PurchaseButtonDoesNothingForACheatAppOnAFullBuild(bool fullBuild, bool answered)
        {
            Start(0);
            Store.MarkPaid("adblock");
            // isCheat is set in both cases; only the non-full build is expected to answer with a
            // native dialog, and in neither does the paid purchase turn ads off.
            PhoenixSecurityModel.isFull = fullBuild;
            PhoenixSecurityModel.isCheat = true;
            PhoenixIAP.Instance.PurchaseButton(Purchase.Adblock);
            Host.Run(0.1f);

            Assert.Equal(answered, NativeDialog.Shown.Count > 0);
            Assert.Equal(string.Empty, DatabaseScript.GetData(Key.KIsAdsShow, ""));
            Assert.True(PhoenixAdsModel.IsAdsShow);
        }

        [Theory]
        [InlineData(false, 400)]
        [InlineData(true, 1000)]
        public void BundlePaysItsStoreCoinsMultipliedByTheStoreOffer(bool storeOffer, int coins)
        {
            // The expected 400 and 1000 differ only by whether isStoreOffer lets the Multiplycoin
            // of 3 apply.
            LoadHome();
            PhoenixStoreModel.RootStoreObject store = new PhoenixStoreModel.RootStoreObject();
            // BuyBundle(1) goes with buy_bunch2, the only product marked paid, and the second
            // entry of this list is 250+50.
            store.iOS.Store = "100,250+50,500,1000,2500,5000,10000";
            DatabaseScript.SetDataWithoutKey("store", JsonUtility.ToJson(store));
            PhoenixOfferModel.RootOfferObject offer = new PhoenixOfferModel.RootOfferObject();
            offer.iOS.isStoreOffer = storeOffer ? "true" : "false";
            offer.iOS.Multiplycoin = "3";
            DatabaseScript.SetDataWithoutKey("offer", JsonUtility.ToJson(offer));
            PhoenixStoreModel.SetData();
            PhoenixOfferModel.SetData();
            // All three models reread after both documents are stored.
            PhoenixIAPModel.SetData();
            Store.MarkPaid("buy_bunch2");

            StoreScript.Instance.BuyBundle(1);
            Host.Run(0.1f);
            // The coins come through the collector panel: up after 0.1 s, gone with the coins
            // counted after 2.5 s more.
            Assert.True(CoinCollectorScript.Instance.CoinCollectorPanel.activeSelf);
            Host.Run(2.5f);
            Assert.Equal(coins, CoinManager.Instance.Coins);
            Assert.False(CoinCollectorScript.Instance.CoinCollectorPanel.activeSelf);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void StoreButtonFromHomeHidesHomeAndClosingShowsItAgain(bool interstitialReady)
        {
            // Installed an hour ago so interstitials can load; when ready, one is loaded and its
            // interval set as elapsed before the store is opened.
            Start(3600);
            if (interstitialReady)
            {
                Interstitial(true);
                PhoenixAdsModel.InterstitialTimeTicks = Ago(61);
            }
            GameObject home = HomeScript.Instance.HomePanel;
            GameObject storePanel = StoreScript.Instance.StorePanel;

            // The store button under HomeCoins hides home at once, whether or not an ad comes
            // first.
            Find("HomeCoins").GetComponent<CoinScript>().StoreButton();
            Assert.False(home.activeSelf);
            // With an interstitial ready the store opens once the ad has closed.
            Assert.Equal(!interstitialReady, storePanel.activeSelf);
            Host.Run(0.1f);
            Assert.True(storePanel.activeSelf);
            Assert.Equal(interstitialReady ? 1 : 0, opened);

            // Closing the store brings home back in both cases.
            StoreScript.Instance.CloseButton();
            Assert.False(storePanel.activeSelf);
            Assert.True(home.activeSelf);
        }
    }
}
