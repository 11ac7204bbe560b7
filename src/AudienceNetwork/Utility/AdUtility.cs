/*
 * Internal static helpers that pass each screen size, conversion and preparation call straight to
 * the single AdUtilityBridge.Instance, so the platform choice made there decides every result.
 */
namespace AudienceNetwork.Utility
{
    using UnityEngine;

    public class AdUtility
    {
        internal static double width()
        {
            return AdUtilityBridge.Instance.width();
        }

        internal static double height()
        {
            return AdUtilityBridge.Instance.height();
        }

        internal static double convert(double deviceSize)
        {
            return AdUtilityBridge.Instance.convert(deviceSize);
        }

        internal static void prepare()
        {
            AdUtilityBridge.Instance.prepare();
        }
    }
}
