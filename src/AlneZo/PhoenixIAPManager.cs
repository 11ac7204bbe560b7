using UnityEngine.Purchasing;

namespace AlneZo
{
    /// <summary>
    /// Buys PhoenixIAPModel.CurrentProductID through the app store's billing and restores what the
    /// player owns. Only a paid purchase is granted.
    /// </summary>
    public class PhoenixIAPManager : Singleton<PhoenixIAPManager>
    {
        public void PurchaseItem()
        {
            Store.InitiatePurchase(PhoenixIAPModel.CurrentProductID, PurchaseDone, PurchaseFailed);
        }

        /// <summary>
        /// Hands the paid product on by the type that PhoenixIAP.PurchaseButton set.
        /// </summary>
        void PurchaseDone(string productId)
        {
            PhoenixIAPModel.TypePurchase type = PhoenixIAPModel.CurrentPurchaseType;
            if (type == PhoenixIAPModel.TypePurchase.Adblock)
            {
                PhoenixIAP.Instance.AdblockDone(false);
            }
            else if (type == PhoenixIAPModel.TypePurchase.UnlockAll)
            {
                PhoenixIAP.Instance.UnlockAllDone(false);
            }
            else if (type == PhoenixIAPModel.TypePurchase.Pro)
            {
                PhoenixIAP.Instance.ProDone(false);
            }
            else if (type == PhoenixIAPModel.TypePurchase.VVIP)
            {
                PhoenixIAP.Instance.VVIPDone(false);
            }
            else if (type != PhoenixIAPModel.TypePurchase.None)
            {
                PhoenixIAP.Instance.BunchDone();
            }
        }

        void PurchaseFailed(string productId, PurchaseFailureReason reason)
        {
            PhoenixLogger.PhoenixLog("PURCHASE FAILED - " + productId + " - " + reason);
        }

        /// <summary>
        /// The store's restore button: the owned product ids go, comma-joined, to
        /// PhoenixIAP.RestorePurchaseDone.
        /// </summary>
        public void RestorePurchase()
        {
            Store.RestoreTransactions(ids => PhoenixIAP.Instance.RestorePurchaseDone(string.Join(",", ids)));
        }
    }
}
