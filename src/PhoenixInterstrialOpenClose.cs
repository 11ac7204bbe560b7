/*
 * Records which screen change is pending and, when ShowUI is called, finishes it by calling the
 * matching script's Done method. CurrentScreenSet is called first to record the target, and ShowUI
 * is called later to complete it.
 */
using UnityEngine;

public class PhoenixInterstrialOpenClose : MonoBehaviour
{
    public enum ScreenTypes
    {
        HomeUIOpen,
        SettingUIOpen,
        SettingUIClose,
        PlayUIOpen,
        PauseUIOpen,
        GameoverUIOpen,
        StoreUIClose,
        StoreUIOpen,
        OfferUIOpen,
        OfferUIClose,
        LevelUIOpen,
        LevelUIClose
    }

    /// <summary>
    /// Read only by ShowUI. It keeps its value until the next CurrentScreenSet, so calling ShowUI
    /// twice repeats the same action.
    /// </summary>
    public static ScreenTypes CurrentScreen;
    private static bool isFirst;
    private static string index = string.Empty;

    /// <summary>
    /// The first three checks are separate ifs and the rest form an else-if chain. Since each value
    /// matches only one branch, at most one script is called. GameoverUIOpen has no branch, so it
    /// does nothing.
    /// </summary>
    public static void ShowUI()
    {
        if (CurrentScreen == ScreenTypes.HomeUIOpen)
        {
            HomeScript.Instance.ShowHomeUIDone();
        }
        if (CurrentScreen == ScreenTypes.PlayUIOpen)
        {
            PlayingScirpt.Instance.ShowPlayingUIDone();
        }
        if (CurrentScreen == ScreenTypes.OfferUIOpen)
        {
            OfferScript.Instance.ShowOfferUIDone();
        }
        if (CurrentScreen == ScreenTypes.OfferUIClose)
        {
            OfferScript.Instance.CloseOfferUIDone();
        }
        else if (CurrentScreen == ScreenTypes.SettingUIOpen)
        {
            SettingScript.Instance.ShowSettingUIDone();
        }
        else if (CurrentScreen == ScreenTypes.SettingUIClose)
        {
            SettingScript.Instance.CloseSettingUIDone();
        }
        else if (CurrentScreen == ScreenTypes.StoreUIOpen)
        {
            StoreScript.Instance.ShowStoreUIDone();
        }
        else if (CurrentScreen == ScreenTypes.StoreUIClose)
        {
            StoreScript.Instance.CloseStoreUIDone();
        }
        else if (CurrentScreen == ScreenTypes.LevelUIOpen)
        {
            LevelScript.Instance.ShowLevelUIDone();
        }
        else if (CurrentScreen == ScreenTypes.LevelUIClose)
        {
            LevelScript.Instance.CloseLevelUIDone();
        }
        else if (CurrentScreen == ScreenTypes.PauseUIOpen)
        {
            PauseScript.Instance.ShowPauseUI();
        }
    }

    /// <summary>
    /// Only stores the values. Nothing is shown until ShowUI runs.
    /// </summary>
    public static void CurrentScreenSet(ScreenTypes _current, bool _isFirst = false, string _index = "")
    {
        CurrentScreen = _current;
        isFirst = _isFirst;
        index = _index;
    }
}
