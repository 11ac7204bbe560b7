using System.Linq;
using NativeServices;
using UnityEngine;

namespace AlneZo
{
    /// <summary>
    /// Shows the pop-up of a condition from PhoenixPopupModel.msgList, in the game's own panel or
    /// in the phone's native dialog, and routes the pressed button to PhoenixPopupModel.ButtonClick.
    /// </summary>
    public class MobileNativeRequest
    {
        /// <summary>
        /// An entry that needs the internet, asked for while offline, is replaced by the Internet
        /// entry. The first entry of a condition is used when msgList holds duplicates.
        /// </summary>
        public static void NativeRequest(PhoenixPopupModel.BtnCondition condition)
        {
            PhoenixPopupModel.Messages entry = PhoenixPopupModel.msgList.First(m => m.btnCondition == condition);
            if (entry.isInternet && Application.internetReachability == NetworkReachability.NotReachable)
            {
                entry = PhoenixPopupModel.msgList.First(m => m.btnCondition == PhoenixPopupModel.BtnCondition.Internet);
            }
            PhoenixPopupModel.PopupType = entry.btnCondition;
            PhoenixPopupModel.ButtonType = entry.btnType;

            if (entry.showCutomPop)
            {
                PhoenixPopupModel.CustomPopUpTitle = entry.Title;
                PhoenixPopupModel.CustomPopUpMsg = entry.Message;
                PhoenixPopupModel.CustomPopUpButtonText1 = entry.btnText1;
                PhoenixPopupModel.CustomPopUpButtonText2 = entry.btnText2;
                PhoenixPopupModel.CustomPopUpButtonText3 = entry.btnText3;
                PhoenixPopup.Instance.Show();
            }
            else
            {
                // A one-button entry gets no second button, even when it has a second text.
                string button2 = entry.btnType == PhoenixPopupModel.BtnType.OneButton ? string.Empty : entry.btnText2;
                PhoenixPopupModel.BtnCondition shown = entry.btnCondition;
                NativeDialog.Show(entry.Title, entry.Message, entry.btnText1, button2, button =>
                {
                    PhoenixPopupModel.ButtonClick(shown, button == 1 ? PhoenixPopupModel.BtnType.OneButton : PhoenixPopupModel.BtnType.TwoButton);
                });
            }
        }
    }
}
