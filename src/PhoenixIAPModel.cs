/*
 * Holds the product catalogue and the state of the purchase in progress. AddProduct builds the
 * list of products, and SetData then fills each coin bundle's TotalCoins and ProductId from the
 * comma-separated PhoenixStoreModel.Store string. Because SetData walks iapList and Store in
 * parallel, AddProduct must run first and the two must stay in the same order. PhoenixIAP writes
 * the Current fields when a purchase starts and reads them when it completes.
 */
using UnityEngine.Purchasing;
using System.Collections.Generic;
using UnityEngine;

public class PhoenixIAPModel : MonoBehaviour
{
    /// <summary>
    /// Set by PhoenixIAP.PurchaseButton just before PhoenixIAPManager.PurchaseItem is called.
    /// CurrentIndex is later read by BunchDone to choose the coin bundle.
    /// </summary>
    internal static string CurrentProductID = string.Empty;
    internal static int CurrentIndex = 0;
    internal static TypePurchase CurrentPurchaseType = TypePurchase.None;
    internal static List<IAPDetails> iapList = new List<IAPDetails>();
    internal static string RemoveAdsPrice = "$4.99";
    internal static string StoreSystemType = "No";
    internal static string PhoenixAdblockColor = "yellow";

    /// <summary>
    /// Replaces the list on each call, so calling it twice does not duplicate entries. The order
    /// here decides which Store field each coin bundle reads in SetData.
    /// </summary>
    internal static void AddProduct()
    {
        iapList = new List<IAPDetails>();

        // Adblock and UnlockAll come first. SetData skips both without using a Store field, so
        // Store's first field belongs to Bunch1.
        iapList.Add(new IAPDetails()
        {
            Type = TypePurchase.Adblock,
            CoinIndex = 0,
            Android_ProductId = "adblock",
            Android_ProductType = ProductType.Consumable,
            iOS_ProductId = "adblock",
            iOS_ProductType = ProductType.NonConsumable,
        });
        iapList.Add(new IAPDetails()
        {
            Type = TypePurchase.UnlockAll,
            CoinIndex = 0,
            Android_ProductId = "unlockall",
            Android_ProductType = ProductType.Consumable,
            iOS_ProductId = "unlockall",
            iOS_ProductType = ProductType.NonConsumable,
        });
        iapList.Add(new IAPDetails()
        {
            Type = TypePurchase.Bunch1,
            CoinIndex = 0,
            Android_ProductId = "buy_bunch1",
            Android_ProductType = ProductType.Consumable,
            iOS_ProductId = "buy_bunch1",
            iOS_ProductType = ProductType.Consumable,
        });
        iapList.Add(new IAPDetails()
        {
            Type = TypePurchase.Bunch2,
            CoinIndex = 1,
            Android_ProductId = "buy_bunch2",
            Android_ProductType = ProductType.Consumable,
            iOS_ProductId = "buy_bunch2",
            iOS_ProductType = ProductType.Consumable,
        });
        iapList.Add(new IAPDetails()
        {
            Type = TypePurchase.Bunch3,
            CoinIndex = 2,
            Android_ProductId = "buy_bunch3",
            Android_ProductType = ProductType.Consumable,
            iOS_ProductId = "buy_bunch3",
            iOS_ProductType = ProductType.Consumable,
        });
        iapList.Add(new IAPDetails()
        {
            Type = TypePurchase.Bunch4,
            CoinIndex = 3,
            Android_ProductId = "buy_bunch4",
            Android_ProductType = ProductType.Consumable,
            iOS_ProductId = "buy_bunch4",
            iOS_ProductType = ProductType.Consumable,
        });
        iapList.Add(new IAPDetails()
        {
            Type = TypePurchase.Bunch5,
            CoinIndex = 4,
            Android_ProductId = "buy_bunch5",
            Android_ProductType = ProductType.Consumable,
            iOS_ProductId = "buy_bunch5",
            iOS_ProductType = ProductType.Consumable,
        });
        iapList.Add(new IAPDetails()
        {
            Type = TypePurchase.Bunch6,
            CoinIndex = 5,
            Android_ProductId = "buy_bunch6",
            Android_ProductType = ProductType.Consumable,
            iOS_ProductId = "buy_bunch6",
            iOS_ProductType = ProductType.Consumable,
        });
        iapList.Add(new IAPDetails()
        {
            Type = TypePurchase.Bunch7,
            CoinIndex = 6,
            Android_ProductId = "buy_bunch7",
            Android_ProductType = ProductType.Consumable,
            iOS_ProductId = "buy_bunch7",
            iOS_ProductType = ProductType.Consumable,
        });
    }

