/*
 * Each frame, fits TargetWidth pixels across the screen; 640 wide at 1280x720 gives
 * orthographicSize 1.8.
 */
using UnityEngine;

public class MultiResoluationScript : MonoBehaviour
{
    public int TargetWidth = 640;
    public float PixelToUnits = 100f;

    private void Update()
    {
        int TargetHeight = Mathf.RoundToInt((float)TargetWidth / Screen.width * Screen.height);
        Camera.main.orthographicSize = TargetHeight / PixelToUnits / 2f;
    } 
}
