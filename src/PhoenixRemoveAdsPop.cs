/*
 * Decides what the home screen offers: adblock activation, a special offer or a notification
 * prompt. The choice rests on a stored game counter, first-purchase and install-time records, and
 * settings from PhoenixRemoveAdsPopModel.
 */
using System;
using AlneZo;
using UnityEngine;

public class PhoenixRemoveAdsPop : Singleton<PhoenixRemoveAdsPop>
{

    /// <summary>
    /// While isRemovePopUpShow is false, nothing is shown and the call only sets it to true, so the
    /// first call after the flag is cleared is silent. The adblock path needs all five checks.
    /// Otherwise the offer is tried first, then the notification prompt.
    /// </summary>
    public static void RemovePopUpHomeScreen()
    {
        if (IsRemoveAdsAgain() && PhoenixRemoveAdsPopModel.isShow &&
            DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KIsFirstPurchaseDone, "") != string.Empty &&
            Application.internetReachability != NetworkReachability.NotReachable &&
            PhoenixRemoveAdsPopModel.isRemovePopUpShow &&
            !PhoenixAds.Instance.AdblockDeactived())
        {
            string DataString = DatabaseScript.GetDataWithoutKey(坱.唝, "");

            if (DataString == string.Empty)
            {
                DataString = 坱.呺;
            }

            // A counter above GameCounter is reset to the 坱.呺 value, and adblock is activated when
            // ads are showing. For example, a counter of 6 with GameCounter 5 takes this branch,
            // but a counter of 5 does not.
            if (Convert.ToInt32(DataString) > Convert.ToInt32(PhoenixRemoveAdsPopModel.GameCounter))
            {
                DatabaseScript.SetDataWithoutKey(坱.唝, 坱.呺);
                if (PhoenixAdsModel.IsAdsShow)
                {
                    CommonScript.Instance.ActivateAdblock();
                }
            }
            else if (OfferScript.Instance.isCheckPopShow())
            {
                // Range with int arguments excludes the maximum, so it returns 0, 1 or 2 and each
                // roll succeeds one time in three.
                int roll = UnityEngine.Random.Range(0, 3);
                if (roll == 1)
                {
                    OfferScript.Instance.ShowOfferUI(CommonScript.Panels.Home);
                }
            }
        }
        else
        {
            if (OfferScript.Instance.isCheckPopShow() && PhoenixRemoveAdsPopModel.isRemovePopUpShow)
            {
                int roll = UnityEngine.Random.Range(0, 3);
                if (roll == 1)
                {
                    OfferScript.Instance.ShowOfferUI(CommonScript.Panels.Home);
                }
            }
            else if (PhoenixRemoveAdsPopModel.isRemovePopUpShow)
            {
                int roll = UnityEngine.Random.Range(0, 3);
                if (roll == 1)
                {
                    PhoenixNotification.Instance.RegisterNotification();
                }
            }
        }
        PhoenixRemoveAdsPopModel.isRemovePopUpShow = true;
    }

    /// <summary>
    /// Adds one to the stored counter. The stored value must parse as an integer or Convert.ToInt32
    /// throws. Empty storage counts up from the 坱.呺 value.
    /// </summary>
    public static void IncrementCounter()
    {
        string DataString = DatabaseScript.GetDataWithoutKey(坱.唝, "");

        if (DataString == string.Empty)
        {
            DataString = 坱.呺;
        }
        int count = Convert.ToInt32(DataString);
        count++;
        DatabaseScript.SetDataWithoutKey(坱.唝, count.ToString());
    }

    /// <summary>
    /// RemovePopUpHomeScreen checks only that this key is non-empty.
    /// </summary>
    public static void FirstPurchase()
    {
        DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KIsFirstPurchaseDone, 坱.呝);
    }

    /// <summary>
    /// Returns false once anything is stored under KIsAdsShow. Otherwise it compares the seconds
    /// since the stored install time with RemoveAdsPopupShowInSec: installed 7200 s ago with a
    /// threshold of 3600 gives true. With no install time stored, now is used, so the elapsed time
    /// is about zero.
    /// </summary>
    private static bool IsRemoveAdsAgain()
    {
        string DataString = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KIsAdsShow, "");

        if (DataString != string.Empty)
        {
            return false;
        }

        DataString = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledTime, DateTime.Now.Ticks.ToString());

        TimeSpan currentTime = DateTime.Now.Subtract(new DateTime(Convert.ToInt64(DataString)));

        if (currentTime.TotalSeconds >= Convert.ToDouble(PhoenixRemoveAdsPopModel.RemoveAdsPopupShowInSec))
        {
            return true;
        }

        return false;
    }
}
