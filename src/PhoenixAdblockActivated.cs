using UnityEngine;
using AlneZo;

/// <summary>
/// The notice that ads are paused, shown when a click on an ad starts the ad block.
/// </summary>
public class PhoenixAdblockActivated : MonoBehaviour
{
    public static PhoenixAdblockActivated Instance;
    public GameObject PhoenixAdblockPanel;

    void Awake()
    {
        Instance = this;
    }

    public void ShowAdblockPopUp()
    {
        PhoenixAdblockPanel.SetActive(true);
    }

    public void CloseButton()
    {
        PhoenixSound.Instance.ButtonClickSound();
        PhoenixAdblockPanel.SetActive(false);
    }
}
