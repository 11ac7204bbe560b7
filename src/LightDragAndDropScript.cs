/*
 * Drags a light object with the pointer, pans and clamps the main camera when the light nears the
 * screen edges, and during an auto-scrolling hint moves the light and camera to the hint object.
 * Each frame Update tests whether the pointer is over ClickableAreaImage. If it is, Update only
 * raises PlayingScirpt's isLightingClickActive; otherwise DragActive runs. DragActive moves
 * nothing while a listed panel is open or the pointer is over an ignored UI object. A press sets
 * isLightMove and clears lightAreaObjects, and a release clears isLightMove, which lets
 * LightCircleAreaScript record what lies under the light.
 */
using System.Collections.Generic;
using AlneZo;
using UnityEngine;

public class LightDragAndDropScript : MonoBehaviour
{
    /// <summary>
    /// Chosen once in Start from IsTablet's answer.
    /// </summary>
    public enum DeviceType
    {
        iPad,
        Normal,
    }
    private GameObject MainCam;
    /// <summary>
    /// True from a press that DragActive accepts until the release handled in Update; while true,
    /// DragActive makes the light follow the pointer.
    /// </summary>
    bool isDown = false;
    private Vector3 TargetPoint;
    public GameObject ClickableAreaImage;
    DeviceType type;

