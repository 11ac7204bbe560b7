// Stand-in for Unity IAP and the app store's billing: every purchase is answered "not paid"
// (PaymentDeclined) on a later frame unless a test marked the product paid with Store.MarkPaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public static class Store
    {
        private static List<string> paid = new List<string>();

        public static void InitiatePurchase(string productId, Action<string> onPurchased, Action<string, PurchaseFailureReason> onFailed)
        {
            bool isPaid = paid.Contains(productId);
            Host.Later(() =>
            {
                if (isPaid)
                {
                    onPurchased(productId);
                }
                else
                {
                    onFailed(productId, PurchaseFailureReason.PaymentDeclined);
                }
            });
        }

        /// <summary>Answers on a later frame with every product id marked paid.</summary>
        public static void RestoreTransactions(Action<string[]> onRestored)
        {
            string[] owned = paid.ToArray();
            Host.Later(() => onRestored(owned));
        }

        /// <summary>Test hook: the account has paid for this product (purchases of it succeed, restores return it).</summary>
        public static void MarkPaid(string productId)
        {
            if (!paid.Contains(productId))
            {
                paid.Add(productId);
            }
        }
    }
}
