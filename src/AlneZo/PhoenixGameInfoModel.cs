/*
 * Loads game-info settings and picks the running platform's share texts and links into static
 * fields, shares through Android Java utilities, and keeps the coin balance.
 * PhoenixGameInfoModel.SetData reads the stored gameinfo JSON, falls back to the built-in default
 * when the store returns empty, parses it with JsonUtility and copies one platform block into its
 * statics. AndroidNativeShare forwards to AndroidUtil, which runs a static Java method on the
 * Android UI thread. CoinManager stores the balance as two stored numbers whose sum is the total,
 * re-splits them at random on each change, then reloads Coins and raises CoinsUpdated.
 */
using UnityEngine;
using AlneZo;
using AlneZo.Extensions;
using System;
using System.Collections;

public class PhoenixGameInfoModel : MonoBehaviour
{
    #region default Values
    /// <summary>
    /// Static initializers run in text order, so these defaults must stay above DefaultString,
    /// which concatenates them; placed below it they would still be null when it is built.
    /// </summary>
    private static string Both_Facebook_Page_Link = "https://www.studio.example/fbpage/";
    private static string Android_ShareMessage = "Fun and easy-to-play app!\n";
    /// <summary>
    /// The {0} slot is a composite-format placeholder for an app identifier; the iOS link has the
    /// same slot.
    /// </summary>
    private static string Android_FbAppLink = "https://play.google.com/store/apps/details?id={0}\n\n";
    private static string Android_HomePage = "https://www.studio.example/games\nwww.studio.example/fbpage";
    private static string iOS_ShareMessage = "Fun and easy-to-play app!\n";
    private static string iOS_FbAppLink = "https://itunes.apple.com/app/id{0}\n\n";
    private static string iOS_HomePage = "https://www.studio.example/games\nwww.studio.example/fbpage";
    #endregion

    internal static string Facebook_Page_Link = string.Empty;
    internal static string ShareMessage = string.Empty;
    internal static string FbAppLink = string.Empty;
    internal static string HomePage = string.Empty;

    internal static string GameName = "YOUR_GAME_NAME";
    internal static string IosAppId = "YOUR_IOS_APP_ID";

