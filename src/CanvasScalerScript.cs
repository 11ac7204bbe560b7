/*
 * On start, sets how the CanvasScaler on this object weighs width against height. Screens exactly
 * 2048 or 2436 pixels wide get 0 or 1 according to the inspector flags, and any other width gets
 * NormalScal.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasScalerScript : MonoBehaviour
{
    public bool is2048Change = true;
    public bool is2048_1_ScaleChange = false;
    public bool is2436Change = true;
    public bool is2436_0_ScaleChange = false;
    public float NormalScal = 0.5f;
    void Start()
    {
        CanvasScaler CS = GetComponent<CanvasScaler>();

        // The first matching branch wins, so with both 2048 flags set the value is 0.
        if (Screen.width == 2048 && is2048Change)
        {
            CS.matchWidthOrHeight = 0;
        }
        else if (Screen.width == 2048 && is2048_1_ScaleChange)
        {
            CS.matchWidthOrHeight = 1;
        }
        else if (Screen.width == 2436 && is2436Change)
        {
            CS.matchWidthOrHeight = 1;
        }
        else if (Screen.width == 2436 && is2436_0_ScaleChange)
        {
            CS.matchWidthOrHeight = 0;
        }
        else
        {
            CS.matchWidthOrHeight = NormalScal;
        }
    }
}
