using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using AlneZo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Key = PhoenixDatabaseKey.DatabaseKey;

namespace Game.Tests
{
    /// <summary>Issue 5: storage, values, singletons, constants and HTTP, as the game's scripts use them.</summary>
    public class FoundationTests : GameTest
    {
        [Fact]
        public void LevelSelectionKeepsStarsLocksCurrentAndOpenedWorldsApart()
        {
            LevelSelectionModel.SetWorldStar(2, 7);
            LevelSelectionModel.SetWorldLevelStar(2, 1, 3);
            LevelSelectionModel.SetWorldLevelStar(0, 0, 2);
            LevelSelectionModel.SetThisWorldOpen(3, true);
            LevelSelectionModel.SetThisWorldOpen(0, false);
            LevelSelectionModel.SetCurrentWorld("5");

            Assert.Equal("7", LevelSelectionModel.GetWorldTotalStar(2));
            Assert.Equal("3", LevelSelectionModel.GetWorldLevelStar(2, 1));
            Assert.Equal("0", LevelSelectionModel.GetWorldLevelStar(2, 0));
            Assert.Equal("0", LevelSelectionModel.GetWorldTotalStar(0));
            // Stars and opened flags never unlock a world, nor touch another world's entries.
            Assert.Equal(string.Empty, LevelSelectionModel.GetWorldLocked(2));
            Assert.Equal(string.Empty, LevelSelectionModel.GetWorldLocked(3));
            Assert.Equal(string.Empty, LevelSelectionModel.GetWorldLocked(10));
            Assert.False(LevelSelectionModel.GetThisWorldOpened(2));
            Assert.True(LevelSelectionModel.GetThisWorldOpened(3));
            Assert.True(LevelSelectionModel.GetThisWorldOpened(0));
            Assert.Equal(5, LevelSelectionModel.GetCurrentWorld());

            LevelSelectionModel.SetWorld(2);
            LevelSelectionModel.SetThisWorldOpen(3, false);
            Assert.NotEqual(string.Empty, LevelSelectionModel.GetWorldLocked(2));
            Assert.Equal("7", LevelSelectionModel.GetWorldTotalStar(2));
            Assert.Equal("3", LevelSelectionModel.GetWorldLevelStar(2, 1));
            Assert.False(LevelSelectionModel.GetThisWorldOpened(3));

            // Every write is saved at once, so a new run of the game reads it back.
            Host.Reset(Host.DataFolder);
            Assert.Equal("3", LevelSelectionModel.GetWorldLevelStar(2, 1));
            Assert.NotEqual(string.Empty, LevelSelectionModel.GetWorldLocked(2));
            Assert.Equal(5, LevelSelectionModel.GetCurrentWorld());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CoinsStayTheSumOfTheirTwoStoredPartsApartFromTheApiTime(bool fullBuild)
        {
            DatabaseScript.SetDataWithoutKey(Key.KMApiLastTime, "120");
            DatabaseScript.SetDataWithoutKey(Key.KPhoenixAdsBlockTime, "80");
            LoadHome();
            PhoenixSecurityModel.isFull = fullBuild;
            Assert.Equal(200, CoinManager.Instance.Coins);
            string apiTime = DateTime.Now.Ticks.ToString();
            DatabaseScript.SetData(Key.KMApiLastTime, apiTime, true);

            CoinManager.Instance.AddCoins(50, false);
            CoinManager.Instance.RemoveCoins(30);

            int a = int.Parse(DatabaseScript.GetDataWithoutKey(Key.KMApiLastTime, ""));
            int b = int.Parse(DatabaseScript.GetDataWithoutKey(Key.KPhoenixAdsBlockTime, ""));
            Assert.Equal(220, a + b);
            Assert.Equal(220, CoinManager.Instance.Coins);
            Assert.Equal("220", Find("HomeCoinText").GetComponent<Text>().text);
            Assert.Equal(apiTime, DatabaseScript.GetData(Key.KMApiLastTime, string.Empty));
        }

        [Theory]
        [InlineData("yes", true, true)]
        [InlineData("no", true, false)]
        [InlineData("YES", false, false)]
        public void StoredLogSettingsTurnTheDeviceLogOnOnlyForAListedDevice(string deviceLog, bool listed, bool on)
        {
            string id = listed ? PhoenixLogger.GetDeviceID() : "another device";
            DatabaseScript.SetDataWithoutKey("IsLog", "{\"IsDeviceLog\":\"" + deviceLog + "\",\"IsFullLog\":\"no\",\"Devices\":[{\"Id\":\"" + id + "\"}]}");
            LoadHome();
            Host.Run(0.1f);

            Assert.Equal(on, PhoenixLogger.IsDeviceLog);
            PhoenixLogger.PhoenixLog("probe");
            Assert.Equal(on, Host.Log.Exists(l => l.EndsWith("PhoenixAllLog: probe")));
        }

        [Fact]
        public void HttpGetReturnsTheBodyOrEmpty()
        {
            LoadHome();
            int port = FreePort();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            int refused = FreePort();
            Task server = Task.Run(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    HttpListenerContext c = listener.GetContext();
                    c.Response.StatusCode = c.Request.Url.AbsolutePath == "/found" ? 200 : 404;
                    c.Response.OutputStream.Write(Encoding.UTF8.GetBytes("hello"));
                    c.Response.Close();
                }
            });
            try
            {
                string url = "http://127.0.0.1:" + port + "/";
                Assert.Equal("hello", HttpScript.Instance.Get(url + "found"));
                Assert.Equal(string.Empty, HttpScript.Instance.Get(url + "missing"));
                Assert.Equal(string.Empty, HttpScript.Instance.Get("http://127.0.0.1:" + refused + "/"));
                Assert.Equal(string.Empty, HttpScript.Instance.Get("not a url"));
                Assert.True(server.Wait(5000));
            }
            finally
            {
                listener.Stop();
            }
        }

