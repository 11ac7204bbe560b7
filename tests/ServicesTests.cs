/*
 * Tests popups, native dialogs, rating, sharing, notifications, audio and the start-up Android
 * permission. Each test loads scenes with the GameTest helpers and triggers a request on a game
 * script. It answers any dialog with NativeDialog.Press, passing the button number. It then checks
 * the popup model, stored database values and what Host, ShareSheet and LocalNotifications
 * recorded. Sources returns every AudioSource on PhoenixSound's object, which the volume and clock
 * checks read. HomeThenWorld loads home, lets it run half a second, and then loads the world
 * scene.
 */
using System;
using System.IO;
using System.Linq;
using AlneZo;
using NativeServices;
using UnityEngine;
using Xunit;
using Condition = PhoenixPopupModel.BtnCondition;

namespace Game.Tests
{
    /// <summary>Popups, rating, sharing, notifications, sound and the start-up permission.</summary>
    public class ServicesTests : GameTest
    {
        private static AudioSource[] Sources()
        {
            return PhoenixSound.Instance.gameObject.GetComponents<AudioSource>();
        }

        private static void HomeThenWorld()
        {
            LoadHome();
            Host.Run(0.5f);
            LoadWorld();
        }

        [Theory]
        [InlineData(RuntimePlatform.Android, "com.example.game")]
        [InlineData(RuntimePlatform.LinuxPlayer, null)]
        public void RateUsFirstButtonOpensStorePageAndRecordsVersion(RuntimePlatform platform, string url)
        {
            // The platform is switched after LoadHome and before RateUs. Only the Android case
            // opens a store page, and it opens the URL given in the data.
            LoadHome();
            Host.Platform = platform;
            CommonScript.Instance.RateUs();
            Assert.Equal(Condition.RatingButton, PhoenixPopupModel.PopupType);
            // Button 1 closes the dialog. Version "1.0" is stored on either platform, and the
            // popup type is reset to None.
            NativeDialog.Press(1);
            Assert.Null(NativeDialog.Current);
            Assert.Equal(url == null ? new string[0] : new[] { url }, Host.OpenedUrls);
            Assert.Equal("1.0", DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KRateUsVersion, string.Empty));
            Assert.Equal(Condition.None, PhoenixPopupModel.PopupType);
        }

