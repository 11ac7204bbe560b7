/*
 * Lets the player pan and pinch-zoom an orthographic camera over a background picture, keeping the
 * view inside the picture's BoxCollider2D. Touch handling reads the camera and collider that
 * StartDelay stores, so StartDelay must be called before touches arrive. Each frame, unless a
 * blocking panel or the light object is showing, Update runs ZoomFunction and then MoveFunction.
 * Both ease motion out after the fingers lift, and MoveFunction also glides toward a hint item
 * while PlayingScirpt asks for auto-scroll. The Wait coroutine clears the gesture flags once no
 * finger touches the screen, and StartZoomingOut eases back to the widest view before running a
 * callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PhoenixLibrary;
using GoogleMobileAds.Api;

public class CameraZoom : MonoBehaviour
{
    /// <summary>
    /// Wait sets isZoomedIn to true whenever the size is below maxCameraSize. isZooming and
    /// isMovingZoomedImage stay true from a gesture until Wait runs after every finger lifts.
    /// </summary>
    public bool isZooming = false, isMovingZoomedImage = false, isZoomedIn = false, gameStarted = true;
    public GameObject background;
    float cameraDistanceMax = 20f, cameraDistanceMin = 5f, cameraDistance = 10f;
    Vector2 prevDist = new Vector2(0, 0), curDist = new Vector2(0, 0), midPoint = new Vector2(0, 0);
    float totalTime = 0.5f, scrollSpeed = 0.5f;
    int zoomMovementSpeed = 10;
    float orthoZoomSpeed = 0.5f;
    /// <summary>
    /// SmoothDamp carries this between frames, so the drift toward the pinch midpoint keeps its
    /// speed from one frame to the next.
    /// </summary>
    Vector3 velocity = Vector3.zero;

    /// <summary>
    /// StartDelay sets both, and the move and zoom code dereference both.
    /// </summary>
    Camera linkedCamera;
    BoxCollider2D boxCollider;
    /// <summary>
    /// Limits for orthographicSize, which is half the view's height in world units; every zoom path
    /// clamps to them, and maxCameraSize is the widest view.
    /// </summary>
    private const float minCameraSize = 2.5f, maxCameraSize = 5.1f;
    private const float zoomFactor = 4f;

    private bool isMousePressed, isMidPointCalculated;
    private Vector3 origin, difference;

    /// <summary>
    /// Dots per centimetre, set by StartDelay. swipeCm divides a swipe's pixel length by it, so 100
    /// px at 254 dpi (100 dpcm) is 1 cm.
    /// </summary>
    private float dpcm = 0.0f;
    private float swipeCm = 0.0f;
    float dpi = 0.0f;

    const float defaultDPI = 72.0f;
    const float dpcmFactor = 2.54f;

    const float minSwipeLength = 0.25f;
    Vector2 firstPressPos;
    Vector2 secondPressPos;
    Vector2 currentSwipe;
    float maxSwipeLenghtInThisSwipe;
    bool wasSwipe, waitForAnotherImput;
    float elapsedTime = 0f;

    /// <summary>
    /// The drag, the glide after it and the hint scroll share this, so the glide starts from the
    /// last drag step left here.
    /// </summary>
    Vector2 touchDeltaPosition = new Vector2();
    /// <summary>
    /// smoothEnd and smoothZoom mark a drag or pinch that has ended but whose motion is still
    /// easing out on frames without that gesture's touches.
    /// </summary>
    bool smoothEnd = false;
    Vector2 realPosition = new Vector2();
    bool smoothZoom = false;
    /// <summary>
    /// Holds the last pinch step, so the ease-out continues at the speed the fingers had.
    /// </summary>
    float deltaMagnitudeDiff;
    /// <summary>
    /// On a screen wider than 2:1 it starts at size 4.98. A Screen.dpi of 0 falls back to 72, which
    /// gives 72 / 2.54 ≈ 28.3 dots per cm.
    /// </summary>
    public void StartDelay(GameObject backgroundWorld)
    {
        if(Camera.main.aspect>2)
        {
            Camera.main.orthographicSize = 4.98f;
        }
        gameStarted = true;
        background = backgroundWorld;
        boxCollider = background.GetComponent<BoxCollider2D>();
        linkedCamera = GetComponent<Camera>();
        float cameraHeight = linkedCamera.orthographicSize * 2;
        float cameraWidth = cameraHeight * Screen.width / Screen.height;
        dpi = (Screen.dpi != 0) ? Screen.dpi : defaultDPI;
        dpcm = dpi / dpcmFactor;
        // Two-finger pinches need multi-touch turned on.
        Input.multiTouchEnabled = true;
        isMousePressed = isMidPointCalculated = false;
    }
    
    /// <summary>
    /// Static and reads only Screen, so it can be called before StartDelay; a diagonal of 6 in or
    /// more counts as a tablet.
    /// </summary>
    public static bool IsTablet()
    { 
        try
        {
            // Pixels divided by dpi gives inches. A 1080×1920 screen at 440 dpi is 2.45×4.36 in, a
            // 5.0 in diagonal, so it is not a tablet. An unknown dpi (0) divides to infinity, not
            // an exception, so it answers not a tablet here, as the catch does.
            float screenWidth = Screen.width / Screen.dpi;
            float screenHeight = Screen.height / Screen.dpi;
            double diagonal = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));
            return Screen.dpi != 0 && diagonal >= 6;
        }
        catch (UnityException)
        {
            return false;
        }
    }
    /// <summary>
    /// Touch input is ignored while the pause, wrong-click timer or not-enough-diamond panel is
    /// open.
    /// </summary>
    void Update()
    {

        if (gameStarted && !PauseScript.Instance.PausePanel.activeSelf && !PlayingScirpt.Instance.WrongClickTimerPanel.activeSelf && !PlayingScirpt.Instance.NoEnoughDiamondPanel.activeSelf)
        {
            // Zoom runs before move in the same frame. With the light object shown neither runs,
            // but a lifted finger still resets the flags below.
            if (!PlayingScirpt.Instance.LightgameObject.activeSelf)
            {
                ZoomFunction();
                MoveFunction();
            }

            if (Input.touchCount > 0)
            {
                // Lifting the first finger drops the pinch's fixed midpoint, so the next pinch
                // picks a new one.
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    isMidPointCalculated = wasSwipe = false;
                }
            }
        }
    }
    void MoveFunction()
    {
        // Only a single touch pans. With no touch, or with two or more, the branch below eases out
        // a finished drag instead.
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                PlayingScirpt.Instance.isMoving = true;
                realPosition = transform.position;
                firstPressPos = Input.GetTouch(0).position;
            }
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                PlayingScirpt.Instance.isMoving = true;
                secondPressPos = Input.GetTouch(0).position;
                // firstPressPos is moved to secondPressPos at the end of this branch, so the swipe
                // and swipeCm cover only this frame's movement.
                currentSwipe = new Vector3(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
                swipeCm = currentSwipe.magnitude / dpcm;
                isMovingZoomedImage = true;
                // World start minus world end: a finger dragged right moves the camera left, so
                // the picture follows the finger.
                touchDeltaPosition = linkedCamera.ScreenToWorldPoint(new Vector3(firstPressPos.x, firstPressPos.y)) - linkedCamera.ScreenToWorldPoint(new Vector3(secondPressPos.x, secondPressPos.y));
                transform.position = transform.position + new Vector3(touchDeltaPosition.x, touchDeltaPosition.y, 0);
                realPosition = realPosition - new Vector2(touchDeltaPosition.x, touchDeltaPosition.y);

                // orthographicSize is half the view's height, and times the screen's aspect it is
                // half the width. Example: size 5 on 1920×1080 gives a half-width of 8.89, so with
                // the picture spanning x −10 to 10 the camera's x is held between −1.11 and 1.11
                // and no edge shows.
                float cameraHeight = linkedCamera.orthographicSize;
                float cameraWidth = cameraHeight * Screen.width / Screen.height;
                Vector3 temppositionSecond = transform.position;
                Bounds bound = boxCollider.bounds;
                transform.position = new Vector3(Mathf.Clamp(temppositionSecond.x, bound.min.x + cameraWidth, bound.max.x - cameraWidth), Mathf.Clamp(temppositionSecond.y, bound.min.y + cameraHeight, bound.max.y - cameraHeight), temppositionSecond.z);
                firstPressPos = secondPressPos;
            }

            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                // The glide runs on the frames after the finger lifts, when touchCount is no
                // longer 1.
                smoothEnd = true;
                PlayingScirpt.Instance.isMoving = false;
            }
        }
        else
        {
            // Each frame keeps 80% of the last step and moves by it times 1.5×deltaTime. From a
            // step of 1 it falls under 0.01 after 21 frames (0.8^21 ≈ 0.009), which ends the
            // glide.
            if (smoothEnd)
            {
                touchDeltaPosition = Vector3.Lerp(touchDeltaPosition, Vector3.zero, 0.2f);
                transform.Translate(touchDeltaPosition.x * (Time.deltaTime * 1.5f), touchDeltaPosition.y * (Time.deltaTime * 1.5f), 0 );
                float cameraHeight = linkedCamera.orthographicSize;
                float cameraWidth = cameraHeight * Screen.width / Screen.height;
                Vector3 temppositionSecond = transform.position;
                Bounds bound = boxCollider.bounds;
                transform.position = new Vector3(Mathf.Clamp(temppositionSecond.x, bound.min.x + cameraWidth, bound.max.x - cameraWidth), Mathf.Clamp(temppositionSecond.y, bound.min.y + cameraHeight, bound.max.y - cameraHeight), temppositionSecond.z);
                if (Vector3.Magnitude(touchDeltaPosition) >= -0.01f && Vector3.Magnitude(touchDeltaPosition) <= 0.01f)
                {
                    smoothEnd = false;
                }
                PlayingScirpt.Instance.isMoving = false;
            }
            // Runs only while a hint is in progress and auto-scroll is on, and it turns
            // auto-scroll off once it arrives.
            if (PlayingScirpt.Instance.isHintInProgress && PlayingScirpt.Instance.isAutoScroll)
            {
                {
                    // Eases the zoom out toward maxCameraSize, closing 5×deltaTime of the gap each
                    // frame (about 8% at 60 fps), so the item is shown in the widest view.
                    linkedCamera.orthographicSize = Mathf.Lerp(linkedCamera.orthographicSize, maxCameraSize, Time.deltaTime * 5f);
                    linkedCamera.orthographicSize = Mathf.Clamp(linkedCamera.orthographicSize, minCameraSize, maxCameraSize);

                     // The step is 80% of the hint object's offset from the camera, scaled by 5×deltaTime.
                     // It is applied in the camera's local axes and then clamped to the picture.
                     touchDeltaPosition = PlayingScirpt.Instance.HintObjectFind.transform.position - transform.position;
                    touchDeltaPosition = Vector3.Lerp(touchDeltaPosition, Vector3.zero, 0.2f);
                    transform.Translate(touchDeltaPosition.x * (Time.deltaTime * 5f), touchDeltaPosition.y * (Time.deltaTime * 5f), 0);

                    float cameraHeight = linkedCamera.orthographicSize;
                    float cameraWidth = cameraHeight * Screen.width / Screen.height;
                    Vector3 temppositionSecond = transform.position;
                    Bounds bound = boxCollider.bounds;
                    transform.position = new Vector3(Mathf.Clamp(temppositionSecond.x, bound.min.x + cameraWidth, bound.max.x - cameraWidth), Mathf.Clamp(temppositionSecond.y, bound.min.y + cameraHeight, bound.max.y - cameraHeight), temppositionSecond.z);

                    // The glide ends once the camera is within 0.01 of the item, or of the nearest
                    // point to it that the picture lets the camera reach.
                    if (Vector3.Magnitude(new Vector2(Mathf.Clamp(PlayingScirpt.Instance.HintObjectFind.transform.position.x, bound.min.x + cameraWidth, bound.max.x - cameraWidth), Mathf.Clamp(PlayingScirpt.Instance.HintObjectFind.transform.position.y, bound.min.y + cameraHeight, bound.max.y - cameraHeight)) - (Vector2)transform.position) <= 0.01f)
                    {
                        PlayingScirpt.Instance.isAutoScroll = false;
                    }
                    
                    PlayingScirpt.Instance.isMoving = false;
                }

            }
            // Starts a Wait on each frame without exactly one touch, and each of them finishes
            // once no finger remains.
            StartCoroutine(Wait());
        }
    }
    void ZoomFunction()
    {
        if (Input.touchSupported)
        {
            // With two fingers, the change in their distance since the last frame sets the zoom.
            if (Input.touchCount == 2)
            {
                PlayingScirpt.Instance.isZoom = true;
                isZooming = true;
                Touch touchZero = Input.GetTouch(0);
                Touch touchOne = Input.GetTouch(1);

                // Position minus deltaPosition gives where each finger was on the last frame.
                Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;


                float prevMagnitude = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                float currentMagnitude = (touchZero.position - touchOne.position).magnitude;

                // Fingers held still, or a new pinch's first frame, give no difference, so no zoom.
                deltaMagnitudeDiff = prevMagnitude - currentMagnitude;
                // Fingers coming closer give a positive difference and a larger size, which zooms
                // out. Example: 300 px apart last frame and 320 now gives −20, and times 0.5×0.016
                // at 60 fps that is −0.16, which zooms in.
                linkedCamera.orthographicSize += deltaMagnitudeDiff * (orthoZoomSpeed * Time.deltaTime);
                linkedCamera.orthographicSize = Mathf.Clamp(linkedCamera.orthographicSize, minCameraSize, maxCameraSize);

                // Below size 2.6, near the closest zoom, the camera stops drifting toward the
                // fingers.
                if (linkedCamera.orthographicSize >= 2.6f)
                {
                    // The midpoint is taken once per pinch, in world units at that frame's zoom.
                    // It stays fixed until a lifted finger or Wait clears isMidPointCalculated.
                    if (!isMidPointCalculated)
                    {
                        isMidPointCalculated = true;
                        midPoint = new Vector2((touchZero.position.x + ((touchOne.position.x - touchZero.position.x) / 2)), (touchZero.position.y + ((touchOne.position.y - touchZero.position.y) / 2)));
                        midPoint = linkedCamera.ScreenToWorldPoint(midPoint);
                    }
                    // SmoothDamp's smooth time is 10×deltaTime, about 0.17 s at 60 fps, and z is
                    // set to −10.
                    transform.position = Vector3.SmoothDamp(transform.position, new Vector3(midPoint.x, midPoint.y, -10f), ref velocity, zoomMovementSpeed * Time.deltaTime);
                }
                float cameraHeight = linkedCamera.orthographicSize;
                float cameraWidth = cameraHeight * Screen.width / Screen.height;
                Vector3 temppositionSecond = transform.position;
                Bounds bound = boxCollider.bounds;
                transform.position = new Vector3(Mathf.Clamp(temppositionSecond.x, bound.min.x + cameraWidth, bound.max.x - cameraWidth), Mathf.Clamp(temppositionSecond.y, bound.min.y + cameraHeight, bound.max.y - cameraHeight), temppositionSecond.z);

                // Lifting the first finger starts the ease-out, which runs on the next frames that
                // lack two touches.
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    smoothZoom = true;
                }
            }
            else
            {
                if (smoothZoom)
                {
                    // Each frame keeps 90% of the last pinch step. A step of 20 falls within ±0.1
                    // after 51 frames (20×0.9^51 ≈ 0.093), which ends the ease-out.
                    deltaMagnitudeDiff = Mathf.Lerp(deltaMagnitudeDiff, 0, 0.1f);
                    linkedCamera.orthographicSize += deltaMagnitudeDiff * (orthoZoomSpeed * Time.deltaTime);
                    linkedCamera.orthographicSize = Mathf.Clamp(linkedCamera.orthographicSize, minCameraSize, maxCameraSize);
                    float cameraHeight = linkedCamera.orthographicSize;
                    float cameraWidth = cameraHeight * Screen.width / Screen.height;
                    Vector3 temppositionSecond = transform.position;
                    Bounds bound = boxCollider.bounds;
                    transform.position = new Vector3(Mathf.Clamp(temppositionSecond.x, bound.min.x + cameraWidth, bound.max.x - cameraWidth), Mathf.Clamp(temppositionSecond.y, bound.min.y + cameraHeight, bound.max.y - cameraHeight), temppositionSecond.z);

                    if (deltaMagnitudeDiff >= -0.1f && deltaMagnitudeDiff <= 0.1f)
                    {
                        smoothZoom = false;
                    }
                }
                // Started on each frame without two touches, as in MoveFunction.
                StartCoroutine(Wait());
            }
        }
        else
        {
            // Without touch support, an input axis value zooms directly, without scaling by
            // Time.deltaTime.
            Zoom(Input.GetAxis(坱.哨));
        }
    }
    /// <summary>
    /// A positive value grows the size and zooms out, so 0.2 adds 0.1. The position is not clamped
    /// to the picture here.
    /// </summary>
    void Zoom(float deltaMagnitudeDiff)
    {
        linkedCamera.orthographicSize += deltaMagnitudeDiff * orthoZoomSpeed;
        linkedCamera.orthographicSize = Mathf.Clamp(linkedCamera.orthographicSize, minCameraSize, maxCameraSize);
    }

    /// <summary>
    /// Waits until no finger touches the screen, then clears the gesture flags.
    /// </summary>
    IEnumerator Wait()
    {
        while (Input.touchCount > 0)
            yield return null;

        isZooming = isMovingZoomedImage = isMidPointCalculated = false;
        // Exact comparison holds because Mathf.Clamp returns maxCameraSize itself once the size
        // reaches the top.
        isZoomedIn = linkedCamera.orthographicSize != maxCameraSize;
        PlayingScirpt.Instance.isZoom = false;
    }
    /// <summary>
    /// Eases to the widest view over totalTime (0.5 s), then invokes callback.
    /// </summary>
    public void StartZoomingOut(System.Action callback)
    {
        StartCoroutine(ZoomOut(() =>
        {
            callback();
        }));
    }
    /// <summary>
    /// Each frame lerps from the current size, not the starting one, with t = elapsed / 0.5, and it
    /// lands on maxCameraSize exactly once t reaches 1. Example from 2.5 at 60 fps: the first frame
    /// uses t ≈ 0.033 and gives about 2.59.
    /// </summary>
    IEnumerator ZoomOut(System.Action callback)
    {
        // elapsedTime is a field, so ZoomOut runs active at the same time advance one timer. The
        // loop lasts 0.5 s even when the view is already at its widest.
        while (elapsedTime < totalTime)
        {
            elapsedTime += Time.deltaTime;
            float newSize = Mathf.Lerp(linkedCamera.orthographicSize, maxCameraSize, (elapsedTime / totalTime));
            if (linkedCamera.orthographicSize < maxCameraSize)
            {
                linkedCamera.orthographicSize = newSize;
                float cameraHeight = linkedCamera.orthographicSize;
                float cameraWidth = cameraHeight * Screen.width / Screen.height;
                Vector3 temppositionSecond = transform.position;
                Bounds bound = boxCollider.bounds;
                transform.position = new Vector3(Mathf.Clamp(temppositionSecond.x, bound.min.x + cameraWidth, bound.max.x - cameraWidth), Mathf.Clamp(temppositionSecond.y, bound.min.y + cameraHeight, bound.max.y - cameraHeight), temppositionSecond.z);
            }
            yield return null;
        }
        // Resetting the timer makes the next zoom-out start from zero.
        elapsedTime = 0.0f;
        callback?.Invoke();
    }
}