    #region default server string
    /// <summary>
    /// Line breaks in the values are escaped as JSON needs; no default may contain a double quote.
    /// </summary>
    private static string DefaultString = (@"{""FbPageLink"":""" + Both_Facebook_Page_Link + @""",""Android"":{""ShareMessage"":""" + Android_ShareMessage + @""",""FbAppLink"":""" + Android_FbAppLink + @""",""HomePage"":""" + Android_HomePage + @"""},""iOS"":{""ShareMessage"":""" + iOS_ShareMessage + @""",""FbAppLink"":""" + iOS_FbAppLink + @""",""HomePage"":""" + iOS_HomePage + @"""}}").Replace("\n", "\\n");
    #endregion

    public static void SetData()
    {
        string data = DatabaseScript.GetDataWithoutKey(PhoenixRemote.gameinfo, string.Empty);
        if (data == string.Empty) { data = DefaultString; }
        // Written back even when unchanged, so after the first call the store holds DefaultString
        // instead of nothing.
        DatabaseScript.SetDataWithoutKey(PhoenixRemote.gameinfo, data);

        // Field names must match RootGameInfoObject; invalid JSON makes FromJson throw before any
        // static field changes.
        RootGameInfoObject JsonValue = JsonUtility.FromJson<RootGameInfoObject>(data);
        // Copied as parsed, with no fallback, unlike the platform fields below.
        Facebook_Page_Link = JsonValue.FbPageLink;
        // Only Android reads the Android block; every other platform, the Editor included, reads
        // iOS.
        if (Application.platform == RuntimePlatform.Android)
        {
            ShareMessage = AlneZo.DefaultValues.String(JsonValue.Android.ShareMessage, Android_ShareMessage);
            FbAppLink = AlneZo.DefaultValues.String(JsonValue.Android.FbAppLink, Android_FbAppLink);
            HomePage = AlneZo.DefaultValues.String(JsonValue.Android.HomePage, Android_HomePage);
        }
        else
        {
            ShareMessage = AlneZo.DefaultValues.String(JsonValue.iOS.ShareMessage, iOS_ShareMessage);
            FbAppLink = AlneZo.DefaultValues.String(JsonValue.iOS.FbAppLink, iOS_FbAppLink);
            HomePage = AlneZo.DefaultValues.String(JsonValue.iOS.HomePage, iOS_HomePage);
        }
    }

    /// <summary>
    /// Mirrors DefaultString: FbPageLink at the top level and one Data block per platform, as
    /// public fields of [Serializable] types so JsonUtility fills them.
    /// </summary>
    [Serializable]
    public struct RootGameInfoObject
    {
        public string FbPageLink;
        public Data Android;
        public Data iOS;

        [Serializable]
        public struct Data
        {
            public string ShareMessage;
            public string FbAppLink;
            public string HomePage;
        }
    }
}

namespace AlneZo
{
    /// <summary>
    /// Each call hands its arguments, in order, to the named static method of the Java utility
    /// class; subject defaults to an empty string.
    /// </summary>
    internal static class AndroidNativeShare
    {
        static readonly string ANDROID_JAVA_UTILITY_CLASS = "com.phoenix.games.AlneZoUnityUtilities";
        internal static void ShareImage(string imagePath, string message, string subject = "")
        {
            AndroidUtil.CallJavaStaticMethod(ANDROID_JAVA_UTILITY_CLASS, "shareImage", imagePath, message, subject);
        }
        internal static void ShareTextOrURL(string textOrURL, string subject = "")
        {
            AndroidUtil.CallJavaStaticMethod(ANDROID_JAVA_UTILITY_CLASS, "shareTextOrURL", textOrURL, subject);
        }
    }

    internal static class AndroidUtil
    {
        /// <summary>
        /// Reads the current activity from UnityPlayer, then posts a runnable through runOnUiThread
        /// that calls the static method on the Android UI thread. The target class is disposed
        /// inside the runnable because it is still used after this method returns.
        /// </summary>
        internal static void CallJavaStaticMethod(string className, string method, params object[] args)
        {
            AndroidJavaObject activity;
            using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }
            AndroidJavaClass targetClass = new AndroidJavaClass(className);
            activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                targetClass.CallStatic(method, args);
                targetClass.Dispose();
            }));
            activity.Dispose();
        }
    }
    
    /// <summary>
    /// AddCoins and RemoveCoins rewrite the two stored values and then call SetCoin, which reloads
    /// Coins and raises CoinsUpdated.
    /// </summary>
    public class CoinManager : Singleton<CoinManager>
    {
        public int Coins;

        private const string PPK_COINS = "PHOENIX_COINS";

        /// <summary>
        /// Both events start with an empty delegate, so Invoke works without subscribers or a null
        /// check.
        /// </summary>
        public static event Action<int, bool> CoinsUpdated = delegate { };
        public static event Action<int> CollectorUpdated = delegate { };

        [SerializeField] private int _collector;
        public int Collector
        {
            get { return _collector; }
            private set { _collector = value; }
        }

        private void Start()
        {
            // With nothing stored each half defaults to DefaultCoin / 2, so DefaultCoin 101 loads
            // as 50 + 50 = 100.
            Reset();
        }

        public void Reset()
        {
            SetCoin(false);
            ResetCollector();
        }

        public void ResetCollector()
        {
            Collector = 0;
        }

        /// <summary>
        /// With IsCoinCollector false the coroutine never yields before the update, so the balance
        /// changes within this call.
        /// </summary>
        public void AddCoins(int amount, bool IsCoinCollector = true)
        {
            StartCoroutine(waitCollectorAnim(amount, IsCoinCollector));
        }

        private IEnumerator waitCollectorAnim(int amount, bool IsCoinCollector)
        {
            if (IsCoinCollector)
            {
                yield return new WaitForSeconds(0.2f);

                // Integer division: amount 25 gives increment 2, so ticks show 2 to 20, then 25;
                // amount 100 shows 10 to 90 (100 fails shown < amount), then 100; amount 5 gives
                // increment 0, so ten ticks show 0 before 5.
                var increment = amount / 10;
                float shown = 0;
                for (var i = 0; i < 10; i++)
                {
                    shown += increment;

                    if (shown < amount)
                    {
                        Singleton<PhoenixSound>.Instance.CoinCollectsound();
                        CollectorUpdated.Invoke((int)shown);
                        yield return new WaitForSeconds(0.15f);
                    }
                }
                CollectorUpdated.Invoke(amount);
            }

            // For a total of 150, Random.Range(0, 150) picks ran in 0..149 and remaining is 150 -
            // ran, so the stored pair always sums to the new total. The else branch starts from
            // the in-memory Coins instead of the stored values.
            if (PhoenixSecurityModel.isFull)
            {
                int a = DefaultValues.Int(DatabaseScript.GetDataWithoutKey(PhoenixDatabaseKey.DatabaseKey.KMApiLastTime, string.Empty), (PhoenixStoreModel.DefaultCoin / 2).ToString());
                int b = DefaultValues.Int(DatabaseScript.GetDataWithoutKey(PhoenixDatabaseKey.DatabaseKey.KPhoenixAdsBlockTime, string.Empty), (PhoenixStoreModel.DefaultCoin / 2).ToString());

                int total_coin = a + b + amount;
                int ran = UnityEngine.Random.Range(0, total_coin);
                int remaining = total_coin - ran;

                DatabaseScript.SetDataWithoutKey(PhoenixDatabaseKey.DatabaseKey.KMApiLastTime, ran.ToString());
                DatabaseScript.SetDataWithoutKey(PhoenixDatabaseKey.DatabaseKey.KPhoenixAdsBlockTime, remaining.ToString());
                SetCoin(true);
            }
            else
            {
                Coins += amount;
                int ran = UnityEngine.Random.Range(0, Coins);
                int remaining = Coins - ran;

                DatabaseScript.SetDataWithoutKey(PhoenixDatabaseKey.DatabaseKey.KMApiLastTime, ran.ToString());
                DatabaseScript.SetDataWithoutKey(PhoenixDatabaseKey.DatabaseKey.KPhoenixAdsBlockTime, remaining.ToString());
                SetCoin(true);
            }

            if (IsCoinCollector)
            {
                yield return new WaitForSeconds(0.2f);
            }
        }

        /// <summary>
        /// Same split as AddCoins with amount subtracted, applied at once without animation.
        /// </summary>
        public void RemoveCoins(int amount)
        {
            if (PhoenixSecurityModel.isFull)
            {
                int a = DefaultValues.Int(DatabaseScript.GetDataWithoutKey(PhoenixDatabaseKey.DatabaseKey.KMApiLastTime, string.Empty), (PhoenixStoreModel.DefaultCoin / 2).ToString());
                int b = DefaultValues.Int(DatabaseScript.GetDataWithoutKey(PhoenixDatabaseKey.DatabaseKey.KPhoenixAdsBlockTime, string.Empty), (PhoenixStoreModel.DefaultCoin / 2).ToString());

                int total_coin = a + b - amount;
                int ran = UnityEngine.Random.Range(0, total_coin);
                int remaining = total_coin - ran;

                DatabaseScript.SetDataWithoutKey(PhoenixDatabaseKey.DatabaseKey.KMApiLastTime, ran.ToString());
                DatabaseScript.SetDataWithoutKey(PhoenixDatabaseKey.DatabaseKey.KPhoenixAdsBlockTime, remaining.ToString());
                SetCoin(false);
            }
            else
            {
                Coins -= amount;
                int ran = UnityEngine.Random.Range(0, Coins);
                int remaining = Coins - ran;

                DatabaseScript.SetDataWithoutKey(PhoenixDatabaseKey.DatabaseKey.KMApiLastTime, ran.ToString());
                DatabaseScript.SetDataWithoutKey(PhoenixDatabaseKey.DatabaseKey.KPhoenixAdsBlockTime, remaining.ToString());
                SetCoin(false);
            }
        }

        /// <summary>
        /// Rebuilds Coins from the stored pair, so after each change the field equals what is
        /// stored.
        /// </summary>
        private void SetCoin(bool isAdd)
        {
            int a = DefaultValues.Int(DatabaseScript.GetDataWithoutKey(PhoenixDatabaseKey.DatabaseKey.KMApiLastTime, string.Empty), (PhoenixStoreModel.DefaultCoin / 2).ToString());
            int b = DefaultValues.Int(DatabaseScript.GetDataWithoutKey(PhoenixDatabaseKey.DatabaseKey.KPhoenixAdsBlockTime, string.Empty), (PhoenixStoreModel.DefaultCoin / 2).ToString());

            Coins = a + b;
            CoinsUpdated.Invoke(Coins, isAdd);
        }
    }
}
