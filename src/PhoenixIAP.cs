/*
 * Runs the player's side of in-app purchases: starting a purchase, unlocking items after a
 * purchase or restore, and granting coin bundles. PurchaseButton looks up the product in
 * PhoenixIAPModel.iapList and stores its platform id, coin index and type in PhoenixIAPModel's
 * static fields before calling PhoenixIAPManager.PurchaseItem. The Done methods grant each kind of
 * purchase, and BunchDone reads the stored CurrentIndex back to choose the bundle. Unlocks are
 * saved through DatabaseScript keys, and PurchaseButton checks those same keys to block a second
 * purchase.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Linq;
using AlneZo;

public class PhoenixIAP : Singleton<PhoenixIAP>
{
    /// <summary>
    /// Exits early when both PhoenixSecurityModel flags are set. Adblock or UnlockAll that is
    /// already saved shows an "already" popup instead of buying. When no iapList entry matches the
    /// type, CurrentProductID and CurrentIndex keep their previous values, but the type is still
    /// stored and PurchaseItem still runs.
    /// </summary>
    public void PurchaseButton(PhoenixIAPModel.TypePurchase type) //if you want to get any purchase then call this function
    {
        if (PhoenixSecurityModel.isFull && PhoenixSecurityModel.isCheat) return;

        if (type == PhoenixIAPModel.TypePurchase.Adblock)
        {
            string isadblock = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KIsAdsShow, string.Empty);
            // Any non-empty stored value counts as already bought. AdblockDone saves "no" under
            // this key, so the check compares against empty rather than against a particular
            // value.
            if (isadblock != string.Empty)
            {
                AlneZo.MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.AdblockAlreadyActivate);
                return;
            }
        }
        if (type == PhoenixIAPModel.TypePurchase.UnlockAll)
        {
            string unlockall = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KIsUnlockAllObject, string.Empty);
            if (unlockall != string.Empty)
            {
                AlneZo.MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.UnlockAlready);
                return;
            }
        }

        // Only the first match is used. Android builds take Android_ProductId; every other
        // platform takes iOS_ProductId.
        var feteh = PhoenixIAPModel.iapList.Where(a => a.Type == type).ToList();
        if (feteh.ToList().Count > 0)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                PhoenixIAPModel.CurrentProductID = feteh.ToList().First().Android_ProductId;
            }
            else
            {
                PhoenixIAPModel.CurrentProductID = feteh.ToList().First().iOS_ProductId;
            }
            // BunchDone uses this index after the purchase completes to find how many coins to
            // award.
            PhoenixIAPModel.CurrentIndex = feteh.ToList().First().CoinIndex;
        }

        PhoenixIAPModel.CurrentPurchaseType = type;
        AlneZo.PhoenixIAPManager.Instance.PurchaseItem();
    }

    /// <summary>
    /// productArray is a comma-separated list of product ids. The AdblockAlreadyActivate popup
    /// appears even when the list is empty. Every match calls its handler with isRestore true,
    /// which suppresses the per-item popups, and a repeated id runs the handler again.
    /// </summary>
    public void RestorePurchaseDone(string productArray) //if User is restore purchase then there are the proccess
    {
        AlneZo.MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.AdblockAlreadyActivate);

        if (productArray != string.Empty)
        {
            // For example "adblock,unlockall" on Android matches the Adblock and UnlockAll
            // entries, so AdblockDone(true) and then UnlockAllDone(true) run; UnlockAllDone also
            // calls AdblockDone(true) again.
            string[] seperator = productArray.Split(',');
            foreach (var item in PhoenixIAPModel.iapList)
            {
                if (item.Type == PhoenixIAPModel.TypePurchase.Adblock)
                {
                    for (int i = 0; i < seperator.Length; i++)
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (seperator[i] == item.Android_ProductId) { AdblockDone(true); }
                        }
                        else
                        {
                            if (seperator[i] == item.iOS_ProductId) { AdblockDone(true); }
                        }
                    }
                }
                if (item.Type == PhoenixIAPModel.TypePurchase.UnlockAll)
                {
                    for (int i = 0; i < seperator.Length; i++)
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (seperator[i] == item.Android_ProductId) { UnlockAllDone(true); }
                        }
                        else
                        {
                            if (seperator[i] == item.iOS_ProductId) { UnlockAllDone(true); }
                        }
                    }
                }
                if (item.Type == PhoenixIAPModel.TypePurchase.Pro)
                {
                    for (int i = 0; i < seperator.Length; i++)
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (seperator[i] == item.Android_ProductId) { ProDone(true); }
                        }
                        else
                        {
                            if (seperator[i] == item.iOS_ProductId) { ProDone(true); }
                        }
                    }
                }
                if (item.Type == PhoenixIAPModel.TypePurchase.VVIP)
                {
                    for (int i = 0; i < seperator.Length; i++)
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (seperator[i] == item.Android_ProductId) { VVIPDone(true); }
                        }
                        else
                        {
                            if (seperator[i] == item.iOS_ProductId) { VVIPDone(true); }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A new purchase shows the activated popup, while a restore does not. In either case the popup
    /// appears before the isCheat check, so it shows even when nothing is saved.
    /// </summary>
    public void AdblockDone(bool isRestore) //if adblock is done successfully
    {
        if (!isRestore)
        {
            AlneZo.MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.AdblockActivated);
        }
        if (PhoenixSecurityModel.isCheat) return;

        // Saving "no" turns ads off in storage, and the two PhoenixAdsModel flags turn them off
        // for the current session.
        DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KIsAdsShow, "no", true);
        PhoenixAdsModel.IsAdsShow = false;
        PhoenixAdsModel.Is_Admin_AdsShow = false;

        DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KIsFirstPurchaseDone, "yes", true);
        AlneZo.PhoenixAds.Instance.RemoveBannerAds();
    }

    /// <summary>
    /// Unlock-all also includes ad removal. It calls AdblockDone with true so that only the
    /// PurchaseDone popup is shown, not a second one.
    /// </summary>
    public void UnlockAllDone(bool isRestore) //you need to give unlock all feature to user from here
    {
        if (!isRestore)
        {
            AlneZo.MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.PurchaseDone);
        }
        if (PhoenixSecurityModel.isCheat) return;

        DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KIsUnlockAllObject, "yes", true);
        DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KIsFirstPurchaseDone, "yes", true);
        AdblockDone(true);
        // Calls SetWorld for worlds 0 through 13, fourteen calls in all.
        for (int i = 0; i < 14; i++)
        {
            LevelSelectionModel.SetWorld(i);
        }

        // Refreshes the level screen only when it is currently shown in the home scene. In any
        // other scene the saved unlock flag takes effect the next time that screen is built.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == GameManagerModel.SceneNames.HomeScene.ToString())
        {
            if (LevelScript.Instance.WorldPanel.activeSelf)
            {
                LevelScript.Instance.CheckSystem();
            }
        }
    }

    /// <summary>
    /// Shows the purchase popup on a new purchase; apart from the isCheat check, nothing more is
    /// done here.
    /// </summary>
    public void ProDone(bool isRestore) //you need to give pro feature to user from here
    {
        if (!isRestore)
        {
            AlneZo.MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.PurchaseDone);
        }
        if (PhoenixSecurityModel.isCheat) return;
    }

    public void VVIPDone(bool isRestore) //you need to give vvip feature to user from here
    {
        if (!isRestore)
        {
            AlneZo.MobileNativeRequest.NativeRequest(PhoenixPopupModel.BtnCondition.PurchaseDone);
        }
        if (PhoenixSecurityModel.isCheat) return;
    }

    public void BunchDone()
    {
        // Adblock and UnlockAll also have CoinIndex 0, the same as Bunch1, so they are excluded to
        // keep the lookup from finding a non-coin product.
        var feteh = PhoenixIAPModel.iapList.Where(a => 
        a.CoinIndex == PhoenixIAPModel.CurrentIndex && a.Type != PhoenixIAPModel.TypePurchase.Adblock && a.Type != PhoenixIAPModel.TypePurchase.UnlockAll).ToList();
        if (feteh.Count() > 0)
        {
            if (OfferScript.Instance.isCheckStore())
            {
                // TotalCoins comes from PhoenixIAPModel.SetData. For example, Bunch2 with "250"
                // coins while isCheckStore is true and Multiplycoin is 2 awards 500 chips;
                // otherwise it awards 250.
                CoinCollectorScript.Instance.ShowCoinCollectorUI(System.Convert.ToInt32(feteh.ToList().First().TotalCoins) * PhoenixOfferModel.Multiplycoin, CoinCollectorScript.TypeCollector.Chips, 0);
            }
            else
            {
                CoinCollectorScript.Instance.ShowCoinCollectorUI(System.Convert.ToInt32(feteh.ToList().First().TotalCoins), CoinCollectorScript.TypeCollector.Chips, 0);
            }
            // Runs only when a coin bundle matched; an index with no bundle awards nothing and
            // skips this call.
            PhoenixRemoveAdsPop.FirstPurchase();
        }
    }
}
