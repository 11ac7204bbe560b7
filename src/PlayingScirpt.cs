using System.Collections.Generic;
using AlneZo;
using UnityEngine;

/// <summary>
/// Runs one level of the play screen: its countdown, the items still to find, misses, hints and the
/// time bought with coins. ClickScript, CameraZoom and the flashlight read its flags.
/// </summary>
public class PlayingScirpt : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently awakened instance is the one referenced.
    /// </summary>
    public static PlayingScirpt Instance;
    public GameObject PlayingPanel, currentLevelBackground, DummyObjectBasement, LightgameObject, NoEnoughDiamondPanel, WrongClickTimerPanel;
    public BoxCollider2D BoundBoxCollider;
    public GameObject[] IgnoreThisGameObjects;
    public GameObject WrongClickPrefab, HintLightPrefab;
    public Transform CollectTarget;
    public int HintPrice = 50, TimeAddPrice = 50, TimeAddInSec = 60, ReviveTimeInSec = 60;
    public float WrongClickTimeInSec = 3f;

    public float TimeLeft;
    public List<GameObject> ObjectsToFind = new List<GameObject>();
    public List<string> lightAreaObjects = new List<string>();
    public GameObject HintObjectFind;
    public string HintObjectName = string.Empty;
    /// <summary>
    /// isLockedSystem stays true while no level runs; isLightingClickActive is only changed by the
    /// flashlight, so taps count in levels without it.
    /// </summary>
    public bool isLockedSystem = true, isLightingClickActive = true, isHideWorngClickUI, isHintInProgress, isAutoScroll, isMoving, isZoom, isLightMove;
    private LevelSelectionModel.CustomLevelClass level;
    public int world, levelIndex;

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        // The world scene may be the first one started, so the world table is filled here too; it
        // is filled only once.
        LevelSelectionModel.SetWorldConfig();
        if (Singleton<PhoenixAds>.Instance.IsInterstrialAdsReadyForOpenClose())
        {
            PhoenixInterstrialOpenClose.CurrentScreenSet(PhoenixInterstrialOpenClose.ScreenTypes.PlayUIOpen, false, string.Empty);
            Singleton<PhoenixAds>.Instance.InterstitialAds(false);
        }
        else
        {
            ShowPlayingUIDone();
        }
    }
    /// <summary>
    /// Starts the chosen level: its time, a random pick of the background's items and the
    /// flashlight only in a Light level.
    /// </summary>
    public void ShowPlayingUIDone()
    {
        PlayingPanel.SetActive(true);
        currentLevelBackground.SetActive(true);
        // Kept, because a clue found during the level moves LevelSelectionModel.currentWorld on.
        world = LevelSelectionModel.currentWorld;
        levelIndex = LevelSelectionModel.currentLevel;
        level = LevelSelectionModel.levelWorlds[world].Levels[levelIndex];
        TimeLeft = level.TotalTimeInSec;

        List<GameObject> items = new List<GameObject>();
        foreach (ClickScript click in currentLevelBackground.GetComponentsInChildren<ClickScript>())
        {
            if (!click.isBackground)
            {
                items.Add(click.gameObject);
            }
        }
        ObjectsToFind = new List<GameObject>();
        int count = Mathf.Min(LevelSelectionModel.GetObjectPickNumbers(), items.Count);
        for (int i = 0; i < count; i++)
        {
            GameObject item = items[UnityEngine.Random.Range(0, items.Count)];
            items.Remove(item);
            ObjectsToFind.Add(item);
        }

        LightgameObject.SetActive(level.Level == LevelSelectionModel.Levels.Light);
        Camera.main.GetComponent<CameraZoom>().StartDelay(currentLevelBackground);
        isLockedSystem = false;
        GameManager.Instance.Playing();
    }
    /// <summary>
    /// The clock runs only while the level runs and no panel or popup is over it; the wrong-click
    /// lock does not stop it.
    /// </summary>
    void Update()
    {
        if (isLockedSystem || TalkScript.Instance.talkPanel.activeSelf || SettingScript.Instance.SettingPanel.activeSelf || PauseScript.Instance.PausePanel.activeSelf
            || NoEnoughDiamondPanel.activeSelf || StoreScript.Instance.StorePanel.activeSelf || PhoenixPopup.Instance.GameCustomPopupPanel.activeSelf
            || PhoenixAdblock.Instance.PhoenixAdblockPanel.activeSelf || PhoenixAdblockActivated.Instance.PhoenixAdblockPanel.activeSelf || HudScript.Instance.HudPanel.activeSelf
            || CoinCollectorScript.Instance.CoinCollectorPanel.activeSelf)
        {
            return;
        }
        TimeLeft -= Time.deltaTime;
        if (TimeLeft <= 0)
        {
            TimeLeft = 0;
            isLockedSystem = true;
            GameoverScript.Instance.ShowReviveUI();
        }
    }
    /// <summary>
    /// A background tap is a miss; an item still to find (lit, in a Light level) is found; anything
    /// else does nothing.
    /// </summary>
    public void TaskComplete(GameObject clicked)
    {
        if (clicked.GetComponent<ClickScript>().isBackground)
        {
            // The cast drops the camera's depth so the mark lies on the picture.
            Instantiate(WrongClickPrefab, (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition), Quaternion.identity);
            WrongClickTimerPanel.SetActive(true);
            Invoke("CloseWrongClickUI", WrongClickTimeInSec);
        }
        else if (ObjectsToFind.Contains(clicked) && (level.Level != LevelSelectionModel.Levels.Light || lightAreaObjects.Contains(clicked.name)))
        {
            ObjectsToFind.Remove(clicked);
            // The copy flies to the target and pays the coins; the item itself hides.
            DummyObjectBasement.SetActive(true);
            GameObject dummy = Instantiate(clicked, clicked.transform.position, clicked.transform.rotation);
            dummy.AddComponent<DummyObjectAnimScript>().TargetPoint = CollectTarget.position;
            clicked.SetActive(false);
            if (ObjectsToFind.Count == 0)
            {
                LevelComplete();
            }
        }
    }
    void CloseWrongClickUI()
    {
        WrongClickTimerPanel.SetActive(false);
    }
    public void CloseNoEnoughDiamondUI()
    {
        Singleton<PhoenixSound>.Instance.ButtonClickSound();
        NoEnoughDiamondPanel.SetActive(false);
        // The tap that closes the panel is not a miss.
        isHideWorngClickUI = true;
    }
    /// <summary>
    /// Three stars with more than two thirds of the time left, two with more than a third, else
    /// one. Only a better result is stored; the world's total is the sum of its levels.
    /// </summary>
    void LevelComplete()
    {
        isLockedSystem = true;
        float share = TimeLeft / level.TotalTimeInSec;
        int stars = share > 2f / 3f ? 3 : share > 1f / 3f ? 2 : 1;
        if (stars > DefaultValues.Int(LevelSelectionModel.GetWorldLevelStar(world, levelIndex), 0))
        {
            LevelSelectionModel.SetWorldLevelStar(world, levelIndex, stars);
        }
        int total = 0;
        for (int i = 0; i < LevelSelectionModel.levelWorlds[world].Levels.Count; i++)
        {
            total += DefaultValues.Int(LevelSelectionModel.GetWorldLevelStar(world, i), 0);
        }
        LevelSelectionModel.SetWorldStar(world, total);
        Camera.main.GetComponent<CameraZoom>().StartZoomingOut(() => GameoverScript.Instance.ShowLevelCompleteUI());
    }
    /// <summary>
    /// Gives the revive time and lets the clock run again.
    /// </summary>
    public void Revive()
    {
        TimeLeft += ReviveTimeInSec;
        isLockedSystem = false;
    }
    public void PauseButton()
    {
        Singleton<PhoenixSound>.Instance.ButtonClickSound();
        GameManager.Instance.Pause();
        PauseScript.Instance.ShowPauseUI();
    }
    /// <summary>
    /// Shows a random item still to find: the camera and flashlight glide to it and a light marks
    /// it under LightWorldSprite until ClickScript clears it.
    /// </summary>
    public void HintButton()
    {
        Singleton<PhoenixSound>.Instance.ButtonClickSound();
        if (isLockedSystem || isHintInProgress)
        {
            return;
        }
        if (CoinManager.Instance.Coins < HintPrice)
        {
            NoEnoughDiamondPanel.SetActive(true);
            return;
        }
        CoinManager.Instance.RemoveCoins(HintPrice);
        HintObjectFind = ObjectsToFind[UnityEngine.Random.Range(0, ObjectsToFind.Count)];
        HintObjectName = HintObjectFind.name;
        isHintInProgress = isAutoScroll = true;
        GameObject hintLight = Instantiate(HintLightPrefab, HintObjectFind.transform.position, Quaternion.identity);
        hintLight.transform.SetParent(GameObject.Find("LightWorldSprite").transform);
    }
    /// <summary>
    /// Asks the TimeAdd popup; its first button calls TimeAddDone.
    /// </summary>
    public void TimeButton()
    {
        Singleton<PhoenixSound>.Instance.ButtonClickSound();
        MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.TimeAdd);
    }
    public void TimeAddDone()
    {
        if (CoinManager.Instance.Coins >= TimeAddPrice)
        {
            CoinManager.Instance.RemoveCoins(TimeAddPrice);
            TimeLeft += TimeAddInSec;
        }
        else
        {
            NoEnoughDiamondPanel.SetActive(true);
        }
    }
}
