/*
 * Checks that the coin balance is the sum of two stored parts, and that the stored IsLog JSON
 * turns device logging on only for this device's ID with "yes". Also checks that tapping the
 * current world's first secret item opens the next world and the talk panel. Stored values are
 * written before the scene loads. Results are read through DatabaseScript, PhoenixLogger,
 * LevelSelectionModel and the scene's objects.
 */
using System;
using AlneZo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Key = PhoenixDatabaseKey.DatabaseKey;

namespace Game.Tests
{
    /// <summary>Coins, log settings and the first clue, as the game's scripts use them.</summary>
    public class FoundationTests : GameTest
    {
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CoinsStayTheSumOfTheirTwoStoredPartsApartFromTheApiTime(bool fullBuild)
        {
            // The two unkeyed entries are the balance's parts: 120 + 80 gives the 200 checked
            // after load.
            DatabaseScript.SetDataWithoutKey(Key.KMApiLastTime, "120");
            DatabaseScript.SetDataWithoutKey(Key.KPhoenixAdsBlockTime, "80");
            LoadHome();
            PhoenixSecurityModel.isFull = fullBuild;
            Assert.Equal(200, CoinManager.Instance.Coins);
            string apiTime = DateTime.Now.Ticks.ToString();
            // A tick count is stored under the same key through the keyed form. The final check
            // shows this value survives the coin updates, so the keyed and unkeyed entries are
            // kept apart.
            DatabaseScript.SetData(Key.KMApiLastTime, apiTime, true);

            CoinManager.Instance.AddCoins(50, false);
            // Adding 50 and removing 30 gives 220, and the two parts must still sum to it whatever
            // split the manager chose.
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
            // When listed, the entry uses this device's own ID so it matches; otherwise the
            // Devices list names a different ID.
            string id = listed ? PhoenixLogger.GetDeviceID() : "another device";
            DatabaseScript.SetDataWithoutKey("IsLog", "{\"IsDeviceLog\":\"" + deviceLog + "\",\"IsFullLog\":\"no\",\"Devices\":[{\"Id\":\"" + id + "\"}]}");
            LoadHome();
            Host.Run(0.1f);

            Assert.Equal(on, PhoenixLogger.IsDeviceLog);
            PhoenixLogger.PhoenixLog("probe");
            // The probe reaches the host log only when device logging is on.
            Assert.Equal(on, Host.Log.Exists(l => l.EndsWith("PhoenixAllLog: probe")));
        }

        [Theory]
        [InlineData(WordleDetectiveTag.levelOne_First_SecretItemTag, false, true)]
        [InlineData("Umbrella", false, false)]
        [InlineData(WordleDetectiveTag.levelOne_First_SecretItemTag, true, false)]
        [InlineData(WordleDetectiveTag.levelTen_First_SecretItemTag, false, true, 9)]
        public void FirstSecretItemOfTheCurrentWorldOpensTheNext(string item, bool alreadyUnlocked, bool opens, int world = 0)
        {
            if (alreadyUnlocked)
            {
                // Opening the next world in advance checks that the tap neither opens it again nor
                // moves the current world on.
                LevelSelectionModel.SetWorld(world + 1);
            }
            LoadWorld(world, 0);
            if (world > 0)
            {
                // As the clue before it leaves it; the example's picture holds world 0's items, so its
                // Key stands for this world's first secret item.
                LevelSelectionModel.SetCurrentWorld(world.ToString());
                // World 0's Key object is renamed to the tag under test, for example
                // levelTen_First_SecretItemTag for world 9.
                Find(WordleDetectiveTag.levelOne_First_SecretItemTag).name = item;
            }
            Tap(Find(item));

            Assert.Equal(opens, LevelSelectionModel.GetThisWorldOpened(world + 1));
            Assert.Equal(opens ? world + 1 : world, LevelSelectionModel.GetCurrentWorld());
            Assert.Equal(opens || alreadyUnlocked, LevelSelectionModel.GetWorldLocked(world + 1) != string.Empty);
            Assert.Equal(opens, TalkScript.Instance.talkPanel.activeSelf);
        }
    }
}
