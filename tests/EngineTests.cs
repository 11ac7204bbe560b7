using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The game's scripts running on the engine stand-in (issue 3), and the engine rules they rest on.</summary>
    public class EngineTests : GameTest
    {
        [Fact]
        public void MultiResolutionSetsTheMainCameraSizeEveryFrame()
        {
            LoadHome();
            Assert.Equal(5.69f, Camera.main.orthographicSize, 3);
            // 640 / 1080 * 2340 = 1386.7, rounded to 1387 pixels.
            Host.SetScreen(1080, 2340, 440f);
            Host.Step();
            Assert.Equal(6.935f, Camera.main.orthographicSize, 3);
        }

        [Fact]
        public void MainCameraIsTheFirstEnabledCamera()
        {
            Camera off = new GameObject("Off").AddComponent<Camera>();
            off.enabled = false;
            Camera on = new GameObject("On").AddComponent<Camera>();
            new GameObject("Resolution").AddComponent<MultiResoluationScript>();
            Host.Step();
            Assert.Equal(5f, off.orthographicSize);
            Assert.Equal(5.69f, on.orthographicSize, 3);
        }

        /// <summary>
        /// A background tap is checked 0.2 s later at the position saved on the tap: inside an
        /// ignore rectangle (0.8 wide around the pause button) it misses nothing, just outside it
        /// is a miss.
        /// </summary>
        [Theory]
        [InlineData(0.39f, false)]
        [InlineData(0.45f, true)]
        public void BackgroundTapOverAnIgnoreRectangleMissesNothing(float offset, bool missed)
        {
            LoadWorld();
            Vector3 pause = Find("PauseButton").transform.position;
            Vector3 screen = Camera.main.WorldToScreenPoint(pause + new Vector3(offset, 0f, 0f));
            Host.SetPointer(screen.x, screen.y);
            Host.Send(Find("Background"), "OnMouseDown");
            Host.SetPointer(Screen.width / 2f, Screen.height / 2f);
            Host.Run(0.15f);
            Assert.False(PlayingScirpt.Instance.WrongClickTimerPanel.activeSelf);
            Host.Run(0.1f);
            Assert.Equal(missed, PlayingScirpt.Instance.WrongClickTimerPanel.activeSelf);
            Assert.Equal(missed, GameObject.Find("WrongClick(Clone)") != null);
        }

        [Fact]
        public void WrongClickMarkShowsItsSidesAndRemovesItselfAfterAbout045Seconds()
        {
            LoadWorld();
            Tap(Find("Background"));
            GameObject mark = null;
            for (int i = 0; i < 30 && mark == null; i++)
            {
                mark = GameObject.Find("WrongClick(Clone)");
                if (mark == null)
                {
                    Host.Step();
                }
            }
            Assert.True(mark != null, "a miss leaves a mark");
            Assert.Equal(Vector3.zero, mark.transform.position);
            Host.Step();
            float started = Time.time;
            // The copy's own children, not the prefab's, are switched.
            Assert.True(mark.transform.Find("Side_1").gameObject.activeSelf);
            Assert.False(mark.transform.Find("Side_2").gameObject.activeSelf);
            Host.Run(0.2f);
            Assert.True(mark.transform.Find("Side_2").gameObject.activeSelf);
            while (mark != null && Time.time - started < 1f)
            {
                Host.Step();
            }
            Assert.InRange(Time.time - started, 0.44f, 0.49f);
        }

        /// <summary>The home scene's loop spawns an effect whose light fades out, then the next one 2 s after the first.</summary>
        [Fact]
        public void HomeLoopEffectsLightFadesOverAboutTwentyFourFramesAndDestroysIt()
        {
            LoadHome();
            GameObject go = Find("Sparkle(Clone)");
            Light light = go.GetComponent<Light>();
            Host.Step();
            Assert.Equal(7f - 0.294f, light.intensity, 3);
            for (int i = 0; i < 22; i++)
            {
                Host.Step();
            }
            Assert.True(go != null && light.intensity > 0f);
            Host.Step();
            Assert.True(go == null, "destroyed once the intensity reaches 0");
            Host.Run(1.7f);
            Find("Sparkle(Clone)");
        }

        [Fact]
        public void LoopKeepsOneEffectAndReplacesItEveryLoopTimeLimit()
        {
            GameObject effect = Host.NewPrefab("Effect");
            loopScript loop = new GameObject("Loop").AddComponent<loopScript>();
            loop.transform.position = new Vector3(1f, 2f, 0f);
            loop.chosenEffect = effect;
            loop.loopTimeLimit = 1f;
            Host.Step();
            GameObject first = GameObject.Find("Effect(Clone)");
            Assert.Equal(new Vector3(1f, 2f, 0f), first.transform.position);
            Host.Run(0.9f);
            Assert.Same(first, Effects().Single());
            Host.Run(0.2f);
            GameObject second = Effects().Single();
            Assert.True(first == null, "the first effect is destroyed");
            Assert.NotSame(first, second);
            Host.Run(1f);
            Assert.True(second == null);
            Assert.Single(Effects());
        }

        private static GameObject[] Effects()
        {
            return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == "Effect(Clone)").ToArray();
        }

        /// <summary>2048 and 2436 wide screens get their own match (the first set flag wins); others NormalScal.</summary>
        [Theory]
        [InlineData(1080, true, false, 0.3f)]
        [InlineData(2048, true, false, 0f)]
        [InlineData(2048, false, true, 1f)]
        [InlineData(2436, true, false, 1f)]
        [InlineData(2436, false, true, 0f)]
        public void CanvasScalerPicksMatchByScreenWidth(int width, bool change, bool scaleChange, float match)
        {
            Host.SetScreen(width, 1536, 264f);
            GameObject canvas = new GameObject("Canvas");
            CanvasScaler scaler = canvas.AddComponent<CanvasScaler>();
            scaler.matchWidthOrHeight = -1f;
            CanvasScalerScript script = canvas.AddComponent<CanvasScalerScript>();
            script.is2048Change = script.is2436Change = change;
            script.is2048_1_ScaleChange = script.is2436_0_ScaleChange = scaleChange;
            script.NormalScal = 0.3f;
            Host.Step();
            Assert.Equal(match, scaler.matchWidthOrHeight);
        }

        /// <summary>
        /// The example's start option sets the screen: on a 2048x2732 tablet PhoenixAspectRatio keeps
        /// the world camera's 1080x1920 width (5 / (2048 / 2732 / 0.5625)) and the canvas matches width.
        /// </summary>
        [Fact]
        public void ScreenOptionFitsTheWorldCameraAndCanvas()
        {
            Example.Program.Setup(new[] { "--screen", "2048x2732", "--data", Host.DataFolder });
            LoadWorld();
            Assert.Equal(3.752f, Camera.main.orthographicSize, 3);
            Assert.Equal(0f, Find("Canvas").GetComponent<CanvasScaler>().matchWidthOrHeight);
        }

        [Fact]
        public void ScriptThrowingInUpdateIsLoggedAndTheFrameGoesOn()
        {
            // Without touch, CameraZoom reads a scroll axis whose name is a hidden (empty) string.
            LoadWorld();
            Host.Run(1f);
            Assert.Contains(Host.Log, l => l.Contains("ArgumentException"));
            Assert.Equal(179f, PlayingScirpt.Instance.TimeLeft, 0);
        }
    }
}
