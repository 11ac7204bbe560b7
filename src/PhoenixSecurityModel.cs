/*
 * Reads a stored JSON list of package names and sets isCheat when any of them is installed, and
 * also reads an IsFull flag. On non-Android platforms the package check always returns false.
 */
using System;
using UnityEngine;

public class PhoenixSecurityModel : MonoBehaviour
{
    internal static bool isCheat = false;
    internal static bool isFull;

    public static void SetData()
    {
        string dataString = DatabaseScript.GetDataWithoutKey(坱.唑, string.Empty);

        // Without stored data nothing runs: isCheat stays false and isFull keeps its default,
        // false.
        if (dataString != string.Empty)
        {

            RootSecurityObject rootProps =
                JsonUtility.FromJson<RootSecurityObject>(dataString);


            // Stops at the first installed match. Empty entries are skipped before the Java
            // lookup.
            for (int i = 0; i < rootProps.Bundles.Length; i++)
            {
                if (rootProps.Bundles[i].ToString() != string.Empty && checkClickPackageAppIsPresent(rootProps.Bundles[i].ToString()))
                {
                    isCheat = true;
                    break;
                }
            }
            isFull = AlneZo.DefaultValues.Bool(rootProps.IsFull, 坱.咗);
        }

    }

    /// <summary>
    /// Through Java calls named by 坱 fields, it gets a list from the activity, walks it by index
    /// and compares one string field of each item with bundle. CompareTo returns 0 only when the
    /// two are equal. Each call rebuilds the list, so SetData repeats this work for every bundle.
    /// </summary>
    public static bool checkClickPackageAppIsPresent(string bundle)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass(坱.哖);
            AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>(坱.哗);
            AndroidJavaObject obj_PackageManager = obj_Activity.Call<AndroidJavaObject>(坱.哘);
            AndroidJavaObject obj_Param = obj_PackageManager.Call<AndroidJavaObject>(坱.哙, new object[1] { 0 });

            int count = obj_Param.Call<int>(坱.哚);
            for (int i = 0; i < count; i++)
            {
                AndroidJavaObject obj = obj_Param.Call<AndroidJavaObject>(坱.哛, new object[1] { i });
                String pname = obj.Get<String>(坱.哜);
                if (pname.CompareTo(bundle) == 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    [Serializable]
    public struct RootSecurityObject
    {
        public String IsFull;
        public Bundle[] Bundles;

        [Serializable]
        public struct Bundle
        {
            public String App;
        }
    }
}
