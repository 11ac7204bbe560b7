using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's own pop-up panel. It shows the texts MobileNativeRequest puts in PhoenixPopupModel's
/// CustomPopUp fields, and its two buttons hand the click to PhoenixPopupModel.ButtonClick.
/// </summary>
public class PhoenixPopup : MonoBehaviour
{
    public static PhoenixPopup Instance;
    public GameObject GameCustomPopupPanel;
    public Text TitleText;
    public Text MessageText;
    public Text Button1Text;
    public Text Button2Text;

    void Awake()
    {
        Instance = this;
    }

    public void Show()
    {
        TitleText.text = PhoenixPopupModel.CustomPopUpTitle;
        MessageText.text = PhoenixPopupModel.CustomPopUpMsg;
        Button1Text.text = PhoenixPopupModel.CustomPopUpButtonText1;
        Button2Text.text = PhoenixPopupModel.CustomPopUpButtonText2;
        PhoenixPopupModel.IsCustomPopUpOpen = true;
        GameCustomPopupPanel.SetActive(true);
    }

    public void FirstButton()
    {
        ButtonDone(PhoenixPopupModel.BtnType.OneButton);
    }

    public void SecondButton()
    {
        ButtonDone(PhoenixPopupModel.BtnType.TwoButton);
    }

    /// <summary>
    /// The panel is hidden first, so a screen the click opens is not covered by it.
    /// </summary>
    void ButtonDone(PhoenixPopupModel.BtnType button)
    {
        GameCustomPopupPanel.SetActive(false);
        PhoenixPopupModel.IsCustomPopUpOpen = false;
        PhoenixPopupModel.ButtonClick(PhoenixPopupModel.PopupType, button);
    }
}
