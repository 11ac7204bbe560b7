/*
 * Builds the two request URLs by decrypting stored strings with PhoenixSecurity and the tool key,
 * raises DataUpdated for listeners, and defines the JSON shape responses are parsed into: a status
 * flag, a message and keyword/value pairs.
 */
using System;
using UnityEngine;

public class PhoenixAPIModel : MonoBehaviour
{
    #region Public Action

    /// <summary>
    /// The empty delegate lets DataUpdated be raised with no subscribers without a null check.
    /// </summary>
    public static event Action<bool> DataUpdated = delegate { };

    #endregion

    #region Public Fields

    public static string ApiProjectOrignalName = "UHJvamVjdFBob2VuaXg1";

    public static string BaseLink = "aHR0cHM6Ly9waG9lbml4Z2FtZXMuaW4vcGhvZW5peF9hcGkv";
    public static string ApiProjectName = "UHJvamVjdFBob2VuaXg1";
    public static string ApiCrossPromo_Android = "Q3Jvc3NQcm9tb19BcGk=";
    public static string ApiCrossPromo_iOS = "Q3Jvc3NQcm9tb19BcGk=";

    #endregion

    #region public Static Methods

    public static string getLink()
    {
        string baseUrl = AlneZo.PhoenixSecurity.Decrypt(BaseLink, PhoenixLibrary.PhoenixSecurityKeys.toolKey);
        string appName = AlneZo.PhoenixSecurity.Decrypt(ApiProjectName, PhoenixLibrary.PhoenixSecurityKeys.toolKey);

        // Joined with no separator, so the decrypted base must supply any trailing slash.
        return baseUrl + appName;
    }

    public static string getCrossPromoLink()
    {
        // Every non-Android platform, the editor included, uses the iOS value.
        if (Application.platform == RuntimePlatform.Android)
            return AlneZo.PhoenixSecurity.Decrypt(ApiCrossPromo_Android, PhoenixLibrary.PhoenixSecurityKeys.toolKey);
        else
            return AlneZo.PhoenixSecurity.Decrypt(ApiCrossPromo_iOS, PhoenixLibrary.PhoenixSecurityKeys.toolKey);
    }

    public static void SetDataUpdate(bool _update)
    {
        DataUpdated(_update);
    }


    #endregion

    #region public Struct

    /// <summary>
    /// JsonUtility maps by field name, so these names must match the response keys.
    /// </summary>
    [Serializable]
    public struct RootObjectAPIJsonResponse
    {
        public bool status;
        public string message;
        public KeyValueDisc[] data;
        [Serializable]
        public struct KeyValueDisc
        {
            public string keyword;
            public string value;
        }
    }
    #endregion
}
