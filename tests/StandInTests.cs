using System;
using System.Diagnostics;
using System.IO;
using System.Linq.Expressions;
using System.Net;
using System.Net.Sockets;
using AlneZo;
using AudienceNetwork.Utility;
using Moments;
using SkiaSharp;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using GoogleInterstitial = GoogleMobileAds.Api.InterstitialAd;

namespace Game.Tests
{
    /// <summary>Each SDK, device and plug-in stand-in (issue 4) reached through the game's own code.</summary>
    public class StandInTests : GameTest
    {
        /// <summary>The home scene, then online; installed two days ago, the game started five minutes ago.</summary>
        private static void LoadHomeOnline()
        {
            LoadHome();
            Host.Step();
            Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledTime, DateTime.Now.AddDays(-2).Ticks.ToString());
            PhoenixAdsModel.GameStartTime = PhoenixAdsModel.InterstitialTimeTicks = DateTime.Now.AddMinutes(-5).Ticks.ToString();
            // Google's interstitial alone.
            PhoenixAdsModel.Facebook_InterstrialId = string.Empty;
        }

        private static bool StampedNow()
        {
            return DateTime.Now.Ticks - Convert.ToInt64(PhoenixAdsModel.InterstitialTimeTicks) < TimeSpan.TicksPerMinute;
        }

        [Fact]
        public void InterstitialIsRequestedLoadedShownAndItsCloseStampsTheTime()
        {
            LoadHomeOnline();
            PhoenixAds.Instance.InterstitialAds();
            Assert.False(PhoenixAds.Instance.IsInterstrialAdsReadyForOpenClose());
            Host.Step();
            Assert.True(PhoenixAds.Instance.IsInterstrialAdsReadyForOpenClose());
            PhoenixAds.Instance.InterstitialAds();
            Assert.False(StampedNow());
            Host.Step();
            Host.Step();
            Assert.True(StampedNow());
            Assert.False(PhoenixAds.Instance.IsInterstrialAdsReadyForOpenClose());
        }

        /// <summary>
        /// Offline nothing is requested; a failed load, answered on a later frame after PhoenixAds
        /// has set its requesting flag, frees the next request.
        /// </summary>
        [Fact]
        public void InterstitialOfflineAndFailedLoadPaths()
        {
            LoadHomeOnline();
            Host.Reachability = NetworkReachability.NotReachable;
            PhoenixAds.Instance.InterstitialAds();
            Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Host.Step();
            Assert.False(PhoenixAds.Instance.IsInterstrialAdsReadyForOpenClose());

            GoogleInterstitial.FailNextLoad = true;
            PhoenixAds.Instance.InterstitialAds();
            Host.Step();
            Assert.False(PhoenixAds.Instance.IsInterstrialAdsReadyForOpenClose());
            PhoenixAds.Instance.InterstitialAds();
            Host.Step();
            Assert.True(PhoenixAds.Instance.IsInterstrialAdsReadyForOpenClose());
        }

        public enum VideoNetwork
        {
            Google,
            Unity
        }

        /// <summary>Loads a video of the network as the game does and returns the coins before it is watched.</summary>
        private static int PrepareVideo(VideoNetwork network)
        {
            LoadHomeOnline();
            if (network == VideoNetwork.Google)
            {
                PhoenixAds.Instance.Google_RequestVideoAd();
            }
            else
            {
                // No video is ready yet: the game says so and starts Unity Ads.
                StoreScript.Instance.VideoCoinButton();
                Assert.Equal(PhoenixPopupModel.BtnCondition.WatchVideoPoor, PhoenixPopupModel.PopupType);
            }
            Host.Step();
            return CoinManager.Instance.Coins;
        }

        [Fact]
        public void RewardedGoogleVideoPaysTheVideoCoins()
        {
            int before = PrepareVideo(VideoNetwork.Google);
            StoreScript.Instance.VideoCoinButton();
            Host.Run(3f);
            Assert.Equal(before + PhoenixStoreModel.VideoCoin, CoinManager.Instance.Coins);
            Assert.Equal(PhoenixAdsModel.VideoType.None, PhoenixAdsModel.VType);
            Assert.True(PhoenixAdsModel.googleVideoTimer > 0f, "the Google cool-down started");
        }

        [Fact]
        public void SkippedGoogleVideoPaysNothingAndStartsNoCoolDown()
        {
            int before = PrepareVideo(VideoNetwork.Google);
            GoogleMobileAds.Api.RewardBasedVideoAd.SkipNextShow = true;
            StoreScript.Instance.VideoCoinButton();
            Host.Run(3f);
            Assert.Equal(before, CoinManager.Instance.Coins);
            Assert.Equal(PhoenixAdsModel.VideoType.AddCoin, PhoenixAdsModel.VType);
            Assert.Equal(0f, PhoenixAdsModel.googleVideoTimer);
        }

