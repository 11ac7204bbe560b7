using System;
using System.Linq;
using AlneZo;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The level PlayingScirpt runs on the example's world scene, played through ClickScript, the
    /// flashlight and CameraZoom as the engine would drive them on a touch phone.
    /// </summary>
    public class PlayTests : GameTest
    {
        private const int Light = 3;

        public PlayTests()
        {
            // The example's phone; without touch CameraZoom reads the scroll axis named by the hidden table.
            Host.TouchSupported = true;
        }

        private static PlayingScirpt Play
        {
            get { return PlayingScirpt.Instance; }
        }

        /// <summary>
        /// Boots the home scene first, as the game does (GameManager lives there), then loads the
        /// level and runs the frame in which the coin manager starts.
        /// </summary>
        private static void Start(int level = 0)
        {
            LoadHome();
            LoadWorld(0, level);
            Host.Step();
        }

        /// <summary>OnMouseDown on the object with the pointer at a screen point, then 0.2 s.</summary>
        private static void TapAt(GameObject target, float x, float y)
        {
            Host.SetPointer(x, y);
            Host.Send(target, "OnMouseDown");
            Host.Run(0.2f);
        }

        private static Touch Finger(int id, float x, float y, TouchPhase phase, float dx = 0f, float dy = 0f)
        {
            return new Touch { fingerId = id, position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy), phase = phase };
        }

        [Fact]
        public void TappedItemsAreFoundAfterTheDelayAndEachPaysAfterItsFlight()
        {
            Start();
            GameObject item = Find("Umbrella");
            int coins = CoinManager.Instance.Coins;
            Assert.False(Play.LightgameObject.activeSelf);
            Host.Send(item, "OnMouseDown");
            Host.Run(0.1f);
            Assert.Contains(item, Play.ObjectsToFind);
            Host.Run(0.1f);
            Assert.DoesNotContain(item, Play.ObjectsToFind);
            Assert.False(item.activeSelf);
            Assert.True(Play.DummyObjectBasement.activeSelf);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<DummyObjectAnimScript>());
            Assert.Equal(coins, CoinManager.Instance.Coins);
            Host.Run(0.8f);
            Tap(Find("Clock"));
            Host.Run(2.5f);
            Assert.Equal(coins + 2 * PhoenixStoreModel.CollectObjectCoin, CoinManager.Instance.Coins);
            Assert.False(Play.DummyObjectBasement.activeSelf);
        }

        [Fact]
        public void BackgroundTapIsAMissThatLocksTapsUntilThePanelCloses()
        {
            Start();
            GameObject background = Find("Background"), item = Find("Umbrella");
            Vector3 pause = Camera.main.WorldToScreenPoint(Find("PauseButton").transform.position);
            TapAt(background, pause.x, pause.y);
            Assert.False(Play.WrongClickTimerPanel.activeSelf);

            Tap(background);
            Assert.True(Play.WrongClickTimerPanel.activeSelf);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<WrongClickAnimScript>());
            Tap(background);
            Tap(item);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<WrongClickAnimScript>());
            Assert.Contains(item, Play.ObjectsToFind);
            Assert.Equal(4, Play.ObjectsToFind.Count);

            Host.Run(2.7f);
            Assert.False(Play.WrongClickTimerPanel.activeSelf);
            Tap(item);
            Assert.DoesNotContain(item, Play.ObjectsToFind);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public void TapsDuringAMoveOrZoomAreIgnored(int fingers)
        {
            Start();
            GameObject item = Find("Umbrella");
            Host.SetTouches(Enumerable.Range(0, fingers).Select(i => Finger(i, 300f + 400f * i, 900f, TouchPhase.Began)).ToArray());
            Host.Step();
            Tap(item);
            Tap(Find("Background"));
            Assert.Contains(item, Play.ObjectsToFind);
            Assert.False(Play.WrongClickTimerPanel.activeSelf);

            Host.SetTouches(Enumerable.Range(0, fingers).Select(i => Finger(i, 300f + 400f * i, 900f, TouchPhase.Ended)).ToArray());
            Host.Run(0.5f);
            Assert.False(Play.isMoving || Play.isZoom);
            Tap(item);
            Assert.DoesNotContain(item, Play.ObjectsToFind);
        }

        /// <summary>With the light on one item, a tap outside its clickable area, on another item or on the background, is neither a find nor a miss.</summary>
        [Fact]
        public void InALightLevelATapOutsideTheLightsClickableAreaIsNeitherAFindNorAMiss()
        {
            Start(Light);
            Vector3 lit = Camera.main.WorldToScreenPoint(Find("Umbrella").transform.position);
            // Briefly: held in the screen's edge zone the light would pan the view off the item.
            Drag((int)lit.x + 250 + " " + ((int)lit.y - 250) + " 0.1");
            Program.Execute("wait 0.1");
            Assert.Contains("Umbrella", Play.lightAreaObjects);

            GameObject unlit = Find("Clock");
            Program.Execute("tap Clock");
            Assert.Contains(unlit, Play.ObjectsToFind);
            Program.Execute("tap Background");
            Assert.False(Play.isLightingClickActive);
            Assert.False(Play.WrongClickTimerPanel.activeSelf);
        }

        /// <summary>
        /// World 1's Light level from the example's commands: the view pans while the light is held
        /// at the screen's edges, the host's trigger step lists what the released light covers, and
        /// each item lit and tapped is found.
        /// </summary>
        [Fact]
        public void LightLevelIsWonByDraggingTheLightOverEachItemAndTappingIt()
        {
            Start(Light);
            string[][] steps = { new[] { "Key", "200 800 0.5" }, new[] { "Umbrella", "1000 600 1" }, new[] { "Clock", "1000 1500 1" }, new[] { "Teapot", "200 600 3" } };
            foreach (string[] step in steps)
            {
                Drag(step[1]);
                Vector3 item = Camera.main.WorldToScreenPoint(Find(step[0]).transform.position);
                Drag((int)item.x + 250 + " " + ((int)item.y - 250) + " 1");
                Program.Execute("tap " + step[0]);
                Assert.True(GameObject.Find(step[0]) == null, step[0] + " is found");
                if (step[0] == "Key")
                {
                    // The clue's talk; the tap after closing it is swallowed.
                    Program.Execute("press Talk CloseTalkUI");
                    Program.Execute("tap Background");
                }
            }
            Host.Run(0.6f);
            Assert.True(GameoverScript.Instance.LevelCompletePanel.activeSelf);
        }

        /// <summary>The example's pointer held down at "X Y" for the seconds, then lifted.</summary>
        private static void Drag(string xySeconds)
        {
            string[] w = xySeconds.Split(' ');
            Program.Execute("pointer " + w[0] + " " + w[1] + " down");
            Program.Execute("wait " + w[2]);
            Program.Execute("pointer " + w[0] + " " + w[1] + " up");
        }

        [Theory]
        [InlineData(100f, 0, 2)]
        [InlineData(50f, 3, 3)]
        public void StarsFollowTheTimeLeftAndOnlyABetterResultIsKept(float timeLeft, int stored, int expected)
        {
            if (stored > 0)
            {
                LevelSelectionModel.SetWorldLevelStar(0, 0, stored);
            }
            LevelSelectionModel.SetWorldLevelStar(0, 1, 2);
            Start();
            GameObject[] items = Play.ObjectsToFind.OrderBy(g => g.name == "Key").ToArray();
            foreach (GameObject item in items.Take(items.Length - 1))
            {
                Tap(item);
            }
            Play.TimeLeft = timeLeft;
            Tap(items.Last());
            Assert.Equal(expected.ToString(), LevelSelectionModel.GetWorldLevelStar(0, 0));
            Assert.Equal((expected + 2).ToString(), LevelSelectionModel.GetWorldTotalStar(0));
        }

        [Fact]
        public void DuringAHintOnlyTheHintedItemCountsAndFindingItClearsTheLight()
        {
            Start();
            Transform lights = Find("LightWorldSprite").transform;
            Play.HintButton();
            Assert.True(Play.isHintInProgress && Play.isAutoScroll);
            Assert.Equal(50, CoinManager.Instance.Coins);
            Assert.Equal(1, lights.childCount);
            GameObject hinted = Play.HintObjectFind;
            GameObject other = Play.ObjectsToFind.First(g => g != hinted && g.name != "Key");

            Tap(other);
            Assert.Contains(other, Play.ObjectsToFind);
            Assert.True(Play.isHintInProgress);
            Tap(hinted);
            Assert.DoesNotContain(hinted, Play.ObjectsToFind);
            Assert.False(Play.isHintInProgress);
            Assert.Equal(0, lights.childCount);

            CoinManager.Instance.RemoveCoins(10);
            Play.HintButton();
            Assert.True(Play.NoEnoughDiamondPanel.activeSelf);
            Assert.False(Play.isHintInProgress);
            Assert.Equal(40, CoinManager.Instance.Coins);
        }

        /// <summary>
        /// A hint glides the camera (the flashlight's script in a Light level) onto the item, as near
        /// as the picture's edge lets it come, and then the glide ends.
        /// </summary>
        [Theory]
        [InlineData(0)]
        [InlineData(Light)]
        public void HintGlideCentresTheItemAsFarAsThePictureAllowsAndEnds(int level)
        {
            Start(level);
            Play.HintButton();
            Vector3 item = Play.HintObjectFind.transform.position;
            Host.Run(2f);
            Assert.False(Play.isAutoScroll);
            float reach = 6f - Camera.main.orthographicSize;
            Assert.Equal(item.x, Camera.main.transform.position.x, 0.02);
            Assert.Equal(Mathf.Clamp(item.y, -reach, reach), Camera.main.transform.position.y, 0.001);
        }

        [Fact]
        public void ClosingTheNoCoinsPanelSwallowsTheClosingTapAndFindsCountAgain()
        {
            Start();
            CoinManager.Instance.RemoveCoins(100);
            Play.HintButton();
            Play.CloseNoEnoughDiamondUI();
            Assert.False(Play.NoEnoughDiamondPanel.activeSelf);
            Tap(Find("Background"));
            Assert.False(Play.WrongClickTimerPanel.activeSelf);
            GameObject item = Find("Umbrella");
            Tap(item);
            Assert.DoesNotContain(item, Play.ObjectsToFind);
        }

        /// <summary>
        /// The clue found in the level moves the current world on; Next and Retry still play the
        /// world just played.
        /// </summary>
        [Theory]
        [InlineData(true, 1)]
        [InlineData(false, 0)]
        public void NextAndRetryAfterTheClueStayInTheWorldJustPlayed(bool next, int level)
        {
            Start();
            foreach (GameObject item in Play.ObjectsToFind.OrderBy(g => g.name == "Key").ToList())
            {
                Tap(item);
            }
            Assert.Equal(1, LevelSelectionModel.currentWorld);
            Host.Run(0.6f);
            if (next)
            {
                GameoverScript.Instance.NextLevelButton();
            }
            else
            {
                GameoverScript.Instance.RetryButton();
            }
            Host.Run(0.1f);
            Assert.Equal(0, Play.world);
            Assert.Equal(level, Play.levelIndex);
        }

        [Fact]
        public void TheLastWorldsClueTalkClosesWithoutAWorldNotice()
        {
            LoadWorld(13);
            Find("Key").GetComponent<ClickScript>().GetClue(14);
            TalkScript.Instance.CloseTalkUI();
            Assert.False(TalkScript.Instance.talkPanel.activeSelf);
            Assert.False(WorldNotificationScript.Instance.WorldNotificationPanel.activeSelf);
        }

        [Fact]
        public void TheClockStopsWhilePausedAndRunningOutOpensTheRevivePanel()
        {
            Start();
            Play.TimeLeft = 1f;
            Play.PauseButton();
            Assert.True(PauseScript.Instance.PausePanel.activeSelf);
            Host.Run(2f);
            Assert.Equal(1f, Play.TimeLeft);
            PauseScript.Instance.ResumeButton();
            Host.Run(1.1f);
            Assert.Equal(0f, Play.TimeLeft);
            Assert.True(Play.isLockedSystem);
            Assert.True(GameoverScript.Instance.RevivePanel.activeSelf);
        }

        /// <summary>Online, revive by video readies a Unity video; tapped again, it plays and the level resumes.</summary>
        [Fact]
        public void ReviveByVideoTappedAgainOnceReadyResumesTheLevel()
        {
            Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Start();
            Play.TimeLeft = 0.5f;
            Host.Run(1f);
            GameoverScript.Instance.ReviveVideoButton();
            Host.Run(0.1f);
            Assert.True(GameoverScript.Instance.RevivePanel.activeSelf);
            GameoverScript.Instance.ReviveVideoButton();
            Host.Run(0.1f);
            Assert.False(GameoverScript.Instance.RevivePanel.activeSelf);
            Assert.False(Play.isLockedSystem);
            Assert.Equal(GameManagerModel.GameState.Playing, GameManagerModel.CurrentGameState);
        }

        /// <summary>
        /// The time popup stops the clock and its second button buys nothing; its first buys time
        /// while the coins last, then opens the no-coins panel.
        /// </summary>
        [Fact]
        public void TimeAddPopupBuysTimeWithEnoughCoinsElseOpensNoEnoughDiamond()
        {
            Start();
            PhoenixPopup popup = PhoenixPopup.Instance;
            float before = Play.TimeLeft;
            Play.TimeButton();
            Host.Run(1f);
            popup.SecondButton();
            Assert.Equal(before, Play.TimeLeft);
            for (int coins = 50; coins >= 0; coins -= 50)
            {
                float time = Play.TimeLeft;
                Play.TimeButton();
                Assert.True(popup.GameCustomPopupPanel.activeSelf);
                popup.FirstButton();
                Assert.Equal(time + 60f, Play.TimeLeft);
                Assert.Equal(coins, CoinManager.Instance.Coins);
            }
            Play.TimeButton();
            popup.FirstButton();
            Assert.True(Play.NoEnoughDiamondPanel.activeSelf);
            Assert.Equal(0, CoinManager.Instance.Coins);
        }

        /// <summary>
        /// The light follows the pointer 250 px left of and above it; only the edge zones (x at most
        /// 250 or at least 980, y at most 660 or at least 1451) pan the camera, 3 units a second.
        /// </summary>
        [Theory]
        [InlineData(800f, 1200f, 0, 0)]
        [InlineData(1060f, 1200f, 1, 0)]
        [InlineData(100f, 700f, -1, 0)]
        [InlineData(800f, 1700f, 0, 1)]
        [InlineData(800f, 300f, 0, -1)]
        public void DraggingTheLightMovesItAndPansTheCameraAtTheScreensEdge(float x, float y, int panX, int panY)
        {
            Start(Light);
            Transform light = Play.LightgameObject.transform, cam = Camera.main.transform;
            Host.SetPointer(x, y);
            Host.PointerDown();
            Host.Step();
            Assert.True(Play.isLightMove);
            Host.Run(1f);
            // What the moving light passes over is not listed.
            Assert.Empty(Play.lightAreaObjects);

            Assert.Equal(Mathf.Clamp(x - 790f, -705f, 490f), light.localPosition.x, 0);
            Assert.Equal(Mathf.Clamp(y - 710f, -800f, 910f), light.localPosition.y, 0);
            Assert.Equal(panX, Math.Sign(cam.position.x));
            Assert.Equal(panY, Math.Sign(cam.position.y));
            Host.PointerUp();
            Host.Step();
            Assert.False(Play.isLightMove);

            // Released over the light's own clickable area, or over the pause button, it stops too.
            foreach (Vector3 over in new[] { light.position, Find("PauseButton").transform.position })
            {
                Host.SetPointer(x, y);
                Host.PointerDown();
                Host.Step();
                Assert.True(Play.isLightMove);
                Vector3 at = Camera.main.WorldToScreenPoint(over);
                Host.SetPointer(at.x, at.y);
                Host.PointerUp();
                Host.Step();
                Assert.False(Play.isLightMove);
            }
        }

        [Fact]
        public void PinchZoomsWithinItsLimits()
        {
            Start();
            Camera cam = Camera.main;
            // The example's two-finger touch: 400 px apart, then 200 (out), then 600 (in).
            Program.Execute("touch 340 960 740 960 began");
            Program.Execute("touch 440 960 640 960 moved");
            Assert.True(Play.isZoom);
            Assert.Equal(5.1f, cam.orthographicSize, 3);
            Program.Execute("touch 340 960 940 960 moved");
            Assert.Equal(2.5f, cam.orthographicSize, 3);
            // A new pinch from 420 to 400 px apart zooms out by 10 / 60; fingers held still then
            // zoom no further.
            Program.Execute("touch 340 960 940 960 ended");
            Program.Execute("touch 330 960 750 960 began");
            Program.Execute("touch 340 960 740 960 moved");
            Program.Execute("wait 0.5");
            Assert.Equal(2.5f + 10f / 60f, cam.orthographicSize, 3);
        }

        [Fact]
        public void OneFingerDragPansAgainstTheFingerInsideTheLevelBounds()
        {
            Start();
            Transform cam = Camera.main.transform;
            Host.SetTouches(Finger(0, 100f, 960f, TouchPhase.Began));
            Host.Step();
            Host.SetTouches(Finger(0, 1000f, 960f, TouchPhase.Moved));
            Host.Step();
            Assert.Equal(-900f * 10f / 1920f, cam.position.x, 3);
            Assert.Equal(0f, cam.position.y, 3);
            Host.SetTouches(Finger(0, 1900f, 0f, TouchPhase.Moved));
            Host.Step();
            // Bounds 20 x 12 about the origin, less the view's half extents (2.8125 x 5).
            Assert.Equal(-7.1875f, cam.position.x, 3);
            Assert.Equal(1f, cam.position.y, 3);
        }
    }
}
