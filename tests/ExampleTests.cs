using System;
using System.IO;
using AlneZo;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The example program: a level played from typed commands, the saved data, the background and the state print.</summary>
    public class ExampleTests : GameTest
    {
        [Fact]
        public void ScriptedSessionPlaysTheFirstLevelToItsEnd()
        {
            string data = Path.Combine(Path.GetTempPath(), "example-test-" + Guid.NewGuid().ToString("N"));
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Program.Setup(new[] { "--data", data });
                Host.LoadScene(GameManagerModel.SceneNames.HomeScene.ToString());
                Host.Run(3f);
                Program.Print();
                Assert.Contains("scene: HomeScene, panels open: HomePanel", output.ToString());
                Assert.Contains("coins: 100", output.ToString());

                Session("press Home PlayButton", "press Level SelectLevel 0 0", "wait 1");
                Assert.Equal("WorldScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                Assert.Contains("PlayingPanel", Program.OpenPanels());
                // The print after the scene load shows the new scene's coin manager started.
                Assert.DoesNotContain("coins: 0", output.ToString());

                // The clue item opens the talk; the tap after closing it is swallowed.
                Session("tap Key", "wait 2.5", "press Talk CloseTalkUI", "tap Umbrella");
                Assert.True(GameObject.Find("Umbrella") != null);
                Session("tap Umbrella", "wait 2.5");
                Assert.True(GameObject.Find("Umbrella") == null);
                Assert.Equal(110, CoinManager.Instance.Coins);

                Session("tap Background");
                Assert.Contains("WrongClickTimerPanel", Program.OpenPanels());
                Session("wait 3", "press Playing PauseButton");
                Assert.Contains("PausePanel", Program.OpenPanels());
                Session("press Pause ResumeButton", "tap Clock");
                Assert.True(GameObject.Find("Clock") != null);
                Session("tap Clock", "wait 2.5", "tap Teapot", "wait 2.5");
                Assert.Equal(120, CoinManager.Instance.Coins);
                Assert.Contains("LevelCompletePanel", Program.OpenPanels());
                Assert.Equal("3", LevelSelectionModel.GetWorldLevelStar(0, 0));
                Assert.Equal("3", LevelSelectionModel.GetWorldTotalStar(0));
                Assert.DoesNotContain("no active object", output.ToString());
                Assert.DoesNotContain("no public method", output.ToString());
            }
            finally
            {
                Console.SetOut(console);
                Directory.Delete(data, true);
            }
        }

        /// <summary>At the end of its input the example writes PlayerPrefs, as the engine does at quit.</summary>
        [Fact]
        public void NextRunOnTheSameFolderStartsWithTheCoinsTheLastOneEndedWith()
        {
            string data = Path.Combine(Path.GetTempPath(), "example-test-" + Guid.NewGuid().ToString("N"));
            try
            {
                Assert.Contains("coins: 150", Printed(() => Run(data, "press DailyReward ClaimButton", "wait 3")));
                Assert.Contains("panels open: HomePanel, coins: 150", Printed(() => Run(data)));
            }
            finally
            {
                Directory.Delete(data, true);
            }
        }

        /// <summary>In the background the game gets no frames; back from it, the game checks for an update and runs the permission resume's package check.</summary>
        [Fact]
        public void ComingBackFromTheBackgroundChecksTheVersionAndResumesThePermissions()
        {
            Host.Platform = RuntimePlatform.Android;
            LoadHome();
            Host.Step();
            VersionModel.VersionCode = "2.0";
            VersionModel.Message = "Update";
            Program.Execute("background");
            float time = Time.time;
            Program.Execute("wait 10");
            Assert.Equal(time, Time.time);
            Assert.Equal(PhoenixPopupModel.BtnCondition.None, PhoenixPopupModel.PopupType);
            int javaCalls = Host.JavaCalls.Count;
            Program.Execute("foreground");
            Assert.Equal(PhoenixPopupModel.BtnCondition.VersionSoft, PhoenixPopupModel.PopupType);
            Assert.True(Host.JavaCalls.Count > javaCalls, "the permission resume asked for the package list");
        }

        /// <summary>`state` prints the game state, the level's time left, the main camera, the canvas match, the volumes and the banner showing.</summary>
        [Fact]
        public void StatePrintsTheGameTheTimeLeftTheCameraTheVolumeAndTheAdShowing()
        {
            Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            LoadHome();
            Host.Step();
            LoadWorld();
            Assert.Contains("game: Playing, time left: 180.0, camera: (0.00, 0.00, -10.00) size 5, canvas match: 0.5, volume: 1 (sounds 1), ads showing: Google banner",
                Printed(() => Program.Execute("state")));
        }

        /// <summary>The example's start on the data folder, reading the lines as its input.</summary>
        private static void Run(string data, params string[] lines)
        {
            TextReader input = Console.In;
            Console.SetIn(new StringReader(string.Join("\n", lines)));
            try
            {
                Program.Main(new[] { "--data", data });
            }
            finally
            {
                Console.SetIn(input);
            }
        }

        private static string Printed(Action run)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                run();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        private static void Session(params string[] lines)
        {
            foreach (string line in lines)
            {
                Program.Execute(line);
                Program.Print();
            }
        }
    }
}
