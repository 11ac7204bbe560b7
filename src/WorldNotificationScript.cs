/*
 * Shows a notification panel with a world sprite and a message, and closes it on its own. Three
 * seconds after opening, the close step plays an animator state, and the panel is deactivated one
 * second later. Instance points at whichever object ran Awake last.
 */
using System.Collections;
using AlneZo;
using UnityEngine;

public class WorldNotificationScript : MonoBehaviour
{
    public static WorldNotificationScript Instance;
    public GameObject WorldNotificationPanel;
    public Sprite[] WorldsSprite;
    public UnityEngine.UI.Image WorldImage;
    public UnityEngine.UI.Text MessageText;

    private void Awake()
    {
        Instance = this;
    }

    public void ShowWorldNotificationUI(int worldIndex, string message)
    {
        Singleton<AlneZo.PhoenixSound>.Instance.Swipesound();

        // worldIndex must lie within WorldsSprite, or the array access throws.
        WorldImage.sprite = WorldsSprite[worldIndex];
        MessageText.text = message;
        WorldNotificationPanel.SetActive(true);
        Invoke("CloseWorldNotificationUI", 3f);
    }

    public void CloseWorldNotificationUI()
    {
        Singleton<AlneZo.PhoenixSound>.Instance.Swipesound();
        WorldNotificationPanel.GetComponent<Animator>().Play(GlobalConst.Activie_Trigger);
        StartCoroutine(CloseNotification());
    }

    IEnumerator CloseNotification()
    {
        yield return new WaitForSeconds(1f);
        WorldNotificationPanel.SetActive(false);
    }
}
