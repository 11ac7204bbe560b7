/*
 * Handles taps on scene objects in a hidden-object round, sorting each into a found item, a hinted
 * item or a wrong tap on the background. OnMouseDown stores the screen position and schedules
 * DelayAfterClickCheck, which first gives up while any panel or lock flag in the shared singletons
 * is active. Otherwise background taps are tested against the ignore rectangles with IsInPosition,
 * and item taps clear any running hint before going to PlayingScirpt.TaskComplete. A matching
 * first secret item of the current world then calls GetClue, which opens the next world and shows
 * its talk UI.
 */
using UnityEngine;

public class ClickScript : MonoBehaviour
{
    public bool isBackground;
    private Vector3 mousePos;

    /// <summary>
    /// The position is saved at press time, so the delayed check tests where the tap landed rather
    /// than where the pointer is 0.2 seconds later. Invoke finds the method by its string name, so
    /// renaming DelayAfterClickCheck needs this string changed too.
    /// </summary>
    private void OnMouseDown()
    {
        mousePos = Input.mousePosition;
        Invoke("DelayAfterClickCheck", 0.2f); // Delay so the drag check can run first
    }

    public void DelayAfterClickCheck()
    {
        // Any open panel, a locked system or lighting clicks being off ends the check. When
        // isHideWorngClickUI is set, it also ends the check and is cleared, so it suppresses
        // exactly one tap.
        if (TalkScript.Instance.talkPanel.activeSelf || PlayingScirpt.Instance.isLockedSystem || SettingScript.Instance.SettingPanel.activeSelf || PauseScript.Instance.PausePanel.activeSelf || PlayingScirpt.Instance.WrongClickTimerPanel.activeSelf
            || PlayingScirpt.Instance.NoEnoughDiamondPanel.activeSelf || StoreScript.Instance.StorePanel.activeSelf || PhoenixPopup.Instance.GameCustomPopupPanel.activeSelf
            || PhoenixAdblock.Instance.PhoenixAdblockPanel.activeSelf || PhoenixAdblockActivated.Instance.PhoenixAdblockPanel.activeSelf || HudScript.Instance.HudPanel.activeSelf
            || GameoverScript.Instance.RevivePanel.activeSelf || GameoverScript.Instance.GameoverPanel.activeSelf || GameoverScript.Instance.LevelCompletePanel.activeSelf
            || CoinCollectorScript.Instance.CoinCollectorPanel.activeSelf || PlayingScirpt.Instance.isHideWorngClickUI
            || !PlayingScirpt.Instance.isLightingClickActive)
        {
            PlayingScirpt.Instance.isHideWorngClickUI = false;
            return;
        }
        // A background tap only counts as wrong while no hint, move or zoom is running.
        if (isBackground && !PlayingScirpt.Instance.isHintInProgress && !PlayingScirpt.Instance.isMoving && !PlayingScirpt.Instance.isZoom) // Handle wrong click
        {
            bool isIgnore = false;
            for (int i = 0; i < PlayingScirpt.Instance.IgnoreThisGameObjects.Length; i++) // Check for ignore objects
            {
                // GetWorldCorners fills all four slots of this array with the rectangle's corners
                // in world space.
                Vector3[] positions = new Vector3[4];
                PlayingScirpt.Instance.IgnoreThisGameObjects[i].GetComponent<RectTransform>().GetWorldCorners(positions);
                Vector3 currentClick = Camera.main.ScreenToWorldPoint(mousePos);

                // The first ignore rectangle that holds the tap stops the search, and no wrong tap
                // is reported.
                bool isInArea = IsInPosition(currentClick, positions);
                if (isInArea)
                {
                    isIgnore = true;
                    break;
                }
            }
            if (!isIgnore)
            {
                // The background object itself is passed, through the same call used for item taps
                // below.
                PlayingScirpt.Instance.TaskComplete(gameObject);
            }
        }
        else if (!PlayingScirpt.Instance.isMoving && !PlayingScirpt.Instance.isZoom)
        {
            // While a hint runs, only the hinted object completes a task, and taps on any other
            // item do nothing here.
            if (PlayingScirpt.Instance.isHintInProgress)
            {
                // Remove light since player click the correct one
                if (PlayingScirpt.Instance.HintObjectName.ToLower() == gameObject.name.ToLower())
                {
                    if (!PlayingScirpt.Instance.LightgameObject.activeSelf)
                    {
                        // The object named LightWorldSprite must exist in the scene. Destroy takes
                        // effect at the end of the frame, so childCount does not shrink while this
                        // loop runs and every child is removed.
                        GameObject LightWorldSprite = GameObject.Find("LightWorldSprite");
                        for (int i = 0; i < LightWorldSprite.transform.childCount; i++)
                        {
                            Destroy(LightWorldSprite.transform.GetChild(i).gameObject);
                        }
                        // Hint state is cleared before TaskComplete runs, so that call sees no
                        // hint in progress.
                        PlayingScirpt.Instance.HintObjectName = string.Empty;
                        PlayingScirpt.Instance.isHintInProgress = false;
                        PlayingScirpt.Instance.TaskComplete(gameObject);
                    }
                    else
                    {
                        GameObject LightWorldSprite = GameObject.Find("LightWorldSprite");
                        for (int i = 0; i < LightWorldSprite.transform.childCount; i++)
                        {
                            Destroy(LightWorldSprite.transform.GetChild(i).gameObject);
                        }
                        PlayingScirpt.Instance.HintObjectName = string.Empty;
                        PlayingScirpt.Instance.isHintInProgress = false;
                        PlayingScirpt.Instance.TaskComplete(gameObject);
                    }
                }
            }
            else
            {
                // Without a hint, every item tap completes its task.
                PlayingScirpt.Instance.TaskComplete(gameObject);
            }

            // Get clue mission
            int currentWorld = LevelSelectionModel.GetCurrentWorld();

            // This reads the lock value of the world after the current one; for example, current
            // world 2 checks world 3.
            string isLocked = LevelSelectionModel.GetWorldLocked(currentWorld + 1);

            // An empty lock value for the next world means it is still closed, so the first secret
            // item of the current world opens it; not while a hint for another item runs, as that
            // tap found nothing.
            if (isLocked == string.Empty && !PlayingScirpt.Instance.isHintInProgress)
            {
                // World n, from 0 to 13, is matched against its own first secret item tag and
                // calls GetClue(n + 1); for example, world 3 with levelFour_First_SecretItemTag
                // calls GetClue(4). Worlds above 13 never call it.
                if (currentWorld == 0)
                {
                    if (gameObject.name == WordleDetectiveTag.levelOne_First_SecretItemTag)
                    {
                        GetClue(1);
                    }
                }
                else if (currentWorld == 1)
                {
                    if (gameObject.name == WordleDetectiveTag.levelTwo_First_SecretItemTag)
                    {
                        GetClue(2);
                    }
                }
                else if (currentWorld == 2)
                {
                    if (gameObject.name == WordleDetectiveTag.levelThree_First_SecretItemTag)
                    {
                        GetClue(3);
                    }
                }
                else if (currentWorld == 3)
                {
                    if (gameObject.name == WordleDetectiveTag.levelFour_First_SecretItemTag)
                    {
                        GetClue(4);
                    }
                }
                else if (currentWorld == 4)
                {
                    if (gameObject.name == WordleDetectiveTag.levelFive_First_SecretItemTag)
                    {
                        GetClue(5);
                    }
                }
                else if (currentWorld == 5)
                {
                    if (gameObject.name == WordleDetectiveTag.levelSix_First_SecretItemTag)
                    {
                        GetClue(6);
                    }
                }
                else if (currentWorld == 6)
                {
                    if (gameObject.name == WordleDetectiveTag.levelSeven_First_SecretItemTag)
                    {
                        GetClue(7);
                    }
                }
                else if (currentWorld == 7)
                {
                    if (gameObject.name == WordleDetectiveTag.levelEight_First_SecretItemTag)
                    {
                        GetClue(8);
                    }
                }
                else if (currentWorld == 8)
                {
                    if (gameObject.name == WordleDetectiveTag.levelNine_First_SecretItemTag)
                    {
                        GetClue(9);
                    }
                }
                else if (currentWorld == 9)
                {
                    if (gameObject.name == WordleDetectiveTag.levelTen_First_SecretItemTag)
                    {
                        GetClue(10);
                    }
                }
                else if (currentWorld == 10)
                {
                    if (gameObject.name == WordleDetectiveTag.levelEleven_First_SecretItemTag)
                    {
                        GetClue(11);
                    }
                }
                else if (currentWorld == 11)
                {
                    if (gameObject.name == WordleDetectiveTag.levelTwelve_First_SecretItemTag)
                    {
                        GetClue(12);
                    }
                }
                else if (currentWorld == 12)
                {
                    if (gameObject.name == WordleDetectiveTag.levelThirteen_First_SecretItemTag)
                    {
                        GetClue(13);
                    }
                }
                else if (currentWorld == 13)
                {
                    if (gameObject.name == WordleDetectiveTag.levelFourteen_First_SecretItemTag)
                    {
                        GetClue(14);
                    }
                }
            }
        }
        // The one-shot suppression flag is cleared on every path that reaches the end as well.
        PlayingScirpt.Instance.isHideWorngClickUI = false;
    }

