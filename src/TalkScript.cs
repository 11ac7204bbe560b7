using UnityEngine;
using UnityEngine.UI;
using AlneZo;

public class TalkScript : MonoBehaviour
{
    public static TalkScript Instance;
    public GameObject talkPanel;
    // The clue talk of each world, by world index.
    public Sprite[] TalkSprites;
    public Image TalkImage;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// index is the world the clue opened (ClickScript.GetClue has already made it the current
    /// world).
    /// </summary>
    public void ShowTalkUI(int index)
    {
        TalkImage.sprite = TalkSprites[index];
        talkPanel.SetActive(true);
    }

    public void CloseTalkUI()
    {
        Singleton<PhoenixSound>.Instance.ButtonClickSound();
        talkPanel.SetActive(false);
        // The tap that closes the talk is not a miss.
        PlayingScirpt.Instance.isHideWorngClickUI = true;
        // The last world's clue moves currentWorld past the last world: no world opened, so none is
        // told of.
        if (LevelSelectionModel.currentWorld < LevelSelectionModel.levelWorlds.Count)
        {
            WorldNotificationScript.Instance.ShowWorldNotificationUI(LevelSelectionModel.currentWorld, LevelSelectionModel.levelWorlds[LevelSelectionModel.currentWorld].Name);
        }
    }
}
