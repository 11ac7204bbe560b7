using UnityEngine;

/// <summary>
/// The waiting layer over the game while start-up asks for permissions.
/// </summary>
public class HudScript : MonoBehaviour
{
    public static HudScript Instance;
    public GameObject HudPanel;

    void Awake()
    {
        Instance = this;
    }

    public void HudActivated()
    {
        HudPanel.SetActive(true);
    }

    public void HudDeactivated()
    {
        HudPanel.SetActive(false);
    }
}
