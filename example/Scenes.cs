// The two scenes the game loads, built with plain GameObjects and the fields the scenes would set
// (the engine scenes themselves are not written; art is blank). Each scene is built under one
// inactive root and then switched on, so every script wakes with its fields already set.
using System.Linq;
using AlneZo;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds the two scenes in code and registers them, plus one prefab resource, with the host.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Each builder is stored under its scene name and runs whenever the host loads that scene.
        /// The native-ad prefab is registered under the name that is used to look it up.
        /// </summary>
        public static void Register()
        {
            Host.RegisterScene(GameManagerModel.SceneNames.HomeScene.ToString(), BuildHome);
            Host.RegisterScene(GameManagerModel.SceneNames.WorldScene.ToString(), BuildWorld);
            GameObject nativeAd = Host.NewPrefab("PhoenixGoogleNativeAds");
            nativeAd.AddComponent<PhoenixNativeAds>();
            Host.RegisterResource("PhoenixGoogleNativeAds", nativeAd);
        }

        /// <summary>
        /// The parent is set before the active flag. An object made inactive stays hidden when its
        /// root is switched on, which is how the panels start closed.
        /// </summary>
        private static GameObject Make(string name, Transform parent, bool active = true)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent);
            go.SetActive(active);
            return go;
        }

        private static Text Label(string name, Transform parent)
        {
            return Make(name, parent).AddComponent<Text>();
        }

        /// <summary>
        /// A RectTransform gives the object a position and size. These objects serve as on-screen
        /// areas, such as the flashlight's grab area and the buttons that clicks ignore.
        /// </summary>
        private static GameObject Button(string name, Transform parent, Vector3 position, Vector2 size)
        {
            GameObject go = Make(name, parent);
            RectTransform rect = go.AddComponent<RectTransform>();
            rect.position = position;
            rect.sizeDelta = size;
            return go;
        }

        /// <summary>
        /// The home scene has no level, so it holds only managers, a camera, a looping effect and
        /// the shared UI with the home panel shown.
        /// </summary>
        private static void BuildHome()
        {
            GameObject root = new GameObject("HomeSceneRoot");
            root.SetActive(false);
            PhoenixManager manager = Make("PhoenixManager", root.transform).AddComponent<PhoenixManager>();
            manager.Prefab = Host.NewPrefab("ManagerPrefab");
            Make("GameManager", root.transform).AddComponent<GameManager>();
            GameObject cam = Make("Camera", root.transform);
            // At z = -10 the camera sits in front of objects placed at z = 0.
            cam.transform.position = new Vector3(0f, 0f, -10f);
            cam.AddComponent<Camera>();
            cam.AddComponent<MultiResoluationScript>();
            // The sparkle is a prefab rather than a scene object, so loopScript gets it as
            // chosenEffect to spawn.
            GameObject sparkle = Host.NewPrefab("Sparkle");
            sparkle.AddComponent<Light>();
            sparkle.AddComponent<lightScript>();
            Make("SparkleLoop", root.transform).AddComponent<loopScript>().chosenEffect = sparkle;
            BuildCommonUI(root.transform, true);
            root.SetActive(true);
        }

        private static void BuildWorld()
        {
            GameObject root = new GameObject("WorldSceneRoot");
            root.SetActive(false);
            Transform r = root.transform;

            // This camera carries zoom and aspect-ratio scripts. The same Camera is handed to the
            // canvas below.
            GameObject cam = Make("Main Camera", r);
            cam.transform.position = new Vector3(0f, 0f, -10f);
            Camera camera = cam.AddComponent<Camera>();
            cam.AddComponent<CameraZoom>();
            cam.AddComponent<PhoenixAspectRatio>();

            // The level starts inactive. Its 20 x 12 collider is handed to PlayingScirpt as the
            // bounds.
            GameObject level = Make("LevelBackground", r, false);
            BoxCollider2D bounds = level.AddComponent<BoxCollider2D>();
            bounds.size = new Vector2(20f, 12f);
            level.AddComponent<BackgroundScalerScript>();
            // The background's ClickScript is flagged so that clicks on it are told apart from
            // clicks on the items.
            Make("Background", level.transform).AddComponent<ClickScript>().isBackground = true;
            // Items and places are parallel arrays of four, paired by index. The first item, at
            // (-3,2), takes its name from the WordleDetectiveTag constant.
            string[] items = { WordleDetectiveTag.levelOne_First_SecretItemTag, "Umbrella", "Clock", "Teapot" };
            Vector3[] places = { new Vector3(-3f, 2f, 0f), new Vector3(2f, -1f, 0f), new Vector3(5f, 3f, 0f), new Vector3(-6f, -2f, 0f) };
            for (int i = 0; i < items.Length; i++)
            {
                GameObject item = Make(items[i], level.transform);
                item.transform.position = places[i];
                // Each item gets its own collider and ClickScript so it can be clicked on its own.
                item.AddComponent<BoxCollider2D>();
                item.AddComponent<ClickScript>();
            }
            Make("LightWorldSprite", r);

            // The flashlight is UI: it moves in screen pixels on a canvas over the camera's view.
            GameObject canvas = Make("Canvas", r);
            canvas.AddComponent<Canvas>().worldCamera = camera;
            canvas.AddComponent<CanvasScaler>();
            canvas.AddComponent<CanvasScalerScript>();
            // The flashlight starts hidden. Its 300 x 300 grab area and the 300 x 300 trigger
            // circle share the same size in canvas pixels.
            GameObject light = Make("Flashlight", canvas.transform, false);
            LightDragAndDropScript drag = light.AddComponent<LightDragAndDropScript>();
            drag.ClickableAreaImage = Button("ClickableArea", light.transform, Vector3.zero, new Vector2(300f, 300f));
            GameObject circle = Make("LightCircle", light.transform);
            BoxCollider2D circleArea = circle.AddComponent<BoxCollider2D>();
            circleArea.isTrigger = true;
            circleArea.size = new Vector2(300f, 300f);
            circle.AddComponent<LightCircleAreaScript>();

            // A prefab with two child sides, given to PlayingScirpt to show wrong clicks.
            GameObject wrongClick = Host.NewPrefab("WrongClick");
            WrongClickAnimScript wrong = wrongClick.AddComponent<WrongClickAnimScript>();
            wrong.Side_1 = Make("Side_1", wrongClick.transform);
            wrong.Side_2 = Make("Side_2", wrongClick.transform);

            GameObject playing = Make("Playing", r);
            PlayingScirpt play = playing.AddComponent<PlayingScirpt>();
            // These panels start hidden, and the scripts open them as the game moves on.
            play.PlayingPanel = Make("PlayingPanel", playing.transform, false);
            play.currentLevelBackground = level;
            play.BoundBoxCollider = bounds;
            play.DummyObjectBasement = Make("DummyObjectBasement", playing.transform, false);
            play.LightgameObject = light;
            play.NoEnoughDiamondPanel = Make("NoEnoughDiamondPanel", playing.transform, false);
            play.WrongClickTimerPanel = Make("WrongClickTimerPanel", playing.transform, false);
            // Clicks over these two buttons are not taken as level clicks. Over the light button,
            // the flashlight can still be dragged.
            play.IgnoreThisGameObjects = new[]
            {
                Button("PauseButton", play.PlayingPanel.transform, new Vector3(2.2f, 4.5f, 0f), new Vector2(0.8f, 0.8f)),
                Button(ALL_STRINGS_CLASS.LightButtonName, play.PlayingPanel.transform, new Vector3(-2.2f, -4.5f, 0f), new Vector2(0.8f, 0.8f))
            };
            play.WrongClickPrefab = wrongClick;
            play.HintLightPrefab = Host.NewPrefab("HintLight");
            play.CollectTarget = Make("CollectTarget", play.PlayingPanel.transform).transform;
            // The collect target sits at the top centre, (0, 4.5).
            play.CollectTarget.position = new Vector3(0f, 4.5f, 0f);
            CoinScript coins = Make("PlayingCoins", play.PlayingPanel.transform).AddComponent<CoinScript>();
            // These coins are the playing kind, shown on the Playing panel.
            coins.Type = CoinScript.CoinType.Playing;
            coins.CurrentScreen = CommonScript.Panels.Playing;
            coins.CoinText = Label("PlayingCoinText", coins.transform);

            GameObject pause = Make("Pause", r);
            pause.AddComponent<PauseScript>().PausePanel = Make("PausePanel", pause.transform, false);
            GameObject over = Make("Gameover", r);
            GameoverScript gameover = over.AddComponent<GameoverScript>();
            gameover.RevivePanel = Make("RevivePanel", over.transform, false);
            gameover.GameoverPanel = Make("GameoverPanel", over.transform, false);
            gameover.LevelCompletePanel = Make("LevelCompletePanel", over.transform, false);
            // Reviving costs 100.
            gameover.RevivePrice = 100;
            GameObject talk = Make("Talk", r);
            TalkScript talkScript = talk.AddComponent<TalkScript>();
            talkScript.talkPanel = Make("TalkPanel", talk.transform, false);
            // There are 15 named blank sprites, Talk0 to Talk14. TalkImage sits inside the hidden
            // talk panel.
            talkScript.TalkSprites = Enumerable.Range(0, 15).Select(i => new Sprite { name = "Talk" + i }).ToArray();
            talkScript.TalkImage = Make("TalkImage", talkScript.talkPanel.transform).AddComponent<Image>();
            GameObject notify = Make("WorldNotification", r);
            WorldNotificationScript notification = notify.AddComponent<WorldNotificationScript>();
            notification.WorldNotificationPanel = Make("WorldNotificationPanel", notify.transform, false);
            // The notification panel gets an Animator.
            notification.WorldNotificationPanel.AddComponent<Animator>();
            notification.WorldsSprite = Enumerable.Range(0, 15).Select(i => new Sprite { name = "World" + i }).ToArray();
            notification.WorldImage = Make("WorldImage", notification.WorldNotificationPanel.transform).AddComponent<Image>();
            notification.MessageText = Label("WorldMessage", notification.WorldNotificationPanel.transform);

            // The world scene builds the shared UI with the home panel hidden, unlike the home
            // scene.
            BuildCommonUI(r, false);
            root.SetActive(true);
        }

        /// <summary>
        /// The home screen and what both scenes share: worlds, settings, store, offer, coin
        /// collector, popups, HUD, daily reward, cross-promotion, sound and the coin display.
        /// </summary>
        private static void BuildCommonUI(Transform r, bool homeShown)
        {
            // A PhoenixPopupModel is added on its own object, ahead of the sound and the screens.
            Make("PopupModel", r).AddComponent<PhoenixPopupModel>();
            PhoenixSound sound = Make("Sound", r).AddComponent<PhoenixSound>();
            // The clips are blank and carry only names. Each one fills a PhoenixSound field.
            sound.CoinSound = new AudioClip { name = "Coin" };
            sound.TickingClockSound = new AudioClip { name = "TickingClock" };
            sound.ButtonClickClip = new AudioClip { name = "ButtonClick" };
            sound.CoinCollectClip = new AudioClip { name = "CoinCollect" };
            sound.SwipeClip = new AudioClip { name = "Swipe" };

            GameObject home = Make("Home", r);
            HomeScript homeScript = home.AddComponent<HomeScript>();
            homeScript.HomePanel = Make("HomePanel", home.transform, homeShown);
            homeScript.LevelBackground = Make("LevelBackgroundPanel", home.transform, false);
            // The home coin display is a child of HomePanel, so it is shown and hidden with it.
            CoinScript coins = Make("HomeCoins", homeScript.HomePanel.transform).AddComponent<CoinScript>();
            coins.CurrentScreen = CommonScript.Panels.Home;
            coins.CoinText = Label("HomeCoinText", coins.transform);

            GameObject worlds = Make("Level", r);
            LevelScript levelScript = worlds.AddComponent<LevelScript>();
            levelScript.WorldPanel = Make("WorldPanel", worlds.transform, false);
            // There are 14 lock marks and 14 star labels, one per world name in ALL_STRINGS_CLASS.
            // Index 0 is world 1, named WorldLock1 and WorldStars1.
            levelScript.WorldLockMarks = Enumerable.Range(1, 14).Select(i => Make("WorldLock" + i, levelScript.WorldPanel.transform)).ToArray();
            levelScript.WorldStarTexts = Enumerable.Range(1, 14).Select(i => Label("WorldStars" + i, levelScript.WorldPanel.transform)).ToArray();

            GameObject setting = Make("Setting", r);
            setting.AddComponent<SettingScript>().SettingPanel = Make("SettingPanel", setting.transform, false);
            GameObject store = Make("Store", r);
            store.AddComponent<StoreScript>().StorePanel = Make("StorePanel", store.transform, false);
            GameObject offer = Make("Offer", r);
            offer.AddComponent<OfferScript>().OfferPanel = Make("OfferPanel", offer.transform, false);
            GameObject collector = Make("CoinCollector", r);
            collector.AddComponent<CoinCollectorScript>().CoinCollectorPanel = Make("CoinCollectorPanel", collector.transform, false);
            // The collector's coin display is a sibling of its panel, not a child, so it stays
            // active while the panel is closed.
            CoinScript collected = Make("CollectorCoins", collector.transform).AddComponent<CoinScript>();
            collected.Type = CoinScript.CoinType.Collector;
            collected.CoinText = Label("CollectorText", collected.transform);

            GameObject popup = Make("Popup", r);
            PhoenixPopup phoenixPopup = popup.AddComponent<PhoenixPopup>();
            phoenixPopup.GameCustomPopupPanel = Make("GameCustomPopupPanel", popup.transform, false);
            // The popup's title, message and two button labels all sit inside its hidden panel.
            phoenixPopup.TitleText = Label("PopupTitle", phoenixPopup.GameCustomPopupPanel.transform);
            phoenixPopup.MessageText = Label("PopupMessage", phoenixPopup.GameCustomPopupPanel.transform);
            phoenixPopup.Button1Text = Label("PopupButton1", phoenixPopup.GameCustomPopupPanel.transform);
            phoenixPopup.Button2Text = Label("PopupButton2", phoenixPopup.GameCustomPopupPanel.transform);
            GameObject adblock = Make("Adblock", r);
            // The adblock and adblock-activated scripts each get their own hidden panel.
            adblock.AddComponent<PhoenixAdblock>().PhoenixAdblockPanel = Make("PhoenixAdblockPanel", adblock.transform, false);
            GameObject adblockOn = Make("AdblockActivated", r);
            adblockOn.AddComponent<PhoenixAdblockActivated>().PhoenixAdblockPanel = Make("PhoenixAdblockActivatedPanel", adblockOn.transform, false);

            GameObject hud = Make("Hud", r);
            // The HUD and daily-reward panels also start hidden.
            hud.AddComponent<HudScript>().HudPanel = Make("HudPanel", hud.transform, false);
            GameObject daily = Make("DailyReward", r);
            daily.AddComponent<DailyRewardScript>().DailyRewardPanel = Make("DailyRewardPanel", daily.transform, false);

            GameObject promo = Make("CrossPromo", r);
            PhoenixCrossPromo crossPromo = promo.AddComponent<PhoenixCrossPromo>();
            crossPromo.LandScapePanel = Make("CrossPromoPanel", promo.transform, false);
            // There is one promo slot, made of one icon, name and button text, plus two labels.
            crossPromo.rawImage = new[] { Make("PromoIcon", crossPromo.LandScapePanel.transform).AddComponent<RawImage>() };
            crossPromo.GameNameText = new[] { Label("PromoName", crossPromo.LandScapePanel.transform) };
            crossPromo.GameButtonText = new[] { Label("PromoButton", crossPromo.LandScapePanel.transform) };
            crossPromo.GameAdsLabes = new[] { Make("PromoLabel1", crossPromo.LandScapePanel.transform), Make("PromoLabel2", crossPromo.LandScapePanel.transform) };
            // AdjustmentObject is set to an empty array rather than left null.
            crossPromo.AdjustmentObject = new GameObject[0];
        }
    }
}
