using System;
using UnityEngine;

/// <summary>
/// The marketing check: whether the partner app is installed, and the last day the game started.
/// </summary>
public class MarketingScript : MonoBehaviour
{
    private static string LastStartDateKey = "last_start_date";

    /// <summary>
    /// Looks for MarketModel.MarketBundleId, so SetMarketBundleId must have run first.
    /// </summary>
    public static bool checkPackageAppIsPresent()
    {
        return PhoenixSecurityModel.checkClickPackageAppIsPresent(MarketModel.MarketBundleId);
    }

    /// <summary>
    /// Stores today's date as the last start day; it writes only on the first start of a day.
    /// </summary>
    public static void NewDate()
    {
        string today = DateTime.Now.ToString(Common.dateFormater);
        if (DatabaseScript.GetDataWithoutKey(LastStartDateKey, string.Empty) != today)
        {
            DatabaseScript.SetDataWithoutKey(LastStartDateKey, today, true);
        }
    }
}
