/*
 * Scales the main camera's orthographic size at start so a 1080 by 1920 layout keeps its width;
 * screens exactly 1536 pixels wide get size 5.
 */
using UnityEngine;

public class PhoenixAspectRatio : MonoBehaviour
{
    float targetAspect = 1080.0f / 1920.0f;

    void Start()
    {
        float windowaspect = (float)Screen.width / (float)Screen.height;

        // E.g. a 1080 by 2160 window gives 0.5 / 0.5625 ≈ 0.889, turning size 5 into 5.625.
        float scaleheight = windowaspect / targetAspect;

        Camera.main.orthographicSize = Camera.main.orthographicSize / scaleheight;
        if (Screen.width == 1536)
        {
            float widthShow = (Screen.width * 5) / 1536;
            float cameraSize = (widthShow / 2) + 5;
            cameraSize = 5;
            Camera.main.orthographicSize = cameraSize;
        }
    }
}
