/*
 * Shows the world selection screen and keeps its lock marks and star counts current. Opening and
 * closing go through an interstitial when one is ready, recording LevelUIOpen or LevelUIClose
 * first. A tap on an open world stores the chosen world and level and loads the world scene. A tap
 * on a locked one may open it on the previous world's stars.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using AlneZo;

public class LevelScript : MonoBehaviour
{
    public static LevelScript Instance;
    public GameObject WorldPanel;
    // One entry per world, by world index.
    public GameObject[] WorldLockMarks;
    public Text[] WorldStarTexts;

    void Awake()
    {
        Instance = this;
    }

    public void ShowLevelUI()
    {
        if (Singleton<PhoenixAds>.Instance.IsInterstrialAdsReadyForOpenClose())
        {
            PhoenixInterstrialOpenClose.CurrentScreenSet(PhoenixInterstrialOpenClose.ScreenTypes.LevelUIOpen, false, string.Empty);
            Singleton<PhoenixAds>.Instance.InterstitialAds(false);
        }
        else
        {
            ShowLevelUIDone();
        }
    }

    public void ShowLevelUIDone()
    {
        HomeScript.Instance.LevelBackground.SetActive(true);
        WorldPanel.SetActive(true);
        CheckSystem();
    }

    public void CloseLevelUI()
    {
        Singleton<PhoenixSound>.Instance.ButtonClickSound();
        if (Singleton<PhoenixAds>.Instance.IsInterstrialAdsReadyForOpenClose())
        {
            PhoenixInterstrialOpenClose.CurrentScreenSet(PhoenixInterstrialOpenClose.ScreenTypes.LevelUIClose, false, string.Empty);
            Singleton<PhoenixAds>.Instance.InterstitialAds(false);
        }
        else
        {
            CloseLevelUIDone();
        }
    }

    public void CloseLevelUIDone()
    {
        WorldPanel.SetActive(false);
        HomeScript.Instance.LevelBackground.SetActive(false);
    }

    public void CheckSystem()
    {
        // WorldLockMarks sets the count, so WorldStarTexts needs at least as many entries, by the
        // same world index, or this loop throws.
        for (int i = 0; i < WorldLockMarks.Length; i++)
        {
            WorldLockMarks[i].SetActive(!IsWorldOpened(i));
            WorldStarTexts[i].text = LevelSelectionModel.GetWorldTotalStar(i);
        }
    }

    /// <summary>
    /// A world is open once a clue or LevelUnlocked opened it (SetThisWorldOpen) or it was stored
    /// with SetWorld (a clue, or PhoenixIAP.UnlockAllDone).
    /// </summary>
    bool IsWorldOpened(int world)
    {
        // GetWorldLocked returning anything other than an empty string counts as stored.
        return LevelSelectionModel.GetThisWorldOpened(world) || LevelSelectionModel.GetWorldLocked(world) != string.Empty;
    }

    public void SelectLevel(int world, int level)
    {
        Singleton<PhoenixSound>.Instance.ButtonClickSound();
        if (IsWorldOpened(world))
        {
            // These statics outlast the scene load that follows, which is how the chosen world and
            // level reach the world scene.
            LevelSelectionModel.currentWorld = world;
            LevelSelectionModel.currentLevel = level;
            SceneManager.LoadScene(GameManagerModel.SceneNames.WorldScene.ToString());
            return;
        }
        // A locked world opens on the stars of the world before it.
        int stars = DefaultValues.Int(LevelSelectionModel.GetWorldTotalStar(world - 1), 0);
        // For example, 12 stars in the previous world against a TotalStartToUnlock of 10 opens the
        // world. A star text DefaultValues.Int cannot read counts as 0.
        if (stars >= LevelSelectionModel.levelWorlds[world].TotalStartToUnlock)
        {
            // Opening only stores the world, redraws the marks and shows the unlocked popup.
            // Another tap then loads the level.
            LevelSelectionModel.SetThisWorldOpen(world, true);
            CheckSystem();
            MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.LevelUnlocked);
        }
        else
        {
            // With too few stars the same not-enough-coins popup is used as in GameoverScript,
            // here tied to the level panel.
            CommonScript.CorrectPanel = CommonScript.Panels.Level;
            MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.NotEnoghCoins);
        }
    }
}