        [Theory]
        [InlineData(WordleDetectiveTag.levelOne_First_SecretItemTag, false, true)]
        [InlineData("Umbrella", false, false)]
        [InlineData(WordleDetectiveTag.levelOne_First_SecretItemTag, true, false)]
        public void FirstSecretItemOfWorldZeroOpensWorldOne(string item, bool alreadyUnlocked, bool opens)
        {
            if (alreadyUnlocked)
            {
                LevelSelectionModel.SetWorld(1);
            }
            LoadWorld(0, 0);
            Tap(Find(item));

            Assert.Equal(opens, LevelSelectionModel.GetThisWorldOpened(1));
            Assert.Equal(opens ? 1 : 0, LevelSelectionModel.GetCurrentWorld());
            Assert.Equal(opens || alreadyUnlocked, LevelSelectionModel.GetWorldLocked(1) != string.Empty);
            Assert.Equal(opens, TalkScript.Instance.talkPanel.activeSelf);
        }

        [Fact]
        public void DefaultValuesReadTheValueElseTheDefaultElseNothing()
        {
            Assert.Equal(12, DefaultValues.Int("12", "3"));
            Assert.Equal(3, DefaultValues.Int(string.Empty, "3"));
            Assert.Equal(0, DefaultValues.Int("x", "y"));
            Assert.Equal(9, DefaultValues.Int("1.5", 9));
            Assert.True(DefaultValues.Bool("YES", "false"));
            Assert.False(DefaultValues.Bool("No", "true"));
            Assert.True(DefaultValues.Bool(string.Empty, "True"));
            Assert.False(DefaultValues.Bool("maybe", "no"));
            Assert.False(DefaultValues.Bool("maybe", "x"));
            Assert.Equal("v", DefaultValues.String("v", "d"));
            Assert.Equal("d", DefaultValues.String(string.Empty, "d"));
            // The callers' stored forms: an unreadable current world is world 0, "true" opens one.
            DatabaseScript.SetDataWithoutKey(ALL_STRINGS_CLASS.FuckYouIAELeak19, "abc");
            DatabaseScript.SetDataWithoutKey(ALL_STRINGS_CLASS.FuckYouIAELeak20 + 4, "TRUE");
            Assert.Equal(0, LevelSelectionModel.GetCurrentWorld());
            Assert.True(LevelSelectionModel.GetThisWorldOpened(4));
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
