/*
 * Controls the pause panel. Opening it shows a banner, and if an interstitial is ready it records
 * the PauseUIOpen screen and plays the ad instead of opening the panel. Otherwise it calls
 * PauseUIDone at once. Each button plays a click sound, except More Games, and then resumes play,
 * opens settings, reloads a scene, or sends a rating request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using AlneZo;

public class PauseScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently woken instance is the one referenced.
    /// </summary>
    public static PauseScript Instance;
    public GameObject PausePanel;
    void Awake()
    {
        Instance = this;
    }
    public void ShowPauseUI()
    {
        Singleton<PhoenixAds>.Instance.ShowBanner();

        // On the ad branch this method never activates PausePanel itself.
        if (Singleton<PhoenixAds>.Instance.IsInterstrialAdsReadyForOpenClose())
        {
            PhoenixInterstrialOpenClose.CurrentScreenSet(PhoenixInterstrialOpenClose.ScreenTypes.PauseUIOpen, false, string.Empty);
            Singleton<PhoenixAds>.Instance.InterstitialAds(false);
        }
        else
        {
            PauseUIDone();
        }
    }
    public void PauseUIDone()
    {
        PausePanel.SetActive(true);
    }
    public void ResumeButton()
    {
        PlayingScirpt.Instance.isHideWorngClickUI = true;
        Singleton<PhoenixSound>.Instance.ButtonClickSound();
        PausePanel.SetActive(false);
        // The panel is hidden before play resumes and the banner is removed.
        GameManager.Instance.Playing();
        Singleton<PhoenixAds>.Instance.RemoveBannerAds();
    }
    public void SettingButton()
    {
        Singleton<PhoenixSound>.Instance.ButtonClickSound();
        SettingScript.Instance.ShowSettingUI(CommonScript.Panels.Pause);
    }
    
    
    public void RestartButton()
    {
        Singleton<PhoenixSound>.Instance.ButtonClickSound();
        // The scene is loaded by the enum member's name, so that name must match a scene in the
        // build.
        SceneManager.LoadScene(GameManagerModel.SceneNames.WorldScene.ToString());
    }
    public void HomeButton()
    {
        Singleton<PhoenixSound>.Instance.ButtonClickSound();
        SceneManager.LoadScene(GameManagerModel.SceneNames.HomeScene.ToString());
    }
    public void RateUsButton()
    {
        Singleton<PhoenixSound>.Instance.ButtonClickSound();
        MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.RatingButton);
    }
    public void MoreGamesButton()
    {
        Singleton<CommonScript>.Instance.MoreGames();
    }
}
