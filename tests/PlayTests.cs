using System;
using System.Linq;
using AlneZo;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Issue 9: the level PlayingScirpt runs on the example's world scene, played through ClickScript,
    /// the flashlight and CameraZoom as the engine would drive them on a touch phone.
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
        public void TappedItemIsFoundAfterTheDelayAndPaysAfterItsFlight()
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
            Assert.Equal(1, Play.DummyObjectBasement.transform.childCount);
            Assert.Equal(coins, CoinManager.Instance.Coins);
            Host.Run(2.5f);
            Assert.Equal(coins + PhoenixStoreModel.CollectObjectCoin, CoinManager.Instance.Coins);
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

        [Fact]
        public void InALightLevelOnlyALitItemTappedThroughTheClickableAreaIsFound()
        {
            Start(Light);
            GameObject lit = Find("Umbrella"), unlit = Find("Clock");
            Assert.True(Play.LightgameObject.activeSelf);
            Host.Send(Find("LightCircle"), "OnTriggerStay2D", lit.GetComponent<BoxCollider2D>());
            Assert.Contains("Umbrella", Play.lightAreaObjects);

            Vector3 off = Camera.main.WorldToScreenPoint(lit.transform.position);
            TapAt(lit, off.x, off.y);
            Assert.False(Play.isLightingClickActive);
            Assert.Contains(lit, Play.ObjectsToFind);

            TapAt(unlit, 540f, 960f);
            Assert.True(Play.isLightingClickActive);
            Assert.Contains(unlit, Play.ObjectsToFind);
            TapAt(lit, 540f, 960f);
            Assert.DoesNotContain(lit, Play.ObjectsToFind);
        }

        [Fact]
        public void FindingTheLastItemStoresTheStarsAndOpensLevelComplete()
        {
            Start();
            foreach (GameObject item in Play.ObjectsToFind.OrderBy(g => g.name == "Key").ToList())
            {
                Tap(item);
            }
            Assert.Empty(Play.ObjectsToFind);
            Assert.True(Play.isLockedSystem);
            Assert.Equal("3", LevelSelectionModel.GetWorldLevelStar(0, 0));
            Assert.Equal("3", LevelSelectionModel.GetWorldTotalStar(0));
            Host.Run(0.6f);
            Assert.Equal(5.1f, Camera.main.orthographicSize, 3);
            Assert.True(GameoverScript.Instance.LevelCompletePanel.activeSelf);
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

        [Fact]
        public void TimeAddPopupBuysTimeWithEnoughCoinsElseOpensNoEnoughDiamond()
        {
            Start();
            PhoenixPopup popup = PhoenixPopup.Instance;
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
        [InlineData(100f, 1200f, -1, 0)]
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
            Host.Send(Find("LightCircle"), "OnTriggerStay2D", Find("Clock").GetComponent<BoxCollider2D>());
            Assert.Empty(Play.lightAreaObjects);
            Host.Run(1f);

            Assert.Equal(Mathf.Clamp(x - 790f, -705f, 490f), light.localPosition.x, 0);
            Assert.Equal(Mathf.Clamp(y - 710f, -800f, 910f), light.localPosition.y, 0);
            Assert.Equal(panX, Math.Sign(cam.position.x));
            Assert.Equal(panY, Math.Sign(cam.position.y));
            Host.PointerUp();
            Host.Step();
            Assert.False(Play.isLightMove);
        }

        [Fact]
        public void PinchZoomsWithinItsLimits()
        {
            Start();
            Camera cam = Camera.main;
            Host.SetTouches(Finger(0, 440f, 960f, TouchPhase.Moved, 100f), Finger(1, 640f, 960f, TouchPhase.Moved, -100f));
            Host.Step();
            Assert.True(Play.isZoom);
            Assert.Equal(5.1f, cam.orthographicSize, 3);
            Host.SetTouches(Finger(0, 340f, 960f, TouchPhase.Moved, -100f), Finger(1, 740f, 960f, TouchPhase.Moved, 100f));
            Host.Run(0.2f);
            Assert.Equal(2.5f, cam.orthographicSize, 3);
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
