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
    /// Starts the world's next level; after the world's last level the world screen opens.
    /// </summary>
    public void NextLevelButton()
    {
        Singleton<PhoenixSound>.Instance.ButtonClickSound();
        if (LevelSelectionModel.currentLevel + 1 < LevelSelectionModel.levelWorlds[LevelSelectionModel.currentWorld].Levels.Count)
        {
            LevelSelectionModel.currentLevel++;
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

    public void RetryButton()
    {
        Singleton<PhoenixSound>.Instance.ButtonClickSound();
        SceneManager.LoadScene(GameManagerModel.SceneNames.WorldScene.ToString());
    }

    public void HomeButton()
    {
        Singleton<PhoenixSound>.Instance.ButtonClickSound();
        SceneManager.LoadScene(GameManagerModel.SceneNames.HomeScene.ToString());
    }
}