    /// <summary>
    /// Caches the main camera's GameObject for the panning code, and centres the light on x and y
    /// while keeping its z.
    /// </summary>
    void Start()
    {
        MainCam = Camera.main.gameObject;
        transform.localPosition = new Vector3(0, 0, transform.localPosition.z);

        if (IsTablet())
            type = DeviceType.iPad;
        else
            type = DeviceType.Normal;
    }
    ///<summary>
    /// Determines whether the device is a tablet.
    ///</summary>
    private bool IsTablet()
    {
        try
        {
            // Screen.dpi can be 0 on some devices, which makes these divisions infinite rather
            // than throwing, so that case answers not a tablet, as the catch does. Example: 1080
            // by 1920 pixels at 440 dpi gives about 2.45 by 4.36 inches, a 5.0-inch diagonal, so
            // not a tablet.
            float screenWidth = Screen.width / Screen.dpi;
            float screenHeight = Screen.height / Screen.dpi;
            double diagonalInches = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));
            return (Screen.dpi != 0 && diagonalInches >= 6.0);
        }

        catch (UnityException)
        { return false; }
    }


    void Update()
    {
        Vector3 CurrentTouchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3[] UIWorldPosition = new Vector3[4];
        ClickableAreaImage.GetComponent<RectTransform>().GetWorldCorners(UIWorldPosition);

        // While the pointer is over ClickableAreaImage, DragActive is skipped for that frame, so a
        // drag in progress freezes there until the pointer leaves.
        if (IsInPosition(CurrentTouchPosition, UIWorldPosition))
        {
            PlayingScirpt.Instance.isLightingClickActive = true;
        }
        else
        {
            PlayingScirpt.Instance.isLightingClickActive = false;
            DragActive();
        }

        // The release ends the drag wherever the pointer is, over the clickable area, an ignored
        // object or a panel too.
        if (Input.GetMouseButtonUp(0))
        {
            // With isLightMove false, LightCircleAreaScript starts appending the names of
            // colliders under the light again.
            PlayingScirpt.Instance.isLightMove = false;
            isDown = false;
        }
    }




    private void DragActive()
    {
        // Dragging needs no lock, no hint in progress and every listed panel closed. If a hint is
        // running with isAutoScroll set, the else branch drives the light and camera instead.
        if (!PlayingScirpt.Instance.isLockedSystem && !SettingScript.Instance.SettingPanel.activeSelf && !PauseScript.Instance.PausePanel.activeSelf && !PlayingScirpt.Instance.WrongClickTimerPanel.activeSelf && !PlayingScirpt.Instance.NoEnoughDiamondPanel.activeSelf && !StoreScript.Instance.StorePanel.activeSelf && !PhoenixPopup.Instance.GameCustomPopupPanel.activeSelf && !PhoenixAdblock.Instance.PhoenixAdblockPanel.activeSelf && !PhoenixAdblockActivated.Instance.PhoenixAdblockPanel.activeSelf && !HudScript.Instance.HudPanel.activeSelf && !GameoverScript.Instance.RevivePanel.activeSelf && !GameoverScript.Instance.GameoverPanel.activeSelf && !GameoverScript.Instance.LevelCompletePanel.activeSelf && !CoinCollectorScript.Instance.CoinCollectorPanel.activeSelf && !PlayingScirpt.Instance.isHintInProgress)
        {
            for (int i = 0; i < PlayingScirpt.Instance.IgnoreThisGameObjects.Length; i++)
            {
                // Objects named LightButtonName are left out of this test, so the pointer over
                // that button can still start or continue a drag.
                if (PlayingScirpt.Instance.IgnoreThisGameObjects[i].name != ALL_STRINGS_CLASS.LightButtonName)
                {
                    Vector3[] UIWorldPosition = new Vector3[4];

                    PlayingScirpt.Instance.IgnoreThisGameObjects[i].GetComponent<RectTransform>().GetWorldCorners(UIWorldPosition);
                    Vector3 CurrentTouchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                    if (IsInPosition(CurrentTouchPosition, UIWorldPosition))
                    {
                        // Returning here skips both starting a drag and moving the light for this
                        // frame while the pointer is over an ignored object.
                        return;
                    }
                }
            }

            if (Input.GetMouseButtonDown(0))
            {
                PlayingScirpt.Instance.isLightMove = true;
                // A fresh list on each press drops names gathered earlier, and while isLightMove
                // is true LightCircleAreaScript adds nothing to it.
                PlayingScirpt.Instance.lightAreaObjects = new List<string>();
                isDown = true;
                // The target sits 250 pixels left of and 250 pixels above the pointer.
                TargetPoint = Input.mousePosition + new Vector3(-250, 250, 0);
            }

            if (isDown)
            {
                Vector3 point = Input.mousePosition + new Vector3(-250, 250, 0);
                TargetPoint = point;
                // The position is measured in pixels from the screen centre, using integer halves
                // of the screen size. On a 1920 by 1080 screen, a pointer at (100, 500) gives a
                // point of (-150, 750). That yields xMove = clamp(-1110, -1125, 910) = -1110 and
                // yMove = clamp(210, -380, 490) = 210.
                float xMove = Mathf.Clamp(point.x - Screen.width / 2, -Screen.width / 2 - 165, Screen.width / 2 - 50);
                float yMove = Mathf.Clamp(point.y - Screen.height / 2, -Screen.height / 2 + 160, Screen.height / 2 - 50);
                // Each frame covers deltaTime times 10 of the remaining distance, about a sixth of
                // it at 60 fps, so the light eases toward the target.
                transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(xMove, yMove, transform.localPosition.z), Time.deltaTime * 10);


                // Pans the camera 3 world units a second. In the example above, xMove is -1110,
                // which is at most -960, so the camera moves left. The right-hand threshold is the
                // half-width minus 350, which is 610 on a 1920-pixel screen.
                if (xMove <= -Screen.width / 2)
                {
                    MainCam.transform.position = new Vector3(MainCam.transform.position.x - Time.deltaTime * 3, MainCam.transform.position.y, MainCam.transform.position.z);
                }
                else if (xMove >= Screen.width / 2 - 350)
                {
                    MainCam.transform.position = new Vector3(MainCam.transform.position.x + Time.deltaTime * 3, MainCam.transform.position.y, MainCam.transform.position.z);
                }


                // These vertical thresholds are fixed pixel offsets, -50 and 741, and do not scale
                // with the screen size.
                if (yMove <= -50)
                {
                    MainCam.transform.position = new Vector3(MainCam.transform.position.x, MainCam.transform.position.y - Time.deltaTime * 3, MainCam.transform.position.z);
                }
                else if (yMove >= 741)
                {
                    MainCam.transform.position = new Vector3(MainCam.transform.position.x, MainCam.transform.position.y + Time.deltaTime * 3, MainCam.transform.position.z);
                }

                // The half-width of the orthographic view, used to keep the view inside the level
                // bounds with fixed extra margins.
                float cameraWidth = Camera.main.orthographicSize * Screen.width / Screen.height;
                Vector3 pos = MainCam.transform.position;
                Bounds bounds = PlayingScirpt.Instance.BoundBoxCollider.bounds;

                // The view may run 0.53 units past the left edge of the bounds and 3.03 units past
                // the right edge, while y stays between -3.5 and 0.7 world units whatever the
                // bounds are.
                MainCam.transform.position = new Vector3(Mathf.Clamp(pos.x, bounds.min.x + cameraWidth - .53f, bounds.max.x - cameraWidth + 3.03f),
                    Mathf.Clamp(pos.y, -3.5f, .7f),
                    pos.z);
            }
        }
        else if (PlayingScirpt.Instance.isHintInProgress && PlayingScirpt.Instance.isAutoScroll)
        {
            // Places the light directly on the hint object, keeping the light's own z.
            transform.position = new Vector3(PlayingScirpt.Instance.HintObjectFind.transform.position.x, PlayingScirpt.Instance.HintObjectFind.transform.position.y, transform.position.z);
            // The size moves toward 5.1 by deltaTime times 5 of the gap each frame, then is held
            // within 2.5 to 5.1.
            MainCam.gameObject.GetComponent<Camera>().orthographicSize = Mathf.Lerp(MainCam.gameObject.GetComponent<Camera>().orthographicSize, 5.1f, Time.deltaTime * 5);
            MainCam.gameObject.GetComponent<Camera>().orthographicSize = Mathf.Clamp(MainCam.gameObject.GetComponent<Camera>().orthographicSize, 2.5f, 5.1f);
            // The cast to Vector2 drops z, so the camera moves only in its plane and keeps its
            // depth.
            Vector3 newV = (Vector2)(PlayingScirpt.Instance.HintObjectFind.transform.position - MainCam.transform.position);
            // Keeps four fifths of the hint's offset from the camera, so the step shrinks as the
            // camera approaches the hint.
            newV = Vector3.Lerp(newV, Vector3.zero, .2f);
            MainCam.transform.Translate(newV.x * (Time.deltaTime * 5), newV.y * (Time.deltaTime * 5), 0);

            float cameraHeight = MainCam.gameObject.GetComponent<Camera>().orthographicSize;
            float cameraWidth = cameraHeight * Screen.width / Screen.height;
            Vector3 pos = MainCam.transform.position;

            Bounds bounds = PlayingScirpt.Instance.BoundBoxCollider.bounds;
            // Subtracting 3 from the half-width lets the view extend 3 units past each side of the
            // bounds. Vertically, the full half-height keeps the view inside the bounds.
            float moveX = Mathf.Clamp(pos.x, bounds.min.x + (cameraWidth -3), bounds.max.x - (cameraWidth -3));
            float moveY = Mathf.Clamp(pos.y, bounds.min.y + cameraHeight, bounds.max.y - cameraHeight);
            MainCam.transform.position = new Vector3(moveX, moveY, pos.z);



            // Ends auto scroll once the camera is within 0.01 of the hint, or of the nearest point
            // to it that the picture lets the camera reach.
            if (Vector3.Magnitude(new Vector2(Mathf.Clamp(PlayingScirpt.Instance.HintObjectFind.transform.position.x, bounds.min.x + (cameraWidth -3), bounds.max.x - (cameraWidth -3)), Mathf.Clamp(PlayingScirpt.Instance.HintObjectFind.transform.position.y, bounds.min.y + cameraHeight, bounds.max.y - cameraHeight)) - new Vector2(moveX, moveY)) <= 0.01f)
            {
                PlayingScirpt.Instance.isAutoScroll = false;
            }
        }
    }


    /// <summary>
    /// Returns false for an empty array. Otherwise it grows a zero-size box from the first corner
    /// to enclose every corner, with all z values set to 0, so a rotated rectangle is tested by its
    /// enclosing axis-aligned box. For example, corners (0,0), (0,2), (3,2) and (3,0) give x from 0
    /// to 3 and y from 0 to 2. A touch at (1, 1, -10) is then inside, because its z is ignored.
    /// </summary>
    public bool IsInPosition(Vector3 CurrentTouchPosition, Vector3[] UIWorldPosition)
    {
        if (UIWorldPosition.Length == 0)
        {
            return false;
        }

        Bounds bounds = new Bounds(new Vector3(UIWorldPosition[0].x, UIWorldPosition[0].y, 0), Vector3.zero);

        for (int i = 1; i < UIWorldPosition.Length; i++)
        {
            bounds.Encapsulate(new Vector3(UIWorldPosition[i].x, UIWorldPosition[i].y, 0));
        }

        return bounds.Contains(new Vector3(CurrentTouchPosition.x, CurrentTouchPosition.y, 0));
    }
}