        [Theory]
        [InlineData(ShowResult.Finished, true)]
        [InlineData(ShowResult.Skipped, false)]
        public void UnityVideoRewardsOnlyWhenFinished(ShowResult result, bool rewarded)
        {
            int before = PrepareVideo(VideoNetwork.Unity);
            Advertisement.NextShowResult = result;
            StoreScript.Instance.VideoCoinButton();
            Host.Run(3f);
            Assert.Equal(before + (rewarded ? PhoenixStoreModel.VideoCoin : 0), CoinManager.Instance.Coins);
            Assert.Equal(rewarded, PhoenixAdsModel.unityVideoTimer > 0f);
        }

        /// <summary>
        /// The storage request goes first through MarketingScript.checkPackageAppIsPresent, which
        /// asks the device's package list for the hidden (empty) market bundle id and is false, so
        /// the request returns false and asks nothing. Its allow callback, as the plug-in would
        /// call it, goes on to ask for location, which then hides the HUD when answered.
        /// </summary>
        [Fact]
        public void StoragePermissionStopsAtThePackageCheckAndItsAllowAsksForLocation()
        {
            Host.Platform = RuntimePlatform.Android;
            LoadHome();
            Host.Run(0.1f);
            UniAndroidPermission.Press(UniAndroidPermission.Answer.Allow);
            Host.Step();
            Assert.True(UniAndroidPermission.IsPermitted(AndroidPermission.ACCESS_FINE_LOCATION), "the start asks for location");
            int javaCalls = Host.JavaCalls.Count;
            Assert.False(PhoenixAndroidPermission.Instance.RequestPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE));
            Assert.True(Host.JavaCalls.Count > javaCalls, "the package list was asked");
            Host.Step();
            Assert.False(UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE));

            PhoenixAndroidPermission.currentPermission = AndroidPermission.WRITE_EXTERNAL_STORAGE;
            PhoenixAndroidPermission.Instance.CallMethodSecured("OnAllow");
            Assert.Equal(AndroidPermission.ACCESS_FINE_LOCATION, PhoenixAndroidPermission.currentPermission);
            Assert.True(HudScript.Instance.HudPanel.activeSelf);
            UniAndroidPermission.Press(UniAndroidPermission.Answer.Allow);
            Host.Step();
            Assert.False(HudScript.Instance.HudPanel.activeSelf);
        }

        /// <summary>A location denial never blocks the game; a storage denial asks again through the permission pop-up.</summary>
        [Fact]
        public void LocationDenialHidesTheHudAndStorageDenialAsksAgain()
        {
            LoadHome();
            HudScript.Instance.HudActivated();
            Host.Run(0.1f);
            UniAndroidPermission.Press(UniAndroidPermission.Answer.Deny);
            Host.Step();
            Assert.False(HudScript.Instance.HudPanel.activeSelf);
            Assert.False(UniAndroidPermission.IsPermitted(AndroidPermission.ACCESS_FINE_LOCATION));
            Assert.Equal(PhoenixPopupModel.BtnCondition.None, PhoenixPopupModel.PopupType);
            PhoenixAndroidPermission.currentPermission = AndroidPermission.WRITE_EXTERNAL_STORAGE;
            PhoenixAndroidPermission.Instance.CallMethodSecured("OnDeny");
            Assert.Equal(PhoenixPopupModel.BtnCondition.Permission, PhoenixPopupModel.PopupType);
        }

        private static byte[] Image(SKEncodedImageFormat format)
        {
            using (SKBitmap bitmap = new SKBitmap(3, 2))
            {
                bitmap.Erase(new SKColor(255, 0, 0));
                using (SKImage image = SKImage.FromBitmap(bitmap))
                using (SKData data = image.Encode(format, 100))
                {
                    return data.ToArray();
                }
            }
        }

        /// <summary>Android home scene with one promoted game whose icon is at the link; online once started.</summary>
        private static PhoenixCrossPromoModel.CrossPromoGamesList PromoteOneGame(string link)
        {
            Host.Platform = RuntimePlatform.Android;
            DatabaseScript.SetDataWithoutKey(PhoenixRemote.cross_promo, "{\"Config\":{\"Android\":{\"isShow\":\"true\",\"MiniSec\":\"0\"}}}");
            DatabaseScript.SetDataWithoutKey(PhoenixRemote.cross_promo_search, "{\"Games\":{\"Android\":[{\"Name\":\"Promo\",\"Bundle\":\"com.example.promo\",\"ic_Android\":\"" + link + "\"}]}}");
            LoadHome();
            Host.Step();
            Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            return PhoenixCrossPromoModel.crossList[0];
        }

        private static void StepUntil(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed < TimeSpan.FromSeconds(10))
            {
                Host.Step();
            }
        }

        [Fact]
        public void WebPIconFromLoopbackBecomesTheEntrysIcon()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            HttpListener server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            byte[] webp = Image(SKEncodedImageFormat.Webp);
            server.GetContextAsync().ContinueWith(t =>
            {
                t.Result.Response.OutputStream.Write(webp, 0, webp.Length);
                t.Result.Response.Close();
            });
            try
            {
                PhoenixCrossPromoModel.CrossPromoGamesList game = PromoteOneGame("http://127.0.0.1:" + port + "/promo.webp");
                PhoenixCrossPromo.Instance.ShowCrossPromoUI();
                StepUntil(() => PhoenixCrossPromo.Instance.LandScapePanel.activeSelf);
                Assert.True(game.IsDownloaded);
                Assert.Equal(3, game.Icon.width);
                Assert.Equal(2, game.Icon.height);
                Assert.True(game.Icon.Rgba[0] > 200 && game.Icon.Rgba[1] < 50, "decoded red");
                Assert.Same(game.Icon, PhoenixCrossPromo.Instance.rawImage[0].texture);
            }
            finally
            {
                server.Close();
            }
        }

        /// <summary>Bytes that are not WebP leave the icon unset but still mark the entry; offline nothing starts.</summary>
        [Fact]
        public void UndecodableIconIsMarkedDownloadedAndOfflineNothingStarts()
        {
            string file = Path.Combine(Host.DataFolder, "promo.png");
            File.WriteAllBytes(file, Image(SKEncodedImageFormat.Png));
            PhoenixCrossPromoModel.CrossPromoGamesList game = PromoteOneGame(new Uri(file).AbsoluteUri);
            PhoenixCrossPromo.Instance.ShowCrossPromoUI();
            StepUntil(() => PhoenixCrossPromo.Instance.LandScapePanel.activeSelf);
            Assert.True(game.IsDownloaded);
            Assert.Null(game.Icon);

            Host.Reachability = NetworkReachability.NotReachable;
            PhoenixCrossPromoModel.CrossPromoGamesList other = new PhoenixCrossPromoModel.CrossPromoGamesList();
            PhoenixCrossPromoDownloader.Instance.DownLoadImage(other, game.ic_Android, RuntimePlatform.Android);
            Host.Run(0.5f);
            Assert.False(other.IsDownloaded);
        }

        [Fact]
        public void CallMethodSecuredCallsAPrivateMethodByName()
        {
            Assert.Equal(false, PhoenixAds.Instance.CallMethodSecured("IsPhoenixPopLoadSec"));
            Assert.Equal("30", DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KInterSkipLoadSec, string.Empty));
            DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledTime, DateTime.Now.AddMinutes(-1).Ticks.ToString());
            Assert.Equal(true, PhoenixAds.Instance.CallMethodSecured("IsPhoenixPopLoadSec"));
        }

        [Fact]
        public void CallMethodSecuredPassesArgumentsAndRefusesAnUnknownName()
        {
            DatabaseScript.SetDataWithoutKey(PhoenixDatabaseKey.DatabaseKey.KMApiLastTime, "30");
            DatabaseScript.SetDataWithoutKey(PhoenixDatabaseKey.DatabaseKey.KPhoenixAdsBlockTime, "12");
            CoinManager.Instance.CallMethodSecured("SetCoin", true);
            Assert.Equal(42, CoinManager.Instance.Coins);
            Assert.Throws<MissingMethodException>(() => CoinManager.Instance.CallMethodSecured("NoSuchMethod"));
        }

        private class Clip
        {
            [Range(1, 10)] private int frames = 5;
            [Range(0.5f, 2f)] private float speed = 1f;
            internal static readonly Expression<Func<Clip, int>> Frames = c => c.frames;
            internal static readonly Expression<Func<Clip, float>> Speed = c => c.speed;
            internal static readonly Expression<Func<Clip, int>> NotAField = c => c.frames + 1;

            internal int FrameCount
            {
                get { return frames; }
            }

            internal float SpeedValue
            {
                get { return speed; }
            }
        }

        [Fact]
        public void ConstrainRangeClampsAPrivateFieldToItsRange()
        {
            Clip clip = new Clip();
            ReflectionUtils<Clip> utils = new ReflectionUtils<Clip>(clip);
            utils.ConstrainRange(Clip.Frames, 12);
            Assert.Equal(10, clip.FrameCount);
            utils.ConstrainRange(Clip.Frames, -3);
            Assert.Equal(1, clip.FrameCount);
            utils.ConstrainRange(Clip.Speed, 5f);
            Assert.Equal(2f, clip.SpeedValue);
            InvalidOperationException error = Assert.Throws<InvalidOperationException>(() => utils.ConstrainRange(Clip.NotAField, 3));
            Assert.Contains(typeof(Clip).ToString(), error.Message);
        }

        [Fact]
        public void AdUtilityGivesTheScreenInDensityIndependentPixels()
        {
            Host.SetScreen(1080, 1920, 480f);
            Assert.Equal(360d, AdUtility.width());
            Assert.Equal(640d, AdUtility.height());
            Assert.Equal(3d, AdUtility.convert(1d));
        }
    }
}