        [Theory]
        [InlineData(Condition.RatingButton, false)]
        [InlineData(Condition.CompulsoryRating, true)]
        public void RatingSecondButtonRecordsNothingAndSkipsOnlyTheCompulsoryOne(Condition condition, bool skipped)
        {
            LoadHome();
            Host.Platform = RuntimePlatform.Android;
            // The second button opens nothing and stores no version. isThisTimeSkipRating becomes
            // true only for CompulsoryRating.
            MobileNativeRequest.NativeRequest(condition);
            NativeDialog.Press(2);
            Assert.Empty(Host.OpenedUrls);
            Assert.Equal(string.Empty, DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KRateUsVersion, string.Empty));
            Assert.Equal(skipped, PhoenixRatingModel.isThisTimeSkipRating);
        }

        [Theory]
        [InlineData(1, true)]
        [InlineData(2, false)]
        public void ExitFirstButtonQuits(int button, bool quits)
        {
            LoadHome();
            MobileNativeRequest.NativeRequest(Condition.Exit);
            // Only button 1 of the exit dialog calls quit.
            NativeDialog.Press(button);
            Assert.Equal(quits, Host.QuitCalled);
        }

        [Fact]
        public void NotEnoughCoinsFromWorldPanelOpensStoreAndClosingReturnsThere()
        {
            LoadHome();
            Host.Run(0.5f);
            HomeScript.Instance.PlayButton();
            // On a fresh profile, world 1, level 0 cannot be opened yet and raises the
            // NotEnoghCoins popup.
            LevelScript.Instance.SelectLevel(1, 0);
            Assert.True(PhoenixPopup.Instance.GameCustomPopupPanel.activeSelf);
            Assert.Equal(Condition.NotEnoghCoins, PhoenixPopupModel.PopupType);

            // The first button replaces the world panel and its background with the store.
            // CloseButton brings both back.
            PhoenixPopup.Instance.FirstButton();
            Assert.False(PhoenixPopup.Instance.GameCustomPopupPanel.activeSelf);
            Assert.False(LevelScript.Instance.WorldPanel.activeSelf || HomeScript.Instance.LevelBackground.activeSelf);
            Assert.True(StoreScript.Instance.StorePanel.activeSelf);
            StoreScript.Instance.CloseButton();
            Assert.False(StoreScript.Instance.StorePanel.activeSelf);
            Assert.True(LevelScript.Instance.WorldPanel.activeSelf && HomeScript.Instance.LevelBackground.activeSelf);
        }

        [Fact]
        public void NotEnoughCoinsForReviveSecondButtonStopsTheClockFirstOpensStore()
        {
            HomeThenWorld();
            // Coins are set to zero so that paying for the revive with coins must fail.
            CoinManager.Instance.Coins = 0;
            GameoverScript.Instance.ShowReviveUI();
            // The only looping source is the clock, which plays while the revive screen is up.
            AudioSource clock = Sources().Single(s => s.loop);
            Assert.True(clock.isPlaying);

            GameoverScript.Instance.ReviveCoinsButton();
            // CorrectPanel records Revive as the panel the popup was raised from.
            Assert.Equal(CommonScript.Panels.Revive, CommonScript.CorrectPanel);
            // The second button closes the popup, keeps the revive panel and stops the clock.
            PhoenixPopup.Instance.SecondButton();
            Assert.False(StoreScript.Instance.StorePanel.activeSelf);
            Assert.True(GameoverScript.Instance.RevivePanel.activeSelf);
            Assert.False(clock.isPlaying);

            GameoverScript.Instance.ReviveCoinsButton();
            // Asking again and taking the first button opens the store, hiding both the revive and
            // playing panels.
            PhoenixPopup.Instance.FirstButton();
            Assert.True(StoreScript.Instance.StorePanel.activeSelf);
            Assert.False(GameoverScript.Instance.RevivePanel.activeSelf || PlayingScirpt.Instance.PlayingPanel.activeSelf);
        }

        [Theory]
        [InlineData(NetworkReachability.NotReachable, Condition.Internet, PhoenixPopupModel.BtnType.OneButton)]
        [InlineData(NetworkReachability.ReachableViaLocalAreaNetwork, Condition.AdblockActivate, PhoenixPopupModel.BtnType.TwoButton)]
        public void OfflineShowsTheInternetPopupInsteadOfAnOnlineOne(NetworkReachability net, Condition shown, PhoenixPopupModel.BtnType type)
        {
            LoadHome();
            // Reachability is set after LoadHome. Offline gives the one-button Internet popup and
            // online gives the two-button AdblockActivate popup, with one native dialog either
            // way. Pressing 1 sets the Adblock purchase type only in the online case.
            Host.Reachability = net;
            CommonScript.Instance.ActivateAdblock();
            Assert.Equal(shown, PhoenixPopupModel.PopupType);
            Assert.Equal(type, PhoenixPopupModel.ButtonType);
            Assert.Single(NativeDialog.Shown);
            NativeDialog.Press(1);
            Assert.Equal(shown == Condition.Internet ? PhoenixIAPModel.TypePurchase.None : PhoenixIAPModel.TypePurchase.Adblock,
                PhoenixIAPModel.CurrentPurchaseType);
        }

        [Fact]
        public void ShareMessageOffAndroidSharesTheGameText()
        {
            LoadHome();
            Host.Run(0.5f);
            // Off Android the text goes through ShareSheet, and no Java calls are made.
            Host.Platform = RuntimePlatform.IPhonePlayer;
            CommonScript.Instance.ShareMessage();
            Assert.NotEqual(string.Empty, PhoenixGameInfoModel.ShareMessage);
            Assert.Equal(PhoenixGameInfoModel.ShareMessage, ShareSheet.Shared.Single().Text);
            Assert.Empty(Host.JavaCalls);
            // The default game info, line breaks and all, is stored as JSON that a strict reader takes.
            System.Text.Json.JsonDocument.Parse(DatabaseScript.GetDataWithoutKey(PhoenixRemote.gameinfo, string.Empty)).Dispose();
        }

        [Fact]
        public void ScreenshotIsWrittenAndShareHandsItOnWithTheGameText()
        {
            // The capture is written into the data folder; only files it adds are removed.
            string[] before = Directory.GetFiles(Application.persistentDataPath, "IQ_*");
            try
            {
                LoadHome();
                Host.Run(0.5f);
                // After the capture and 0.1 s, exactly one new IQ_ file exists.
                NativeSharehandler.Instance.CaptureScreenShot();
                Host.Run(0.1f);
                Assert.Single(Directory.GetFiles(Application.persistentDataPath, "IQ_*").Except(before));

                // Share passes the game text and an existing image path under persistentDataPath.
                NativeSharehandler.Instance.Share();
                ShareSheet.Share share = ShareSheet.Shared.Single();
                Assert.Equal(PhoenixGameInfoModel.ShareMessage, share.Text);
                Assert.StartsWith(Application.persistentDataPath, share.ImagePath);
                Assert.True(File.Exists(share.ImagePath));
            }
            finally
            {
                foreach (string file in Directory.GetFiles(Application.persistentDataPath, "IQ_*").Except(before))
                {
                    File.Delete(file);
                }
            }
        }

        /// <summary>The daily reward's reset schedules its notice for the waiting time, a day by default, and waits that long.</summary>
        [Fact]
        public void DailyRewardResetSchedulesNotificationAndWaitsUntilThen()
        {
            LoadHome();
            // A fresh profile can take the reward straight away.
            Assert.True(PhoenixDailyReward.Instance.CanRewardNow());
            DateTime now = DateTime.Now;
            PhoenixDailyReward.Instance.ResetNextRewardTime();

            LocalNotifications.Notification note = LocalNotifications.Scheduled.Single(n => n.Message == PhoenixStoreModel.DailyRewardMessage);
            // The notice fires between 86400 and 86405 seconds after now, which is one day plus
            // five seconds of slack, and does not repeat. Its id is stored as text under
            // KLocalNotiAndroidId.
            Assert.InRange((note.FireTime - now).TotalSeconds, 86400, 86405);
            Assert.False(note.Repeats);
            Assert.Equal(note.Id.ToString(), DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KLocalNotiAndroidId, string.Empty));
            Assert.False(PhoenixDailyReward.Instance.CanRewardNow());
            Assert.InRange((PhoenixDailyReward.Instance.NextRewardTime - now).TotalSeconds, 86400, 86405);
        }

        [Fact]
        public void PauseAndReviveQuietenTheGameAndResumingOrRevivingRestoresIt()
        {
            HomeThenWorld();
            Assert.Equal(GameManagerModel.GameState.Playing, GameManagerModel.CurrentGameState);
            // While playing, every source is at volume 1. Pausing lowers each one below 1, and
            // resuming restores it.
            Assert.All(Sources(), s => Assert.Equal(1f, s.volume));

            PlayingScirpt.Instance.PauseButton();
            Assert.Equal(GameManagerModel.GameState.Paused, GameManagerModel.CurrentGameState);
            Assert.All(Sources(), s => Assert.True(s.volume < 1f));
            PauseScript.Instance.ResumeButton();
            Assert.Equal(GameManagerModel.GameState.Playing, GameManagerModel.CurrentGameState);
            Assert.All(Sources(), s => Assert.Equal(1f, s.volume));

            GameoverScript.Instance.ShowReviveUI();
            Assert.Equal(GameManagerModel.GameState.Revive, GameManagerModel.CurrentGameState);
            Assert.All(Sources(), s => Assert.True(s.volume < 1f));
            // 500 coins pay for the revive. That returns the game to Playing at full volume, with
            // no source left playing, so the clock has stopped.
            CoinManager.Instance.Coins = 500;
            GameoverScript.Instance.ReviveCoinsButton();
            Assert.Equal(GameManagerModel.GameState.Playing, GameManagerModel.CurrentGameState);
            Assert.All(Sources(), s => Assert.Equal(1f, s.volume));
            Assert.DoesNotContain(Sources(), s => s.isPlaying);
        }

        /// <summary>The start-up location request waits for the player; after any answer the HUD is down, and only allow grants it.</summary>
        [Theory]
        [InlineData("allow")]
        [InlineData("deny")]
        [InlineData("never")]
        public void StartUpLocationRequestWaitsForTheAnswerThatHidesTheHud(string answer)
        {
            Host.Platform = RuntimePlatform.Android;
            LoadHome();
            // After one second the current request is for ACCESS_FINE_LOCATION.
            Host.Run(1f);
            Assert.Equal(AndroidPermission.ACCESS_FINE_LOCATION, UniAndroidPermission.Current.Permission);

            // The answer is fed through Example.Program.Execute as the text "permission " followed
            // by the answer. Any answer clears the request and leaves the HUD hidden.
            // WRITE_EXTERNAL_STORAGE is never granted.
            Example.Program.Execute("permission " + answer);
            Assert.Null(UniAndroidPermission.Current);
            Assert.False(HudScript.Instance.HudPanel.activeSelf);
            Assert.Equal(answer == "allow", UniAndroidPermission.IsPermitted(AndroidPermission.ACCESS_FINE_LOCATION));
            Assert.False(UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE));
            Assert.Null(NativeDialog.Current);

            // Back on the home scene, a granted location is not asked again.
            Host.LoadScene(GameManagerModel.SceneNames.HomeScene.ToString());
            // After another second, a new location request is current in every case except allow.
            Host.Run(1f);
            Assert.Equal(answer != "allow", UniAndroidPermission.Current != null);
        }
    }
}
