/*
 * Tests how VersionModel.SetData reads the version JSON and the hard-popup version from
 * DatabaseScript, sets PhoenixPopupModel.PopupType and VersionModel.isHardUpdate, and shows a
 * native dialog when a prompt is due. Each case writes the stored data after a scene loads and
 * before SetData runs. A second SetData checks that a declined version stays declined while a
 * newer one prompts again. A separate test runs a collected object's flight through Host frames
 * until the object is destroyed and its coins are paid.
 */
using System.Globalization;
using AlneZo;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The update prompt and the collected object's flight, through the scripts that use them.</summary>
    public class BuildTests : GameTest
    {
        /// <summary>
        /// Android is left at "0" and iOS offers "2.0" with Hard "0". The tests build variants with
        /// string Replace, so the substrings "\"Hard\":\"0\"" and "2.0" must each appear exactly
        /// once here.
        /// </summary>
        private const string NewerOnIos = "{\"Android\":{\"Version\":\"0\"},\"iOS\":{\"Version\":\"2.0\",\"Hard\":\"0\",\"Message\":\"Update\"}}";

        /// <summary>
        /// The stored version gates the prompt: none stored or an older one prompts, the running
        /// version does not; only Hard "1" makes it mandatory. A comma-decimal locale reads them alike.
        /// </summary>
        [Theory]
        [InlineData("", "0", PhoenixPopupModel.BtnCondition.VersionSoft)]
        [InlineData("1.0", "0", PhoenixPopupModel.BtnCondition.None)]
        [InlineData("0.5", "0", PhoenixPopupModel.BtnCondition.VersionSoft)]
        [InlineData("", "1", PhoenixPopupModel.BtnCondition.VersionHard)]
        [InlineData("0.25", "0", PhoenixPopupModel.BtnCondition.VersionSoft, "de-DE")]
        public void UpdatePromptFollowsStoredVersionAndHardFlag(string stored, string hard, PhoenixPopupModel.BtnCondition expected, string culture = "")
        {
            CultureInfo before = CultureInfo.CurrentCulture;
            // An empty culture name keeps the current culture, so only the de-DE case switches it.
            // The finally block restores it, so later tests are unaffected.
            CultureInfo.CurrentCulture = culture == string.Empty ? before : new CultureInfo(culture);
            try
            {
                LoadHome();
                // Writes the JSON with this case's Hard value. For example, hard "1" yields
                // "\"Hard\":\"1\"", which the cases expect to give VersionHard.
                DatabaseScript.SetDataWithoutKey(PhoenixDatabaseKey.DatabaseKey.KVersionJSON, NewerOnIos.Replace("\"Hard\":\"0\"", "\"Hard\":\"" + hard + "\""));
                // An empty stored value writes no hard-popup version at all, which is the
                // nothing-stored case.
                if (stored != string.Empty)
                {
                    DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KHardPopUpVersion, stored);
                }
                VersionModel.SetData();
                Assert.Equal(expected, PhoenixPopupModel.PopupType);
                Assert.Equal(expected == PhoenixPopupModel.BtnCondition.VersionHard, VersionModel.isHardUpdate);
                // None must show no dialog, and every other outcome must show exactly one.
                Assert.Equal(expected == PhoenixPopupModel.BtnCondition.None ? 0 : 1, NativeServices.NativeDialog.Shown.Count);
            }
            finally
            {
                CultureInfo.CurrentCulture = before;
            }
        }

        /// <summary>"Later" on the soft prompt keeps it away for that version, not for a newer one.</summary>
        [Fact]
        public void LaterOnTheSoftPromptIsRememberedForItsVersion()
        {
            LoadHome();
            DatabaseScript.SetDataWithoutKey(PhoenixDatabaseKey.DatabaseKey.KVersionJSON, NewerOnIos);
            VersionModel.SetData();
            // Pressing the dialog's second button declines "2.0". The next SetData then shows
            // nothing new, as the Single check confirms.
            NativeServices.NativeDialog.Press(2);
            VersionModel.SetData();
            Assert.Single(NativeServices.NativeDialog.Shown);
            // Raising the offer to "2.1" puts it above the declined version, so a second dialog
            // appears.
            DatabaseScript.SetDataWithoutKey(PhoenixDatabaseKey.DatabaseKey.KVersionJSON, NewerOnIos.Replace("2.0", "2.1"));
            VersionModel.SetData();
            Assert.Equal(2, NativeServices.NativeDialog.Shown.Count);
        }

        [Fact]
        public void FinishedCollectedObjectFlightPaysTheCollectedObjectCoins()
        {
            LoadWorld();
            int before = CoinManager.Instance.Coins;
            GameObject item = new GameObject("Collected");
            item.AddComponent<CollectedObjectAnimScript>().TargetPoint = PlayingScirpt.Instance.CollectTarget.position;
            Host.Run(1.55f);
            // Unity's overloaded equality reports a destroyed object as null, which is how this
            // check sees the removal.
            Assert.True(item == null, "the object is removed at the end of its flight");
            Host.Run(2f);
            Assert.Equal(before + PhoenixStoreModel.CollectObjectCoin, CoinManager.Instance.Coins);
            // The collector animation (the default flag) counted the coins up on the collector.
            Assert.Equal(PhoenixStoreModel.CollectObjectCoin.ToString(), Find("CollectorText").GetComponent<UnityEngine.UI.Text>().text);
        }

        /// <summary>With nothing stored the default JSON is read, written back and holds both platform blocks.</summary>
        [Theory]
        [InlineData(RuntimePlatform.LinuxPlayer)]
        [InlineData(RuntimePlatform.Android)]
        public void VersionSetDataWithNothingStoredReadsItsDefaultJson(RuntimePlatform platform)
        {
            Host.Platform = platform;
            // Non-default values are set first, so the checks below prove that SetData overwrote
            // them from the default JSON.
            VersionModel.VersionCode = "9";
            VersionModel.isHardUpdate = true;
            int logged = Host.Log.Count;
            VersionModel.SetData();
            // No entry is added to the host log while the default is read.
            Assert.Equal(logged, Host.Log.Count);
            Assert.Equal("0", VersionModel.VersionCode);
            Assert.False(VersionModel.isHardUpdate);
            Assert.Equal(PhoenixPopupModel.BtnCondition.None, PhoenixPopupModel.PopupType);
            // The default is written back under the version key. It is read here in the unkeyed
            // form and parsed with JsonUtility.
            string stored = DatabaseScript.GetDataWithoutKey(PhoenixDatabaseKey.DatabaseKey.KVersionJSON, string.Empty);
            VersionModel.RootVersionObject read = JsonUtility.FromJson<VersionModel.RootVersionObject>(stored);
            Assert.Equal("0", read.Android.Version);
            Assert.Equal("0", read.iOS.Version);
            Assert.Equal(string.Empty, read.iOS.Message);
        }
    }
}
