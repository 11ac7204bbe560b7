using UnityEngine;
using UnityEngine.SceneManagement;
using AlneZo;

public class GameoverScript : MonoBehaviour
{
    public static GameoverScript Instance;
    public GameObject RevivePanel;
    public GameObject GameoverPanel;
    public GameObject LevelCompletePanel;
    public int RevivePrice;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// PlayingScirpt calls this when the level's time runs out; the clock ticks until the player
    /// revives or declines.
    /// </summary>
    public void ShowReviveUI()
    {
        RevivePanel.SetActive(true);
        GameManager.Instance.Revive();
        Singleton<PhoenixSound>.Instance.PlayClockSound(Singleton<PhoenixSound>.Instance.TickingClockSound, true);
    }

    public void ShowLevelCompleteUI()
    {
        LevelCompletePanel.SetActive(true);
    }

    /// <summary>
    /// The reward arrives through PhoenixAds.RewardVideoWatchDone, which calls ReviveComplete.
    /// </summary>
    public void ReviveVideoButton()
    {
        Singleton<PhoenixSound>.Instance.ButtonClickSound();
        PhoenixAdsModel.VType = PhoenixAdsModel.VideoType.Revive;
        Singleton<PhoenixAds>.Instance.WatchVideo();
    }

    public void ReviveCoinsButton()
    {
        Singleton<PhoenixSound>.Instance.ButtonClickSound();
        if (CoinManager.Instance.Coins >= RevivePrice)
        {
            CoinManager.Instance.RemoveCoins(RevivePrice);
            ReviveComplete();
        }
        else
        {
            // The popup's first button opens the store from the revive panel.
            CommonScript.CorrectPanel = CommonScript.Panels.Revive;
            MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.NotEnoghCoins);
        }
    }

    public void ReviveComplete()
    {
        RevivePanel.SetActive(false);
        Singleton<PhoenixSound>.Instance.PlayClockSound(Singleton<PhoenixSound>.Instance.TickingClockSound, false);
        PlayingScirpt.Instance.Revive();
        GameManager.Instance.Playing();
    }

    public void DeclineButton()
    {
        Singleton<PhoenixSound>.Instance.ButtonClickSound();
        RevivePanel.SetActive(false);
        Singleton<PhoenixSound>.Instance.PlayClockSound(Singleton<PhoenixSound>.Instance.TickingClockSound, false);
        GameoverPanel.SetActive(true);
        GameManager.Instance.GameOver();
    }

    /// <summary>
    /// Starts the next level of the world just played, as PlayingScirpt kept it; after the world's
    /// last level the world screen opens.
    /// </summary>
    public void NextLevelButton()
    {
        Singleton<PhoenixSound>.Instance.ButtonClickSound();
        if (PlayingScirpt.Instance.levelIndex + 1 < LevelSelectionModel.levelWorlds[PlayingScirpt.Instance.world].Levels.Count)
        {
            LevelSelectionModel.currentWorld = PlayingScirpt.Instance.world;
            LevelSelectionModel.currentLevel = PlayingScirpt.Instance.levelIndex + 1;
            SceneManager.LoadScene(GameManagerModel.SceneNames.WorldScene.ToString());
        }
        else
        {
            LevelCompletePanel.SetActive(false);
            PlayingScirpt.Instance.PlayingPanel.SetActive(false);
            PlayingScirpt.Instance.currentLevelBackground.SetActive(false);
            LevelScript.Instance.ShowLevelUI();
        }
    }

    /// <summary>
    /// Replays the level just played, as PlayingScirpt kept it.
    /// </summary>
    public void RetryButton()
    {
        Singleton<PhoenixSound>.Instance.ButtonClickSound();
        LevelSelectionModel.currentWorld = PlayingScirpt.Instance.world;
        LevelSelectionModel.currentLevel = PlayingScirpt.Instance.levelIndex;
        SceneManager.LoadScene(GameManagerModel.SceneNames.WorldScene.ToString());
    }

    public void HomeButton()
    {
        Singleton<PhoenixSound>.Instance.ButtonClickSound();
        SceneManager.LoadScene(GameManagerModel.SceneNames.HomeScene.ToString());
    }
}
