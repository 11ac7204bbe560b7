using System;
using System.IO;
using AlneZo;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Issue 10: the example program plays world 1's first level from typed commands.</summary>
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