    /// <summary>
    /// This increments the static LevelSelectionModel.currentWorld field first, so SetWorld,
    /// SetThisWorldOpen and SetCurrentWorld all receive the new number. For example, 0 becomes 1:
    /// world 1 is saved, marked open and stored as "1", and then talk entry index is shown.
    /// </summary>
    public void GetClue(int index)
    {
        LevelSelectionModel.currentWorld++;
        LevelSelectionModel.SetWorld(LevelSelectionModel.currentWorld);
        LevelSelectionModel.SetThisWorldOpen(LevelSelectionModel.currentWorld, true);
        LevelSelectionModel.SetCurrentWorld(LevelSelectionModel.currentWorld.ToString());
        TalkScript.Instance.ShowTalkUI(index);
    }

    /// <summary>
    /// Returns the component-wise average of the points. For corners (0,0,0), (2,0,0), (2,2,0) and
    /// (0,2,0) the result is (1,1,0). An empty array returns zero, which avoids a division by zero.
    /// </summary>
    public Vector3 GetMeanVector(Vector3[] positions)
    {
        if (positions.Length == 0)
        {
            return Vector3.zero;
        }

        float x = 0f;
        float y = 0f;
        float z = 0f;

        foreach (Vector3 pos in positions)
        {
            x += pos.x;
            y += pos.y;
            z += pos.z;
        }

        return new Vector3(x / positions.Length, y / positions.Length, z / positions.Length);
    }

    /// <summary>
    /// Tests the point against the axis-aligned box around the corners, using x and y only, so
    /// differences in depth between the tap and the rectangle are ignored. For example, corners
    /// spanning (0,0) to (2,2) contain (1,1) but not (3,1). An empty array gives false.
    /// </summary>
    public bool IsInPosition(Vector3 CurrentTouchPosition, Vector3[] UIWorldPosition)
    {
        if (UIWorldPosition.Length == 0)
        {
            return false;
        }

        // The box starts with zero size at the first corner rather than as a default Bounds, which
        // would also take in the origin.
        Bounds bounds = new Bounds(new Vector3(UIWorldPosition[0].x, UIWorldPosition[0].y, 0), Vector3.zero);
        for (int i = 1; i < UIWorldPosition.Length; i++)
        {
            bounds.Encapsulate(new Vector3(UIWorldPosition[i].x, UIWorldPosition[i].y, 0));
        }

        return bounds.Contains(new Vector3(CurrentTouchPosition.x, CurrentTouchPosition.y, 0));
    }
}
