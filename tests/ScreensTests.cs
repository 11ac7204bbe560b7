/*
 * Drives the game's screens end to end through the GameTest helpers. Each test loads scenes,
 * presses buttons on the scripts' shared Instance objects, and then advances the host by single
 * steps or by seconds. It then checks which panels are active and what the models hold. HomeReady
 * is the usual starting point: it loads home and lets half a second run. LoadInterstitial sets up
 * the ad state that a later screen change uses up, so it must be called before the button that
 * asks for the ad. The cross-promotion tests write the remote settings into the database before
 * the home scene loads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using AlneZo;
using SkiaSharp;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;
using Screen = PhoenixInterstrialOpenClose.ScreenTypes;

namespace Game.Tests
{
    /// <summary>The home, world, settings, store, pause and daily-reward screens, and the cross-promotion banner.</summary>
    public class ScreensTests : GameTest
    {
        /// <summary>Online, installed and started long ago: the game loads an interstitial on its built-in ids.</summary>
        private static void LoadInterstitial()
        {
            // The connection is made reachable and both timestamps are backdated before
            // InterstitialAds is called. The timestamps are stored as DateTime tick counts in
            // decimal text, two days before now.
            Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            string longAgo = DateTime.Now.AddDays(-2).Ticks.ToString();
            DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledTime, longAgo);
            PhoenixAdsModel.GameStartTime = PhoenixAdsModel.InterstitialTimeTicks = longAgo;
            PhoenixAds.Instance.InterstitialAds();
            // One step lets the request finish. If no interstitial is ready after it, the assert
            // fails the test that called this helper.
            Host.Step();
            Assert.True(PhoenixAds.Instance.IsInterstrialAdsReadyForOpenClose());
        }

        /// <summary>
        /// Loads home and runs it for half a second, so the home scripts' start-up work is done
        /// before a test presses anything.
        /// </summary>
        private static void HomeReady()
        {
            LoadHome();
            Host.Run(0.5f);
        }

        [Fact]
        public void StartShowsHomeAndAsksForTheBanner()
        {
            // Reachability is set before LoadHome so that the home start already sees a
            // connection.
            Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            List<int> shownOnLoad = new List<int>();
            LoadHome();
            Assert.True(HomeScript.Instance.HomePanel.activeSelf);
            Assert.True(HomeScript.Instance.IsFirst);
            Assert.Equal(GameManagerModel.GameState.Prepare, GameManagerModel.CurrentGameState);

            // The handler is subscribed after LoadHome but before the step, so it catches a load
            // raised during that step. It records how many banner views had been shown when the
            // event fired. Expecting { 1 } means the event fired once, with one banner already
            // shown.
            PhoenixAdsModel.BannerAdsLoad += n => shownOnLoad.Add(GoogleMobileAds.Api.BannerView.Shown.Count);
            Host.Step();
            Assert.Equal(new[] { 1 }, shownOnLoad);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void OnlyTheFirstHomeShowingSkipsAReadyInterstitial(bool isFirst)
        {
            // HomePanel is hidden first so that its activation by ShowHomeUI can be observed.
            HomeReady();
            HomeScript.Instance.HomePanel.SetActive(false);
            LoadInterstitial();
            // With isFirst true the panel is active at once. With false it stays hidden until the
            // ready interstitial has run. In both cases it is active 0.1 s later.
            HomeScript.Instance.ShowHomeUI(isFirst);
            Assert.Equal(isFirst, HomeScript.Instance.HomePanel.activeSelf);
            Host.Run(0.1f);
            Assert.True(HomeScript.Instance.HomePanel.activeSelf);
        }

        [Fact]
        public void GameOverBringsHomeBackThenStopsOnTheHiddenCounterDefault()
        {
            HomeReady();
            LoadWorld();
            Host.Run(0.5f);
            GameoverScript.Instance.ShowReviveUI();

            // DeclineButton throws a FormatException raised inside
            // PhoenixRemoveAdsPop.IncrementCounter. The asserts that follow record the state
            // already reached before the throw: the GameOver state, the game over and home panels
            // active, and the revive and playing views hidden.
            FormatException stop = Assert.Throws<FormatException>(() => GameoverScript.Instance.DeclineButton());
            Assert.Contains("PhoenixRemoveAdsPop.IncrementCounter", stop.StackTrace);
            Assert.Equal(GameManagerModel.GameState.GameOver, GameManagerModel.CurrentGameState);
            Assert.False(GameoverScript.Instance.RevivePanel.activeSelf);
            Assert.True(GameoverScript.Instance.GameoverPanel.activeSelf);
            Assert.True(HomeScript.Instance.HomePanel.activeSelf);
            Assert.False(PlayingScirpt.Instance.PlayingPanel.activeSelf);
            Assert.False(PlayingScirpt.Instance.currentLevelBackground.activeSelf);
            // The counter's default is the hidden table's empty string, so the HUD after it never shows.
            Assert.False(HudScript.Instance.HudPanel.activeSelf);
        }

        [Theory]
        [InlineData(Screen.SettingUIOpen)]
        [InlineData(Screen.LevelUIOpen)]
        [InlineData(Screen.PauseUIOpen)]
        public void ScreenOpensAfterTheInterstitialItAskedFor(Screen screen)
        {
            HomeReady();
            // The pause button lives on the playing script, so the pause case needs the world
            // scene loaded first.
            if (screen == Screen.PauseUIOpen)
            {
                LoadWorld();
            }
            LoadInterstitial();
            // Maps each screen case to the panel that screen opens.
            Func<GameObject> panel = () => screen == Screen.SettingUIOpen ? SettingScript.Instance.SettingPanel
                : screen == Screen.LevelUIOpen ? LevelScript.Instance.WorldPanel : PauseScript.Instance.PausePanel;
            switch (screen)
            {
                case Screen.SettingUIOpen: HomeScript.Instance.SettingButton(); break;
                case Screen.LevelUIOpen: HomeScript.Instance.PlayButton(); break;
                default: PlayingScirpt.Instance.PauseButton(); break;
            }
            // Pressing the button only records the requested screen. The panel is still closed
            // after one step and open after the second. By then the interstitial is no longer
            // ready, so opening the screen used it up.
            Assert.Equal(screen, PhoenixInterstrialOpenClose.CurrentScreen);
            Assert.False(panel().activeSelf);
            Host.Step();
            Assert.False(panel().activeSelf);
            Host.Step();
            Assert.True(panel().activeSelf);
            Assert.False(PhoenixAds.Instance.IsInterstrialAdsReadyForOpenClose());
        }

        /// <summary>Every home load reads the cross-promo settings again; the list keeps each game once.</summary>
        [Fact]
        public void ReturningHomeKeepsEachPromotedGameOnce()
        {
            // Six home loads with the same two-game setting must leave crossList holding A and B
            // once each, in that order.
            DatabaseScript.SetDataWithoutKey(PhoenixRemote.cross_promo_search, "{\"Games\":{\"iOS\":[{\"Name\":\"A\"},{\"Name\":\"B\"}]}}");
            for (int i = 0; i < 6; i++)
            {
                HomeReady();
            }
            Assert.Equal(new[] { "A", "B" }, PhoenixCrossPromoModel.crossList.Select(g => g.Name));
        }

        /// <summary>Android home scene with one promoted game whose icon is at the link; online once started.</summary>
        private static PhoenixCrossPromoModel.CrossPromoGamesList PromoteOneGame(string link)
        {
            // The platform is set before the settings are read, so the Android sections of both
            // JSON values apply. They set isShow to true and MiniSec to 0.
            Host.Platform = RuntimePlatform.Android;
            DatabaseScript.SetDataWithoutKey(PhoenixRemote.cross_promo, "{\"Config\":{\"Android\":{\"isShow\":\"true\",\"MiniSec\":\"0\"}}}");
            DatabaseScript.SetDataWithoutKey(PhoenixRemote.cross_promo_search, "{\"Games\":{\"Android\":[{\"Name\":\"Promo\",\"Bundle\":\"com.example.promo\",\"ic_Android\":\"" + link + "\"}]}}");
            LoadHome();
            // One step runs while still offline. The connection is then turned on before
            // ShowCrossPromoUI is called.
            Host.Step();
            Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            PhoenixCrossPromo.Instance.ShowCrossPromoUI();
            // Returns the first list entry so that callers can watch its IsDownloaded flag and its
            // Icon.
            return PhoenixCrossPromoModel.crossList[0];
        }

        /// <summary>A WebP icon at the promoted game's link becomes the banner's icon; other bytes leave it unset.</summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void PromotedGamesWebPIconBecomesTheBannersIcon(bool webp)
        {
            // Writes promo.webp as either a 3x2 bitmap encoded by SkiaSharp as WebP at quality
            // 100, or three arbitrary bytes. The file's URI is then used as the icon link.
            string file = Path.Combine(Host.DataFolder, "promo.webp");
            using (SKBitmap bitmap = new SKBitmap(3, 2))
            using (SKData data = SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Webp, 100))
            {
                File.WriteAllBytes(file, webp ? data.ToArray() : new byte[] { 1, 2, 3 });
            }
            PhoenixCrossPromoModel.CrossPromoGamesList game = PromoteOneGame(new Uri(file).AbsoluteUri);
            Stopwatch watch = Stopwatch.StartNew();
            // Steps until the landscape panel shows, or until ten seconds of wall-clock time pass.
            while (!PhoenixCrossPromo.Instance.LandScapePanel.activeSelf && watch.Elapsed < TimeSpan.FromSeconds(10))
            {
                Host.Step();
            }
            // Either file is downloaded. Only the WebP gives an Icon, and the banner's texture
            // must be the same object as that Icon. With the bad bytes, both are null.
            Assert.True(game.IsDownloaded);
            Assert.Equal(webp, game.Icon != null);
            Assert.Same(game.Icon, PhoenixCrossPromo.Instance.rawImage[0].texture);
        }

        /// <summary>With the connection lost before the icon's fetch, nothing is fetched and the banner waits.</summary>
        [Fact]
        public void ConnectionLostBeforeTheIconFetchFetchesNothing()
        {
            // Nothing is written at this path; the link only has to exist in the settings.
            PhoenixCrossPromoModel.CrossPromoGamesList game = PromoteOneGame(new Uri(Path.Combine(Host.DataFolder, "promo.webp")).AbsoluteUri);
            // The connection is dropped right after ShowCrossPromoUI, before any step runs. Half a
            // second later the game is still not downloaded and the panel stays hidden.
            Host.Reachability = NetworkReachability.NotReachable;
            Host.Run(0.5f);
            Assert.False(game.IsDownloaded);
            Assert.False(PhoenixCrossPromo.Instance.LandScapePanel.activeSelf);
        }

        [Fact]
        public void ClosingSettingsAfterAnInterstitialReturnsToPause()
        {
            HomeReady();
            LoadWorld();
            // Opening settings from pause hides the pause panel. The interstitial is loaded only
            // afterwards, so closing settings is the request that uses it.
            PlayingScirpt.Instance.PauseButton();
            PauseScript.Instance.SettingButton();
            Assert.False(PauseScript.Instance.PausePanel.activeSelf);
            LoadInterstitial();
            SettingScript.Instance.CloseSettingUI();
            // Settings stay open until the interstitial runs. After 0.1 s control goes back to
            // pause, not to home.
            Assert.True(SettingScript.Instance.SettingPanel.activeSelf);
            Host.Run(0.1f);
            Assert.False(SettingScript.Instance.SettingPanel.activeSelf);
            Assert.True(PauseScript.Instance.PausePanel.activeSelf);
            Assert.False(HomeScript.Instance.HomePanel.activeSelf);
        }

        [Fact]
        public void UnlockAllWhileTheWorldScreenIsOpenOpensEveryWorld()
        {
            HomeReady();
            HomeScript.Instance.PlayButton();
            Assert.True(LevelScript.Instance.WorldPanel.activeSelf);
            // A fresh profile opens the world screen with 13 lock marks active.
            Assert.Equal(13, LevelScript.Instance.WorldLockMarks.Count(m => m.activeSelf));

            Store.MarkPaid("unlockall");
            // The purchase is marked paid before the button is pressed, and one step applies it
            // while the world screen is still open.
            StoreScript.Instance.UnlockAllButton();
            Host.Step();
            Assert.Equal(0, LevelScript.Instance.WorldLockMarks.Count(m => m.activeSelf));
            // All 14 worlds, indices 0 to 13, then read "unlocked". The popup is PurchaseDone and
            // ads are switched off.
            Assert.Equal(Enumerable.Range(0, 14).Select(i => "unlocked"), Enumerable.Range(0, 14).Select(LevelSelectionModel.GetWorldLocked));
            Assert.Equal(PhoenixPopupModel.BtnCondition.PurchaseDone, PhoenixPopupModel.PopupType);
            Assert.False(PhoenixAdsModel.IsAdsShow);

            // Selecting world 13, level 2 loads WorldScene after one step, carrying those indices.
            LevelScript.Instance.SelectLevel(13, 2);
            Host.Step();
            Assert.Equal(GameManagerModel.SceneNames.WorldScene.ToString(), SceneManager.GetActiveScene().name);
            Assert.Equal(13, LevelSelectionModel.currentWorld);
            Assert.Equal(2, LevelSelectionModel.currentLevel);
        }

        [Theory]
        [InlineData(false, false)]
        [InlineData(true, true)]
        public void UnlockAllUnpaidOrFromACheatOpensNothing(bool paid, bool cheat)
        {
            HomeReady();
            HomeScript.Instance.PlayButton();
            // The two cases are unpaid without the cheat flag, and paid with the cheat flag set.
            // Both must leave 13 marks, an empty string for world 1, and ads still on.
            PhoenixSecurityModel.isCheat = cheat;
            if (paid)
            {
                Store.MarkPaid("unlockall");
            }
            StoreScript.Instance.UnlockAllButton();
            Host.Step();
            Assert.Equal(13, LevelScript.Instance.WorldLockMarks.Count(m => m.activeSelf));
            Assert.Equal(string.Empty, LevelSelectionModel.GetWorldLocked(1));
            Assert.True(PhoenixAdsModel.IsAdsShow);
        }

        [Fact]
        public void LockedWorldOpensOnTheStarsOfTheWorldBeforeIt()
        {
            HomeReady();
            // World 0 gets 8 stars before the world screen opens, yet world 1 still shows its lock
            // mark.
            LevelSelectionModel.SetWorldStar(0, 8);
            HomeScript.Instance.PlayButton();
            Assert.True(LevelScript.Instance.WorldLockMarks[1].activeSelf);
            // World 2 is selected while world 1 is still locked, which gives the NotEnoghCoins
            // popup. World 1, which follows the starred world 0, unlocks instead with
            // LevelUnlocked.
            LevelScript.Instance.SelectLevel(2, 0);
            Assert.Equal(PhoenixPopupModel.BtnCondition.NotEnoghCoins, PhoenixPopupModel.PopupType);
            LevelScript.Instance.SelectLevel(1, 0);
            Assert.Equal(PhoenixPopupModel.BtnCondition.LevelUnlocked, PhoenixPopupModel.PopupType);
            Assert.False(LevelScript.Instance.WorldLockMarks[1].activeSelf);
            Assert.True(LevelSelectionModel.GetThisWorldOpened(1));
            Assert.True(LevelScript.Instance.WorldLockMarks[2].activeSelf);
            // World 2 stays locked until world 1 also has 8 stars. The star text for world 0 then
            // reads "8".
            LevelSelectionModel.SetWorldStar(1, 8);
            LevelScript.Instance.SelectLevel(2, 0);
            Assert.False(LevelScript.Instance.WorldLockMarks[2].activeSelf);
            Assert.Equal("8", LevelScript.Instance.WorldStarTexts[0].text);
        }

        [Theory]
        [InlineData(true, GameManagerModel.SceneNames.WorldScene)]
        [InlineData(false, GameManagerModel.SceneNames.HomeScene)]
        public void PauseButtonsLoadTheirScenes(bool restart, GameManagerModel.SceneNames scene)
        {
            HomeReady();
            LoadWorld(2, 1);
            PlayingScirpt.Instance.PauseButton();
            // Unity's overloaded == reports a destroyed object as null. Keeping the old instance
            // therefore shows that it is gone two steps after the button.
            PlayingScirpt old = PlayingScirpt.Instance;
            if (restart)
            {
                PauseScript.Instance.RestartButton();
            }
            else
            {
                PauseScript.Instance.HomeButton();
            }
            Assert.True(old != null);
            Host.Step();
            Host.Step();
            Assert.True(old == null);
            Assert.Equal(scene.ToString(), SceneManager.GetActiveScene().name);
            if (restart)
            {
                Assert.False(PauseScript.Instance.PausePanel.activeSelf);
                Assert.True(PlayingScirpt.Instance.PlayingPanel.activeSelf);
                // A restart brings a fresh playing panel with TimeLeft at 180. The comparison uses
                // precision 0.
                Assert.Equal(180f, PlayingScirpt.Instance.TimeLeft, 0);
            }
            else
            {
                Assert.True(HomeScript.Instance.HomePanel.activeSelf);
            }
        }

        [Fact]
        public void DueDailyRewardOpensAtHomeAndPaysOnce()
        {
            HomeReady();
            // On a fresh profile the reward is due, so the panel is open once home has run.
            Assert.True(DailyRewardScript.Instance.DailyRewardPanel.activeSelf);
            int coins = CoinManager.Instance.Coins;

            DailyRewardScript.Instance.ClaimButton();
            Assert.False(DailyRewardScript.Instance.DailyRewardPanel.activeSelf);
            Assert.True(CoinCollectorScript.Instance.CoinCollectorPanel.activeSelf);
            // Claiming opens the coin collector. After 3 s the coins have risen by DailyRewardCoin
            // and the collector has closed.
            Host.Run(3f);
            Assert.Equal(coins + PhoenixStoreModel.DailyRewardCoin, CoinManager.Instance.Coins);
            Assert.False(CoinCollectorScript.Instance.CoinCollectorPanel.activeSelf);

            // Loading home again neither reopens the panel nor pays a second time.
            LoadHome();
            Host.Run(3f);
            Assert.False(DailyRewardScript.Instance.DailyRewardPanel.activeSelf);
            Assert.Equal(coins + PhoenixStoreModel.DailyRewardCoin, CoinManager.Instance.Coins);
        }
    }
}