    /// <summary>
    /// Only Bunch1 to Bunch7, Adblock and UnlockAll have catalogue entries in AddProduct. The other
    /// values can still be passed to PurchaseButton, but no product id is looked up for them.
    /// </summary>
    public enum TypePurchase
    {
        Bunch1,
        Bunch2,
        Bunch3,
        Bunch4,
        Bunch5,
        Bunch6,
        Bunch7,
        Bunch8,
        Bunch9,
        Bunch10,
        Bunch11,
        Bunch12,
        Bunch13,
        Bunch14,
        Bunch15,
        Adblock,
        VVIP,
        UnlockAll,
        Pro,
        None
    }

    /// <summary>
    /// Needs iapList to be filled and PhoenixStoreModel.Store to be set. Each coin entry uses the
    /// next comma field of Store, and an entry with an empty platform id uses none.
    /// </summary>
    public static void SetData()
    {
        var feteh = PhoenixStoreModel.Store.Split(',');

        int index = 0;
        for (int i = 0; i < iapList.Count; i++)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                var adp = iapList[i].Android_ProductId;
                if (adp != string.Empty)
                {
                    // Adblock and UnlockAll grant no coins, so they do not advance index.
                    if (iapList[i].Type != TypePurchase.Adblock && iapList[i].Type != TypePurchase.UnlockAll)
                    {
                        int set = 0;
                        // If Store has fewer fields than there are coin entries, indexing past the
                        // end throws IndexOutOfRangeException.
                        var split = feteh[index].Split('+');
                        // A field may hold "+"-joined parts whose values are added up. For
                        // example, Store "100,200+50" gives Bunch1 "100" and Bunch2 "250". Each
                        // part goes through DefaultValues.Int with "0" passed as the default.
                        if (split.Length == 1)
                        {
                            set = AlneZo.DefaultValues.Int(split[0], "0");
                        }
                        else
                        {
                            for (int j = 0; j < split.Length; j++)
                            {
                                set += AlneZo.DefaultValues.Int(split[j], "0");
                            }
                        }
                        iapList[i].TotalCoins = set.ToString();
                        index++;
                    }
                    // ProductId is set for every entry with a non-empty id, coin bundles or not.
                    iapList[i].ProductId = iapList[i].Android_ProductId;
                }
            }
            else
            {
                var adp = iapList[i].iOS_ProductId;
                if (adp != string.Empty)
                {
                    if (iapList[i].Type != TypePurchase.Adblock && iapList[i].Type != TypePurchase.UnlockAll)
                    {
                        int set = 0;
                        // Same parsing as the Android branch, but on the iOS ids.
                        var split = feteh[index].Split('+');
                        if (split.Length == 1)
                        {
                            set = AlneZo.DefaultValues.Int(split[0], "0");
                        }
                        else
                        {
                            for (int j = 0; j < split.Length; j++)
                            {
                                set += AlneZo.DefaultValues.Int(split[j], "0");
                            }
                        }
    
                        iapList[i].TotalCoins = set.ToString();
                        index++;
                    }
                    iapList[i].ProductId = iapList[i].iOS_ProductId;
                }
            }
        }
    }
}
