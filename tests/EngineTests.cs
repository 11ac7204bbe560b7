using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The game's scripts that fit the screen, mark misses and loop the home scene's light effect, on the engine stand-in.</summary>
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

        /// <summary>
        /// The home scene's loop spawns an effect whose light fades out in about 0.4 s at any frame
        /// rate (24 frames at 60 fps, 12 at 30), then the next one 2 s after the first.
        /// </summary>
        [Theory]
        [InlineData(60)]
        [InlineData(30)]
        public void HomeLoopEffectsLightFadesInAboutFourTenthsOfASecondAndDestroysIt(int fps)
        {
            LoadHome();
            GameObject go = Find("Sparkle(Clone)");
            Light light = go.GetComponent<Light>();
            Host.Step(1f / fps);
            Assert.Equal(7f - 0.294f * 60 / fps, light.intensity, 3);
            for (int i = 0; i < fps * 2 / 5 - 2; i++)
            {
                Host.Step(1f / fps);
            }
            Assert.True(go != null && light.intensity > 0f);
            Host.Step(1f / fps);
            Assert.True(go == null, "destroyed once the intensity reaches 0");
            Host.Run(1.7f, 1f / fps);
            Find("Sparkle(Clone)");
        }

        /// <summary>
        /// The example's start option sets the screen: PhoenixAspectRatio keeps the world camera's
        /// 1080x1920 width (5 / (width / height / 0.5625)), except at 1536 wide (5), and the canvas
        /// matches width at 2048, height at 2436 and half of each otherwise.
        /// </summary>
        [Theory]
        [InlineData("2048x2732", 3.752f, 0f)]
        [InlineData("2436x3248", 3.75f, 1f)]
        [InlineData("1536x2048", 5f, 0.5f)]
        public void ScreenOptionFitsTheWorldCameraAndCanvas(string screen, float size, float match)
        {
            Example.Program.Setup(new[] { "--screen", screen, "--data", Host.DataFolder });
            LoadWorld();
            Assert.Equal(size, Camera.main.orthographicSize, 3);
            Assert.Equal(match, Find("Canvas").GetComponent<CanvasScaler>().matchWidthOrHeight);
        }
    }
}
