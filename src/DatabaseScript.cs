using UnityEngine;

/// <summary>
/// The game's saved data, over PlayerPrefs. The keyed form stores under PlayerPrefs name
/// playerprefabKey + ":" + the key's enum name; the WithoutKey forms store under the plain name.
/// An enum name never holds ':', so the two forms never reach the same entry, whatever
/// playerprefabKey holds. Passing save = true writes the data to disk at once.
/// </summary>
public static class DatabaseScript
{
    private static string KeyName(PhoenixDatabaseKey.DatabaseKey key)
    {
        return PhoenixSecurityKeys.playerprefabKey + ":" + key.ToString();
    }

    public static string GetData(PhoenixDatabaseKey.DatabaseKey key, string defaultValue)
    {
        return PlayerPrefs.GetString(KeyName(key), defaultValue);
    }

    public static void SetData(PhoenixDatabaseKey.DatabaseKey key, string value, bool save = false)
    {
        SetDataWithoutKey(KeyName(key), value, save);
    }

    public static string GetDataWithoutKey(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static string GetDataWithoutKey(PhoenixDatabaseKey.DatabaseKey key, string defaultValue)
    {
        return GetDataWithoutKey(key.ToString(), defaultValue);
    }

    public static void SetDataWithoutKey(string key, string value, bool save = false)
    {
        PlayerPrefs.SetString(key, value);
        if (save)
        {
            PlayerPrefs.Save();
        }
    }

    public static void SetDataWithoutKey(PhoenixDatabaseKey.DatabaseKey key, string value, bool save = false)
    {
        SetDataWithoutKey(key.ToString(), value, save);
    }
}
